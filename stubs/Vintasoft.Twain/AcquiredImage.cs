// Stand-in for Vintasoft.Twain (a scanner device): a scanned page (an image file of the device's
// folder), its event arguments and the enumerations the callers name.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Vintasoft.Twain
{
    public enum BorderColor
    {
        White,
        Black,
    }

    /// <summary>Paper sizes (none named by the callers yet).</summary>
    public enum PageSize
    {
    }

    public class ImageInfo
    {
        private readonly AcquiredImage _image;

        internal ImageInfo(AcquiredImage image)
        {
            _image = image;
        }

        public int Width { get { return _image.Bitmap.Width; } }
        public int Height { get { return _image.Bitmap.Height; } }
    }

    public class AcquiredImage : IDisposable
    {
        internal Bitmap Bitmap { get; private set; }

        internal AcquiredImage(string fileName)
        {
            using (Bitmap file = new Bitmap(fileName))
            {
                Bitmap = new Bitmap(file);
                CopyResolution(file, Bitmap);
            }
            ImageInfo = new ImageInfo(this);
        }

        public ImageInfo ImageInfo { get; private set; }

        /// <summary>A new bitmap of the page.</summary>
        public Bitmap GetAsBitmap()
        {
            return new Bitmap(Bitmap);
        }

        /// <summary>A new bitmap of the page; with setResolution it carries the page's resolution.</summary>
        public Bitmap GetAsBitmap(bool setResolution)
        {
            Bitmap b = new Bitmap(Bitmap);
            if (setResolution)
                CopyResolution(Bitmap, b);
            return b;
        }

        /// <summary>Gives to the resolution of from; when from has none (0: a file that gives none), to keeps its own.</summary>
        private static void CopyResolution(Bitmap from, Bitmap to)
        {
            if (from.HorizontalResolution > 0 && from.VerticalResolution > 0)
                to.SetResolution(from.HorizontalResolution, from.VerticalResolution);
        }

        /// <summary>Turns the page clockwise by angle degrees; uncovered corners take the border colour.</summary>
        public void Rotate(int angle, BorderColor borderColor)
        {
            angle = ((angle % 360) + 360) % 360;
            if (angle % 90 == 0)
            {
                Bitmap.RotateFlip(angle == 90 ? RotateFlipType.Rotate90FlipNone :
                                  angle == 180 ? RotateFlipType.Rotate180FlipNone :
                                  angle == 270 ? RotateFlipType.Rotate270FlipNone : RotateFlipType.RotateNoneFlipNone);
                return;
            }
            double a = angle * Math.PI / 180;
            int w = Bitmap.Width, h = Bitmap.Height;
            int nw = (int)Math.Ceiling(Math.Abs(w * Math.Cos(a)) + Math.Abs(h * Math.Sin(a)));
            int nh = (int)Math.Ceiling(Math.Abs(w * Math.Sin(a)) + Math.Abs(h * Math.Cos(a)));
            Bitmap rotated = new Bitmap(nw, nh, PixelFormat.Format24bppRgb);
            CopyResolution(Bitmap, rotated);
            using (Graphics g = Graphics.FromImage(rotated))
            {
                g.Clear(borderColor == BorderColor.White ? Color.White : Color.Black);
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.TranslateTransform(nw / 2f, nh / 2f);
                g.RotateTransform(angle);
                g.DrawImage(Bitmap, new Rectangle(-w / 2, -h / 2, w, h));
            }
            Bitmap.Dispose();
            Bitmap = rotated;
        }

        public void Dispose()
        {
            Bitmap?.Dispose();
        }
    }

    public class ImageAcquiredEventArgs : EventArgs
    {
        internal ImageAcquiredEventArgs(AcquiredImage image)
        {
            Image = image;
        }

        public AcquiredImage Image { get; private set; }
    }

    public class ImageAcquiringEventArgs : EventArgs
    {
    }

    public class ImageAcquiringProgressEventArgs : EventArgs
    {
    }

    public class ScanFailedEventArgs : EventArgs
    {
        internal ScanFailedEventArgs(string errorString)
        {
            ErrorString = errorString;
        }

        public string ErrorString { get; private set; }
    }

    public class DeviceAsyncEventArgs : EventArgs
    {
    }
}
