/*
 * Models one collectible card, with its descriptive fields, grading, prices, storage box and front
 * and back image files. It turns the card into display text, free-text search text, web-search
 * query strings and a tab-separated key=value line, which InitFromKgc parses back, so kgc and
 * InitFromKgc must agree on key names. The setters of memorabilia, Grade, Grader and Dimensions
 * recompute Shipping through CalculateShipping. The kdb-prefixed setters and CopyCommons write the
 * backing fields without recomputing. After a line is loaded, the sale status is derived from
 * BasicDocumentation, and CompareTo orders cards by their storage box.
 */
using System;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using System.Text;
using System.Linq;
using Newtonsoft.Json;
using System.Web;
using System.Drawing.Imaging;

namespace Valrovex.PelritixLib
{
    public partial class Card : IComparable<Card>
    {
        /// <summary>
        /// Identity of the card. The image file names, the kgc "id" key and
        /// MMCardCollection.SearchById all depend on it.
        /// </summary>
        public Guid guid;
        /// <summary>
        /// Database key. Only the int constructor or setDBId set it, and dbId exposes it read-only.
        /// </summary>
        int _dbId;
        public DateTime DtModif;
        [JsonIgnore]
        public int Index { get; set; }
        [JsonIgnore]
        public int dbId
        {
            get
            {
                return _dbId;
            }
        }

        /// <summary>
        /// A new card gets a fresh guid and counts as a single card in its photo.
        /// </summary>
        public Card()
        {
            guid = Guid.NewGuid();
            CardsInPhoto = 1;
        }
        /// <summary>
        /// The guid comes from the line's id key rather than being generated. CardsInPhoto stays 0
        /// unless the line carries a CardsInSet key. Throws unless exactly nine mandatory key
        /// occurrences are counted.
        /// </summary>
        public Card(string kgcLine)
        {
            InitFromKgc(kgcLine);
        }

        /// <summary>
        /// Leaves guid as Guid.Empty and recto and verso unset, so image paths need RectoVersoFiles
        /// once a guid is assigned.
        /// </summary>
        public Card(int dbId)
        {
            _dbId = dbId;
            CardsInPhoto = 1;
        }
        /// <summary>
        /// The guid has to be assigned before RectoVersoFiles, because both image file names are
        /// built from it.
        /// </summary>
        public Card(Guid g)
        {
            guid = g;
            RectoVersoFiles(@"\XXXX", "XXXX");
            CardsInPhoto = 1;
        }
        public void setDBId(int dbId)
        {
            _dbId = dbId;
        }
        /// <summary>
        /// Replaces both image objects, so any rotation held by the previous recto and verso is
        /// lost. For a guid g, the files are gr.jpg and gv.jpg inside subFolder under baseFolder.
        /// </summary>
        public void RectoVersoFiles(string baseFolder, string subFolder)
        {
            SubFolder = subFolder;
            recto = new CardImage();
            recto.fileName = Path.Combine(baseFolder, subFolder, guid.ToString() + "r.jpg");
            verso = new CardImage();
            verso.fileName = Path.Combine(baseFolder, subFolder, guid.ToString() + "v.jpg");
        }
        /// <summary>
        /// The location key joins the box location and the position with a dot, so location B3 and
        /// position 12 give "B3.12". It stays unset when the card has no storage box.
        /// </summary>
        public Oth AutresInfos()
        {
            Oth oth = new Oth();
            if (storeBox != null)
            {
                oth.kLoc = storeBox.SBLocation + "." + storeBox.position.ToString();
            }
            return oth;
        }
        /// <summary>
        /// Same location key as AutresInfos, with the card's category added.
        /// </summary>
        public OthVirtualCateg AutresInfosVc()
        {
            OthVirtualCateg oth = new OthVirtualCateg();
            if (storeBox != null)
            {
                oth.kLoc = storeBox.SBLocation + "." + storeBox.position.ToString();
            }
            oth.vc = category;
            return oth;
        }
        public string SubFolder { get; set; }
        public string category { get; set; }   //Category = Foot/Hockey/Baseball
        public string quality { get; set; }    //in "A,B,C,D"
        public int year { get; set; }          //Year 2005
        /// <summary>
        /// Year as editable text. A year of 0 or less shows as empty, and empty input stores 0.
        /// Text that isn't an integer leaves the current year unchanged instead of resetting it.
        /// </summary>
        [JsonIgnore]
        public string yearTxt
        {
            get
            {
                return (year <= 0 ? "" : year.ToString());
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    year = 0;
                }
                else
                {
                    if (int.TryParse(value, out int y))
                    {
                        year = y;
                    }
                }
            }

        }
        public string description { get; set; } //Ex. N#
        public string product { get; set; }     //KGC PRODUCT
        public string serie { get; set; }       //KGC SERIES
        [KSort("LN")]
        public string cardNumber { get; set; }  //KGC CARD NUMBER
        public string Team { get; set; }
        public bool rookie { get; set; }
        public bool handSigned { get; set; }

        /// <summary>
        /// Backing field shared by memorabilia and kdbMemorabilia. CopyCommons also writes it
        /// directly.
        /// </summary>
        private string _memorabilia;
        /// <summary>
        /// Setting memorabilia recomputes Shipping, because memorabilia puts an ungraded card in
        /// shipping class 1.
        /// </summary>
        public string memorabilia
        {
            get
            {
                return (_memorabilia);
            }
            set
            {
                _memorabilia = value;
                CalculateShipping();
            }
        }
        /// <summary>
        /// Write-only path to the same field that skips CalculateShipping. InitFromKgc uses it and
        /// recomputes once at the end.
        /// </summary>
        [JsonIgnore]
        public string kdbMemorabilia
        {
            set
            {
                _memorabilia = value;
            }
        }
        public string serialNumbered { get; set; } //if notNull SerialNumbered
        /// <summary>
        /// Returns the trimmed text before the first slash, so "25 / 99" gives "25". Returns ""
        /// when the value is empty or has no slash.
        /// </summary>
        public string getSerNum()
        {
            if (!string.IsNullOrEmpty(serialNumbered))
            {
                int i = serialNumbered.IndexOf('/');
                if (i > -1)
                {
                    return serialNumbered.Substring(0, i).Trim();
                }
            }
            return "";
        }
        /// <summary>
        /// Returns the trimmed text after the first slash, so "25 / 99" gives "99".
        /// WebSearchString2 searches on this total alone.
        /// </summary>
        public string getSerNumOf()
        {
            if (!string.IsNullOrEmpty(serialNumbered))
            {
                int i = serialNumbered.IndexOf('/');
                if (i > -1)
                {
                    return serialNumbered.Substring(i + 1).Trim();
                }
            }
            return "";
        }
        public string special { get; set; }  //Autres

