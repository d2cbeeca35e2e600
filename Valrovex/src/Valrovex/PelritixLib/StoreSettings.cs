using System;
using System.Collections.Generic;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// The store's shipping prices per area, sent to the web server (JSON).
    /// </summary>
    public class ShippingRules
    {
        public Area National;
        public Area Neighbor;
        public Area International;

        public class Area
        {
            public decimal BasePrice;
            public decimal Standard;
            public decimal Memorabilia;
            public decimal Graded;
            public decimal Oversized;
        }
    }

    /// <summary>
    /// The store's payment settings and return policy, sent to the web server (JSON).
    /// </summary>
    public class PaymentSettings
    {
        public string PayPalEmail;
        public bool AcceptOtherMethods;
        public string OtherAcceptedMethods;
        public string ReturnPolicy;
    }

    /// <summary>
    /// The store's automatic answers to offers, sent to the web server (JSON).
    /// </summary>
    public class OfferRules
    {
        public bool Enabled;
        public List<OfferRule> Rules = new List<OfferRule>();
    }

    public class OfferRule
    {
        public decimal PriceFrom;
        public decimal PriceTo;
        public decimal AutoDeclinePercent;
        public decimal AutoAcceptPercent;
    }
}
