/*
 * Stores shipping prices for one ShippingType across five package categories and converts them to
 * and from text for editing. CombineCost picks a price from an array of these sets: it uses the
 * entry whose type matches, or else the highest price among all entries. The txt properties show
 * amounts with two decimals, and show a blank when the amount is zero or negative. They parse
 * input with either a comma or a point as the decimal mark, and store unreadable input as zero.
 */
using System;

namespace Valrovex.PelritixLib
{
    public class ShippingCharges
    {
        public ShippingType ShipType;
        public double Enveloppe = 0.0;
        public double Standard = 0.0;
        public double Memorabilia = 0.0;
        public double Oversize = 0.0;
        public double Graded = 0.0;

        public void CopyFrom(ShippingCharges sc)
        {
            ShipType = sc.ShipType;
            Enveloppe = sc.Enveloppe;
            Standard = sc.Standard;
            Memorabilia = sc.Memorabilia;
            Oversize = sc.Oversize;
            Graded = sc.Graded;
        }

        /// <summary>
        /// Returns as soon as an entry's ShipType equals st, giving that entry's price; entries
        /// seen before it only feed res, which is then discarded. Without a match the result is the
        /// maximum over all entries, or 0 for an empty array. Example: Standard prices 2.00
        /// (SameCountry) and 5.00 (UsaCanada), with st Internationnal and code 0, give 5.00.
        /// </summary>
        public static double CombineCost(ShippingCharges[] scs, ShippingType st, int CardShippingCode)
        {
            double res = 0;
            foreach (ShippingCharges sc in scs)
            {
                if (sc.ShipType == st)
                {
                    // Code 0 selects Standard, 1 selects Memorabilia, 2 selects Graded and any
                    // other value selects Oversize; Enveloppe is never chosen here.
                    switch (CardShippingCode)
                    {
                        case 0: return sc.Standard;
                        case 2: return sc.Graded;
                        case 1: return sc.Memorabilia;
                        default: return sc.Oversize;
                    }
                }

                switch (CardShippingCode)
                {
                    case 0: res = Math.Max(res, sc.Standard); break;
                    case 2: res = Math.Max(res, sc.Graded); break;
                    case 1: res = Math.Max(res, sc.Memorabilia); break;
                    default: res = Math.Max(res, sc.Oversize); break;
                }
            }

            return res;
        }

        // --- Propriétés d'affichage ---
        public string txtShipType
        {
            // The text is the enum name looked up in the application dictionary, or the bare name
            // when no translation is loaded.
            get
            {
                // Retourne la traduction de l'enum
                return LanguageManager.Instance.GetAppText(ShipType.ToString());
            }
            set
            {
                // Logique inverse pour récupérer l'enum depuis le texte traduit
                LanguageManager res = LanguageManager.Instance;

                // Each enum name is translated and compared with the input; text matching none of
                // the three leaves ShipType as it was.
                if (value == res.GetAppText(ShippingType.SameCountry.ToString()))
                    ShipType = ShippingType.SameCountry;
                else if (value == res.GetAppText(ShippingType.UsaCanada.ToString()))
                    ShipType = ShippingType.UsaCanada;
                else if (value == res.GetAppText(ShippingType.Internationnal.ToString()))
                    ShipType = ShippingType.Internationnal;
            }
        }

        public string txtEnveloppe
        {
            // F2 uses the current culture, so the text may carry a comma, which the setter turns
            // back into a point.
            get { return (Enveloppe > 0.0) ? Enveloppe.ToString("F2") : ""; }
            set
            {
                double val;
                // Remplace la virgule par le point (culture invariante)
                value = value.Replace(',', '.');
                // Every comma becomes a point, so "1,234.50" becomes "1.234.50" and fails to
                // parse. It is stored as 0.0, which the getter then shows as blank.
                if (double.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out val))
                    Enveloppe = val;
                else
                    Enveloppe = 0.0;
            }
        }

        public string txtStandard
        {
            get { return (Standard > 0.0) ? Standard.ToString("F2") : ""; }
            set
            {
                double val;
                value = value.Replace(',', '.');
                if (double.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out val))
                    Standard = val;
                else
                    Standard = 0.0;
            }
        }

        public string txtMemorabilia
        {
            get { return (Memorabilia > 0.0) ? Memorabilia.ToString("F2") : ""; }
            set
            {
                double val;
                value = value.Replace(',', '.');
                if (double.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out val))
                    Memorabilia = val;
                else
                    Memorabilia = 0.0;
            }
        }

        public string txtOversize
        {
            get { return (Oversize > 0.0) ? Oversize.ToString("F2") : ""; }
            set
            {
                double val;
                value = value.Replace(',', '.');
                if (double.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out val))
                    Oversize = val;
                else
                    Oversize = 0.0;
            }
        }

        public string txtGraded
        {
            get { return (Graded > 0.0) ? Graded.ToString("F2") : ""; }
            set
            {
                double val;
                value = value.Replace(',', '.');
                if (double.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out val))
                    Graded = val;
                else
                    Graded = 0.0;
            }
        }
    }
}
