/*
 * Runs the scanner program MCScan end to end on a temporary data folder, using a device whose
 * pages are image files written into an input folder named by VALROVEX_SCANNER_FOLDER. Tests draw
 * pages in code: cards as light rectangles on a dark ground, QR separator sheets, and photos of a
 * card taken at an angle. These pages go through the flatbed, sheet feeder or photo paths. The
 * tests then check the boxes and groups found, plus the .kgc file and JPEG images saved, which are
 * in some cases imported into the main database with ImportKgcFiles. Each test calls NewSession
 * first, since it creates the folders and sets the variables; Dispose clears the scanner variable
 * and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Emgu.CV;
using Emgu.CV.Structure;
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.Pelritix.Scanner;
using Valrovex.PelritixLib;
using Vintasoft.Twain;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Valrovex.Tests
{
    // The data folder is a process-wide setting: these run apart, as the database tests do.
    [Collection("Databases")]
    public class ScannerTests : IDisposable, IClassFixture<IconFontFixture>
    {
        /// <summary>
        /// A new Guid per instance gives each test its own folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-scan-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The shared scan settings, whose sizes, margin and recipes feed both the code under test
        /// and the expected values.
        /// </summary>
        private readonly ScanParams _pp = ScanParams.Instance;

        public void Dispose()
        {
            // Only the scanner variable is cleared here, because NewSession already clears the
            // data folder setting once MCScan exists.
            Environment.SetEnvironmentVariable("VALROVEX_SCANNER_FOLDER", null);
            try { Directory.Delete(_dir, true); } catch { }
        }

        /// <summary>
        /// The scanner program's session on a data folder of its own, with the stand-in device
        /// (whose paper is the image files of the input folder) chosen as the wizard does.
        /// </summary>
        private MCScan NewSession()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "in"));
            Environment.SetEnvironmentVariable("VALROVEX_SCANNER_FOLDER", Path.Combine(_dir, "in"));
            // The data folder setting is present only while MCScan is created, and is removed
            // right after.
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, _dir);
            MCScan mc = new MCScan(new ValrovexMain("Pelritix", "MCScan"));
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            mc.ScanSess.twainCtrlVintasoft.Open();
            // The first device of the opened TWAIN control is taken as the current one, as the
            // wizard's choice would be.
            mc.ScanSess._currentDeviceVintasoft = mc.ScanSess.twainCtrlVintasoft.Devices[0];
            mc.ScanSess.UseTwain = true;
            return mc;
        }

        /// <summary>
        /// A page of cards (750 x 1050, a card at 300 dpi) on a dark background, put in the
        /// device's input folder.
        /// </summary>
        private void WritePage(string name, params (int x, int y, float angle)[] cards)
        {
            // A card is drawn 750 x 1050 centred on (x, y), so a card at x 450 spans 75 to 825
            // across the 2600-pixel page.
            using (Bitmap page = new Bitmap(2600, 1500))
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.FromArgb(25, 25, 30));
                foreach (var c in cards)
                {
                    g.ResetTransform();
                    g.TranslateTransform(c.x, c.y);
                    g.RotateTransform(c.angle);
                    // Drawn around the translated origin, so the angle turns each card about its
                    // own centre.
                    g.FillRectangle(new SolidBrush(Color.FromArgb(235, 225, 205)), -375, -525, 750, 1050);
                    // The ellipse gives each card some content inside its edges.
                    g.FillEllipse(Brushes.SteelBlue, -200, -300, 400, 500);
                }
                page.Save(Path.Combine(_dir, "in", name), ImageFormat.Png);
            }
        }

        /// <summary>
        /// One flatbed scan, as ScanFlatbed takes it: one page from the glass, the device closed
        /// after it.
        /// </summary>
        private static Image<Bgr, byte> ScanPage(MCScan mc)
        {
            Image<Bgr, byte> page = null;
            Device d = mc.ScanSess._currentDeviceVintasoft;
            // The handler keeps the image and closes the device, so one Acquire yields one page.
            // Two calls in a row return the front page, then the back.
            EventHandler<ImageAcquiredEventArgs> h = (s, e) => { using (Bitmap b = e.Image.GetAsBitmap()) page = new Image<Bgr, byte>(b); d.Close(); };
            d.ImageAcquired += h;
            mc.ScanSess.ScanFlatbedScannerSetBasicSettings();
            d.Acquire();
            // The handler is removed so that later acquisitions do not overwrite another page.
            d.ImageAcquired -= h;
            return page;
        }

        private CardsFlatbedManager NewManager(MCScan mc)
        {
            ScanCardCropper cropper = new ScanCardCropper();
            // The cropper takes its size limits from the shared settings.
            cropper.SetMinMaxSize(_pp.MinWidth, _pp.MinHeight, _pp.MaxWidth, _pp.MaxHeight);
            return new CardsFlatbedManager(cropper, mc);
        }

        [Fact]
        public void Flatbed_FrontAndBackPages_CutIntoCards_MatchedAndSavedForImport()
        {
            MCScan mc = NewSession();
            // Three cards on the front page, the middle one turned 4 degrees.
            WritePage("1-front.png", (450, 750, 0), (1300, 750, 4), (2150, 750, 0));
            // The backs lie where their fronts do, a little moved.
            WritePage("2-back.png", (460, 740, 0), (1290, 760, -3), (2150, 750, 0));
            CardsFlatbedManager fm = NewManager(mc);
            GroupOfCards group = new GroupOfCards { type = "FBS" };

            Image<Bgr, byte> recto = ScanPage(mc), verso = ScanPage(mc);
            // The background must read as black before the page is cut with the black recipes.
            Assert.True(fm.IsBackgroundBlack(recto));
            // Group is passed by ref, as processing may replace it.
            fm.ProcessRectoImage(recto, _pp.BlackReceipes, ref group);

            Assert.Equal(3, fm.RectoCount);
            // Boxes are sorted by centre X so they line up with xs.
            MCvBox2D[] boxes = fm.cards.Values.Select(c => c.recto.box).OrderBy(b => b.center.X).ToArray();
            int[] xs = { 450, 1300, 2150 };
            for (int i = 0; i < 3; i++)
            {
                Assert.InRange(boxes[i].center.X, xs[i] - 10, xs[i] + 10);
                Assert.InRange(boxes[i].center.Y, 740, 760);
                // The box is the card with the margin, upright (short side as width).
                Assert.InRange(boxes[i].size.Width, 750 + _pp.CardMargin - 12, 750 + _pp.CardMargin + 12);
                Assert.InRange(boxes[i].size.Height, 1050 + _pp.CardMargin - 12, 1050 + _pp.CardMargin + 12);
            }
            // The upright card stays within 1 degree; the turned one is at 3 to 5 degrees either
            // way.
            Assert.InRange(Math.Abs(boxes[0].angle), 0, 1);
            Assert.InRange(Math.Abs(boxes[1].angle), 3, 5);

            fm.ProcessVersoImage(verso, _pp.BlackReceipes, group);
            // Each of the three backs is matched with its front.
            Assert.Equal(3, fm.RectoVersoCount);
            // A back with no front is left out of the save.
            fm.addMissingCard(new Card { verso = new CardImage(), group = group, storeBox = mc.ScanSess.commonInfos.storeBox });

            Assert.True(fm.SaveCards(recto, verso));
            // The main program imports what was saved: the group, its three cards and their images.
            CommDBManager comm = new CommDBManager(mc.km.CommFile, "pw");
            comm.OpenDatabase(true, mc.km);
            DBManager db = new DBManager(mc.km);
            db.OpenDatabase(null, comm, true);
            // ImportFile returns the count of cards imported: 3, without the added back-only card.
            Assert.Equal(3, new ImportKgcFiles(db, null).ImportFile(Directory.GetFiles(mc.km.ImagesFolder, "*.kgc").Single()));
            List<Card> imported = new List<Card>();
            db.kdbCards.GetCardsFromGroup(group.guid.ToString(), ref imported);
            db.CloseDatabase();
            comm.CloseDatabase();
            Assert.Equal(3, imported.Count);
            string[] fronts = Directory.GetFiles(mc.km.ImagesFolder, "*r.jpg", SearchOption.AllDirectories);
            Assert.Equal(3, fronts.Length);
            Assert.Equal(3, Directory.GetFiles(mc.km.ImagesFolder, "*v.jpg", SearchOption.AllDirectories).Length);
            using (Bitmap r = new Bitmap(fronts[0]))
            {
                // Each saved front must be 780 to 800 pixels wide and 1080 to 1100 pixels high.
                Assert.InRange(r.Width, 780, 800);
                Assert.InRange(r.Height, 1080, 1100);
            }
            // The session's box position ends at 3 after the three cards are saved.
            Assert.Equal(3, mc.ScanSess.commonInfos.storeBox.position);
        }

        [Fact]
        public void KgcFile_CardWithNoGroup_IsImported()
        {
            MCScan mc = NewSession();
            // A card saved outside any group: its line carries an empty group.
            Card card = new Card { category = "Hockey", recto = new CardImage(), verso = new CardImage(), storeBox = mc.ScanSess.commonInfos.storeBox };
            Directory.CreateDirectory(mc.km.ImagesFolder);
            string file = Path.Combine(mc.km.ImagesFolder, card.guid + ".kgc");
            // The file holds the card line alone, with no group line before it.
            File.WriteAllLines(file, new[] { card.kgc() });
            CommDBManager comm = new CommDBManager(mc.km.CommFile, "pw");
            comm.OpenDatabase(true, mc.km);
            DBManager db = new DBManager(mc.km);
            db.OpenDatabase(null, comm, true);
            int imported = new ImportKgcFiles(db, null).ImportFile(file);
            Card back = db.kdbCards.GetCardFromGuid(card.guid.ToString());
            db.CloseDatabase();
            comm.CloseDatabase();
            // One card imported, with its guid unchanged.
            Assert.Equal(1, imported);
            Assert.Equal(card.guid, back.guid);
        }

        [Fact]
        public void FlatbedScreen_ScansFrontThenBackFromTheDevice_AndOffersToSave()
        {
            MCScan mc = NewSession();
            WritePage("1-front.png", (450, 750, 0), (1300, 750, 0), (2150, 750, 0));
            WritePage("2-back.png", (450, 750, 0), (1300, 750, 0), (2150, 750, 0));
            using (ScanFlatbed screen = new ScanFlatbed(mc))
            {
                // PerformClick does nothing on a button that cannot be selected, so the form is
                // shown first.
                screen.Show();
                Button scanRecto = (Button)screen.Controls.Find("btnScanRecto", true)[0];
                Button scanVerso = (Button)screen.Controls.Find("btnScanVerso", true)[0];
                Button save = (Button)screen.Controls.Find("btnSave", true)[0];
                // Save stays disabled until both faces are scanned.
                Assert.False(save.Enabled);

                scanRecto.PerformClick();
                // The back button appears only after a front scan.
                Assert.True(scanVerso.Visible);
                scanVerso.PerformClick();

                // Three tiles, each with its front and back: the scan can be saved.
                Assert.Equal(3, screen.Controls.Find("flowCards", true)[0].Controls.Count);
                Assert.True(save.Enabled);
                screen.Hide();
            }
        }

        [Fact]
        public void QRSheet_OnFrontPage_IsRead_AndStartsANewGroupWithItsQuality()
        {
            MCScan mc = NewSession();
            mc.ScanSess.WithQR = true;
            // The exact text is expected back as the group's forward info. With it, the session's
            // quality is expected to become B.
            const string code = "K=QbYrPrSe";
            WritePage("1-front.png", (1300, 750, 0));
            string file = Path.Combine(_dir, "in", "1-front.png");
            using (Bitmap page = new Bitmap(file))
            using (Graphics g = Graphics.FromImage(page))
            using (Bitmap qr = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 360, Height = 360, Margin = 2 } }.Write(code))
            {
                // The QR code goes right of the single card, on the dark ground.
                g.DrawImage(qr, 2100, 500);
                // The loaded Bitmap keeps its file locked, so the page is saved under a new name
                // and the original is deleted afterwards, leaving one page in the input folder.
                page.Save(file + ".png", ImageFormat.Png);
            }
            File.Delete(file);
            CardsFlatbedManager fm = NewManager(mc);
            // Both names start on the same instance. The NotSame check below shows whether
            // processing swapped in a new group.
            GroupOfCards first = new GroupOfCards(), group = first;

            Image<Bgr, byte> recto = ScanPage(mc);
            // The decoder finds the code on the whole page before the cards are cut.
            Assert.Equal(code, mc.QRDecoder.CleanAndDecode(recto));
            fm.ProcessRectoImage(recto, _pp.BlackReceipes, ref group);

            Assert.NotSame(first, group);
            Assert.Equal(code, group.fowardInfo);
            Assert.Equal("B", mc.ScanSess.commonInfos.quality);
            // The QR code does not count as a card; only the one card does.
            Assert.Equal(1, fm.RectoCount);
        }

        [Fact]
        public void LoselessRotate_TurnsTheSavedJpeg()
        {
            MCScan mc = NewSession();
            string file = Path.Combine(_dir, "card.jpg");
            using (Bitmap bmp = new Bitmap(40, 60))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // A red square marks the top left corner before the rotation.
                g.FillRectangle(Brushes.Red, 0, 0, 10, 10);
                Assert.True(mc.SaveJPeg(new Image<Bgr, byte>(bmp), file));
            }
            CardImage ci = new CardImage { fileName = file, rotation = 90 };

            // A 90-degree turn swaps the sides, so 40 x 60 becomes 60 x 40.
            mc.LoselessRotate(ci);

            using (Bitmap b = new Bitmap(file))
            {
                Assert.Equal(60, b.Width);
                Assert.Equal(40, b.Height);
                // A quarter turn clockwise takes the top left corner to the top right.
                Assert.True(b.GetPixel(55, 4).G < 100);
            }
        }

        [Fact]
        public void Photo_OfOneCard_CornersFound_AndSavedCropped()
        {
            MCScan mc = NewSession();
            string file = Path.Combine(_dir, "photo.jpg");
            PointF[] card = WritePhoto(file);
            PhotoImportManager pim = new PhotoImportManager(mc);
            // One card at index 0 in a photo group; the same photo serves for both faces below.
            PhotoCard pc = pim.AddCard(0, mc.ScanSess.commonInfos, new GroupOfCards { type = "PIC" });

            foreach (bool recto in new[] { true, false })
            {
                pc.SetImage(recto, file, 0);
                using (Image<Bgr, byte> img = new Image<Bgr, byte>(file))
                {
                    pim.DetectPhotoCorners(pc, recto, img);
                }
            }

            // The corners found are the card's, upper-left first, clockwise.
            Point[] found = pc.GetCorners(true);
            PointF[] expected = { card[0], card[1], card[2], card[3] };
            // Each corner found must be within 12 pixels of the drawn corner.
            for (int i = 0; i < 4; i++)
            {
                Assert.InRange(found[i].X, expected[i].X - 12, expected[i].X + 12);
                Assert.InRange(found[i].Y, expected[i].Y - 12, expected[i].Y + 12);
            }
            Assert.True(pim.SaveCards());
            AssertSavedStraightened(mc, pc);
        }

        /// <summary>
        /// A photo of a card (about 500 x 700, turned 6 degrees, its far edge narrower: taken at
        /// an angle) on a plain light table; its corners are returned.
        /// </summary>
        private static PointF[] WritePhoto(string file)
        {
            // The top edge is 440 wide and the bottom edge 520 wide. Each Matrix call prepends by
            // default, so the points are turned 6 degrees about the card's centre and then moved
            // to (600, 500).
            PointF[] card = { new PointF(-220, -350), new PointF(220, -350), new PointF(260, 350), new PointF(-260, 350) };
            using (Bitmap photo = new Bitmap(1200, 1000))
            using (Graphics g = Graphics.FromImage(photo))
            using (Matrix m = new Matrix())
            {
                g.Clear(Color.FromArgb(200, 200, 195));
                m.Translate(600, 500);
                m.Rotate(6);
                m.TransformPoints(card);
                // A dark blue card on light grey, so the corners stand out.
                g.FillPolygon(new SolidBrush(Color.FromArgb(40, 60, 120)), card);
                photo.Save(file, ImageFormat.Jpeg);
            }
            // TransformPoints wrote the moved corners back into the array, which is returned.
            return card;
        }

        private static void AssertSavedStraightened(MCScan mc, PhotoCard pc)
        {
            string folder = mc.km.ImagesFolder;
            Card saved = new Card(File.ReadAllLines(Directory.GetFiles(folder, "*.kgc").Single())[1]);
            using (Bitmap r = new Bitmap(Path.Combine(folder, saved.guid + "r.jpg")))
            {
                // Straightened (the card fills the image to its margin) and sized to the ideal
                // long side.
                Assert.Equal(pc.IdealBiggestSize(), r.Height);
                // Points near both top corners, a tenth in from the sides, must show the card's
                // blue, whose red channel is 40.
                foreach (Point p in new[] { new Point(r.Width / 10, r.Height / 12), new Point(r.Width * 9 / 10, r.Height / 12) })
                    Assert.True(r.GetPixel(p.X, p.Y).R < 100, "card at " + p);
            }
        }

        [Fact]
        public void PhotoImportScreen_OnAFreshDataFolder_SavesTheCardPhotoStraightened()
        {
            MCScan mc = NewSession();
            // Two photos, so the back is taken from the photo after the front.
            WritePhoto(Path.Combine(_dir, "in", "1.jpg"));
            WritePhoto(Path.Combine(_dir, "in", "2.jpg"));
            // The folder the user went to; the mode is the one the screen shows first (CardPhoto).
            mc.km.Ini.Write("Photo", "Dir", Path.Combine(_dir, "in"));
            using (PhotoImport screen = new PhotoImport(mc))
            {
                screen.Show();
                ((ListView)screen.Controls.Find("listView1", true)[0]).Items.Cast<ListViewItem>().Single(i => i.Text == "1").Selected = true;
                // The front, then the back (the next photo, selected after the front).
                ((Button)screen.Controls.Find("btnScanRecto", true)[0]).PerformClick();
                ((Button)screen.Controls.Find("btnScanVerso", true)[0]).PerformClick();
                // The screen's private manager is read directly, so that the save can be called on
                // it.
                PhotoImportManager pim = (PhotoImportManager)typeof(PhotoImport).GetField("pim", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
                Assert.True(pim.SaveCards());
                AssertSavedStraightened(mc, pim.photoCards.Values.Single());
                screen.Hide();
            }
        }

        /// <summary>
        /// One page of the sheet feeder: a card alone (750 x 1050), or a separator sheet with its
        /// QR code.
        /// </summary>
        private void WriteSheet(string name, string qrCode = null)
        {
            // A separator's QR code is 300 x 300 at (225, 375), which centres it: (750 - 300) / 2
            // = 225 and (1050 - 300) / 2 = 375.
            using (Bitmap page = new Bitmap(750, 1050))
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(qrCode == null ? Color.FromArgb(235, 225, 205) : Color.White);
                if (qrCode != null)
                {
                    using (Bitmap qr = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 300, Height = 300, Margin = 2 } }.Write(qrCode))
                        g.DrawImage(qr, 225, 375);
                }
                // A name ending in .jpg is saved as JPEG, any other name as PNG.
                page.Save(Path.Combine(_dir, "in", name), name.EndsWith(".jpg") ? ImageFormat.Jpeg : ImageFormat.Png);
            }
        }

        [Fact]
        public void AutoFeed_PlainJpegPageWithNoResolution_IsScannedAndSaved()
        {
            MCScan mc = NewSession();
            // A JPEG as GDI+ or ImageMagick writes it: the file gives no resolution.
            WriteSheet("1.jpg");
            CardFeederManager fm = new CardFeederManager(mc);
            // One card at index 0 takes the single page as its front.
            fm.AddCard(0, mc.ScanSess.commonInfos, new GroupOfCards { type = "AFS" });
            bool saved = false;
            mc.ScanSess._currentDeviceVintasoft.ImageAcquired += (s, e) => saved = fm.SetRecto(0, e.Image, 0);
            mc.ScanSess.ScannerSetBasicSettings(-1);
            mc.ScanSess.ScannerSetDuplexAutoFeed(true);
            mc.ScanSess._currentDeviceVintasoft.Acquire();
            // The front must have been set even though the JPEG page carries no resolution.
            Assert.True(saved);
        }

        [Fact]
        public void AutoFeed_QRSeparatorSheet_StartsTheNextGroup_FrontsAndBacksPairedAndSaved()
        {
            MCScan mc = NewSession();
            const string code = "K=QcDe";
            // Six pages make three front and back pairs. The second pair (3 and 4) is the
            // separator.
            WriteSheet("1.png"); WriteSheet("2.png");
            WriteSheet("3.png", code); WriteSheet("4.png");
            WriteSheet("5.png"); WriteSheet("6.png");
            CardFeederManager fm = new CardFeederManager(mc);
            GroupOfCards first = new GroupOfCards { type = "AFS" }, group = first;
            bool front = true, separator = false;
            // Starts at -1 so that the first card added gets index 0.
            int idx = -1;
            Device d = mc.ScanSess._currentDeviceVintasoft;
            // The pages come front, back, front...: as ScanAutoFeed takes them, a separator's front
            // starts a group and its back is dropped; any other front starts a card.
            d.ImageAcquired += (s, e) =>
            {
                if (front)
                {
                    string qr;
                    using (Bitmap b = e.Image.GetAsBitmap(true))
                    using (Image<Bgr, byte> im = new Image<Bgr, byte>(b))
                        qr = mc.QRDecoder.CleanAndDecode(im);
                    // A page counts as a separator only if a QR code is read and its instructions
                    // are valid.
                    separator = qr != null && new QRCodeInstructions(qr).IsValid;
                    if (separator)
                        group = new GroupOfCards { type = "AFS", fowardInfo = qr };
                    else
                    {
                        fm.AddCard(++idx, mc.ScanSess.commonInfos, group);
                        Assert.True(fm.SetRecto(idx, e.Image, 0));
                    }
                }
                else if (!separator)
                    Assert.True(fm.SetVerso(idx, e.Image, 0));
                // Flips with every page, since the feeder gives front and back in turn.
                front = !front;
            };
            mc.ScanSess.ScannerSetBasicSettings(-1);
            mc.ScanSess.ScannerSetDuplexAutoFeed(true);
            d.Acquire();

            // Two cards are paired, from sheets 1 and 2 and from sheets 5 and 6.
            Assert.Equal(2, fm.RectoVersoCount);
            // The feeder must be empty once all pages are taken.
            Assert.False(mc.ScanSess.ScannerHasFeederFeeded());
            Assert.True(fm.SaveCardInfos());
            string folder = mc.km.ImagesFolder;
            string[] lines = File.ReadAllLines(Directory.GetFiles(folder, "*.kgc").Single());
            // Four lines: the first group, its card, the separator's group, and its card.
            Assert.Equal(4, lines.Length);
            Assert.Equal(first.guid, new GroupOfCards(lines[0]).guid);
            Assert.Equal(first.guid, new Card(lines[1]).groupGuid);
            Assert.Equal(code, new GroupOfCards(lines[2]).fowardInfo);
            Card second = new Card(lines[3]);
            // The second card belongs to the group the separator started.
            Assert.Equal(group.guid, second.groupGuid);
            Assert.True(File.Exists(Path.Combine(folder, second.guid + "r.jpg")));
            Assert.True(File.Exists(Path.Combine(folder, second.guid + "v.jpg")));
        }
    }
}
