using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Valrovex.Tests
{
    public class BrateFenTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-bratefen-" + Guid.NewGuid().ToString("N"));

        public BrateFenTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { try { Directory.Delete(_dir, true); } catch { } }

        // A scanned card: 800x1100, shapes of many colours over the whole face.
        private static Bitmap Card(int seed)
        {
            var rnd = new Random(seed);
            var bmp = new Bitmap(800, 1100);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(rnd.Next(256), rnd.Next(256), rnd.Next(256)));
                for (int i = 0; i < 60; i++)
                    using (var b = new SolidBrush(Color.FromArgb(rnd.Next(256), rnd.Next(256), rnd.Next(256))))
                        g.FillEllipse(b, rnd.Next(-100, 750), rnd.Next(-100, 1050), rnd.Next(60, 300), rnd.Next(60, 300));
            }
            return bmp;
        }

        private string Save(Bitmap bmp, string folder, string name)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            bmp.Save(path, ImageFormat.Jpeg);
            bmp.Dispose();
            return path;
        }

        [Fact]
        public void ImageHash_SlightlyChangedCopyIsFound_OtherCardIsNot()
        {
            string scans = Path.Combine(_dir, "Images");
            Save(Card(1), Path.Combine(scans, "A"), "1r.jpg");
            Save(Card(2), Path.Combine(scans, "B"), "2r.jpg");
            // The copy of card 1, a little brighter and with a pen mark.
            Bitmap copy = Card(1);
            using (Graphics g = Graphics.FromImage(copy))
            using (var light = new SolidBrush(Color.FromArgb(25, Color.White)))
            {
                g.FillRectangle(light, 0, 0, copy.Width, copy.Height);
                g.DrawLine(Pens.Black, 300, 500, 340, 520);
            }
            string copyPath = Save(copy, _dir, "copy.jpg");
            string other = Save(Card(3), _dir, "other.jpg");

            var manager = new HashManager();
            string db = Path.Combine(_dir, "hashes.txt");
            manager.GetHashesOfFolder(scans, db);
            Assert.Equal(2, manager.ImportTextDBOfHashes(db));

            HashResult[] found = manager.FindSimilars(copyPath, 10, 4, true, true);
            Assert.Single(found);
            Assert.EndsWith("1r.jpg", found[0].id);
            Assert.Empty(manager.FindSimilars(other, 10, 4, true, true));
        }

        [Fact]
        public void ImageHash_FindSimilars_ComparesAllFourCorners()
        {
            var manager = new HashManager();
            var stored = new HashValues("0 0 0 0 0 0 0") { id = "stored" };
            manager.HVS.Add(stored);
            var probe = new HashValues("0 0 0 0 0 FFFF 0");
            Assert.Empty(manager.FindSimilars(probe, 4, 4, true, true));
            Assert.Single(manager.FindSimilars(probe, 4, 4, true, false));
        }

        [Fact]
        public void StdCardSize_StandardIsNotOverriddenByMiniRange()
        {
            Assert.Equal(StdCardSize.CardSize.Standard, StdCardSize.GetCardSize(750, 1020));
        }
    }
}
