namespace Valrovex.Pelritix
{
    partial class VendorDocGroups
    {
        private System.ComponentModel.IContainer components = null;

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
            this.kapMyGroups = new Valrovex.PelritixUILib.KActionPanel();
            this.kProgress1 = new Valrovex.PelritixUILib.kProgress();
            this.picWait = new System.Windows.Forms.PictureBox();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.grdYourGrp = new System.Windows.Forms.DataGridView();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.kapMyGroups.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWait)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdYourGrp)).BeginInit();
            this.SuspendLayout();
            // 
            // kapMyGroups
            // 
            this.kapMyGroups.Controls.Add(this.kProgress1);
            this.kapMyGroups.Controls.Add(this.picWait);
            this.kapMyGroups.Controls.Add(this.dtpTo);
            this.kapMyGroups.Controls.Add(this.dtpFrom);
            this.kapMyGroups.Controls.Add(this.grdYourGrp);
            this.kapMyGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapMyGroups.LabelHeight = 26;
            this.kapMyGroups.Location = new System.Drawing.Point(0, 0);
            this.kapMyGroups.Name = "kapMyGroups";
            this.kapMyGroups.Size = new System.Drawing.Size(692, 262);
            this.kapMyGroups.TabIndex = 0;
            // 
            // kProgress1
            // 
            this.kProgress1.BackColor = System.Drawing.Color.PeachPuff;
            this.kProgress1.ForeColor = System.Drawing.Color.DarkOrange;
            this.kProgress1.Location = new System.Drawing.Point(3, 33);
            this.kProgress1.Maximum = 100;
            this.kProgress1.Minimum = 0;
            this.kProgress1.Name = "kProgress1";
            this.kProgress1.Size = new System.Drawing.Size(100, 20);
            this.kProgress1.TabIndex = 30;
            this.kProgress1.Value = 50;
            this.kProgress1.Visible = false;
            // 
            // picWait
            // 
            this.picWait.Image = global::Valrovex.Properties.Resources.w24;
            this.picWait.Location = new System.Drawing.Point(107, 33);
            this.picWait.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.picWait.Name = "picWait";
            this.picWait.Size = new System.Drawing.Size(24, 24);
            this.picWait.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picWait.TabIndex = 29;
            this.picWait.TabStop = false;
            this.picWait.Visible = false;
            // 
            // dtpTo
            // 
            this.dtpTo.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpTo.Location = new System.Drawing.Point(361, 26);
            this.dtpTo.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.dtpTo.MaxDate = new System.DateTime(2999, 12, 31, 0, 0, 0, 0);
            this.dtpTo.MinDate = new System.DateTime(2015, 1, 1, 0, 0, 0, 0);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(200, 31);
            this.dtpTo.TabIndex = 28;
            // 
            // dtpFrom
            // 
            this.dtpFrom.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpFrom.Location = new System.Drawing.Point(146, 26);
            this.dtpFrom.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.dtpFrom.MaxDate = new System.DateTime(2999, 12, 31, 0, 0, 0, 0);
            this.dtpFrom.MinDate = new System.DateTime(2015, 1, 1, 0, 0, 0, 0);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(200, 31);
            this.dtpFrom.TabIndex = 27;
            // 
            // grdYourGrp
            // 
            this.grdYourGrp.AllowUserToAddRows = false;
            this.grdYourGrp.AllowUserToDeleteRows = false;
            this.grdYourGrp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdYourGrp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdYourGrp.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdYourGrp.Location = new System.Drawing.Point(0, 26);
            this.grdYourGrp.Name = "grdYourGrp";
            this.grdYourGrp.ReadOnly = true;
            this.grdYourGrp.Size = new System.Drawing.Size(692, 236);
            this.grdYourGrp.TabIndex = 26;
            this.grdYourGrp.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.grdYourGrp_RowsAdded);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // VendorDocGroups
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 262);
            this.Controls.Add(this.kapMyGroups);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "VendorDocGroups";
            this.Text = "VendorDocGroups";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VendorDocGroups_FormClosing);
            this.Load += new System.EventHandler(this.VendorDocGroups_Load);
            this.kapMyGroups.ResumeLayout(false);
            this.kapMyGroups.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWait)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdYourGrp)).EndInit();
            this.ResumeLayout(false);

        }

        private Valrovex.PelritixUILib.KActionPanel kapMyGroups;
        private System.Windows.Forms.DataGridView grdYourGrp;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.PictureBox picWait;
        private Valrovex.PelritixUILib.kProgress kProgress1;
    }
}
