/*
 * Data carriers for eBay best offers: eBayOffer holds one buyer's offer with its amount, currency
 * code, quantity and answer, and eBayItemOffers collects the offers for one eBay item along with
 * its card id, starting from an empty list.
 */
using System;
using System.Collections.Generic;
using Valrovex.PelritixLib;

namespace Valrovex.CommLib
{
    public class eBayOffer
    {
        public string BestOfferID;
        public string UserID;
        public int feedbackScore;
        public double amount;
        public string Message;
        public string eBayId;
        public int CurrencyCode;
        public int Quantity;
        public eBayOfferAnswer Answer;
    }

    public class eBayItemOffers
    {
        public string eBayId;
        public Guid cardId;
        public List<eBayOffer> offers;
        public eBayItemOffers(string eBayItemId, Guid cardGuid)
        {
            eBayId = eBayItemId;
            cardId = cardGuid;
            offers = new List<eBayOffer>(1);
        }
    }
}
