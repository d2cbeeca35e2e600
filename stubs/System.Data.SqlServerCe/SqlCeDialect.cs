// Part of the SQL Server Compact stand-in: rewrites the T-SQL that the project sends into SQLite's SQL.
// String literals are set aside first, so that only the statement text is rewritten.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeDialect
    {
        private const RegexOptions Opt = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        private const string Name = @"(\[[^\]]+\]|\w+)";
        private static readonly ConcurrentDictionary<string, string> Cache = new ConcurrentDictionary<string, string>();

        private static readonly Regex Top = new Regex(@"\bSELECT(\s+DISTINCT)?\s+TOP\s*(\(\s*(@?\w+)\s*\)|(\d+))", Opt);
        private static readonly Regex Identity = new Regex(@"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?", Opt);
        private static readonly Regex Text = new Regex(@"(?<![\[\w])(nvarchar|varchar|nchar|char|ntext|text|uniqueidentifier)(?![\]\w])(\s*\(\s*\d+\s*\))?", Opt);
        private static readonly Regex CreateTable = new Regex(@"^\s*CREATE\s+TABLE\b", Opt);
        private static readonly Regex AddPrimaryKey = new Regex(@"^\s*ALTER\s+TABLE\s+" + Name + @"\s+ADD\s+CONSTRAINT\s+" + Name + @"\s+PRIMARY\s+KEY\s*(\([^)]*\))", Opt);
        private static readonly Regex AlterColumn = new Regex(@"^\s*ALTER\s+TABLE\s+" + Name + @"\s+ALTER\s+COLUMN\b", Opt);
        private static readonly Regex AddColumn = new Regex(@"^(\s*ALTER\s+TABLE\s+" + Name + @"\s+ADD)\s+(?!COLUMN\b)", Opt);
        private static readonly Regex CreateIndex = new Regex(@"\bCREATE\s+(UNIQUE\s+)?(NONCLUSTERED\s+)?INDEX\s+" + Name + @"\s+ON\s+" + Name, Opt);
        private static readonly Regex DropIndex = new Regex(@"\bDROP\s+INDEX\s+" + Name + @"\s*\.\s*" + Name, Opt);
        private static readonly Regex Convert112 = new Regex(@"\bCONVERT\s*\(\s*nvarchar\s*\(\s*8\s*\)\s*,\s*([^,()]+?)\s*,\s*112\s*\)", Opt);
        private static readonly Regex GetDate = new Regex(@"\bGETDATE\s*\(\s*\)", Opt);
        private static readonly Regex IsNull = new Regex(@"\bISNULL\s*\(", Opt);
        private static readonly Regex Len = new Regex(@"\bLEN\s*\(", Opt);
        private static readonly Regex Identity2 = new Regex(@"@@IDENTITY\b", Opt);
        private static readonly Regex Tables = new Regex(@"\bINFORMATION_SCHEMA\s*\.\s*TABLES\b", Opt);
        private static readonly Regex Indexes = new Regex(@"\bINFORMATION_SCHEMA\s*\.\s*INDEXES\b", Opt);

        // An index is named "<table>__<index>" in SQLite, where index names are for the whole file.
        private const string TablesView = "(SELECT name COLLATE NOCASE AS TABLE_NAME, 'TABLE' AS TABLE_TYPE FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%')";
        /// <summary>
        /// These views give only TABLE_NAME with TABLE_TYPE, or TABLE_NAME with INDEX_NAME. Other
        /// columns of SQL CE's INFORMATION_SCHEMA views, such as COLUMN_NAME in INDEXES, are
        /// missing here.
        /// </summary>
        private const string IndexesView = "(SELECT tbl_name COLLATE NOCASE AS TABLE_NAME, substr(name, length(tbl_name) + 3) COLLATE NOCASE AS INDEX_NAME FROM sqlite_master WHERE type = 'index' AND name NOT LIKE 'sqlite%')";

        public static string Translate(string sql)
        {
            return Cache.GetOrAdd(sql ?? "", Rewrite);
        }

        private static string Rewrite(string sql)
        {
            var literals = new List<string>();
            string text = SetLiteralsAside(sql, literals);
            var statements = new List<string>();
            foreach (string statement in text.Split(';'))
                if (statement.Trim().Length > 0) statements.Add(RewriteStatement(statement));
            text = string.Join(";", statements);
            return Regex.Replace(text, "\u0001(\\d+)\u0001", m => literals[int.Parse(m.Groups[1].Value)]);
        }

        private static string SetLiteralsAside(string sql, List<string> literals)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c != '\'') { sb.Append(c); continue; }
                int end = i + 1;
                while (end < sql.Length && !(sql[end] == '\'' && (end + 1 >= sql.Length || sql[end + 1] != '\''))) end += sql[end] == '\'' ? 2 : 1;
                // N'...' is a plain string in SQLite
                if (sb.Length > 0 && (sb[sb.Length - 1] == 'N' || sb[sb.Length - 1] == 'n') && (sb.Length == 1 || !char.IsLetterOrDigit(sb[sb.Length - 2]) && sb[sb.Length - 2] != '_'))
                    sb.Length--;
                literals.Add(sql.Substring(i, Math.Min(end, sql.Length - 1) - i + 1));
                sb.Append('\u0001').Append(literals.Count - 1).Append('\u0001');
                i = end;
            }
            return sb.ToString();
        }

        private static string RewriteStatement(string s)
        {
            Match m = AddPrimaryKey.Match(s);
            // Unlike a SQL CE primary key, this unique index does not make its columns NOT NULL,
            // so SQLite accepts several rows holding NULL in them.
            if (m.Success)
                return "CREATE UNIQUE INDEX " + IndexName(m.Groups[1].Value, m.Groups[2].Value) + " ON " + m.Groups[1].Value + " " + m.Groups[3].Value;
            // SQLite keeps no column types to change: the column keeps its values as they are.
            if (AlterColumn.IsMatch(s))
                return "SELECT 0 WHERE 0";
            if (CreateTable.IsMatch(s) || AddColumn.IsMatch(s))
            {
                s = AddColumn.Replace(s, "$1 COLUMN ");
                // Seed and increment are dropped because SQLite's AUTOINCREMENT starts at 1 and
                // steps by 1. IDENTITY(100, 5) numbers rows 1, 2, 3 here, where SQL CE gives 100,
                // 105, 110.
                s = Identity.Replace(s, "integer PRIMARY KEY AUTOINCREMENT");
                s = Text.Replace(s, "$0 COLLATE NOCASE");
            }
            s = CreateIndex.Replace(s, x => "CREATE " + x.Groups[1].Value + "INDEX " + IndexName(x.Groups[4].Value, x.Groups[3].Value) + " ON " + x.Groups[4].Value);
            s = DropIndex.Replace(s, x => "DROP INDEX " + IndexName(x.Groups[1].Value, x.Groups[2].Value));
            s = Convert112.Replace(s, "strftime('%Y%m%d', $1)");
            s = GetDate.Replace(s, "strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')");
            s = IsNull.Replace(s, "IFNULL(");
            // T-SQL's LEN ignores trailing spaces and SQLite's length counts them, so LEN('ab  ')
            // gives 2 in SQL CE but 4 here.
            s = Len.Replace(s, "length(");
            // last_insert_rowid() keeps the rowid of the connection's last insert into any table,
            // even one with no IDENTITY column, where @@IDENTITY gives NULL.
            s = Identity2.Replace(s, "last_insert_rowid()");
            s = Tables.Replace(s, TablesView);
            s = Indexes.Replace(s, IndexesView);
            return RewriteTop(s);
        }

        private static string IndexName(string table, string index)
        {
            return "[" + table.Trim('[', ']') + "__" + index.Trim('[', ']') + "]";
        }

        // SELECT TOP n ... becomes SELECT ... LIMIT n, the LIMIT closing the query that holds the TOP.
        private static string RewriteTop(string s)
        {
            Match m;
            while ((m = Top.Match(s)).Success)
            {
                string count = m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value;
                int end = m.Index + m.Length, depth = 0;
                for (; end < s.Length; end++)
                {
                    if (s[end] == '(') depth++;
                    else if (s[end] == ')' && depth-- == 0) break;
                }
                string rest = s.Substring(m.Index + m.Length, end - m.Index - m.Length).TrimEnd();
                s = s.Substring(0, m.Index) + "SELECT" + m.Groups[1].Value + rest + " LIMIT " + count + s.Substring(end);
            }
            return s;
        }
    }
}
