// Stand-in for SQL Server Compact 4.0's SqlCeParameter and SqlCeParameterCollection. Values are handed
// to SQLite in the forms the stand-in stores: guids as text, dates as 'yyyy-MM-dd HH:mm:ss.fff', bits as 0/1.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter : DbParameter
    {
        private SqlDbType _sqlDbType = SqlDbType.NVarChar;
        private string _name = "";

        public SqlCeParameter() { }

        public SqlCeParameter(string name, SqlDbType dbType)
        {
            ParameterName = name;
            SqlDbType = dbType;
        }

        public SqlCeParameter(string name, SqlDbType dbType, int size) : this(name, dbType)
        {
            Size = size;
        }

        public SqlCeParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public SqlDbType SqlDbType
        {
            get { return _sqlDbType; }
            set { _sqlDbType = value; }
        }

        /// <summary>
        /// DbType and SqlDbType are kept apart here: setting one leaves the other as it was.
        /// Nothing is inferred from Value, so a parameter built from a name and a value stays
        /// NVarChar. The real SqlCeParameter keeps the two types in step and infers them from the
        /// value. Here SqliteValue instead falls back to converting by the value's own runtime
        /// type.
        /// </summary>
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName
        {
            get { return _name; }
            set { _name = value ?? ""; }
        }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            _sqlDbType = SqlDbType.NVarChar;
        }

        internal static string DateText(DateTime dt)
        {
            return dt.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        internal object SqliteValue()
        {
            object v = Value;
            if (v is DBNull) return DBNull.Value;
            switch (_sqlDbType)
            {
                case SqlDbType.UniqueIdentifier:
                    return (v is Guid ? (Guid)v : new Guid(v.ToString())).ToString();
                case SqlDbType.DateTime:
                    return DateText(v is DateTimeOffset ? ((DateTimeOffset)v).DateTime : Convert.ToDateTime(v, CultureInfo.InvariantCulture));
                case SqlDbType.Bit:
                    return Convert.ToBoolean(v, CultureInfo.InvariantCulture) ? 1L : 0L;
                case SqlDbType.Int:
                case SqlDbType.SmallInt:
                case SqlDbType.TinyInt:
                case SqlDbType.BigInt:
                    return Convert.ToInt64(v, CultureInfo.InvariantCulture);
                case SqlDbType.Float:
                case SqlDbType.Real:
                    return Convert.ToDouble(v, CultureInfo.InvariantCulture);
            }
            if (v is Guid) return v.ToString();
            if (v is DateTime) return DateText((DateTime)v);
            if (v is bool) return (bool)v ? 1L : 0L;
            if (v is Enum) return Convert.ToInt64(v, CultureInfo.InvariantCulture);
            if (v is decimal) return Convert.ToDouble(v, CultureInfo.InvariantCulture);
            if (v is char) return v.ToString();
            return v;
        }
    }

    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        private readonly List<SqlCeParameter> _items = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter value)
        {
            _items.Add(value);
            return value;
        }

        public SqlCeParameter Add(string parameterName, SqlDbType type)
        {
            return Add(new SqlCeParameter(parameterName, type));
        }

        public SqlCeParameter Add(string parameterName, SqlDbType type, int size)
        {
            return Add(new SqlCeParameter(parameterName, type, size));
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlCeParameter(parameterName, value));
        }

        public new SqlCeParameter this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public new SqlCeParameter this[string parameterName]
        {
            get
            {
                int i = IndexOf(parameterName);
                if (i < 0) throw new IndexOutOfRangeException("An SqlCeParameter with ParameterName '" + parameterName + "' is not contained by this SqlCeParameterCollection.");
                return _items[i];
            }
            set { _items[IndexOf(parameterName)] = value; }
        }

        public override int Count { get { return _items.Count; } }
        public override object SyncRoot { get { return ((ICollection)_items).SyncRoot; } }

        public override int Add(object value)
        {
            _items.Add((SqlCeParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object v in values) Add(v);
        }

        public override void Clear()
        {
            _items.Clear();
        }

        public override bool Contains(object value) { return _items.Contains(value as SqlCeParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)_items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
        public override int IndexOf(object value) { return _items.IndexOf(value as SqlCeParameter); }

        // Parameter names are case-insensitive, and found with or without their '@'.
        public override int IndexOf(string parameterName)
        {
            string name = (parameterName ?? "").TrimStart('@');
            return _items.FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), name, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value) { _items.Insert(index, (SqlCeParameter)value); }
        public override void Remove(object value) { _items.Remove(value as SqlCeParameter); }
        public override void RemoveAt(int index) { _items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { _items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return _items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return this[parameterName]; }
        protected override void SetParameter(int index, DbParameter value) { _items[index] = (SqlCeParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { this[parameterName] = (SqlCeParameter)value; }
    }
}
