/*
 * Holds JSON-serialized category settings: each Category has a name, an optional parent, per-site
 * eBay mappings keyed by an int and a list of item-condition values. categEbayMap supplies IDs, an
 * accent colour and a text map whose lookups fall back to the key itself.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;

namespace Valrovex.PelritixLib
{
    public class categEbayMap
    {
        public categEbayMap()
        {
            AccentColor = 16155141;
        }
        public int EBSiteCode { get; set; }

        public string CategoryIDSingle { get; set; }

        public string CategoryIDSet { get; set; }

        /// <summary>
        /// With Populate, Json.NET writes this default into the property when the JSON omits it;
        /// the constructor sets the same value for objects built in code.
        /// </summary>
        [System.ComponentModel.DefaultValue(16155141)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        public int AccentColor { get; set; }


        public Dictionary<string, string> TextMap { get; set; }

        /// <summary>
        /// Returns the key unchanged when TextMap is null or has no entry, so callers always get a
        /// usable string.
        /// </summary>
        public string GetMappedText(string key)
        {
            if (TextMap != null && TextMap.ContainsKey(key))
            {
                return TextMap[key];
            }
            return key;
        }
    }

    public class Category
    {

        private int[] _itemCondition = null;

        public string Name
        {
            get; set;
        }
        public string Description
        {
            get; set;
        }
        public string Parent
        {
            get; set;
        }
        public string Code
        {
            get; set;
        }
        public bool Active
        {
            get; set;
        }
        public bool UseParentLists
        {
            get; set;
        }

        [JsonIgnore]
        public bool UserVirtual
        {
            // True whenever Parent is non-empty.
            get { return (!string.IsNullOrEmpty(Parent)); }
        }

        [JsonIgnore]
        public Category ParentCateg
        {
            get; set;
        }
        public Dictionary<int, categEbayMap> eBaySiteMaps
        {
            get; set;
        }

        public int[] ItemCondition 
        {
            get {
                // The three-entry default is created on the first read, so a null in the JSON
                // still gives callers an array.
                if (_itemCondition == null)
                {
                    _itemCondition = new int[] { 3000, 3000, 3000 };
                }
                return _itemCondition;
            } 
            set
            { _itemCondition = value; } 
        }

        public override string ToString()
        {
            // A category "Rookies" with parent "Hockey" shows as "Rookies [Hockey]".
            return Name + (string.IsNullOrEmpty(Parent)?"":" ["+Parent+"]");
        }
    }
}