        private double _grade;
        /// <summary>
        /// Setting the grade recomputes Shipping, since a graded card with a grader ships at class
        /// 2.
        /// </summary>
        public double Grade
        {
            get
            {
                return (_grade);
            }
            set
            {
                _grade = value;
                CalculateShipping();
            }
        }
        /// <summary>
        /// Write-only path to the grade that skips the shipping recompute.
        /// </summary>
        [JsonIgnore]
        public double kdbGrade
        {
            set
            {
                _grade = value;
            }
        }
        private string _grader;
        /// <summary>
        /// Setting the grader recomputes Shipping, since StringGrade needs both a grade and a
        /// grader.
        /// </summary>
        public string Grader
        {
            get
            {
                return (_grader);
            }
            set
            {
                _grader = value;
                CalculateShipping();
            }
        }
        /// <summary>
        /// Write-only path to the grader that skips the shipping recompute.
        /// </summary>
        [JsonIgnore]
        public string kdbGrader
        {
            set
            {
                _grader = value;
            }
        }
        private string _dimensions;
        /// <summary>
        /// Grade as invariant-culture text, empty when the grade is 0 or less. Input accepts a
        /// comma or a dot as decimal separator, so "8,5" and "8.5" both store 8.5. Empty or
        /// unparsable text stores 0. Every store goes through Grade and so recomputes Shipping.
        /// </summary>
        [JsonIgnore]
        public string txtGrade
        {
            get
            {
                if (Grade > 0D)
                {
                    return Grade.ToString("", CultureInfo.InvariantCulture);
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (double.TryParse(value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out double g))
                    {
                        this.Grade = g;
                    }
                    else
                    {
                        this.Grade = 0;
                    }
                }
                else
                {
                    this.Grade = 0;
                }
            }
        }
        //End Grading

        public string Dimensions
        {
            get
            {
                return (_dimensions);
            }
            set
            {
                // CalculateShipping expects three space-separated tokens, where the first and
                // third are the two sizes, as in "5 x 4".
                _dimensions = value;
                CalculateShipping();
            }
        }

        /// <summary>
        /// Holds 0, 1, 2 or 3 as set by CalculateShipping.
        /// </summary>
        public int Shipping { get; set; } //Calculated

        public double PriceAuction { get; set; }
        public double PriceBuyNow { get; set; }
        public double PriceSuggested { get; set; }
        /// <summary>
        /// Prints two decimals in the current culture, so 12.5 shows as "12.50" or "12,50", and a
        /// price of 0 or less shows empty. Input turns a comma into a dot and parses invariantly,
        /// so either form reads back as 12.5. Empty or unparsable text stores 0.
        /// </summary>
        [KSort("N")]
        [JsonIgnore]
        public string txtPriceAuction
        {
            get
            {
                if (PriceAuction > 0D)
                {
                    return PriceAuction.ToString("F2");
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (double.TryParse(value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out double d))
                    {
                        this.PriceAuction = d;
                    }
                    else
                    {
                        this.PriceAuction = 0;
                    }
                }
                else
                {
                    this.PriceAuction = 0;
                }
            }
        }
        /// <summary>
        /// Same display and parsing rules as txtPriceAuction, applied to PriceBuyNow.
        /// </summary>
        [JsonIgnore]
        [KSort("N")]
        public string txtPriceBuyNow
        {
            get
            {
                if (PriceBuyNow > 0D)
                {
                    return PriceBuyNow.ToString("F2");
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (double.TryParse(value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out double d))
                    {
                        this.PriceBuyNow = d;
                    }
                    else
                    {
                        this.PriceBuyNow = 0;
                    }
                }
                else
                {
                    this.PriceBuyNow = 0;
                }
            }
        }
        /// <summary>
        /// Same display and parsing rules as txtPriceAuction, applied to PriceSuggested.
        /// </summary>
        [JsonIgnore]
        [KSort("N")]
        public string txtPriceSuggested
        {
            get
            {
                if (PriceSuggested > 0D)
                {
                    return PriceSuggested.ToString("F2");
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (double.TryParse(value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out double d))
                    {
                        this.PriceSuggested = d;
                    }
                    else
                    {
                        this.PriceSuggested = 0;
                    }
                }
                else
                {
                    this.PriceSuggested = 0;
                }
            }
        }
        /// <summary>
        /// These values and the price range below carry JsonIgnore, so Json.NET leaves them out of
        /// serialized cards.
        /// </summary>
        [JsonIgnore]
        public bool AiDocumented { get; set; }
        [JsonIgnore]
        public int ConfidenceLevel { get; set; }
        [JsonIgnore]
        public double? PriceLow { get; set; }
        [JsonIgnore]
        public double? PriceMed { get; set; }
        [JsonIgnore]
        public double? PriceHigh { get; set; }

        /// <summary>
        /// Reads leading digits as a whole number, so "10" gives 10. The first character found in
        /// CardDimensions.eights adds its index in eighths and ends the scan, so index 4 after "3"
        /// gives 3.5. Any other character also ends the scan, and an empty string gives 0.
        /// </summary>
        public static double sizeFromFraction(string fraction)
        {
            double n = 0;
            string f = fraction;
            foreach (char c in f)
            {
                if (c >= '0' && c <= '9')
                {
                    n *= 10.0;
                    n += (double)(c - '0');
                }
                else if (CardDimensions.eights.Contains(c.ToString()))
                {
                    int i = Array.IndexOf(CardDimensions.eights, c.ToString());
                    n += (double)i * 0.125;
                    break;
                }
                else break;
            }
            return n;
        }

