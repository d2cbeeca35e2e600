using System;
using System.Drawing;
using System.Windows.Forms;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// A flat progress bar drawn in the control's own colours: ForeColor for the done part over
    /// BackColor.
    /// </summary>
    public class kProgress : Control
    {
        private int _minimum;
        private int _maximum = 100;
        private int _value;

        public kProgress()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public int Minimum
        {
            get { return _minimum; }
            set { _minimum = value; Invalidate(); }
        }

        public int Maximum
        {
            get { return _maximum; }
            set { _maximum = value; Invalidate(); }
        }

        public int Value
        {
            get { return _value; }
            set { _value = Math.Max(_minimum, Math.Min(_maximum, value)); Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            int range = _maximum - _minimum;
            if (range > 0)
            {
                int w = (int)((long)ClientSize.Width * (_value - _minimum) / range);
                using (var b = new SolidBrush(ForeColor))
                {
                    e.Graphics.FillRectangle(b, 0, 0, w, ClientSize.Height);
                }
            }
            base.OnPaint(e);
        }
    }
}
