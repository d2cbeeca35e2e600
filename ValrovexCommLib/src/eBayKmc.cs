/*
 * Holds one seller's eBay settings and persists them in the encrypted ebay.kmc file under the app
 * data folder. ReadKmc decrypts the file with SellerCryptor and decodes its tab-separated
 * key/value pairs. When _modified is set, SaveEbayOptionData encodes the same pairs, keeps the
 * previous file as .old and writes the encrypted result. Most setters raise _modified, so edits
 * are written on the next save call. Shipping services and shipping discounts are stored per site
 * under the current site name, so changing EBSiteCode switches which entries KE_Ships and
 * EBShpDiscount expose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
using System.Reflection;
using log4net;
using Valrovex.PelritixLib;
using Valrovex.DB;
using eBay.Service.Core.Soap;

namespace Valrovex.CommLib
{
    public class eBayKmc
    {
        /// <summary>
        /// Returns the list for the current site, adding an empty one first so it is never null;
        /// the setter leaves _modified alone, and UpdateKEShip sets it when it replaces the list.
        /// </summary>
        public List<KE_Ship> KE_Ships
        {
            get
            {
                if (!_SiteKE_Ships.ContainsKey(StringSiteCode))
                {
                    _SiteKE_Ships.Add(StringSiteCode, new List<KE_Ship>());
                }
                return _SiteKE_Ships[StringSiteCode];
            }
            set
            {
                if (_SiteKE_Ships.ContainsKey(StringSiteCode))
                {
                    _SiteKE_Ships[StringSiteCode] = value;
                }
                else
                {
                    _SiteKE_Ships.Add(StringSiteCode, value);
                }
            }
        }
        /// <summary>
        /// These defaults stay in effect when the file is absent or has no ProcessTime or
        /// BestOfferMinPrice pair.
        /// </summary>
        int _EBProcessTime = 3;
        double _BestOfferMinPrice = 2;
        /// <summary>
        /// Both are keyed by StringSiteCode, and every site they hold is written back, not only the
        /// current one.
        /// </summary>
        Dictionary<string, string[]> _SiteShpDiscount = new Dictionary<string, string[]>();
        Dictionary<string, List<KE_Ship>> _SiteKE_Ships = new Dictionary<string, List<KE_Ship>>();

        ValrovexMain _km;
        Seller _seller;

        static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set by most setters and by UpdateKEShip; cleared only after a successful write in
        /// SaveEbayOptionData.
        /// </summary>
        bool _modified;
        /// <summary>
        /// Last write time of ebay.kmc, taken when ReadKmc finds the file.
        /// </summary>
        DateTime _DtSetupFile;
        SiteCodeType _EBSiteCode;
        string _EBPaypal;
        string _EBSellerId;
        bool _EBAllowBestOffer;
        bool _EBAllowBuyNow;
        string _EBStoreId;
        string _EBStoreName;
        string _EBAdPayments;
        string _EBAdShipping;
        string _EBAdReturns;
        string _EBAdAbout;
        bool _EBUseGlobalShipping;
        /// <summary>
        /// The tokens and their expirations are saved as Token, ExpToken, RefreshToken,
        /// CurrentToken and CurrentTokenExpiration, but assigning them does not mark the settings
        /// modified.
        /// </summary>
        public string UserToken { get; set; }
        public string CurrentToken { get; set; }
        public DateTime CurrentTokenExpiration { get; set; }
        public string RefreshToken { get; set; }
        List<EBStoreCategoriesRules> _storeCatRules;
        DateTime _dtExpiryToken;
        public DateTime ExpiryToken { get { return _dtExpiryToken; } set { _dtExpiryToken = value; } }
        /// <summary>
        /// Refreshed by UpdateActiveStatus, which SaveEbayOptionData calls after each save attempt.
        /// </summary>
        public bool Active;

        public eBayKmc(ValrovexMain km, Seller seller)
        {
            // Goes through the property so that _stringSiteCode is filled; the per-site
            // dictionaries use it as their key, and a null key would make them throw.
            EBSiteCode = SiteCodeType.US;
            _km = km;
            _seller = seller;
        }

        #region Settings Implementation, should be in seller, with many flags
        // Convert ebay site int to real value.
        string _stringSiteCode;

        public SiteCodeType EBSiteCode
        {
            get
            {
                return _EBSiteCode;
            }
            set
            {
                // Changing the site also changes the key that KE_Ships and EBShpDiscount use, so
                // they then show that site's entries.
                _EBSiteCode = value;
                _stringSiteCode = _EBSiteCode.ToString();
            }
        }

        public int GetSiteCode
        {
            get { return (int)_EBSiteCode; }
        }

        public string StringSiteCode
        {
            get { return _stringSiteCode; }
        }

        public static string GetStringForSiteCode(int enumValue)
        {
            // The value is reduced modulo eBayCard.SITECHANGED first; a result that is not a
            // defined member prints as its number.
            return ((SiteCodeType)(enumValue % eBayCard.SITECHANGED)).ToString();
        }

        /// <summary>
        /// Both Belgium sites map to EBAY_BE and both Canada sites to EBAY_CA; any code not listed
        /// falls back to EBAY_US.
        /// </summary>
        public static string GetMarketplaceIdValueBySiteCode(int site)
        {
            // APENDIX D "Site IDs" 
            // Used in XML API DEV GUIDE
            switch (site)
            {
                case (int)SiteCodeType.US: return "EBAY_US";
                case (int)SiteCodeType.Canada: return "EBAY_CA";
                case (int)SiteCodeType.UK: return "EBAY_GB";
                case (int)SiteCodeType.Australia: return "EBAY_AU";
                case (int)SiteCodeType.Austria: return "EBAY_AT";
                case (int)SiteCodeType.Belgium_French: return "EBAY_BE";
                case (int)SiteCodeType.France: return "EBAY_FR";
                case (int)SiteCodeType.Germany: return "EBAY_DE";
                case (int)SiteCodeType.Italy: return "EBAY_IT";
                case (int)SiteCodeType.Belgium_Dutch: return "EBAY_BE";
                case (int)SiteCodeType.Netherlands: return "EBAY_NL";
                case (int)SiteCodeType.Spain: return "EBAY_ES";
                case (int)SiteCodeType.Switzerland: return "EBAY_CH";
                case (int)SiteCodeType.Taiwan: return "EBAY_TW";
                case (int)SiteCodeType.eBayMotors: return "EBAY_MOTORS_US";
                case (int)SiteCodeType.HongKong: return "EBAY_HK";
                case (int)SiteCodeType.Singapore: return "EBAY_SG";
                case (int)SiteCodeType.India: return "EBAY_IN";
                case (int)SiteCodeType.Ireland: return "EBAY_IE";
                case (int)SiteCodeType.Malaysia: return "EBAY_MY";
                case (int)SiteCodeType.Philippines: return "EBAY_PH";
                case (int)SiteCodeType.Poland: return "EBAY_PL";
                case (int)SiteCodeType.CanadaFrench: return "EBAY_CA";
                default: break;
            }
            return "EBAY_US";
        }

        public static int GetUSCurrencyAsInt
        {
            get { return (int)CurrencyCodeType.USD; }
        }
        public static string GetCurrencyCodeFromInt(int cc)
        {
            return ((CurrencyCodeType)cc).ToString();
        }
        public static int GetCurrencyCodeFromString(string c)
        {
            CurrencyCodeType r = CurrencyCodeType.USD;
            // Enum.TryParse also accepts numeric strings and resets r on failure, so an unknown
            // name needs the explicit USD return below.
            if (Enum.TryParse(c, out r))
                return (int)r;
            return (int)CurrencyCodeType.USD;
        }
        public static string GetShortCurrencyCodeFromInt(int cc)
        {
            string res = ((CurrencyCodeType)cc).ToString();
            // Keeps the first two letters of the enum name, e.g. EUR gives EU.
            return res.Substring(0, 2);
        }
        #endregion

        public List<EBStoreCategoriesRules> StoreCatRules
        {
            get { return _storeCatRules; }
            // Setting the rules, even to null, marks the settings modified; DecodeEbayOptionData
            // clears them this way, so a load also sets _modified.
            set { _modified = true; _storeCatRules = value; }
        }

        #region Setting Implementation
        /// <summary>
        /// eBay paypal for payment account
        /// </summary>
        public string EBPaypal
        {
            get { return _EBPaypal; }
            set { _modified = true; _EBPaypal = value; }
        }
        /// <summary>
        /// Maximum number of "Business" days that it can take
        /// to process a customer's order.
        /// </summary>
        public int EBProcessTime
        {
            get { return _EBProcessTime; }
            set { _modified = true; _EBProcessTime = value; }
        }
        public bool EBAllowBestOffer
        {
            get { return _EBAllowBestOffer; }
            set { _modified = true; _EBAllowBestOffer = value; }
        }
        public double BestOfferMinPrice
        {
            get { return _BestOfferMinPrice; }
            set { _modified = true; _BestOfferMinPrice = value; }
        }

        public bool EBUseGlobalShipping
        {
            get { return _EBUseGlobalShipping; }
            set { _modified = true; _EBUseGlobalShipping = value; }
        }
        public bool EBAllowBuyNow
        {
            get { return _EBAllowBuyNow; }
            set { _modified = true; _EBAllowBuyNow = value; }
        }
        public string EBSellerId
        {
            get { return _EBSellerId; }
            set { _modified = true; _EBSellerId = value; }
        }
        public string EBStoreId
        {
            get { return _EBStoreId; }
            set { _modified = true; _EBStoreId = value; }
        }
        public string EBStoreName
        {
            get { return _EBStoreName; }
            set { _modified = true; _EBStoreName = value; }
        }
        public string EBAdPayments
        {
            get { return _EBAdPayments; }
            set { _modified = true; _EBAdPayments = value; }
        }
        public string EBAdShipping
        {
            get { return _EBAdShipping; }
            set { _modified = true; _EBAdShipping = value; }
        }
        public string EBAdReturns
        {
            get { return _EBAdReturns; }
            set { _modified = true; _EBAdReturns = value; }
        }
        public string EBAdAbout
        {
            get { return _EBAdAbout; }
            set { _modified = true; _EBAdAbout = value; }
        }
        #endregion
        public string[] EBShpDiscount
        {
            get
            {
                if (!_SiteShpDiscount.ContainsKey(StringSiteCode))
                {
                    // The new array has KE_ShpDiscount.Count entries, all null, and is stored
                    // without marking the settings modified.
                    _SiteShpDiscount.Add(StringSiteCode, new string[KE_ShpDiscount.Count]);
                }
                return _SiteShpDiscount[StringSiteCode];
            }
            set
            {
                if (_SiteShpDiscount.ContainsKey(StringSiteCode))
                {
                    _SiteShpDiscount[StringSiteCode] = value;
                }
                else
                {
                    _SiteShpDiscount.Add(StringSiteCode, value);
                }

                // Unlike the KE_Ships setter, replacing the array marks the settings modified.
                _modified = true;
            }
        }

        public void SetSettingsAsModified()
        {
            _modified = true;
        }

        public void ReadKmc()
        {
            string kmcPath = Path.Combine(_km.AppDataFolder, @"ebay\ebay.kmc");
            // Without a file, the current values, including the defaults, are kept.
            if (File.Exists(kmcPath))
            {
                _DtSetupFile = File.GetLastWriteTime(kmcPath);
                string cs = File.ReadAllText(kmcPath);
                // The file holds encrypted text; it must decrypt to the tab-separated form that
                // DecodeEbayOptionData reads.
                string dec = SellerCryptor.Decrypt(cs);
                DecodeEbayOptionData(dec);
            }
        }

        internal DateTime DtSetupFile
        {
            get { return _DtSetupFile; }
        }

        public void SaveEbayOptionData()
        {
            // When no setting changed, nothing is written and Active is not refreshed.
            if (_modified)
            {
                try
                {
                    string kmcPath = Path.Combine(_km.AppDataFolder, @"ebay\ebay.kmc");
                    // The previous backup is removed and the current file becomes the new .old
                    // before writing, so if the write then fails, .old holds the last saved
                    // content.
                    if (File.Exists(kmcPath + ".old"))
                        File.Delete(kmcPath + ".old");

                    if (File.Exists(kmcPath))
                        File.Move(kmcPath, kmcPath + ".old");

                    string cs = CreateEbayOptionData();
                    string enc = SellerCryptor.Encrypt(cs);
                    File.WriteAllText(kmcPath, enc);
                    // Reset only after the write succeeds; on an exception it stays true, so the
                    // next call writes again.
                    _modified = false;
                }
                catch (Exception ex)
                {
                    log.Error("SaveEbayOptionData", ex);
                }
                // Runs whether or not the write succeeded.
                UpdateActiveStatus();
                if (!Active)
                {
                    log.Info("eBay not active!");
                }
            }
        }


        /// <summary>
        /// Builds KEY, tab, VALUE pairs joined by tabs; Site comes first, so during decoding it is
        /// set before any later pair that falls back to the current site.
        /// </summary>
        private string CreateEbayOptionData()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Site");
            sb.Append("\t");
            sb.Append(StringSiteCode);
            sb.Append("\t");
            sb.Append("Paypal"); sb.Append("\t");
            sb.Append(_EBPaypal.NoNullNoTAB());
            sb.Append("\t");
            sb.Append("ProcessTime"); sb.Append("\t");
            sb.Append(_EBProcessTime.ToString());
            sb.Append("\t");
            sb.Append("SellerId"); sb.Append("\t");
            sb.Append(_EBSellerId.NoNullNoTAB());
            sb.Append("\t");
            sb.Append("BestOffer"); sb.Append("\t");
            sb.Append(_EBAllowBestOffer ? "1" : "0");
            sb.Append("\t");
            sb.Append("UseGlobalShipping"); sb.Append("\t");
            sb.Append(_EBUseGlobalShipping ? "1" : "0");
            sb.Append("\t");
            sb.Append("BestOfferMinPrice"); sb.Append("\t");
            sb.Append(_BestOfferMinPrice.ToString("F2"));
            sb.Append("\t");
            sb.Append("BuyNow"); sb.Append("\t");
            sb.Append(_EBAllowBuyNow ? "1" : "0");
            sb.Append("\t");
            sb.Append("StoreId"); sb.Append("\t");
            sb.Append(_EBStoreId.NoNullNoTAB());
            sb.Append("\t");
            sb.Append("StoreName"); sb.Append("\t");
            sb.Append(_EBStoreName.NoNullNoTAB());
            sb.Append("\t");
            sb.Append("AdPayments"); sb.Append("\t");
            sb.Append(_EBAdPayments.NoNullNoTAB());
            sb.Append("\t");
            sb.Append("AdShipping"); sb.Append("\t");
            sb.Append(_EBAdShipping.NoNullNoTAB());
            sb.Append("\t");
            sb.Append("AdReturn"); sb.Append("\t");
            sb.Append(_EBAdReturns.NoNullNoTAB());
            sb.Append("\t");
            sb.Append("AdAbout"); sb.Append("\t");
            sb.Append(_EBAdAbout.NoNullNoTAB());
            sb.Append("\t");
            sb.Append("Token"); sb.Append("\t");
            sb.Append(UserToken);
            sb.Append("\t");
            sb.Append("ExpToken"); sb.Append("\t");
            // Dates use the sortable s pattern, which DecodeEbayOptionData reads back with
            // ParseExact in the invariant culture.
            sb.Append(_dtExpiryToken.ToString("s"));
            sb.Append("\t");
            sb.Append("RefreshToken"); sb.Append("\t");
            sb.Append(RefreshToken);
            sb.Append("\t");
            sb.Append("CurrentToken"); sb.Append("\t");
            sb.Append(CurrentToken);
            sb.Append("\t");
            sb.Append("CurrentTokenExpiration"); sb.Append("\t");
            sb.Append(CurrentTokenExpiration.ToString("s"));
            // Each shipping service of each site becomes its own KESHIP plus site-name pair:
            // International, Priority, ServiceCode, ServiceName and the cost with two decimals,
            // joined by |.
            foreach (KeyValuePair<string, List<KE_Ship>> kvp in _SiteKE_Ships)
            {
                foreach (KE_Ship ks in kvp.Value)
                {
                    sb.Append("\t");
                    sb.Append("KESHIP" + kvp.Key);
                    sb.Append("\t");
                    sb.Append(ks.International ? "1" : "0"); sb.Append("|");
                    sb.Append(ks.Priority.ToString()); sb.Append("|");
                    sb.Append(ks.ServiceCode); sb.Append("|");
                    sb.Append(ks.ServiceName.NoNullNoTAB()); sb.Append("|");
                    sb.Append(ks.cost.ToString("F2"));
                    // Destinations are written only for international services, and the decoder
                    // reads them only in that case.
                    if (ks.International)
                    {
                        // KE_Ship have destinations, should be an array.
                        foreach (string s in ks.Destinations)
                        {
                            sb.Append("|");
                            sb.Append(s.NoNullNoTAB());
                        }
                    }
                }
            }
            // One SHPDISC plus site-name pair per site; every entry is followed by |, so entries a
            // and b are written a|b| and split back as a, b and an empty third entry.
            foreach (KeyValuePair<string, string[]> kvp in _SiteShpDiscount)
            {
                sb.Append("\t"); sb.Append("SHPDISC" + kvp.Key);
                sb.Append("\t");
                foreach (string s in kvp.Value)
                {
                    sb.Append(s.NoNullNoTAB());
                    sb.Append('|');
                }
            }
            // Each rule becomes a STORULES pair of seven fields joined by |~>; the decoder drops
            // any rule that does not split into exactly seven.
            if (StoreCatRules != null)
            {
                foreach (EBStoreCategoriesRules fa in StoreCatRules)
                {
                    sb.Append("\t");
                    sb.Append("STORULES");
                    sb.Append("\t");
                    sb.Append(fa.category);
                    sb.Append("|~>");
                    sb.Append(fa.type);
                    sb.Append("|~>");
                    sb.Append(fa.YrFrom.ToString());
                    sb.Append("|~>");
                    sb.Append(fa.YrTo.ToString());
                    sb.Append("|~>");
                    sb.Append(fa.categ1);
                    sb.Append("|~>");
                    sb.Append(fa.categ2);
                    sb.Append("|~>");
                    sb.Append(fa.categ3);
                }
            }
            return sb.ToString();
        }

        // Decode Format KEY\tVALUE\tKEY\tVALUE...
        private void DecodeEbayOptionData(string data)
        {
            // Clearing first means a load never merges with entries from an earlier load; the
            // assignment through the property also marks the settings modified.
            StoreCatRules = null;
            _SiteKE_Ships = new Dictionary<string, List<KE_Ship>>();
            _SiteShpDiscount = new Dictionary<string, string[]>();
            // Keys sit at even indexes and their values at the following odd index; with an odd
            // count, the loop bound skips the last element because it has no value.
            string[] towers = data.Split('\t');
            for (int i = 0; i < towers.Length - 1; i += 2)
            {
                string key = towers[i];
                string value = towers[i + 1];
                // An empty key skips its value too, which keeps the pairs aligned.
                if (String.IsNullOrEmpty(key))
                {
                    log.Warn("Possible corruption of eBay.kmc file");
                    continue;
                }
                // The text after SHPDISC is the site name, e.g. SHPDISCGermany goes to Germany,
                // and a bare SHPDISC goes to the site set so far; a later pair for the same site
                // replaces the earlier one.
                if (key.IndexOf("SHPDISC") == 0)
                {
                    string site = StringSiteCode;
                    if (key.Length > 7)
                        site = key.Substring(7);
                    string[] tv = value.Split('|');
                    if (_SiteShpDiscount.ContainsKey(site))
                    {
                        _SiteShpDiscount[site] = tv;
                    }
                    else
                    {
                        _SiteShpDiscount.Add(site, tv);
                    }
                    continue;
                }
                else if (key.IndexOf("KESHIP") == 0)
                {
                    string site = StringSiteCode;
                    if (key.Length > 6)
                        site = key.Substring(6);
                    string[] tv = value.Split('|');
                    // Entries with fewer than five fields are dropped; for an international
                    // service every field after the fifth is a destination, so seven fields give
                    // two destinations.
                    if (tv.Length >= 5)
                    {
                        KE_Ship ks = new KE_Ship();
                        ks.International = tv[0].Parse() == 1;
                        ks.Priority = tv[1].Parse();
                        ks.ServiceCode = tv[2];
                        ks.ServiceName = tv[3];
                        ks.cost = tv[4].ParseD();
                        if (ks.International)
                        {
                            ks.Destinations = new string[tv.Length - 5];
                            Array.Copy(tv, 5, ks.Destinations, 0, ks.Destinations.Length);
                        }
                        // Services for a site are added in file order.
                        if (_SiteKE_Ships.ContainsKey(site))
                        {
                            List<KE_Ship> shps = _SiteKE_Ships[site];
                            shps.Add(ks);
                        }
                        else
                        {
                            List<KE_Ship> shps = new List<KE_Ship>();
                            shps.Add(ks);
                            _SiteKE_Ships.Add(site, shps);
                        }
                    }
                    continue;
                }
                switch (key)
                {
                    case "Site":
                        // Enum.Parse throws on a name it does not know, and the exception
                        // propagates out of ReadKmc.
                        EBSiteCode = (SiteCodeType)Enum.Parse(typeof(SiteCodeType), value);
                        break;
                    case "Paypal":
                        _EBPaypal = value;
                        break;
                    case "ProcessTime":
                        _EBProcessTime = value.Parse();
                        break;
                    case "BestOffer":
                        _EBAllowBestOffer = value == "1";
                        break;
                    case "UseGlobalShipping":
                        _EBUseGlobalShipping = value == "1";
                        break;
                    case "BestOfferMinPrice":
                        _BestOfferMinPrice = value.ParseD();
                        break;
                    case "BuyNow":
                        _EBAllowBuyNow = value == "1";
                        break;
                    case "SellerId":
                        _EBSellerId = value;
                        break;
                    case "StoreId":
                        _EBStoreId = value;
                        break;
                    case "StoreName":
                        // The store name and the ad texts go through HtmlSanitizer.Sanitize on
                        // load; on save they are written as held.
                        _EBStoreName = HtmlSanitizer.Sanitize(value);
                        break;
                    case "AdPayments":
                        _EBAdPayments = HtmlSanitizer.Sanitize(value);
                        break;
                    case "AdShipping":
                        _EBAdShipping = HtmlSanitizer.Sanitize(value);
                        break;
                    case "AdReturn":
                        _EBAdReturns = HtmlSanitizer.Sanitize(value);
                        break;
                    case "AdAbout":
                        _EBAdAbout = HtmlSanitizer.Sanitize(value);
                        break;
                    case "Token":
                        UserToken = value;
                        break;
                    case "ExpToken":
                        // ParseExact throws if the value is not in the s form that
                        // CreateEbayOptionData writes.
                        _dtExpiryToken = DateTime.ParseExact(value, "s", CultureInfo.InvariantCulture);
                        break;
                    case "RefreshToken":
                        RefreshToken = value;
                        break;
                    case "CurrentToken":
                        CurrentToken = value;
                        break;
                    case "CurrentTokenExpiration":
                        CurrentTokenExpiration = DateTime.ParseExact(value, "s", CultureInfo.InvariantCulture);
                        break;
                    case "STORULES":
                        string[] ts = value.Split(new string[] { "|~>" }, StringSplitOptions.None);
                        // StoreCatRules is created at the first valid rule, so it stays null when
                        // the file has none.
                        if (ts.Length == 7)
                        {
                            EBStoreCategoriesRules sa = new EBStoreCategoriesRules();
                            sa.category = ts[0];
                            sa.type = ts[1];
                            sa.YrFrom = ts[2].Parse();
                            sa.YrTo = ts[3].Parse();
                            sa.categ1 = ts[4];
                            sa.categ2 = ts[5];
                            sa.categ3 = ts[6];
                            if (StoreCatRules == null) StoreCatRules = new List<EBStoreCategoriesRules>();
                            StoreCatRules.Add(sa);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Replaces the current site's shipping list when the new one differs, and sets _modified
        /// directly because the KE_Ships setter does not.
        /// </summary>
        internal void UpdateKEShip(List<KE_Ship> newKes)
        {
            // A null new list with zero current entries counts as unchanged; a null list with a
            // nonzero count is stored as an empty list.
            int newKeSiz = newKes == null ? 0 : newKes.Count;
            // KE_Ships never returns null, so this is always the current site's count.
            int currKESiz = KE_Ships == null ? 0 : KE_Ships.Count;
            if (newKeSiz != currKESiz)
            {
                KE_Ships = newKes ?? new List<KE_Ship>();
                _modified = true;
            }
            else if (newKes != null)
            {
                // Check Item by item
                bool found = false;
                // Membership is checked in both directions with ExistsInList: with current A,B and
                // new A,A the counts match and every new item is found, but B is missing from the
                // new list, so the list is replaced.
                foreach (KE_Ship kes in newKes)
                {
                    if (!kes.ExistsInList(KE_Ships))
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    KE_Ships = newKes;
                    _modified = true;
                }
                else
                {
                    foreach (KE_Ship kes in KE_Ships)
                    {
                        if (!kes.ExistsInList(newKes))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        KE_Ships = newKes;
                        _modified = true;
                    }

                }
            }
        }
        internal void UpdateActiveStatus()
        {
            // Active is true only when AllowedEbayCards on the seller's webProducts returns more
            // than zero.
            Active = _seller.webProducts.AllowedEbayCards() > 0;
        }
    }
}
