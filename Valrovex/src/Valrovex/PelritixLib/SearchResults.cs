using System;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// One card found by the web server's card search (JSON).
    /// </summary>
    public class SearchResults
    {
        public Guid id;
    }

    /// <summary>
    /// The bids on a card (JSON of the web server).
    /// </summary>
    public class GetBidsResponse
    {
        public int BidCount;
        public decimal CurrentBidAmount;
        public DateTime EndTime;
    }
}
