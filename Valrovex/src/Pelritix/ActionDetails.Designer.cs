namespace Valrovex.Pelritix
{
    partial class ActionDetails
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
            this.lbIcon = new System.Windows.Forms.Label();
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbDetails1 = new System.Windows.Forms.Label();
            this.lbDetails2 = new System.Windows.Forms.Label();
            this.lbNote = new System.Windows.Forms.Label();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.btnCancel = new Valrovex.PelritixUILib.kFaButton();
            this.btnOk = new Valrovex.PelritixUILib.kFaButton();
            this.SuspendLayout();
            // 
            // lbIcon
            // 
            this.lbIcon.BackColor = System.Drawing.Color.Gainsboro;
            this.lbIcon.Font = this.CreateCustomFont(36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbIcon.ForeColor = System.Drawing.Color.DarkOrange;
            this.lbIcon.Location = new System.Drawing.Point(0, 0);
            this.lbIcon.Name = "lbIcon";
            this.lbIcon.Size = new System.Drawing.Size(70, 110);
            this.lbIcon.TabIndex = 0;
            this.lbIcon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbTitle
            // 
            this.lbTitle.BackColor = System.Drawing.Color.Gainsboro;
            this.lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTitle.ForeColor = System.Drawing.Color.DimGray;
            this.lbTitle.Location = new System.Drawing.Point(70, 0);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(430, 34);
            this.lbTitle.TabIndex = 1;
            this.lbTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbDetails1
            // 
            this.lbDetails1.BackColor = System.Drawing.Color.Gainsboro;
            this.lbDetails1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDetails1.Location = new System.Drawing.Point(70, 34);
            this.lbDetails1.Name = "lbDetails1";
            this.lbDetails1.Size = new System.Drawing.Size(430, 38);
            this.lbDetails1.TabIndex = 2;
            // 
            // lbDetails2
            // 
            this.lbDetails2.BackColor = System.Drawing.Color.Gainsboro;
            this.lbDetails2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDetails2.ForeColor = System.Drawing.Color.DarkOrange;
            this.lbDetails2.Location = new System.Drawing.Point(70, 72);
            this.lbDetails2.Name = "lbDetails2";
            this.lbDetails2.Size = new System.Drawing.Size(430, 38);
            this.lbDetails2.TabIndex = 3;
            // 
            // lbNote
            // 
            this.lbNote.Location = new System.Drawing.Point(12, 118);
            this.lbNote.Name = "lbNote";
            this.lbNote.Size = new System.Drawing.Size(476, 32);
            this.lbNote.TabIndex = 4;
            // 
            // txtNote
            // 
            this.txtNote.Location = new System.Drawing.Point(12, 153);
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.Size = new System.Drawing.Size(476, 80);
            this.txtNote.TabIndex = 5;
            // 
            // btnCancel
            // 
            this.btnCancel.FaText = "\uF057";
            this.btnCancel.Location = new System.Drawing.Point(212, 243);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(135, 35);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "#Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.FaText = "\uF058";
            this.btnOk.Location = new System.Drawing.Point(353, 243);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(135, 35);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "#Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // ActionDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 290);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtNote);
            this.Controls.Add(this.lbNote);
            this.Controls.Add(this.lbDetails2);
            this.Controls.Add(this.lbDetails1);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.lbIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActionDetails";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbIcon;
        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.Label lbDetails1;
        private System.Windows.Forms.Label lbDetails2;
        private System.Windows.Forms.Label lbNote;
        private System.Windows.Forms.TextBox txtNote;
        private Valrovex.PelritixUILib.kFaButton btnCancel;
        private Valrovex.PelritixUILib.kFaButton btnOk;
    }
}
