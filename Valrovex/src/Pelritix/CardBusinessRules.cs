/*
 * Decides whether a card may move from its current sale status (ActualSaleStatus) to a requested
 * one (SaleStatus), and lists which statuses a user may pick next. ChangeCardStatus returns a
 * pass/fail result plus a localized message that can be a warning even when the change passes, and
 * it can roll the requested status back. NextPossibleUserStatuses fills a caller-supplied list
 * from the current status, the card's documentation state and whether the KE feature on the main
 * object is active.
 */
using System.Collections.Generic;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Stateless apart from the main object, which is read only for its KE.Active flag when
    /// offering eBay statuses.
    /// </summary>
    public class CardBusinessRules
    {
        private MCMain _mcMain;

        public CardBusinessRules(MCMain mcMain)
        {
            _mcMain = mcMain;
        }

        /// <summary>
        /// c.SaleStatus is the requested status and c.ActualSaleStatus the current one. A true
        /// result can still carry a warning in message. A false result with revert true rewrites
        /// c.SaleStatus.
        /// </summary>
        public bool ChangeCardStatus(Card c, out string message, bool revert)
        {
            bool rc = true;
            LanguageManager lm = LanguageManager.Instance;

            message = "";

            // If BoxWeb has an opened auction, forbid any modifications.
            if (c.ActualSaleStatus == "AUC") message = lm.GetAppText("BRAucModif");

            // If auction lauched, can't change back to 'SHP' or 'NOT'
            if (c.ActualSaleStatus == "ASK" && c.SaleStatus != "ASK") message = lm.GetAppText("BRAskModif");

            // A sold card blocks every change, and rc false here also skips the whole switch
            // below.
            if (c.ActualSaleStatus == "SLD")
            {
                message = lm.GetAppText("BRSold");
                rc = false;
            }
            // Only a warning: leaving an eBay status keeps rc true.
            if ((c.SaleStatus != "EBF" && c.ActualSaleStatus == "EBF") || (c.SaleStatus != "EBA" && c.ActualSaleStatus == "EBA"))
                message = lm.GetAppText("BREbayModif");

            // Skip the status checks if the card is already sold
            if (rc)
            {
                // The branch follows the requested status, and each failing check sets rc false
                // with its own message.
                switch (c.SaleStatus)
                {
                    case "NOT":
                    case "SHP":
                        break;

                    case "SLD":
                        rc = false;
                        message = lm.GetAppText("BRSoldWebOnly");
                        break;

                    // Re-selecting ASK on a card already in ASK only warns. Otherwise ASK is
                    // accepted only while basic documentation is incomplete and year and product
                    // are defined.
                    case "ASK":
                        if (c.ActualSaleStatus == "ASK")
                        {
                            message = lm.GetAppText("BRAskEdit");
                            break;
                        }

                        if (c.BasicDocumentation() == true)
                        {
                            rc = false;
                            message = lm.GetAppText("BRUndoc");
                            break;
                        }

                        if (!c.YearProductAreDefined())
                        {
                            rc = false;
                            message = lm.GetAppText("CrdNoDoc");
                            break;
                        }
                        break;

                    // The buy-now price failure is appended with +=, so it can follow the
                    // BRSameCard warning set just above it.
                    case "BUY":
                    case "EBF":
                        if (c.ActualSaleStatus == "SHP") message = lm.GetAppText("BRSameCard");

                        // Basic minimum documentation must exist for sales
                        if (c.BasicDocumentation() == false)
                        {
                            rc = false;
                            message = lm.GetAppText("BRMinDoc");
                            break;
                        }

                        if (c.SaleStatus == "EBF" && c.ActualSaleStatus == "EBA")
                        {
                            rc = false;
                            message = lm.GetAppText("NoEBa2F");
                            break;
                        }
                        // Buy now price must be defined to sell the card
                        if (c.PriceBuyNow < 0.01)
                        {
                            rc = false;
                            message += lm.GetAppText("BRBuyPrice");
                            break;
                        }
                        break;

                    case "AUC":
                        rc = false;
                        message = lm.GetAppText("NoAucYet");
                        break;

                    // Unlike BUY/EBF, the first two checks do not break. Missing documentation, an
                    // EBF-to-EBA switch and a missing auction price can all fail together, with
                    // the later messages appended to the first.
                    case "EBA":
                        if (c.ActualSaleStatus == "SHP") message = lm.GetAppText("BRSameCard");

                        // Basic minimum documentation must exist for sales
                        if (c.BasicDocumentation() == false)
                        {
                            rc = false;
                            message = lm.GetAppText("BRMinDoc");
                        }

                        if (c.SaleStatus == "EBA" && c.ActualSaleStatus == "EBF")
                        {
                            rc = false;
                            message += lm.GetAppText("NoEBa2F");
                        }
                        // Auction price must be defined to sell the card
                        if (c.PriceAuction < 0.01)
                        {
                            rc = false;
                            message += lm.GetAppText("BRAucPrice");
                            break;
                        }
                        break;

                    case "DOC":
                        // "DOC" must be set manouly....
                        if (c.BasicDocumentation() == true)
                        {
                            rc = false;
                            message = lm.GetAppText("BRDoc");
                            break;
                        }
                        break;

                    case "RDY":
                        // Need min documentation
                        if (c.BasicDocumentation() == false)
                        {
                            rc = false;
                            message = lm.GetAppText("BRMinDoc");
                            break;
                        }
                        break;

                    // Deletion is always allowed but comes with a warning text.
                    case "DEL":
                        message = lm.GetAppText("BRDestroy");
                        break;

                    // The unknown status code is inserted into the localized format string.
                    default:
                        rc = false;
                        message = string.Format(lm.GetAppText("BRUnknow"), c.SaleStatus);
                        break;
                }
            }

            // DOC and RDY are recomputed from the documentation state instead of copied back. For
            // example, a card stored as DOC whose basic documentation is now complete reverts to
            // RDY.
            if (!rc & revert) // Can't changer to this status, revert status to actual one
            {
                if (c.ActualSaleStatus == "DOC" || c.ActualSaleStatus == "RDY")
                    c.SaleStatus = c.BasicDocumentation() == false ? "DOC" : "RDY";
                else
                    c.SaleStatus = c.ActualSaleStatus;
            }
            // The year is checked only when no other message was set, and it only adds a warning
            // without changing rc. For example, a year above NextYear yields BadYear while the
            // result stays true.
            if (message == "" && c.year != 0)
            {
                // No year, no problem !
                if (c.year < ValrovexMain.MinYear || c.year > ValrovexMain.NextYear)
                    message = lm.GetAppText("BadYear");
            }

            return rc;
        }

        /// <summary>
        /// Appends to choices rather than replacing them, through AddIfNotIn.
        /// </summary>
        public void NextPossibleUserStatuses(Card c, List<string> choices)
        {
            string reference;

            // DOC or ASK with basic documentation counts as RDY, and RDY without it counts as DOC.
            // For example, a DOC card that is now documented is offered BUY, SHP and NOT.
            reference = c.ActualSaleStatus;
            if ((c.ActualSaleStatus == "DOC" || c.ActualSaleStatus == "ASK") && c.BasicDocumentation())
                reference="RDY";
            if (c.ActualSaleStatus == "RDY" && !c.BasicDocumentation())
                reference = "DOC";

            // Statuses without a case here, such as SLD or DEL, add nothing at this step.
            switch (reference)
            {
                case "DOC":
                    if (c.YearProductAreDefined())
                        choices.AddIfNotIn("ASK", "SHP", "NOT");
                    else
                        choices.AddIfNotIn("SHP", "NOT");
                    break;

                case "ASK": // Only with documentation entered
                    choices.AddIfNotIn("SHP", "DOC", "NOT");
                    break;

                case "RDY": // Only with good documentation entered (minimum)
                    choices.AddIfNotIn("BUY", "SHP", "NOT");
                    break;

                case "BUY":
                    choices.AddIfNotIn("RDY", "SHP", "NOT");
                    if (_mcMain.KE.Active)
                        choices.AddIfNotIn("EBF", "EBA");
                    break;

                case "EBF":
                    choices.AddIfNotIn("RDY", "SHP", "NOT", "BUY");
                    if (_mcMain.KE.Active)
                        choices.AddIfNotIn("EBF");
                    break;

                case "AUC":
                    choices.AddIfNotIn("RDY", "BUY", "SHP", "NOT");
                    break;

                case "EBA":
                    choices.AddIfNotIn("RDY", "SHP", "NOT", "BUY");
                    if (_mcMain.KE.Active)
                        choices.AddIfNotIn("EBA");
                    break;

                case "SHP":
                    choices.AddIfNotIn("RDY", "NOT", "BUY");
                    break;

                case "NOT":
                    choices.AddIfNotIn("RDY", "BUY", "SHP");
                    break;
            }

            // Offers the recomputed reference status itself, unless it is already the requested
            // status.
            if (reference != c.SaleStatus)
                choices.AddIfNotIn(reference);

            // With KE active, any list containing BUY also gets both eBay statuses, except the one
            // opposite the current eBay status. A card currently in EBF gets EBF but not EBA.
            if (_mcMain.KE.Active)
                if (choices.Contains("BUY"))
                {
                    if (c.ActualSaleStatus != "EBF")
                        choices.AddIfNotIn("EBA");
                    if (c.ActualSaleStatus != "EBA")
                        choices.AddIfNotIn("EBF");
                }

            return;
        }
    }
}
