/*
 * Imports a semicolon-separated card list into the card database, one card per line after the
 * header line. For each line Go finds the front image and derives the back image name from it. It
 * copies both into a dated folder under the images folder, builds a Card with parsed location,
 * year, product, flags, quality and price, and inserts it with its group link under CardsDBLock.
 * Groups and storage locations are collected in instance fields across all lines and written only
 * once the whole file is done. Both collections are then cleared so the same object can import
 * another file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

using log4net;
namespace GarteLix.DB
{
    public class ImportWelvavel
    {
        /// <summary>
        /// Supplies the images folder, the shared CardsDBLock and the card, group and location
        /// tables that every insert goes through.
        /// </summary>
        private DBManager _dbMan;
        /// <summary>
        /// Column positions in a split line; Go needs at least 15 columns, indices 0 to 14.
        /// </summary>
        private const int F_ID = 0;
        private const int F_PACKAGE = 1;
        private const int F_LOCATION = 2;
        private const int F_IMGPATH = 3;
        private const int F_QUALITY = 4;
        private const int F_SPORT = 5;
        private const int F_BRAND = 6;
        private const int F_CARDTYPE = 7;
        private const int F_PLAYERNAME = 8;
        private const int F_CARDNO = 9;
        private const int F_YEAR = 10;
        private const int F_SERIE = 11;
        private const int F_DESCRIPTION = 12;
        private const int F_VALUE = 13;
        private const int F_VALDATE = 14;
        /// <summary>
        /// Distinct SBLocation values touched by the current file, handed to UpdateLocationsStats
        /// after the last line.
        /// </summary>
        private List<string> _SBLocations = new List<string>();
        /// <summary>
        /// Cutoff for the price uplift: values dated on or after this day are multiplied by 1.40.
        /// </summary>
        private DateTime _PremJanvier2014 = new DateTime(2014, 1, 1);
        /// <summary>
        /// One group per distinct package column value, keyed by that value. Cards get the group's
        /// guid at once, but SaveGroups inserts the groups only at the end, so cardCnt is complete.
        /// </summary>
        private Dictionary<string, GroupOfCards> _Groups = new Dictionary<string, GroupOfCards>();
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ImportWelvavel(DBManager dbMan)
        {
            _dbMan = dbMan;
        }
        /// <summary>
        /// A file that cannot be read is only logged; a failing line is logged and skipped, so one
        /// bad line does not stop the rest.
        /// </summary>
        public void Go(string FileName)
        {

            log.Info("Importing file " + FileName);
            string[] fields = null;
            try
            {
                fields = File.ReadAllLines(FileName);
            }
            catch (Exception Ex)
            {
                log.Error("Nor able to read lines of " + FileName, Ex);
            }

            if (fields != null)
            {
                log.Info("Lines to process " + fields.Length);
                // Starts at 1 so the first line, the column header, is not imported.
                for (int i = 1; i < fields.Length; i++)
                {
                    Console.WriteLine(i + ": " + fields[i]);
                    try
                    {
                        string[] fld = fields[i].Split(';');
                        // Lines with fewer than 15 columns are logged as errors; extra columns are
                        // ignored.
                        if (fld.Length >= 15)
                        {
                            // Rewrites a fixed folder prefix in the image path to the share the
                            // images are read from; paths without that prefix are used as given.
                            string recImgPath = fld[F_IMGPATH].Replace(@"P:\UNCOMPRESSED_QUAVEVO_CARDS_RESIZE\", @"\\imagehost.example\IMPORT_IMG_SOURCE\");
                            string versoImgPath;
                            if (File.Exists(recImgPath))
                            {
                                int l = recImgPath.Length;
                                // Takes the three characters before the last four, read as a
                                // counter before a four-character extension such as .jpg. The back
                                // image is the next counter, so ...041.jpg gives ...042.jpg.
                                string Rno = recImgPath.Substring(l - 7, 3);
                                versoImgPath = recImgPath.Substring(0, l - 7) + (Util.Parse(Rno) + 1).ToString("D3") + ".jpg";

                            }
                            else
                            {
                                log.Error("Recto image not found line " + i + " " + fld[F_IMGPATH]);
                                // Without a front image the whole line is skipped and nothing is
                                // copied or inserted.
                                continue;
                            }

                            DateTime fileDT = File.GetCreationTime(recImgPath);
                            // The front image's creation date picks the folder, year then month
                            // and day, so a file created on the seventh of March lands in its year
                            // folder under 0307. This relative part is also stored with the card.
                            string rltPath = Path.Combine(fileDT.Year.ToString(), fileDT.Month.ToString("D2") + fileDT.Day.ToString("D2"));
                            string absPath = Path.Combine(_dbMan.Km.ImagesFolder, rltPath);
                            if (!Directory.Exists(absPath))
                            {
                                Directory.CreateDirectory(absPath, ValrovexMain.DirectorySecurity);
                            }


                            Card cd = new Card();
                            cd.recto = new CardImage();
                            cd.verso = new CardImage();

                            GroupOfCards gr;
                            // The first line of a package creates its group, dated from that
                            // line's image creation time; later lines reuse it.
                            if (!_Groups.ContainsKey(fld[F_PACKAGE]))
                            {
                                gr = new GroupOfCards();
                                gr.Description = "QUAVEVO import " + fld[F_PACKAGE];
                                // A trailing M, S or P in the package code is replaced by a word,
                                // so package 12M gives a description ending in 12 Mix. An empty
                                // package field throws here and the line is logged as a problem.
                                if (fld[F_PACKAGE][fld[F_PACKAGE].Length - 1] == 'M')
                                {
                                    gr.Description = gr.Description.Substring(0, gr.Description.Length - 1) + " Mix";
                                }
                                if (fld[F_PACKAGE][fld[F_PACKAGE].Length - 1] == 'S')
                                {
                                    gr.Description = gr.Description.Substring(0, gr.Description.Length - 1) + " Serie";
                                }
                                if (fld[F_PACKAGE][fld[F_PACKAGE].Length - 1] == 'P')
                                {
                                    gr.Description = gr.Description.Substring(0, gr.Description.Length - 1) + " Player";
                                }
                                gr.fowardInfo = "";
                                gr.UtcDtCreate = fileDT.ToUniversalTime();
                                _Groups.Add(fld[F_PACKAGE], gr);
                            }
                            else
                            {
                                gr = _Groups[fld[F_PACKAGE]];
                            }
                            cd.groupGuid = gr.guid;
                            gr.cardCnt++;
                            cd.storeBox = new StorageBox();
                            // The location column is fixed-width: 0-1 category, 2 header, 3-6 box
                            // number, 8-9 row, 10 separator and 11-13 position, with character 7
                            // skipped. HKA0012-03-005 splits into HK, A, 0012, 03, - and 005. A
                            // column shorter than 14 characters throws, and the line is skipped.
                            cd.storeBox.CategoryCode = fld[F_LOCATION].Substring(0, 2);
                            cd.storeBox.Header = fld[F_LOCATION].Substring(2, 1);
                            cd.storeBox.no = Util.Parse(fld[F_LOCATION].Substring(3, 4));
                            cd.storeBox.row = Util.Parse(fld[F_LOCATION].Substring(8, 2));
                            // F_YEAR and F_SERIE serve here as the plain character offsets 10 and
                            // 11, not as column indices.
                            cd.storeBox.separator = fld[F_LOCATION].Substring(F_YEAR, 1);
                            cd.storeBox.position = Util.Parse(fld[F_LOCATION].Substring(F_SERIE, 3));
                            // Keeps each location once, however many cards land in it.
                            if (!_SBLocations.Contains(cd.storeBox.SBLocation))
                            {
                                _SBLocations.Add(cd.storeBox.SBLocation);
                            }
                            int val = Util.Parse(fld[F_YEAR]);
                            // Zero is accepted and stored. Any other year outside 1912 to 2015 is
                            // logged and left off the card, so 1890 warns and the card keeps its
                            // default year.
                            if ((val != 0) && ((val < 1912) || (val > 2015)))
                            {
                                log.Warn("Invalid year line " + i + " : " + fld[F_YEAR]);
                            }
                            else
                            {
                                cd.year = val;
                            }
                            cd.product = ValrovexUIHelper.TextCap(fld[F_BRAND]).Trim();
                            cd.serie = ValrovexUIHelper.TextCap(fld[F_SERIE]).Trim();
                            // Brand and series merge into product: an empty brand, or a brand
                            // already inside the series text, gives just the series; otherwise it
                            // is brand then series, so Alpha and Gold give Alpha Gold. serie is
                            // then cleared, leaving the combined text only in product.
                            if ((string.IsNullOrEmpty(cd.product)) || (cd.serie.IndexOf(cd.product) > -1))
                            {
                                cd.product = cd.serie;
                            }
                            else
                            {
                                cd.product = cd.product + " " + cd.serie;
                            }
                            cd.serie = null;
                            cd.description = ValrovexUIHelper.TextCap(fld[F_PLAYERNAME]);
                            cd.cardNumber = fld[F_CARDNO];
                            // Card type is matched by substring, so one value can set several
                            // flags. When more than one memorabilia or special keyword appears,
                            // the one tested last wins, so Jersey and Memorabilia together give
                            // Memorabilia.
                            if (!string.IsNullOrEmpty(fld[F_CARDTYPE]))
                            {

                                if ((fld[F_CARDTYPE].IndexOf("Autograph") > -1) || (fld[F_CARDTYPE].IndexOf("Signature") > -1))
                                {
                                    cd.handSigned = true;
                                }
                                if ((fld[F_CARDTYPE].IndexOf("Rookie") > -1))
                                {
                                    cd.rookie = true;
                                }
                                if (fld[F_CARDTYPE].IndexOf("Serial Numbered") > -1)
                                {
                                    // Takes the digits around the first slash in the description
                                    // as the serial numbering, so Gold 25/99 parallel gives 25/99.
                                    // No slash, or a slash at position 0, leaves it unset.
                                    string descLower = fld[F_DESCRIPTION];
                                    int idx = descLower.IndexOf('/');
                                    if (idx > 0)
                                    {
                                        int start = idx - 1;
                                        // Walks left over digits, stopping at the string start;
                                        // start++ then moves back onto the first digit.
                                        while (Char.IsDigit(descLower[start]))
                                        {
                                            start--;
                                            if (start == -1)
                                            {
                                                break;
                                            }
                                        }
                                        start++;
                                        int end = idx + 1;
                                        // Walks right over digits up to the end of the string; end
                                        // is the exclusive bound for Substring.
                                        while (Char.IsDigit(descLower[end]))
                                        {
                                            end++;
                                            if (end == descLower.Length)
                                            {
                                                break;
                                            }
                                        }
                                        cd.serialNumbered = descLower.Substring(start, end - start);
                                    }

                                }
                                if (fld[F_CARDTYPE].IndexOf("Jersey") > -1)
                                {
                                    cd.memorabilia = "Jersey";
                                }
                                if (fld[F_CARDTYPE].IndexOf("Young Guns") > -1)
                                {
                                    cd.special = "Youg Guns";
                                }
                                if (fld[F_CARDTYPE].IndexOf("Memorabilia") > -1)
                                {
                                    cd.memorabilia = "Memorabilia";
                                }
                                if (fld[F_CARDTYPE].IndexOf("Piece of Authentic") > -1)
                                {
                                    cd.memorabilia = "Piece of Authentic";
                                }
                                if (fld[F_CARDTYPE].IndexOf("Grade") > -1)
                                {
                                    cd.special = "Grade";
                                }
                                if (fld[F_CARDTYPE].IndexOf("Insert") > -1)
                                {
                                    cd.special = "Insert";
                                }




                            }
                            cd.category = fld[F_SPORT];
                            cd.quality = fld[F_QUALITY];
                            // IndexOf on ABCD accepts any substring, such as B or BC; an empty
                            // value or anything else becomes A.
                            if ((string.IsNullOrEmpty(cd.quality)) || ("ABCD".IndexOf(cd.quality) == -1))
                            {
                                cd.quality = "A";
                            }
                            double val2;
                            // Comma decimals are turned into dots and parsed with the invariant
                            // culture, so 12,50 reads as 12.5; an unparsable value becomes 0.
                            if (!double.TryParse(fld[F_VALUE].Replace(',', '.'), System.Globalization.NumberStyles.Number,
                                     System.Globalization.CultureInfo.InvariantCulture, out val2))
                            {
                                val2 = 0;
                            }
                            cd.PriceBuyNow = val2;
                            // F_YEAR doubles as the minimum length 10 of a date laid out like
                            // yyyy-MM-dd, read from positions 0-3, 5-6 and 8-9.
                            if (fld[F_VALDATE].Length >= F_YEAR)
                            {
                                DateTime dat = new DateTime(Util.Parse(fld[F_VALDATE].Substring(0, 4)),
                                                            Util.Parse(fld[F_VALDATE].Substring(5, 2)),
                                                            Util.Parse(fld[F_VALDATE].Substring(8, 2)));
                                if (dat >= _PremJanvier2014)
                                {
                                    // Values dated on or after _PremJanvier2014 get a 40 percent
                                    // uplift rounded to cents, so 10 becomes 14.
                                    cd.PriceBuyNow = Math.Round(((double)cd.PriceBuyNow) * 1.40, 2);
                                }
                            }
                            // Small positive prices are raised to a 0.25 floor after the uplift,
                            // while zero stays zero; 0.10 uplifted to 0.14 becomes 0.25.
                            if ((cd.PriceBuyNow > 0.005) && (cd.PriceBuyNow < 0.25))
                            {
                                cd.PriceBuyNow = 0.25;
                            }
                            // RDY when BasicDocumentation returns true, DOC otherwise.
                            cd.SaleStatus = (cd.BasicDocumentation() ? "RDY" : "DOC");
                            // Destination names come from the card's guid with r and v suffixes,
                            // so each import copies into new files. A failing front copy throws
                            // and skips the line before any insert.
                            cd.recto.fileName = Path.Combine(absPath, cd.guid.ToString() + "r.jpg");
                            cd.verso.fileName = Path.Combine(absPath, cd.guid.ToString() + "v.jpg");
                            File.Copy(recImgPath, cd.recto.fileName);
                            // A missing back image only warns. The card is still inserted, with
                            // verso.fileName naming a file that was not copied.
                            if (!File.Exists(versoImgPath))
                            {
                                log.Warn("Verso image not found line " + i + ": " + versoImgPath);
                            }
                            else
                            {
                                File.Copy(versoImgPath, cd.verso.fileName);
                            }
                            // The card and its group link are inserted together under CardsDBLock,
                            // the lock SaveGroups also takes, so the two inserts are not
                            // interleaved with other work holding it.
                            lock (_dbMan.CardsDBLock)
                            {
                                _dbMan.kdbCards.InsertCard(cd, rltPath, null);
                                _dbMan.kdbGroupsCards.InsertGroupCard(cd);
                            }
                        }
                        else
                        {
                            log.Error("Not enough fields line " + i);
                        }
                    }
                    catch (Exception Ex)
                    {
                        // Any exception on a line, including parse and copy failures, is logged
                        // with the line number, and the loop moves to the next line.
                        log.Error("Problem with line " + i, Ex);
                    }
                }
                // Location stats are refreshed once per file, after all cards are inserted, and
                // only for the locations this file touched.
                if (_SBLocations.Count > 0)
                {
                    log.Info("UPDATING LOCATIONS");
                    _dbMan.kdbLocations.UpdateLocationsStats(_SBLocations, _dbMan.kdbCards);
                    _SBLocations.Clear();
                }

                if (_Groups.Count > 0)
                {
                    log.Info("SAVING GROUPS");
                    // Groups are written only now, once each cardCnt reflects every line; clearing
                    // afterwards keeps a second Go call from inserting them again.
                    SaveGroups();
                    _Groups.Clear();    
                }
            }

        }
        /// <summary>
        /// Inserts every collected group under CardsDBLock with today's date; Go clears _Groups
        /// afterwards.
        /// </summary>
        private void SaveGroups()
        {
            lock (_dbMan.CardsDBLock)
            {
                foreach (KeyValuePair<string, GroupOfCards> kvp in _Groups)
                {
                    _dbMan.kdbGroups.InsertGroup(kvp.Value, null, DateTime.Today);

                }
            }

        }


    }
}
