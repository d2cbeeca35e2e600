using System;
using System.Collections.Generic;
using System.Linq;
using PelritixLib.HttpClientService.Helpers;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// A product the seller bought on the web server (JSON): a plan, a pack, the Pro edition...
    /// It gives its rights until its expiration.
    /// </summary>
    public class WebProduct
    {
        public string productId { get; set; }
        public DateTimeOffset expiration { get; set; }
        public DateTimeOffset? purchaseDate { get; set; }
        public bool recurring { get; set; }
        /// <summary>Months a recurring product runs from its purchase day.</summary>
        public int duration { get; set; }
        public string PaypalId { get; set; }
        public float? Price { get; set; }
    }

    /// <summary>
    /// The seller's purchased products, by product id, as last read from the web server and kept
    /// with the store infos. Only products not yet expired give rights.
    /// </summary>
    public class WebProducts
    {
        private const string EBAY_PLAN = "EBAY";

        public Dictionary<string, WebProduct> products { get; set; } = new Dictionary<string, WebProduct>();

        /// <summary>
        /// Set when the seller has just got an eBay plan: the comm service must restart to list.
        /// </summary>
        public bool MUST_RESTART_KRONOSERV;

        private IEnumerable<WebProduct> Valid()
        {
            return products.Values.Where(p => p.expiration >= DateTimeOffset.UtcNow);
        }

        public bool HaveProduct(string productId)
        {
            return Valid().Any(p => string.Equals(p.productId, productId, StringComparison.OrdinalIgnoreCase));
        }

        public bool HaveProProduct()
        {
            return PelritixLibHelper.IsProProduct(Valid().Select(p => p.productId).ToList());
        }

        /// <summary>
        /// Cards the seller may list on eBay each month: the largest of the valid eBay plans
        /// (EBAY50 gives 50); 0 without one.
        /// </summary>
        public int AllowedEbayCards()
        {
            int allowed = 0;
            foreach (WebProduct p in Valid())
            {
                int n;
                if (p.productId != null && p.productId.StartsWith(EBAY_PLAN, StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(p.productId.Substring(EBAY_PLAN.Length), out n))
                    allowed = Math.Max(allowed, n);
            }
            return allowed;
        }

        /// <summary>
        /// The seller's eBay plan in words; "" without one.
        /// </summary>
        public string GetEbayPlanDesc()
        {
            int allowed = AllowedEbayCards();
            if (allowed == 0)
                return "";
            return "eBay connector " + allowed + " cards per month";
        }

        /// <summary>
        /// Adds the products not known yet and updates those whose expiration changed; true when
        /// anything changed. Getting a first eBay plan sets MUST_RESTART_KRONOSERV.
        /// </summary>
        public bool AddAndUpdate(List<WebProduct> wps)
        {
            bool changed = false;
            int allowedBefore = AllowedEbayCards();
            foreach (WebProduct w in wps ?? new List<WebProduct>())
            {
                WebProduct known;
                if (!products.TryGetValue(w.productId, out known) || known.expiration != w.expiration)
                {
                    products[w.productId] = w;
                    changed = true;
                }
            }
            if (allowedBefore == 0 && AllowedEbayCards() > 0)
                MUST_RESTART_KRONOSERV = true;
            return changed;
        }
    }
}
