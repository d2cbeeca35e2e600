using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using log4net;
using Newtonsoft.Json;
using PelritixLib.HttpClientService;
using PelritixLib.HttpClientService.Interfaces;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// The seller as the program knows them locally: the account used on the web server, the
    /// store's profile and rules (returns, payments, shipping charges, automatic answers to
    /// offers), the gifts and credits, the purchased products, and the counters last sent to the
    /// dashboard. Read from Store.kmc in the data folder (the name BrateFen's restore gives it) when
    /// built; SaveStoreInfos writes it back (the password encrypted), the previous file kept as
    /// Store.kmc.old.
    /// </summary>
    public partial class Seller
    {
        /// <summary>
        /// Any failure while reading the file is only logged; fields copied before the failure stay
        /// set, the rest keep their initial values.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Seller));

        private readonly string _file;

        public string AccountEmail;
        public string AccountPassword;

        public string StoreName;
        public string StoreAbout;
        public string StoreUrl;
        public string StoreBanner;
        public StepStoreValid StoreValid;
        public StepGiftGiven GiftGivens;

        public bool RetAccept;
        public bool RetIPay;
        public int RetDays;
        public string RetText;

        public string PayPayPalAccount;
        public bool PayOther;
        public string PayDetails;

        /// <summary>Charges per area, indexed by ShippingType.</summary>
        public ShippingCharges[] ShipCharges;

        public bool UseAutoAnswers;
        public List<AutoAnswerRule> AARules = new List<AutoAnswerRule>();

        public WebOrderShipping Address;

        /// <summary>Credits given locally (setup gifts).</summary>
        public int LocalCredits;
        /// <summary>Credits of the account on the web server, as last read.</summary>
        public int WebCredits;
        public bool WebCreditsValid;
        public string WebCreditsDetails;

        public int KRC_IN_DB, KRC_UNDOCUMENTED, KRC_ON_EBAY, KRC_ON_KRZ;
        public string KRC_PRODUCTS, KRC_VERSION;

        public WebProducts webProducts = new WebProducts();
        public IApiCallService apiCallService = new ApiCallService();

        public int CreditsAvailable
        {
            get { return LocalCredits + WebCredits; }
        }

        public Seller(ValrovexMain km)
        {
            _file = Path.Combine(km.AppDataFolder, "Store.kmc");
            // One entry per ShippingType value, in enum order, so that CopyTo can find an area's
            // charges at index (int)ShipType. Areas missing from the file keep these entries.
            ShipCharges = Enum.GetValues(typeof(ShippingType)).Cast<ShippingType>()
                .Select(st => new ShippingCharges { ShipType = st }).ToArray();
            if (File.Exists(_file))
            {
                try
                {
                    JsonConvert.DeserializeObject<StoreInfos>(File.ReadAllText(_file, Encoding.UTF8)).CopyTo(this);
                }
                catch (Exception ex)
                {
                    log.Error("Cannot read " + _file, ex);
                }
            }
        }

        public void SaveStoreInfos()
        {
            try
            {
                // Keeps one backup, as ebay.kmc does: the previous file becomes .old.
                if (File.Exists(_file + ".old"))
                    File.Delete(_file + ".old");
                if (File.Exists(_file))
                    File.Move(_file, _file + ".old");
                File.WriteAllText(_file, JsonConvert.SerializeObject(new StoreInfos(this), Formatting.Indented), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                log.Error("SaveStoreInfos", ex);
            }
        }

        /// <summary>
        /// The seller's address is the shipping address of their web account.
        /// </summary>
        public void UpdateAddress(WebOrderShipping address)
        {
            Address = address;
            // Any address change rewrites the whole store file at once.
            SaveStoreInfos();
        }

        public string ReturnPolicy()
        {
            return ReturnPolicy(RetAccept, RetIPay, RetDays, RetText);
        }

        /// <summary>
        /// The return policy as the store shows it.
        /// </summary>
        public static string ReturnPolicy(bool accept, bool iPay, int days, string text)
        {
            // With accept, iPay false, days 30 and empty text the result is "Returns accepted
            // within 30 days. Buyer pays return shipping."; days are not checked. A non-empty text
            // is appended after one space.
            if (!accept)
                return "Returns not accepted." + (string.IsNullOrEmpty(text) ? "" : " " + text);
            return "Returns accepted within " + days + " days. " + (iPay ? "Seller" : "Buyer") + " pays return shipping."
                + (string.IsNullOrEmpty(text) ? "" : " " + text);
        }

        /// <summary>
        /// What Store.kmc holds.
        /// </summary>
        private class StoreInfos
        {
            public string AccountEmail, AccountPassword, StoreName, StoreAbout, StoreUrl, StoreBanner;
            public StepStoreValid StoreValid;
            public StepGiftGiven GiftGivens;
            public bool RetAccept, RetIPay;
            public int RetDays;
            public string RetText, PayPayPalAccount, PayDetails;
            public bool PayOther, UseAutoAnswers;
            /// <summary>ShipType, Enveloppe, Standard, Memorabilia, Oversize, Graded per area.</summary>
            public double[][] ShipCharges;
            /// <summary>PriceFrom, PriceTo, PcntDecline, PcntAccept per rule.</summary>
            public double[][] AARules;
            public WebOrderShipping Address;
            /// <summary>
            /// WebCredits, WebCreditsValid and WebCreditsDetails are not stored.
            /// </summary>
            public int LocalCredits;
            public int KRC_IN_DB, KRC_UNDOCUMENTED, KRC_ON_EBAY, KRC_ON_KRZ;
            public string KRC_PRODUCTS, KRC_VERSION;
            public Dictionary<string, WebProduct> Products;

            public StoreInfos() { }

            public StoreInfos(Seller s)
            {
                AccountEmail = s.AccountEmail;
                // An empty password is stored as null, so it comes back as null, not "".
                AccountPassword = string.IsNullOrEmpty(s.AccountPassword) ? null : SellerCryptor.Encrypt(s.AccountPassword);
                StoreName = s.StoreName; StoreAbout = s.StoreAbout; StoreUrl = s.StoreUrl; StoreBanner = s.StoreBanner;
                StoreValid = s.StoreValid; GiftGivens = s.GiftGivens;
                RetAccept = s.RetAccept; RetIPay = s.RetIPay; RetDays = s.RetDays; RetText = s.RetText;
                PayPayPalAccount = s.PayPayPalAccount; PayOther = s.PayOther; PayDetails = s.PayDetails;
                // Six numbers per area, ShipType first; CopyTo reads them back in this order.
                ShipCharges = s.ShipCharges.Select(c => new[] { (double)c.ShipType, c.Enveloppe, c.Standard, c.Memorabilia, c.Oversize, c.Graded }).ToArray();
                UseAutoAnswers = s.UseAutoAnswers;
                // CopyTo reads the two percentages back as int, so any fraction is dropped.
                AARules = s.AARules.Select(r => new[] { r.PriceFrom, r.PriceTo, r.PcntDecline, (double)r.PcntAccept }).ToArray();
                Address = s.Address;
                LocalCredits = s.LocalCredits;
                KRC_IN_DB = s.KRC_IN_DB; KRC_UNDOCUMENTED = s.KRC_UNDOCUMENTED; KRC_ON_EBAY = s.KRC_ON_EBAY; KRC_ON_KRZ = s.KRC_ON_KRZ;
                KRC_PRODUCTS = s.KRC_PRODUCTS; KRC_VERSION = s.KRC_VERSION;
                // The seller's own dictionary is serialized.
                Products = s.webProducts.products;
            }

            public void CopyTo(Seller s)
            {
                s.AccountEmail = AccountEmail;
                s.AccountPassword = string.IsNullOrEmpty(AccountPassword) ? null : SellerCryptor.Decrypt(AccountPassword);
                s.StoreName = StoreName; s.StoreAbout = StoreAbout; s.StoreUrl = StoreUrl; s.StoreBanner = StoreBanner;
                s.StoreValid = StoreValid; s.GiftGivens = GiftGivens;
                s.RetAccept = RetAccept; s.RetIPay = RetIPay; s.RetDays = RetDays; s.RetText = RetText;
                s.PayPayPalAccount = PayPayPalAccount; s.PayOther = PayOther; s.PayDetails = PayDetails;
                // A file without charges leaves every area as built. A type outside the enum's
                // range is skipped. A row with fewer than six numbers throws, and the constructor
                // logs it.
                foreach (double[] c in ShipCharges ?? new double[0][])
                {
                    if ((int)c[0] < 0 || (int)c[0] >= s.ShipCharges.Length)
                        continue;
                    // Copied onto the existing entry, so the array and its order stay as the
                    // constructor built them.
                    s.ShipCharges[(int)c[0]].CopyFrom(new ShippingCharges
                    {
                        ShipType = (ShippingType)(int)c[0], Enveloppe = c[1], Standard = c[2], Memorabilia = c[3], Oversize = c[4], Graded = c[5]
                    });
                }
                s.UseAutoAnswers = UseAutoAnswers;
                s.AARules = (AARules ?? new double[0][]).Select(r => new AutoAnswerRule(r[0], r[1], (int)r[2], (int)r[3])).ToList();
                s.Address = Address;
                s.LocalCredits = LocalCredits;
                s.KRC_IN_DB = KRC_IN_DB; s.KRC_UNDOCUMENTED = KRC_UNDOCUMENTED; s.KRC_ON_EBAY = KRC_ON_EBAY; s.KRC_ON_KRZ = KRC_ON_KRZ;
                s.KRC_PRODUCTS = KRC_PRODUCTS; s.KRC_VERSION = KRC_VERSION;
                // After loading, products is never null.
                s.webProducts.products = Products ?? new Dictionary<string, WebProduct>();
            }
        }
    }
}
