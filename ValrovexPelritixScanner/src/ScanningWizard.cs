/*
 * Runs the scanner's start dialog and two small data classes for card detections. The form builds
 * its controls in code; Load opens the TWAIN control, lists its devices and restores the last
 * choices from the ini file. Start copies the choices into the shared ScanSession, saves them,
 * hides the wizard and shows the chosen mode's screen modally, and FormClosed closes the TWAIN
 * control again. CardScanResult holds one detected rotated box. GroupOfResult collects such
 * results, widening its center and area bounds on each add so IsNear and IsSimilarSize can test a
 * new result, while CalcStats computes averages and deviations over the whole list.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.Util;
using log4net;
using Emgu.CV.Structure;
using Emgu.CV.Util;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix.Scanner
{
    /// <summary>
    /// The scanner program's first window: the scan mode (flatbed, auto-feed, photo import), the
    /// scanner, the options (binder pages, QR separator sheets), and where the cards go: to the
    /// images folder for the main program, or to numbered files in a folder (ExportToFile). Start
    /// opens the mode's screen; the wizard comes back when it closes.
    /// </summary>
    public class ScanningWizard : Form
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private MCScan _mcScan;
        private RadioButton rbFlatbed, rbAutoFeed, rbPhoto, rbToValrovex, rbExport;
        private ComboBox cbScanner;
        private CheckBox chkBinder, chkQR, chkFrontBack;
        private TextBox txtExportFolder, txtFirstNumber;

        public ScanningWizard(MCScan mcScan)
        {
            _mcScan = mcScan;
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
        }

        private void ScanningWizard_Load(object sender, EventArgs e)
        {
            IniWrapper ini = _mcScan.km.Ini;
            ScanSession ss = _mcScan.ScanSess;
            // Devices can only be read once the control is open; FormClosed is the matching Close.
            ss.twainCtrlVintasoft.Open();
            string lastDevice = ini.Read(ResNames.I_SCANNER, "Device", "");
            foreach (Vintasoft.Twain.Device d in ss.twainCtrlVintasoft.Devices)
            {
                cbScanner.Items.Add(d.Info.ProductName);
            }
            // Appended after every device, so its index equals Devices.Count, which btnStart_Click
            // turns into a null device.
            cbScanner.Items.Add(LanguageManager.Instance.GetAppText("NoScanner"));
            // A saved name no longer in the list gives -1 and the first entry is chosen; with no
            // devices that first entry is the "no scanner" item.
            int idx = cbScanner.Items.IndexOf(lastDevice);
            cbScanner.SelectedIndex = idx >= 0 ? idx : 0;

            string mode = ini.Read(ResNames.I_SCANNER, "Mode", "Flatbed");
            // Any saved mode other than AutoFeed or Photo, including unknown text, ends up as
            // Flatbed.
            rbAutoFeed.Checked = mode == "AutoFeed";
            rbPhoto.Checked = mode == "Photo";
            rbFlatbed.Checked = !rbAutoFeed.Checked && !rbPhoto.Checked;
            // Only the stored value 1 ticks the box, matching the "1" or "0" that btnStart_Click
            // writes.
            chkBinder.Checked = ini.ReadInt(ResNames.I_SCANNER, "Binder", 0) == 1;
            chkQR.Checked = ini.ReadInt(ResNames.I_SCANNER, "QR", 0) == 1;
            // Output always starts on the images folder; the saved export folder is filled in but
            // not selected, and numbering restarts at 1.
            rbToValrovex.Checked = true;
            txtExportFolder.Text = ini.Read(ResNames.I_SCANNER, "ExportFolder", "");
            txtFirstNumber.Text = "1";
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = txtExportFolder.Text;
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    txtExportFolder.Text = fbd.SelectedPath;
                    // Picking a folder also switches the output to export, so the choice takes
                    // effect without a second click.
                    rbExport.Checked = true;
                }
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            ScanSession ss = _mcScan.ScanSess;
            IniWrapper ini = _mcScan.km.Ini;

            // The last entry of the list is "no scanner": pages then come from image files.
            int idx = cbScanner.SelectedIndex;
            // With two devices, index 2 is the "no scanner" entry and yields null, so UseTwain
            // becomes false; -1 gives null the same way.
            ss._currentDeviceVintasoft = (idx >= 0 && idx < ss.twainCtrlVintasoft.Devices.Count) ? ss.twainCtrlVintasoft.Devices[idx] : null;
            ss.UseTwain = ss._currentDeviceVintasoft != null;
            ss.UseBinder = chkBinder.Checked;
            ss.WithQR = chkQR.Checked;
            // Cleared first so an export from an earlier run does not carry over when the images
            // folder is chosen.
            ss.exportToFile = null;
            if (rbExport.Checked)
            {
                string folder = txtExportFolder.Text.Trim();
                // Returns before anything is saved or any screen is opened.
                if (folder.Length == 0)
                {
                    ValrovexUIHelper.MsgBoxWarn(LanguageManager.Instance.GetAppText("ExportFolder"));
                    return;
                }
                // Creates the folder if missing and does nothing if it already exists.
                Directory.CreateDirectory(folder);
                // Any number below 1 from the text box is raised to 1.
                ss.exportToFile = new ExportToFile { DestinationFolder = folder, FileNumber = Math.Max(1, ValrovexUIHelper.GetTextBoxInt(txtFirstNumber)), useFrontBack = chkFrontBack.Checked, FileExt = ".jpg" };
                // The folder is remembered only when export is chosen.
                ini.Write(ResNames.I_SCANNER, "ExportFolder", folder);
            }

            string mode = rbAutoFeed.Checked ? "AutoFeed" : rbPhoto.Checked ? "Photo" : "Flatbed";
            ini.Write(ResNames.I_SCANNER, "Mode", mode);
            // Stored as the product name because Load matches it against the combo box items; the
            // empty name for no scanner does not match a device name, so Load then picks the first
            // entry.
            ini.Write(ResNames.I_SCANNER, "Device", ss.UseTwain ? ss._currentDeviceVintasoft.Info.ProductName : "");
            ini.Write(ResNames.I_SCANNER, "Binder", ss.UseBinder ? "1" : "0");
            ini.Write(ResNames.I_SCANNER, "QR", ss.WithQR ? "1" : "0");
            ini.Save();
            log.Info("Start " + mode + " scanner " + (ss.UseTwain ? ss._currentDeviceVintasoft.ToString() : "none") + (ss.exportToFile != null ? " export to " + ss.exportToFile.DestinationFolder : ""));

            Form screen;
            if (rbAutoFeed.Checked)
                screen = new ScanAutoFeed(_mcScan);
            else if (rbPhoto.Checked)
                screen = new PhotoImport(_mcScan);
            else
                screen = new ScanFlatbed(_mcScan);
            // ShowDialog blocks until the screen closes; the screen is then disposed, since a
            // modally shown form is not disposed on close, and the wizard reappears.
            Hide();
            screen.ShowDialog();
            screen.Dispose();
            Show();
        }

        private void ScanningWizard_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Pairs with the Open in Load.
            _mcScan.ScanSess.twainCtrlVintasoft.Close();
        }

        /// <summary>
        /// Load and FormClosed are attached here, so the setup in ScanningWizard_Load always runs
        /// after every control below exists.
        /// </summary>
        private void InitializeComponent()
        {
            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding(12), AutoScroll = true };

            GroupBox gbMode = new GroupBox { Name = "gbMode", Text = "@ScanMode", Size = new Size(400, 100) };
            rbFlatbed = new RadioButton { Name = "rbFlatbed", Text = "@Flatbed", Location = new Point(12, 20), AutoSize = true };
            rbAutoFeed = new RadioButton { Name = "rbAutoFeed", Text = "@AutoFeed", Location = new Point(12, 44), AutoSize = true };
            rbPhoto = new RadioButton { Name = "rbPhoto", Text = "@PhotoImport", Location = new Point(12, 68), AutoSize = true };
            gbMode.Controls.AddRange(new Control[] { rbFlatbed, rbAutoFeed, rbPhoto });

            GroupBox gbScanner = new GroupBox { Name = "gbScanner", Text = "@Scanner", Size = new Size(400, 100) };
            cbScanner = new ComboBox { Name = "cbScanner", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 20), Width = 370 };
            chkBinder = new CheckBox { Name = "chkBinder", Text = "@ModBinder", Location = new Point(12, 48), AutoSize = true };
            chkQR = new CheckBox { Name = "chkQR", Text = "@WithQR", Location = new Point(12, 72), AutoSize = true };
            gbScanner.Controls.AddRange(new Control[] { cbScanner, chkBinder, chkQR });

            GroupBox gbOutput = new GroupBox { Name = "gbOutput", Text = "@Output", Size = new Size(400, 130) };
            rbToValrovex = new RadioButton { Name = "rbToValrovex", Text = "@ToValrovex", Location = new Point(12, 20), AutoSize = true };
            rbExport = new RadioButton { Name = "rbExport", Text = "@ExportToFile", Location = new Point(12, 44), AutoSize = true };
            txtExportFolder = new TextBox { Name = "txtExportFolder", Location = new Point(30, 68), Width = 310 };
            Button btnBrowse = new Button { Name = "btnBrowse", Text = "...", Location = new Point(346, 67), Width = 36 };
            btnBrowse.Click += btnBrowse_Click;
            chkFrontBack = new CheckBox { Name = "chkFrontBack", Text = "@FrontBack", Location = new Point(30, 96), AutoSize = true };
            txtFirstNumber = new TextBox { Name = "txtFirstNumber", Location = new Point(300, 96), Width = 82 };
            gbOutput.Controls.AddRange(new Control[] { rbToValrovex, rbExport, txtExportFolder, btnBrowse, chkFrontBack, txtFirstNumber });

            flow.Controls.AddRange(new Control[] { gbMode, gbScanner, gbOutput });

            Button btnStart = new Button { Name = "btnStart", Text = "@Start", Width = 90 };
            btnStart.Click += btnStart_Click;
            Button btnClose = new Button { Name = "btnClose", Text = "#Close", Width = 90 };
            btnClose.Click += (s, e) => Close();
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40, Padding = new Padding(6) };
            buttons.Controls.Add(btnClose);
            buttons.Controls.Add(btnStart);

            Controls.Add(flow);
            Controls.Add(buttons);
            AcceptButton = btnStart;
            ClientSize = new Size(430, 410);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Name = "ScanningWizard";
            Text = "BelvonoScan";
            Load += ScanningWizard_Load;
            FormClosed += ScanningWizard_FormClosed;
        }
    }
    /// <summary>
    /// Groups card detections by the bounding box of their centers and by area range. CalcStats
    /// must be called after adding results before the averages and standard deviations are used.
    /// </summary>
    public class GroupOfResult
    {
        /// <summary>
        /// Start at the opposite extremes, so the first added result sets both minimum and maximum.
        /// </summary>
        public float MinX = float.MaxValue;
        public float MinY = float.MaxValue;
        public float MaxX = float.MinValue;
        public float MaxY = float.MinValue;
        /// <summary>
        /// The area range used by IsSimilarSize, widened by each add.
        /// </summary>
        public double MinA = double.MaxValue;
        public double MaxA = double.MinValue;

        /// <summary>
        /// These averages and deviations hold values only after CalcStats.
        /// </summary>
        public PointF avgCenter; //average center
        public PointF sdCenter; //std dev center

        public float avgAngle;

        public SizeF avgSize; //average size
        public SizeF biggestSize; //biggest size
        public SizeF sdSize; //std dev size

        public CardScanResult preferredResult;
        /// <summary>
        /// Every result added, in order; CalcStats works over this list.
        /// </summary>
        public List<CardScanResult> lcsr = new List<CardScanResult>();

        /// <summary>
        /// Distance between the average centers. It needs CalcStats to have run on both groups.
        /// </summary>
        public float distance(GroupOfResult other)
        {
            float dx = other.avgCenter.X - avgCenter.X;
            float dy = other.avgCenter.Y - avgCenter.Y;
            return (float)Math.Sqrt( dx*dx + dy*dy);
        }
        /// <summary>
        /// Bounds only ever widen because nothing is removed. The return is the new count, so the
        /// first add returns 1.
        /// </summary>
        public int addCardResult(CardScanResult csr)
        {
            if (csr.cardCenter.X < MinX) MinX = csr.cardCenter.X;
            if (csr.cardCenter.X > MaxX) MaxX = csr.cardCenter.X;
            if (csr.cardCenter.Y < MinY) MinY = csr.cardCenter.Y;
            if (csr.cardCenter.Y > MaxY) MaxY = csr.cardCenter.Y;
            if (csr.area > MaxA) MaxA = csr.area;
            if (csr.area < MinA) MinA = csr.area;
            lcsr.Add(csr);
            return lcsr.Count;
        }

        /// <summary>
        /// Tests the center against the group's box of centers grown by limit on every side. The
        /// bounds are strict, and an empty group never matches.
        /// </summary>
        public bool IsNear(CardScanResult csr, float limit)
        {
           // For a group holding one center at (100,50) and limit 10, centers with X in 90 to 110
           // and Y in 40 to 60 match; (110,50) itself does not.
           return ((csr.cardCenter.X > (MinX - limit)) && (csr.cardCenter.X < (MaxX + limit)) &&
                    (csr.cardCenter.Y > (MinY - limit)) && (csr.cardCenter.Y < (MaxY + limit)));
        }

        /// <summary>
        /// Area is width times height, so limit is in squared units. For example, with an area
        /// range of 5000 to 5200 and a limit of 300, areas from 4700 to 5500 match, not inclusive.
        /// </summary>
        public bool IsSimilarSize(CardScanResult csr, double limit)
        {
            return ((csr.area > (MinA - limit)) && (csr.area < (MaxA + limit)));
        }

        /// <summary>
        /// Population standard deviation, dividing by the count. An empty group leaves all stats at
        /// zero.
        /// </summary>
        public void CalcStats()
        {
            // Reset first so a repeated call recomputes from the list instead of adding onto old
            // totals.
            avgCenter.X = 0; avgCenter.Y = 0; avgSize.Width = 0; avgSize.Height = 0;
            biggestSize.Width = 0; biggestSize.Height = 0;
            sdCenter.X = 0; sdCenter.Y = 0; sdSize.Width = 0; sdSize.Height = 0;
            avgAngle = 0;
            if (lcsr.Count > 0)
            {
                foreach (CardScanResult csr in lcsr)
                {
                    avgCenter.X += csr.cardCenter.X;
                    avgCenter.Y += csr.cardCenter.Y;
                    avgSize.Width += csr.cardSize.Width;
                    avgSize.Height += csr.cardSize.Height;
                    // Biggest is chosen by area, and the width and height are copied from that
                    // same result.
                    if ((csr.cardSize.Width * csr.cardSize.Height) > (biggestSize.Width * biggestSize.Height))
                    {
                        biggestSize.Width = csr.cardSize.Width;
                        biggestSize.Height = csr.cardSize.Height;
                    }
                    // A plain arithmetic mean of the angles, with no wrap-around handling.
                    avgAngle += csr.angle;
                }
                // The sums become means here; the deviation pass below needs them first.
                avgCenter.X /= lcsr.Count; avgCenter.Y /= lcsr.Count;
                avgSize.Width /= lcsr.Count; avgSize.Height /= lcsr.Count;
                avgAngle /= lcsr.Count;
                // For widths 10 and 14 the mean is 12, the squared differences sum to 8, divided
                // by 2 gives 4, and the square root gives a deviation of 2.
                foreach (CardScanResult csr in lcsr)
                {
                    sdSize.Width += (float)Math.Pow(((double)(avgSize.Width - csr.cardSize.Width)),2);
                    sdSize.Height += (float)Math.Pow(((double)(avgSize.Height - csr.cardSize.Height)), 2);
                    sdCenter.X += (float)Math.Pow(((double)(csr.cardCenter.X - avgCenter.X)), 2);
                    sdCenter.Y += (float)Math.Pow(((double)(csr.cardCenter.Y - avgCenter.Y)), 2);
                }
                sdCenter.X /= lcsr.Count;
                sdCenter.Y /= lcsr.Count;
                sdSize.Width /= lcsr.Count;
                sdSize.Height /= lcsr.Count;
                sdCenter.X = (float)Math.Sqrt(sdCenter.X);
                sdCenter.Y = (float)Math.Sqrt(sdCenter.Y);
                sdSize.Width = (float)Math.Sqrt(sdSize.Width);
                sdSize.Height = (float)Math.Sqrt(sdSize.Height);
            }
        }
    }
    /// <summary>
    /// One detection taken from a rotated box: center, size, angle and the area derived from the
    /// size.
    /// </summary>
    public class CardScanResult
    {
        public PointF cardCenter;
        public SizeF cardSize;
        public float angle;
        public double area;
        public string description;

        public CardScanResult(MCvBox2D box, string desc)
        {
            angle = box.angle;
            cardCenter = new PointF(box.center.X, box.center.Y);
            cardSize = new SizeF(box.size);
            // Computed once from the box size, so it does not follow later changes to cardSize.
            area = (cardSize.Height) * (cardSize.Width);
            description = desc;
        }

        /// <summary>
        /// Squared distance, which avoids a square root when only comparing.
        /// </summary>
        public double DistanceSquare(CardScanResult csr)
        {
            double dx = (csr.cardCenter.X - cardCenter.X);
            double dy = (csr.cardCenter.Y - cardCenter.Y);
            return (dx * dx) + (dy * dy);
        }

        public PointF[] getCorners()
        {
            // Rebuilds the box from the stored fields, so the four corners follow any later change
            // to center, size or angle.
            Emgu.CV.Structure.MCvBox2D bMin = new Emgu.CV.Structure.MCvBox2D(cardCenter, cardSize, angle);

            return bMin.GetVertices();
        }

        public Rectangle MinAreaRect()
        {
            // Returns an axis-aligned integer Rectangle around the rotated box, not the rotated
            // box itself.
            MCvBox2D bMin = new MCvBox2D(cardCenter, cardSize, angle);

            return bMin.MinAreaRect();
        }
    }
}
