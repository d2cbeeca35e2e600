// Stand-in for SQL Server Compact 4.0's SqlCeEngine: CreateDatabase makes an empty SQLite file,
// Compact rebuilds it in place (VACUUM).
using System.IO;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine
    {
        private readonly string _connectionString;

        public SqlCeEngine(string connectionString)
        {
            _connectionString = connectionString;
        }

        public void CreateDatabase()
        {
            string path = SqlCeConnection.FilePath(_connectionString);
            if (File.Exists(path))
                throw new SqlCeException("The database file already exists. Database : " + path, 25114);
            using (var db = SqlCeConnection.OpenFile(path))
            using (var cmd = new Mono.Data.Sqlite.SqliteCommand("PRAGMA user_version = 1", db))
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// The argument is ignored and the file is vacuumed in place; SQL CE compacts into the
        /// database it names.
        /// </summary>
        public void Compact(string connectionString)
        {
            string path = SqlCeConnection.FilePath(_connectionString);
            if (!File.Exists(path))
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + path + " ]", 25046);
            using (var db = SqlCeConnection.OpenFile(path))
            using (var cmd = new Mono.Data.Sqlite.SqliteCommand("VACUUM", db))
                cmd.ExecuteNonQuery();
        }
    }
}
