using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// Small string, number and date helpers shared by every module. Numbers and dates are read
    /// and written culture-free (point as decimal separator); a text that does not parse gives 0
    /// or DateTime.MinValue.
    /// </summary>
    public static class Util
    {
        private const string SortableFormat = "yyyy-MM-dd HH:mm:ss";

        public static int Parse(this string s)
        {
            int v;
            return int.TryParse(s?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
        }

        /// <summary>
        /// A comma is taken as the decimal separator too, so "1,5" and "1.5" both give 1.5.
        /// </summary>
        public static double ParseD(this string s)
        {
            double v;
            if (string.IsNullOrWhiteSpace(s))
                return 0;
            return double.TryParse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
        }

        /// <summary>
        /// Reads a date written as UTC (NiceUtcDateSortableFormat, or ISO 8601); MinValue when empty
        /// or not a date.
        /// </summary>
        public static DateTime ParseDTO(this string s)
        {
            DateTime dt;
            if (!string.IsNullOrWhiteSpace(s) &&
                DateTime.TryParse(s.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dt))
                return dt;
            return DateTime.MinValue;
        }

        public static string FormatPoint(this double d, string format)
        {
            return d.ToString(format, CultureInfo.InvariantCulture);
        }

        public static string NiceUtcDateSortableFormat(this DateTime dt)
        {
            return dt == DateTime.MinValue ? "" : dt.ToString(SortableFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A UTC date shown in local time, short form of the current culture.
        /// </summary>
        public static string NiceUtcDateFormatLocal(DateTime utc)
        {
            if (utc == DateTime.MinValue)
                return "";
            return DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime().ToString("g");
        }

        public static string noNull(this string s)
        {
            return s ?? "";
        }

        /// <summary>
        /// The text followed by a space, or "" when it is empty.
        /// </summary>
        public static string noNullAddSpace(this string s)
        {
            return string.IsNullOrEmpty(s) ? "" : s + " ";
        }

        /// <summary>
        /// The prefix, the text and a space, or "" when the text is empty (the prefix alone is not
        /// shown).
        /// </summary>
        public static string noNullAddSpace(string prefix, string s)
        {
            return string.IsNullOrEmpty(s) ? "" : prefix + s + " ";
        }

        public static string NullIfEmpty(this string s)
        {
            return string.IsNullOrEmpty(s) ? null : s;
        }

        /// <summary>
        /// Never null, and without tabs or line breaks, so the text fits in a tab separated line.
        /// </summary>
        public static string NoNullNoTAB(this string s)
        {
            if (string.IsNullOrEmpty(s))
                return "";
            return s.Replace('\t', ' ').Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
        }

        /// <summary>
        /// Equal once trimmed, null and "" being the same.
        /// </summary>
        public static bool RelaxedEqual(this string a, string b)
        {
            return string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.Ordinal);
        }

        public static bool RelaxedEqualNoCase(this string a, string b)
        {
            return string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The text between the first start mark and the next end mark after it; null when either
        /// mark is missing.
        /// </summary>
        public static string ExtractBetween(this string s, string start, string end)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            int pos = s.IndexOf(start, StringComparison.Ordinal);
            if (pos < 0)
                return null;
            pos += start.Length;
            int posEnd = s.IndexOf(end, pos, StringComparison.Ordinal);
            if (posEnd < 0)
                return null;
            return s.Substring(pos, posEnd - pos);
        }

        /// <summary>
        /// Finds the first opening mark followed by a closing mark: pos is where the opening mark
        /// starts, posEnd is just after the closing mark.
        /// </summary>
        public static bool FoundPair(this string s, string open, string close, out int pos, out int posEnd)
        {
            posEnd = -1;
            pos = s == null ? -1 : s.IndexOf(open, StringComparison.Ordinal);
            if (pos < 0)
                return false;
            int end = s.IndexOf(close, pos + open.Length, StringComparison.Ordinal);
            if (end < 0)
            {
                pos = -1;
                return false;
            }
            posEnd = end + close.Length;
            return true;
        }

        /// <summary>
        /// An amount typed with a currency sign, spaces or a decimal comma, as a plain number text:
        /// "$ 1 234,50" gives "1234.50". Nothing left gives "".
        /// </summary>
        public static string MoneyClean(this string s)
        {
            if (string.IsNullOrEmpty(s))
                return "";
            var sb = new StringBuilder();
            foreach (char c in s.Trim())
            {
                if (char.IsDigit(c) || c == '.' || (c == '-' && sb.Length == 0))
                    sb.Append(c);
                else if (c == ',')
                    sb.Append('.');
            }
            return sb.ToString();
        }

        private static readonly char[] _badFileChars = Path.GetInvalidFileNameChars().Union("<>:\"/\\|?*".ToCharArray()).ToArray();

        /// <summary>
        /// The name with each character not allowed in a file name replaced by '_'.
        /// </summary>
        public static string GetSafeFilename(this string name)
        {
            return string.Join("_", (name ?? "").Split(_badFileChars));
        }

        public static string JSonOjbect(object o)
        {
            return JsonConvert.SerializeObject(o);
        }

        /// <summary>
        /// The JSON as Json.NET's untyped tokens (JObject, JArray...), to read dynamically or turn
        /// into a type with ToObject.
        /// </summary>
        public static object JSonDeserializeObject(string json)
        {
            return JsonConvert.DeserializeObject(json);
        }
    }
}
