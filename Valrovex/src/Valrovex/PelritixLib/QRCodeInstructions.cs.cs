/*
 * Parses scanned QR text into flags for one quality grade and for which card attributes are
 * shared, then renders those flags as translated text. The text only counts when it starts with
 * K=. Otherwise every flag, IsValid included, stays false and ToString gives an empty string.
 */
using System;

namespace Valrovex.PelritixLib
{
    public class QRCodeInstructions
    {
        public bool QualityA = false;
        public bool QualityB = false;
        public bool QualityC = false;
        public bool QualityD = false;
        public bool SameYear = false;
        public bool SameProduct = false;
        public bool SameSet = false;
        public bool SameDescription = false;
        public bool IsValid = false;

        public QRCodeInstructions(string QRCodeData)
        {
            if (!string.IsNullOrEmpty(QRCodeData) && QRCodeData.StartsWith("K=", StringComparison.Ordinal))
            {
                IsValid = true;
                // Only the first marker found in the order Qa, Qb, Qc, Qd sets a grade, so
                // "K=QcQa" yields QualityA alone; a marker may sit anywhere in the string.
                if (QRCodeData.IndexOf("Qa") > -1)
                    QualityA = true;
                else if (QRCodeData.IndexOf("Qb") > -1)
                    QualityB = true;
                else if (QRCodeData.IndexOf("Qc") > -1)
                    QualityC = true;
                else if (QRCodeData.IndexOf("Qd") > -1)
                    QualityD = true;

                // Unlike the grades, these four markers are checked independently and can all be
                // set together.
                if (QRCodeData.IndexOf("Yr") > -1)
                    SameYear = true;
                if (QRCodeData.IndexOf("Pr") > -1)
                    SameProduct = true;
                if (QRCodeData.IndexOf("Se") > -1)
                    SameSet = true;
                if (QRCodeData.IndexOf("De") > -1)
                    SameDescription = true;
            }
        }

        public bool CommonYrProductSet()
        {
            return (SameYear && SameProduct && SameSet);
        }

        public override string ToString()
        {
            string displayText = "";

            if (IsValid)
            {
                LanguageManager lang = LanguageManager.Instance;

                // Détermination de la qualité
                if (QualityA) displayText = lang.GetCommonText("QualityA");
                else if (QualityB) displayText = lang.GetCommonText("QualityB");
                else if (QualityC) displayText = lang.GetCommonText("QualityC");
                else if (QualityD) displayText = lang.GetCommonText("QualityD");

                // Ajout des détails communs
                if (SameYear || SameProduct || SameSet || SameDescription)
                {
                    // The space before the Common label is added only when a grade text precedes
                    // it, and each label is followed by a space, so the result ends with one.
                    // Example: QualityB with SameYear gives the QualityB text, then Common, then
                    // Year, each followed by a space.
                    displayText += (displayText.Length > 0 ? " " : "") + lang.GetCommonText("Common") + " ";

                    if (SameYear) displayText += lang.GetCommonText("Year") + " ";
                    if (SameProduct) displayText += lang.GetCommonText("Product") + " ";
                    if (SameSet) displayText += lang.GetCommonText("Set") + " ";
                    if (SameDescription) displayText += lang.GetCommonText("PlayDesc") + " ";
                }
            }

            return displayText;
        }
    }
}
