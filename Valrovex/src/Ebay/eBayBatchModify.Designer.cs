using Valrovex.PelritixUILib;

namespace Valrovex.Ebay
{
    partial class eBayBatchModify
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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelBMStat = new System.Windows.Forms.Label();
            this.BtnSave = new Valrovex.PelritixUILib.kFaButton();
            this.label4 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ebShpInt = new Valrovex.Ebay.EBShpInt();
            this.ebShpDom = new Valrovex.Ebay.EBShpDom();
            this.ebSpecInf = new Valrovex.Ebay.EBSpecInf();
            this.ebStore = new Valrovex.Ebay.EBStore();
            this.ebDescTmpl = new Valrovex.Ebay.EBDescTmpl();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(11, 127);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(763, 399);
            this.flowLayoutPanel1.TabIndex = 18;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(767, 36);
            this.label1.TabIndex = 42;
            this.label1.Text = "@BMInfo";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(9, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 16);
            this.label2.TabIndex = 43;
            this.label2.Text = "@BMDet2";
            // 
            // labelBMStat
            // 
            this.labelBMStat.AutoSize = true;
            this.labelBMStat.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBMStat.Location = new System.Drawing.Point(9, 52);
            this.labelBMStat.Name = "labelBMStat";
            this.labelBMStat.Size = new System.Drawing.Size(745, 16);
            this.labelBMStat.TabIndex = 44;
            this.labelBMStat.Text = "Based on the list you selected: 28547 listings would be affected. Your computer will need about 15 hours to complete the work.";
            // 
            // BtnSave
            // 
            this.BtnSave.FaText = "\uF058";
            this.BtnSave.Location = new System.Drawing.Point(596, 541);
            this.BtnSave.Margin = new System.Windows.Forms.Padding(3, 2, 2, 0);
            this.BtnSave.Name = "BtnSave";
            this.BtnSave.Size = new System.Drawing.Size(178, 32);
            this.BtnSave.TabIndex = 45;
            this.BtnSave.Text = "@BMOk";
            this.BtnSave.Click += new System.EventHandler(this.BtnSave_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(9, 77);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 16);
            this.label4.TabIndex = 46;
            this.label4.Text = "@BMDet1";
            // 
            // ebShpInt
            // 
            this.ebShpInt.Location = new System.Drawing.Point(1524, 507);
            this.ebShpInt.Name = "ebShpInt";
            this.ebShpInt.Size = new System.Drawing.Size(726, 288);
            this.ebShpInt.TabIndex = 41;
            // 
            // ebShpDom
            // 
            this.ebShpDom.Location = new System.Drawing.Point(794, 605);
            this.ebShpDom.Name = "ebShpDom";
            this.ebShpDom.Size = new System.Drawing.Size(726, 288);
            this.ebShpDom.TabIndex = 40;
            // 
            // ebSpecInf
            // 
            this.ebSpecInf.FixerCode = null;
            this.ebSpecInf.LocalMoney = "USD";
            this.ebSpecInf.Location = new System.Drawing.Point(791, 12);
            this.ebSpecInf.Name = "ebSpecInf";
            this.ebSpecInf.Size = new System.Drawing.Size(727, 261);
            this.ebSpecInf.TabIndex = 39;
            // 
            // ebStore
            // 
            this.ebStore.gridCategMapModified = false;
            this.ebStore.Location = new System.Drawing.Point(794, 278);
            this.ebStore.Name = "ebStore";
            this.ebStore.Size = new System.Drawing.Size(724, 320);
            this.ebStore.TabIndex = 38;
            // 
            // ebDescTmpl
            // 
            this.ebDescTmpl.Location = new System.Drawing.Point(1517, 12);
            this.ebDescTmpl.Name = "ebDescTmpl";
            this.ebDescTmpl.Size = new System.Drawing.Size(727, 489);
            this.ebDescTmpl.TabIndex = 37;
            // 
            // eBayBatchModify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(787, 583);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.BtnSave);
            this.Controls.Add(this.labelBMStat);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ebShpInt);
            this.Controls.Add(this.ebShpDom);
            this.Controls.Add(this.ebSpecInf);
            this.Controls.Add(this.ebStore);
            this.Controls.Add(this.ebDescTmpl);
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "eBayBatchModify";
            this.ShowIcon = false;
            this.Text = "@BMTitle";
            this.Load += new System.EventHandler(this.eBayBatchModify_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private EBShpInt ebShpInt;
        private EBShpDom ebShpDom;
        private EBSpecInf ebSpecInf;
        private EBStore ebStore;
        private EBDescTmpl ebDescTmpl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelBMStat;
        private kFaButton BtnSave;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