        /// <summary>
        /// Copies the descriptive fields and the storage box reference from another card. Identity,
        /// grading, dimensions, prices, images and status are not copied. Memorabilia goes straight
        /// to the backing field, so Shipping is not recomputed here.
        /// </summary>
        public void CopyCommons(Card common)
        {

            category = common.category;
            quality = common.quality;
            year = common.year;
            product = common.product;
            serie = common.serie;
            cardNumber = common.cardNumber;
            Team = common.Team;
            description = common.description;
            rookie = common.rookie;
            handSigned = common.handSigned;
            _memorabilia = common.memorabilia;
            serialNumbered = common.serialNumbered;
            storeBox = common.storeBox;
            special = common.special;
        }

        /// <summary>
        /// Only the exact upper-case letters A to D pass; null or "a" fails.
        /// </summary>
        public bool QualityIsValid()
        {
            return (quality == "A" || quality == "B" || quality == "C" || quality == "D");
        }
        /// <summary>
        /// Prefixes the box position in parentheses, as in "(12) RDY …", then appends the Desc
        /// layout.
        /// </summary>
        public override string ToString()
        {
            return (storeBox != null ? "(" + storeBox.position.ToString() + ") " : "") + ToString("Desc");
        }

        /// <summary>
        /// Guid.Parse throws when the text is not a GUID.
        /// </summary>
        [JsonIgnore]
        public string guidTxt
        {
            get
            {
                return guid.ToString();
            }
            set
            {
                guid = Guid.Parse(value);
            }
        }

        /// <summary>
        /// Dereferences storeBox without a check, so the card must have a storage box.
        /// </summary>
        [JsonIgnore]
        public string FixOSSC
        {
            get
            {
                return storeBox.ToStringNiceP() + " " + SaleStatus + " " + StringYrProSet() + " " + StringNoDesc();
            }
        }
        /// <summary>
        /// Picks a layout by exact, case-sensitive name, and "kgc" returns the serialized line. An
        /// unknown name falls back to ToString(), which is Desc with the position prefix.
        /// </summary>
        public string ToString(string Format)
        {
            string str = null;
            LanguageManager lm = LanguageManager.Instance;

            if (Format == "kgc")
                return (kgc());
            if (Format == "Infos")
            {
                str = guidTxt + " " + SaleStatus + " " + StringYrProSet() + " " + StringNoDesc();
            }
            else if (Format == "Common")
            {
                string y = (year != 0 ? year.ToString() : "");
                // The quality label, Rookie and Autograph texts come from LanguageManager, so this
                // layout follows the current language.
                str = Util.noNullAddSpace(category) +
                        Util.noNullAddSpace(lm.GetCommonText("Qlty") + ":", quality) +
                        Util.noNullAddSpace(y) +
                        Util.noNullAddSpace(product) +
                        Util.noNullAddSpace(serie) +
                        Util.noNullAddSpace(Team) +
                        Util.noNullAddSpace("#", cardNumber) +
                        Util.noNullAddSpace(description) +
                        (rookie ? lm.GetCommonText("Rookie") + " " : "") +
                        (handSigned ? lm.GetCommonText("Autograph") + " " : "") +
                        Util.noNullAddSpace(memorabilia) +
                        Util.noNullAddSpace("X", serialNumbered) +
                        Util.noNullAddSpace(special);
            }
            else if (Format == "CommonPlus")
            {
                string y = (year != 0 ? year.ToString() : "");
                // Same as Common, but without category, quality and team.
                str = Util.noNullAddSpace(y) +
                        Util.noNullAddSpace(product) +
                        Util.noNullAddSpace(serie) +
                        Util.noNullAddSpace("#", cardNumber) +
                        Util.noNullAddSpace(description) +
                        (rookie ? lm.GetCommonText("Rookie") + " " : "") +
                        (handSigned ? lm.GetCommonText("Autograph") + " " : "") +
                        Util.noNullAddSpace(memorabilia) +
                        Util.noNullAddSpace("X", serialNumbered) +
                        Util.noNullAddSpace(special);
            }
            else if (Format == "Title")
                str = Title();
            else if (Format == "Desc")
            {
                str = SaleStatus + " " + StringYrProSet() + " " + StringNoDesc();
            }
            else
                return (ToString());
            return (str);
        }

        /// <summary>
        /// Builds one line for free-text search. Product, serie and team are cleaned with
        /// ftsFilter, and the flags become bracketed tags such as [RC] and [AUT].
        /// </summary>
        public string FreeTextSearch()
        {
            // Starts with the year and a space, or with a single space when the year is 0.
            string allText = (year != 0 ? year.ToString() + " " : " ");
            allText += CleanStringStuff(product, CardInternalConsts.ftsFilter) + " " +
                    CleanStringStuff(serie, CardInternalConsts.ftsFilter);
            // Guarantees a separator before the card number even when serie cleans to an empty
            // string.
            if (allText[allText.Length - 1] != ' ') allText += " ";
            if (!string.IsNullOrEmpty(cardNumber))
            {
                allText = allText + cardNumber + " ";
            }
            if (!string.IsNullOrEmpty(description))
            {
                allText = allText + description + " ";
            }
            if (!string.IsNullOrEmpty(Team))
            {
                allText = allText + CleanStringStuff(Team, CardInternalConsts.ftsFilter) + " ";
            }
            if (rookie) { allText += "[RC] "; }
            if (handSigned) { allText += "[AUT] "; }
            if (!string.IsNullOrEmpty(serialNumbered)) { allText += "[SER] "; }
            if (!string.IsNullOrEmpty(memorabilia)) { allText += "[MEM] "; }
            // Memorabilia appears twice, once as the [MEM] tag and once as its own text, followed
            // by special and the grader.
            allText = allText + Util.noNullAddSpace(memorabilia) +
                   Util.noNullAddSpace(special) +
                   Util.noNullAddSpace(Grader);
            return (allText);
        }

