/*
 * Builds item-specific name/value entries for a Card as the NameValueListType of the LMS feed XML
 * models. Each Get...SpecificElement method builds one entry. It gets the entry name by passing
 * the card's category, sct and a key string to km.Categs.GetTextMap, then picks the value from
 * card fields, falling back to fixed texts such as "Unspecified", "Yes"/"No" or an empty string.
 * Every single-value entry goes through SpecElem, which cuts the value to 65 characters and wraps
 * it in a one-element string array; the features entry builds its own list instead. The class
 * holds no state, so the methods can be called in any order.
 */
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;
using Valrovex.PelritixLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valrovex.CommLib.eBay.Helpers
{
    public static class GetNewSpecificElementsHelper
    {
        /// <summary>
        /// Sends "Yes" when either a nonzero Grade or a non-empty Grader is present. Grade 9.5 with
        /// no grader gives "Yes", and so does Grade 0 with a grader; only Grade 0 with a null or
        /// empty Grader gives "No".
        /// </summary>
        public static NameValueListType GetGradedSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            NameValueListType specElem = null;
            if (c.Grade != 0.0 || !string.IsNullOrEmpty(c.Grader))
            {
                specElem = SpecElem(km.Categs.GetTextMap(c.category, sct, value), "Yes");
            }
            else
            {
                specElem = SpecElem(km.Categs.GetTextMap(c.category, sct, value), "No");
            }
            
            return specElem;
        }

        /// <summary>
        /// The value is the text from c.StringProfessionalGrade(). A null or empty result is sent
        /// as an empty string rather than "Unspecified", which also keeps SpecElem from reading
        /// Length on null.
        /// </summary>
        public static NameValueListType GetGradeSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            NameValueListType specElem = null;
            string gradeString = c.StringProfessionalGrade();

            if (!string.IsNullOrEmpty(gradeString))
            {
                specElem = SpecElem(km.Categs.GetTextMap(c.category, sct, value), gradeString);
            }
            else
            {
                specElem = SpecElem(km.Categs.GetTextMap(c.category, sct, value), "");
            }
            
            return specElem;
        }

        /// <summary>
        /// Sends the grader text as given, or an empty value when Grader is null or empty.
        /// </summary>
        public static NameValueListType GetProfessionalGraderSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            NameValueListType specElem = null;
            if (!string.IsNullOrEmpty(c.Grader))
            {
                specElem = SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.Grader);
            }
            else
            {
                specElem = SpecElem(km.Categs.GetTextMap(c.category, sct, value), "");
            }
            
            return specElem;
        }

        /// <summary>
        /// The description is used as the player name, and a null or empty one falls back to
        /// "Unspecified". GetCharacterSpecificElement applies the same rule.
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
        /// Unlike its neighbours, the value comes from the eBayTitle argument, not from the card; c
        /// is read only for its category when the name is resolved.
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
        /// Collects one label per card flag in a fixed order: Autograph, Rookie, Piece of
        /// Authentic, Serial Numbered. Each key goes through GetTextMap like an entry name, so a
        /// signed rookie card yields the two resolved labels in that order.
        /// </summary>
        public static NameValueListType GetFeaturesSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            List<string> vals = new List<string>();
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
            // With no flag set, the name is resolved from an empty key and Value is never
            // assigned; the value argument is used only when at least one feature exists.
            if (vals.Any())
            {
                featuresElem.Name = km.Categs.GetTextMap(c.category, sct, value);

                // These labels do not pass through SpecElem, so none of them is cut to 65
                // characters.
                featuresElem.Value = vals.ToArray();
            }
            else
            {
                featuresElem.Name = km.Categs.GetTextMap(c.category, sct, "");
            }

            return featuresElem;
        }

        /// <summary>
        /// Checks run in order. A Pokemon or Magic category, in any case, yields a fixed publisher;
        /// otherwise the product is used only when both serie and product are non-empty, so a card
        /// with a product but no serie gets an empty value.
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
        /// The category string itself becomes the value, so "Baseball" is sent as "Baseball".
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
        /// Sends cardNumber as given, or "Unspecified" when it is null or empty.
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
        /// The whole Team text is sent here, while GetStage and GetRarity split the same field on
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
        /// When only the product is known it is sent alone. A null product is sent as an empty
        /// value.
        /// </summary>
        public static NameValueListType GetSetSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            // For example, product "Topps" and serie "Chrome" give "Topps Chrome", which SpecElem
            // then cuts to 65 characters like any other value.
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
        /// Only the five sports listed in IsSportsTradingCardCategory get "Sports Trading Card".
        /// c.category must be non-null, since that check calls ToUpper on it.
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
        /// The same handSigned flag also drives the Autograph feature and
        /// GetSignedBySpecificElement.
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
        /// Dimensions are converted only when ebInt.GetSizeUnits(sct) returns exactly "CM",
        /// compared case-sensitively; any other unit passes c.Dimensions through unchanged. An
        /// empty result from either branch becomes "Unspecified".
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
        /// "Licensed Reprint" needs both product and serie to be non-empty and either one to
        /// contain "reprint" in any case, as checked by IsReprintProduct.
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
        /// The signer is taken from description, and only for hand-signed cards; unsigned cards and
        /// a null description both give an empty value.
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
        /// yearTxt goes straight to SpecElem with no fallback, so it must be non-null.
        /// GetYearManufacturedSpecificElement sends the same text.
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
        /// Vintage is decided from the numeric year, not from yearTxt; IsVintageCard holds the
        /// cut-off.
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
        /// Only Pokemon and Magic map to a game name. Any other non-empty category also ends as
        /// "Unspecified" through GetCCGCategory.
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
        /// A non-empty Team with no '/' makes GetStage return an empty string, so the value is then
        /// empty rather than "Unspecified".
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
        /// The guard checks product, but the value is read from Team. With a product set, Team
        /// "Basic/Rare" gives "Rare", while a Team with no '/' gives an empty value.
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
        /// This method is internal and does not check category, so the category reaches SpecElem as
        /// the value; callers must supply a non-null one.
        /// </summary>
        internal static NameValueListType GetFranchiseSpecificElement(ValrovexMain km, Card c, string value, int sct)
        {
            return SpecElem(km.Categs.GetTextMap(c.category, sct, value), c.category);            
        }

        /// <summary>
        /// Matches the two categories that GetManufacturerSpecificElement and GetCCGCategory treat
        /// specially, using an ordinal comparison that ignores case; a null category returns false.
        /// </summary>
        public static bool IsCCGCategory(string category)
        {
            return (string.Equals(category, "Pokemon", StringComparison.OrdinalIgnoreCase) || string.Equals(category, "Magic", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Only the value is cut: a 70-character value keeps its first 65 characters, and the name
        /// is stored untouched. value must be non-null because its Length is read.
        /// </summary>
        static NameValueListType SpecElem(string name, string value)
        {
            NameValueListType nvl = new NameValueListType();
            nvl.Name = name;
            if (value.Length > 65)
            {
                value = value.Substring(0, 65);
            }
            nvl.Value = new string[] { value };
            return nvl;
        }

        /// <summary>
        /// Compares value.ToUpper() against the list, so "Hockey" and "hockey" both match, while
        /// "Ice Hockey" does not.
        /// </summary>
        static bool IsSportsTradingCardCategory(string value)
        {
            return new List<string>() { "HOCKEY", "FOOTBALL", "BASEBALL", "BASKETBALL", "SOCCER" }.Any(p => p == value.ToUpper());
        }

        /// <summary>
        /// A card is vintage when its year is more than 20 below the current year on the local
        /// clock. A card 21 years old counts as vintage and one exactly 20 years old does not; a
        /// year of 0 always counts.
        /// </summary>
        static bool IsVintageCard(int year)
        {
            return DateTime.Now.Year - year > 20;
        }

        /// <summary>
        /// Both fields must be non-empty even when only one holds the word. Product "Topps Reprint"
        /// with serie "Chrome" is a reprint, but the same product with an empty serie is not.
        /// </summary>
        static bool IsReprintProduct(string product, string serie)
        {
            return !string.IsNullOrEmpty(product) &&
                !string.IsNullOrEmpty(serie) &&
                (product.ToUpper().Contains("REPRINT") || serie.ToUpper().Contains("REPRINT"));
        }

        /// <summary>
        /// Names are matched ignoring case, so "POKEMON" gives "Pokémon TCG"; anything else gives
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
        /// Returns the part before the first '/': "Basic/Rare" gives "Basic" and "A/B/C" gives "A".
        /// Text with no '/' gives an empty string.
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
        /// Returns the part after the last '/': "Basic/Rare" gives "Rare" and "A/B/C" gives "C".
        /// Text with no '/' gives an empty string.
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
