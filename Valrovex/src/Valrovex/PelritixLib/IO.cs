/*
 * Gives the card-catalog helpers: shipping codes with English or French labels, dimension strings
 * in quarter inches from scan sizes, sale-status codes with icon glyphs and localized
 * descriptions, and per-location counters per status. EBTitleManager loads an ordered list of
 * title parts from the eBay ini file, builds titles of at most 80 characters from a Card, and
 * saves the order back. CardSearchWeb reads search-engine URL templates from the main ini, fills
 * them from a Card, opens the URL and remembers the last engine used.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using System.Net.Mail;
using System.Resources;
using System.Text;
using System;
using Emgu.CV;
using Emgu.CV.Structure;
using log4net;

namespace Valrovex.PelritixLib
{
  public static class CardShipping
  {
    public const int STANDARD = 0;
    public const int MEMORABILIA = 1;
    public const int GRADED = 2;
    public const int OVERSIZED = 3;

    /// <summary>
    /// Any code other than MEMORABILIA, GRADED or OVERSIZED gives the standard label. Any language
    /// other than "EN" gets the French text, but "Memorabilia" is the same in both.
    /// </summary>
    public static string TextFromCode(int ShpCode, string LngCode)
    {
      string r;
      switch (ShpCode)
      {
        case MEMORABILIA:
          r = "Memorabilia";
          break;
        case GRADED:
          r = LngCode == "EN" ? "Graded" : "Gradé";
          break;
        case OVERSIZED:
          r = LngCode == "EN" ? "Oversized" : "Surdimensionné";
          break;
        default:
          r = LngCode == "EN" ? "Standard" : "Régulier";
          break;
      }

      return r;
    }
    /// <summary>
    /// The comparison ignores case, and any text that matches none of the four names gives
    /// STANDARD.
    /// </summary>
    public static int CodeFromEnText(string Text)
    {
      int r = STANDARD;
      if (string.Compare(Text, "Standard", true) == 0) r = STANDARD;
      else if (string.Compare(Text, "Memorabilia", true) == 0) r = MEMORABILIA;
      else if (string.Compare(Text, "Graded", true) == 0) r = GRADED;
      else if (string.Compare(Text, "Oversized", true) == 0) r = OVERSIZED;
      return r;
    }
  }

  public static class CardDimensions
  {
    public static string[] eights = new[] { "", "⅛", "¼", "⅜", "½", "⅝", "¾", "⅞" };
    public static string[] quarts = new[] { "", "¼", "½", "¾" };

    public static string DimensionsFromScan(double dpi, double height, double width, double margin)
    {
      // The longer side is always reported first, whatever the scan's orientation.
      if (width > height)
      {
        //inversion
        double d = height;
        height = width;
        width = d;
      }

      double fraction = 4;

      // Both sides are rounded to the nearest quarter inch. With dpi 100, height 500, width 300
      // and margin 20: height = round(4*475/100)/4 = 4.75 and width = round(4*280/100)/4 = 2.75.
      height = Math.Round(fraction * (height - (margin + 5)) / dpi) / fraction;  // bas, enleve marge + 5 pixels(perte de carte)
      width = Math.Round(fraction * (width - margin) / dpi) / fraction;  // width, enleve marge

      string temp = Math.Floor(height).ToString("F0");
      // Because the value is already a multiple of a quarter, r is 0 to 3 and indexes quarts; 4.75
      // gives r = 3, so the result is 4¾" x 2¾".
      int r = (int)(Math.Round(fraction * (height - Math.Floor(height))));
      string dimensions = temp + quarts[r] + "\" x ";
      temp = Math.Floor(width).ToString("F0");
      r = (int)(Math.Round(fraction * (width - Math.Floor(width))));
      return dimensions + temp + quarts[r] + '\"';
    }

    public static string DimensionsToCm(string inches)
    {
      string res = "";
      if (!string.IsNullOrEmpty(inches))
      {
        // The input is expected as "H x W", so the pieces at index 0 and 2 are the two sizes. Any
        // other input with fewer than three pieces returns an empty string.
        var infos = inches.Split(' ');
        if (infos.Length > 2)
        {
          double height = Card.sizeFromFraction(infos[0]);
          double width = Card.sizeFromFraction(infos[2]);
          res = height.ToString("F1") + "cm x " + width.ToString("F1") + "cm";
        }
      }
      return res;
    }
  }

  public static class CardStatuses
  {
    public const string CS_DOC = "DOC";
    public const string CS_ASK = "ASK";
    public const string CS_RDY = "RDY";
    public const string CS_BUY = "BUY";
    public const string CS_AUC = "AUC";
    public const string CS_SLD = "SLD";
    public const string CS_SHP = "SHP";
    public const string CS_NOT = "NOT";
    public const string CS_DEL = "DEL";
    public const string CS_ERR = "ERR";

    public const string CS_EBAYF = "EBF";
    public const string CS_EBAYA = "EBA";
    public const string CS_EBAY = "EB";

    // The short names most callers use.
    public const string DOC = CS_DOC, ASK = CS_ASK, RDY = CS_RDY, BUY = CS_BUY, SLD = CS_SLD, SHP = CS_SHP, NOT = CS_NOT, EBF = CS_EBAYF, EBA = CS_EBAYA;

    /// <summary>
    /// Lists nine codes. AUC, DEL, ERR and the plain EB code are not included.
    /// </summary>
    public static string[] getStatuses()
    {
      return new string[]
      {
        CS_DOC,
        CS_ASK,
        CS_RDY,
        CS_BUY,
        CS_SLD,
        CS_SHP,
        CS_NOT,
        CS_EBAYF,
        CS_EBAYA
      };
    }

    /// <summary>
    /// Maps each status to a single private-use glyph character. Any unknown status gives a space.
    /// </summary>
    public static string getFA(string status)
    {
      char fa = ' ';
      switch (status)
      {
        case CS_DOC:
          fa = '\uF044';
          break;
        case CS_ASK:
          fa = '\uF0D0';
          break;
        case CS_RDY:
          fa = '\uF11E';
          break;
        case CS_BUY:
          fa = '\uF155';
          break;
        case CS_AUC:
          fa = '\uF0E3';
          break;
        case CS_SLD:
          fa = '\uF07A';
          break;
        case CS_NOT:
          fa = '\uF023';
          break;
        case CS_SHP:
          fa = '\uF0D1';
          break;
        case CS_DEL:
          fa = '\uF014';
          break;
        case CS_ERR:
          fa = '\uF0F1';
          break;
        case CS_EBAYF:
          fa = '\uE901';
          break;
        case CS_EBAYA:
          fa = '\uE902';
          break;
        case CS_EBAY:
          fa = '\uE900';
          break;
      }
      return fa.ToString();
    }
    /// <summary>
    /// Each status reads its text through LanguageManager by its own key. DOC, EB and any unknown
    /// status all fall through to the DOC text.
    /// </summary>
    public static string getDescription(string status)
    {

      LanguageManager lm = LanguageManager.Instance;
      switch (status)
      {
        case CS_ASK:
          return lm.GetCommonText("ASKT");
        case CS_RDY:
          return lm.GetCommonText("RDYT");
        case CS_BUY:
          return lm.GetCommonText("BUYT");
        case CS_AUC:
          return lm.GetCommonText("AUCT");
        case CS_SLD:
          return lm.GetCommonText("SLDT");
        case CS_NOT:
          return lm.GetCommonText("NOTT");
        case CS_SHP:
          return lm.GetCommonText("SHPT");
        case CS_DEL:
          return lm.GetCommonText("DELT");
        case CS_EBAYA:
          return lm.GetCommonText("EBAT");
        case CS_EBAYF:
          return lm.GetCommonText("EBFT");
        case CS_ERR:
          return lm.GetCommonText("ERRT");
      }
      return lm.GetCommonText("DOCT");
    }

    public static bool IsEBay(string status)
    {
      // Only the two eBay codes count; the plain EB code returns false.
      return status == CS_EBAYF || status == CS_EBAYA;
    }

  }

  public class CardLocation
  {
    public int dbId;
    public StorageBox sb;

    /// <summary>
    /// One slot per status, in the order of the nDOC to nEBA properties below. getTotal sums every
    /// slot.
    /// </summary>
    private int[] _statusCount = new int[11];
    public CardLocation()
    {
      sb = new StorageBox();
    }

    public int nDOC
    {
      get => _statusCount[0];
      set => _statusCount[0] = value;
    }
    public int nASK
    {
      get => _statusCount[1];
      set => _statusCount[1] = value;
    }
    public int nRDY
    {
      get => _statusCount[2];
      set => _statusCount[2] = value;
    }
    public int nBUY
    {
      get => _statusCount[3];
      set => _statusCount[3] = value;
    }
    public int nAUC
    {
      get => _statusCount[4];
      set => _statusCount[4] = value;
    }
    public int nSLD
    {
      get => _statusCount[5];
      set => _statusCount[5] = value;
    }
    public int nNOT
    {
      get => _statusCount[6];
      set => _statusCount[6] = value;
    }
    public int nDEL
    {
      get => _statusCount[7];
      set => _statusCount[7] = value;
    }
    public int nSHP
    {
      get => _statusCount[8];
      set => _statusCount[8] = value;
    }
    public int nEBF
    {
      get => _statusCount[9];
      set => _statusCount[9] = value;
    }
    public int nEBA
    {
      get => _statusCount[10];
      set => _statusCount[10] = value;
    }

    public int getTotal()
    {
      return _statusCount.Sum();
    }

    public void resetCounts()
    {
      for (int i = 0; i < _statusCount.Length; i++)
      {
        _statusCount[i] = 0;
      }
    }

    /// <summary>
    /// Each listed status adds one to its own slot. DOC, ERR, EB, null and any unknown code all
    /// count in the DOC slot.
    /// </summary>
    public void AjustCounter(string status)
    {
      switch (status)
      {
        case CardStatuses.CS_ASK:
          _statusCount[1]++;
          break;
        case CardStatuses.CS_RDY:
          _statusCount[2]++;
          break;
        case CardStatuses.CS_BUY:
          _statusCount[3]++;
          break;
        case CardStatuses.CS_AUC:
          _statusCount[4]++;
          break;
        case CardStatuses.CS_SLD:
          _statusCount[5]++;
          break;
        case CardStatuses.CS_NOT:
          _statusCount[6]++;
          break;
        case CardStatuses.CS_DEL:
          _statusCount[7]++;
          break;
        case CardStatuses.CS_SHP:
          _statusCount[8]++;
          break;
        case CardStatuses.CS_EBAYF:
          _statusCount[9]++;
          break;
        case CardStatuses.CS_EBAYA:
          _statusCount[10]++;
          break;
        default:
          _statusCount[0]++;
          break;
      }
    }

    public void AjustCounter(Card c)
    {
      AjustCounter(c.SaleStatus);
    }
  }

  public class EBTitleElement
  {
    public EBTitlePart Part;
    public bool Used;

    public override string ToString()
    {
      return EBTitleManager.PartName(Part);
    }
  }

  /// Objet accédant aux informations sur le format du titre eBay désiré
  /// Les accès sont réalisés pour sauvegarder (y compris énumération des parties inutilisées) et restaurer
  public class EBTitleManager
  {
    public EBTitleElement[] TitleParts;
    public bool upperCase;
    public bool RcRookie;

    /// <summary>
    /// The "Title" value is a flat comma list of pairs, part number then used flag. For example
    /// "0,1,5,0" gives two entries: part 0 used, part 5 unused. An empty value falls back to
    /// DefaultOrder.
    /// </summary>
    public EBTitleManager(IniWrapper iniEbay)
    {
      string s = iniEbay.Read(ResNames.I_SETUP, "Title");

      if (string.IsNullOrEmpty(s))
      {
        DefaultOrder();
      }
      else
      {
        TitleParts = new EBTitleElement[12];
        string[] argelem = s.Split(',');
        // Only complete pairs are read, because the division rounds down. Slots beyond the number
        // of pairs stay null.
        for (int i = 0; i < argelem.Length / 2; i++)
        {
          TitleParts[i] = new EBTitleElement
          {
            Part = (EBTitlePart)Util.Parse(argelem[i * 2]),
            Used = Util.Parse(argelem[i * 2 + 1]) > 0
          };
        }
      }
      upperCase = iniEbay.ReadInt(ResNames.I_SETUP, "Uppercase", 0) != 0;
      RcRookie = iniEbay.ReadInt(ResNames.I_SETUP, "RcRookie", 0) != 0;
    }

    /// <summary>
    /// Writes the same pair format the constructor reads, for example "0,1,5,0", with no trailing
    /// comma, and then saves the file.
    /// </summary>
    public void Save(IniWrapper iniEbay)
    {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < TitleParts.Length; i++)
      {
        sb.Append(((int)TitleParts[i].Part).ToString());
        sb.Append(",");
        sb.Append(TitleParts[i].Used ? "1" : "0");
        if (i < TitleParts.Length - 1)
          sb.Append(",");
      }

      iniEbay.Write(ResNames.I_SETUP, "Uppercase", upperCase ? "1" : "0");
      iniEbay.Write(ResNames.I_SETUP, "RcRookie", RcRookie ? "1" : "0");
      iniEbay.Write(ResNames.I_SETUP, "Title", sb.ToString());
      iniEbay.Save();
    }

    public static string PartName(EBTitlePart part)
    {
      switch (part)
      {
        case EBTitlePart.CardNumber:
          return "Card Number  (if defined)";
        case EBTitlePart.Description:
          return "Player Name (ie: card description)";
        case EBTitlePart.Grade:
          return "Grade (if graded)";
        case EBTitlePart.HandSigned:
          return "Auto (if hand signed)";
        case EBTitlePart.Memorabilia:
          return "Memorabilia (if defined)";
        case EBTitlePart.Product:
          return "Product (inserted after Year if not already inserted)";
        case EBTitlePart.Rookie:
          return "Rookie (if rookie)";
        case EBTitlePart.SerialNumbered:
          return "Serial Number (if numbered)";
        case EBTitlePart.Set:
          return "Set (or Product if no set)";
        case EBTitlePart.Special:
          return "Special (if defined)";
        case EBTitlePart.Team:
          return "Team (if defined)";
        case EBTitlePart.Year:
          return "Year";
      }
      return string.Empty;
    }
    private void DefaultOrder()
    {
      TitleParts = new EBTitleElement[12]
      {
        new EBTitleElement {Part = EBTitlePart.Year,           Used = true},
        new EBTitleElement {Part = EBTitlePart.Set,            Used = true},
        new EBTitleElement {Part = EBTitlePart.Description,    Used = true},
        new EBTitleElement {Part = EBTitlePart.Rookie,         Used = true},
        new EBTitleElement {Part = EBTitlePart.HandSigned,     Used = true},
        new EBTitleElement {Part = EBTitlePart.Memorabilia,    Used = true},
        new EBTitleElement {Part = EBTitlePart.SerialNumbered, Used = true},
        new EBTitleElement {Part = EBTitlePart.Grade,          Used = true},
        new EBTitleElement {Part = EBTitlePart.Team,           Used = true},
        new EBTitleElement {Part = EBTitlePart.CardNumber,     Used = true},
        new EBTitleElement {Part = EBTitlePart.Special,        Used = true},
        new EBTitleElement {Part = EBTitlePart.Product,        Used = true},
      };
    }

    /// <summary>
    /// Reused by each eBayTitle call and cleared at its start.
    /// </summary>
    private StringBuilder _sb = new StringBuilder();

    public string eBayTitle(Card c)
    {
      // Title 80 max, spaces are AFTER parts
      // default order 
      //  1.Year-Product 
      //  2.Set
      //  3.Description
      //  4.Rookie
      //  5.Auto
      //  6.Memorabilia
      //  7.Serial#
      //  8.Grade 
      //  9.Team 
      // 10.Number
      // 11.Special
      // 12.Product if not included In Set

      _sb.Clear();
      // Records where the year ends, so that a Product part later in the order is inserted right
      // after the year and not at the end.
      int last = 0;
      bool productFound = false;
      foreach (var ebparts in TitleParts)
      {
        if (ebparts.Used)
        {
          switch (ebparts.Part)
          {
            case EBTitlePart.CardNumber:
              // A card number is left out when the photo holds several cards, because one number
              // would not describe them all.
              if (string.IsNullOrEmpty(c.cardNumber) || c.CardsInPhoto > 1) continue;
              _sb.Append("#" + c.cardNumber);
              _sb.Append(" ");
              break;

            case EBTitlePart.Description:
              _sb.Append(c.description);
              _sb.Append(" ");
              break;

            case EBTitlePart.Grade:
              // When there is no grader the whole grade part is left out. The grade text is added
              // only when it is non-empty.
              if (string.IsNullOrEmpty(c.Grader)) break;
              _sb.Append(c.Grader);
              _sb.Append(" ");
              string gr = c.txtGrade;
              if (gr.Length > 0)
              {
                _sb.Append(gr);
                _sb.Append(" ");
              }
              break;

            case EBTitlePart.HandSigned:
              if (!c.handSigned) continue;
              _sb.Append("Auto ");
              break;

            case EBTitlePart.Memorabilia:
              if (string.IsNullOrEmpty(c.memorabilia)) continue;
              _sb.Append(c.memorabilia);
              _sb.Append(" ");
              break;

            case EBTitlePart.Product:
              // Product is added at most once. It is skipped if the Set part already used it, or
              // if adding it would bring the title to 80 characters or more.
              if (productFound || string.IsNullOrEmpty(c.product) || c.product.Length + _sb.Length >= 80) continue;
              _sb.Insert(last, c.product + " ");
              productFound = true;
              break;

            case EBTitlePart.Rookie:
              if (!c.rookie) continue;
              _sb.Append((RcRookie ? "RC " : "Rookie "));
              break;

            case EBTitlePart.SerialNumbered:
              if (string.IsNullOrEmpty(c.serialNumbered)) continue;
              _sb.Append(c.serialNumbered.Replace(" ", ""));
              _sb.Append(" ");
              break;

            case EBTitlePart.Set:
              // A set name is used when present. Otherwise the product stands in for it, and
              // productFound then keeps the Product part from adding it again.
              if (!string.IsNullOrEmpty(c.serie))
              {
                _sb.Append(c.serie);
                _sb.Append(" ");
              }
              else if (!productFound)
              {
                _sb.Append(c.product);
                _sb.Append(" ");
                productFound = true;   // évite duplicata
              }
              if (c.CardsInPhoto > 1)
              {
                _sb.Append(c.CardsInPhoto.ToString());
                _sb.Append(" Cards ");
              }
              break;

            case EBTitlePart.Special:
              if (string.IsNullOrEmpty(c.special)) continue;
              _sb.Append(c.special);
              _sb.Append(" ");
              break;

            case EBTitlePart.Team:
              if (string.IsNullOrEmpty(c.Team)) continue;
              _sb.Append(c.Team);
              _sb.Append(" ");
              break;

            case EBTitlePart.Year:
              if (c.year == 0) continue;
              _sb.Append(c.year.ToString());
              // These two categories use a season: 2019 becomes "2019-20". The modulo gives "00"
              // for 2099.
              if (c.category == "Hockey" || c.category == "Basketball")
              {
                _sb.Append("-");
                _sb.Append(((c.year + 1) % 100).ToString("D2"));
              }
              _sb.Append(" ");
              last = _sb.Length;
              break;
          }
        }
        // Stops adding parts once the text passes 80 characters. Parts skipped with continue do
        // not reach this check, but they add nothing.
        if (_sb.Length > 80) break;
      }

      string title = _sb.ToString().TrimEnd();
      // Drops whole words from the end until the title fits. A single word longer than 80
      // characters is then cut at exactly 80 by the check below.
      while (title.Length > 80)
      {
        int i = title.LastIndexOf(' ');
        if (i > -1)
          title = title.Substring(0, i);
        else
          break;
      }

      if (title.Length > 80)
        title = title.Substring(0, 80);

      if (upperCase) return title.ToUpperInvariant();
      return title;
    }

    public uint eBayTitleCrc32(Card c)
    {
      // The title is upper-cased before the checksum, so the result is the same whether or not the
      // upperCase setting is on.
      return Crc32.Compute((eBayTitle(c)).ToUpperInvariant());
    }
    public static uint eBayTitleCrc32(string title)
    {
      // Gives the same value as the Card overload when passed that card's title, in any letter
      // case.
      return Crc32.Compute(title.ToUpperInvariant());
    }

    public void Reset()
    {
      DefaultOrder();
    }
  }

  public static class CardSearchWeb
  {
    /// <summary>
    /// "Choices" is a comma-separated list of engine names. The button stays untouched when the
    /// list is empty, and otherwise it selects the saved "Last" engine if it is still listed, or
    /// the first one.
    /// </summary>
    public static void InitDropDownButton(ValrovexMain km, Valrovex.PelritixUILib.kDropDownButton kddb)
    {
      var choices = km.Ini.Read(ResNames.I_SEARCH, "Choices");

      if (!string.IsNullOrEmpty(choices))
      {
        var engines = choices.Split(',');
        if (engines.Length >= 1)
        {
          kddb.Visible = true;

          kddb.Items.Clear();
          kddb.Items.AddRange(engines);

          var last = km.Ini.Read(ResNames.I_SEARCH, "Last");
          if (engines.Contains(last))
          {
            kddb.Text = last;
          }
          else
          {
            kddb.Text = engines[0];
          }
        }
      }
    }

    public static void DoWebSearch(ValrovexMain km, Card c, string searchEngine)
    {
      // The engine's name is the ini key for its URL template, and "<name>Sep" gives the word
      // separator, which defaults to a space.
      var url = km.Ini.Read(ResNames.I_SEARCH, searchEngine);
      var sep = km.Ini.Read(ResNames.I_SEARCH, searchEngine + "Sep");
      if (string.IsNullOrEmpty(sep))
        sep = " ";

      // A template with !CARD2! just gets the card's second search string, with spaces changed to
      // the separator. Other templates are filled by SpecificWebSearchString with an exclusion
      // list.
      if (url.IndexOf("!CARD2!") > -1)
      {
        var search2 = c.WebSearchString2();
        if (sep != " ")
          search2 = search2.Replace(" ", sep);
        url = url.Replace("!CARD2!", search2);
      }
      else
      {
        string strExcl = km.Ini.Read(ResNames.I_SEARCH, searchEngine + "FltPro");
        // "Base Set" is always excluded, along with any comma-separated terms from "<name>FltPro".
        if (strExcl == null)
        {
          strExcl = "Base Set";
        }
        else
        {
          strExcl += ",Base Set";
        }

        var excl = strExcl.Split(',');
        url = c.SpecificWebSearchString(url, excl, sep);
      }
      // The filled URL is started as a process, which opens it with the shell's default handler.
      System.Diagnostics.Process.Start(url);

      // The ini is written only when the engine differs from the stored one.
      if (km.Ini.Read(ResNames.I_SEARCH, "Last") != searchEngine)
        km.Ini.Write(ResNames.I_SEARCH, "Last", searchEngine);
    }

  }
}
