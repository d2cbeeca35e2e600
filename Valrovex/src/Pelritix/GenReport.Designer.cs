namespace Valrovex.Pelritix
{
    partial class GenReport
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.grdReport = new System.Windows.Forms.DataGridView();
            this.kapReport = new Valrovex.PelritixUILib.KActionPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grdReport)).BeginInit();
            this.kapReport.SuspendLayout();
            this.SuspendLayout();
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
            // grdReport
            // 
            this.grdReport.AllowUserToAddRows = false;
            this.grdReport.AllowUserToDeleteRows = false;
            this.grdReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdReport.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdReport.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdReport.Location = new System.Drawing.Point(0, 26);
            this.grdReport.Name = "grdReport";
            this.grdReport.ReadOnly = true;
            this.grdReport.Size = new System.Drawing.Size(777, 483);
            this.grdReport.TabIndex = 26;
            // 
            // kapReport
            // 
            this.kapReport.Controls.Add(this.dtpTo);
            this.kapReport.Controls.Add(this.dtpFrom);
            this.kapReport.Controls.Add(this.grdReport);
            this.kapReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapReport.LabelHeight = 26;
            this.kapReport.Location = new System.Drawing.Point(0, 0);
            this.kapReport.Name = "kapReport";
            this.kapReport.Size = new System.Drawing.Size(777, 509);
            this.kapReport.TabIndex = 3;
            this.kapReport.Text = "Text";
            // 
            // GenReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(777, 509);
            this.Controls.Add(this.kapReport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "GenReport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "GenReport";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GenReport_FormClosed);
            this.Load += new System.EventHandler(this.GenReport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdReport)).EndInit();
            this.kapReport.ResumeLayout(false);
            this.kapReport.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.DataGridView grdReport;
        private Valrovex.PelritixUILib.KActionPanel kapReport;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
