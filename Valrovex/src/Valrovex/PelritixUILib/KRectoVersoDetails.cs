/*
 * Setting card stores it, repaints the text and starts RefreshImages. That async method awaits
 * ImageManager for the front, then the back, at a tenth of the size and with each side's rotation,
 * and drops any result whose card has since been replaced. OnPaint draws everything: the
 * background by selection, both images fitted into 96-pixel squares, three text lines, the status
 * glyph with its text, and the border. Each newly loaded image replaces and disposes the one
 * before.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Valrovex.PelritixLib;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// A card tile: the card's front and back images, its year, product and set, number and
    /// description, location and sale status. Setting card shows its text at once and loads its
    /// images in the background (ImageManager); RefreshImages reloads a side after its rotation
    /// changed. The tile paints everything itself, so clicks and the context menu always come
    /// from the tile.
    /// </summary>
    public class KRectoVersoDetails : CustomFontBaseUserControl, ISelectableTile
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// With a 96-pixel square, a 1000-pixel-wide scan comes back 100 wide and is then fitted
        /// down to 96.
        /// </summary>
        private const double ImageScale = 0.1;
        private const int ImageSide = 96;

        private Card _card;
        private bool _selected;
        private Font _glyphFont;

        public KRectoVersoDetails()
        {
            // Painting goes to an off-screen buffer with no separate background erase, and a
            // resize repaints the whole tile.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            _glyphFont = CreateCustomFont(12);
            // Height is the image square plus 4 pixels above and below: 96 + 8 = 104.
            Size = new Size(330, ImageSide + 8);
            Margin = new Padding(3);
        }

        public Image ImageRecto { get; set; }
        public Image ImageVerso { get; set; }

        public Card card
        {
            get { return _card; }
            set
            {
                _card = value;
                Invalidate();
                // RefreshImages reads the card's sides, so it runs only for a non-null card.
                if (_card != null) RefreshImages(true, true);
            }
        }

        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; Invalidate(); }
        }

        /// <summary>
        /// async void: callers cannot await it, so every error is caught and logged here. The back
        /// is requested only after the front has arrived.
        /// </summary>
        public async void RefreshImages(bool recto, bool verso)
        {
            // The card is captured so that after each await it can be compared with the one the
            // tile holds now.
            Card c = _card;
            try
            {
                if (recto)
                {
                    // ImageManager hands each call its own copy of the cached bitmap, so the tile
                    // may dispose it.
                    ImageAsync r = await ImageManager.GetImageAsync(c.recto.fileName, ImageScale, (int)c.recto.rotation);
                    // The tile may have been given another card meanwhile.
                    if (c != _card || IsDisposed) { r.bmp?.Dispose(); return; }
                    // The old copy is disposed before being replaced, as the tile owns both
                    // images.
                    ImageRecto?.Dispose();
                    ImageRecto = r.bmp;
                }
                if (verso)
                {
                    ImageAsync v = await ImageManager.GetImageAsync(c.verso.fileName, ImageScale, (int)c.verso.rotation);
                    if (c != _card || IsDisposed) { v.bmp?.Dispose(); return; }
                    ImageVerso?.Dispose();
                    ImageVerso = v.bmp;
                }
                // An early return above skips this repaint, because the result belonged to an
                // older card.
                Invalidate();
            }
            catch (Exception e)
            {
                log.Error("RefreshImages", e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Color back = _selected ? Color.DarkOrange : BackColor;
            Color fore = _selected ? Color.White : ForeColor;
            g.Clear(back);
            DrawImage(g, ImageRecto, 4);
            DrawImage(g, ImageVerso, 8 + ImageSide);
            if (_card != null)
            {
                // Text starts after both squares: 4 + 96 + 4 + 96 + 4 = 204. On a 330-wide tile, w
                // = 330 - 204 - 2 = 124.
                int x = 12 + 2 * ImageSide, w = Math.Max(0, Width - x - 2), lh = Font.Height + 2;
                // Long text is cut with an ellipsis, and '&' is drawn as is rather than as a
                // mnemonic.
                var flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
                using (var bold = new Font(Font, FontStyle.Bold))
                {
                    TextRenderer.DrawText(g, _card.StringYrProSet(), bold, new Rectangle(x, 4, w, lh), fore, flags);
                }
                TextRenderer.DrawText(g, _card.StringNoDesc(), Font, new Rectangle(x, 4 + lh, w, lh), fore, flags);
                if (_card.storeBox != null)
                {
                    TextRenderer.DrawText(g, _card.storeBox.ToStringNiceP(), Font, new Rectangle(x, 4 + 2 * lh, w, lh), fore, flags);
                }
                // The glyph is drawn in the custom font in a 22-pixel box at the bottom, with the
                // status text 24 pixels to its right.
                TextRenderer.DrawText(g, CardStatuses.getFA(_card.SaleStatus), _glyphFont, new Rectangle(x, Height - 26, 22, 22), fore, TextFormatFlags.NoPrefix);
                TextRenderer.DrawText(g, _card.SaleStatus, Font, new Rectangle(x + 24, Height - 24, w - 24, lh), fore, flags);
            }
            // The border is drawn last so that it lies over the images and text.
            ControlPaint.DrawBorder(g, ClientRectangle, _selected ? Color.OrangeRed : SystemColors.ControlDark, ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }

        private static void DrawImage(Graphics g, Image img, int x)
        {
            if (img == null) return;
            // Fitted into the square, aspect kept.
            float f = Math.Min((float)ImageSide / img.Width, (float)ImageSide / img.Height);
            // At scale 0.1 a 1000x700 scan is 100x70: f = min(0.96, 1.37) = 0.96 gives 96x67,
            // drawn at 4 + (96 - 67) / 2 = 18 from the top.
            int w = (int)(img.Width * f), h = (int)(img.Height * f);
            g.DrawImage(img, x + (ImageSide - w) / 2, 4 + (ImageSide - h) / 2, w, h);
        }
    }
}
