/*
 * The constructor builds the caption, a hidden check box, two action rows and two zooming
 * pictures. Every property that affects sizes, and any resize of an action row, calls
 * PerformLayout, and OnLayout places everything. The pictures start below the caption and the
 * taller action row and are sized by PictureSize. The back picture goes right of the front, each
 * action row is right-aligned over its picture, and the tile then takes the width, and unless
 * FixedSize the height, of its content. The selected side is shown by its picture's orange back
 * colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// The scanner's tile of one card: a caption (innerLabel, LabelHeight high) with a check box,
    /// then for each side a row of action buttons (innerActionsPanelRecto/Verso) above its
    /// picture. Pictures are the image's size times Zoom, kept between MinPictureSize and
    /// MaxPictureSize; with FixedSize they fill the tile's height instead. The selected side is
    /// framed. A click on a picture raises RectoMouseClick or VersoMouseClick with the picture as
    /// sender.
    /// </summary>
    public class KRectoVersoImage : UserControl
    {
        public enum KSelectedStyle
        {
            NotSelected,
            Recto,
            Verso
        }

        /// <summary>
        /// Padding in pixels around each picture; the image is drawn inside it, so a selected
        /// side's back colour shows as a 3-pixel frame.
        /// </summary>
        private const int Frame = 3;

        public Label innerLabel;
        public FlowLayoutPanel innerActionsPanelRecto;
        public FlowLayoutPanel innerActionsPanelVerso;
        private PictureBox _recto;
        private PictureBox _verso;
        private CheckBox _chk;
        private KSelectedStyle _selected;
        private int _labelHeight = 25;
        private double _zoom = 1;
        private Size _minPictureSize = new Size(40, 30);
        private Size _maxPictureSize = new Size(2000, 2000);

        public event MouseEventHandler RectoMouseClick;
        public event MouseEventHandler VersoMouseClick;

        public KRectoVersoImage()
        {
            innerLabel = new Label { TextAlign = ContentAlignment.MiddleLeft, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
            // Stays hidden until ChkVisible is set.
            _chk = new CheckBox { AutoSize = true, Visible = false, BackColor = Color.Transparent };
            innerActionsPanelRecto = NewActionsPanel();
            innerActionsPanelVerso = NewActionsPanel();
            _recto = new PictureBox { SizeMode = PictureBoxSizeMode.Zoom, Padding = new Padding(Frame) };
            _verso = new PictureBox { SizeMode = PictureBoxSizeMode.Zoom, Padding = new Padding(Frame) };
            // Forwarded with the picture box itself as sender.
            _recto.MouseClick += (s, e) => RectoMouseClick?.Invoke(s, e);
            _verso.MouseClick += (s, e) => VersoMouseClick?.Invoke(s, e);
            Controls.AddRange(new Control[] { _chk, innerLabel, innerActionsPanelRecto, innerActionsPanelVerso, _recto, _verso });
            // Buttons added to a row change its height and push the pictures down, so the tile is
            // laid out again.
            innerActionsPanelRecto.SizeChanged += (s, e) => PerformLayout();
            innerActionsPanelVerso.SizeChanged += (s, e) => PerformLayout();
            // Offset is a plain property, so a later change takes effect only at the next layout.
            Offset = 4;
            Margin = new Padding(2);
        }

        private static FlowLayoutPanel NewActionsPanel()
        {
            return new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = new Padding(0), Padding = new Padding(0) };
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return innerLabel.Text; }
            set { innerLabel.Text = value; }
        }

        public int LabelHeight
        {
            get { return _labelHeight; }
            set { _labelHeight = value; PerformLayout(); }
        }

        /// <summary>The space between and around the two sides.</summary>
        public int Offset { get; set; }

        public bool FixedSize { get; set; }

        public double Zoom
        {
            get { return _zoom; }
            set { _zoom = value; PerformLayout(); }
        }

        public Size MinPictureSize
        {
            get { return _minPictureSize; }
            set { _minPictureSize = value; PerformLayout(); }
        }

        public Size MaxPictureSize
        {
            get { return _maxPictureSize; }
            set { _maxPictureSize = value; PerformLayout(); }
        }

        public Image ImageRecto
        {
            get { return _recto.Image; }
            // The picture's size depends on the image, so the tile is laid out again.
            set { _recto.Image = value; PerformLayout(); }
        }

        public Image ImageVerso
        {
            get { return _verso.Image; }
            set { _verso.Image = value; PerformLayout(); }
        }

        public bool ChkVisible
        {
            get { return _chk.Visible; }
            set { _chk.Visible = value; }
        }

        public bool ChkChecked
        {
            get { return _chk.Checked; }
            set { _chk.Checked = value; }
        }

        public KSelectedStyle Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                _recto.BackColor = value == KSelectedStyle.Recto ? Color.DarkOrange : Color.Transparent;
                _verso.BackColor = value == KSelectedStyle.Verso ? Color.DarkOrange : Color.Transparent;
            }
        }

        /// <summary>Swaps the front and back images.</summary>
        public void SwitchFB()
        {
            // The images are swapped with no PerformLayout, so the picture sizes stay as computed
            // until the next layout.
            Image r = _recto.Image;
            _recto.Image = _verso.Image;
            _verso.Image = r;
        }

        private Size PictureSize(Image img)
        {
            int top = _labelHeight + Math.Max(innerActionsPanelRecto.Height, innerActionsPanelVerso.Height);
            // Without an image a 3 by 4 shape is assumed, so limits and zoom still give a size.
            double w = img?.Width ?? 3, h = img?.Height ?? 4;
            // With FixedSize the image fills the height below the action rows less the bottom
            // Offset. For example, Height 300, top 55 and Offset 4 give 241 / h.
            double f = FixedSize ? (Height - top - Offset) / h : _zoom;
            f = Math.Min(f, Math.Min(_maxPictureSize.Width / w, _maxPictureSize.Height / h));
            // The minimum is applied after the maximum, so it wins if they conflict. Zoom 0.1 on a
            // 300x400 image gives 30x40; the minimum raises f to max(40/300, 30/400) = 0.133, so
            // 40x53, plus the frame 46x59.
            f = Math.Max(f, Math.Max(_minPictureSize.Width / w, _minPictureSize.Height / h));
            return new Size((int)(w * f) + 2 * Frame, (int)(h * f) + 2 * Frame);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // No layout is done until the constructor has made the pictures.
            if (_recto == null) return;
            int top = _labelHeight + Math.Max(innerActionsPanelRecto.Height, innerActionsPanelVerso.Height);
            Size rs = PictureSize(_recto.Image), vs = PictureSize(_verso.Image);
            _recto.SetBounds(Offset, top, rs.Width, rs.Height);
            // The back picture starts one Offset after the front picture's right edge.
            _verso.SetBounds(2 * Offset + rs.Width, top, vs.Width, vs.Height);
            // Each action row sits just under the caption, right-aligned with its own picture.
            innerActionsPanelRecto.Location = new Point(_recto.Right - innerActionsPanelRecto.Width, _labelHeight);
            innerActionsPanelVerso.Location = new Point(_verso.Right - innerActionsPanelVerso.Width, _labelHeight);
            int width = _verso.Right + Offset;
            // Width is set only when it differs, so a layout that changes nothing does not set the
            // size again.
            if (Width != width) Width = width;
            // With FixedSize the owner's height is kept, since PictureSize derives the picture
            // size from it.
            if (!FixedSize) Height = top + Math.Max(rs.Height, vs.Height) + Offset;
            innerLabel.SetBounds(0, 0, width, _labelHeight);
            // The check box sits at the caption's right end, centred vertically in the caption.
            _chk.Location = new Point(width - _chk.Width - 2, (_labelHeight - _chk.Height) / 2);
            // Brought over the caption label, which spans the whole width.
            _chk.BringToFront();
            base.OnLayout(e);
        }
    }
}
