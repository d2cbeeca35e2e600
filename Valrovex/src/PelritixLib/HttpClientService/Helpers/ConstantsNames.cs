/*
 * Endpoint address constants: one root address plus relative paths. None of the paths starts with
 * a slash and each ends with one, so resolving a path against the root places it directly after
 * the host.
 */
namespace PelritixLib.HttpClientService.Helpers
{
    public static class ConstantsNames
    {
        public const string BaseUrl = "http://dashboard.valrovex.com";

        public const string ProProduct = "api/pro/";

        public const string OpenEvvavia = "api/evvavia/open/";

        public const string FlatbedCardScanned = "api/scan/flatbed/";

        public const string AutoFeederCardScanned = "api/scan/auto-feeder/";

        public const string ValrovexSoldCard = "api/card/sold/valrovex/";

        public const string EbaySoldCard = "api/card/sold/ebay/";
        public const string EbayListedSoldCards = "api/card/listed/ebay/";

        public const string AIIdentifiedListedSoldCards = "api/ai/identified/";

        public const string evvaviaUninstallSurvey = "api/evvavia/uninstall-survey/";
       
    }
}
