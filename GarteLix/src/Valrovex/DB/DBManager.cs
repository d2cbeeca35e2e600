using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Reflection;
using System.Text;
using log4net;
using Valrovex.CommLib;
using Valrovex.FTS;
using Valrovex.PelritixLib;

namespace Valrovex.DB
{
    /// <summary>
    /// The cards database (Cards, Groups, GroupsCards, Locations, Orders, DocGroups...) on one
    /// SqlCeConnection, its Kdb* table classes, and the helpers that build their commands from
    /// KdbFields arrays.
    /// </summary>
    public class DBManager : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ValrovexMain _km;
        private readonly string _connectionString;
        private SqlCeConnection _sqlCnx;

        /// <summary>
        /// Shared monitor for the commands the Kdb* classes keep on the one connection.
        /// </summary>
        public object CardsDBLock = new object();

        public KdbCards kdbCards;
        public KdbGroups kdbGroups;
        public KdbGroupsCards kdbGroupsCards;
        public KdbLocations kdbLocations;
        public KdbOrders kdbOrders;
        public KdbDocGroups kdbDocGroups;

        public DBManager(ValrovexMain km)
        {
            _km = km;
            _connectionString = string.Format("DataSource=\"{0}\";Max Database Size=4000;Password='{1}'", km.DataFile, "DB_PASSWORD_PLACEHOLDER");
        }

        public ValrovexMain Km
        {
            get { return _km; }
        }

        public SqlCeConnection SqlCnx
        {
            get { return _sqlCnx; }
        }

        /// <summary>
        /// Opens the cards database (created from its base schema when the file is missing),
        /// upgrades it when verifyDBversion is set, and builds the table classes. cs and
        /// commDbMan are handed to KdbCards and may be null.
        /// </summary>
        public bool OpenDatabase(CardSearch cs, CommDBManager commDbMan, bool verifyDBversion)
        {
            try
            {
                DBSchema.CreateIfMissing(_connectionString, DBSchema.Cards);
                _sqlCnx = new SqlCeConnection(_connectionString);
                _sqlCnx.Open();
                if (verifyDBversion)
                {
                    UpdateDBIfRequired();
                }
                kdbCards = new KdbCards(this, cs, commDbMan, _km.ImagesFolder);
                kdbGroups = new KdbGroups(this);
                kdbGroupsCards = new KdbGroupsCards(this);
                kdbLocations = new KdbLocations(this);
                kdbOrders = new KdbOrders(this);
                kdbDocGroups = new KdbDocGroups(this);
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Open DB " + _km.DataFile, ex);
            }
            return false;
        }

        /// <summary>
        /// The upgrade runs with the comm service stopped, so it does not use the file meanwhile.
        /// </summary>
        private void UpdateDBIfRequired()
        {
            int dbVersion = Util.Parse(DBUpdater.GetDBVersion(_sqlCnx));
            if (dbVersion < DBUpdater.CARD_DB_VER)
            {
                SvcUtil.StopService();
                DBUpdater.UpdateCardsDatabase(dbVersion, _sqlCnx);
                SvcUtil.StartService();
            }
        }

        public void CloseDatabase()
        {
            if (kdbCards != null) kdbCards.Dispose();
            if (kdbGroups != null) kdbGroups.Dispose();
            if (kdbGroupsCards != null) kdbGroupsCards.Dispose();
            if (kdbLocations != null) kdbLocations.Dispose();
            if (kdbOrders != null) kdbOrders.Dispose();
            if (kdbDocGroups != null) kdbDocGroups.Dispose();
            if (_sqlCnx != null)
            {
                _sqlCnx.Close();
                _sqlCnx.Dispose();
                _sqlCnx = null;
            }
        }

        /// <summary>
        /// Needs the file to itself: call it with the database closed.
        /// </summary>
        public void Compact()
        {
            SqlCeEngine engine = new SqlCeEngine(_connectionString);
            engine.Compact(null);
        }

        public void Dispose()
        {
            CloseDatabase();
        }

        public SqlCeTransaction GetTransaction()
        {
            return _sqlCnx.BeginTransaction();
        }

