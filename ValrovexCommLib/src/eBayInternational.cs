/*
 * Supplies per-site eBay settings and USD exchange rates from the ebmap.ini file in the app data
 * folder. The constructor loads that file into the shared static iniMap and seeds a per-currency
 * rate cache from its RATES section. Site lookups then read sections keyed by the numeric site
 * code, using fixed answers for a few sites and defaults for missing keys. A rate comes either
 * live from a DeviseConverter, and is then written back to RATES, or from the cache and the ini.
 * Text is translated word by word through a DictionnaryManager created on first use.
 */
using log4net;
using Valrovex.DB;
using Valrovex.PelritixLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using eBay.Service.Core.Soap;

namespace Valrovex.CommLib
{

    public class eBayInternational
    {
        /// <summary>
        /// Static and replaced by every constructor call, so all instances share the file loaded
        /// last; the static siteDom and siteLng need it set for any site outside their fixed cases.
        /// </summary>
        public static IniWrapper iniMap;
        DictionnaryManager _DMTranslator;
        ValrovexMain _km;
        String _categLng;
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// One converter per currency code, created on first use by any rate method; its rate field
        /// is the value the saved-rate methods return.
        /// </summary>
        Dictionary<string, DeviseConverter> _dcs = new Dictionary<string, DeviseConverter>();

        #region Static Management
        public eBayInternational(ValrovexMain km)
        {
            _km = km;
            string iniFile = Path.Combine(km.AppDataFolder, @"ebay\ebmap.ini");
            iniMap = new IniWrapper("BelvonoEbay", iniFile);
            // Each key is a currency code, so the rates saved earlier are in the cache before any
            // lookup.
            foreach (KeyValuePair<string, string> kvp in iniMap.ReadSection("RATES"))
            {
                this.SetUSDToLocalRate(kvp.Key, Util.ParseD(kvp.Value));
            }
        }


        // sct site code type
        public static string siteDom(int sct)
        {
            // Sites 0 and 1 are answered without the ini; any other code reads Dom and falls back
            // to ebay.com when the entry is absent.
            if (sct == 0)
                return "ebay.com";
            if (sct == 1)
                return "ebay.ca";
            // Sections in the ini are keyed by the numeric site code.
            return iniMap.Read(sct.ToString(), "Dom", "ebay.com");
        }
        public static string siteDom(string sct)
        {
            if (sct == SiteCodeType.US.ToString())
                return "ebay.com";
            if (sct == SiteCodeType.Canada.ToString())
                return "ebay.ca";
            SiteCodeType code;
            // Enum.TryParse accepts a member name or a numeric string, and both become the numeric
            // section key; any other text is used as a section name as it stands.
            if (Enum.TryParse(sct, out code))
                return iniMap.Read(((int)code).ToString(), "Dom", "ebay.com");
            return iniMap.Read(sct.ToString(), "Dom", "ebay.com");
        }

        public static string siteLng(SiteCodeType sct)
        {
            // These three sites answer EN without the ini; every other site reads Lng, defaulting
            // to EN.
            if (sct == SiteCodeType.US ||
                sct == SiteCodeType.Canada ||
                sct == SiteCodeType.UK
                )
                return "EN";
            return iniMap.Read(((int)sct).ToString(), "Lng", "EN");
        }

        #region Conversion de devises USD vers locale.
        public double GetTodayUSDToLocalRate(string cur)
        {
            if (cur == "USD")
                return 1;
            DeviseConverter dc;
            // The first request for a currency creates and caches a converter with no date and a
            // zero rate.
            if (!_dcs.ContainsKey(cur)) {
                dc = new DeviseConverter("USD", cur, DateTime.MinValue, 0);
                _dcs.Add(cur, dc);
            } else {
                dc = _dcs[cur];
            }
            double r = 1;
            try {
                r = dc.GetTodaysRate();
                // The rate is saved only after a successful fetch; SaveUSDToLocalRate writes
                // whatever rate the cached converter holds.
                SaveUSDToLocalRate(cur);
            } catch(Exception ex) {
                log.Error("Get Fixer", ex);
                // On any failure, the rate last saved in RATES is also stored in the converter, so
                // later saved-rate lookups return it.
                r = dc.rate =  Util.ParseD(iniMap.Read("RATES", cur));
            }
            return r;
        }
        // Load last save rate from ini (Call App start to setup array).
        // FETCH SAVED RATE
        public double GetSavedUSDToLocalRate(string cur)
        {
            if (cur == "USD")
                return 1;
            DeviseConverter dc;
            // Only the first lookup for a currency reads the ini; later ones return the cached
            // rate, which SetUSDToLocalRate or a failed live fetch may have changed since.
            if (!_dcs.ContainsKey(cur)) {
                dc = new DeviseConverter("USD", cur, DateTime.MinValue, 0);
                dc.rate = Util.ParseD(iniMap.Read("RATES", cur));
                _dcs.Add(cur, dc);
            } else {
                dc = _dcs[cur];
            }
            return dc.rate;
        }
        // Save Rate into this class and NOT INI
        public void SetUSDToLocalRate(string cur, double rate)
        {
            DeviseConverter dc;
            if (!_dcs.ContainsKey(cur)) {
                dc =  new DeviseConverter("USD", cur, DateTime.MinValue, 0);
                _dcs.Add(cur, dc);
            } else {
                dc = _dcs[cur];
            }
            dc.rate = rate;
        }
        // Save Value in INI file.
        public void SaveUSDToLocalRate(string cur)
        {
            double d = GetSavedUSDToLocalRate(cur);
            // Written with four decimals, so 0.91234567 is stored as 0.9123, and the file is saved
            // at once.
            iniMap.Write("RATES", cur, d.FormatPoint("F4"));
            iniMap.Save();
        }
        #endregion

