/*
 * Draws five icon-font stars in equal-width slots, filled up to Stars and empty after. A left
 * click maps its X position to a slot, sets Stars to that rank and raises StarClick, unless
 * Locked. Setting Stars or StarFontSize repaints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// A five-star rating in the icon font. A click on a star sets Stars to its rank and raises
    /// StarClick, unless the rating is Locked.
    /// </summary>
    public class kStar : CustomFontBaseUserControl
    {
        private const int MaxStars = 5;
        private int _stars;
        private float _starFontSize = 16F;

        public event EventHandler StarClick;

        public kStar()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Font = CreateCustomFont(_starFontSize);
            Cursor = Cursors.Hand;
        }

        public bool Locked { get; set; }

        public int Stars
        {
            get { return _stars; }
            // Values outside 0..5 are clamped, so -1 gives 0 and 9 gives 5.
            set { _stars = Math.Max(0, Math.Min(MaxStars, value)); Invalidate(); }
        }

        public float StarFontSize
        {
            get { return _starFontSize; }
            set { _starFontSize = value; Font = CreateCustomFont(value); Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Integer division: a width of 103 gives slots of 20, leaving 3 unused pixels at the
            // right.
            int w = ClientSize.Width / MaxStars;
            for (int i = 0; i < MaxStars; i++)
            {
                // Full star up to the rating, empty star after.
                TextRenderer.DrawText(e.Graphics, i < _stars ? "\uf005" : "\uf006", Font,
                    new Rectangle(i * w, 0, w, ClientSize.Height), ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (Locked || e.Button != MouseButtons.Left) return;
            // Max(1, …) keeps a control narrower than five pixels from dividing by zero.
            int w = Math.Max(1, ClientSize.Width / MaxStars);
            // With w 20, X 45 gives 45/20+1 = 3. Min covers the leftover right margin, where X 101
            // gives 6 and is held to 5.
            Stars = Math.Min(MaxStars, e.X / w + 1);
            StarClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
