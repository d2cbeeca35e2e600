/*
 * Dialog that takes the folder of an earlier export and checks it before handing it back. The
 * Browse button fills the text box from a folder picker, starting at the typed folder when it
 * exists. OK accepts the folder only when it holds Cards.json, then stores it in a new
 * TransferOptions and closes with OK. Cancel closes without setting transferOptions, so callers
 * read it only after an OK result.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Valrovex.PelritixUILib;

namespace BrateFen.Transfer
{
    /// <summary>
    /// Asks for the folder of an export (the one holding Cards.json, Groups.json, CardsGroups.json,
    /// ImagesOnServer.json and Images). transferOptions is set only when the dialog closes with OK.
    /// </summary>
    public class ImportForm : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TransferOptions transferOptions;

        private System.ComponentModel.IContainer components = null;
        private Label labelFolder;
        private TextBox txtFolderIn;
        private kFaButton btnBrowse;
        private kFaButton btnOK;
        private kFaButton btnCancel;

        public ImportForm()
        {
            InitializeComponent();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fd = new FolderBrowserDialog())
            {
                fd.Description = "Select the folder of the exported cards";
                // A path that does not exist is not passed to the picker, which then opens at its
                // default place.
                if (Directory.Exists(txtFolderIn.Text)) fd.SelectedPath = txtFolderIn.Text;
                if (fd.ShowDialog() == DialogResult.OK) txtFolderIn.Text = fd.SelectedPath;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only Cards.json is tested; the other files of the export are not checked here.
            if (!File.Exists(Path.Combine(txtFolderIn.Text, "Cards.json")))
            {
                ValrovexUIHelper.MsgBoxError("This folder holds no exported cards (Cards.json).");
                return;
            }
            // Only FolderIn is set; every other option keeps its default value for an import.
            transferOptions = new TransferOptions { FolderIn = txtFolderIn.Text };
            log.Info("Import from " + txtFolderIn.Text);
            // Setting DialogResult closes the modal dialog and returns OK to ShowDialog's caller.
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without touching transferOptions, which stays null unless an earlier OK set
            // it.
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelFolder = new System.Windows.Forms.Label();
            this.txtFolderIn = new System.Windows.Forms.TextBox();
            this.btnBrowse = new Valrovex.PelritixUILib.kFaButton();
            this.btnOK = new Valrovex.PelritixUILib.kFaButton();
            this.btnCancel = new Valrovex.PelritixUILib.kFaButton();
            this.SuspendLayout();
            // 
            // labelFolder
            // 
            this.labelFolder.AutoSize = true;
            this.labelFolder.Location = new System.Drawing.Point(12, 12);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Text = "Folder of the exported cards";
            // 
            // txtFolderIn
            // 
            this.txtFolderIn.Location = new System.Drawing.Point(15, 32);
            this.txtFolderIn.Name = "txtFolderIn";
            this.txtFolderIn.Size = new System.Drawing.Size(320, 20);
            this.txtFolderIn.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.FaText = "\uF07C";
            this.btnBrowse.Location = new System.Drawing.Point(341, 27);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(94, 30);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnOK
            // 
            this.btnOK.FaText = "\uF00C";
            this.btnOK.Location = new System.Drawing.Point(185, 70);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(120, 35);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "Import";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FaText = "\uF00D";
            this.btnCancel.Location = new System.Drawing.Point(315, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 35);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ImportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 120);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFolderIn);
            this.Controls.Add(this.labelFolder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Transfer: import cards";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
