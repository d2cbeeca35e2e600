/*
 * Data holder with a card reference, a status, a confidence level and three price levels.
 * AICartDataApiClient sends and receives it as case-sensitive JSON.
 */
using System;

namespace GarteLix.Models {
    public class AICartDataMD {
        public string Id { get; set; } //varchar
        public DateTime Timestamp { get; set; } //datetime
        public string CardGuid { get; set; } //varchar
        public string Status { get; set; } //varchar
        public int ConfidenceLevel { get; set; } //int
        public double PriceLow { get; set; } // decimal
        public double PriceMed { get; set; } //decimal
        public double PriceHigh { get; set; } //decimal
        public string Extra { get; set; } //varchar

    }
}
