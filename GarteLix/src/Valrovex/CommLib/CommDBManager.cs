/*
 * Keeps one SQL Server Compact connection to a communication database and runs every read and
 * write of queued outgoing and incoming work, special tasks, server messages, notifications and
 * activity counters through it. OpenDatabase has to succeed before the query methods are used,
 * because they all work on the connection it creates; CloseDatabase and RestartDatabase tear it
 * down and rebuild it. Most methods take the shared CommDBLock, catch SqlCeException, log it and
 * return a default or set DBError instead of throwing. Outgoing rows are queued by SaveOutComm and
 * handed out by GetHighPriorityTasks or GetLowPriorityOutComm, depending on whether their Guid is
 * in ImageUploaded. The Done methods then remove them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using System.Reflection;
using Valrovex.DB;
using Valrovex.PelritixLib;
using log4net;

namespace Valrovex.CommLib
{
    /// <summary>
    /// Holds the connection string, the one open connection and an error flag shared by all
    /// methods. Callers build one instance per database file and open it before making any query
    /// call.
    /// </summary>
    public class CommDBManager
    {
        #region [Fields]

        /// <summary>
        /// Built once in the constructor and reused by OpenDatabase and Compact. It holds the
        /// password, so log output goes through RemovePasswordFromLogMessage first.
        /// </summary>
        private string _connectionString;
        /// <summary>
        /// Null until OpenDatabase runs and null again after CloseDatabase. Every query and
        /// transaction in this class runs on this single connection.
        /// </summary>
        private SqlCeConnection _sqlCnx;
        /// <summary>
        /// Cleared only at the start of OpenDatabase. It is set by a failed open and by
        /// SqlCeException in several queue and message methods, so once set it stays true until the
        /// next open or restart.
        /// </summary>
        private bool _DBError;

        /// <summary>
        /// Reports whether any open or tracked operation has failed since the last OpenDatabase
        /// call. Read-only from outside.
        /// </summary>
        public bool DBError
        {
            get
            {
                return _DBError;
            }
        }

        /// <summary>
        /// Exposes the live connection, which is null before opening and after closing. Callers can
        /// then run their own commands on the same database.
        /// </summary>
        public SqlCeConnection SqlCnx
        {
            get { return _sqlCnx; }
        }

        /// <summary>
        /// Begins a transaction on the shared connection without taking CommDBLock. The result is
        /// meant to be passed to SaveOutComm, SpecialTaskAdd or OutCommDocumenterDone and finished
        /// with EndTransaction.
        /// </summary>
        public SqlCeTransaction GetTransaction()
        {
            return _sqlCnx.BeginTransaction();
        }

        /// <summary>
        /// Commits with CommitMode.Immediate, so the changes are flushed to the database file
        /// before the method returns. There is no rollback path here: the caller decides what
        /// happens on failure.
        /// </summary>
        public void EndTransaction(SqlCeTransaction trans)
        {
            trans.Commit(CommitMode.Immediate);
        }

        static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The single monitor object that serialises access to the connection. Because it is
        /// public, callers can lock it around a sequence of calls. C# locks are re-entrant, so a
        /// caller that already holds it can still call the locking methods on the same thread.
        /// </summary>
        public object CommDBLock = new Object();
        #endregion

        #region [Constructor]

        /// <summary>
        /// Only formats the connection string: the path is quoted, the size limit is set to 4000
        /// (MB, the SQL Server Compact unit) and the password is placed in single quotes. No file
        /// is touched and no connection is opened until OpenDatabase.
        /// </summary>
        public CommDBManager(string dbFilePath, string password)
        {
            _connectionString = string.Format("DataSource=\"{0}\";Max Database Size=4000;Password='{1}'", dbFilePath,password);
        }

        /// <summary>
        /// Safe to call more than once, because the null check skips the second call. Nulling the
        /// field lets a later OpenDatabase create a fresh connection object.
        /// </summary>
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
        /// Closes and reopens under CommDBLock, so no other locking method can run against the
        /// half-torn-down connection. The reopen skips the version check. The result is the inverse
        /// of DBError after the reopen.
        /// </summary>
        public bool RestartDatabase()
        {
            log.Info("Comm database about to be restarted");
            lock(CommDBLock)
            {
                CloseDatabase();
                // Passing null is only acceptable because verifyDBversion is false, so
                // UpdateDBIfRequired, which receives this argument, is never reached.
                OpenDatabase(false,null);
            }
            log.Info("Comm database restarted :" + (!_DBError).ToString());
            return !_DBError;
        }

        /// <summary>
        /// Compacts through a separate SqlCeEngine built from the connection string, not through
        /// _sqlCnx. Passing null compacts in place. It neither takes CommDBLock nor closes the open
        /// connection.
        /// </summary>
        public void Compact()
        {
            SqlCeEngine engine = new SqlCeEngine(_connectionString);
            engine.Compact(null);
        }

        /// <summary>
        /// Resets DBError, prepares the schema, creates and opens the connection, then optionally
        /// upgrades the database. It returns true on success. Any exception is logged with the
        /// password removed, sets DBError and makes the method return false.
        /// </summary>
        public bool OpenDatabase(bool verifyDBversion, ValrovexMain km)
        {
            _DBError = false;
            try
            {
                // The schema step works on the raw connection string. It runs before the
                // connection object exists, so nothing is held open while it runs.
                DBSchema.CreateIfMissing(_connectionString, DBSchema.Comm);
                _sqlCnx = new SqlCeConnection(_connectionString);
                // The handler is attached before Open, so informational messages raised while
                // opening are logged too.
                _sqlCnx.InfoMessage += new SqlCeInfoMessageEventHandler(_sqlCnx_InfoMessage);
                // A newly constructed connection starts Closed, so in this flow Open runs every
                // time.
                if (_sqlCnx.State == System.Data.ConnectionState.Closed)
                {
                    _sqlCnx.Open();
                }
                // The version check, and the service stop/start it can trigger, only run when the
                // caller asks for it.
                if (verifyDBversion)
                {
                    UpdateDBIfRequired(km);
                }
                return true;
            }
            catch(SqlCeException ex)
            {
                log.Error("Open DB " + RemovePasswordFromLogMessage(_connectionString), ex);
                _DBError = true;
            }
            catch (Exception ex)
            {
                log.Error("Open DB " + RemovePasswordFromLogMessage(_connectionString), ex);
                _DBError = true;
            }
            // Only reached after an exception was caught, so this returns false.
            return !_DBError;
        }

        /// <summary>
        /// Splits on ';' and drops every segment containing "Password", which is case-sensitive and
        /// matches the constructor's spelling. For example, DataSource="a.sdf";Max Database
        /// Size=4000;Password='…' becomes DataSource="a.sdf";Max Database Size=4000. A null or
        /// empty input returns an empty string.
        /// </summary>
        private string RemovePasswordFromLogMessage(string connectionString)
        {
            string logMsg = string.Empty;
            if (!string.IsNullOrEmpty(connectionString))
            {
                var properties = connectionString.Split(';')
                                            .Where(p => !p.Contains("Password"))
                                            .ToList();
                logMsg = string.Join(";", properties);
            }
            return logMsg;
        }

        /// <summary>
        /// Reads the stored version number and, for any value below 10, stops the service, runs the
        /// updater on the open connection and starts the service again. Versions 10 and higher are
        /// left alone. If the updater throws, StartService is not reached and the exception goes to
        /// OpenDatabase's handlers.
        /// </summary>
        private void UpdateDBIfRequired(ValrovexMain km)
        {
            int DBversion = Util.Parse(DBUpdater.GetDBVersion(_sqlCnx));
            if (DBversion < 10)
            {
                SvcUtil.StopService();
                DBUpdater.UpdateCommDatabase(DBversion, _sqlCnx);
                SvcUtil.StartService();
            }
        }

        /// <summary>
        /// Routes engine informational messages into the log at Info level.
        /// </summary>
        void _sqlCnx_InfoMessage(object sender, SqlCeInfoMessageEventArgs e)
        {
            log.Info(e);
        }


        /// <summary>
        /// Disposes the connection, which also closes it. The field keeps its reference afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// With disposing false nothing is released. No finalizer in this class calls it with
        /// false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_sqlCnx != null)
                {
                    _sqlCnx.Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// Fills two counts in one locked pass. Images counts queued "UC" rows with no matching
        /// ImageUploaded entry, and Messages counts every OutComm row. The transaction is disposed
        /// without a commit, which is harmless for these reads.
        /// </summary>
        public void GetWaitCommCounts(out int Images, out int Messages)
        {
            // Both counts start at -1 so a caller can tell failure from zero. If the first query
            // throws, both stay -1. If only the second throws, Images holds its count and Messages
            // stays -1.
            Messages = -1;
            Images = -1;
            lock(CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        // Anti-join: the LEFT JOIN with "u.Guid is null" keeps only UC rows that
                        // have no upload record. Example: OutComm rows (A,UC), (B,UC), (C,XX) with
                        // ImageUploaded holding A give Images = 1 and Messages = 3.
                        using (SqlCeCommand cmd = new SqlCeCommand("select count(c.Guid) From OutComm c LEFT JOIN ImageUploaded u ON c.Guid = u.Guid Where u.Guid is null and c.Genre = 'UC'", _sqlCnx))
                        {
                            using (SqlCeDataReader reader1 = cmd.ExecuteReader())
                            {
                                if (reader1.Read())
                                {
                                    Images = reader1.GetInt32(0);
                                }
                            }
                        }
                        using (SqlCeCommand cmd = new SqlCeCommand("select count(c.Guid) From OutComm c", _sqlCnx))
                        {
                            using (SqlCeDataReader reader = cmd.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    Messages = reader.GetInt32(0);
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetWaitCommCounts",ex);
                }
            }
        }

        /// <summary>
        /// Queues an outgoing row and discards the success result. Passing a transaction lets the
        /// insert commit together with the caller's other writes.
        /// </summary>
        public void SaveOutComm(Guid resId, string Genre, SqlCeTransaction trans = null)
        {
            SaveTableComm("OutComm", resId, Genre, trans);
        }

        /// <summary>
        /// Queues an incoming row in its own transaction and reports whether the insert ran.
        /// </summary>
        public bool SaveInComm(Guid resId, string Genre)
        {
            return SaveTableComm("InComm", resId, Genre, null);
        }

        /// <summary>
        /// Shared insert for OutComm and InComm. The table name is concatenated into the SQL, and
        /// here it only ever receives those two literals. Without a caller transaction it creates,
        /// commits (Immediate) and disposes its own. With one, the insert is left uncommitted for
        /// the caller to finish.
        /// </summary>
        private bool SaveTableComm(string table, Guid resId, string Genre, SqlCeTransaction trans)
        {
            bool done = false;
            // Captured before trans may be replaced by a local transaction, so the later commit
            // and dispose only apply to a transaction this method created.
            bool IsLocalTrans = (trans == null);
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [" + table + "] ([Guid], [DtTrans], [Genre]) VALUES ( @Guid, @DtTrans, @Genre);", _sqlCnx))
                    {
                        SqlCeParameter guid = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);
                        cmd.Parameters.Add(guid);
                        cmd.Parameters[0].Value = resId;
                        SqlCeParameter dt = new SqlCeParameter("@DtTrans", SqlDbType.DateTime);
                        cmd.Parameters.Add(dt);
                        // These five genres are stamped two seconds in the future, others with the
                        // current local time. OutCommVendorCardDone compares this stamp against
                        // its cutoff. For example, a "UG" row saved at 10:00:00 is stored as
                        // 10:00:02.
                        if (Genre == "UG" || Genre == "GC" || Genre == "GI"
                            || Genre == "SG" || Genre == "WG")
                        {
                            cmd.Parameters[1].Value = DateTime.Now + new TimeSpan(0, 0, 2);
                        }
                        else
                        {
                            cmd.Parameters[1].Value = DateTime.Now;
                        }

                        SqlCeParameter genre = new SqlCeParameter("@Genre", SqlDbType.NChar, 2);
                        cmd.Parameters.Add(genre);
                        cmd.Parameters[2].Value = Genre;

                        // The transaction is started only after the parameters are built, then
                        // bound to the command before it executes.
                        if (IsLocalTrans)
                        {
                            trans = _sqlCnx.BeginTransaction();
                        }
                        cmd.Transaction = trans;
                        cmd.ExecuteNonQuery();
                    }
                    done = true;
                    if (IsLocalTrans)
                    {
                        trans.Commit(CommitMode.Immediate);
                    }
                    if (IsLocalTrans)
                    {
                        trans.Dispose();
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("SaveTableComm",ex);
                    _DBError = true;
                }
            }
            return done;
        }

        /// <summary>
        /// Returns UC rows whose Guid already has an ImageUploaded record, which is the complement
        /// of the UC rows that GetLowPriorityOutComm returns. DISTINCT collapses repeats caused by
        /// several OutComm or ImageUploaded rows for one Guid. On error it returns whatever was
        /// read so far and sets DBError.
        /// </summary>
        public CommTask[] GetHighPriorityTasks()
        {
            List<CommTask> listOutCommRes = new List<CommTask>();
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("select distinct c.Guid, c.Genre From OutComm c INNER JOIN ImageUploaded u ON c.Guid = u.Guid where c.Genre = 'UC'", _sqlCnx))
                        {
                            using (SqlCeDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    CommTask oRes = new CommTask();
                                    oRes.resID = reader.GetGuid(0);
                                    oRes.Genre = reader.GetString(1);
                                    listOutCommRes.Add(oRes);
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetHighPriorityTasks",ex);
                    _DBError = true;
                }
                catch (Exception ex)
                {
                    log.Error("GetHighPriorityTasks exception", ex);
                    _DBError = true;
                }

            }
            return listOutCommRes.ToArray();
        }


        /// <summary>
        /// Lists every OutComm Guid with duplicates kept and in no set order. Unlike the other
        /// readers it returns null on SqlCeException, so callers must check for null as well as
        /// empty.
        /// </summary>
        public Guid[] GetAllGuids()
        {
            List<Guid> listOutCommRes = new List<Guid>();
            lock(CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("select Guid From OutComm", _sqlCnx))
                        {
                            using (SqlCeDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    Guid oRes = reader.GetGuid(0);
                                    listOutCommRes.Add(oRes);
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetAllGuids",ex);
                    return null;
                }
            }
            return listOutCommRes.ToArray();
        }

        /// <summary>
        /// First returns non-UC rows and UC rows without an upload record. Each Guid/Genre pair
        /// appears once, ordered by its earliest DtTrans. Only when that yields nothing does it
        /// return up to 100 SpecialTasks rows, oldest first, carrying their row Id for
        /// SpecialTaskDone.
        /// </summary>
        public CommTask[] GetLowPriorityOutComm()
        {
            List<CommTask> listOutCommRes = new List<CommTask>();
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        // Example: rows (B,XX,t0), (B,XX,t2), (A,UC,t1) with no upload for A group
                        // to B with min t0 and A with min t1, so B is returned before A.
                        using (SqlCeCommand cmd = new SqlCeCommand(
"select c.Guid, c.Genre as minGenre, min(c.DtTrans) as minDate From OutComm c LEFT JOIN ImageUploaded u ON c.Guid = u.Guid Where u.Guid is null or c.Genre <> 'UC' Group by c.Guid, c.Genre Order by minDate", _sqlCnx))
                        {
                            using (SqlCeDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    CommTask oRes = new CommTask();
                                    oRes.resID = reader.GetGuid(0);
                                    oRes.Genre = reader.GetString(1);
                                    listOutCommRes.Add(oRes);
                                }
                            }
                        }

                        // The fallback runs only when the first query succeeded with zero rows. An
                        // exception skips straight to the handler and no special tasks are read.
                        if (listOutCommRes.Count == 0)
                        {
                            using (SqlCeCommand cmd = new SqlCeCommand("select TOP(100) Id, Guid, Genre, Details FROM SpecialTasks order by DtTrans", _sqlCnx))
                            {
                                using (SqlCeDataReader reader = cmd.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        CommTask oRes = new CommTask();
                                        // _dbId is the SpecialTasks key that SpecialTaskDone later
                                        // deletes by. Rows from the first query leave it at its
                                        // default.
                                        oRes._dbId = reader.GetInt32(0);
                                        oRes.resID = reader.GetGuid(1);
                                        oRes.Genre = reader.GetString(2);
                                        oRes.Details = reader.GetString(3);
                                        listOutCommRes.Add(oRes);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetLowPriorityOutComm", ex);
                    _DBError = true;
                }
            }

            return listOutCommRes.ToArray();
        }

        /// <summary>
        /// Returns every InComm row in no set order. On error it returns the rows read so far and
        /// sets DBError.
        /// </summary>
        public CommTask[] GetInCommTasks()
        {
            List<CommTask> listInCommRes = new List<CommTask>();
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("select Guid, Genre From InComm", _sqlCnx))
                        {
                            using (SqlCeDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    CommTask oRes = new CommTask();
                                    oRes.resID = reader.GetGuid(0);
                                    oRes.Genre = reader.GetString(1);
                                    listInCommRes.Add(oRes);
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetInCommTasks", ex);
                    _DBError = true;
                }
            }

            return listInCommRes.ToArray();
        }



        /// <summary>
        /// Does not take CommDBLock. With a transaction the insert joins it and the caller commits.
        /// Without one the command runs with no explicit transaction. Genre is sent as NVarChar(2)
        /// and Details as NVarChar(1024). A SqlCeException returns false and sets DBError.
        /// </summary>
        public bool SpecialTaskAdd(CommTask oct, SqlCeTransaction trans)
        {
            bool Done = false;
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [SpecialTasks] ([Guid], [DtTrans], [Genre], [Details]) VALUES ( @Guid, @DtTrans, @Genre, @Details);", _sqlCnx))
                {
                    SqlCeParameter guid = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);
                    guid.Value = oct.resID;
                    cmd.Parameters.Add(guid);
                    SqlCeParameter dt = new SqlCeParameter("@DtTrans", SqlDbType.DateTime);
                    dt.Value = DateTime.Now;
                    cmd.Parameters.Add(dt);
                    SqlCeParameter genre = new SqlCeParameter("@Genre", SqlDbType.NVarChar, 2);
                    genre.Value = oct.Genre;
                    cmd.Parameters.Add(genre);
                    SqlCeParameter details = new SqlCeParameter("@Details", SqlDbType.NVarChar, 1024);
                    details.Value = oct.Details;
                    cmd.Parameters.Add(details);

                    if (trans != null)
                    {
                        cmd.Transaction = trans;
                    }
                    cmd.ExecuteNonQuery();
                }
                Done = true;
            }
            catch (SqlCeException ex)
            {
                log.Error("SpecialTaskAdd", ex);
                _DBError = true;
            }
            return Done;
        }


        /// <summary>
        /// Deletes one special task by the Id handed out by GetLowPriorityOutComm. An Id that no
        /// longer exists deletes nothing and raises no error.
        /// </summary>
        public void SpecialTaskDone(int  dbID)
        {
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        SqlCeParameter paramId = new SqlCeParameter("@id", SqlDbType.Int);
                        paramId.Value = dbID;
                        using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM SpecialTasks Where Id=@id", _sqlCnx))
                        {
                            cmd.Parameters.Add(paramId);
                            cmd.Transaction = tr;
                            cmd.ExecuteNonQuery();
                        }
                        tr.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("SpecialTaskDone Error", ex);
                    _DBError = true;
                }
            }
        }


        /// <summary>
        /// Removes every InComm row matching both Guid and Genre, so duplicates of the same pair
        /// all go in one call.
        /// </summary>
        public void ServerInCommDone(Guid resGuid, string Genre)
        {
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        SqlCeParameter guid = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);
                        guid.Value = resGuid;
                        SqlCeParameter genre = new SqlCeParameter("@Genre", SqlDbType.NChar, 2);
                        genre.Value = Genre;

                        using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM InComm Where Guid=@Guid And Genre=@Genre", _sqlCnx))
                        {
                            cmd.Parameters.Add(guid);
                            cmd.Parameters.Add(genre);
                            cmd.Transaction = tr;
                            cmd.ExecuteNonQuery();
                        }
                        tr.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("Del Error", ex);
                    _DBError = true;
                }
            }
        }

        /// <summary>
        /// Deletes the matching outgoing rows queued before a cutoff derived from the read time. It
        /// can also record the image upload, and both writes commit in one transaction so neither
        /// lands without the other. Rows queued after the cutoff survive, so work re-queued after
        /// the read stays pending.
        /// </summary>
        public void OutCommVendorCardDone(Guid resGuid, DateTime DtReadRec, bool imagesUploaded, string Genre)
        {
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        // The cutoff is the read time plus 4 seconds for the five genres that
                        // SaveTableComm stamps 2 seconds ahead, and plus 1 second for the rest.
                        // Example: a "UG" row stored as 10:00:02 is deleted for a read time of
                        // 09:59:59 (cutoff 10:00:03) but kept for 09:59:57 (cutoff 10:00:01).
                        if (Genre == "UG" || Genre == "GC" || Genre == "GI"
                            || Genre == "SG" || Genre == "WG")
                        {
                            DtReadRec = DtReadRec.AddSeconds(4);
                        }
                        else
                        {
                            DtReadRec = DtReadRec.AddSeconds(1);
                        }
                        
                        
                        SqlCeParameter guid = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);
                        guid.Value = resGuid;

                        SqlCeParameter dtread = new SqlCeParameter("@DtReadRec", SqlDbType.DateTime);
                        dtread.Value = DtReadRec;

                        SqlCeParameter genre = new SqlCeParameter("@Genre", SqlDbType.NChar, 2);
                        genre.Value = Genre;

                        // The comparison is strict, so a row stamped exactly at the cutoff is
                        // kept.
                        using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM OutComm Where Guid=@Guid and Genre=@Genre and DtTrans<@DtReadRec", _sqlCnx))
                        {
                            cmd.Parameters.Add(guid);
                            cmd.Parameters.Add(genre);
                            cmd.Parameters.Add(dtread);
                            cmd.Transaction = tr;
                            cmd.ExecuteNonQuery();
                        }
                        // The second command gets a parameter of its own: one already held by
                        // the first command's collection cannot be added to another.
                        if (imagesUploaded)
                        {
                            using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [ImageUploaded] ([Guid]) VALUES ( @Guid);", _sqlCnx))
                            {
                                cmd.Parameters.Add("@Guid", SqlDbType.UniqueIdentifier).Value = resGuid;
                                cmd.Transaction = tr;
                                cmd.ExecuteNonQuery();
                            }
                        }

                        // A single commit covers both the delete and the optional ImageUploaded
                        // insert. A SqlCeException before this point skips the commit for both.
                        tr.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("OutCommVendorCardDone", ex);
                    _DBError = true;
                }
            }
        }

        /// <summary>
        /// This insert has no transaction, and failures do not set DBError.
        /// </summary>
        public void KToolsImageUploaded(Guid ImgGuid)
        {
            lock (CommDBLock)
            {
                try
                {
                    // Recording the Guid in ImageUploaded moves its UC rows from the low-priority
                    // list to the high-priority list and removes them from the Images count of
                    // GetWaitCommCounts.
                    SqlCeParameter guid = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);
                    guid.Value = ImgGuid;
                    using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [ImageUploaded] ([Guid]) VALUES ( @Guid);", _sqlCnx))
                    {
                        cmd.Parameters.Add(guid);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("KToolsImageUploaded", ex);
                }
            }
        }

        /// <summary>
        /// Deletes every outgoing row for the Guid and Genre, with no time cutoff, unlike
        /// OutCommVendorCardDone. With a caller transaction the delete stays uncommitted until the
        /// caller ends it. Otherwise a local transaction is created, committed immediately and
        /// disposed.
        /// </summary>
        public void OutCommDocumenterDone(Guid resGuid, string Genre, SqlCeTransaction commTrans)
        {
            bool IsLocalTrans = (commTrans == null);
            lock (CommDBLock)
            {
                try
                {
                    if (IsLocalTrans)
                    {
                        commTrans = _sqlCnx.BeginTransaction();
                    }

                    SqlCeParameter guid = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);
                    guid.Value = resGuid;
                    SqlCeParameter genre = new SqlCeParameter("@Genre", SqlDbType.NChar, 2);
                    genre.Value = Genre;

                    using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM OutComm Where Guid=@Guid and Genre=@Genre", _sqlCnx))
                    {
                        cmd.Parameters.Add(guid);
                        cmd.Parameters.Add(genre);
                        cmd.Transaction = commTrans;
                        cmd.ExecuteNonQuery();
                    }
                    if (IsLocalTrans)
                    {
                        commTrans.Commit(CommitMode.Immediate);
                        commTrans.Dispose();
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("OutCommDocumenterDone", ex);
                    _DBError = true;
                }
            }
        }

        /// <summary>
        /// Reuses one command and one parameter object, changing only the value for each Guid, and
        /// stops at the first Guid with no upload record. An empty array returns true. A
        /// SqlCeException returns false. A null array throws from the foreach, which is not caught
        /// here.
        /// </summary>
        public bool AreAllImagesUploaded(Guid[] CardIds)
        {
            bool AllImgsOK = true;
            SqlCeParameter guid = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("SELECT * From ImageUploaded where Guid=@Guid", _sqlCnx))
                    {
                        cmd.Parameters.Add(guid);

                        foreach (Guid g in CardIds)
                        {
                            guid.Value = g;
                            using (SqlCeDataReader reader = cmd.ExecuteReader())
                            {
                                if (!reader.Read())
                                {
                                    AllImgsOK = false;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("AreAllImagesUploaded", ex);
                    AllImgsOK = false;
                }
            }
            return AllImgsOK;
        }

        /// <summary>
        /// Single-Guid form of AreAllImagesUploaded. A database error returns false, the same
        /// answer as "not uploaded".
        /// </summary>
        public bool IsImageUploaded(Guid CardId)
        {
            bool IsImgOk = false;
            SqlCeParameter guid = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("SELECT * From ImageUploaded where Guid=@Guid", _sqlCnx))
                    {
                        cmd.Parameters.Add(guid);
                        guid.Value = CardId;
                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                IsImgOk = true;
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("IsImageUploaded", ex);
                    IsImgOk = false;
                }
            }
            return IsImgOk;
        }

        /// <summary>
        /// Inserts a server message stamped with UTC time, unlike the queue tables, which use local
        /// time. Type, Title and Details are sent as NVarChar(4), NVarChar(256) and NText. Only
        /// this message method sets DBError on failure.
        /// </summary>
        public void SaveServerMessage(CommMessage msg)
        {
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [ServMsg] ([DtTrans], [Type], [Title], [Details]) VALUES ( @DtTrans, @Type, @Title, @Details);", _sqlCnx))
                        {
                            SqlCeParameter dt = new SqlCeParameter("@DtTrans", SqlDbType.DateTime);
                            dt.Value = DateTime.UtcNow;
                            cmd.Parameters.Add(dt);
                            SqlCeParameter type = new SqlCeParameter("@Type", SqlDbType.NVarChar, 4);
                            type.Value = msg.Type;
                            cmd.Parameters.Add(type);
                            SqlCeParameter title = new SqlCeParameter("@Title", SqlDbType.NVarChar, 256);
                            title.Value = msg.Title;
                            cmd.Parameters.Add(title);
                            SqlCeParameter details = new SqlCeParameter("@Details", SqlDbType.NText);
                            details.Value = msg.Details;
                            cmd.Parameters.Add(details);
                            cmd.Transaction = tr;
                            cmd.ExecuteNonQuery();
                        }
                        tr.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("Save Error", ex);
                    _DBError = true;
                }
            }
        }

        /// <summary>
        /// True if any message is neither archived nor read. TOP(1) and the ordering only stop the
        /// scan early and do not change the answer. A database error yields false without setting
        /// DBError.
        /// </summary>
        public bool IsThereUnreadMessages()
        {
            bool IsMsg = false;
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("Select TOP(1) Id From ServMsg Where Archive=0 AND [Read]=0 Order by DtTrans Desc", _sqlCnx))
                        {
                            using (SqlCeDataReader reader = cmd.ExecuteReader())
                            {
                                if(reader.Read())
                                {
                                    IsMsg = true;
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("Select Error", ex);
                }
            }
            return IsMsg;
        }

        /// <summary>
        /// Returns at most 300 non-archived messages, newest first, without their Details, which
        /// GetMessageDetails loads. Index is the 0-based position in this result, so the newest
        /// message gets 0. An error mid-read returns the messages read so far.
        /// </summary>
        public CommMessage[] GetServerMessages()
        {
            List<CommMessage> listInCommRes = new List<CommMessage>();
            int Idx = 0;
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("Select TOP(300) Id, DtTrans, [Type], [Read], Title From ServMsg Where Archive=0 Order by DtTrans Desc", _sqlCnx))
                        {
                            using (SqlCeDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    CommMessage oRes = new CommMessage();
                                    oRes.Id = reader.GetInt32(0);
                                    oRes.Dt = reader.GetDateTime(1);
                                    oRes.Type = reader.GetString(2);
                                    oRes.Read = reader.GetBoolean(3);
                                    oRes.Title = reader.GetString(4);
                                    oRes.Index = Idx;
                                    listInCommRes.Add(oRes);
                                    Idx++;
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("Select Error", ex);
                }
            }
            return listInCommRes.ToArray();
        }

        /// <summary>
        /// Counts every message, archived ones included. It returns -1 on error or when no row
        /// comes back.
        /// </summary>
        public int GetMessagesCount()
        {
            int ReturnedValue = -1;
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("select count(1) from ServMsg", _sqlCnx))
                        {
                            using (SqlCeDataReader reader = cmd.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    ReturnedValue = reader.GetInt32(0);
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetMessagesCount",ex);
                }
            }
            return ReturnedValue;
        }

        /// <summary>
        /// Keeps the 1000 highest Ids and deletes the rest in one transaction. The loop leaves
        /// first holding the last, and so smallest, of those Ids. Example: Ids 1 to 1500 give first
        /// = 501, and Ids 1 to 500 are deleted. With fewer than 1000 rows first is the smallest Id
        /// and nothing is removed.
        /// </summary>
        public void KeepOnly1000Messages()
        {
            lock (CommDBLock)
            {
                try
                {
                    int first = 0;

                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("SELECT Top 1000 Id FROM ServMsg ORDER BY Id DESC", _sqlCnx))
                        {
                            using (SqlCeDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    first = reader.GetInt32(0);
                                }
                            }
                        }

                        // first stays 0 only when the select returned no rows, and then the delete
                        // is skipped.
                        if (first != 0)
                        {
                            using (SqlCeCommand cmd = new SqlCeCommand("Delete FROM ServMsg Where Id < @Id", _sqlCnx))
                            {
                                SqlCeParameter id = new SqlCeParameter("@Id", SqlDbType.Int);
                                id.Value = first;
                                cmd.Parameters.Add(id);
                                cmd.Transaction = tr;
                                cmd.ExecuteNonQuery();
                            }
                        }
                        // Message changes commit with CommitMode.Deferred, so the flush to disk
                        // can happen after the method returns. Queue changes use Immediate
                        // instead.
                        tr.Commit(CommitMode.Deferred);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("KeepOnly500Messages", ex);
                }
            }
        }

        /// <summary>
        /// Loads the Details text for one message. An unknown Id or a database error both return an
        /// empty string.
        /// </summary>
        public string GetMessageDetails(int MsgId)
        {
            string Res = "";
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("Select Details From ServMsg Where Id=@Id", _sqlCnx))
                        {
                            SqlCeParameter id = new SqlCeParameter("@Id", SqlDbType.Int);
                            id.Value = MsgId;
                            cmd.Parameters.Add(id);
                            using (SqlCeDataReader reader = cmd.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    Res = reader.GetString(0);
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("Select Error", ex);
                }
            }
            return Res;
        }

        /// <summary>
        /// Sets the Read flag, which removes the message from the IsThereUnreadMessages check. An
        /// unknown Id changes nothing, and errors are only logged.
        /// </summary>
        public void SetMessageAsRead(int MsgId)
        {
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("UPDATE ServMsg SET [Read]=1 Where Id=@Id", _sqlCnx))
                        {
                            SqlCeParameter id = new SqlCeParameter("@Id", SqlDbType.Int);
                            id.Value = MsgId;
                            cmd.Parameters.Add(id);
                            cmd.Transaction = tr;
                            cmd.ExecuteNonQuery();
                        }
                        tr.Commit(CommitMode.Deferred);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdR Error", ex);
                }
            }
        }

        /// <summary>
        /// Archiving hides the message from GetServerMessages and the unread check until
        /// FlushArchivedMessages deletes it.
        /// </summary>
        public void SetMessageAsArchive(int MsgId)
        {
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("UPDATE ServMsg SET Archive=1 Where Id=@Id", _sqlCnx))
                        {
                            SqlCeParameter id = new SqlCeParameter("@Id", SqlDbType.Int);
                            id.Value = MsgId;
                            cmd.Parameters.Add(id);
                            cmd.Transaction = tr;
                            cmd.ExecuteNonQuery();
                        }
                        tr.Commit(CommitMode.Deferred);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdA Error" , ex);
                }
            }
        }

        /// <summary>
        /// Permanently deletes every archived message. Errors are only logged.
        /// </summary>
        public void FlushArchivedMessages()
        {
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM ServMsg Where Archive=1", _sqlCnx))
                        {
                            cmd.Transaction = tr;
                            cmd.ExecuteNonQuery();
                        }
                        tr.Commit(CommitMode.Deferred);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdA Error", ex);
                }
            }
        }

        #region [Notifications]

        /// <summary>
        /// Stores a notification in its own transaction and returns true only after the commit
        /// succeeds. CreatedOn is converted through UtcDateTime before storage. A failure returns
        /// false and leaves DBError unchanged.
        /// </summary>
        public bool SaveNotification(Notification n)
        {
            bool Done = false;
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [Notifications] ([Id], [TypeN], [DtN], [Ressource], [ResGuid]) VALUES ( @Id, @TypeN, @DtN, @Ressource, @ResGuid);", _sqlCnx))
                        {
                            SqlCeParameter guid = new SqlCeParameter("@Id", SqlDbType.NVarChar, 96);
                            guid.Value = n.Id;
                            cmd.Parameters.Add(guid);
                            SqlCeParameter oper = new SqlCeParameter("@TypeN", SqlDbType.NVarChar, 32);
                            oper.Value = n.Type;
                            cmd.Parameters.Add(oper);
                            SqlCeParameter dt = new SqlCeParameter("@DtN", SqlDbType.DateTime);
                            dt.Value = n.CreatedOn.UtcDateTime;
                            cmd.Parameters.Add(dt);
                            SqlCeParameter deb = new SqlCeParameter("@Ressource", SqlDbType.NVarChar, 1024);
                            deb.Value = n.Resource;
                            cmd.Parameters.Add(deb);
                            SqlCeParameter resguid = new SqlCeParameter("@ResGuid", SqlDbType.UniqueIdentifier);
                            resguid.Value = n.ResourceId;
                            cmd.Parameters.Add(resguid);
                            cmd.Transaction = tr;
                            cmd.ExecuteNonQuery();
                        }
                        tr.Commit(CommitMode.Immediate);
                        Done = true;
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("SaveNotification ", ex);
                }
            }
            return Done;
        }


        #endregion


        #region [Activities]
        /// <summary>
        /// Logs an activity. For keys whose value is a running count, it adds the incoming number
        /// to the stored one, replaces the old row and mutates am.LogValue to the sum. Example:
        /// stored "3" plus incoming "2" deletes the old row and inserts "5". Other keys just add a
        /// new row.
        /// </summary>
        public void AddActivity(ActivityModel am)
        {
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        if (ActivityLogKeys.LogKeyHaveCount(am.LogKey))
                        {
                            int dbId = 0;
                            int dbCount = 0;

                            using (SqlCeCommand cmd = new SqlCeCommand("select id, LogVal From Activities where LogKey=@LogKey", _sqlCnx))
                            {
                                SqlCeParameter logkey = new SqlCeParameter("@LogKey", SqlDbType.NVarChar, 32);
                                logkey.Value = am.LogKey;
                                cmd.Parameters.Add(logkey);
                                using (SqlCeDataReader reader = cmd.ExecuteReader())
                                {
                                    // Only the first row found for the key is read. An unparsable
                                    // stored value counts as 0.
                                    if(reader.Read())
                                    {
                                        dbId = reader.GetInt32(0);
                                        int.TryParse(reader.GetString(1), out dbCount);
                                    }
                                }
                            }

                            if (dbId != 0)
                            {
                                int LogValue = 0;
                                // If the incoming value does not parse, the old row is still
                                // deleted below and the new row carries the incoming text
                                // unchanged, so the stored count is not carried over.
                                if(int.TryParse(am.LogValue,out LogValue))
                                {
                                    am.LogValue = (dbCount + LogValue).ToString();
                                }
                                using (SqlCeCommand cmd = new SqlCeCommand("delete from Activities where id=@id", _sqlCnx))
                                {
                                    SqlCeParameter oid = new SqlCeParameter("@id", SqlDbType.Int);
                                    oid.Value = dbId;
                                    cmd.Parameters.Add(oid);
                                    cmd.Transaction = tr;
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                    
                        // Every call ends in an insert stamped with the current UTC time. A merged
                        // count row therefore gets a fresh DtAct, which restarts its wait before
                        // GetActivities returns it.
                        using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [Activities] ([DtAct], [LogKey], [LogVal], [Details]) VALUES ( @DtAct, @LogKey, @LogVal, @Details);", _sqlCnx))
                        {
                            SqlCeParameter cdt = new SqlCeParameter("@DtAct", SqlDbType.DateTime);
                            cdt.Value = DateTime.UtcNow;
                            cmd.Parameters.Add(cdt);
                            SqlCeParameter logk = new SqlCeParameter("@LogKey", SqlDbType.NVarChar, 32);
                            logk.Value = am.LogKey;
                            cmd.Parameters.Add(logk);
                            SqlCeParameter logv = new SqlCeParameter("@LogVal", SqlDbType.NVarChar, 64);
                            logv.Value = am.LogValue;
                            cmd.Parameters.Add(logv);
                            SqlCeParameter details = new SqlCeParameter("@Details", SqlDbType.NVarChar, 1024);
                            details.Value = LittleDBHelp.StringOrDBNull(am.Details);
                            cmd.Parameters.Add(details);

                            cmd.Transaction = tr;
                            cmd.ExecuteNonQuery();
                        }

                        tr.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                   log.Error("AddActivity", ex);
                }
            }
        }


        /// <summary>
        /// Returns activities whose DtAct is more than 15 minutes old; at 12:00 UTC only rows
        /// stamped before 11:45 qualify. It returns null rather than an empty list when there are
        /// none or on error. It does not take CommDBLock.
        /// </summary>
        public List<ActivityModel> GetActivities()
        {
            List<ActivityModel> lam = null;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("select id, LogKey, LogVal, Details From Activities where DtAct < @DtAct", _sqlCnx))
                {
                    SqlCeParameter dt = new SqlCeParameter("@DtAct", SqlDbType.DateTime);
                    dt.Value = DateTime.UtcNow.AddMinutes(-15);
                    cmd.Parameters.Add(dt);

                    using (SqlCeDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The list is created on the first row, which is why a null result
                            // means no rows.
                            if (lam == null)
                            {
                                lam = new List<ActivityModel>();
                            }
                            ActivityModel am =  new ActivityModel();
                            am.dbId= reader.GetInt32(0);
                            am.LogKey = reader.GetString(1);
                            am.LogValue = reader.GetString(2);
                            am.Details = LittleDBHelp.StringOrNull(reader, 3);

                            lam.Add(am);
                            
                        }
                    }
                }
            }
            catch (SqlCeException ex)
            {
                log.Error("GetActivity", ex);
            }
            return lam;
        }

        /// <summary>
        /// Clears an activity after it has been sent. For count keys it looks up the current row by
        /// LogKey, deletes it and reinserts the remainder if the stored count exceeds the sent
        /// value. Example: stored "7" and sent "5" leave a new row with "2". Stored "5" and sent
        /// "5" just delete. Other keys are deleted by the dbId from GetActivities.
        /// </summary>
        public void ActivityDone(ActivityModel am)
        {
            lock (CommDBLock)
            {
                try
                {
                    using (SqlCeTransaction tr = _sqlCnx.BeginTransaction())
                    {
                        if (ActivityLogKeys.LogKeyHaveCount(am.LogKey))
                        {
                            int dbId = 0;
                            int dbCount = 0;
                            int sentVal = 0;
                            int.TryParse(am.LogValue, out sentVal);


                            using (SqlCeCommand cmd = new SqlCeCommand("select id, LogVal From Activities where LogKey=@LogKey", _sqlCnx))
                            {
                                SqlCeParameter logkey = new SqlCeParameter("@LogKey", SqlDbType.NVarChar, 32);
                                logkey.Value = am.LogKey;
                                cmd.Parameters.Add(logkey);
                                using (SqlCeDataReader reader = cmd.ExecuteReader())
                                {
                                    if (reader.Read())
                                    {
                                        dbId = reader.GetInt32(0);
                                        int.TryParse(reader.GetString(1), out dbCount);
                                    }
                                }
                            }

                            // No row for a count key means nothing is deleted or inserted.
                            if (dbId != 0)
                            {
                                using (SqlCeCommand cmd = new SqlCeCommand("delete from Activities where id=@id", _sqlCnx))
                                {
                                    SqlCeParameter oid = new SqlCeParameter("@id", SqlDbType.Int);
                                    oid.Value = dbId;
                                    cmd.Parameters.Add(oid);
                                    cmd.Transaction = tr;
                                    cmd.ExecuteNonQuery();
                                }

                                // Amounts added by AddActivity after the value was read for
                                // sending were merged into dbCount, so subtracting only what was
                                // sent keeps them. The remainder row gets a fresh UTC stamp.
                                if (dbCount > sentVal)
                                {
                                    am.LogValue = (dbCount - sentVal).ToString();

                                    using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [Activities] ([DtAct], [LogKey], [LogVal], [Details]) VALUES ( @DtAct, @LogKey, @LogVal, @Details);", _sqlCnx))
                                    {
                                        SqlCeParameter cdt = new SqlCeParameter("@DtAct", SqlDbType.DateTime);
                                        cdt.Value = DateTime.UtcNow;
                                        cmd.Parameters.Add(cdt);
                                        SqlCeParameter logk = new SqlCeParameter("@LogKey", SqlDbType.NVarChar, 32);
                                        logk.Value = am.LogKey;
                                        cmd.Parameters.Add(logk);
                                        SqlCeParameter logv = new SqlCeParameter("@LogVal", SqlDbType.NVarChar, 64);
                                        logv.Value = am.LogValue;
                                        cmd.Parameters.Add(logv);
                                        SqlCeParameter details = new SqlCeParameter("@Details", SqlDbType.NVarChar, 1024);
                                        details.Value = LittleDBHelp.StringOrDBNull(am.Details);
                                        cmd.Parameters.Add(details);

                                        cmd.Transaction = tr;
                                        cmd.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-count activities are removed by their own row Id rather than by
                            // key, so other rows with the same key stay.
                            using (SqlCeCommand cmd = new SqlCeCommand("delete from Activities where id=@id", _sqlCnx))
                            {
                                SqlCeParameter oid = new SqlCeParameter("@id", SqlDbType.Int);
                                oid.Value = am.dbId;
                                cmd.Parameters.Add(oid);
                                cmd.Transaction = tr;
                                cmd.ExecuteNonQuery();
                            }
                        }
                        // All deletes and the reinsert commit together. A SqlCeException before
                        // this point leaves the stored activity as it was.
                        tr.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("AddActivity", ex);
                }

            }
        }
        #endregion
    }
}
