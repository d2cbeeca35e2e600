/*
 * Backs up the application's data folder and opens three maintenance tools. The constructor fills
 * the folder box and the last-backup label from the ini's backup section. The Backup button checks
 * and creates the folder, then runs DoBackup, which copies the listed folders recursively and the
 * listed files, overwriting earlier copies. DoBackup then writes the folder and the day to the ini
 * and saves it. The three option buttons share one handler that picks the tool by the sender's
 * Name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Valrovex.Lib;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// The tools dialog (StartSetup's tools link; the main window's backup reminder opens it on the
    /// backup section). The backup copies the data folder's parts that BrateFen's restore puts
    /// back (DB, Images, dict, ebay, Reports, the ini, the store settings Store.kmc and their
    /// previous copy) into a chosen folder and records the day
    /// in the ini's BACKUP section; the options open the category, list and eBay sync tools.
    /// </summary>
    public class Tools : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each of these folders is copied with all its subfolders under the same name in the
        /// backup folder.
        /// </summary>
        internal static readonly string[] BackupFolders = { "DB", "Images", "dict", "ebay", "Reports" };
        /// <summary>
        /// These files are copied to the top of the backup folder, each only when it exists in the
        /// data folder.
        /// </summary>
        internal static readonly string[] BackupFiles = { "Store.kmc", "Pelritix.ini", "Store.kmc.old" };

        private MCMain _mcMain;
        private GroupBox gbBackup;
        private Label lbLast;
        private TextBox txtFolder;
        private Button btnFolder;
        private kFaButton btnBackup;
        private GroupBox gbOptions;
        private kFaButton btnCategories;
        private kFaButton btnLists;
        private kFaButton btnEbaySync;

        public Tools(MCMain mcMain, string section)
        {
            _mcMain = mcMain;
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
            // Both boxes are empty before the first backup; the label shows the stored day as
            // written, as yyyyMMdd text.
            txtFolder.Text = _mcMain.km.Ini.Read(ResNames.I_BACKUP, "Folder", "");
            lbLast.Text = _mcMain.km.Ini.Read(ResNames.I_BACKUP, "Last", "");
            if (section == ResNames.I_BACKUP)
            {
                // When the dialog opens on the backup section, focus starts on the Backup button.
                ActiveControl = btnBackup;
            }
        }

        /// <summary>
        /// Copies the data into folder, then records the day as the last backup.
        /// </summary>
        internal void DoBackup(string folder)
        {
            string data = _mcMain.km.AppDataFolder;
            foreach (string fd in BackupFolders)
            {
                string source = Path.Combine(data, fd);
                // The restore reads every folder: one the data folder lacks goes in empty.
                Directory.CreateDirectory(Path.Combine(folder, fd));
                // When the data folder lacks this folder, the empty folder just created is all the
                // backup gets.
                if (!Directory.Exists(source)) continue;
                foreach (string file in Directory.GetFiles(source, "*.*", SearchOption.AllDirectories))
                {
                    // The relative path is cut from the source path, with +1 skipping the
                    // separator: with source "D\Images" and file "D\Images\a\b.jpg", dest is
                    // folder\Images\a\b.jpg.
                    string dest = Path.Combine(folder, fd, file.Substring(source.Length + 1));
                    // Subfolders are recreated first because File.Copy does not create missing
                    // folders.
                    Directory.CreateDirectory(Path.GetDirectoryName(dest));
                    // true overwrites a file from an earlier backup in the same folder; files
                    // since deleted from the data stay in the backup.
                    File.Copy(file, dest, true);
                }
            }
            foreach (string fl in BackupFiles)
            {
                if (File.Exists(Path.Combine(data, fl)))
                {
                    File.Copy(Path.Combine(data, fl), Path.Combine(folder, fl), true);
                }
            }
            // The ini is updated only after every copy finished; a copy that throws stops DoBackup
            // before this point, so Last keeps the earlier day.
            _mcMain.km.Ini.Write(ResNames.I_BACKUP, "Folder", folder);
            // The day is stored as eight digits, year first.
            _mcMain.km.Ini.Write(ResNames.I_BACKUP, "Last", DateTime.Today.ToString("yyyyMMdd"));
            _mcMain.km.Ini.Save();
            log.Info("Backup done in " + folder);
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            string folder = txtFolder.Text.Trim();
            // Whitespace-only input counts as empty because it was trimmed.
            if (string.IsNullOrEmpty(folder))
            {
                ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetCommonText("FoldReq"));
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                // Creates the target along with any missing parent folders and does nothing if it
                // already exists.
                Directory.CreateDirectory(folder);
                DoBackup(folder);
                // Read back from the ini so the label shows exactly what DoBackup stored.
                lbLast.Text = _mcMain.km.Ini.Read(ResNames.I_BACKUP, "Last", "");
                ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("BkpDone"));
            }
            catch (Exception ex)
            {
                // Any failure, including a partial copy, is logged with the folder and shown;
                // files already copied are left in place.
                log.Error("Backup " + folder, ex);
                ValrovexUIHelper.MsgBoxError(ex.Message);
            }
            finally
            {
                // Restored in finally, so the cursor also comes back after an error.
                Cursor = Cursors.Default;
            }
        }

        private void btnFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fd = new FolderBrowserDialog())
            {
                // The browser starts at the typed folder; Cancel leaves the box unchanged.
                fd.SelectedPath = txtFolder.Text;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    txtFolder.Text = fd.SelectedPath;
                }
            }
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            // The three option buttons share this handler and are told apart by their Name, so a
            // button whose Name matches no case does nothing.
            switch (((Control)sender).Name)
            {
                case "btnCategories":
                    using (EditCategories ec = new EditCategories(_mcMain))
                    {
                        ec.ShowDialog();
                    }
                    break;
                case "btnLists":
                    using (EditLists el = new EditLists(_mcMain))
                    {
                        el.ShowDialog();
                    }
                    break;
                case "btnEbaySync":
                    // The eBay sync runs inside a LongWork dialog, shown modally and disposed when
                    // it closes.
                    using (LongWork lw = new LongWork(new eBayDataSync(_mcMain)))
                    {
                        lw.ShowDialog();
                    }
                    break;
            }
        }

        private void InitializeComponent()
        {
            this.gbBackup = new GroupBox();
            this.lbLast = new Label();
            this.txtFolder = new TextBox();
            this.btnFolder = new Button();
            this.btnBackup = new kFaButton();
            this.gbOptions = new GroupBox();
            this.btnCategories = new kFaButton();
            this.btnLists = new kFaButton();
            this.btnEbaySync = new kFaButton();
            this.gbBackup.SuspendLayout();
            this.gbOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbBackup
            // 
            this.gbBackup.Controls.Add(this.txtFolder);
            this.gbBackup.Controls.Add(this.btnFolder);
            this.gbBackup.Controls.Add(this.lbLast);
            this.gbBackup.Controls.Add(this.btnBackup);
            this.gbBackup.Location = new Point(12, 12);
            this.gbBackup.Name = "gbBackup";
            this.gbBackup.Size = new Size(560, 110);
            this.gbBackup.TabStop = false;
            this.gbBackup.Text = "@Backup";
            // 
            // txtFolder
            // 
            this.txtFolder.Location = new Point(15, 25);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Size = new Size(480, 20);
            this.txtFolder.TabIndex = 0;
            // 
            // btnFolder
            // 
            this.btnFolder.Location = new Point(500, 23);
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.Size = new Size(40, 23);
            this.btnFolder.TabIndex = 1;
            this.btnFolder.Text = "...";
            this.btnFolder.Click += new EventHandler(this.btnFolder_Click);
            // 
            // lbLast
            // 
            this.lbLast.AutoSize = true;
            this.lbLast.Location = new Point(15, 65);
            this.lbLast.Name = "lbLast";
            // 
            // btnBackup
            // 
            this.btnBackup.FaText = "\uf0c7";
            this.btnBackup.Location = new Point(340, 58);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new Size(200, 35);
            this.btnBackup.TabIndex = 2;
            this.btnBackup.Text = "@Backup";
            this.btnBackup.Click += new EventHandler(this.btnBackup_Click);
            // 
            // gbOptions
            // 
            this.gbOptions.Controls.Add(this.btnCategories);
            this.gbOptions.Controls.Add(this.btnLists);
            this.gbOptions.Controls.Add(this.btnEbaySync);
            this.gbOptions.Location = new Point(12, 130);
            this.gbOptions.Name = "gbOptions";
            this.gbOptions.Size = new Size(560, 70);
            this.gbOptions.TabStop = false;
            this.gbOptions.Text = "@Options";
            // 
            // btnCategories
            // 
            this.btnCategories.FaText = "\uf0e8";
            this.btnCategories.Location = new Point(15, 22);
            this.btnCategories.Name = "btnCategories";
            this.btnCategories.Size = new Size(170, 35);
            this.btnCategories.TabIndex = 3;
            this.btnCategories.Text = "@EditCategs";
            this.btnCategories.Click += new EventHandler(this.btnOptions_Click);
            // 
            // btnLists
            // 
            this.btnLists.FaText = "\uf03a";
            this.btnLists.Location = new Point(195, 22);
            this.btnLists.Name = "btnLists";
            this.btnLists.Size = new Size(170, 35);
            this.btnLists.TabIndex = 4;
            this.btnLists.Text = "@EditLists";
            this.btnLists.Click += new EventHandler(this.btnOptions_Click);
            // 
            // btnEbaySync
            // 
            this.btnEbaySync.FaText = "\uf021";
            this.btnEbaySync.Location = new Point(375, 22);
            this.btnEbaySync.Name = "btnEbaySync";
            this.btnEbaySync.Size = new Size(170, 35);
            this.btnEbaySync.TabIndex = 5;
            this.btnEbaySync.Text = "@EbaySync";
            this.btnEbaySync.Click += new EventHandler(this.btnOptions_Click);
            // 
            // Tools
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(584, 212);
            this.Controls.Add(this.gbBackup);
            this.Controls.Add(this.gbOptions);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Tools";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "@Tools";
            this.gbBackup.ResumeLayout(false);
            this.gbBackup.PerformLayout();
            this.gbOptions.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
