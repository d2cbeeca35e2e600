// Stand-in for SQL Server Compact 4.0's SqlCeTransaction (see SqlCeConnection).
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public enum CommitMode
    {
        Deferred = 0,
        Immediate = 1
    }

    public sealed class SqlCeTransaction : DbTransaction
    {
        private SqlCeConnection _cnx;
        private readonly IsolationLevel _isolationLevel;

        internal SqlCeTransaction(SqlCeConnection cnx, IsolationLevel isolationLevel)
        {
            cnx.StartTransaction();
            _cnx = cnx;
            _isolationLevel = isolationLevel;
        }

        protected override DbConnection DbConnection { get { return _cnx; } }
        public override IsolationLevel IsolationLevel { get { return _isolationLevel; } }

        public override void Commit()
        {
            End(true);
        }

        // SQLite writes on commit either way.
        public void Commit(CommitMode mode)
        {
            // The mode is ignored and both values commit alike. In SQL Server Compact, by
            // contrast, a Deferred commit is flushed to disk later and an Immediate one at once.
            End(true);
        }

        public override void Rollback()
        {
            End(false);
        }

        private void End(bool commit)
        {
            if (_cnx == null) throw new InvalidOperationException("This SqlCeTransaction has completed; it is no longer usable.");
            var cnx = _cnx;
            _cnx = null;
            if (cnx.Db != null) cnx.EndTransaction(commit);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _cnx != null) End(false);
            base.Dispose(disposing);
        }
    }
}
