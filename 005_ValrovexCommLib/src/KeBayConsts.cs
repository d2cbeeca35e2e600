namespace Valrovex.CommLib
{
    public class KeBayConsts
    {
    	public static string SoapApiServerUrl = "https://api.ebay.com/wsapi";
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
