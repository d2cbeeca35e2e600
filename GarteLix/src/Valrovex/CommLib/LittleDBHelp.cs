/*
 * Extension helpers that convert between .NET values and SQL Server Compact parameters and reader
 * columns, mapping null or out-of-range values to DBNull on the way in and back to null or
 * DateTime.MinValue on the way out.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using log4net;

namespace Valrovex.CommLib
{
    public static class LittleDBHelp
    {

        /// <summary>
        /// 1753-01-01 is the earliest value the datetime type accepts; DateTimeOrDBNull turns
        /// anything earlier into DBNull.
        /// </summary>
        public static DateTime SqlCeMinDateTime = new DateTime(1753, 1, 1);

        /// <summary>
        /// Both branches call the same constructor; the value is stored as given, so null
        /// conversion is left to the OrDBNull helpers.
        /// </summary>
        public static SqlCeParameter CreateParameter(string name, SqlDbType dbType, int tSize,object value)
        {
            SqlCeParameter sqlParam;

            if (tSize == 0)
            {
                sqlParam = new SqlCeParameter(name, dbType, tSize);
            }
            else
            {
                sqlParam = new SqlCeParameter(name, dbType, tSize);
            }

            sqlParam.Value = value;

            return sqlParam;
        }

        /// <summary>
        /// Only null becomes DBNull; an empty string is stored as an empty string.
        /// </summary>
        public static object StringOrDBNull(this string s)
        {
            if (s == null)
            {
                return DBNull.Value;
            }
            else
            {
                return s;
            }
        }

        public static object GuidOrDBNull (this Guid? g)
        {
            if (g== null)
            {
                return DBNull.Value;
            }
            else
            {
                return g.Value;
            }
        }

        /// <summary>
        /// Version for SqlCeDataReader; the overload below does the same for any DbDataReader.
        /// </summary>
        public static string StringOrNull (this SqlCeDataReader reader, int ordinal)
        {
            if (reader[ordinal] == DBNull.Value)
            {
                return null;
            }
            else
            {
                return reader.GetString(ordinal);
            }
        }

        internal static Guid? GuidOrNull(this SqlCeDataReader reader, int ordinal)
        {
            if (reader[ordinal] == DBNull.Value)
            {
                return null;
            }
            else
            {
                return reader.GetGuid(ordinal);
            }
        }

        internal static string StringOrNull(this System.Data.Common.DbDataReader reader, int ordinal)
        {
            if (reader[ordinal] == DBNull.Value)
            {
                return null;
            }
            else
            {
                return reader.GetString(ordinal);
            }
        }

        /// <summary>
        /// Example: DateTime.MinValue (year 1) is below 1753, so it is written as DBNull, and
        /// DateDimeOrMinValue turns that DBNull back into DateTime.MinValue when the column is
        /// read, so the round trip holds.
        /// </summary>
        public static object DateTimeOrDBNull(this DateTime dt)
        {
            if (dt < SqlCeMinDateTime)
            {
                return DBNull.Value;
            }
            else
            {
                return dt;
            }
        }

        internal static DateTime DateDimeOrMinValue(this SqlCeDataReader reader, int ordinal)
        {
            if (reader[ordinal] == DBNull.Value)
            {
                return DateTime.MinValue;
            }
            else
            {
                return reader.GetDateTime(ordinal);
            }
        }
    }
}
