/*
 * Wraps one password-protected SQL Server Compact database file whose single table, AICartData,
 * holds rows keyed by a 36-character id, with a card guid, timestamp, status, confidence level,
 * three prices and free text. The constructor only builds the connection string. CreateAIDB makes
 * the file and table when the file is absent, and OpenDatabase then opens the shared connection.
 * ExecuteNonQuery, DoIndexExists, CreateAIDBIndexIfNotExist and the transaction helpers all use
 * that connection, so they need OpenDatabase to have run first. KdbAIData is built lazily, once,
 * under AIDataDBLock and receives this instance.
 */
using System;
using Valrovex.PelritixLib;
using System.Data.SqlServerCe;
using Valrovex.DB;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Valrovex.CommLib;
using System.Data.SqlClient;
using log4net;
using Valrovex.AI;

namespace Valrovex.AI
{
    public class AIDataDB : IDisposable
    {
        /// <summary>
        /// Built once in the constructor and reused both by the SqlCeEngine in CreateAIDB and by
        /// each OpenDatabase call, so the password and size limit apply to both.
        /// </summary>
        private string _connectionString;
        /// <summary>
        /// Null until OpenDatabase runs, and set back to null by CloseDatabase.
        /// </summary>
        private SqlCeConnection _sqlCnx;
        private string _dbFileName;


        /// <summary>
        /// Stays null until the first read of kdbAIData.
        /// </summary>
        private KdbAIData _kdbAIData;

        /// <summary>
        /// Repeated calls do nothing after the first, because CloseDatabase checks the connection
        /// for null before closing it.
        /// </summary>
        public void Dispose()
        {
            CloseDatabase();
        }

        public SqlCeConnection SqlCnx
        {
            get
            {
                return _sqlCnx;
            }
        }

        /// <summary>
        /// Public lock object; in the code here it guards only the lazy creation of kdbAIData.
        /// </summary>
        public object AIDataDBLock = new object();

        public AIDataDB(string dbFileName, string password)
        {
            _dbFileName = dbFileName;
            // Max Database Size is given in megabytes, and the password is placed inside single
            // quotes.
            _connectionString = string.Format("DataSource=\"{0}\";Max Database Size=4000;Password='{1}'", dbFileName, password);
            // Runs on every construction, before CreateAIDB applies ValrovexMain.DirectorySecurity
            // to the database path.
            ValrovexMain.CreateDirectorySecurity();
        }

        public bool OpenDatabase()
        {
            // A new connection object is made on every call, so the Closed check below always
            // passes and Open runs.
            _sqlCnx = new SqlCeConnection(_connectionString);
            _sqlCnx.InfoMessage += new SqlCeInfoMessageEventHandler(_sqlCnx_InfoMessage);

            if (_sqlCnx.State == ConnectionState.Closed)
            {
                _sqlCnx.Open();
            }

            // Returns true or throws: any failure to open surfaces as an exception from Open,
            // never as false.
            return true;
        }

        public void CloseDatabase()
        {
            if (_sqlCnx != null)
            {
                _sqlCnx.Close();
                _sqlCnx.Dispose();
                _sqlCnx = null;
            }

        }

        /// <summary>
        /// Forwards engine info messages to the log at Info level.
        /// </summary>
        private void _sqlCnx_InfoMessage(object sender, SqlCeInfoMessageEventArgs e)
        {
            log.Info(e);
        }

        /// <summary>
        /// Needs an open connection; the caller commits the transaction through EndTransaction.
        /// </summary>
        public SqlCeTransaction GetTransaction()
        {
            return _sqlCnx.BeginTransaction();
        }
        public void EndTransaction(SqlCeTransaction trans)
        {
            // CommitMode.Immediate flushes the changes to the file at commit time instead of
            // leaving them to a deferred flush.
            trans.Commit(CommitMode.Immediate);
        }

        /// <summary>
        /// Static, so callers pass the connection explicitly. A SqlCeException is logged along with
        /// the command text and yields false, while other exception types propagate.
        /// </summary>
        public static bool ExecuteNonQuery(string SqlCmd, SqlCeConnection SqlCnx)
        {
            bool bRet = false;

            try
            {
                using (SqlCeCommand Cmd = new SqlCeCommand(SqlCmd, SqlCnx))
                {
                    Cmd.ExecuteNonQuery();
                    bRet = true;
                }
            }
            catch (SqlCeException We)
            {
                log.Error("ExecuteNonQuery " + SqlCmd, We);
            }
            return bRet;
        }

