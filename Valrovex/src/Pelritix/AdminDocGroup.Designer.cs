namespace Valrovex.Pelritix
{
    partial class AdminDocGroup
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
            this.components = new System.ComponentModel.Container();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.kapAllGroups = new Valrovex.PelritixUILib.KActionPanel();
            this.picWait = new System.Windows.Forms.PictureBox();
            this.cbStatus = new System.Windows.Forms.ComboBox();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.grdAllGrp = new System.Windows.Forms.DataGridView();
            this.kapAllGroups.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWait)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAllGrp)).BeginInit();
            this.SuspendLayout();
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            // 
            // kapAllGroups
            // 
            this.kapAllGroups.Controls.Add(this.picWait);
            this.kapAllGroups.Controls.Add(this.cbStatus);
            this.kapAllGroups.Controls.Add(this.dtpTo);
            this.kapAllGroups.Controls.Add(this.dtpFrom);
            this.kapAllGroups.Controls.Add(this.grdAllGrp);
            this.kapAllGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapAllGroups.LabelHeight = 26;
            this.kapAllGroups.Location = new System.Drawing.Point(0, 0);
            this.kapAllGroups.Name = "kapAllGroups";
            this.kapAllGroups.Size = new System.Drawing.Size(773, 429);
            this.kapAllGroups.TabIndex = 1;
            this.kapAllGroups.Text = "Text";
            // 
            // picWait
            // 
            this.picWait.Image = global::Valrovex.Properties.Resources.w24;
            this.picWait.Location = new System.Drawing.Point(198, 33);
            this.picWait.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.picWait.Name = "picWait";
            this.picWait.Size = new System.Drawing.Size(24, 24);
            this.picWait.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picWait.TabIndex = 71;
            this.picWait.TabStop = false;
            this.picWait.Visible = false;
            // 
            // cbStatus
            // 
            this.cbStatus.BackColor = System.Drawing.Color.White;
            this.cbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.cbStatus.ForeColor = System.Drawing.Color.DarkOrange;
            this.cbStatus.FormattingEnabled = true;
            this.cbStatus.Items.AddRange(new object[] {
            "Any Status",
            "INIT",
            "LOCK",
            "DONE",
            "APPR"});
            this.cbStatus.Location = new System.Drawing.Point(231, 33);
            this.cbStatus.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.cbStatus.Name = "cbStatus";
            this.cbStatus.Size = new System.Drawing.Size(101, 26);
            this.cbStatus.TabIndex = 70;
            this.cbStatus.Tag = "C2";
            // 
            // dtpTo
            // 
            this.dtpTo.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpTo.Location = new System.Drawing.Point(561, 26);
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
            this.dtpFrom.Location = new System.Drawing.Point(346, 26);
            this.dtpFrom.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.dtpFrom.MaxDate = new System.DateTime(2999, 12, 31, 0, 0, 0, 0);
            this.dtpFrom.MinDate = new System.DateTime(2015, 1, 1, 0, 0, 0, 0);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(200, 31);
            this.dtpFrom.TabIndex = 27;
            // 
            // grdAllGrp
            // 
            this.grdAllGrp.AllowUserToAddRows = false;
            this.grdAllGrp.AllowUserToDeleteRows = false;
            this.grdAllGrp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdAllGrp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdAllGrp.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdAllGrp.Location = new System.Drawing.Point(0, 26);
            this.grdAllGrp.Name = "grdAllGrp";
            this.grdAllGrp.ReadOnly = true;
            this.grdAllGrp.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdAllGrp.Size = new System.Drawing.Size(773, 403);
            this.grdAllGrp.TabIndex = 26;
            this.grdAllGrp.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdAllGrp_CellDoubleClick);
            this.grdAllGrp.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.grdAllGrp_RowsAdded);
            // 
            // AdminDocGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(773, 429);
            this.Controls.Add(this.kapAllGroups);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AdminDocGroup";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "AdminDocGroup";
            this.Load += new System.EventHandler(this.AdminDocGroup_Load);
            this.kapAllGroups.ResumeLayout(false);
            this.kapAllGroups.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWait)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAllGrp)).EndInit();
            this.ResumeLayout(false);

        }

        private Valrovex.PelritixUILib.KActionPanel kapAllGroups;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.DataGridView grdAllGrp;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ComboBox cbStatus;
        private System.Windows.Forms.PictureBox picWait;
    }
}