        /// <summary>
        /// Builds a year, product/set, card number and description query. Product and serie are
        /// merged, cleaned with webFilter, and stripped of filterProd terms.
        /// </summary>
        public string WebSearchString(string[] filterProd)
        {
            string str = (year != 0 ? year.ToString() + " " : " ");       //year
            string str1 = CleanStringStuff(product, CardInternalConsts.webFilter) + " " +
                        CleanStringStuff(serie, CardInternalConsts.webFilter);
            str1 = str1.Trim();
            if (!string.IsNullOrEmpty(str1))
            {
                if (filterProd != null)
                {
                    // Each filter term removes only its first case-insensitive match. A term is
                    // kept when it makes up the whole text, so "Chrome" with filter "Chrome"
                    // stays, while "Topps Chrome" becomes "Topps".
                    foreach (string f in filterProd)
                    {
                        int i = str1.IndexOf(f, StringComparison.InvariantCultureIgnoreCase);
                        if (i > -1)
                        {
                            if (str1.Length > f.Length)
                            {
                                str1 = str1.Substring(0, i) + str1.Substring(i + f.Length);
                                str1 = str1.Trim();
                            }
                        }
                    }
                }
                // Each part is percent-encoded on its own, so spaces inside a part become %20 and
                // the spaces between parts remain as separators.
                str = str + System.Uri.EscapeDataString(str1) + " ";
            }
            if (!string.IsNullOrEmpty(cardNumber))
            {
                str = str + System.Uri.EscapeDataString(cardNumber) + " ";
            }
            str1 = CleanStringStuff(description, CardInternalConsts.webFilter);
            if (!string.IsNullOrEmpty(str1))
            {
                str = str + System.Uri.EscapeDataString(str1) + " ";
            }
            // Drops the trailing separator, which is always present because every appended part
            // ends with a space. With a year of 0, the leading space remains.
            return (str.Substring(0, str.Length - 1));
        }

        /// <summary>
        /// Replaces upper-case tokens such as !YEAR! and !PRODUCT! in a URL template with encoded
        /// card fields. The separator replaces spaces only in the product, set, card, grader, grade
        /// and serial values; year, description and card number are inserted as returned.
        /// </summary>
        public string SpecificWebSearchString(string url, string[] filterProd, string separator)
        {
            if (url.ToUpper().Contains("!YEAR!"))
            {
                var yr = YearWebSearchString();
                url = url.Replace("!YEAR!", yr);
            }
            if (url.ToUpper().Contains("!PRODUCT!"))
            {
                var prod = ProductWebSearchString(filterProd);
                if (separator != " ")
                {
                    prod = prod.Replace(" ", separator);
                }
                url = url.Replace("!PRODUCT!", prod);
            }
            if (url.ToUpper().Contains("!SET!"))
            {
                var set = SetWebSearchString(filterProd);
                if (separator != " ")
                {
                    set = set.Replace(" ", separator);
                }
                url = url.Replace("!SET!", set);
            }
            if (url.ToUpper().Contains("!DESCRIPTION!"))
            {
                var desc = DescriptionWebSearchString();
                url = url.Replace("!DESCRIPTION!", desc);
            }
            if (url.ToUpper().Contains("!CARDNUMBER!"))
            {
                var num = CardNumberWebSearchString();
                url = url.Replace("!CARDNUMBER!", num);
            }
            if (url.ToUpper().Contains("!CARD!"))
            {
                var card = WebSearchString(filterProd);
                if (separator != " ")
                {
                    card = card.Replace(" ", separator);
                }
                url = url.Replace("!CARD!", card);
            }
            if (url.ToUpper().Contains("!GRADER!"))
            {
                var grade = GraderWebSearchString();
                if (separator != " ")
                {
                    grade = grade.Replace(" ", separator);
                }
                url = url.Replace("!GRADER!", grade);
            }
            if (url.ToUpper().Contains("!GRADE!"))
            {
                var note = GradeWebSearchString();
                if (separator != " ")
                {
                    note = note.Replace(" ", separator);
                }
                url = url.Replace("!GRADE!", note);
            }
            if (url.ToUpper().Contains("!SERIALNUMBER!"))
            {
                var serial = SerialNumberWebSearchString();
                if (separator != " ")
                {
                    serial = serial.Replace(" ", separator);
                }
                url = url.Replace("!SERIALNUMBER!", serial);
            }
            return url;
        }

