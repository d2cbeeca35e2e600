using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Emgu.CV;
using Emgu.CV.Structure;

namespace Valrovex.Pelritix.Scanner
{
    /// <summary>
    /// A borderless window over its owner showing one card image large; Escape or a click on the
    /// close button asks the owner to hide it.
    /// </summary>
    public class PhotoZoom : Form
    {
        private readonly CallbackHideForm _hide;
        private ImageBox imageBox;

        public PhotoZoom(CallbackHideForm hide)
        {
            _hide = hide;
            InitializeComponent();
        }

        /// <summary>
        /// Shows a copy of the image (none: empty).
        /// </summary>
        public void SetImage(Image<Bgr, byte> img)
        {
            Image old = imageBox.Image;
            imageBox.Image = img != null ? img.ToBitmap() : null;
            if (old != null)
                old.Dispose();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                _hide();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void InitializeComponent()
        {
            imageBox = new ImageBox { Name = "imageBox", Dock = DockStyle.Fill, SizeMode = ImageBoxSizeMode.Fit, BackColor = Color.DimGray };
            Button btnClose = new Button { Name = "btnClose", Text = "X", Size = new Size(26, 26), Anchor = AnchorStyles.Top | AnchorStyles.Right, FlatStyle = FlatStyle.Flat, BackColor = Color.DarkOrange, ForeColor = Color.White };
            btnClose.Click += (s, e) => _hide();
            Controls.Add(btnClose);
            Controls.Add(imageBox);
            btnClose.Location = new Point(ClientSize.Width - 30, 4);
            btnClose.BringToFront();
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Name = "PhotoZoom";
        }
    }
}
