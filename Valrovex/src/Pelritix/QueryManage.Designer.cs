namespace Valrovex.Pelritix
{
    partial class QueryManage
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
            this.lstQueries = new System.Windows.Forms.ListBox();
            this.btnEdit = new Valrovex.PelritixUILib.kFaButton();
            this.btnNew = new Valrovex.PelritixUILib.kFaButton();
            this.btnDelete = new Valrovex.PelritixUILib.kFaButton();
            this.btnRun = new Valrovex.PelritixUILib.kFaButton();
            this.SuspendLayout();
            // 
            // lstQueries
            // 
            this.lstQueries.FormattingEnabled = true;
            this.lstQueries.Location = new System.Drawing.Point(0, 0);
            this.lstQueries.Name = "lstQueries";
            this.lstQueries.Size = new System.Drawing.Size(718, 420);
            this.lstQueries.TabIndex = 0;
            // 
            // btnEdit
            // 
            this.btnEdit.FaText = "\uF040";
            this.btnEdit.Location = new System.Drawing.Point(407, 426);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(150, 39);
            this.btnEdit.TabIndex = 1;
            this.btnEdit.Text = "#Edit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnNew
            // 
            this.btnNew.FaText = "\uF055";
            this.btnNew.Location = new System.Drawing.Point(253, 426);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(150, 39);
            this.btnNew.TabIndex = 2;
            this.btnNew.Text = "#New";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.FaText = "\uF056";
            this.btnDelete.Location = new System.Drawing.Point(98, 426);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(150, 39);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "#Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnRun
            // 
            this.btnRun.FaText = "\uF06A";
            this.btnRun.Location = new System.Drawing.Point(562, 426);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(150, 39);
            this.btnRun.TabIndex = 10;
            this.btnRun.Text = "@QRun";
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // QueryManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(718, 472);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.lstQueries);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryManage";
            this.ShowInTaskbar = false;
            this.Text = "@QManager";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ListBox lstQueries;
        private Valrovex.PelritixUILib.kFaButton btnEdit;
        private Valrovex.PelritixUILib.kFaButton btnNew;
        private Valrovex.PelritixUILib.kFaButton btnDelete;
        private Valrovex.PelritixUILib.kFaButton btnRun;
    }
}
