using System.Configuration;

namespace Valrovex.CommLib
{
    public class KeBayConsts
    {
        // eBay's server addresses are settings of the program's config, by default eBay's own.
        /// <summary>Address the SDK calls go to: setting "EbaySoapApiUrl".</summary>
    	public static string SoapApiServerUrl = ConfigurationManager.AppSettings["EbaySoapApiUrl"] ?? "https://api.ebay.com/wsapi";
        /// <summary>The Trading XML API: setting "EbayTradingApiUrl".</summary>
        public static string TradingApiUrl = ConfigurationManager.AppSettings["EbayTradingApiUrl"] ?? "https://api.ebay.com/ws/api.dll";
        /// <summary>The Sell Feed API's tasks: setting "EbaySellFeedTaskUrl".</summary>
        public static string SellFeedTaskUrl = ConfigurationManager.AppSettings["EbaySellFeedTaskUrl"] ?? "https://api.ebay.com/sell/feed/v1/task";
        public static string urlSignin="https://signin.ebay.com/ws/eBayISAPI.dll?";

        public static void Sandbox() { }

        /// <summary>
        /// Only urlDiscount reads this flag; the store URLs always use the live domains.
        /// </summary>
        public static bool isSandbox = false;

        public static string urlDiscount()
        {
            return "https://www." + (isSandbox ? "sandbox." : "") + "ebay.com/ship/prf";
        }
        public static string urlStore(int sct)
        {
            // Uses the static site lookup, so for sites other than US and Canada an
            // eBayInternational must have been built first.
            return "https://stores." + eBayInternational.siteDom(sct) + "/";
        }
        public static string urlStoreCategs(int sct)
        {
            return "https://cgi6." + eBayInternational.siteDom(sct) + "/ws/eBayISAPI.dll?StoreCategoryMgmt&ssPageName=STRK";
        }
    }
}
