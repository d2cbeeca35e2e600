/*
 * Stores the settings for completing a sale and round-trips them through a tab-separated string of
 * alternating keys and values. TabSerialize writes the keys MAS, R, C, SC and TN, each followed by
 * its value.
 */
namespace Valrovex.DB
{
    using Valrovex.PelritixLib;
    using System;

    public class eBaySaleComplete
    {
        public bool MarkAsShipped;
        public int rating;
        public string comment;
        public string ShippingCarrier;
        public string TrackingNumber;
        public eBaySaleComplete() { }
        public eBaySaleComplete(string TabSerialized)
        {
            string[] sa = TabSerialized.Split('\t');
            // The loop reads pairs and stops before a trailing key that has no value. For example,
            // "R\t5\tTN\tX" sets rating to 5 and TrackingNumber to "X".
            for (int i1 = 0; i1 < sa.Length-1; i1 += 2)
            {
                string v1 = sa[i1];
                string v2 = sa[i1 + 1];
                // Unknown keys are skipped without error.
                switch (v1)
                {
                    case "MAS":
                        // Any nonzero parsed value sets the flag to true.
                        MarkAsShipped = Util.Parse(v2) != 0;
                        break;
                    case "R":
                        rating = Util.Parse(v2);
                        break;
                    case "C":
                        comment = v2;
                        break;
                    case "SC":
                        ShippingCarrier = v2;
                        break;
                    case "TN":
                        TrackingNumber = v2;
                        break;
                }
            }
        }
        public string TabSerialize()
        {
            // A null string field is written as empty, so after reading back it becomes "" rather
            // than null.
            return
                "MAS\t" + (MarkAsShipped ? "1" : "0") + "\t" +
                "R\t" + rating.ToString() + "\t" +
                "C\t" + comment + "\t" +
                "SC\t" + ShippingCarrier + "\t" +
                "TN\t" + TrackingNumber;
        }
    }
}
