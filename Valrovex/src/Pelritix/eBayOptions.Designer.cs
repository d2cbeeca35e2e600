namespace Valrovex.Pelritix
{
    partial class eBayOptions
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
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label6 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label12 = new System.Windows.Forms.Label();
            this.kapCards = new Valrovex.PelritixUILib.KActionPanel();
            this.gridCards = new System.Windows.Forms.DataGridView();
            this.lbTitleNonUnique = new System.Windows.Forms.Label();
            this.lbStats = new System.Windows.Forms.Label();
            this.chkExclDups = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ebShpInt = new Valrovex.Ebay.EBShpInt();
            this.ebShpDom = new Valrovex.Ebay.EBShpDom();
            this.ebSpecInf = new Valrovex.Ebay.EBSpecInf();
            this.ebStore = new Valrovex.Ebay.EBStore();
            this.ebDescTmpl = new Valrovex.Ebay.EBDescTmpl();
            this.kapCards.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCards)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(865, 529);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(307, 44);
            this.label6.TabIndex = 9;
            this.label6.Text = "@EBYourResp";
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(868, 462);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(232, 65);
            this.button1.TabIndex = 10;
            this.button1.Text = "@EBListMod";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 275);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(763, 391);
            this.flowLayoutPanel1.TabIndex = 17;
            this.flowLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.flowLayoutPanel1_Paint);
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(1, 253);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(876, 20);
            this.label12.TabIndex = 18;
            this.label12.Text = "@EBChkParams";
            // 
            // kapCards
            // 
            this.kapCards.BackColor = System.Drawing.SystemColors.Control;
            this.kapCards.Controls.Add(this.gridCards);
            this.kapCards.LabelHeight = 30;
            this.kapCards.Location = new System.Drawing.Point(3, 3);
            this.kapCards.Name = "kapCards";
            this.kapCards.Size = new System.Drawing.Size(1177, 251);
            this.kapCards.TabIndex = 14;
            this.kapCards.Text = "EBCListMod";
            // 
            // gridCards
            // 
            this.gridCards.AllowUserToAddRows = false;
            this.gridCards.AllowUserToDeleteRows = false;
            this.gridCards.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridCards.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridCards.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCards.Location = new System.Drawing.Point(0, 30);
            this.gridCards.Name = "gridCards";
            this.gridCards.ReadOnly = true;
            this.gridCards.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridCards.Size = new System.Drawing.Size(1176, 219);
            this.gridCards.TabIndex = 26;
            this.gridCards.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.gridCards_RowPostPaint);
            // 
            // lbTitleNonUnique
            // 
            this.lbTitleNonUnique.ForeColor = System.Drawing.Color.Red;
            this.lbTitleNonUnique.Location = new System.Drawing.Point(808, 384);
            this.lbTitleNonUnique.Name = "lbTitleNonUnique";
            this.lbTitleNonUnique.Size = new System.Drawing.Size(326, 57);
            this.lbTitleNonUnique.TabIndex = 29;
            this.lbTitleNonUnique.Text = "...";
            // 
            // lbStats
            // 
            this.lbStats.Location = new System.Drawing.Point(865, 576);
            this.lbStats.Name = "lbStats";
            this.lbStats.Size = new System.Drawing.Size(282, 86);
            this.lbStats.TabIndex = 30;
            this.lbStats.Text = "Stats";
            // 
            // chkExclDups
            // 
            this.chkExclDups.AutoSize = true;
            this.chkExclDups.Checked = true;
            this.chkExclDups.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkExclDups.Location = new System.Drawing.Point(868, 444);
            this.chkExclDups.Name = "chkExclDups";
            this.chkExclDups.Size = new System.Drawing.Size(88, 17);
            this.chkExclDups.TabIndex = 31;
            this.chkExclDups.Text = "@EBExDups";
            this.chkExclDups.UseVisualStyleBackColor = true;
            this.chkExclDups.CheckedChanged += new System.EventHandler(this.chkExclDups_CheckedChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = global::Valrovex.Properties.Resources.large_165x111;
            this.pictureBox1.Location = new System.Drawing.Point(883, 260);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(186, 130);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // ebShpInt
            // 
            this.ebShpInt.Location = new System.Drawing.Point(1943, 498);
            this.ebShpInt.Name = "ebShpInt";
            this.ebShpInt.Size = new System.Drawing.Size(726, 288);
            this.ebShpInt.TabIndex = 36;
            // 
            // ebShpDom
            // 
            this.ebShpDom.Location = new System.Drawing.Point(1213, 596);
            this.ebShpDom.Name = "ebShpDom";
            this.ebShpDom.Size = new System.Drawing.Size(726, 288);
            this.ebShpDom.TabIndex = 35;
            // 
            // ebSpecInf
            // 
            this.ebSpecInf.FixerCode = null;
            this.ebSpecInf.LocalMoney = "USD";
            this.ebSpecInf.Location = new System.Drawing.Point(1210, 3);
            this.ebSpecInf.Name = "ebSpecInf";
            this.ebSpecInf.Size = new System.Drawing.Size(727, 261);
            this.ebSpecInf.TabIndex = 34;
            // 
            // ebStore
            // 
            this.ebStore.gridCategMapModified = false;
            this.ebStore.Location = new System.Drawing.Point(1213, 269);
            this.ebStore.Name = "ebStore";
            this.ebStore.Size = new System.Drawing.Size(724, 320);
            this.ebStore.TabIndex = 33;
            // 
            // ebDescTmpl
            // 
            this.ebDescTmpl.Location = new System.Drawing.Point(1936, 3);
            this.ebDescTmpl.Name = "ebDescTmpl";
            this.ebDescTmpl.Size = new System.Drawing.Size(727, 489);
            this.ebDescTmpl.TabIndex = 32;
            // 
            // eBayOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1184, 666);
            this.Controls.Add(this.ebShpInt);
            this.Controls.Add(this.ebShpDom);
            this.Controls.Add(this.ebSpecInf);
            this.Controls.Add(this.ebStore);
            this.Controls.Add(this.ebDescTmpl);
            this.Controls.Add(this.chkExclDups);
            this.Controls.Add(this.lbStats);
            this.Controls.Add(this.lbTitleNonUnique);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.kapCards);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "eBayOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EB Plan";
            this.Load += new System.EventHandler(this.eBayOptions_Load);
            this.kapCards.ResumeLayout(false);
            this.kapCards.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCards)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button button1;
        private Valrovex.PelritixUILib.KActionPanel kapCards;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.DataGridView gridCards;
        private System.Windows.Forms.Label lbTitleNonUnique;
        private System.Windows.Forms.Label lbStats;
        private System.Windows.Forms.CheckBox chkExclDups;
        private Valrovex.Ebay.EBDescTmpl ebDescTmpl;
        private Valrovex.Ebay.EBStore ebStore;
        private Valrovex.Ebay.EBSpecInf ebSpecInf;
        private Valrovex.Ebay.EBShpDom ebShpDom;
        private Valrovex.Ebay.EBShpInt ebShpInt;
    }
}
