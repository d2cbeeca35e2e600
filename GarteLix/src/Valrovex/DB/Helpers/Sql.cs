namespace Valrovex.DB.Helpers
{
    /// <summary>
    /// Texts written with the activities the comm service records.
    /// </summary>
    public static class Sql
    {
        /// <summary>Details of the EBPAIDCARDS activity that the eBay orders import adds.</summary>
        public const string ActivityDetailsImportOrders = "eBay orders import";
    }
}
