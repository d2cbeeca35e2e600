// Stand-in for SQL Server Compact 4.0's SqlCeConnection: one SQLite connection (Mono.Data.Sqlite)
// on the file named by the connection string's Data Source. Keeps SQL CE's rule that a command run
// with no transaction commits on its own while a transaction is open: such commands are kept and
// replayed if the open transaction ends in a rollback.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private static bool _collationRegistered;
        private string _connectionString;
        internal SqliteConnection Db;
        internal readonly object Sync = new object();
        private int _txDepth;
        private bool _txRollback;
        private readonly List<KeyValuePair<string, SqliteParameter[]>> _autoCommitted = new List<KeyValuePair<string, SqliteParameter[]>>();

        /// <summary>
        /// This stub never raises this event. SQL CE raises it for informational messages from its
        /// engine.
        /// </summary>
        public event SqlCeInfoMessageEventHandler InfoMessage;

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString)
        {
            _connectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        public override string DataSource { get { return FilePath(_connectionString); } }
        public override string Database { get { return DataSource; } }
        public override string ServerVersion { get { return "4.0.8876.1"; } }
        public override ConnectionState State { get { return Db == null ? ConnectionState.Closed : ConnectionState.Open; } }

        internal static string FilePath(string connectionString)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = connectionString ?? "" };
            object path;
            if (!b.TryGetValue("Data Source", out path) && !b.TryGetValue("DataSource", out path))
                throw new ArgumentException("The connection string names no Data Source.");
            return (string)path;
        }

        internal static SqliteConnection OpenFile(string path)
        {
            if (!_collationRegistered)
            {
                SqliteFunction.RegisterFunction(typeof(NoCaseCollation));
                SqliteFunction.RegisterFunction(typeof(CaseInsensitiveLike));
                _collationRegistered = true;
            }
            var db = new SqliteConnection("Data Source=" + path + ";Version=3;BinaryGUID=False;Default Timeout=30");
            db.Open();
            return db;
        }

        public override void Open()
        {
            if (Db != null) throw new InvalidOperationException("The connection is already open.");
            string path = DataSource;
            if (!File.Exists(path))
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + path + " ]", 25046);
            Db = OpenFile(path);
        }

        public override void Close()
        {
            if (Db == null) return;
            lock (Sync)
            {
                if (_txDepth > 0) { _txDepth = 1; EndTransaction(false); }
                Db.Dispose();
                Db = null;
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        public new SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(this, IsolationLevel.ReadCommitted);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlCeTransaction(this, isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        // SQLite has one transaction per connection: transactions opened side by side share it,
        // and it ends when the last of them ends (rolled back if any of them was).
        internal void StartTransaction()
        {
            lock (Sync)
            {
                if (Db == null) throw new InvalidOperationException("The connection is not open.");
                if (_txDepth++ == 0)
                {
                    _txRollback = false;
                    _autoCommitted.Clear();
                    Run("BEGIN");
                }
            }
        }

        internal void EndTransaction(bool commit)
        {
            lock (Sync)
            {
                if (!commit) _txRollback = true;
                if (--_txDepth > 0) return;
                Run(_txRollback ? "ROLLBACK" : "COMMIT");
                if (_txRollback)
                {
                    foreach (var done in _autoCommitted)
                    {
                        using (var cmd = new SqliteCommand(done.Key, Db))
                        {
                            cmd.Parameters.AddRange(done.Value);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                _autoCommitted.Clear();
            }
        }

        internal bool InTransaction { get { return _txDepth > 0; } }

        internal void KeepAutoCommitted(string sql, SqliteParameter[] prms)
        {
            _autoCommitted.Add(new KeyValuePair<string, SqliteParameter[]>(sql, prms));
        }

        private void Run(string sql)
        {
            using (var cmd = new SqliteCommand(sql, Db)) cmd.ExecuteNonQuery();
        }
    }

    // SQL CE compares text without regard to case, accented letters included; SQLite's own NOCASE
    // and LIKE fold ASCII letters only, so the stand-in puts these two in their place.
    [SqliteFunction(Name = "NOCASE", FuncType = FunctionType.Collation)]
    internal sealed class NoCaseCollation : SqliteFunction
    {
        public override int Compare(string param1, string param2)
        {
            // Text sorts here by upper-cased code points, so É sorts after Z. SQL CE orders text
            // by the database's locale instead.
            return string.Compare(param1, param2, StringComparison.OrdinalIgnoreCase);
        }
    }

    // X LIKE Y [ESCAPE Z] reaches SQLite as like(Y, X[, Z]).
    [SqliteFunction(Name = "like", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal sealed class CaseInsensitiveLike : SqliteFunction
    {
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, System.Text.RegularExpressions.Regex> Patterns =
            new System.Collections.Concurrent.ConcurrentDictionary<string, System.Text.RegularExpressions.Regex>();

        public override object Invoke(object[] args)
        {
            if (args[0] is DBNull || args[1] is DBNull) return DBNull.Value;
            string escape = args.Length > 2 && !(args[2] is DBNull) ? Convert.ToString(args[2]) : "";
            var regex = Patterns.GetOrAdd(escape + "\u0000" + Convert.ToString(args[0]), key => ToRegex(Convert.ToString(args[0]), escape));
            return regex.IsMatch(Convert.ToString(args[1])) ? 1L : 0L;
        }

        private static System.Text.RegularExpressions.Regex ToRegex(string pattern, string escape)
        {
            var sb = new System.Text.StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (escape.Length > 0 && c == escape[0] && i + 1 < pattern.Length)
                    sb.Append(System.Text.RegularExpressions.Regex.Escape(pattern[++i].ToString()));
                else if (c == '%')
                    sb.Append(".*");
                else if (c == '_')
                    sb.Append('.');
                else
                    sb.Append(System.Text.RegularExpressions.Regex.Escape(c.ToString()));
            }
            return new System.Text.RegularExpressions.Regex(sb.Append('$').ToString(),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
        }
    }
}
