using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// The known products of one category: "year TAB product TAB series" lines from
    /// &lt;category&gt;.kpro, plus the user's own from &lt;category&gt;.kpro.cus.
    /// </summary>
    public class ProductCategory
    {
        private readonly string _file;
        private readonly HashSet<string> _lines = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// When the user file was last written as this object read it (MinValue: no user file).
        /// </summary>
        public DateTime CustomDateTime { get; private set; } = DateTime.MinValue;

        /// <summary>
        /// All the lines, sorted, one text with a line break after each (for the lookup).
        /// </summary>
        public string BigString { get; private set; }

        public ProductCategory(string path, string categName)
        {
            _file = Path.Combine(path, categName + ".kpro");
            if (File.Exists(_file))
                _lines.UnionWith(File.ReadAllLines(_file, Encoding.UTF8).Where(l => l.Length > 0));
            if (File.Exists(_file + ".cus"))
            {
                CustomDateTime = File.GetLastWriteTime(_file + ".cus");
                _lines.UnionWith(File.ReadAllLines(_file + ".cus", Encoding.UTF8).Where(l => l.Length > 0));
            }
            createBigString();
        }

        public bool Exists(string yearTabProTabSerie)
        {
            return _lines.Contains(yearTabProTabSerie);
        }

        /// <summary>
        /// Adds a line to the user file.
        /// </summary>
        public void AddCustom(string yearTabProTabSerie)
        {
            if (_lines.Add(yearTabProTabSerie))
            {
                File.AppendAllLines(_file + ".cus", new[] { yearTabProTabSerie }, Encoding.UTF8);
                CustomDateTime = File.GetLastWriteTime(_file + ".cus");
            }
        }

        public void createBigString()
        {
            var sb = new StringBuilder();
            foreach (string l in _lines.OrderBy(l => l, StringComparer.OrdinalIgnoreCase))
                sb.Append(l).Append('\n');
            BigString = sb.ToString();
        }
    }
}
