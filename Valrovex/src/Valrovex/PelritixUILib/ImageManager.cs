using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Valrovex.PelritixLib;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// Loads card images off the UI thread, scaled (0.1 = a tenth of the size) and turned by the
    /// card's rotation in degrees (clockwise), keeping each result in a cache by file, scale and
    /// rotation. Each call hands out its own copy, which the caller may dispose. A missing or
    /// unreadable file gives no image.
    /// </summary>
    public static class ImageManager
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ConcurrentDictionary<string, Bitmap> _cache = new ConcurrentDictionary<string, Bitmap>();

        public static Task<ImageAsync> GetImageAsync(string imageFile, double scale, int rotation)
        {
            return Task.Run(() => new ImageAsync(imageFile) { bmp = GetImage(imageFile, scale, rotation) });
        }

        public static Task<Bitmap> GetImageAsync(string imageFile, double scale, int rotation, CancellationToken token)
        {
            return Task.Run(() =>
            {
                token.ThrowIfCancellationRequested();
                Bitmap bmp = GetImage(imageFile, scale, rotation);
                if (token.IsCancellationRequested)
                {
                    bmp?.Dispose();
                    token.ThrowIfCancellationRequested();
                }
                return bmp;
            }, token);
        }

        /// <summary>
        /// Drops every cached image of the card whose id is part of the file name.
        /// </summary>
        public static void RemoveFromCache(string cardId)
        {
            foreach (string key in _cache.Keys)
            {
                if (key.IndexOf(cardId, StringComparison.OrdinalIgnoreCase) >= 0 && _cache.TryRemove(key, out Bitmap bmp))
                {
                    bmp.Dispose();
                }
            }
        }

        private static Bitmap GetImage(string imageFile, double scale, int rotation)
        {
            if (string.IsNullOrEmpty(imageFile)) return null;
            rotation = ((rotation % 360) + 360) % 360;
            string key = imageFile + "|" + scale.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|" + rotation;
            try
            {
                Bitmap cached = _cache.GetOrAdd(key, k => Load(imageFile, scale, rotation));
                lock (cached)
                {
                    return new Bitmap(cached);
                }
            }
            catch (Exception e)
            {
                log.Error("GetImage " + imageFile, e);
                return null;
            }
        }

        private static Bitmap Load(string imageFile, double scale, int rotation)
        {
            Bitmap scaled;
            // Read through a stream so that the file is not kept locked.
            using (var fs = File.OpenRead(imageFile))
            using (var img = Image.FromStream(fs))
            {
                int w = Math.Max(1, (int)(img.Width * scale));
                int h = Math.Max(1, (int)(img.Height * scale));
                scaled = new Bitmap(w, h);
                using (var g = Graphics.FromImage(scaled))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    g.DrawImage(img, 0, 0, w, h);
                }
            }
            switch (rotation)
            {
                case 0:
                    return scaled;
                case 90:
                    scaled.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    return scaled;
                case 180:
                    scaled.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    return scaled;
                case 270:
                    scaled.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    return scaled;
            }
            // Any other angle: turn about the centre on a canvas holding the whole turned image.
            double rad = rotation * Math.PI / 180;
            double cos = Math.Abs(Math.Cos(rad)), sin = Math.Abs(Math.Sin(rad));
            var turned = new Bitmap((int)(scaled.Width * cos + scaled.Height * sin), (int)(scaled.Width * sin + scaled.Height * cos));
            using (var g = Graphics.FromImage(turned))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.TranslateTransform(turned.Width / 2f, turned.Height / 2f);
                g.RotateTransform(rotation);
                g.DrawImage(scaled, -scaled.Width / 2f, -scaled.Height / 2f);
            }
            scaled.Dispose();
            return turned;
        }
    }
}