        /// <summary>
        /// Year as text, or empty when the year is 0.
        /// </summary>
        public string YearWebSearchString()
        {
            if (year == 0)
            {
                return string.Empty;
            }
            else
            {
                return year.ToString();
            }
        }
        /// <summary>
        /// Grader cleaned with webFilter and percent-encoded, or empty when no grader is set.
        /// </summary>
        public string GraderWebSearchString()
        {
            string grade = string.Empty;
            string str = CleanStringStuff(Grader, CardInternalConsts.webFilter);
            if (!string.IsNullOrEmpty(str))
            {
                grade += System.Uri.EscapeDataString(str);
            }
            return grade;
        }
        /// <summary>
        /// Uses the current culture, unlike the invariant txtGrade, so 8.5 may render as "8,5". A
        /// grade of 0 gives empty.
        /// </summary>
        public string GradeWebSearchString()
        {
            if (Grade == 0)
            {
                return string.Empty;
            }
            else
            {
                return Grade.ToString();
            }
        }
        /// <summary>
        /// Keeps only the "/total" part of a two-part value, so "25/99" gives "/99", encoded as
        /// "%2F99". Other shapes are encoded whole.
        /// </summary>
        public string SerialNumberWebSearchString()
        {
            string serial = string.Empty;
            string str = CleanSerialNumberStringStuff(serialNumbered);
            if (!string.IsNullOrEmpty(str))
            {
                serial += System.Uri.EscapeDataString(str);
            }
            return serial;
        }
        /// <summary>
        /// Product alone, with the same cleaning and filter-term removal as WebSearchString.
        /// </summary>
        public string ProductWebSearchString(string[] filterProd)
        {
            string str = string.Empty;
            string text = CleanStringStuff(product, CardInternalConsts.webFilter);
            text = text.Trim();
            if (!string.IsNullOrEmpty(text))
            {
                if (filterProd != null)
                {
                    foreach (string f in filterProd)
                    {
                        int i = text.IndexOf(f, StringComparison.InvariantCultureIgnoreCase);
                        if (i > -1)
                        {
                            if (text.Length > f.Length)
                            {
                                text = text.Substring(0, i) + text.Substring(i + f.Length);
                                text = text.Trim();
                            }
                        }
                    }
                }
                str = str + System.Uri.EscapeDataString(text);
            }
            return str;
        }
        /// <summary>
        /// Serie alone, with the same cleaning and filter-term removal as WebSearchString.
        /// </summary>
        public string SetWebSearchString(string[] filterProd)
        {
            string str = string.Empty;
            string text = CleanStringStuff(serie, CardInternalConsts.webFilter);
            text = text.Trim();
            if (!string.IsNullOrEmpty(text))
            {
                if (filterProd != null)
                {
                    foreach (string f in filterProd)
                    {
                        int i = text.IndexOf(f, StringComparison.InvariantCultureIgnoreCase);
                        if (i > -1)
                        {
                            if (text.Length > f.Length)
                            {
                                text = text.Substring(0, i) + text.Substring(i + f.Length);
                                text = text.Trim();
                            }
                        }
                    }
                }
                str = str + System.Uri.EscapeDataString(text);
            }
            return str;
        }
        /// <summary>
        /// Description cleaned with webFilter and encoded, or empty.
        /// </summary>
        public string DescriptionWebSearchString()
        {
            string str = string.Empty;
            string text = CleanStringStuff(description, CardInternalConsts.webFilter);
            if (!string.IsNullOrEmpty(text))
            {
                str = str + System.Uri.EscapeDataString(text);
            }
            return str;
        }
        /// <summary>
        /// Card number encoded as is, without cleaning.
        /// </summary>
        public string CardNumberWebSearchString()
        {
            string str = string.Empty;
            if (!string.IsNullOrEmpty(cardNumber))
            {
                str = str + System.Uri.EscapeDataString(cardNumber);
            }
            return str;
        }
        /// <summary>
        /// Uses serie when it is set and product otherwise, then appends description, AUTO and RC
        /// tags, memorabilia, and the numbering total taken from getSerNumOf.
        /// </summary>
        public string WebSearchString2()
        {
            string str = (year != 0 ? year.ToString() + " " : " ");
            string str1;
            if (!string.IsNullOrEmpty(serie))
            {
                str1 = CleanStringStuff(serie, CardInternalConsts.webFilter);
            }
            else
            {
                str1 = CleanStringStuff(product, CardInternalConsts.webFilter);
            }
            if (!string.IsNullOrEmpty(str1))
            {
                str = str + System.Uri.EscapeDataString(str1) + " ";
            }
            str1 = CleanStringStuff(description, CardInternalConsts.webFilter);
            if (!string.IsNullOrEmpty(str1))
            {
                str = str + System.Uri.EscapeDataString(str1) + " ";
            }
            if (handSigned) { str += "AUTO "; }
            if (rookie) { str += "RC "; }
            str1 = CleanStringStuff(memorabilia, CardInternalConsts.webFilter);
            if (!string.IsNullOrEmpty(str1))
            {
                str = str + System.Uri.EscapeDataString(str1) + " ";
            }
            str1 = CleanStringStuff(getSerNumOf(), CardInternalConsts.webFilter);
            if (!string.IsNullOrEmpty(str1))
            {
                str = str + System.Uri.EscapeDataString(str1) + " ";
            }
            return (str.Substring(0, str.Length - 1));
        }

        /// <summary>
        /// Null becomes "". Otherwise, bracketed notes are removed, filter characters become
        /// spaces, and space runs are shortened.
        /// </summary>
        string CleanStringStuff(string text, char[] filter)
        {
            if (text == null)
            {
                text = "";
            }
            if (!string.IsNullOrEmpty(text))
            {
                int pos, posEnd;
                // Each pair Util.FoundPair reports is cut out from pos up to posEnd, repeated
                // until none is left. Parentheses go first, then square brackets.
                while (Util.FoundPair(text, "(", ")", out pos, out posEnd))
                {
                    text = text.Substring(0, pos) + text.Substring(posEnd);
                }
                while (Util.FoundPair(text, "[", "]", out pos, out posEnd))
                {
                    text = text.Substring(0, pos) + text.Substring(posEnd);
                }
                if (filter != null)
                {
                    // Every filter character is turned into a space rather than deleted, so
                    // neighbouring words stay apart.
                    for (int i = filter.Length - 1; i >= 0; i--)
                    {
                        text = text.Replace(filter[i], ' ');
                    }
                }
                // Three halving passes shrink runs of up to eight spaces to one (8→4→2→1). A run
                // of nine ends as two.
                text = text.Replace("  ", " ");
                text = text.Replace("  ", " ");
                text = text.Replace("  ", " ");
            }
            return (text);
        }


        /// <summary>
        /// For exactly one slash with text after it, returns "/" plus that text. Any other
        /// non-empty input is returned unchanged, and null or empty gives "".
        /// </summary>
        string CleanSerialNumberStringStuff(string text)
        {
            string cleanedText = string.Empty;
            if (text == null)
            {
                cleanedText = "";
            }
            if (!string.IsNullOrEmpty(text))
            {
                string[] parts = text.Split('/');
                if (parts.Count() == 2)
                {
                    if (!string.IsNullOrEmpty(parts[1]))
                    {
                        cleanedText = string.Format("/{0}", parts[1]);
                    }
                    else
                    {
                        cleanedText = text;
                    }
                }
                else
                {
                    cleanedText = text;
                }
            }
            return (cleanedText);
        }