        public void EndTransaction(SqlCeTransaction trans)
        {
            trans.Commit(CommitMode.Immediate);
        }

        /// <summary>
        /// The identity given by the last insert on this connection.
        /// </summary>
        public int GetIdentity()
        {
            return GetIdentity(null);
        }

        public int GetIdentity(SqlCeTransaction trans)
        {
            using (SqlCeCommand cmd = new SqlCeCommand("SELECT @@IDENTITY", _sqlCnx, trans))
            {
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// The categories are ready once the first-run dialog has written its CATEGS row.
        /// </summary>
        public bool CategoriesReady()
        {
            lock (CardsDBLock)
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT [Valeur] FROM [Version] WHERE [Genre] = 'CATEGS'", _sqlCnx))
                using (SqlCeDataReader reader = cmd.ExecuteReader())
                {
                    return reader.Read();
                }
            }
        }

        #region Command helpers

        /// <summary>
        /// INSERT INTO table with the fields flds (positions in dbFields); parameter i is field flds[i].
        /// </summary>
        public static SqlCeCommand CreateInsertCommand(SqlCeConnection cnx, string table, int[] flds, KdbFields[] dbFields)
        {
            StringBuilder names = new StringBuilder();
            StringBuilder values = new StringBuilder();
            foreach (int f in flds)
            {
                if (names.Length > 0)
                {
                    names.Append(", ");
                    values.Append(", ");
                }
                names.Append("[").Append(dbFields[f].name).Append("]");
                values.Append("@").Append(dbFields[f].name);
            }
            SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [" + table + "] (" + names + ") VALUES (" + values + ");", cnx);
            AddParameters(cmd, flds, dbFields);
            return cmd;
        }

        /// <summary>
        /// UPDATE table SET the fields flds, followed by the given WHERE text; the parameters are
        /// the fields' then the keys' (keys may be null when the WHERE text takes none).
        /// </summary>
        public static SqlCeCommand CreateUpdateCommand(SqlCeConnection cnx, string table, string where, int[] flds, int[] keys, KdbFields[] dbFields)
        {
            StringBuilder sets = new StringBuilder();
            foreach (int f in flds)
            {
                if (sets.Length > 0)
                    sets.Append(", ");
                sets.Append("[").Append(dbFields[f].name).Append("]=@").Append(dbFields[f].name);
            }
            SqlCeCommand cmd = new SqlCeCommand("UPDATE [" + table + "] SET " + sets + where, cnx);
            AddParameters(cmd, flds, dbFields);
            if (keys != null)
                AddParameters(cmd, keys, dbFields);
            return cmd;
        }

        /// <summary>
        /// Adds one parameter "@name" per field, typed and sized as its KdbFields entry.
        /// </summary>
        public static void AddParameters(SqlCeCommand cmd, int[] flds, KdbFields[] dbFields)
        {
            foreach (int f in flds)
            {
                cmd.Parameters.Add(new SqlCeParameter("@" + dbFields[f].name, dbFields[f].dbType, dbFields[f].tsize));
            }
        }

        /// <summary>
        /// ordinals[i] is the reader's column for dbFields[i], or -1 when the reader lacks it.
        /// </summary>
        public static void GetTableOrdinals(SqlCeDataReader reader, KdbFields[] dbFields, ref int[] ordinals)
        {
            ordinals = new int[dbFields.Length];
            for (int i = 0; i < dbFields.Length; i++)
            {
                ordinals[i] = -1;
                for (int c = 0; c < reader.FieldCount; c++)
                {
                    if (string.Equals(reader.GetName(c), dbFields[i].name, StringComparison.OrdinalIgnoreCase))
                    {
                        ordinals[i] = c;
                        break;
                    }
                }
            }
        }

        public static object DBNullIfEmpty(string s)
        {
            return string.IsNullOrEmpty(s) ? (object)DBNull.Value : s;
        }

        public static object DBNullIfEmptyOrNull(double? d)
        {
            return d.HasValue ? (object)d.Value : DBNull.Value;
        }

        #endregion
    }
}
