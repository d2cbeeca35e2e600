/*
 * Builds the eBay listing content for a card: condition codes and texts, converted prices,
 * item-specifics lists and the HTML description. Grades and quality letters become condition value
 * codes, and the category decides which letter table applies. Condition text comes from built-in
 * per-language defaults that an ini entry can override. Two parallel builders produce the same
 * ordered set of item specifics, one for the SDK collection type and one for the feed model array.
 * The two description builders fill an HTML template cached per language by chained placeholder
 * replacement, append a footer and strip control characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using eBay.Service.Core.Sdk;
using eBay.Service.Core.Soap;
using Valrovex.CommLib.eBay.Helpers;
using Valrovex.PelritixLib;

namespace Valrovex.CommLib
{
    public partial class BelvonoEbay
    {
        /// <summary>
        /// Matches the grade against exact half-step values from 10 down to 1. A grade of 7.5
        /// returns "275025", and 5 returns "2750210".
        /// </summary>
        private string GetNewGraderMapValueFor27502Condition(double value)
        {
            string result = string.Empty;

            // A switch on a double compares for exact equality, so an in-between grade such as
            // 9.25, or a value above 10 or below 1, falls through to the default.
            switch (value)
            {
                case 10:
                    result = "275020";
                    break;
                case 9.5:
                    result = "275021";
                    break;
                case 9:
                    result = "275022";
                    break;
                case 8.5:
                    result = "275023";
                    break;
                case 8:
                    result = "275024";
                    break;
                case 7.5:
                    result = "275025";
                    break;
                case 7:
                    result = "275026";
                    break;
                case 6.5:
                    result = "275027";
                    break;
                case 6:
                    result = "275028";
                    break;
                case 5.5:
                    result = "275029";
                    break;
                case 5:
                    result = "2750210";
                    break;
                case 4.5:
                    result = "2750211";
                    break;
                case 4:
                    result = "2750212";
                    break;
                case 3.5:
                    result = "2750213";
                    break;
                case 3:
                    result = "2750214";
                    break;
                case 2.5:
                    result = "2750215";
                    break;
                case 2:
                    result = "2750216";
                    break;
                case 1.5:
                    result = "2750217";
                    break;
                case 1:
                    result = "2750218";
                    break;
                // The fallback is the same code as grade 10, so an unmatched grade cannot be told
                // apart from a 10 by the result.
                default:
                    result = "275020";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Exact, case-sensitive membership test against a one-entry list; null or any other code
        /// returns false.
        /// </summary>
        private bool ValideTCGCategories(string value)
        {
            return new List<string>()
            {
                "183454"
            }.Any(x => x == value);
        }

        /// <summary>
        /// Same exact membership test as the TCG check, against two category codes.
        /// </summary>
        private bool ValideCardCategories(string value)
        {
            return new List<string>()
            {
                "183050", "261328"
            }.Any(x => x == value);
        }

        /// <summary>
        /// True when the code is in either list. Together the two lists hold three codes.
        /// </summary>
        private bool ValideCategories(string value)
        {
            return ValideCardCategories(value) || ValideTCGCategories(value);
        }

        /// <summary>
        /// Maps a quality letter for the card-category family. Any other letter, lower case or null
        /// returns the "A" code.
        /// </summary>
        private string GetNewCardUnGraderMapValue(string value)
        {
            string result = string.Empty;

            switch (value)
            {
                case "A":
                    result = "400010";
                    break;
                case "B":
                    result = "400011";
                    break;
                case "C":
                    result = "400012";
                    break;
                case "D":
                    result = "400013";
                    break;
                default:
                    result = "400010";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Same letter mapping as the card table, except that B, C and D return their own codes.
        /// "A" and unknown letters share the card table's fallback.
        /// </summary>
        private string GetNewTCGUnGraderMapValue(string value)
        {
            string result = string.Empty;

            switch (value)
            {
                case "A":
                    result = "400010";
                    break;
                case "B":
                    result = "400015";
                    break;
                case "C":
                    result = "400016";
                    break;
                case "D":
                    result = "400017";
                    break;
                default:
                    result = "400010";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Chooses the letter table by category, testing the TCG list first. For "B", category
        /// "183454" gives "400015", "183050" gives "400011", and any code in neither list gives an
        /// empty string.
        /// </summary>
        private string GetNewUnGraderMapValue(string value, string categoryCode)
        {
            string result = string.Empty;

            if (ValideTCGCategories(categoryCode))
            {
                result = GetNewTCGUnGraderMapValue(value);
            }
            else if (ValideCardCategories(categoryCode))
            {
                result = GetNewCardUnGraderMapValue(value);
            }

            // Stays empty when the category matched neither list, so callers get "" rather than a
            // fallback code.
            return result;
        }

        /// <summary>
        /// Returns the condition sentence for a language code and quality letter. A built-in
        /// default is picked first, and the ini section "Condition" can replace it under the key
        /// Lng + quality, for example "FRB".
        /// </summary>
        public string ConditionDescription(string Lng, string quality)
        {
            string c = "";
            string d = "";
            // Any language code other than FR, DU or ES, null included, takes the English texts. A
            // quality outside A to D leaves the default empty.
            switch (Lng)
            {
                case "FR":
                    if (quality == "A") { d = "Cet item est exempt de défaut majeur. Se référer aux photos."; }
                    if (quality == "B") { d = "Cet item présente des défauts mineurs. Se référer aux photos."; }
                    if (quality == "C") { d = "Cet item présente des défauts importants. Se référer aux photos."; }
                    if (quality == "D") { d = "Cet item présente des défauts très importants. Se référer aux photos."; }
                    break;
                case "DU":
                    if (quality == "A") { d = "Deze card bevat geen beschadiging. Zie de fotos."; }
                    if (quality == "B") { d = "Deze card bevat kleine beschadiging. Zie de fotos."; }
                    if (quality == "C") { d = "Deze card heeft aanzienlijke beeschading. Zie de fotos."; }
                    if (quality == "D") { d = "Dit item vertoont zeer belangrijke gebreken. Zie de fotos."; }
                    break;
                case "ES":
                    if (quality == "A") { d = "Este cromo está exento de defectos. Consulte el estado real en la imagen."; }
                    if (quality == "B") { d = "Este cromo tiene alguno defectos menores. Consulte el estado real en la imagen."; }
                    if (quality == "C") { d = "Este cromo tiene algunos defectos importantes. Consulte el estado real en la imagen."; }
                    if (quality == "D") { d = "Este artículo presenta defectos muy importantes. Consultar las fotos para más detalles."; }
                    break;
                default:
                    if (quality == "A") { d = "This item is exempt from major defects. Please refer to the pictures."; }
                    if (quality == "B") { d = "This item has some minor defects. Please refer to the pictures."; }
                    if (quality == "C") { d = "This item has some important defects. Please refer to the pictures."; }
                    if (quality == "D") { d = "This item has some very important defects. Please refer to the pictures."; }
                    break;
            }
            // The built-in sentence is only the default for the ini read, so an ini entry for that
            // key wins.
            c = _iniEbay.Read("Condition", Lng + quality, d);
            // Covers an unknown quality letter with no ini entry, and an ini value set to empty.
            if (string.IsNullOrEmpty(c)) { c = "Please refer to the pictures."; }
            return c;
        }
        public bool UseAutoAnswers() { return _seller.UseAutoAnswers; }
        public bool UseAARules() { return _seller.AARules != null; }

        // Time to round the number
        private double GetConvertedDevisePrice(double USPrice, double rate)
        {
            // Converts first, then rounds the converted amount to the nearest multiple of a step
            // read from setup in hundredths. The default of 5 gives a step of 0.05.
            USPrice *= rate;
            // The cast to double happens before dividing, so 5 / 100 gives 0.05 rather than
            // integer 0.
            var colMultipler = (double)iniEbay.ReadInt(ResNames.I_SETUP, "USCANRound", 5) / 100;
            // A setting of 0 disables rounding and returns the plain product. With price 10, rate
            // 1.3712 and step 0.05, the product is 13.712, which gives 274.24 steps, rounded to
            // 274, returning 13.70.
            if (colMultipler != 0)
            {
                // Math.Round with no mode uses banker's rounding, so an exact half step goes to
                // the even count: 2.5 steps becomes 2, 3.5 becomes 4.
                USPrice = Math.Round(USPrice / colMultipler, 0);
                USPrice *= colMultipler;
            }

            return USPrice;
        }
        /// <summary>
        /// Builds the item-specifics collection for the SDK request by asking a helper for each of
        /// 24 names in a fixed order. Each helper receives the same km, card and sct along with the
        /// specific's name.
        /// </summary>
        private NameValueListTypeCollection AddCardSpecifics(Card c, int sct)
        {
            // The title manager is only needed to produce the card title for the "Card Name"
            // specific.
            var etm = new EBTitleManager(iniEbay);
            NameValueListTypeCollection specs = new NameValueListTypeCollection();
            specs.Add(GetSpecificElementsHelper.GetGradedSpecificElement(km, c, "Graded", sct));
            specs.Add(GetSpecificElementsHelper.GetSportSpecificElement(km, c, "Sport", sct));
            specs.Add(GetSpecificElementsHelper.GetPlayerOrAthleteSpecificElement(km, c, "Player/Athlete", sct));
            specs.Add(GetSpecificElementsHelper.GetManufacturerSpecificElement(km, c, "Manufacturer", sct));
            specs.Add(GetSpecificElementsHelper.GetFeaturesSpecificElement(km, c, "Features", sct));
            specs.Add(GetSpecificElementsHelper.GetSetSpecificElement(km, c, "Set", sct));
            specs.Add(GetSpecificElementsHelper.GetGradeSpecificElement(km, c, "Grade", sct));
            specs.Add(GetSpecificElementsHelper.GetProfessionalGraderSpecificElement(km, c, "Professional Grader", sct));
            specs.Add(GetSpecificElementsHelper.GetTeamSpecificElement(km, c, "Team", sct));
            // Card Name is the only entry built from the generated listing title instead of from
            // card fields alone.
            specs.Add(GetSpecificElementsHelper.GetCardNameSpecificElement(km, c, etm.eBayTitle(c), "Card Name", sct));
            specs.Add(GetSpecificElementsHelper.GetCardNumberSpecificElement(km, c, "Card Number", sct));
            specs.Add(GetSpecificElementsHelper.GetTypeSpecificElement(km, c, "Type", sct));
            specs.Add(GetSpecificElementsHelper.GetSignedBySpecificElement(km, c, "Signed By", sct));
            specs.Add(GetSpecificElementsHelper.GetYearManufacturedSpecificElement(km, c, "Year Manufactured", sct));
            specs.Add(GetSpecificElementsHelper.GetSeasonSpecificElement(km, c, "Season", sct));
            // Card Size is the only entry that also receives _ebInt.
            specs.Add(GetSpecificElementsHelper.GetCardSizeSpecificElement(km, c, _ebInt, "Card Size", sct));
            specs.Add(GetSpecificElementsHelper.GetOriginalOrLicensedReprintSpecificElement(km, c, "Original/Licensed Reprint", sct));
            specs.Add(GetSpecificElementsHelper.GetAutographedSpecificElement(km, c, "Autographed", sct));
            specs.Add(GetSpecificElementsHelper.GetVintageSpecificElement(km, c, "Vintage", sct));
            specs.Add(GetSpecificElementsHelper.GetGameSpecificElement(km, c, "Game", sct));
            specs.Add(GetSpecificElementsHelper.GetStageSpecificElement(km, c, "Stage", sct));
            specs.Add(GetSpecificElementsHelper.GetCharacterSpecificElement(km, c, "Character", sct));
            specs.Add(GetSpecificElementsHelper.GetRaritysSpecificElement(km, c, "Raritys", sct));
            specs.Add(GetSpecificElementsHelper.GetFranchiseSpecificElement(km, c, "Franchise", sct));

            // Helper results are added as returned, so the collection always has 24 entries in
            // this order.
            return specs;
        }

        /// <summary>
        /// Mirrors AddCardSpecifics name for name and in the same order, but uses the feed-model
        /// helpers and returns an array. A specific added to one builder has to be added to the
        /// other to keep them in step.
        /// </summary>
        private Valrovex.CommLib.eBay.Models.LMSFeedXMLs.NameValueListType[] AddCardSpecifics_New(Card c, int sct)
        {
            var etm = new EBTitleManager(iniEbay);
            var specs = new List<Valrovex.CommLib.eBay.Models.LMSFeedXMLs.NameValueListType>();
            specs.Add(GetNewSpecificElementsHelper.GetGradedSpecificElement(km, c, "Graded", sct));
            specs.Add(GetNewSpecificElementsHelper.GetSportSpecificElement(km, c, "Sport", sct));
            specs.Add(GetNewSpecificElementsHelper.GetPlayerOrAthleteSpecificElement(km, c, "Player/Athlete", sct));
            specs.Add(GetNewSpecificElementsHelper.GetManufacturerSpecificElement(km, c, "Manufacturer", sct));
            specs.Add(GetNewSpecificElementsHelper.GetFeaturesSpecificElement(km, c, "Features", sct));
            specs.Add(GetNewSpecificElementsHelper.GetSetSpecificElement(km, c, "Set", sct));
            specs.Add(GetNewSpecificElementsHelper.GetGradeSpecificElement(km, c, "Grade", sct));
            specs.Add(GetNewSpecificElementsHelper.GetProfessionalGraderSpecificElement(km, c, "Professional Grader", sct));
            specs.Add(GetNewSpecificElementsHelper.GetTeamSpecificElement(km, c, "Team", sct));
            specs.Add(GetNewSpecificElementsHelper.GetCardNameSpecificElement(km, c, etm.eBayTitle(c), "Card Name", sct));
            specs.Add(GetNewSpecificElementsHelper.GetCardNumberSpecificElement(km, c, "Card Number", sct));
            specs.Add(GetNewSpecificElementsHelper.GetTypeSpecificElement(km, c, "Type", sct));
            specs.Add(GetNewSpecificElementsHelper.GetSignedBySpecificElement(km, c, "Signed By", sct));
            specs.Add(GetNewSpecificElementsHelper.GetYearManufacturedSpecificElement(km, c, "Year Manufactured", sct));
            specs.Add(GetNewSpecificElementsHelper.GetSeasonSpecificElement(km, c, "Season", sct));
            specs.Add(GetNewSpecificElementsHelper.GetCardSizeSpecificElement(km, c, _ebInt, "Card Size", sct));
            specs.Add(GetNewSpecificElementsHelper.GetOriginalOrLicensedReprintSpecificElement(km, c, "Original/Licensed Reprint", sct));
            specs.Add(GetNewSpecificElementsHelper.GetAutographedSpecificElement(km, c, "Autographed", sct));
            specs.Add(GetNewSpecificElementsHelper.GetVintageSpecificElement(km, c, "Vintage", sct));
            specs.Add(GetNewSpecificElementsHelper.GetGameSpecificElement(km, c, "Game", sct));
            specs.Add(GetNewSpecificElementsHelper.GetStageSpecificElement(km, c, "Stage", sct));
            specs.Add(GetNewSpecificElementsHelper.GetCharacterSpecificElement(km, c, "Character", sct));
            specs.Add(GetNewSpecificElementsHelper.GetRaritysSpecificElement(km, c, "Raritys", sct));
            specs.Add(GetNewSpecificElementsHelper.GetFranchiseSpecificElement(km, c, "Franchise", sct));

            // The list is only a buffer, and the array holds the same 24 entries in insertion
            // order.
            return specs.ToArray();
        }

        /// <summary>
        /// Renders the listing HTML by replacing placeholders one after another. Some inserted
        /// fragments contain further placeholders ({eBay_userID}, {eBay_dom}, {IMG_FRONT},
        /// {IMG_BACK}), so those must be replaced later in the sequence.
        /// </summary>
        public string BuildEBayDescription(Card c, bool preview, string domain, int SiteCode)
        {
            EBTitleManager etm = new EBTitleManager(iniEbay);
            string lngCode = _ebInt.GetLanguageCode(SiteCode);
            // The template file is read and sanitized once per language code and kept in
            // _LngTemplate. Later calls for that language reuse the stored text.
            if (!_LngTemplate.ContainsKey(lngCode))
            {
                string fileName = _ebInt.GetTemplateFileName(SiteCode);
                _LngTemplate.Add(lngCode, ReadAndSanitizeTemplate(fileName));
            }
            string templatetext = _LngTemplate[lngCode];
            // The accent colour is written as at least six upper-case hex digits, so 255 becomes
            // "#0000FF".
            templatetext = templatetext.Replace("{COLOR}", "#" + km.Categs.AccentColor(c.category, SiteCode).ToString("X6"));
            // Each bottom section becomes a banner row plus a text row, or a single space when the
            // seller text is empty (see BottomSection).
            templatetext = templatetext.Replace("{PAYMENTS}", BottomSection(c.category, SiteCode, "Payment", _eBayKmc.EBAdPayments));
            templatetext = templatetext.Replace("{SHIPPING}", BottomSection(c.category, SiteCode, "Shipping", _eBayKmc.EBAdShipping));
            templatetext = templatetext.Replace("{RETURNS}", BottomSection(c.category, SiteCode, "Returns and Claims", _eBayKmc.EBAdReturns));
            templatetext = templatetext.Replace("{ABOUTUS}", BottomSection(c.category, SiteCode, "About Us", _eBayKmc.EBAdAbout));
            templatetext = templatetext.Replace("{STORENAME}", _eBayKmc.EBStoreName);
            // With no store id the placeholder is removed. Otherwise it becomes a link built from
            // the site's store URL plus the id.
            templatetext = templatetext.Replace("{EBAYSTORE}",
                string.IsNullOrEmpty(_eBayKmc.EBStoreId) ? "" : "<a class=\"menulia\" href=\"" + KeBayConsts.urlStore(SiteCode) + _eBayKmc.EBStoreId + "\">eBay Store</a>");
            // The title is generated, translated part by part for the site's language, then
            // HTML-encoded.
            templatetext = templatetext.Replace("{TITLE}", WebUtility.HtmlEncode(_ebInt.TranslateParts(lngCode, etm.eBayTitle(c))));
            templatetext = templatetext.Replace("{SUBTITLE}", WebUtility.HtmlEncode(c.subTitle));

            // Create list of Specific card feature
            StringBuilder oDetalis = new StringBuilder();
            // Description, Category, Year and Product rows are always written. The rows after them
            // appear only when their field has a value or flag.
            oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Description"), WebUtility.HtmlEncode(c.description)));
            oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Category"), WebUtility.HtmlEncode(c.category)));
            oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Year"), c.yearTxt));
            oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Product"), WebUtility.HtmlEncode(c.product)));
            // Each optional row uses the label mapped for this category and site, and HTML-encodes
            // the card value.
            if (!string.IsNullOrEmpty(c.serie))
            {
                oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Set (2)"), WebUtility.HtmlEncode(c.serie)));
            }

            if (!string.IsNullOrEmpty(c.Team))
            {
                oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Team"), WebUtility.HtmlEncode(c.Team)));
            }

            if (!string.IsNullOrEmpty(c.cardNumber))
            {
                oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Card Number"), WebUtility.HtmlEncode(c.cardNumber)));
            }

            // The grade string is computed once and reused for both the check and the row.
            string sGrade = c.StringGrade();
            if (!string.IsNullOrEmpty(sGrade))
            {
                oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Grade"), WebUtility.HtmlEncode(sGrade)));
            }
            // The flags write a translated "Yes" row when set, and no row when clear.
            if (c.handSigned)
            {
                oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Hand Signed"), _ebInt.Translate(lngCode, "Yes")));
            }

            if (c.rookie)
            {
                oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Rookie"), _ebInt.Translate(lngCode, "Yes")));
            }
            if (!string.IsNullOrEmpty(c.memorabilia))
            {
                oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Memorabilia"), WebUtility.HtmlEncode(c.memorabilia)));
            }
            if (!string.IsNullOrEmpty(c.special))
            {
                oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Special"), WebUtility.HtmlEncode(c.special)));
            }
            if (!string.IsNullOrEmpty(c.serialNumbered))
            {
                oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Serial Number"), WebUtility.HtmlEncode(c.serialNumbered)));
            }
            if (!string.IsNullOrEmpty(c.Dimensions))
            {
                oDetalis.Append(DetailsOneRow(km.Categs.GetTextMap(c.category, SiteCode, "Dimensions"), WebUtility.HtmlEncode(c.Dimensions)));
            }


            // The details rows are complete here and go into the template as one block.
            templatetext = templatetext.Replace("{DETAILS}", oDetalis.ToString());

            // The custom SKU is shown only when the setup flag is above zero and the card has one.
            // Otherwise the formatted store box is shown.
            if (_iniEbay.ReadInt(ResNames.I_SETUP, "UseCustomSkuOnEBay", 0) > 0 && !string.IsNullOrEmpty(c.CSKU))
            {
                templatetext = templatetext.Replace("{SKU}", WebUtility.HtmlEncode(c.CSKU));
            }
            else
            {
                templatetext = templatetext.Replace("{SKU}", WebUtility.HtmlEncode(c.storeBox.ToStringNiceP()));
            }

            // about me
            templatetext = templatetext.Replace("{ABOUT_ME}", "<a class=\"menulia\" target=\"_blank\" " +
                                                              "href=\"https://www.{eBay_dom}/usr/{eBay_userID}\">" +
                                                              km.Categs.GetTextMap(c.category, SiteCode, "About Me") + "</a>");

            //other auctions
            templatetext = templatetext.Replace("{OTHER_AUCTIONS}", "<a class=\"menulia\" target=\"_blank\" " +
                                                                    "href=\"https://www.{eBay_dom}/sch/{eBay_userID}/m.html\">" + km.Categs.GetTextMap(c.category, SiteCode, "Other Listings") + "</a>");

            // feedback
            templatetext = templatetext.Replace("{FEEDBACK}",
                "<a class=\"menulia\" target=\"_blank\" href=\"https://feedback.{eBay_dom}/ws/eBayISAPI.dll?ViewFeedback&amp;userid={eBay_userID}\">" +
                km.Categs.GetTextMap(c.category, SiteCode, "Feedback") + "</a>");

            // add to favorite list
            templatetext = templatetext.Replace("{ADD_TO_FAV}",
                "<a class=\"menulia\" target=\"_blank\" href=\"https://my.{eBay_dom}/ws/eBayISAPI.dll?AcceptSavedSeller&amp;sellerid={eBay_userID}\">" +
                km.Categs.GetTextMap(c.category, SiteCode, "Add to Favorites") + "</a>");

            //  contact me
            templatetext = templatetext.Replace("{CONTACT_ME}",
                "<a class=\"menulia\" target=\"_blank\" href=\"https://contact.{eBay_dom}/ws/eBayISAPI.dll?ReturnUserEmail&amp;redirect=0&amp;requested={eBay_userID}\">" +
                km.Categs.GetTextMap(c.category, SiteCode, "Contact Me") + "</a>");

            // Must run after the five link insertions above, which leave {eBay_userID} and
            // {eBay_dom} inside their URLs.
            templatetext = templatetext.Replace("{eBay_userID}", _eBayKmc.EBSellerId);
            templatetext = templatetext.Replace("{eBay_dom}", domain);

            // Inserts image tags whose src still holds {IMG_FRONT} and {IMG_BACK}, and the branch
            // below fills those in.
            templatetext = templatetext.Replace("{AREF_IMGFRONT}", "<img class=\"imgcard\" src=\"{IMG_FRONT}\"/>");
            templatetext = templatetext.Replace("{AREF_IMGBACK}", "<img class=\"imgcard\" src=\"{IMG_BACK}\"/>");
            // Preview points at the local scan files. A path such as "C:/scans/a.jpg" becomes
            // "file:\\\C:\scans\a.jpg".
            if (preview)
            {
                templatetext = templatetext.Replace("{IMG_FRONT}", "file:\\\\\\" + c.recto.fileName.Replace('/', '\\'));
                templatetext = templatetext.Replace("{IMG_BACK}", "file:\\\\\\" + c.verso.fileName.Replace('/', '\\'));
            }
            else
            {
                // An unrotated image uses the plain image root and the 32-digit hyphen-free guid.
                // A rotated one uses the rotating root with the angle and a quality of 80 in the
                // query.
                if (c.recto.originalRotation == 0)
                {
                    templatetext = templatetext.Replace("{IMG_FRONT}", ValrovexMain.ImagesRootUrl + c.guid.ToString("N") + "_front.jpg");
                }
                else
                {
                    // The & is written as &amp; because the URL sits inside an HTML attribute. The
                    // angle is formatted without decimals.
                    templatetext = templatetext.Replace("{IMG_FRONT}", ValrovexMain.ImagesRootUrlRot + c.guid.ToString("N") + "_front.jpg" +
                                                                       "?rotate=" + c.recto.originalRotation.ToString("F0")
                                                                                  + "&amp;quality=80");
                }

                if (c.verso.originalRotation == 0)
                {
                    templatetext = templatetext.Replace("{IMG_BACK}", ValrovexMain.ImagesRootUrl + c.guid.ToString("N") + "_back.jpg");
                }
                else
                {
                    templatetext = templatetext.Replace("{IMG_BACK}", ValrovexMain.ImagesRootUrlRot + c.guid.ToString("N") + "_back.jpg" +
                                                                      "?rotate=" + c.verso.originalRotation.ToString("F0")
                                                                                 + "&amp;quality=80");
                }
            }

            // append the footer
            templatetext = templatetext + DescriptionFooter;

            // The footer is appended after all replacements, so placeholders in it are left as
            // they are, and the control-character strip covers the footer too.
            return RemoveControlCharacters(templatetext);
        }


        /// <summary>
        /// Produces the same kind of page from the fixed file "custom_template.html". Instead of a
        /// details table, each card field has its own placeholder, and the seller texts go in raw,
        /// with no banner rows.
        /// </summary>
        public string BuildEBayDescriptionCustom(Card c, bool preview, string domain, int SiteCode)
        {
            EBTitleManager etm = new EBTitleManager(iniEbay);
            string lngCode = _ebInt.GetLanguageCode(SiteCode);
            // Fills the same _LngTemplate cache, keyed only by language code, that
            // BuildEBayDescription uses.
            if (!_LngTemplate.ContainsKey(lngCode))
            {
                string fileName = "custom_template.html";
                _LngTemplate.Add(lngCode, ReadAndSanitizeTemplate(fileName));
            }
            string templatetext = _LngTemplate[lngCode];
            templatetext = templatetext.Replace("{COLOR}", "#" + km.Categs.AccentColor(c.category, SiteCode).ToString("X6"));
            // The payment, shipping, returns and about texts are inserted directly, with no
            // heading row and no space for empty values.
            templatetext = templatetext.Replace("{PAYMENTS}", _eBayKmc.EBAdPayments);
            templatetext = templatetext.Replace("{SHIPPING}", _eBayKmc.EBAdShipping);
            templatetext = templatetext.Replace("{RETURNS}", _eBayKmc.EBAdReturns);
            templatetext = templatetext.Replace("{ABOUTUS}", _eBayKmc.EBAdAbout);
            templatetext = templatetext.Replace("{STORENAME}", _eBayKmc.EBStoreName);
            // Unlike the standard page, only the bare store URL is inserted, so the template
            // supplies any link markup.
            templatetext = templatetext.Replace("{EBAYSTORE}",
                string.IsNullOrEmpty(_eBayKmc.EBStoreId) ? "" : KeBayConsts.urlStore(SiteCode) + _eBayKmc.EBStoreId);
            templatetext = templatetext.Replace("{TITLE}", WebUtility.HtmlEncode(_ebInt.TranslateParts(lngCode, etm.eBayTitle(c))));
            templatetext = templatetext.Replace("{SUBTITLE}", WebUtility.HtmlEncode(c.subTitle));
            templatetext = templatetext.Replace("{DESC}", WebUtility.HtmlEncode(c.description));
            templatetext = templatetext.Replace("{CATEGORY}", c.category);
            templatetext = templatetext.Replace("{YEAR}", c.yearTxt);
            templatetext = templatetext.Replace("{PRODUCT}", WebUtility.HtmlEncode(c.product));
            // An empty field shows "-" so that the template's slot is never blank.
            templatetext = templatetext.Replace("{SET}", string.IsNullOrEmpty(c.serie) ? "-" : WebUtility.HtmlEncode(c.serie));
            templatetext = templatetext.Replace("{TEAM}", string.IsNullOrEmpty(c.Team) ? "-" : WebUtility.HtmlEncode(c.Team));
            templatetext = templatetext.Replace("{CARDNO}", string.IsNullOrEmpty(c.cardNumber) ? "-" : WebUtility.HtmlEncode(c.cardNumber));
            templatetext = templatetext.Replace("{GRADE}", string.IsNullOrEmpty(c.StringGrade()) ? "-" : WebUtility.HtmlEncode(c.StringGrade()));
            // A set flag shows the translated "Yes", while a clear flag shows the fixed English
            // "No".
            templatetext = templatetext.Replace("{AUTOGRAPH}", c.handSigned ? _ebInt.Translate(lngCode, "Yes") : "No");
            templatetext = templatetext.Replace("{ROOKIE}", c.rookie ? _ebInt.Translate(lngCode, "Yes") : "No");
            templatetext = templatetext.Replace("{MEMORABILIA}", string.IsNullOrEmpty(c.memorabilia) ? "-" : WebUtility.HtmlEncode(c.memorabilia));
            templatetext = templatetext.Replace("{SPECIAL}", string.IsNullOrEmpty(c.special) ? "-" : WebUtility.HtmlEncode(c.special));
            templatetext = templatetext.Replace("{SERIALNO}", string.IsNullOrEmpty(c.serialNumbered) ? "-" : WebUtility.HtmlEncode(c.serialNumbered));
            templatetext = templatetext.Replace("{DIMENSIONS}", string.IsNullOrEmpty(c.Dimensions) ? "-" : WebUtility.HtmlEncode(c.Dimensions));

            // Same SKU rule as the standard description: the custom SKU only with the setup flag
            // on and a non-empty value.
            if (_iniEbay.ReadInt(ResNames.I_SETUP, "UseCustomSkuOnEBay", 0) > 0 && !string.IsNullOrEmpty(c.CSKU))
            {
                templatetext = templatetext.Replace("{SKU}", WebUtility.HtmlEncode(c.CSKU));
            }
            else
            {
                templatetext = templatetext.Replace("{SKU}", WebUtility.HtmlEncode(c.storeBox.ToStringNiceP()));
            }

            // about me
            templatetext = templatetext.Replace("{ABOUT_ME}", "<a class=\"menulia\" target=\"_blank\" " +
                                                              "href=\"https://www.{eBay_dom}/usr/{eBay_userID}\">" +
                                                              km.Categs.GetTextMap(c.category, SiteCode, "About Me") + "</a>");

            //other auctions
            templatetext = templatetext.Replace("{OTHER_AUCTIONS}", "<a class=\"menulia\" target=\"_blank\" " +
                                                                    "href=\"https://www.{eBay_dom}/sch/{eBay_userID}/m.html\">" + km.Categs.GetTextMap(c.category, SiteCode, "Other Listings") + "</a>");

            // feedback
            templatetext = templatetext.Replace("{FEEDBACK}",
                "<a class=\"menulia\" target=\"_blank\" href=\"https://feedback.{eBay_dom}/ws/eBayISAPI.dll?ViewFeedback&amp;userid={eBay_userID}\">" +
                km.Categs.GetTextMap(c.category, SiteCode, "Feedback") + "</a>");

            // add to favorite list
            templatetext = templatetext.Replace("{ADD_TO_FAV}",
                "<a class=\"menulia\" target=\"_blank\" href=\"https://my.{eBay_dom}/ws/eBayISAPI.dll?AcceptSavedSeller&amp;sellerid={eBay_userID}\">" +
                km.Categs.GetTextMap(c.category, SiteCode, "Add to Favorites") + "</a>");

            //  contact me
            templatetext = templatetext.Replace("{CONTACT_ME}",
                "<a class=\"menulia\" target=\"_blank\" href=\"https://contact.{eBay_dom}/ws/eBayISAPI.dll?ReturnUserEmail&amp;redirect=0&amp;requested={eBay_userID}\">" +
                km.Categs.GetTextMap(c.category, SiteCode, "Contact Me") + "</a>");



            // Placed after the link placeholders for the same reason as in the standard builder:
            // those links contain these two tokens.
            templatetext = templatetext.Replace("{eBay_userID}", _eBayKmc.EBSellerId);
            templatetext = templatetext.Replace("{eBay_dom}", domain);

            // The image tags must be inserted before the {IMG_FRONT} and {IMG_BACK} replacements
            // below.
            templatetext = templatetext.Replace("{AREF_IMGFRONT}", "<img class=\"imgcard\" src=\"{IMG_FRONT}\"/>");
            templatetext = templatetext.Replace("{AREF_IMGBACK}", "<img class=\"imgcard\" src=\"{IMG_BACK}\"/>");
            if (preview)
            {
                templatetext = templatetext.Replace("{IMG_FRONT}", "file:\\\\\\" + c.recto.fileName.Replace('/', '\\'));
                templatetext = templatetext.Replace("{IMG_BACK}", "file:\\\\\\" + c.verso.fileName.Replace('/', '\\'));
            }
            else
            {
                if (c.recto.originalRotation == 0)
                {
                    templatetext = templatetext.Replace("{IMG_FRONT}", ValrovexMain.ImagesRootUrl + c.guid.ToString("N") + "_front.jpg");
                }
                else
                {
                    templatetext = templatetext.Replace("{IMG_FRONT}", ValrovexMain.ImagesRootUrlRot + c.guid.ToString("N") + "_front.jpg" +
                                                                       "?rotate=" + c.recto.originalRotation.ToString("F0")
                                                                                  + "&amp;quality=80");
                }

                if (c.verso.originalRotation == 0)
                {
                    templatetext = templatetext.Replace("{IMG_BACK}", ValrovexMain.ImagesRootUrl + c.guid.ToString("N") + "_back.jpg");
                }
                else
                {
                    templatetext = templatetext.Replace("{IMG_BACK}", ValrovexMain.ImagesRootUrlRot + c.guid.ToString("N") + "_back.jpg" +
                                                                      "?rotate=" + c.verso.originalRotation.ToString("F0")
                                                                                 + "&amp;quality=80");
                }
            }

            // append the footer
            templatetext = templatetext + DescriptionFooterCustom;

            // The custom footer is also appended after all replacements and before control
            // characters are stripped.
            return RemoveControlCharacters(templatetext);
        }

        // sms #5648
        private string RemoveControlCharacters(string str)
        {
            // Deletes every C0 control character, including tab, carriage return and line feed,
            // along with DEL and the C1 range. Line breaks anywhere in the template or inserted
            // text are removed, not converted to spaces.
            return Regex.Replace(str, @"[\u0000-\u001F\u007F-\u009F]", "");
        }

        /// <summary>
        /// Wraps a seller text block in two table rows: a banner row with the heading mapped for
        /// the category and site, then a row with the text.
        /// </summary>
        private string BottomSection(string category, int SiteCode, string mapText, string text)
        {
            // A single space, not an empty string, replaces the placeholder when there is no text,
            // and no rows are written.
            if (string.IsNullOrEmpty(text)) { return " "; }
            // The text is inserted unencoded, so any HTML in the seller's setting appears in the
            // page as markup.
            return "<tr>" +
                   "<td class=\"orangebanner orangebannerimage fontbanner\">" + km.Categs.GetTextMap(category, SiteCode, mapText) + "</td>" +
                   "</tr>" +
                   "<tr>" +
                   "<td class=\"fontdescription\">" + text + "</td>" +
                   "</tr>";
        }

    }
}
