// Stand-in for SQL Server Compact 4.0's SqlCeException and info-message event types.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public sealed class SqlCeException : DbException
    {
        // SQL CE's number for "A duplicate value cannot be inserted into a unique index".
        internal const int DuplicateKey = 25016;

        internal SqlCeException(string message, int nativeError) : base(message)
        {
            NativeError = nativeError;
        }

        internal SqlCeException(string message, int nativeError, Exception inner) : base(message, inner)
        {
            NativeError = nativeError;
        }

        public int NativeError { get; private set; }

        internal static SqlCeException From(SqliteException ex)
        {
            bool duplicate = ex.ErrorCode == SQLiteErrorCode.Constraint
                && (ex.Message.Contains("UNIQUE") || ex.Message.Contains("PRIMARY KEY"));
            return new SqlCeException(ex.Message, duplicate ? DuplicateKey : 0, ex);
        }
    }

    // SQLite sends no informational messages: the event is never raised.
    public class SqlCeInfoMessageEventArgs : EventArgs
    {
    }

    public delegate void SqlCeInfoMessageEventHandler(object sender, SqlCeInfoMessageEventArgs e);
}
