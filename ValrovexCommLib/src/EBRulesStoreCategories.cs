/*
 * Keeps a three-level tree of store custom categories and picks categories for a card.
 * SaveStoreCategsFromeBay flattens the category array from eBay into a text file,
 * ReadStoreCategories rebuilds StoreCategories from that file, and the GetCategsLevel methods
 * return sorted key lists for each level. Keys keep the text the save writes, "Name (id)", which
 * ExtractName and ExtractID split apart. GetCardCategories filters a list of rules against one
 * card.
 */
using Valrovex.CommLib.eBay.Models.eBayApi;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Valrovex.CommLib
{
    public class EBStoreCategories
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each level-1 key maps to its level-2 keys, and each of those maps to its level-3
        /// entries. It is null until ReadStoreCategories runs. Every string is a file line without
        /// its leading digit.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<string>>> StoreCategories;

        /// <summary>
        /// Each node becomes one line: its depth digit, its name, a space and its id in
        /// parentheses, such as "2Rookies (123)". Children follow their parent, so the read side
        /// can attach them by position. Returns true only when the file was written; a write
        /// failure is logged and returns false.
        /// </summary>
        public static bool SaveStoreCategsFromeBay(StoreCustomCategoryType[] scctc, String FilePathName)
        {
            bool bError = false;
            var sb = new StringBuilder();
            // Only three levels are walked, so children below level 3 are not written.
            foreach (var c in scctc)
            {
                Console.WriteLine(c.Name + " " + c.CategoryID.ToString());
                sb.AppendLine("1" + c.Name + " (" + c.CategoryID.ToString() + ")");
                if (c.ChildCategory != null)
                {
                    foreach (var c2 in c.ChildCategory)
                    {
                        Console.WriteLine(c2.Name + " " + c2.CategoryID.ToString());
                        sb.AppendLine("2" + c2.Name + " (" + c2.CategoryID.ToString() + ")");
                        if (c2.ChildCategory != null)
                        {
                            foreach (var c3 in c2.ChildCategory)
                            {
                                Console.WriteLine(c3.Name + " " + c3.CategoryID.ToString());
                                sb.AppendLine("3" + c3.Name + " (" + c3.CategoryID.ToString() + ")");
                            }
                        }
                    }
                }
            }
            try
            {
                if (File.Exists(FilePathName))
                {
                    File.Delete(FilePathName);
                }
                File.WriteAllText(FilePathName, sb.ToString());
                bError = true;
            }
            catch (Exception ex)
            {
                log.Error("SaveStoreCategsFromeBay", ex);
            }

            return bError;
        }
        /// <summary>
        /// Replaces StoreCategories with a new tree, which stays empty if the file is absent. Each
        /// line attaches to the latest parent read above it, so a file written by
        /// SaveStoreCategsFromeBay comes back with the same nesting.
        /// </summary>
        public bool ReadStoreCategories(String FilePathName)
        {
            bool bSuccess = false;
            StoreCategories = new Dictionary<string, Dictionary<string, List<string>>>();
            Dictionary<string, List<string>> lvl2 = null;
            List<string> lvl3 = null;

            try
            {
                if (File.Exists(FilePathName))
                {
                    string[] lines = File.ReadAllLines(FilePathName);
                    foreach (var l in lines)
                    {
                        // Lines of zero or one character carry no name and are skipped. Lines
                        // starting with any character other than 1, 2 or 3 are also ignored.
                        if (l.Length > 1)
                        {
                            switch (l[0])
                            {
                                case '1':
                                    lvl2 = new Dictionary<string, List<string>>();
                                    // A repeated name at the same level makes Add throw. The
                                    // exception is logged and the tree keeps only the entries read
                                    // before it.
                                    StoreCategories.Add(l.Substring(1), lvl2);
                                    break;
                                case '2':
                                    lvl3 = new List<string>();
                                    // A '2' line before any '1' line finds lvl2 null, and reading
                                    // ends in the catch with what was built so far.
                                    lvl2.Add(l.Substring(1), lvl3);
                                    break;
                                case '3':
                                    lvl3.Add(l.Substring(1));
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                log.Error("ReadStoreCategories", ex);
            }


            return bSuccess;
        }
        /// <summary>
        /// Returns a sorted copy of the level-1 keys, or null when nothing has been read.
        /// </summary>
        public string[] GetCategsLevel1()
        {
            if (StoreCategories != null)
            {
                var x = StoreCategories.Keys.ToArray();
                Array.Sort(x);
                return x;
            }
            return null;
        }
        /// <summary>
        /// Returns null for an unread tree, an empty name or a name not in level 1. A known name
        /// with no children gives an empty array.
        /// </summary>
        public string[] GetCategsLevel2(string level1)
        {
            if (StoreCategories != null)
                if (!string.IsNullOrEmpty(level1))
                    if (StoreCategories.ContainsKey(level1))
                    {
                        var x = StoreCategories[level1].Keys.ToArray();
                        Array.Sort(x);
                        return x;
                    }
            return null;
        }
        /// <summary>
        /// Both names must be given and found along the path. The level-3 list is copied before
        /// sorting, so the stored order is untouched.
        /// </summary>
        public string[] GetCategsLevel3(string level1, string level2)
        {
            if (StoreCategories != null)
                if (!string.IsNullOrEmpty(level1))
                    if (!string.IsNullOrEmpty(level2))
                        if (StoreCategories.ContainsKey(level1))
                        {
                            var lvl2 = StoreCategories[level1];
                            if (lvl2 != null)
                                if (lvl2.ContainsKey(level2))
                                {
                                    var x = lvl2[level2].ToArray();
                                    Array.Sort(x);
                                    return x;
                                }
                        }
            return null;
        }
    }


    public class EBStoreCategoriesRules
    {
        /// <summary>Type is the Card's ShippingProfile</summary>        
        public string category, type;
        /// <summary>Year number or -1 : From and To is a Year range for the Rule to apply</summary>
        public int YrFrom, YrTo;

        /// <summary> Category for Store Custom Category Ids, having named the string in the DB Menus Root, 1st, 2nd and 3rd level </summary>
        public string categ1, categ2, categ3;

        /// <summary>
        /// A rule applies when all of its filters pass. An empty category or type and a year of -1
        /// match anything, and both year bounds are inclusive, so YrFrom 1980 with YrTo -1 takes a
        /// 1985 card. From each rule that applies, the deepest non-empty category name is taken.
        /// </summary>
        public static string[] GetCardCategories(List<EBStoreCategoriesRules> rules, Valrovex.PelritixLib.Card c)
        {
            List<string> categs = new List<string>();
            foreach (var r in rules)
            {
                if (String.IsNullOrEmpty(r.category) || r.category == c.category)
                    if (String.IsNullOrEmpty(r.type) || ruleTypeIsSame(r.type, c))
                        if (r.YrFrom == -1 || r.YrFrom <= c.year)
                            if (r.YrTo == -1 || r.YrTo >= c.year)
                            {
                                if (!String.IsNullOrEmpty(r.categ3))
                                {
                                    categs.Add(r.categ3);
                                }
                                else if (!String.IsNullOrEmpty(r.categ2))
                                {
                                    categs.Add(r.categ2);
                                }
                                else
                                {
                                    categs.Add(r.categ1);
                                }
                                // Collection stops at the second match, so rule order decides
                                // which two categories a card gets, and later matching rules are
                                // ignored.
                                if (categs.Count == 2)
                                    break;
                            }

            }
            // Returns the collected names sorted, or null when no rule applied.
            if (categs.Count > 0)
            {
                string[] values = categs.ToArray();
                Array.Sort<string>(values);
                return values;
            }
            return null;
        }

        /// <summary>
        /// Scans back to the last '(' and cuts it off along with the space before it, so "Baseball
        /// (12345)" gives "Baseball". Without a '(' the result is null.
        /// </summary>
        public static string ExtractName(string NameAndId)
        {
            for (int i = NameAndId.Length - 1; i >= 0; i--)
            {
                if (NameAndId[i] == '(')
                {
                    return NameAndId.Substring(0, i - 1).Trim();
                }
            }
            return null;
        }
        /// <summary>
        /// Takes the text between the last '(' and the final character. For "Baseball (12345)", end
        /// is 15 and '(' is at 9, so Substring(10, 5) yields 12345. Without a '(' the result stays
        /// -1; text that does not parse leaves 0 from TryParse.
        /// </summary>
        public static long ExtractID(string NameAndId)
        {
            long result = -1;
            int end = NameAndId.Length - 1;
            for (int i = end; i >= 0; i--)
            {
                if (NameAndId[i] == '(')
                {
                    long.TryParse(NameAndId.Substring(i + 1, end - i - 1), out result);
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks whether the rule type names the card's shipping profile.</summary>
        private static bool ruleTypeIsSame(string ruletype, Valrovex.PelritixLib.Card c)
        {
            if (c.Shipping == (int)Valrovex.PelritixLib.eShipProfile.STANDARD)           // 0 
                return ruletype == "Standard";
            if (c.Shipping == (int)Valrovex.PelritixLib.eShipProfile.OVERSIZE)           // 3
                return ruletype == "Oversize";
            if (c.Shipping == (int)Valrovex.PelritixLib.eShipProfile.MEMORABILIA)        // 1
                return ruletype == "Memorabilia";
            if (c.Shipping == (int)Valrovex.PelritixLib.eShipProfile.GRADED)             // 2 
                return ruletype == "Graded";
            // Any shipping value other than these four matches no rule type.
            return false;
        }

    }
}
