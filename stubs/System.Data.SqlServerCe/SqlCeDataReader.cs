// Stand-in for SQL Server Compact 4.0's SqlCeDataReader over a SQLite reader. Values come back in
// SQL CE's types: int columns and COUNT/SUM/MAX of ints as Int32 (bigint as Int64), smallint as
// Int16, bit as bool, uniqueidentifier as Guid, datetime as DateTime (Kind Unspecified).
using System.Collections;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteDataReader _r;
        private readonly SqliteCommand _cmd;

        internal SqlCeDataReader(SqliteDataReader reader, SqliteCommand cmd)
        {
            _r = reader;
            _cmd = cmd;
        }

        public override int FieldCount { get { return _r.FieldCount; } }
        public override bool HasRows { get { return _r.HasRows; } }
        public override bool IsClosed { get { return _r.IsClosed; } }
        public override int RecordsAffected { get { return _r.RecordsAffected; } }
        public override int Depth { get { return 0; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        public override bool Read()
        {
            try
            {
                return _r.Read();
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
        }

        public override bool NextResult() { return _r.NextResult(); }
        public override string GetName(int ordinal) { return _r.GetName(ordinal); }
        public override int GetOrdinal(string name) { return _r.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return _r.GetDataTypeName(ordinal); }

        public override Type GetFieldType(int ordinal)
        {
            Type t = _r.GetFieldType(ordinal);
            return t == typeof(long) && !IsBigInt(ordinal) ? typeof(int) : t;
        }

        private bool IsBigInt(int ordinal)
        {
            return (_r.GetDataTypeName(ordinal) ?? "").StartsWith("bigint", StringComparison.OrdinalIgnoreCase);
        }

        public override object GetValue(int ordinal)
        {
            object v = _r.GetValue(ordinal);
            if (v is long && !IsBigInt(ordinal) && (long)v >= int.MinValue && (long)v <= int.MaxValue)
                return (int)(long)v;
            if (v is DateTime)
                return DateTime.SpecifyKind((DateTime)v, DateTimeKind.Unspecified);
            return v;
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override bool IsDBNull(int ordinal) { return _r.IsDBNull(ordinal); }

        private object NotNull(int ordinal)
        {
            object v = GetValue(ordinal);
            if (v is DBNull) throw new SqlNullValueException();
            return v;
        }

        /// <summary>
        /// These getters convert whatever the column holds, so GetInt32 on a text column holding
        /// '12' returns 12 and GetString turns a number into text. The real SqlCeDataReader
        /// performs no conversion and throws InvalidCastException when the stored type differs from
        /// the one asked for.
        /// </summary>
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(NotNull(ordinal), CultureInfo.InvariantCulture); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(NotNull(ordinal), CultureInfo.InvariantCulture); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(NotNull(ordinal), CultureInfo.InvariantCulture); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(NotNull(ordinal), CultureInfo.InvariantCulture); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(NotNull(ordinal), CultureInfo.InvariantCulture); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(NotNull(ordinal), CultureInfo.InvariantCulture); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(NotNull(ordinal), CultureInfo.InvariantCulture); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(NotNull(ordinal), CultureInfo.InvariantCulture); }
        public override char GetChar(int ordinal) { return GetString(ordinal)[0]; }

        public override string GetString(int ordinal)
        {
            object v = NotNull(ordinal);
            return v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public override Guid GetGuid(int ordinal)
        {
            object v = NotNull(ordinal);
            return v is Guid ? (Guid)v : new Guid(v.ToString());
        }

        public override DateTime GetDateTime(int ordinal)
        {
            object v = NotNull(ordinal);
            return v is DateTime ? (DateTime)v : DateTime.Parse(v.ToString(), CultureInfo.InvariantCulture);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return _r.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return _r.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        public override void Close()
        {
            _r.Close();
            _cmd.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