        /// <summary>
        /// Writes one key=value field per property, separated by tabs, in the form InitFromKgc
        /// reads. It dereferences storeBox, recto and verso, so all three must be set.
        /// </summary>
        public string kgc()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("id="); sb.Append(guid.ToString()); sb.Append("\t");
            // A card without a group still writes the key with an empty value. InitFromKgc maps
            // that empty value back to Guid.Empty.
            sb.Append("group="); sb.Append((group == null ? "" : group.guid.ToString())); sb.Append("\t");
            sb.Append("SB.CategoryCode="); sb.Append(storeBox.CategoryCode); sb.Append("\t");
            sb.Append("SB.Header="); sb.Append(storeBox.Header); sb.Append("\t");
            sb.Append("SB.No="); sb.Append(storeBox.no.ToString()); sb.Append("\t");
            sb.Append("SB.Row="); sb.Append(storeBox.row.ToString()); sb.Append("\t");
            sb.Append("SB.separator="); sb.Append(storeBox.separator); sb.Append("\t");
            sb.Append("SB.position="); sb.Append(storeBox.position.ToString()); sb.Append("\t");
            sb.Append("category="); sb.Append(Util.noNull(category)); sb.Append("\t");
            sb.Append("quality="); sb.Append(Util.noNull(quality)); sb.Append("\t");
            sb.Append("year="); sb.Append(year.ToString()); sb.Append("\t");
            sb.Append("description="); sb.Append(Util.noNull(description)); sb.Append("\t");
            sb.Append("dimensions="); sb.Append(Util.noNull(Dimensions)); sb.Append("\t");
            sb.Append("product="); sb.Append(Util.noNull(product)); sb.Append("\t");
            sb.Append("serie="); sb.Append(Util.noNull(serie)); sb.Append("\t");
            sb.Append("team="); sb.Append(Util.noNull(Team)); sb.Append("\t");
            sb.Append("cardNumber="); sb.Append(Util.noNull(cardNumber)); sb.Append("\t");
            sb.Append("rookie="); sb.Append(rookie ? "1" : "0"); sb.Append("\t");
            sb.Append("handSigned="); sb.Append(handSigned ? "1" : "0"); sb.Append("\t");
            sb.Append("memorabilia="); sb.Append(Util.noNull(memorabilia)); sb.Append("\t");
            sb.Append("serialNumbered="); sb.Append(Util.noNull(serialNumbered)); sb.Append("\t");
            sb.Append("subTitle="); sb.Append(Util.noNull(subTitle)); sb.Append("\t");
            sb.Append("special="); sb.Append(Util.noNull(special)); sb.Append("\t");
            sb.Append("R.rotatedBy="); sb.Append(recto.rotatedBy.ToString()); sb.Append("\t");
            sb.Append("V.rotatedBy="); sb.Append(verso.rotatedBy.ToString()); sb.Append("\t");
            // CardsInPhoto is stored under the key CardsInSet, and InitFromKgc reads it back under
            // that same key.
            sb.Append("CardsInSet="); sb.Append(CardsInPhoto.ToString());
            return sb.ToString();
        }
        public void reset()
        {
        }
        /// <summary>
        /// Splits the line on tabs and assigns each known key, so values must not contain tabs.
        /// Missing sub-objects are created first so the SB., R. and V. keys have a target.
        /// </summary>
        private void InitFromKgc(string line)
        {
            string[] fields = line.Split('\t');

            if (storeBox == null)
            {
                storeBox = new StorageBox();
            }
            if (recto == null)
            {
                recto = new CardImage();
            }
            if (verso == null)
            {
                verso = new CardImage();
            }
            int equalPos, n = 0;
            string field, path, value;
            for (int i = 0; i < fields.Length; i++)
            {
                field = fields[i];
                equalPos = field.IndexOf('=');
                // Fields without '=' or starting with '=' are skipped. The value is everything
                // after the first '=', so it may itself contain '='. Unknown keys are ignored.
                if (equalPos > 0)
                {
                    path = field.Substring(0, equalPos);
                    value = field.Substring(equalPos + 1);
                    switch (path)
                    {
                        // The mandatory keys are id, group, the six SB. keys and category, and
                        // each one increments n. The remaining keys are optional.
                        case "id":
                            // new Guid throws on a malformed id.
                            guid = new Guid(value);
                            n++;
                            break;
                        case "group":
                            // A group is always written, as an empty string when there is none,
                            // and new Guid throws on an empty string. An empty value therefore
                            // maps to Guid.Empty.
                            groupGuid = string.IsNullOrEmpty(value) ? Guid.Empty : new Guid(value);
                            n++;
                            break;
                        case "SB.CategoryCode":
                            storeBox.CategoryCode = Util.NullIfEmpty(value);
                            n++;
                            break;
                        case "SB.Header":
                            storeBox.Header = Util.NullIfEmpty(value);
                            n++;
                            break;
                        case "SB.No":
                            storeBox.no = Util.Parse(value);
                            n++;
                            break;
                        case "SB.Row":
                            storeBox.row = Util.Parse(value);
                            n++;
                            break;
                        case "SB.separator":
                            storeBox.separator = Util.NullIfEmpty(value);
                            n++;
                            break;
                        case "SB.position":
                            storeBox.position = Util.Parse(value);
                            n++;
                            break;
                        case "category":
                            category = Util.NullIfEmpty(value);
                            n++;
                            break;
                        case "quality":
                            quality = Util.NullIfEmpty(value);
                            break;
                        case "year":
                            year = Util.Parse(value);
                            break;
                        case "team":
                            Team = Util.NullIfEmpty(value);
                            break;
                        case "description":
                            description = Util.NullIfEmpty(value);
                            break;
                        case "dimensions":
                            // The Dimensions setter recomputes Shipping while other fields may
                            // still be unread. The CalculateShipping call at the end settles the
                            // final value.
                            Dimensions = Util.NullIfEmpty(value);
                            break;
                        case "product":
                            product = Util.NullIfEmpty(value);
                            break;
                        case "serie":
                            serie = Util.NullIfEmpty(value);
                            break;
                        case "cardNumber":
                            cardNumber = Util.NullIfEmpty(value);
                            break;
                        case "rookie":
                            rookie = Util.Parse(value) != 0;
                            break;
                        case "handSigned":
                            handSigned = Util.Parse(value) != 0;
                            break;
                        case "memorabilia":
                            // Goes through kdbMemorabilia to avoid a recompute on partial data.
                            kdbMemorabilia = Util.NullIfEmpty(value);
                            break;
                        case "serialNumbered":
                            serialNumbered = Util.NullIfEmpty(value);
                            break;
                        case "subTitle":
                            subTitle = Util.NullIfEmpty(value);
                            break;
                        case "special":
                            special = Util.NullIfEmpty(value);
                            break;
                        case "R.rotatedBy":
                            recto.SetRotatedByFromString(value);
                            break;
                        case "V.rotatedBy":
                            verso.SetRotatedByFromString(value);
                            break;
                        case "CardsInSet":
                            CardsInPhoto = Util.Parse(value);
                            break;
                        default:
                            break;
                    }
                }
            }
            // n counts occurrences, not distinct keys. A line with all nine mandatory keys plus a
            // repeated id counts 10 and is rejected.
            if (n != 9)
            {
                throw new Exception("Invalid Card: Mandatory fiels missing found " + n.ToString() + " of 9");
            }
            // Status is derived, not read: RDY when BasicDocumentation passes, DOC otherwise.
            _saleStatus = (BasicDocumentation() ? "RDY" : "DOC");
            CalculateShipping();
        }
        /// <summary>
        /// Year, season, product, serie and numbering, then card number and description.
        /// </summary>
        public string Title()
        {
            return StringYrProSet() + " " + StringNoDesc();
        }

        /// <summary>
        /// Builds a listing title of at most 80 characters. Serie is preferred to product, the
        /// product is reinserted after the year when it fits, and extras are dropped once the
        /// budget runs out.
        /// </summary>
        public string eBayTitleNoMoreUsed()
        {
            string title = "";
            if (year != 0)
            {
                title = year.ToString();
                // For Hockey and Basketball the year becomes a season: 2005 gives "2005-06", and
                // 1999 gives "1999-00" via (year + 1) % 100.
                if (category == "Hockey" || category == "Basketball") { title += "-" + ((year + 1) % 100).ToString("D2"); }
                title += " ";
            }
            // Marks the position right after the year where the product may later be inserted.
            int firstBlank = title.Length;
            bool mustReouve = false;
            if (!string.IsNullOrEmpty(serie))
            {
                title = title + serie + " ";
                mustReouve = true;
            }
            else
            {
                title = title + product + " ";
            }
            if (CardsInPhoto > 1)
            {
                title = title + CardsInPhoto.ToString() + " Cards ";
            }
            title = title + description + " ";
            // When any special feature is present, every extra is appended without a length check,
            // and the final trim deals with overflow.
            if (rookie || handSigned || !string.IsNullOrEmpty(memorabilia) || !string.IsNullOrEmpty(serialNumbered))
            {
                if (rookie) { title += "Rookie "; }
                if (handSigned) { title += "Auto "; }
                if (!string.IsNullOrEmpty(memorabilia))
                {
                    title = title + memorabilia + " ";
                }
                if (!string.IsNullOrEmpty(serialNumbered))
                {
                    title = title + serialNumbered.Replace(" ", "") + " ";
                }
                if (!string.IsNullOrEmpty(Grader))
                {
                    title = title + Grader + " ";
                    string grad = this.txtGrade;
                    if (grad.Length > 0)
                    {
                        title = title + grad + " ";
                    }
                }
                if (!string.IsNullOrEmpty(Team))
                {
                    title = title + Team + " ";
                }
                if (!string.IsNullOrEmpty(cardNumber))
                {
                    title = title + "#" + cardNumber + " ";
                }
            }
            else
            {
                // l2 estimates the final length including the card number, so grader and grade are
                // added only if they still fit within 80.
                int l2 = title.Length + 1 + (string.IsNullOrEmpty(cardNumber) ? 0 : cardNumber.Length);
                if (!string.IsNullOrEmpty(Grader))
                {
                    if (l2 + Grader.Length <= 80)
                    {
                        title = title + Grader + " ";
                        l2 += Grader.Length + 1;
                    }
                    string grad = this.txtGrade;
                    if (grad.Length > 0)
                    {
                        if (l2 + grad.Length <= 80)
                        {
                            title = title + grad + " ";
                            l2 += grad.Length + 1;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(Team))
                {
                    title = title + Team + " ";
                }
                // In this branch the card number is left out for photos of several cards.
                if (!string.IsNullOrEmpty(cardNumber) && CardsInPhoto <= 1)
                {
                    title = title + "#" + cardNumber + " ";
                }
            }
            // When serie took the product's place, the product goes back in right after the year,
            // but only if the whole title stays within 80 characters.
            if (mustReouve && !string.IsNullOrEmpty(product) && title.Length <= 80 - product.Length)
            {
                title = title.Substring(0, firstBlank) +
                        product + " " +
                        title.Substring(firstBlank);
            }
            if (!string.IsNullOrEmpty(special) && title.Length <= 80 - special.Length)
            {
                title = title + special;
            }

            title = title.TrimEnd();
            // Drops trailing words until the title is at most 80 characters; the check after the
            // loop cuts anything still longer.
            while (title.Length > 80)
            {
                int l1 = title.LastIndexOf(' ');
                if (l1 > -1)
                    title = title.Substring(0, l1);
            }
            if (title.Length > 80)
                title = title.Substring(0, 80);
            return title;
        }

        /// <summary>
        /// The title is upper-cased first, so the CRC32 ignores letter case.
        /// </summary>
        public UInt32 eBayTitleCrc32NoMoreUsed()
        {
            return Crc32.Compute(eBayTitleNoMoreUsed().ToUpperInvariant());
        }

        /// <summary>
        /// Year or season, product, card number and description, each separated by a space.
        /// </summary>
        string SmallTitle()
        {
            string title = "";
            if (year != 0)
            {
                title = year.ToString();
                if (category == "Hockey" || category == "Basketball") { title += "-" + ((year + 1) % 100).ToString("D2"); }
                title += " ";
            }
            title = title + product + " " +
                    StringNoDesc();
            return title;
        }
        /// <summary>
        /// Card number and description joined by a space; null fields leave only the space.
        /// </summary>
        public string StringNoDesc()
        {
            return cardNumber + " " + description;
        }

        /// <summary>
        /// For a 2005 hockey card with product P, serie S and numbering 25/99, gives "2005-06 P S
        /// 25/99". The separators are kept even when fields are empty.
        /// </summary>
        public string StringYrProSet()
        {
            string yr = "";
            if (year != 0)
            {
                yr = year.ToString();
                if (category == "Hockey" || category == "Basketball") { yr += "-" + ((year + 1) % 100).ToString("D2"); }
                yr += " ";
            }
            yr = yr + product + " " + serie + " " + serialNumbered;
            return yr;
        }

        /// <summary>
        /// Only for a positive grade with a grader: txtGrade, a space, then the grader, so 9.5
        /// gives "9.5 " followed by the grader. Otherwise the result is empty, and
        /// CalculateShipping uses that emptiness to detect a graded card.
        /// </summary>
        public string StringGrade()
        {
            if (this.Grade > 0D && !string.IsNullOrEmpty(Grader))
            {
                return txtGrade + " " + Grader;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Returns the grade text alone, under the same grader requirement but checking the grade
        /// against zero with !=.
        /// </summary>
        public string StringProfessionalGrade()
        {
            if (this.Grade != 0D && !string.IsNullOrEmpty(Grader))
            {
                return txtGrade;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// A card is ready for sale only with a category, a quality, a product, a description and a
        /// year inside the ValrovexMain MinYear..NextYear range. A year of 0 fails this check.
        /// </summary>
        public bool BasicDocumentation()
        {
            if (!string.IsNullOrEmpty(category) &&
                !string.IsNullOrEmpty(quality) &&
                year >= ValrovexMain.MinYear && year <= ValrovexMain.NextYear &&
                !string.IsNullOrEmpty(product) &&
                !string.IsNullOrEmpty(description))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true when category and quality are both set; year and product are not checked.
        /// </summary>
        public bool YearProductAreDefined()
        {
            if (!string.IsNullOrEmpty(category) &&
                !string.IsNullOrEmpty(quality))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gives year, product and serie separated by tabs. Returns null when either text is
        /// missing or the year is below MinYear; there is no upper bound.
        /// </summary>
        public string YearTabProTabSerie()
        {
            if (year >= ValrovexMain.MinYear && !string.IsNullOrEmpty(product) && !string.IsNullOrEmpty(serie))
            {
                return year.ToString() + "\t" + product + "\t" + serie;
            }
            return null;
        }

        /// <summary>
        /// An empty stored status reads as DOC. A longer value keeps its first three characters and
        /// is then trimmed, so "RDY now" gives "RDY" and " PUB" gives "PU". Null or empty stores
        /// DOC.
        /// </summary>
        public string SaleStatus
        {
            get
            {
                if (string.IsNullOrEmpty(_saleStatus))
                {
                    return "DOC";
                }
                return _saleStatus;
            }
            set
            {
                if (value != null && value.Length > 3)
                {
                    value = value.Substring(0, 3);
                    value = value.Trim();
                }
                if (string.IsNullOrEmpty(value))
                {
                    value = "DOC";
                }
                _saleStatus = value;
            }
        }
        string _saleStatus;   //DOC, RDY, PUB, SLD
        string _actualSaleStatus;   //DOC, RDY, PUB, SLD
        /// <summary>
        /// Reading an empty value writes DOC into the field before returning it.
        /// </summary>
        [JsonIgnore]
        public string ActualSaleStatus
        {
            get
            {
                if (string.IsNullOrEmpty(_actualSaleStatus))
                {
                    _actualSaleStatus = "DOC";
                }
                return _actualSaleStatus;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    value = "DOC";
                }
                _actualSaleStatus = value;
            }
        }

        /// <summary>
        /// InitFromKgc fills only groupGuid, while kgc writes the guid of group. A loaded card
        /// therefore writes an empty group until group is set.
        /// </summary>
        [JsonIgnore]
        public Guid groupGuid;

        [JsonIgnore]
        public GroupOfCards group;

        [JsonIgnore]
        public bool isSold;
        public double? SoldPrice { get; set; }

        [JsonIgnore]
        public bool modified { get; set; }

        public StorageBox storeBox;

        public string subTitle { get; set; }

        public string CSKU { get; set; }

        public CardImage recto;
        public CardImage verso;

        /// <summary>
        /// Number of cards shown in one photo, serialized as CardsInSet. Titles add "N Cards" and
        /// drop the card number when it exceeds 1.
        /// </summary>
        public int CardsInPhoto;

        /// <summary>
        /// Priority order: a grade with a grader gives class 2, otherwise memorabilia gives 1,
        /// otherwise a card oversized by more than two inches in total gives 3, and anything else
        /// stays at 0.
        /// </summary>
        public void CalculateShipping()
        {
            this.Shipping = 0;
            if (!string.IsNullOrEmpty(StringGrade()))
            {
                this.Shipping = 2;
                return;
            }
            if (!string.IsNullOrEmpty(memorabilia))
            {
                this.Shipping = 1;
                return;
            }
            if (!string.IsNullOrEmpty(Dimensions))
            {
                string[] d = this.Dimensions.Split(' ');
                if (d.Length == 3)
                {
                    double l2 = sizeFromFraction(d[0]);
                    double l3 = sizeFromFraction(d[2]);
                    // Sums the excess over a 3.5 by 2.5 card: "5 x 4" gives 1.5 + 1.5 = 3, which
                    // is above 2, so class 3. "4 x 3" gives 1.0, which stays at 0.
                    if (l2 - 3.5 + (l3 - 2.5) > 2)
                    {
                        this.Shipping = 3;
                    }
                }
            }
        }

        /// <summary>
        /// Sorts by storage box, so both cards must have a storeBox.
        /// </summary>
        public int CompareTo(Card ca)
        {
            return (storeBox.CompareTo(ca.storeBox));
        }

        /// <summary>
        /// Looks for "sticker", ignoring case, anywhere in product, serie or special.
        /// </summary>
        public bool IsSticker()
        {
            if (!string.IsNullOrEmpty(product) && product.IndexOf("sticker", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return true;
            }
            if (!string.IsNullOrEmpty(serie) && serie.IndexOf("sticker", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return true;
            }
            if (!string.IsNullOrEmpty(special) && special.IndexOf("sticker", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return true;
            }
            return false;
        }
    }
}