        public string Translate(string Lng, string text)
        {
            if (Lng == "EN")
                return text;

            // Created on the first non-English lookup, from the ebay folder under the app data
            // folder.
            if (_DMTranslator == null)
                _DMTranslator = new DictionnaryManager(Path.Combine(_km.AppDataFolder, @"ebay\"));
            // The section is txt plus the language code, e.g. txtFR for FR; an empty or missing
            // entry returns the text unchanged.
            string s = _DMTranslator.getValFromKey("txt" + Lng, text);
            if (!String.IsNullOrEmpty(s))
                return s;
            return text;
        }
        public string TranslateParts(SiteCodeType sct, string text)
        {
            string Lng = siteLng(sct);
            return TranslateParts(Lng, text);
        }
        public string TranslateParts(string Lng, string text)
        {
            if (Lng == "EN")
                return text;
            // Splits on single spaces and translates each word on its own, so only one-word
            // dictionary entries can match.
            string[] words = text.Split(' ');
            for (int i = 0; i < words.Length; i++)
            {
                words[i] = Translate(Lng, words[i]);
            }
            return String.Join(" ", words);
        }

        /// <summary>
        /// The ini may supply a per-site link template; String.Format fills it with the campaign id
        /// as {0}, the publisher id as {1} and the item id as {2}.
        /// </summary>
        public string Rover(int scti, string itemID)
        {
            string campID = "YOUR_CAMPAIGN_ID";
            string pub = "YOUR_PUBLISHER_ID";
            string link = "https://rover.ebay.com/rover/1/711-53200-19255-0/" +
                "1?icep_ff3=2&pub={1}&toolid=10001&campid={0}&customid=&icep_item={2}" +
                "&ipn=psmain&icep_vectorid=229466&kwid=902099&mtid=824&kw=lg";

            // Each per-site getter here reduces the site index modulo eBayCard.SITECHANGED, uses
            // the result as the ini section and returns the given default when the key is absent.
            link = iniMap.Read((scti % eBayCard.SITECHANGED).ToString(), "Rover", link);
            return String.Format(link, campID, pub, itemID);
        }

        public double MinPrice(int scti)
        {
            // Defaults to 1 when the site has no MinPrice entry.
            return Util.ParseD(iniMap.Read((scti % eBayCard.SITECHANGED).ToString(), "MinPrice", "1"));
        }

        public int GetCurrencyCode(int scti)
        {
            return iniMap.ReadInt((scti % eBayCard.SITECHANGED).ToString(), "SDKCur", (int)CurrencyCodeType.USD);
        }
        public string GetCurrencySymbol(int scti)
        {
            return iniMap.Read((scti % eBayCard.SITECHANGED).ToString(), "Money", "$");
        }
        public string GetCurrencyFixer(int scti)
        {
            return iniMap.Read((scti % eBayCard.SITECHANGED).ToString(), "Fixer", "USD");
        }
        public string GetLanguageCode(int scti)
        {
            return iniMap.Read((scti % eBayCard.SITECHANGED).ToString(), "Lng", "EN");
        }
        public string GetSizeUnits(int scti)
        {
            return iniMap.Read((scti % eBayCard.SITECHANGED).ToString(), "Units", "IN");
        }
        public string GetTemplateFileName(int scti)
        {
            return iniMap.Read((scti % eBayCard.SITECHANGED).ToString(), "Template", "template.html");
        }

        #endregion
    }
}
