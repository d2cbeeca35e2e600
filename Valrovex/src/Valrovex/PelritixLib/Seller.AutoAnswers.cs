namespace Valrovex.PelritixLib
{
    public partial class Seller
    {
        /// <summary>
        /// The lowest offer accepted at once for a card: its price times the accept percentage of
        /// the rule whose price range holds it; 0 when no rule does.
        /// </summary>
        public double AutoAcceptPrice(Card card)
        {
            AutoAnswerRule r = RuleFor(card.PriceBuyNow);
            return r == null ? 0 : card.PriceBuyNow * r.PcntAccept / 100.0;
        }

        /// <summary>
        /// The highest offer declined at once for a card (see AutoAcceptPrice).
        /// </summary>
        public double AutoDeclinePrice(Card card)
        {
            AutoAnswerRule r = RuleFor(card.PriceBuyNow);
            return r == null ? 0 : card.PriceBuyNow * r.PcntDecline / 100.0;
        }

        private AutoAnswerRule RuleFor(double price)
        {
            foreach (AutoAnswerRule r in AARules)
                if (price >= r.PriceFrom && (r.PriceTo <= 0 || price <= r.PriceTo))
                    return r;
            return null;
        }
    }
}
