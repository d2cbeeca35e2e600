namespace Valrovex.CommLib
{
    public static class ValrovexConstants
    {
        /// <summary>
        /// eBay sites by the number the program stores for them (the SDK's site code order); the
        /// sites the SDK does not have come after.
        /// </summary>
        public enum SiteCodeType
        {
            US = 0,
            Canada = 1,
            UK = 2,
            Australia = 3,
            Austria = 4,
            Belgium = 5,
            France = 6,
            Germany = 7,
            Netherlands = 10,
            Spain = 11,
            Switzerland = 12,
            Taiwan = 13,
            HongKong = 15,
            Singapore = 16,
            Ireland = 19,
            Malaysia = 20,
            Philippines = 21,
            Poland = 22,
            Russia = 26,
            Indonesia = 27,
            Israel = 28,
            Mexico = 29,
            Thailand = 30
        }
    }
}
