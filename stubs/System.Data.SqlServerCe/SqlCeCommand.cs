// Stand-in for SQL Server Compact 4.0's SqlCeCommand: translates the T-SQL (SqlCeDialect) and runs it
// on the connection's SQLite database.
using System.Data.Common;
using System.Linq;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqlCeParameterCollection _parameters = new SqlCeParameterCollection();

        public SqlCeCommand() { }

        public SqlCeCommand(string commandText)
        {
            CommandText = commandText;
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection, SqlCeTransaction transaction)
        {
            CommandText = commandText;
            Connection = connection;
            Transaction = transaction;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        /// <summary>
        /// CommandType is kept here, but Build never reads it, so a TableDirect command runs its
        /// table name as SQL, while SQL Server Compact opens that table directly.
        /// </summary>
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public override bool DesignTimeVisible { get; set; }

        public new SqlCeConnection Connection { get; set; }
        public new SqlCeTransaction Transaction { get; set; }
        public new SqlCeParameterCollection Parameters { get { return _parameters; } }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SqlCeConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (SqlCeTransaction)value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return _parameters; } }

        protected override DbParameter CreateDbParameter()
        {
            return new SqlCeParameter();
        }

        public override void Cancel() { }

        /// <summary>
        /// Does nothing here, while the real SqlCeCommand prepares the statement on the data
        /// source.
        /// </summary>
        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            var cnx = CheckConnection();
            lock (cnx.Sync)
            {
                using (var cmd = Build(cnx))
                {
                    int n = Run(cmd.ExecuteNonQuery);
                    if (Transaction == null && cnx.InTransaction)
                        cnx.KeepAutoCommitted(cmd.CommandText, cmd.Parameters.Cast<SqliteParameter>().ToArray());
                    return n;
                }
            }
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteReader())
                return reader.Read() ? reader.GetValue(0) : null;
        }

        public new SqlCeDataReader ExecuteReader()
        {
            return Execute(CommandBehavior.Default);
        }

        private SqlCeDataReader Execute(CommandBehavior behavior)
        {
            var cnx = CheckConnection();
            lock (cnx.Sync)
            {
                var cmd = Build(cnx);
                return new SqlCeDataReader(Run(() => cmd.ExecuteReader(behavior)), cmd);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Execute(behavior);
        }

        private SqlCeConnection CheckConnection()
        {
            if (Connection == null || Connection.Db == null)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection. The connection's current state is Closed.");
            return Connection;
        }

        private SqliteCommand Build(SqlCeConnection cnx)
        {
            var cmd = new SqliteCommand(SqlCeDialect.Translate(CommandText), cnx.Db);
            for (int i = 0; i < _parameters.Count; i++)
            {
                // SQL CE refuses a parameter whose Value is null (DBNull.Value is a NULL).
                if (_parameters[i].Value == null)
                {
                    cmd.Dispose();
                    throw new SqlCeException("A parameter is missing. [ Parameter ordinal = " + (i + 1) + " ]", 0);
                }
                cmd.Parameters.Add(new SqliteParameter(_parameters[i].ParameterName, _parameters[i].SqliteValue()));
            }
            return cmd;
        }

        private static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
        }
    }
}
