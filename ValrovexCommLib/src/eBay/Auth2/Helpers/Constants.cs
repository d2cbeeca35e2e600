namespace Valrovex.CommLib.eBay.Auth2.Helpers
{
    /// <summary>
    /// Feed types of the Sell Feed tasks that carry the LMS listing requests.
    /// </summary>
    public static class Constants
    {
        public const string AddFixedPriceItemFeedType = "LMS_ADD_FIXED_PRICE_ITEM";
        public const string AddItemFeedType = "LMS_ADD_ITEM";
        public const string ReviseFixedPriceItemFeedType = "LMS_REVISE_FIXED_PRICE_ITEM";
        public const string ReviseItemFeedType = "LMS_REVISE_ITEM";
        public const string RelistFixedPriceItemeedType = "LMS_RELIST_FIXED_PRICE_ITEM";
        public const string RelistItemFeedType = "LMS_RELIST_ITEM";
        public const string EndFixedPriceItemFeedType = "LMS_END_FIXED_PRICE_ITEM";
        public const string EndItemFeedType = "LMS_END_ITEM";
    }
}
