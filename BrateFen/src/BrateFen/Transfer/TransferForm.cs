/*
 * Dialog that gathers the options of an export and checks them before handing them back. The
 * account box is enabled only while its checkbox is ticked. OK parses the box list, requires an
 * existing folder and, when the account checkbox is ticked, a valid Guid. It stops with a message
 * at the first failed check, so transferOptions is built only when every check passes. Cancel
 * closes without setting it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Valrovex.PelritixUILib;

namespace BrateFen.Transfer
{
    /// <summary>
    /// Asks what an export takes: the boxes whose cards leave, the folder the export is written to,
    /// whether the cards are then deleted here, and the account that receives them if any.
    /// transferOptions is set only when the dialog closes with OK.
    /// </summary>
    public class TransferForm : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Null until a successful OK; callers should read it only after ShowDialog returns OK.
        /// </summary>
        public TransferOptions transferOptions;

        private System.ComponentModel.IContainer components = null;
        private Label labelBoxes;
        private TextBox txtBoxes;
        private Label labelFolder;
        private TextBox txtFolderOut;
        private kFaButton btnBrowse;
        private CheckBox chkDelete;
        private CheckBox chkToAccount;
        private TextBox txtAccount;
        private kFaButton btnOK;
        private kFaButton btnCancel;

        public TransferForm()
        {
            InitializeComponent();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fd = new FolderBrowserDialog())
            {
                fd.Description = "Select the folder the cards are exported to";
                if (Directory.Exists(txtFolderOut.Text)) fd.SelectedPath = txtFolderOut.Text;
                if (fd.ShowDialog() == DialogResult.OK) txtFolderOut.Text = fd.SelectedPath;
            }
        }

        /// <summary>
        /// The designer starts txtAccount disabled, so it follows the checkbox from its first
        /// change on.
        /// </summary>
        private void chkToAccount_CheckedChanged(object sender, EventArgs e)
        {
            txtAccount.Enabled = chkToAccount.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // One box a line, the start of its locations (e.g. "JBX-A-12" for "JBX-A-12-1-B").
            List<string> boxes = txtBoxes.Lines.Select(l => l.Trim()).Where(l => l.Length > 0).Distinct().ToList();
            // Blank lines and repeats are dropped after trimming: "JBX-A-12", " JBX-A-12 " and an
            // empty line give one box.
            if (boxes.Count == 0)
            {
                ValrovexUIHelper.MsgBoxError("Enter the boxes to transfer, one a line.");
                return;
            }
            // The folder is never created here; a typed path that does not exist is refused.
            if (!Directory.Exists(txtFolderOut.Text))
            {
                ValrovexUIHelper.MsgBoxError("Select an existing folder to export to.");
                return;
            }
            // Stays Guid.Empty when ownership is not transferred, so DestinationAccount is Empty
            // whenever TransferToAccount is false.
            Guid account = Guid.Empty;
            // The text is parsed only when the checkbox is ticked; a ticked box with empty text
            // fails the parse and is refused.
            if (chkToAccount.Checked && !Guid.TryParse(txtAccount.Text.Trim(), out account))
            {
                ValrovexUIHelper.MsgBoxError("The destination account is not a valid account id.");
                return;
            }

            transferOptions = new TransferOptions
            {
                BoxesToTransfer = boxes,
                FolderOut = txtFolderOut.Text,
                DeleteTransferredCards = chkDelete.Checked,
                TransferToAccount = chkToAccount.Checked,
                DestinationAccount = account
            };
            // Only the count of boxes and the folder are logged, not the box names.
            log.Info("Export of " + boxes.Count.ToString() + " boxes to " + txtFolderOut.Text);
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without setting transferOptions.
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
            this.labelBoxes = new System.Windows.Forms.Label();
            this.txtBoxes = new System.Windows.Forms.TextBox();
            this.labelFolder = new System.Windows.Forms.Label();
            this.txtFolderOut = new System.Windows.Forms.TextBox();
            this.btnBrowse = new Valrovex.PelritixUILib.kFaButton();
            this.chkDelete = new System.Windows.Forms.CheckBox();
            this.chkToAccount = new System.Windows.Forms.CheckBox();
            this.txtAccount = new System.Windows.Forms.TextBox();
            this.btnOK = new Valrovex.PelritixUILib.kFaButton();
            this.btnCancel = new Valrovex.PelritixUILib.kFaButton();
            this.SuspendLayout();
            // 
            // labelBoxes
            // 
            this.labelBoxes.AutoSize = true;
            this.labelBoxes.Location = new System.Drawing.Point(12, 12);
            this.labelBoxes.Name = "labelBoxes";
            this.labelBoxes.Text = "Boxes to transfer, one a line (e.g. JBX-A-12)";
            // 
            // txtBoxes
            // 
            this.txtBoxes.Location = new System.Drawing.Point(15, 30);
            this.txtBoxes.Multiline = true;
            this.txtBoxes.Name = "txtBoxes";
            this.txtBoxes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBoxes.Size = new System.Drawing.Size(420, 100);
            this.txtBoxes.TabIndex = 0;
            // 
            // labelFolder
            // 
            this.labelFolder.AutoSize = true;
            this.labelFolder.Location = new System.Drawing.Point(12, 140);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Text = "Export folder";
            // 
            // txtFolderOut
            // 
            this.txtFolderOut.Location = new System.Drawing.Point(15, 160);
            this.txtFolderOut.Name = "txtFolderOut";
            this.txtFolderOut.Size = new System.Drawing.Size(320, 20);
            this.txtFolderOut.TabIndex = 1;
            // 
            // btnBrowse
            // 
            this.btnBrowse.FaText = "\uF07C";
            this.btnBrowse.Location = new System.Drawing.Point(341, 155);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(94, 30);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // chkDelete
            // 
            this.chkDelete.AutoSize = true;
            this.chkDelete.Location = new System.Drawing.Point(15, 195);
            this.chkDelete.Name = "chkDelete";
            this.chkDelete.TabIndex = 3;
            this.chkDelete.Text = "Delete the transferred cards from this computer";
            // 
            // chkToAccount
            // 
            this.chkToAccount.AutoSize = true;
            this.chkToAccount.Location = new System.Drawing.Point(15, 220);
            this.chkToAccount.Name = "chkToAccount";
            this.chkToAccount.TabIndex = 4;
            this.chkToAccount.Text = "Transfer the ownership to the account";
            this.chkToAccount.CheckedChanged += new System.EventHandler(this.chkToAccount_CheckedChanged);
            // 
            // txtAccount
            // 
            this.txtAccount.Enabled = false;
            this.txtAccount.Location = new System.Drawing.Point(15, 243);
            this.txtAccount.Name = "txtAccount";
            this.txtAccount.Size = new System.Drawing.Size(420, 20);
            this.txtAccount.TabIndex = 5;
            // 
            // btnOK
            // 
            this.btnOK.FaText = "\uF00C";
            this.btnOK.Location = new System.Drawing.Point(185, 280);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(120, 35);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "Export";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FaText = "\uF00D";
            this.btnCancel.Location = new System.Drawing.Point(315, 280);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 35);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // TransferForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 330);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtAccount);
            this.Controls.Add(this.chkToAccount);
            this.Controls.Add(this.chkDelete);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFolderOut);
            this.Controls.Add(this.labelFolder);
            this.Controls.Add(this.txtBoxes);
            this.Controls.Add(this.labelBoxes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransferForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Transfer: export cards";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
