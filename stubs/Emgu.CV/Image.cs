// Stand-in for Emgu CV 2.x: Image<TColor, TDepth>, an image held in managed memory (8-bit channels,
// Data[row, column, channel]) and read from and written to files through System.Drawing. Every
// operation the callers use computes its pixels for real (see Pixels.cs).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using Emgu.CV.Util;
using Emgu.Util;

namespace Emgu.CV
{
    public class Image<TColor, TDepth> : DisposableObject
        where TColor : struct, IColor
        where TDepth : new()
    {
        private TDepth[,,] _data;

        private static int Channels { get { return new TColor().Dimension; } }

        /// <summary>Reads an image file (any format System.Drawing reads).</summary>
        public Image(string fileName)
        {
            if (!File.Exists(fileName))
                throw new ArgumentException("File " + fileName + " does not exist");
            using (Bitmap bmp = new Bitmap(fileName))
                _data = FromBgr(Pixels.FromBitmap(bmp));
        }

        public Image(Bitmap bmp)
        {
            _data = FromBgr(Pixels.FromBitmap(bmp));
        }

        private Image(byte[,,] bytes)
        {
            _data = (TDepth[,,])(object)bytes;
        }

        private static TDepth[,,] FromBgr(byte[,,] bgr)
        {
            if (typeof(TDepth) != typeof(byte))
                throw new NotSupportedException("Only 8-bit images are supported");
            return (TDepth[,,])(object)Pixels.ConvertColor(bgr, typeof(Bgr), typeof(TColor));
        }

        internal static Image<TColor, TDepth> Wrap(byte[,,] bytes)
        {
            return new Image<TColor, TDepth>(bytes);
        }

        internal byte[,,] Bytes { get { return (byte[,,])(object)_data; } }

        /// <summary>The pixels: [row, column, channel].</summary>
        public TDepth[,,] Data { get { return _data; } }

        public int Width { get { return _data.GetLength(1); } }
        public int Height { get { return _data.GetLength(0); } }
        public int Cols { get { return Width; } }
        public int Rows { get { return Height; } }
        public Size Size { get { return new Size(Width, Height); } }

        /// <summary>One channel as a gray image (a copy).</summary>
        public Image<Gray, TDepth> this[int channel]
        {
            get { return Image<Gray, TDepth>.Wrap(Pixels.Channel(Bytes, channel)); }
        }

        public Image<TColor, TDepth> Clone()
        {
            return Wrap((byte[,,])Bytes.Clone());
        }

        public Image<TColor, TDepth> Copy()
        {
            return Clone();
        }

        /// <summary>The part inside the rectangle (clipped to the image); Empty copies the whole image.</summary>
        public Image<TColor, TDepth> Copy(Rectangle roi)
        {
            if (roi.IsEmpty)
                return Clone();
            roi.Intersect(new Rectangle(0, 0, Width, Height));
            return Wrap(Pixels.Crop(Bytes, roi));
        }

        /// <summary>
        /// The rotated box cut out and straightened: an image of the box's size whose x axis runs
        /// along the box's width. Parts outside the image are black.
        /// </summary>
        public Image<TColor, TDepth> Copy(MCvBox2D box)
        {
            int w = (int)box.size.Width, h = (int)box.size.Height;
            double a = box.angle * Math.PI / 180.0;
            double cos = Pixels.Snap(Math.Cos(a)), sin = Pixels.Snap(Math.Sin(a));
            double cx = box.center.X, cy = box.center.Y, hw = box.size.Width / 2.0, hh = box.size.Height / 2.0;
            byte[,,] res = Pixels.Remap(Bytes, w, h, INTER.CV_INTER_LINEAR, new double[Channels],
                (int x, int y, out double sx, out double sy) =>
                {
                    double u = x + 0.5 - hw, v = y + 0.5 - hh;
                    sx = cx + u * cos - v * sin - 0.5;
                    sy = cy + u * sin + v * cos - 0.5;
                });
            return Wrap(res);
        }

        public Image<TOtherColor, TOtherDepth> Convert<TOtherColor, TOtherDepth>()
            where TOtherColor : struct, IColor
            where TOtherDepth : new()
        {
            if (typeof(TOtherDepth) != typeof(byte))
                throw new NotSupportedException("Only 8-bit images are supported");
            return Image<TOtherColor, TOtherDepth>.Wrap(Pixels.ConvertColor(Bytes, typeof(TColor), typeof(TOtherColor)));
        }

        /// <summary>Gaussian blur, then every other row and column dropped (half size).</summary>
        public Image<TColor, TDepth> PyrDown()
        {
            return Wrap(Pixels.PyrDown(Bytes));
        }

        /// <summary>Doubled in size, the new pixels interpolated with a Gaussian.</summary>
        public Image<TColor, TDepth> PyrUp()
        {
            return Wrap(Pixels.PyrUp(Bytes));
        }

        /// <summary>Each channel above the threshold becomes maxValue, the others 0.</summary>
        public Image<TColor, TDepth> ThresholdBinary(TColor threshold, TColor maxValue)
        {
            Image<TColor, TDepth> res = Clone();
            res._ThresholdBinary(threshold, maxValue);
            return res;
        }

        /// <summary>In place: each channel above the threshold becomes maxValue, the others 0.</summary>
        public void _ThresholdBinary(TColor threshold, TColor maxValue)
        {
            Pixels.Threshold(Bytes, threshold.MCvScalar, maxValue.MCvScalar, false);
        }

        /// <summary>Each channel above the threshold becomes 0, the others maxValue.</summary>
        public Image<TColor, TDepth> ThresholdBinaryInv(TColor threshold, TColor maxValue)
        {
            Image<TColor, TDepth> res = Clone();
            Pixels.Threshold(res.Bytes, threshold.MCvScalar, maxValue.MCvScalar, true);
            return res;
        }

        /// <summary>Bitwise or of two images of the same size.</summary>
        public Image<TColor, TDepth> Or(Image<TColor, TDepth> img2)
        {
            return Wrap(Pixels.Or(Bytes, img2.Bytes));
        }

        /// <summary>Edges (255) found by Canny's method; the smaller threshold links, the larger starts edges.</summary>
        public Image<Gray, TDepth> Canny(double thresh, double threshLinking)
        {
            byte[,,] gray = Channels == 1 ? Bytes : Pixels.ConvertColor(Bytes, typeof(TColor), typeof(Gray));
            return Image<Gray, TDepth>.Wrap(Pixels.Canny(gray, Math.Min(thresh, threshLinking), Math.Max(thresh, threshLinking)));
        }

        /// <summary>Edge-preserving smoothing over a kernelSize window.</summary>
        public Image<TColor, TDepth> SmoothBilatral(int kernelSize, int colorIntensitySigma, int spaceSigma)
        {
            return Wrap(Pixels.Bilateral(Bytes, kernelSize, colorIntensitySigma, spaceSigma));
        }

        /// <summary>Every outer and hole border of the non-zero regions, chained by HNext; null when there is none.</summary>
        public Contour<Point> FindContours(CHAIN_APPROX_METHOD method, RETR_TYPE type, MemStorage stor)
        {
            if (Channels != 1)
                throw new NotSupportedException("FindContours needs a one-channel image");
            Contour<Point> first = null, last = null;
            foreach (var border in CvToolbox.TraceBorders(Bytes, Width, Height))
            {
                Contour<Point> c = new Contour<Point>(stor);
                c.items.AddRange(border);
                if (first == null)
                    first = c;
                else
                    last.HNext = c;
                last = c;
            }
            return first;
        }

        /// <summary>
        /// Turned by angle degrees clockwise about the centre. With crop the size is kept; without,
        /// the image grows to hold all of the turned image. New areas take the background colour.
        /// </summary>
        public Image<TColor, TDepth> Rotate(double angle, TColor background, bool crop)
        {
            double a = angle * Math.PI / 180.0;
            double cos = Pixels.Snap(Math.Cos(a)), sin = Pixels.Snap(Math.Sin(a));
            int w = Width, h = Height;
            int nw = w, nh = h;
            if (!crop)
            {
                nw = (int)Math.Round(Math.Abs(w * cos) + Math.Abs(h * sin));
                nh = (int)Math.Round(Math.Abs(w * sin) + Math.Abs(h * cos));
            }
            if (!crop && (cos == 0 || sin == 0))
                return Wrap(Pixels.RotateQuarter(Bytes, (int)cos, (int)sin));
            double[] bg = Pixels.ToArray(background.MCvScalar, Channels);
            byte[,,] res = Pixels.Remap(Bytes, nw, nh, INTER.CV_INTER_LINEAR, bg,
                (int x, int y, out double sx, out double sy) =>
                {
                    double dx = x + 0.5 - nw / 2.0, dy = y + 0.5 - nh / 2.0;
                    sx = dx * cos + dy * sin + w / 2.0 - 0.5;
                    sy = -dx * sin + dy * cos + h / 2.0 - 0.5;
                });
            return Wrap(res);
        }

        public Image<TColor, TDepth> Resize(int width, int height, INTER interpolationType)
        {
            double fx = (double)Width / width, fy = (double)Height / height;
            byte[,,] res = Pixels.Remap(Bytes, width, height, interpolationType, null,
                (int x, int y, out double sx, out double sy) =>
                {
                    sx = (x + 0.5) * fx - 0.5;
                    sy = (y + 0.5) * fy - 0.5;
                });
            return Wrap(res);
        }

        public Image<TColor, TDepth> Resize(double scale, INTER interpolationType)
        {
            return Resize(Math.Max(1, (int)(Width * scale)), Math.Max(1, (int)(Height * scale)), interpolationType);
        }

        /// <summary>
        /// The perspective transform of the image (same size): the matrix maps a source point to its
        /// place in the result. Places that come from outside the image take the background colour.
        /// </summary>
        public Image<TColor, TDepth> WarpPerspective(Matrix<double> mapMatrix, INTER interpolationType, WARP warpType, TColor backgroundColor)
        {
            double[,] inv = Pixels.Invert(mapMatrix.Data);
            if (inv == null)
                throw new ArgumentException("The perspective matrix cannot be inverted");
            double[] bg = Pixels.ToArray(backgroundColor.MCvScalar, Channels);
            byte[,,] res = Pixels.Remap(Bytes, Width, Height, interpolationType, bg,
                (int x, int y, out double sx, out double sy) =>
                {
                    double wz = inv[2, 0] * x + inv[2, 1] * y + inv[2, 2];
                    if (Math.Abs(wz) < 1e-12)
                    {
                        sx = sy = -1e9;
                        return;
                    }
                    sx = (inv[0, 0] * x + inv[0, 1] * y + inv[0, 2]) / wz;
                    sy = (inv[1, 0] * x + inv[1, 1] * y + inv[1, 2]) / wz;
                });
            return Wrap(res);
        }

        /// <summary>The mean colour and the standard deviation of each channel.</summary>
        public void AvgSdv(out TColor average, out MCvScalar sdv)
        {
            Pixels.AvgSdv(Bytes, out MCvScalar avg, out sdv);
            average = new TColor();
            average.MCvScalar = avg;
        }

        /// <summary>A new 24-bit bitmap of the image.</summary>
        public Bitmap ToBitmap()
        {
            byte[,,] bgr = Channels == 3 && typeof(TColor) == typeof(Bgr) ? Bytes : Pixels.ConvertColor(Bytes, typeof(TColor), typeof(Bgr));
            return Pixels.ToBitmap(bgr);
        }

        /// <summary>The image as a bitmap (a new one on each call).</summary>
        public Bitmap Bitmap
        {
            get { return ToBitmap(); }
        }

        /// <summary>Writes the image; the file's extension gives the format (jpg, png, bmp, tif, gif).</summary>
        public void Save(string fileName)
        {
            using (Bitmap bmp = ToBitmap())
                bmp.Save(fileName, Pixels.FormatOf(fileName));
        }

        protected override void DisposeObject()
        {
            _data = null;
        }
    }
}
