namespace Valrovex.PelritixLib
{
    /// <summary>
    /// One line of the seller's activity log (cards scanned, documented, shipped, paid on eBay),
    /// kept in the comm database until it is posted to the web server.
    /// </summary>
    public class ActivityModel
    {
        public int dbId { get; set; }
        public string LogKey { get; set; }
        public string LogValue { get; set; }
        public string Details { get; set; }
    }

    public static class ActivityLogKeys
    {
        public const string SCANCARDS = "SCANCARDS";
        public const string DOCCARDS = "DOCCARDS";
        public const string SHIPCARDS = "SHIPCARDS";
        public const string EBPAIDCARDS = "EBPAIDCARDS";

        /// <summary>
        /// True for the keys whose value is a number of cards, added up while waiting to be posted.
        /// </summary>
        public static bool LogKeyHaveCount(string logKey)
        {
            return logKey == SCANCARDS || logKey == DOCCARDS || logKey == SHIPCARDS || logKey == EBPAIDCARDS;
        }
    }
}
