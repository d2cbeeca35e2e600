using System;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// A buyer's offer on a card (JSON of the web server). offerId is Guid.Empty for an offer
    /// that has no id on the server yet.
    /// </summary>
    public class WebOffer
    {
        public Guid offerId;
        public Guid cardId;
        public Guid buyerAccountId;
        public decimal amount;
    }

    public class WebOffers
    {
        public WebOffer[] offers;
    }
}
