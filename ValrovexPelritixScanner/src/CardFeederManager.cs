/*
 * Tracks cards fed one at a time through a sheet feeder, keyed by an index the caller assigns, and
 * manages the JPEG files for their front and back sides. AddCard creates or refreshes an entry.
 * SetRecto and SetVerso then attach each side's image and write it to disk, either under the
 * card's guid in the output folder or under names supplied by the session's export target.
 * VerifySizes flags cards whose front area differs from the typical area, and SwitchImage
 * exchanges the two sides. SaveCardInfos writes the group and card description lines and rewrites
 * or rotates the images, while DeleteAll and RemoveCard delete the files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using log4net;
using Vintasoft.Twain;
using Emgu.Util;
using Emgu.CV;
using Emgu.CV.Structure;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix.Scanner
{
    public class CardFeederManager
    {
        /// <summary>
        /// Key = card index
        /// </summary>
        public Dictionary<int, Card> cards;
        private MCScan _mcScan;
        private ScanParams scanParams = ScanParams.Instance;
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Fill colour used where rotating a side uncovers area outside the source image.
        /// </summary>
        public Bgr BgrGray = new Bgr(Color.Gray);

        public CardFeederManager(MCScan mcScan)
        {
            _mcScan = mcScan;
            cards = new Dictionary<int, Card>();
        }
        public void Reset()
        {
            cards.Clear();
        }

        /// <summary>
        /// A new index gets a fresh card tied to group and adds one to group.cardCnt. A repeated
        /// index keeps its existing card and group and only copies the common infos again, so the
        /// count is bumped once per index.
        /// </summary>
        public void AddCard(int index, Card commonInfos, GroupOfCards group)
        {
            Card c;

            if (!cards.ContainsKey(index))
            {
                c = new Card();
                c.group = group;
                group.cardCnt++;
                cards.Add(index, c);
            }
            else
            {
                c = cards[index];
            }
            c.CopyCommons(commonInfos);
        }
        /// <summary>
        /// Points every card at the same StorageBox object, so the position updates in
        /// SaveCardInfos all act on that one box.
        /// </summary>
        public void UpdateStorageBox(StorageBox sb)
        {
            foreach (KeyValuePair<int, Card> kv in cards)
            {
                kv.Value.storeBox = sb;
            }
        }
        /// <summary>
        /// Returns the keys of cards whose front area (recto.box height times width) differs from
        /// the histogram's best average by more than the tolerance; every card needs a recto here.
        /// Example: an average of 1,000,000 with ScanSizeTol 7 gives a tolArea of 0.07 and a band
        /// of ±70,000, so a card of 1,080,000 is flagged and one of 950,000 is not.
        /// </summary>
        public int[] VerifySizes()
        {
            List<int> indexes = new List<int>();
            var sizeHisto = new SimpleHistogram(50000.0);
            double avgArea;
            double tolArea;
            Card c;

            foreach (KeyValuePair<int, Card> kv in cards)
            {
                c = kv.Value;
                sizeHisto.AddValue(c.recto.box.size.Height * c.recto.box.size.Width);
            }
            avgArea = sizeHisto.GetBestAverage();
            // ScanSizeTol is read as a percentage; the 0.01 factor turns 7 into 0.07.
            tolArea = 0.01 * _mcScan.km.Ini.ReadInt(ResNames.I_SCANNER, "ScanSizeTol", 7);
            foreach (KeyValuePair<int, Card> kv in cards)
            {
                c = kv.Value;
                if (Math.Abs(avgArea - c.recto.box.size.Height * c.recto.box.size.Width) > tolArea * avgArea)
                    indexes.Add(kv.Key);
            }
            return indexes.ToArray();
        }
        /// <summary>
        /// Writes one description file for the batch and finishes the images of each card that has
        /// both sides; cards missing a side are skipped entirely. Returns false when the output
        /// folder does not exist, and true once the loop completes.
        /// </summary>
        public bool SaveCardInfos()
        {
            bool ok = false;
            bool first = true;
            string imagesFolder = scanParams.FolderCardOutput;
            imagesFolder = _mcScan.ValidateImagesFolder(imagesFolder);
            if (Directory.Exists(imagesFolder))
            {
                // A fresh guid gives each batch its own file. It is written as .Tempkgc and
                // renamed only after the writer is closed, so the .kgc name appears only once
                // writing has ended.
                var path = Path.Combine(imagesFolder, Guid.NewGuid().ToString());
                using (StreamWriter cardInfosStream = new StreamWriter(path + ".Tempkgc"))
                {
                    foreach (KeyValuePair<int, Card> kv in cards)
                    {
                        Card c = kv.Value;
                        if (c.recto != null && c.verso != null)
                        {
                            // The first complete card sets its box position to 1 and each
                            // following one adds 1. With the single box set by UpdateStorageBox,
                            // this numbers the cards 1, 2, 3 in dictionary order, each before its
                            // line is written.
                            if (first)
                            {
                                c.storeBox.position = 1;
                                first = false;
                            }
                            else
                            {
                                c.storeBox.position++;
                            }
                            // kgcsaved makes each group's line appear once, ahead of its first
                            // card, however many cards share the group.
                            if (c.group != null && (c.group.kgcsaved == false))
                            {
                                if (!string.IsNullOrEmpty(c.group.fowardInfo))
                                {
                                    // With QR forwarding info, the description is the card's
                                    // category followed by the decoded QR description; otherwise
                                    // it is the card's common fields.
                                    c.group.Description = c.category + " " + _mcScan.QRDecoder.QRCodeDescription(c.group.fowardInfo);
                                }
                                else
                                {
                                    c.group.Description = c.ToString("Common");
                                }
                                cardInfosStream.WriteLine(c.group.kgc());
                                c.group.kgcsaved = true;
                            }

                            // Dimensions is computed from the front box, 300 and the front's own
                            // margin, and must be set before kgc() writes the card line.
                            c.Dimensions = CardDimensions.DimensionsFromScan(300, c.recto.box.size.Height, c.recto.box.size.Width, c.recto.Margin);
                            cardInfosStream.WriteLine(c.kgc());
                            // A modified side is reloaded from its file, rotated with gray fill,
                            // cropped to its box and saved over the same file. An unmodified side
                            // is only rotated in place, and only when its rotation is non-zero.
                            if (c.recto.modified)
                            {
                                using (var rImg = new Image<Bgr, byte>(c.recto.fileName).Rotate(c.recto.rotation, BgrGray, false).Copy(c.recto.box))
                                {
                                    _mcScan.SaveJPeg(rImg, c.recto.fileName);
                                }
                            }
                            else
                            {
                                if (c.recto.rotation != 0)
                                {
                                    _mcScan.LoselessRotate(c.recto);
                                }
                            }
                            if (c.verso.modified)
                            {
                                using (var rImg = new Image<Bgr, byte>(c.verso.fileName).Rotate(c.verso.rotation, BgrGray, false).Copy(c.verso.box))
                                {
                                    _mcScan.SaveJPeg(rImg, c.verso.fileName);
                                }
                            }
                            else
                            {
                                if (c.verso.rotation != 0)
                                {
                                    _mcScan.LoselessRotate(c.verso);
                                }
                            }
                        }
                    }
                    ok = true;
                }
                // With an export target the description file is discarded; otherwise it is
                // published under its final .kgc name.
                if (_mcScan.ScanSess.exportToFile != null)
                {
                    File.Delete(path + ".Tempkgc");
                }
                else
                {
                    File.Move(path + ".Tempkgc", path + ".kgc");
                }
            }
            return ok;
        }

        /// <summary>
        /// Deletes the guid-named front and back files of each card from the output folder. The
        /// first failure stops the loop, is logged and is shown to the user as a warning. Cards
        /// stay in the dictionary.
        /// </summary>
        public void DeleteAll()
        {
            string imagesFolder = scanParams.FolderCardOutput;
            imagesFolder = _mcScan.ValidateImagesFolder(imagesFolder);
            try
            {
                foreach (KeyValuePair<int, Card> kv in cards)
                {
                    Card c = kv.Value;
                    if (c.recto != null)
                        File.Delete(Path.Combine(imagesFolder, c.guid + "r.jpg"));
                    if (c.verso != null)
                        File.Delete(Path.Combine(imagesFolder, c.guid + "v.jpg"));
                }
            }
            catch (Exception e)
            {
                log.Error("Cannot delete images", e);
                ValrovexUIHelper.MsgBoxWarn(LanguageManager.Instance.GetAppText("CntDelImg") + "\n" + e.Message);
            }
        }

        /// <summary>
        /// Replaces the card's front with a new unrotated image whose box covers the whole acquired
        /// image, centred at half its width and height, then saves it as JPEG. Returns false for an
        /// unknown index, otherwise the result of SaveJPeg.
        /// </summary>
        public bool SetRecto(int index, AcquiredImage image, float margin)
        {
            bool res = false;
            if (cards.ContainsKey(index))
            {
                Card c = cards[index];
                c.recto = new CardImage();
                c.recto.rotatedBy = RotatedBy.NotRotated;
                c.recto.Margin = margin;
                c.recto.box.size.Height = image.ImageInfo.Height;
                c.recto.box.size.Width = image.ImageInfo.Width;
                c.recto.box.center.X = c.recto.box.size.Width / 2;
                c.recto.box.center.Y = c.recto.box.size.Height / 2;
                // Without an export target the file is named by the card's guid plus r.jpg in the
                // output folder, and the name is set only if that folder exists.
                if (_mcScan.ScanSess.exportToFile == null)
                {
                    string imagesFolder = scanParams.FolderCardOutput;
                    imagesFolder = _mcScan.ValidateImagesFolder(imagesFolder);
                    if (Directory.Exists(imagesFolder))
                        c.recto.fileName = Path.Combine(imagesFolder, c.guid + "r.jpg");
                }
                else
                {
                    // A front scanned after its back (NextSwitchFB) takes its back's number.
                    c.recto.fileName = (c.verso != null && _mcScan.ScanSess.exportToFile.useFrontBack)
                        ? Path.Combine(Path.GetDirectoryName(c.verso.fileName), Path.GetFileName(c.verso.fileName).Replace("_back", "_front"))
                        : _mcScan.ScanSess.exportToFile.getNextFrontName();
                }
                res = _mcScan.SaveJPeg(image, c.recto.fileName);
            }
            return res;
        }
        /// <summary>
        /// Mirrors SetRecto for the back: the same box setup, with guid plus v.jpg or the export
        /// target's next back name.
        /// </summary>
        public bool SetVerso(int index, AcquiredImage image, float margin)
        {
            bool res = false;
            if (cards.ContainsKey(index))
            {
                Card c = cards[index];
                c.verso = new CardImage();
                c.verso.rotatedBy = RotatedBy.NotRotated;
                c.verso.Margin = margin;
                c.verso.box.size.Height = image.ImageInfo.Height;
                c.verso.box.size.Width = image.ImageInfo.Width;
                c.verso.box.center.X = c.verso.box.size.Width / 2;
                c.verso.box.center.Y = c.verso.box.size.Height / 2;
                if (_mcScan.ScanSess.exportToFile == null)
                {
                    string folder = scanParams.FolderCardOutput;
                    folder = _mcScan.ValidateImagesFolder(folder);
                    if (Directory.Exists(folder))
                        c.verso.fileName = Path.Combine(folder, c.guid + "v.jpg");
                }
                else
                {
                    c.verso.fileName = _mcScan.ScanSess.exportToFile.getNextBackName();
                }
                res = _mcScan.SaveJPeg(image, c.verso.fileName);
            }
            return res;
        }
        /// <summary>
        /// Exchanges the sides of every card in the dictionary.
        /// </summary>
        public void SwitchImages()
        {
            foreach (KeyValuePair<int, Card> kv in cards)
            {
                SwitchImage(kv.Key);
            }
        }

        /// <summary>
        /// Swaps the two CardImage objects, so box, rotation and margin move with their side, then
        /// swaps their file names back so the front still owns the r file name. The three moves
        /// through a .tmp name then exchange the files on disk: for a front a_r.jpg and back
        /// a_v.jpg, a_r.jpg ends up holding the old back picture. Any failure, including a missing
        /// side, is only logged and can leave the files partly moved.
        /// </summary>
        public void SwitchImage(int index)
        {
            try
            {
                if (cards.ContainsKey(index))
                {
                    Card c = cards[index];
                    CardImage img = c.recto;
                    c.recto = c.verso;
                    c.verso = img;
                    string file = c.recto.fileName;
                    c.recto.fileName = c.verso.fileName;
                    c.verso.fileName = file;
                    File.Move(c.recto.fileName, c.recto.fileName + ".tmp");
                    File.Move(c.verso.fileName, c.recto.fileName);
                    File.Move(c.recto.fileName + ".tmp", c.verso.fileName);
                }
            }
            catch (Exception e)
            {
                log.Error("SwitchImage", e);
            }
        }
        /// <summary>
        /// Counts cards holding both sides, which are the ones SaveCardInfos processes.
        /// </summary>
        public int RectoVersoCount
        {
            get
            {
                int cnt = 0;
                foreach (KeyValuePair<int, Card> kv in cards)
                {
                    Card c = kv.Value;
                    if (c.recto != null && c.verso != null)
                        cnt++;
                }
                return cnt;
            }
        }
        public int RectoCount
        {
            get
            {
                int cnt = 0;
                foreach (KeyValuePair<int, Card> kv in cards)
                {
                    if (kv.Value.recto != null)
                        cnt++;
                }
                return cnt;
            }
        }
        public int VersoCount
        {
            get
            {
                int cnt = 0;
                foreach (KeyValuePair<int, Card> kv in cards)
                {
                    if (kv.Value.verso != null)
                        cnt++;
                }
                return cnt;
            }
        }
        /// <summary>
        /// Deletes both image files and drops the entry. A delete error is logged, and the entry is
        /// removed anyway.
        /// </summary>
        public void RemoveCard(int index)
        {
            if (cards.ContainsKey(index))
            {
                Card m = cards[index];
                try
                {
                    File.Delete(m.recto.fileName);
                    File.Delete(m.verso.fileName);
                }
                catch (Exception e)
                {
                    log.Error("RemoveCard", e);
                }
                cards.Remove(index);
            }
        }
    }
}
