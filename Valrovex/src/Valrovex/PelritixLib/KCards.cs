/*
 * Defines card storage locations and card group records. StorageBox places a card by category,
 * header, number, row, separator letter and position. It round-trips through the dash-joined
 * SBLocation string, orders locations field by field, steps to the next separator and renders
 * several text forms. GroupOfCards keeps group metadata as one tab-separated line of key=value
 * pairs, which kgc writes and the line constructor parses. KSort is a property attribute carrying
 * a genre string.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using Emgu.CV.Util;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Valrovex.PelritixLib
{
    public class StorageBox
    {
        [JsonIgnore]
        public string CategoryCode;         // JBX, deck, KLD  Categorie
        [JsonIgnore]
        public string Header;               // A, AB, AC etc   En-tete
        [JsonIgnore]
        public int no;                      // 1, 12, 123   dossier
        [JsonIgnore]
        public int row;                     // 0,1,2,...    slice
        [JsonIgnore]
        public string separator;            // A..Z         numero de feuille a l'interieur du slice
        [JsonIgnore]
        public int cardsPerSection;         // nombre de cards dans cette section (optionnel)

        /// <summary>
        /// position and SBLocation are the only members left for JSON, so position travels beside
        /// the location string rather than inside it.
        /// </summary>
        public int position;                // position de la carte dans la section

        public string SBLocation            // pour serialisation et deserialisation en une chaine
        {
            get { return CategoryCode + "-" + Header + "-" + no.ToString() + "-" + row.ToString() + "-" + separator; }
            set
            {
                // Pieces are assigned left to right, and fields beyond the number of pieces keep
                // their old values; "JBX-AB-12-3-C" gives JBX, AB, 12, 3 and C.
                string[] tab = value.Split(new char[] { '-' });
                if (tab.Length >= 1)
                    CategoryCode = tab[0];
                if (tab.Length >= 2)
                    Header = tab[1];
                if (tab.Length >= 3)
                    no = Util.Parse(tab[2]);
                if (tab.Length >= 4)
                    row = Util.Parse(tab[3]);
                if (tab.Length >= 5)
                    separator = tab[4];
            }
        }
        public int CompareTo(StorageBox s)
        {
            // Orders by category, header, number, row, separator, then position, comparing each
            // field only when all earlier ones are equal.
            StorageBox a = this;
            if (a.CategoryCode != s.CategoryCode)
                return a.CategoryCode.CompareTo(s.CategoryCode);
            if (a.Header != s.Header)
                return a.Header.CompareTo(s.Header);
            if (a.no != s.no)
                return a.no.CompareTo(s.no);
            if (a.row != s.row)
                return a.row.CompareTo(s.row);
            if (a.separator != s.separator)
                return a.separator.CompareTo(s.separator);
            return a.position.CompareTo(s.position);
        }

        public void Increment()
        {
            // Steps the letter forward, as C to D; after Z it wraps to A on the next row, so Z on
            // row 3 becomes A on row 4. Either way, the new section starts at position 0.
            if (separator.CompareTo("Z") == 0)
            {
                separator = "A";
                row++;
            }
            else
            {
                // Only the first character is advanced, so a longer separator loses its other
                // characters.
                char c = separator[0];
                c++;
                separator = c.ToString();
            }
            position = 0;
        }

        public string ToStringNice()
        {
            // Formatted location followed by the position after a space; ToStringNiceP puts the
            // position in parentheses instead.
            return ToString(ValrovexConst.BOXNUMBER_FORMAT, ValrovexConst.BOXROW_FORMAT) + " " + position.ToString();
        }
        public string ToStringNiceP()
        {
            return ToString(ValrovexConst.BOXNUMBER_FORMAT, ValrovexConst.BOXROW_FORMAT) + " (" + position.ToString() + ")";
        }

        public override string ToString()
        {
            // Category JBX, header AB, number 12, row 3 and separator C give "JBX AB12 R3 C";
            // ToCompactString below gives "JBXAB12R3C".
            return CategoryCode + " " + Header + no.ToString() + " R" + row.ToString() + " " + separator;
        }
        public string ToString(string BoxFormat, string RowFormat)
        {
            return CategoryCode + " " + Header + no.ToString(BoxFormat) + " R" + row.ToString(RowFormat) + " " + separator;
        }
        public string ToTextString(string BoxFormat, string RowFormat)
        {
            LanguageManager lm = LanguageManager.Instance;
            // Same pieces as the formatted ToString, with the box, row and letter words taken from
            // LanguageManager's common texts and the letter quoted.
            return lm.GetCommonText("Box") + " " + CategoryCode + " " + Header + no.ToString(BoxFormat) + " " + lm.GetCommonText("Row") + row.ToString(RowFormat) + " " + lm.GetCommonText("Letter") + " \"" + separator + "\"";
        }
        public string ToCompactString()
        {
            return CategoryCode + Header + no.ToString() + "R" + row.ToString() + separator;
        }
        public string ToLikeString()
        {
            // Builds an SBLocation prefix ending in -%, stopping at the first empty header, zero
            // number, zero row or empty separator; number 12 with row 0 gives "JBX-AB-12-%".
            string res = CategoryCode;
            if( ! String.IsNullOrEmpty(Header))
            {
                res += "-" + Header;
                if (no != 0)
                {
                    res += "-" + no.ToString();
                    if (row != 0)
                    {
                        res += "-" + row.ToString();
                        if (!String.IsNullOrEmpty(separator))
                        {
                            res += "-" + separator;
                        }
                    }
                }
            }
            res += "-%";
            return res;
        }
        public string ToStringBoxOnly(string BoxFormat)
        {
            return CategoryCode + " " +Header + no.ToString(BoxFormat);
        }

    }

    public class GroupOfCards
    {
        public Guid guid;  // id
        private string _type;     // ip zip mevo Gbill
        private string _status;   // gree meva faked altered [proxy non pris en compte]
        public int Documented;      // 0=aucune maj 1=year 2=refs 3=les 2
        private string _fowardInfo;   // gestion des CC - a quelle carte on transfert, ou null - info seulement a la racine - pour viewer CCA et CCT
        public string Description;
        public bool kgcsaved;

        public int cardCnt;
        public string UserNotes;
        public DateTime UtcDtCreate; // date cration du groupe
        public int year, month, day;  // date sale, qq ues conversios - partagable avec card.year

        public GroupOfCards()
        {
            // A new group gets the current UTC time, a fresh guid and "---" for type and status.
            // The line constructor sets none of these, so fields absent from the line stay at
            // their type defaults.
            UtcDtCreate = DateTime.UtcNow;
            guid = Guid.NewGuid();
            _type = "---";
            _status = "---";
            Documented = 0;
        }

        public GroupOfCards(string line)
        {
            string[] cols = line.Split(new char[] { '\t' });
            foreach (string col in cols)
            {
                int idx = col.IndexOf('=');
                // Skips columns with no '=' or with '=' first. The value is everything after the
                // first '=', so it may itself contain '='. Unknown keys are ignored.
                if (idx <= 0)
                    continue;
                string code = col.Substring(0, idx);
                string content = col.Substring(idx + 1);
                switch (code)
                {
                    case "#id": guid = new Guid(content); break;
                    case "type": _type = content; break;
                    case "status": _status = content; break;
                    case "docu": Documented = Util.Parse(content); break;
                    case "forward": _fowardInfo = content; break;
                    case "description": Description = content; break;
                }
            }
        }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
        public string status
        {
            get { return _status; }
            set { _status = value; }
        }
        public string fowardInfo  // CC
        {
            get { return _fowardInfo; }
            set { _fowardInfo = value; }
        }

        public string kgc()
        {
            // Writes the six keys the line constructor reads, in the same form, so feeding the
            // result back restores them; cardCnt, notes, dates and kgcsaved are not written.
            StringBuilder sb = new StringBuilder();
            sb.Append("#id=");
            sb.Append(guid.ToString());
            sb.Append("\ttype=");
            sb.Append(_type);
            sb.Append("\tstatus=");
            sb.Append(_status);
            sb.Append("\tdocu=");
            sb.Append(Documented.ToString());
            sb.Append("\tforward=");
            sb.Append(Util.noNull(_fowardInfo));
            sb.Append("\tdescription=");
            sb.Append(Util.noNull(Description));
            return sb.ToString();
        }
        public int SetDocumentationLevel(Card c)
        {
            // Year, product and serie add 1; card number and description add 2; both give 3. A
            // card with only year 1994, product and serie set yields 1. The result replaces
            // Documented.
            int doc = 0;
            if (c.year!= 0 && !String.IsNullOrEmpty(c.product) && !String.IsNullOrEmpty(c.serie))
                doc += 1;
            if (!String.IsNullOrEmpty(c.cardNumber) && !String.IsNullOrEmpty(c.description))
                doc += 2;
            Documented = doc;
            return Documented;
        }
    }

    /// <summary>
    /// Can be placed only on properties; the genre given at construction stays readable and
    /// writable through Genre.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KSort : Attribute
    {
        private string genre;

        public KSort(string genre)
        {
            this.genre = genre;
        }

        public string Genre
        {
            get { return genre; }
            set { genre = value; }
        }
    }
    public class Oth
    {
        public string kLoc
        {
            get; set;
        }
    }

    /// <summary>
    /// Has the same kLoc property as Oth plus vc, without deriving from Oth.
    /// </summary>
    public class OthVirtualCateg
    {
        public string kLoc
        {
            get; set;
        }
        public string vc
        {
            get; set;
        }
    }
}
