using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using log4net;
using Newtonsoft.Json;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// The card categories of dict\Categories.json (name to Category). The entry "!Krz" is not a
    /// category: its eBay map for site -1 holds the default texts that GetTextMap falls back to.
    /// A virtual category (one with a Parent) takes what it lacks from its parent.
    /// </summary>
    public class Categories
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Categories));

        public const string DEFAULTS = "!Krz";
        public const int DEFAULTS_SITE = -1;
        public const int DEFAULT_ACCENTCOLOR = 16155141;

        private readonly string _file;
        private Category _defaults;
        private Dictionary<string, Category> _all = new Dictionary<string, Category>();

        public Dictionary<string, Category> Categs { get; set; }

        public Categories(string dictFolder)
        {
            _file = Path.Combine(dictFolder, "Categories.json");
            Categs = new Dictionary<string, Category>();
        }

        /// <summary>
        /// The active categories, for the program's everyday use.
        /// </summary>
        public void ReadNormalUseCategories()
        {
            Read();
            Categs = _all.Where(kv => kv.Value.Active).ToDictionary(kv => kv.Key, kv => kv.Value);
        }

        /// <summary>
        /// All the categories, active or not, for editing.
        /// </summary>
        public void ReadEditionUseCategories()
        {
            Read();
            Categs = _all;
        }

        public void SaveEditedCategories()
        {
            var toSave = new Dictionary<string, Category>(Categs ?? new Dictionary<string, Category>());
            if (_defaults != null)
                toSave[DEFAULTS] = _defaults;
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllText(_file, JsonConvert.SerializeObject(toSave, Formatting.Indented), Encoding.UTF8);
        }

        private void Read()
        {
            _all = new Dictionary<string, Category>();
            _defaults = null;
            try
            {
                if (File.Exists(_file))
                    _all = JsonConvert.DeserializeObject<Dictionary<string, Category>>(File.ReadAllText(_file, Encoding.UTF8)) ?? _all;
            }
            catch (Exception ex)
            {
                log.Error("Cannot read " + _file, ex);
            }
            if (_all.TryGetValue(DEFAULTS, out _defaults))
                _all.Remove(DEFAULTS);
            foreach (Category c in _all.Values)
            {
                Category p;
                c.ParentCateg = c.UserVirtual && _all.TryGetValue(c.Parent, out p) ? p : null;
            }
        }

        public string[] GetNames()
        {
            return Categs.Keys.OrderBy(k => k).ToArray();
        }

        public string GetCodeFromName(string name)
        {
            Category c = Find(name);
            return c?.Code;
        }

        public string GetNameFromCode(string code)
        {
            return _all.Values.FirstOrDefault(c => c.Code == code)?.Name;
        }

        /// <summary>
        /// The category whose lists (products, series...) this one uses: its parent's when it is a
        /// virtual category set to use them.
        /// </summary>
        public string GetKListCateg(string name)
        {
            Category c = Find(name);
            if (c != null && c.UserVirtual && c.UseParentLists)
                return GetKListCateg(c.Parent);
            return name;
        }

        /// <summary>
        /// The built-in category a virtual category comes from (the category itself otherwise).
        /// </summary>
        public string GetValrovexCategory(string name)
        {
            Category c = Find(name);
            while (c != null && c.UserVirtual && c.ParentCateg != null)
                c = c.ParentCateg;
            return c != null ? c.Name : name;
        }

        /// <summary>
        /// The text shown for a field in the listings of a category on an eBay site: the
        /// category's own text for that site, else its parent's, else the default text, else the
        /// field name itself.
        /// </summary>
        public string GetTextMap(string name, int siteCode, string key)
        {
            for (Category c = Find(name); c != null; c = c.ParentCateg)
            {
                categEbayMap map = SiteMap(c, siteCode);
                string text;
                if (map?.TextMap != null && map.TextMap.TryGetValue(key, out text))
                    return text;
            }
            return SiteMap(_defaults, DEFAULTS_SITE)?.GetMappedText(key) ?? key;
        }

        /// <summary>
        /// The eBay category id for one card or for a lot, from the category's map for the site or
        /// its parent's; null when none is set.
        /// </summary>
        public string eBayCategoryCode(string name, int siteCode, bool single)
        {
            for (Category c = Find(name); c != null; c = c.ParentCateg)
            {
                categEbayMap map = SiteMap(c, siteCode);
                string code = map == null ? null : (single ? map.CategoryIDSingle : map.CategoryIDSet);
                if (!string.IsNullOrEmpty(code))
                    return code;
            }
            return null;
        }

        public int AccentColor(string name, int siteCode)
        {
            for (Category c = Find(name); c != null; c = c.ParentCateg)
            {
                categEbayMap map = SiteMap(c, siteCode);
                if (map != null)
                    return map.AccentColor;
            }
            return DEFAULT_ACCENTCOLOR;
        }

        private Category Find(string name)
        {
            Category c = null;
            if (name != null && !(Categs != null && Categs.TryGetValue(name, out c)))
                _all.TryGetValue(name, out c);
            return c;
        }

        private static categEbayMap SiteMap(Category c, int siteCode)
        {
            categEbayMap map = null;
            c?.eBaySiteMaps?.TryGetValue(siteCode, out map);
            return map;
        }
    }
}
