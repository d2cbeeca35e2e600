/*
 * Builds the same item-specific entries for a Card as GetNewSpecificElementsHelper, but as the
 * NameValueListType of eBay.Service.Core.Soap, whose Value is a StringCollection. Each
 * Get...SpecificElement method resolves its entry name through km.Categs.GetTextMap from the
 * card's category, sct and a key string, then chooses a value from card fields or a fixed
 * fallback. Single-value entries pass through SpecElem, which cuts the value to 65 characters and
 * wraps it in a one-item StringCollection; the features entry assigns its own collection. No state
 * is kept between calls.
 */
using eBay.Service.Core.Soap;
using Valrovex.PelritixLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valrovex.CommLib.eBay.Helpers
{
    public static class GetSpecificElementsHelper
    {
        /// <summary>
        /// Returns "Yes" when the card has a nonzero Grade or a non-empty Grader. A card with Grade
        /// 0 and a grader still counts as graded; only both missing gives "No".
        /// </summary>
        public static NameValueListType GetGradedSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {            
            if (c.Grade != 0.0 || !string.IsNullOrEmpty(c.Grader))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Yes");
            }
            else
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "No");
            }
        }

        /// <summary>
        /// Uses c.StringProfessionalGrade() as the value, and an empty or null grade text becomes
        /// an empty string, never "Unspecified".
        /// </summary>
        public static NameValueListType GetGradeSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {            
            string gradeString = c.StringProfessionalGrade();

            if (!string.IsNullOrEmpty(gradeString))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), gradeString);
            }
            else
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "");
            }
        }

        /// <summary>
        /// An empty value, not "Unspecified", is sent when Grader is null or empty.
        /// </summary>
        public static NameValueListType GetProfessionalGraderSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {            
            if (!string.IsNullOrEmpty(c.Grader))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.Grader);
            }
            else
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "");
            }
        }

        /// <summary>
        /// Same rule as GetCharacterSpecificElement: description, or "Unspecified" when it is
        /// empty.
        /// </summary>
        public static NameValueListType GetPlayerOrAthleteSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (!string.IsNullOrEmpty(c.description))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.description);
            }
            else
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Unspecified");
            }
        }

        /// <summary>
        /// The value is the eBayTitle argument; the card supplies only the category used to resolve
        /// the name.
        /// </summary>
        public static NameValueListType GetCardNameSpecificElement(ValrovexMain km, Card c, string eBayTitle, string value, int sct)
        {
            if (!string.IsNullOrEmpty(eBayTitle))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), eBayTitle);
            }
            else
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Unspecified");
            }
        }

        /// <summary>
        /// Gathers resolved labels for the set flags in the order Autograph, Rookie, Piece of
        /// Authentic, Serial Numbered; a rookie card with memorabilia yields two labels, Rookie
        /// first.
        /// </summary>
        public static NameValueListType GetFeaturesSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            StringCollection vals = new StringCollection();
            if (c.handSigned)
            {
                vals.Add(km.Categs.GetTextMap(c.category, sct, "Autograph"));
            }

            if (c.rookie)
            {
                vals.Add(km.Categs.GetTextMap(c.category, sct, "Rookie"));
            }

            if (!string.IsNullOrEmpty(c.memorabilia))
            {
                vals.Add(km.Categs.GetTextMap(c.category, sct, "Piece of Authentic"));
            }

            if (!string.IsNullOrEmpty(c.serialNumbered))
            {
                vals.Add(km.Categs.GetTextMap(c.category, sct, "Serial Numbered"));
            }

            NameValueListType featuresElem = new NameValueListType();
            // With no flags set, the name comes from an empty key and Value stays unassigned, so
            // the value argument is ignored.
            if (vals.Count > 0)
            {
                featuresElem.Name = km.Categs.GetTextMap(c.category, sct, value);
                // The collection is assigned directly rather than through SpecElem, so no label is
                // truncated to 65 characters.
                featuresElem.Value = vals;
            }
            else
            {
                featuresElem.Name = km.Categs.GetTextMap(c.category, sct, "");
            }

            return featuresElem;
        }

        /// <summary>
        /// Pokemon and Magic, compared ignoring case, win first with fixed names. Other cards use
        /// product only when serie is also non-empty; otherwise the value is empty.
        /// </summary>
        public static NameValueListType GetManufacturerSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (string.Equals(c.category, "Pokemon", StringComparison.OrdinalIgnoreCase))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Nintendo");
            }            
            else if (string.Equals(c.category, "Magic", StringComparison.OrdinalIgnoreCase))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Wizards of the Coast");
            }
            else if (!string.IsNullOrEmpty(c.serie) && !string.IsNullOrEmpty(c.product))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.product);
            }
            else
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "");
            }
        }

        /// <summary>
        /// Sends the category text unchanged, with "Unspecified" only for a null or empty category.
        /// </summary>
        public static NameValueListType GetSportSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (!string.IsNullOrEmpty(c.category))
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.category);
            }
            else
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Unspecified");
            }
        }

        /// <summary>
        /// Sends cardNumber, or "Unspecified" when it is null or empty.
        /// </summary>
        public static NameValueListType GetCardNumberSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (!string.IsNullOrEmpty(c.cardNumber))
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.cardNumber);
            }
            else
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Unspecified");
            }
        }

        /// <summary>
        /// The full Team text is sent here, unlike GetStage and GetRarity, which take one side of a
        /// '/'.
        /// </summary>
        public static NameValueListType GetTeamSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (!string.IsNullOrEmpty(c.Team))
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.Team);
            }
            else
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Unspecified");
            }
        }

        /// <summary>
        /// Product and serie are joined with a space. A product alone is sent as is, and a null
        /// product is sent as an empty value.
        /// </summary>
        public static NameValueListType GetSetSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            // For example, product "Topps" with serie "Chrome" is sent as "Topps Chrome", subject
            // to the 65-character cut in SpecElem.
            if (!string.IsNullOrEmpty(c.serie) && !string.IsNullOrEmpty(c.product))
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), string.Format("{0} {1}", c.product, c.serie));
            }
            else
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.product ?? "");
            }
        }

        /// <summary>
        /// Only hockey, football, baseball, basketball and soccer, in any case, give "Sports
        /// Trading Card"; the category must not be null because it is upper-cased.
        /// </summary>
        public static NameValueListType GetTypeSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (IsSportsTradingCardCategory(c.category))
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Sports Trading Card");
            }
            else
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Unspecified");
            }
        }

        /// <summary>
        /// Reads the same handSigned flag used for the Autograph feature and the signer entry.
        /// </summary>
        public static NameValueListType GetAutographedSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (c.handSigned)
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Yes");
            }
            else
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "No");
            }           
        }

        /// <summary>
        /// Converts with CardDimensions.DimensionsToCm only when the site's size unit is exactly
        /// "CM"; otherwise c.Dimensions is used as stored, and an empty result becomes
        /// "Unspecified".
        /// </summary>
        public static NameValueListType GetCardSizeSpecificElement(ValrovexMain km, Card c, eBayInternational ebInt, string value, int sct)
        {
            string cardSize = ebInt.GetSizeUnits(sct) == "CM" ? CardDimensions.DimensionsToCm(c.Dimensions) : c.Dimensions;
            
            if (!string.IsNullOrEmpty(cardSize))
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), cardSize);
            }
            else
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Unspecified");                
            }
        }

        /// <summary>
        /// "Original" is the default; "Licensed Reprint" needs both product and serie filled and
        /// one of them to contain "reprint" in any case.
        /// </summary>
        public static NameValueListType GetOriginalOrLicensedReprintSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (IsReprintProduct(c.product, c.serie))
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Licensed Reprint");
            }
            else
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Original");
            }
        }

        /// <summary>
        /// Hand-signed cards send description as the signer, or an empty value when it is null;
        /// unsigned cards always send an empty value.
        /// </summary>
        public static NameValueListType GetSignedBySpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (c.handSigned)
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.description ?? "");
            } 
            else
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "");
            }            
        }

        /// <summary>
        /// yearTxt is sent without a fallback and must be non-null for SpecElem.
        /// GetYearManufacturedSpecificElement returns the same value.
        /// </summary>
        public static NameValueListType GetSeasonSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {            
            return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.yearTxt);
        }

        public static NameValueListType GetYearManufacturedSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {            
            return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.yearTxt);
        }

        /// <summary>
        /// Uses the integer year against the 20-year cut-off in IsVintageCard.
        /// </summary>
        public static NameValueListType GetVintageSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (IsVintageCard(c.year))
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Yes");

            }
            else
            {                
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "No");
            }
        }

        /// <summary>
        /// A non-empty category other than Pokemon or Magic still ends as "Unspecified" through
        /// GetCCGCategory.
        /// </summary>
        public static NameValueListType GetGameSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (!string.IsNullOrEmpty(c.category))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), GetCCGCategory(c.category));
            }
            else
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Unspecified");
            }
        }

        /// <summary>
        /// When Team is non-empty but has no '/', GetStage yields an empty string rather than
        /// "Unspecified".
        /// </summary>
        public static NameValueListType GetStageSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (!string.IsNullOrEmpty(c.Team))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), GetStage(c.Team));
            }
            else
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Unspecified");
            }
        }

        /// <summary>
        /// Sends description, or "Unspecified" when it is null or empty, as in
        /// GetPlayerOrAthleteSpecificElement.
        /// </summary>
        public static NameValueListType GetCharacterSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (!string.IsNullOrEmpty(c.description))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.description);
            }
            else
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Unspecified");
            }
        }

        /// <summary>
        /// The check is on product while the value comes from Team: with product set, Team
        /// "Basic/Rare" sends "Rare" and a Team with no '/' sends an empty value.
        /// </summary>
        public static NameValueListType GetRaritysSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            if (!string.IsNullOrEmpty(c.product))
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), GetRarity(c.Team));
            }
            else
            {
                return SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Unspecified");
            }
        }

        /// <summary>
        /// Sends the category unchecked, so it must be non-null for SpecElem to read its Length.
        /// </summary>
        internal static NameValueListType GetFranchiseSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.category);            
        }

        /// <summary>
        /// True only for "Pokemon" or "Magic" under an ordinal comparison that ignores case; null
        /// gives false.
        /// </summary>
        public static bool IsCCGCategory(string category)
        {
            return (string.Equals(category, "Pokemon", StringComparison.OrdinalIgnoreCase) || string.Equals(category, "Magic", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The name is stored as given and only the value is cut. A 70-character value keeps its
        /// first 65 characters, and a null value fails when its Length is read.
        /// </summary>
        static NameValueListType SpecElem(string name, string value)
        {
            NameValueListType nvl = new NameValueListType();
            nvl.Name = name;
            if (value.Length > 65)
            {
                value = value.Substring(0, 65);
            }
            // The single value is wrapped in a one-item StringCollection, the form this Value
            // property takes.
            nvl.Value = new StringCollection(new string[] { value });
            return nvl;
        }

        /// <summary>
        /// Upper-cases value before comparing, so "Soccer" matches while "Ice Hockey" does not; a
        /// null value fails on ToUpper.
        /// </summary>
        static bool IsSportsTradingCardCategory(string value)
        {
            return new List<string>() { "HOCKEY", "FOOTBALL", "BASEBALL", "BASKETBALL", "SOCCER" }.Any(p => p == value.ToUpper());
        }

        /// <summary>
        /// Vintage means more than 20 years before the current local year: 21 years old qualifies,
        /// exactly 20 does not, and year 0 always qualifies.
        /// </summary>
        static bool IsVintageCard(int year)
        {
            return DateTime.Now.Year - year > 20;
        }

        /// <summary>
        /// Both fields must be non-empty before either is searched. Serie "Reprint Set" with
        /// product "Topps" qualifies, but the same serie with an empty product does not.
        /// </summary>
        static bool IsReprintProduct(string product, string serie)
        {
            return !string.IsNullOrEmpty(product) &&
                !string.IsNullOrEmpty(serie) &&
                (product.ToUpper().Contains("REPRINT") || serie.ToUpper().Contains("REPRINT"));
        }

        /// <summary>
        /// Compares ignoring case, so "magic" gives "Magic: The Gathering"; any other text gives
        /// "Unspecified".
        /// </summary>
        static string GetCCGCategory(string category)
        {
            if (string.Equals(category, "Pokemon", StringComparison.OrdinalIgnoreCase))
            {
                return "Pokémon TCG";
            }

            if (string.Equals(category, "Magic", StringComparison.OrdinalIgnoreCase))
            {
                return "Magic: The Gathering";
            }

            return "Unspecified";
        }

        /// <summary>
        /// Takes the text before the first '/': "Basic/Rare" gives "Basic" and "A/B/C" gives "A".
        /// No '/' gives an empty string.
        /// </summary>
        static string GetStage(string team)
        {
            if (!string.IsNullOrEmpty(team) && team.Contains("/"))
            {
                return team.Split('/').First();
            }

            return string.Empty;
        }

        /// <summary>
        /// Takes the text after the last '/': "Basic/Rare" gives "Rare" and "A/B/C" gives "C". No
        /// '/' gives an empty string.
        /// </summary>
        static string GetRarity(string team)
        {
            if (!string.IsNullOrEmpty(team) && team.Contains("/"))
            {
                return team.Split('/').Last();
            }

            return string.Empty;
        }
    }
}