        public void CreateAIDBIndexIfNotExist()
        {
            // Runs only when the file exists and the index is missing; both calls use SqlCnx, so
            // the database must already be open, and a failed CREATE INDEX is only logged.
            if (File.Exists(_dbFileName) && !DoIndexExists())
            {
                ExecuteNonQuery(" CREATE INDEX [idxAICartGuid] ON [AICartData] ([CardGuid] ASC); ", SqlCnx);
            }
        }

        public void CreateAIDB()
        {
            // Does nothing when the file already exists, so the table layout of an existing file
            // is never changed here.
            if (!File.Exists(_dbFileName))
            {
                SqlCeConnection cnx = null;

                try
                {
                    // The engine uses the same connection string, so the new file gets the
                    // password and size limit.
                    SqlCeEngine engine = new SqlCeEngine(_connectionString);
                    engine.CreateDatabase();

                    cnx = new SqlCeConnection(_connectionString);
                    cnx.Open();

                    System.Data.Common.DbCommand cmd = cnx.CreateCommand();
                    cmd.CommandText = @" CREATE TABLE [AICartData] (
                                                  [Id] nchar(36) NOT NULL PRIMARY KEY
                                                , [Timestamp] datetime NOT NULL
                                                , [CardGuid] nchar(36) NOT NULL
                                                , [Status] nvarchar(16) NULL
                                                , [ConfidenceLevel] int NOT NULL
                                                , [PriceLow] float NULL
                                                , [PriceMed] float NULL
                                                , [PriceHigh] float NULL
                                                , [Extra] nvarchar(4000)  NULL
                                                );
                                       ";
                    cmd.ExecuteNonQuery();
                }

                catch (SqlException)
                {

                }

                finally
                {
                    // cnx is still null when CreateDatabase threw before the connection was made.
                    if (cnx != null)
                    {
                        cnx.Close();
                    }
                    // Runs whether or not table creation succeeded; on platforms without
                    // access-control support, the exception is logged as a warning and swallowed.
                    DirectoryInfo dirInfo = new DirectoryInfo( _dbFileName);
                    try
                    {
                        dirInfo.SetAccessControl(ValrovexMain.DirectorySecurity);
                    }
                    catch (PlatformNotSupportedException ex)
                    {
                        log.Warn("CreateAIDB: access rules not set on " + _dbFileName, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Double-checked creation: the second null test inside the lock stops two threads from
        /// each building a KdbAIData.
        /// </summary>
        public KdbAIData kdbAIData
        {
            get
            {
                if (_kdbAIData == null)
                {
                    lock (AIDataDBLock)
                    {
                        if (_kdbAIData == null)
                        {
                            _kdbAIData = new KdbAIData(this);
                        }
                    }
                }
                return _kdbAIData;
            }
        }

        /// <summary>
        /// Looks up idxAICartGuid on AICartData in INFORMATION_SCHEMA.INDEXES; any returned row
        /// means true. A SqlCeException is logged and gives false.
        /// </summary>
        public bool DoIndexExists()
        {
            bool bRet = false;

            List<string> cols = new List<string>();

            try
            {
                using (SqlCeCommand Cmd = new SqlCeCommand(@"SELECT * FROM INFORMATION_SCHEMA.indexes WHERE INDEX_Name = @IndexName AND TABLE_NAME = @TableName", SqlCnx))
                {
                    {
                        SqlCeParameter tableNameParam = new SqlCeParameter("@TableName", SqlDbType.NVarChar, 64);
                        tableNameParam.Value = "AICartData";
                        Cmd.Parameters.Add(tableNameParam);
                        SqlCeParameter indexNameParam = new SqlCeParameter("@IndexName", SqlDbType.NVarChar, 64);
                        indexNameParam.Value = "idxAICartGuid";
                        Cmd.Parameters.Add(indexNameParam);

                        using (SqlCeDataReader rdr = Cmd.ExecuteReader())
                        {
                            if (rdr.Read())
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (SqlCeException We)
            {
                log.Error("DoTableExists", We);
            }
            return bRet;
        }



        /// <summary>
        /// One logger for the class, named after its declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
