using System;

namespace Valrovex.CommLib
{
    public class KeBayConsts
    {
        /// <summary>
        /// Environment variables that set eBay's server addresses (one place each): the SDK calls,
        /// the Trading XML API and the Sell Feed API's tasks. By default eBay's own.
        /// </summary>
        public const string SettingSoapApiUrl = "VALROVEX_EBAY_SOAP_URL";
        public const string SettingTradingApiUrl = "VALROVEX_EBAY_TRADING_URL";
        public const string SettingSellFeedTaskUrl = "VALROVEX_EBAY_FEED_TASK_URL";

    	public static string SoapApiServerUrl = Environment.GetEnvironmentVariable(SettingSoapApiUrl) ?? "https://api.ebay.com/wsapi";
        public static string TradingApiUrl = Environment.GetEnvironmentVariable(SettingTradingApiUrl) ?? "https://api.ebay.com/ws/api.dll";
        public static string SellFeedTaskUrl = Environment.GetEnvironmentVariable(SettingSellFeedTaskUrl) ?? "https://api.ebay.com/sell/feed/v1/task";
        /// <summary>Environment variable that sets the FTP folder the failed LMS result files are uploaded to (ends with /).</summary>
        public const string SettingFtpUploadUrl = "VALROVEX_EBAY_FTP_URL";
        public static string FtpUploadUrl = Environment.GetEnvironmentVariable(SettingFtpUploadUrl) ?? "ftp://ftp.uploads.example/";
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
