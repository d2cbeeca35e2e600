// Stand-in for Cyotek.Windows.Forms.ImageBox: a small control with the members the program calls.
// It paints its image at the size mode's scale (Normal: Zoom percent, panned by dragging when
// AutoPan is on; Fit: whole image, aspect kept, centered; Stretch: the client area) and converts
// points between the control and the image at that scale.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
    public enum ImageBoxSizeMode
    {
        Normal,
        Fit,
        Stretch
    }

    public enum ImageBoxGridDisplayMode
    {
        None,
        Client,
        Image
    }

    public class ImageBox : Control
    {
        private Image _image;
        private ImageBoxSizeMode _sizeMode = ImageBoxSizeMode.Normal;
        private int _zoom = 100;
        private Point _scroll;          // top-left of the view inside the scaled image (Normal mode)
        private bool _panning;
        private Point _panStart;
        private Point _panScrollStart;
        private BorderStyle _borderStyle = BorderStyle.FixedSingle;

        public ImageBox()
        {
            // Not double-buffered: under Mono the scanner's photo boxes then showed nothing.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            AutoPan = true;
            InterpolationMode = InterpolationMode.NearestNeighbor;
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; _scroll = Point.Empty; Invalidate(); }
        }

        public ImageBoxSizeMode SizeMode
        {
            get { return _sizeMode; }
            set { _sizeMode = value; ClampScroll(); Invalidate(); }
        }

        /// <summary>Zoom in percent, used in Normal mode.</summary>
        public int Zoom
        {
            get { return _zoom; }
            set { _zoom = Math.Max(1, Math.Min(3500, value)); ClampScroll(); Invalidate(); }
        }

        public bool AutoPan { get; set; }

        public InterpolationMode InterpolationMode { get; set; }

        public ImageBoxGridDisplayMode TextDisplayMode { get; set; }

        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; Invalidate(); }
        }

        public void ActualSize()
        {
            Zoom = 100;
        }

        /// <summary>Scrolls so that the image point (x, y) is at the middle of the view.</summary>
        public void CenterAt(int x, int y)
        {
            SizeF s = ZoomFactor();
            _scroll = new Point((int)(x * s.Width) - ClientSize.Width / 2, (int)(y * s.Height) - ClientSize.Height / 2);
            ClampScroll();
            Invalidate();
        }

        public Size GetScaledSize(Size source)
        {
            SizeF s = ZoomFactor();
            return new Size((int)(source.Width * s.Width), (int)(source.Height * s.Height));
        }

        /// <summary>Image point to control point.</summary>
        public Point GetOffsetPoint(Point source)
        {
            SizeF s = ZoomFactor();
            Rectangle r = ImageBounds();
            return new Point(r.X + (int)(source.X * s.Width), r.Y + (int)(source.Y * s.Height));
        }

        public PointF GetOffsetPoint(PointF source)
        {
            SizeF s = ZoomFactor();
            Rectangle r = ImageBounds();
            return new PointF(r.X + source.X * s.Width, r.Y + source.Y * s.Height);
        }

        public Point PointToImage(Point point)
        {
            return PointToImage(point, false);
        }

        /// <summary>
        /// Control point to image point; a point outside the image gives Point.Empty, or the
        /// nearest image point when fitToBounds is set.
        /// </summary>
        public Point PointToImage(Point point, bool fitToBounds)
        {
            if (_image == null) return Point.Empty;
            SizeF s = ZoomFactor();
            Rectangle r = ImageBounds();
            int x = (int)((point.X - r.X) / s.Width);
            int y = (int)((point.Y - r.Y) / s.Height);
            if (fitToBounds)
            {
                x = Math.Max(0, Math.Min(_image.Width, x));
                y = Math.Max(0, Math.Min(_image.Height, y));
            }
            else if (x < 0 || y < 0 || x >= _image.Width || y >= _image.Height)
            {
                return Point.Empty;
            }
            return new Point(x, y);
        }

        private SizeF ZoomFactor()
        {
            if (_image == null || _image.Width == 0 || _image.Height == 0) return new SizeF(1, 1);
            float sx = (float)ClientSize.Width / _image.Width;
            float sy = (float)ClientSize.Height / _image.Height;
            switch (_sizeMode)
            {
                case ImageBoxSizeMode.Fit:
                    float f = Math.Min(sx, sy);
                    return new SizeF(f, f);
                case ImageBoxSizeMode.Stretch:
                    return new SizeF(sx, sy);
                default:
                    return new SizeF(_zoom / 100f, _zoom / 100f);
            }
        }

        /// <summary>Where the whole scaled image lies, in control coordinates.</summary>
        private Rectangle ImageBounds()
        {
            if (_image == null) return Rectangle.Empty;
            SizeF s = ZoomFactor();
            int w = (int)(_image.Width * s.Width);
            int h = (int)(_image.Height * s.Height);
            int x = w < ClientSize.Width ? (ClientSize.Width - w) / 2 : -_scroll.X;
            int y = h < ClientSize.Height ? (ClientSize.Height - h) / 2 : -_scroll.Y;
            if (_sizeMode != ImageBoxSizeMode.Normal)
            {
                x = (ClientSize.Width - w) / 2;
                y = (ClientSize.Height - h) / 2;
            }
            return new Rectangle(x, y, w, h);
        }

        private void ClampScroll()
        {
            if (_image == null || _sizeMode != ImageBoxSizeMode.Normal)
            {
                _scroll = Point.Empty;
                return;
            }
            SizeF s = ZoomFactor();
            int maxX = Math.Max(0, (int)(_image.Width * s.Width) - ClientSize.Width);
            int maxY = Math.Max(0, (int)(_image.Height * s.Height) - ClientSize.Height);
            _scroll = new Point(Math.Max(0, Math.Min(maxX, _scroll.X)), Math.Max(0, Math.Min(maxY, _scroll.Y)));
        }

        protected override void OnResize(EventArgs e)
        {
            ClampScroll();
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            if (_image != null)
            {
                e.Graphics.InterpolationMode = InterpolationMode;
                e.Graphics.DrawImage(_image, ImageBounds());
            }
            if (_borderStyle != BorderStyle.None)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
            // The Paint event comes after the image so that handlers draw over it.
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
            // Handlers run first: one that turns AutoPan off keeps this press from panning.
            if (AutoPan && e.Button == MouseButtons.Left && _image != null && _sizeMode == ImageBoxSizeMode.Normal)
            {
                _panning = true;
                _panStart = e.Location;
                _panScrollStart = _scroll;
                Cursor = Cursors.SizeAll;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_panning && AutoPan)
            {
                _scroll = new Point(_panScrollStart.X - (e.X - _panStart.X), _panScrollStart.Y - (e.Y - _panStart.Y));
                ClampScroll();
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_panning)
            {
                _panning = false;
                Cursor = Cursors.Default;
            }
            base.OnMouseUp(e);
        }
    }
}
