/*
 * Lists the .jpg files of the banners folder by name, preselects the store's current banner or
 * else the first one, and previews the selection. It returns the chosen file's full path. The
 * preview holds its own copy of the image, which is disposed on each change of selection and when
 * the control is disposed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// StartSetup's store details panel: picks the store's banner among the images of the banners
    /// folder; the chosen file's path is what StartSetup uploads and keeps.
    /// </summary>
    public class StoreDetails : UserControl
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private string _bannersFolder;
        private Label lbBanner;
        private ListBox lbxBanners;
        private PictureBox picBanner;

        public StoreDetails(string bannersFolder, string storeBanner)
        {
            _bannersFolder = bannersFolder;
            InitializeComponent();
            if (Directory.Exists(bannersFolder))
            {
                // On Windows a three-letter extension pattern also matches longer extensions, so
                // ".jpeg" files appear too.
                foreach (string f in Directory.GetFiles(bannersFolder, "*.jpg"))
                {
                    lbxBanners.Items.Add(Path.GetFileName(f));
                }
            }
            else
            {
                log.Warn("No banners folder " + bannersFolder);
            }
            // Matching uses the file name only, so a stored path from another folder still selects
            // a file of the same name here.
            int i = string.IsNullOrEmpty(storeBanner) ? -1 : lbxBanners.Items.IndexOf(Path.GetFileName(storeBanner));
            // An unknown or missing banner falls back to the first entry; with an empty list i
            // stays -1 and nothing is selected.
            if (i == -1 && lbxBanners.Items.Count > 0) i = 0;
            // Selecting an entry raises SelectedIndexChanged, which loads the first preview.
            lbxBanners.SelectedIndex = i;
        }

        public string GetSelectedBannerPath()
        {
            // Returns null when nothing is selected, such as when the folder is missing or holds
            // no .jpg.
            return lbxBanners.SelectedItem == null ? null : Path.Combine(_bannersFolder, (string)lbxBanners.SelectedItem);
        }

        private void lbxBanners_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (picBanner.Image != null)
            {
                // The previous preview is disposed before it is replaced so its bitmap memory is
                // released.
                picBanner.Image.Dispose();
                picBanner.Image = null;
            }
            if (lbxBanners.SelectedItem != null)
            {
                // The loaded image is copied into a new Bitmap and disposed at once, so the file
                // is not kept locked as Image.FromFile would keep it.
                using (Image img = Image.FromFile(Path.Combine(_bannersFolder, (string)lbxBanners.SelectedItem)))
                {
                    picBanner.Image = new Bitmap(img);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && picBanner.Image != null)
            {
                picBanner.Image.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbBanner = new Label();
            this.lbxBanners = new ListBox();
            this.picBanner = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picBanner)).BeginInit();
            this.SuspendLayout();
            // 
            // lbBanner
            // 
            this.lbBanner.AutoSize = true;
            this.lbBanner.Location = new Point(20, 13);
            this.lbBanner.Name = "lbBanner";
            this.lbBanner.Text = "@Banner";
            // 
            // lbxBanners
            // 
            this.lbxBanners.Location = new Point(20, 35);
            this.lbxBanners.Name = "lbxBanners";
            this.lbxBanners.Size = new Size(200, 240);
            this.lbxBanners.TabIndex = 0;
            this.lbxBanners.SelectedIndexChanged += new EventHandler(this.lbxBanners_SelectedIndexChanged);
            // 
            // picBanner
            // 
            this.picBanner.Location = new Point(240, 35);
            this.picBanner.Name = "picBanner";
            this.picBanner.Size = new Size(760, 240);
            this.picBanner.SizeMode = PictureBoxSizeMode.Zoom;
            this.picBanner.TabStop = false;
            // 
            // StoreDetails
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lbBanner);
            this.Controls.Add(this.lbxBanners);
            this.Controls.Add(this.picBanner);
            this.Name = "StoreDetails";
            this.Size = new Size(1020, 290);
            ((System.ComponentModel.ISupportInitialize)(this.picBanner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
