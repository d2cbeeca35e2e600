using System;

namespace PelritixLib
{
    /// <summary>
    /// What the identification service estimated for one card (confidence and price range), as
    /// kept in the AI database.
    /// </summary>
    public class AIData
    {
        public Guid Id { get; set; }
        public Guid CardGuid { get; set; }
        public string Status { get; set; }
        public int ConfidenceLevel { get; set; }
        public double? PriceLow { get; set; }
        public double? PriceMed { get; set; }
        public double? PriceHigh { get; set; }
        public string Extra { get; set; }
        public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// The estimate as the web server sends it in a card's Other field.
    /// </summary>
    public class AIDataPrice
    {
        public int confidence { get; set; }
        public double? value_low { get; set; }
        public double? value_med { get; set; }
        public double? value_high { get; set; }
    }
}
