/*
 * Finds several cards on whole-page flatbed scans, pairs each front with its back, and saves each
 * card's crop. ProcessRectoImage starts a new set from the front scan, optionally reading a group
 * instruction QR code. ProcessVersoImage then matches each back found on the reverse scan to the
 * nearest front, and SaveCards crops both sides from the two full images and writes the
 * description file. Detection in getBestCards runs every crop recipe through the ScanCardCropper
 * and keeps the winning card size. The cards dictionary and _cardCount are shared by these calls,
 * so the front must be processed before the back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using log4net;
using Emgu.Util;
using Emgu.CV.Structure;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System.Threading.Tasks;
using Emgu.CV;

namespace Valrovex.Pelritix.Scanner
{
    public class CardsFlatbedManager
    {
        /// <summary>
        /// Key = card index
        /// </summary>
        public Dictionary<int, Card> cards;

        /// <summary>
        /// Set once a back scan has produced results, so that a repeated back scan first undoes the
        /// previous pairing.
        /// </summary>
        private bool _versoProcessed;
        private ScanParams scanParams = ScanParams.Instance;
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The next dictionary key to use. It only grows between resets, so after RemoveCard it
        /// exceeds the number of cards held.
        /// </summary>
        private int _cardCount;
        private ScanCardCropper _cropper;
        private MCScan _mcScan;
        public Bgr BgrGray = new Bgr(Color.Gray);

        public CardsFlatbedManager(ScanCardCropper cropper, MCScan mcScan)
        {
            _cropper = cropper;
            _mcScan = mcScan;
            cards = new Dictionary<int, Card>();
            _cardCount = 0;
        }

        /// <summary>
        /// Replaces the dictionary rather than clearing it, so a reference taken earlier keeps the
        /// old set; the back flag and key counter are cleared too.
        /// </summary>
        public void Reset()
        {
            cards = new Dictionary<int, Card>();
            _versoProcessed = false;
            _cardCount = 0;
        }

        /// <summary>
        /// The next free key, not the number of cards held.
        /// </summary>
        public int CardCount
        {
            get
            {
                return _cardCount;
            }
        }

        /// <summary>
        /// Counts complete cards, which are the ones SaveCards crops and describes.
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
        /// Crops each complete card from the two full scans, rotates it and saves both sides, then
        /// writes the description lines. Stops at the first failed save and returns false; the file
        /// is then deleted, and the positions and group records it took are given back.
        /// </summary>
        public bool SaveCards(Image<Bgr, byte> recto, Image<Bgr, byte> verso)
        {
            bool ok = false;
            string imagesFolder = scanParams.FolderCardOutput;
            imagesFolder = _mcScan.ValidateImagesFolder(imagesFolder);
            if (Directory.Exists(imagesFolder))
            {

                var path = Path.Combine(imagesFolder, Guid.NewGuid().ToString());
                // Saved so that the position can be restored if a save fails.
                int startPosition = _mcScan.ScanSess.commonInfos.storeBox.position;
                List<GroupOfCards> newGroups = new List<GroupOfCards>();
                using (StreamWriter cardInfosStream = new StreamWriter(path + ".Tempkgc"))
                {
                    bool isOk = true;
                    foreach (KeyValuePair<int, Card> kv in cards)
                    {
                        Card c = kv.Value;
                        if (c.recto != null && c.verso != null)
                        {
                            // Each complete card takes the next position on the session's storage
                            // box before its images are saved; starting from 4, three cards take
                            // 5, 6 and 7.
                            _mcScan.ScanSess.commonInfos.storeBox.position++;
                            // The front is cropped from the full front scan by its box, then
                            // rotated with gray fill.
                            using (var rImg = recto.Copy(c.recto.box))
                            {
                                using (var rImg2 = rImg.Rotate(c.recto.rotation, BgrGray, false))
                                {
                                    string file;
                                    // Without an export target the file is named by the card's
                                    // guid; otherwise the export target supplies the next
                                    // sequential name.
                                    if (_mcScan.ScanSess.exportToFile == null)
                                    {
                                        file = Path.Combine(imagesFolder, c.guid + "r.jpg");
                                    }
                                    else
                                    {
                                        file = _mcScan.ScanSess.exportToFile.getNextFrontName();
                                    }
                                    isOk = _mcScan.SaveJPeg(rImg2, file);
                                }
                            }
                            // The back is attempted only when the front saved.
                            if (isOk)
                            {
                                using (var rImg = verso.Copy(c.verso.box))
                                {
                                    using (var rImg2 = rImg.Rotate(c.verso.rotation, BgrGray, false))
                                    {
                                        string file;
                                        if (_mcScan.ScanSess.exportToFile == null)
                                        {
                                            file = Path.Combine(imagesFolder, c.guid + "v.jpg");
                                        }
                                        else
                                        {
                                            file = _mcScan.ScanSess.exportToFile.getNextBackName();
                                        }
                                        isOk = _mcScan.SaveJPeg(rImg2, file);
                                    }
                                }
                            }
                        }
                        // isOk stays true for cards missing a side, so only a failed save ends the
                        // loop.
                        if (!isOk)
                        {
                            break;
                        }
                        // A card lacking a side has no images saved, so it gets no description
                        // line either.
                        if (c.recto == null || c.verso == null)
                        {
                            continue;
                        }
                        // Each group line is written once. Groups marked here are collected in
                        // newGroups so the mark can be undone on failure.
                        if (c.group != null && (c.group.kgcsaved == false))
                        {
                            if (!string.IsNullOrEmpty(c.group.fowardInfo))
                            {
                                c.group.Description = c.category + " " + _mcScan.QRDecoder.QRCodeDescription(c.group.fowardInfo);
                            }
                            else
                            {
                                c.group.Description = c.ToString("Common");
                            }
                            cardInfosStream.WriteLine(c.group.kgc());
                            c.group.kgcsaved = true;
                            newGroups.Add(c.group);
                        }
                        // The margin used is the configured CardMargin plus 15, not a per-image
                        // margin.
                        c.Dimensions = CardDimensions.DimensionsFromScan(300, c.recto.box.size.Height, c.recto.box.size.Width, ScanParams.Instance.CardMargin + 15);
                        cardInfosStream.WriteLine(c.kgc());
                    }
                    ok = isOk;
                }
                // With an export target the description file is discarded even on success. After a
                // failure, the rollback lets a retry start from the same position numbers and
                // write those group lines again.
                if (_mcScan.ScanSess.exportToFile != null || !ok)
                {
                    File.Delete(path + ".Tempkgc");
                    if (!ok)
                    {
                        newGroups.ForEach(g => g.kgcsaved = false);
                        _mcScan.ScanSess.commonInfos.storeBox.position = startPosition;
                    }
                }
                else
                {
                    File.Move(path + ".Tempkgc", path + ".kgc");
                }
            }
            return ok;
        }
        /// <summary>
        /// Samples four patches near the corners, 10 to 14 pixels in from the edges: 5×5
        /// bottom-right, 5×4 bottom-left, 4×5 top-right and 4×4 top-left (rows×columns), 81 pixels
        /// in all. The B, G and R values are summed and divided by 3×81 to give the mean channel
        /// value; a mean under 128, such as 40, counts as black. The image needs at least 14 rows
        /// and 14 columns.
        /// </summary>
        public bool IsBackgroundBlack(Image<Bgr, byte> image)
        {
            double avg = 0;
            int i, j;
            int elemCount = 0;
            Byte[,,] dt = image.Data;
            for (i = image.Rows - 10; i >= image.Rows - 14; i--)
            {
                for (j = image.Cols - 10; j >= image.Cols - 14; j--)
                {
                    avg += dt[i, j, 0] + dt[i, j, 1] + dt[i, j, 2];
                    elemCount++;
                }
                for (j = 10; j < 14; j++)
                {
                    avg += dt[i, j, 0] + dt[i, j, 1] + dt[i, j, 2];
                    elemCount++;
                }
            }
            for (i = 10; i < 14; i++)
            {
                for (j = image.Cols - 10; j >= image.Cols - 14; j--)
                {
                    avg += dt[i, j, 0] + dt[i, j, 1] + dt[i, j, 2];
                    elemCount++;
                }
                for (j = 10; j < 14; j++)
                {
                    avg += dt[i, j, 0] + dt[i, j, 1] + dt[i, j, 2];
                    elemCount++;
                }
            }
            avg = avg / (3 * elemCount);
            log.Info("Background Color is " + avg);
            return avg < 128;
        }

        /// <summary>
        /// Starts a new card set from the front scan. With WithQR on, the whole page is decoded
        /// first. A valid instruction code replaces the caller's group, through ref, with a new FBS
        /// group carrying the code. It also resets the session's common infos to a new Card that
        /// keeps only the category and storage box.
        /// </summary>
        public void ProcessRectoImage(Image<Bgr, byte> image, List<CropReceipe> receipes, ref GroupOfCards group)
        {
            log.Info("ProcessRectoImage START");
            cards = new Dictionary<int, Card>();
            bool readQRCode = false;
            string qrstring = null;

            if (_mcScan.ScanSess.WithQR)
            {
                qrstring = _mcScan.QRDecoder.CleanAndDecode(image);
                if (qrstring != null)
                {
                    QRCodeInstructions qrcode = new QRCodeInstructions(qrstring);
                    if (qrcode.IsValid)
                    {
                        readQRCode = true;
                        log.Info("Global QRCode:" + qrstring);
                        group = new GroupOfCards();
                        group.fowardInfo = qrstring;
                        group.type = "FBS";
                        StorageBox tmpBox = _mcScan.ScanSess.commonInfos.storeBox;
                        string tmpCat = _mcScan.ScanSess.commonInfos.category;
                        _mcScan.ScanSess.commonInfos = new Card();
                        _mcScan.ScanSess.commonInfos.category = tmpCat;
                        _mcScan.ScanSess.commonInfos.storeBox = tmpBox;
                        // Quality flags are checked in the order A, B, C, D. The first one set
                        // wins, and if none is set the quality is A.
                        if (qrcode.QualityA)
                        {
                            _mcScan.ScanSess.commonInfos.quality = "A";
                        }
                        else
                        {
                            if (qrcode.QualityB)
                            {
                                _mcScan.ScanSess.commonInfos.quality = "B";
                            }
                            else
                            {
                                if (qrcode.QualityC)
                                {
                                    _mcScan.ScanSess.commonInfos.quality = "C";
                                }
                                else
                                {
                                    if (qrcode.QualityD)
                                    {
                                        _mcScan.ScanSess.commonInfos.quality = "D";
                                    }
                                    else
                                    {
                                        _mcScan.ScanSess.commonInfos.quality = "A";
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // group must be non-null here unless a QR code replaced it, because each kept card
            // adds to its count.
            var tmp = getBestCards(image, receipes);
            if (tmp != null)
            {
                log.Info("ProcessRectoImage GOTCARDS " + tmp.Count);
                _cardCount = 0;
                bool isOk;
                foreach (CardScanResult r in tmp)
                {
                    isOk = true;
                    var rect = new MCvBox2D(r.cardCenter, r.cardSize, r.angle);
                    // A detected card whose own crop decodes to the page's QR string is the
                    // instruction sheet itself, so it is not added as a card.
                    if (_mcScan.ScanSess.WithQR && readQRCode == true)
                    {
                        if (IsQRCode(image, rect) == qrstring)
                        {
                            isOk = false;
                        }
                    }
                    if (isOk)
                    {
                        Card c = new Card();
                        c.group = group;
                        group.cardCnt++;
                        c.recto = new CardImage();
                        c.recto.box = rect;
                        c.CopyCommons(_mcScan.ScanSess.commonInfos);
                        // Keys run 0, 1, 2 in the order getBestCards returned the kept cards.
                        cards.Add(_cardCount, c);
                        _cardCount++;
                    }
                }
            }
            log.Info("ProcessRectoImage END");
        }
        /// <summary>
        /// Returns what CleanAndDecode reads from the crop of the box; the caller only compares it
        /// with the page code.
        /// </summary>
        private string IsQRCode(Image<Bgr, byte> image, MCvBox2D box)
        {
            string res;
            using (var cardImg = image.Copy(box))
            {
                res = _mcScan.QRDecoder.CleanAndDecode(cardImg);
            }
            return res;
        }
        /// <summary>
        /// Largest right-hand reach (center.X plus full width) over all fronts, or 0 when there are
        /// none. Example: fronts at X 300 and X 900, each 400 wide, give 1300.
        /// </summary>
        private float getBiggestX()
        {
            float res = 0;
            foreach (KeyValuePair<int, Card> kv in cards)
            {
                Card c = kv.Value;
                if (c.recto != null)
                {
                    float val = c.recto.box.center.X + c.recto.box.size.Width;
                    if (val > res)
                    {
                        res = val;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Pairs each back found on the reverse scan with the nearest front, using BinderDistance
        /// (given the image width) in binder mode and DistanceSquared otherwise. A back whose
        /// nearest front is more than 360000 away, or already has a back, becomes a new back-only
        /// card under the next key. group must be non-null for that case.
        /// </summary>
        public void ProcessVersoImage(Image<Bgr, byte> image, List<CropReceipe> receipes, GroupOfCards group)
        {
            if (_versoProcessed)
            {
                ResetVerso();
            }
            var tmp = getBestCards(image, receipes);
            if (tmp != null)
            {
                _versoProcessed = true;
                foreach (CardScanResult r in tmp)
                {
                    CardImage img = new CardImage();
                    img.box = new MCvBox2D(r.cardCenter, r.cardSize, r.angle);
                    Card bestRecto = null;
                    float bestDistance = Single.MaxValue;
                    // Ties keep the first front in dictionary order, since only a strictly smaller
                    // distance replaces the best.
                    foreach (KeyValuePair<int, Card> kv in cards)
                    {
                        Card c = kv.Value;
                        if (c.recto != null)
                        {
                            float dist;
                            if (_mcScan.ScanSess.UseBinder)
                            {
                                dist = img.BinderDistance(c.recto, image.Width);
                            }
                            else
                            {
                                dist = img.DistanceSquared(c.recto);
                            }
                            if (dist < bestDistance)
                            {
                                bestDistance = dist;
                                bestRecto = c;
                            }
                        }
                    }
                    // Pairing is first come: a later back never displaces one already attached,
                    // and instead becomes its own card.
                    if (bestRecto == null || bestDistance > 360000 || bestRecto.verso != null)
                    {
                        //No recto found or card already complete
                        Card c = new Card();
                        c.group = group;
                        group.cardCnt++;
                        c.verso = img;
                        c.CopyCommons(_mcScan.ScanSess.commonInfos);
                        cards.Add(_cardCount, c);
                        _cardCount++;
                    }
                    else
                    {
                        //Associate verso to recto having the same position
                        bestRecto.verso = img;
                    }
                }
            }
        }
        /// <summary>
        /// Adds a card built by the caller under the next key and advances the key counter.
        /// </summary>
        public void addMissingCard(Card c)
        {
            cards.Add(_cardCount, c);
            _cardCount++;
        }
        /// <summary>
        /// Lowers the count of the card's group before removing it, so the card must have a group.
        /// The key is not reused.
        /// </summary>
        public void RemoveCard(int index)
        {
            if (cards.ContainsKey(index))
            {
                cards[index].group.cardCnt--;
                cards.Remove(index);
            }
        }
        /// <summary>
        /// Runs FindPossibleCards for each recipe, with at most two recipes at once. The lock
        /// serialises addResults because all threads feed the one size manager. The manager then
        /// picks the best size against the page area (Cols × Rows), and AnalyseGroups returns its
        /// cards; the result is null when no size is chosen.
        /// </summary>
        private List<CardScanResult> getBestCards(Image<Bgr, byte> image, List<CropReceipe> receipes)
        {
            CardScanSizeResultManager sizeResults = new CardScanSizeResultManager();
            Object locallock = new Object();
            ParallelOptions opts = new ParallelOptions();
            opts.MaxDegreeOfParallelism = 2;
            Parallel.ForEach(receipes, opts, receipe =>
            {
                var tmp = _cropper.FindPossibleCards(image, receipe);
                lock (locallock)
                {
                    sizeResults.addResults(tmp);
                }
            });
            var bestSize = sizeResults.getBestSizeManager(image.Cols * image.Rows);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (bestSize != null)
            {
                return (bestSize.AnalyseGroups());
            }
            return null;
        }
        /// <summary>
        /// Drops back-only cards and detaches each back from its front, rebuilding the dictionary
        /// with the original keys so the next back scan pairs from scratch. _cardCount is not
        /// rewound, so new back-only cards get fresh keys.
        /// </summary>
        private void ResetVerso()
        {
            Dictionary<int, Card> newCards = new Dictionary<int, Card>();
            foreach (KeyValuePair<int, Card> kv in cards)
            {
                if (kv.Value.recto != null)
                {
                    kv.Value.verso = null;
                    newCards.Add(kv.Key, kv.Value);
                }
            }
            cards = newCards;
        }

        /// <summary>
        /// Moves every card to group g and copies the session's common infos into each one again.
        /// </summary>
        internal void UpdateGroup(GroupOfCards g)
        {
            foreach (KeyValuePair<int, Card> kv in cards)
            {
                kv.Value.group = g;
                kv.Value.CopyCommons(_mcScan.ScanSess.commonInfos);
            }
        }
    }
}
