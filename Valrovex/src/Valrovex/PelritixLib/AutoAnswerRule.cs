/*
 * Holds one price band with a decline and an accept percentage, exposes them as editable strings,
 * converts them to an OfferRule, and builds a localized remark that either names an out-of-range
 * value or describes the rule. The string setters write straight into the internal fields, so
 * Remark and Copy2OfferRule see the latest edits.
 */
using System;
using System.Globalization;

namespace Valrovex.PelritixLib
{
    public class AutoAnswerRule
    {
        internal double PriceFrom, PriceTo;
        internal int PcntDecline, PcntAccept;

        public AutoAnswerRule()
        {
        }
        public AutoAnswerRule(double From, double To, int Decline, int Accept)
        {
            PriceFrom = From;
            PriceTo = To;
            PcntDecline = Decline;
            PcntAccept = Accept;
        }

        public AutoAnswerRule Copy()
        {
            return new AutoAnswerRule(this.PriceFrom, this.PriceTo, this.PcntDecline, this.PcntAccept);
        }
        public OfferRule Copy2OfferRule()
        {
            return new OfferRule() { PriceFrom = (decimal)this.PriceFrom, PriceTo = (decimal)this.PriceTo, AutoDeclinePercent = (decimal)this.PcntDecline, AutoAcceptPercent = (decimal)this.PcntAccept };
        }

        public bool Validate()
        {
            return true;
        }


        public string txtPcntDecline { get { return PcntDecline.ToString(); } set { PcntDecline = Util.Parse(value); } }
        public string txtPcntAccept { get { return PcntAccept.ToString(); } set { PcntAccept = Util.Parse(value); } }
        public string txtPriceFrom
        {
            get
            {
                // Zero or negative prices show as an empty box; a positive one is shown with two
                // decimals, e.g. 12.5 becomes "12.50".
                if (PriceFrom > 0)
                    return PriceFrom.ToString("F2");
                else
                    return "";
            }
            set {
                // Commas are turned into dots before an invariant-culture parse, so "12,5" reads
                // as 12.5; text that still fails, such as "1,234.5" which becomes "1.234.5", sets
                // the price to 0.
                if (double.TryParse(value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out double l))
                    PriceFrom = l;
                else
                    PriceFrom = 0;
            }
        }

        public string txtPriceTo
        {
            get
            {
                if (PriceTo > 0)
                    return PriceTo.ToString("F2");
                else
                    return "";
            }
            set {
                if (double.TryParse(value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out double l))
                    PriceTo = l;
                else
                    PriceTo = 0;
            }
        }


        public string Remark
        {
            get
            {
                LanguageManager lm = LanguageManager.Instance;
                // Checks run in order and the first failure wins: decline must lie in 0..99,
                // accept in 1..100, and accept must not be below decline.
                if (PcntDecline  < 0 || PcntDecline > 99 )
                    return lm.GetAppText("AAErrDec");
                if (PcntAccept < 1 || PcntAccept > 100)
                    return lm.GetAppText("AAErrAcc");
                if (PcntAccept < PcntDecline)
                    return lm.GetAppText("AAErrAGD");
                string remark;
                // Decline 99 with accept 100 has its own text; a gap of one, e.g. 40 and 41, uses
                // the no-emails text with 40; wider gaps use the standard text with both values.
                if (PcntDecline == 99 && PcntAccept == 100)
                    remark = lm.GetAppText("AA100");
                else if (PcntAccept == PcntDecline + 1)
                    remark = string.Format(lm.GetAppText("AANoEmails"), PcntDecline);
                else
                    remark = string.Format(lm.GetAppText("AAStandard"), PcntDecline, PcntAccept);
                // Accept values of 50 or below get a warning put in front of whichever description
                // was chosen.
                if (PcntAccept <= 50)
                    remark = string.Format(lm.GetAppText("AALowAccept"), PcntAccept) + " " + remark;
                return remark;
            }
        }
    }
}
