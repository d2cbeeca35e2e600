/*
 * Displays one sold card as an invoice row. SetCardAndAmount fills the text labels at once, then
 * loads the recto and verso pictures by awaiting ImageManager. The redeclared Click and
 * DoubleClick events also hand each handler to ValrovexUIHelper with this control and a flag, true
 * when adding and false when removing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
	public class InvoiceCard : UserControl
	{
        #region Designer generated Code

		private System.ComponentModel.IContainer components;

        #endregion
        private PictureBox pictureBoxVerso;
        private PictureBox pictureBoxRecto;
        private Label lblShipping;
        private Label lbStorageBox;
        private Label lbCardNoDesc;
        private Label lbYrProSet;
        private Label lbSoldPrice;
        private Label labelStatus;

        public InvoiceCard()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Because this is async void, callers cannot await it. The labels are set before the first
        /// await, and the pictures appear later.
        /// </summary>
        public async void SetCardAndAmount(Card c, Decimal amount)
        {
            // "F2" always gives two decimals, using the current culture's separator: 12.5 becomes
            // "$ 12.50".
            lbSoldPrice.Text = "$ " + amount.ToString("F2");
            lbYrProSet.Text = c.StringYrProSet();
            lbCardNoDesc.Text = c.StringNoDesc();
            lbStorageBox.Text = c.storeBox.ToStringNiceP();
            lblShipping.Text = LanguageManager.Instance.GetAppText("Shipping") + ": " 
                + CardShipping.TextFromCode(c.Shipping, ValrovexMain.Language);
            labelStatus.Text = c.SaleStatus;

            // The recto load finishes before the verso load starts, so the two run one after the
            // other.
            ImageAsync Io = await ImageManager.GetImageAsync(c.recto.fileName, 0.1, (int)c.recto.rotation);
            pictureBoxRecto.Image = Io.bmp;
            ImageAsync Ii = await ImageManager.GetImageAsync(c.verso.fileName, 0.1, (int)c.verso.rotation);
            pictureBoxVerso.Image = Ii.bmp;

        }

        /// <summary>
        /// This hides Control.Click rather than overriding it. A handler added through a
        /// Control-typed reference goes to base.Click only and skips the helper call.
        /// </summary>
        public new event EventHandler Click
        {
            add
            {
                base.Click += value;
                ValrovexUIHelper.ControlRecursiveClickEvent(value, this, true);
            }
            remove
            {
                base.Click -= value;
                ValrovexUIHelper.ControlRecursiveClickEvent(value, this, false);
            }
        }

        public new event EventHandler DoubleClick
        {
            add
            {
                base.DoubleClick += value;
                ValrovexUIHelper.ControlRecursiveDoubleClickEvent(value, this, true);
            }
            remove
            {
                base.DoubleClick -= value;
                ValrovexUIHelper.ControlRecursiveDoubleClickEvent(value, this, false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblShipping = new System.Windows.Forms.Label();
            this.lbStorageBox = new System.Windows.Forms.Label();
            this.lbCardNoDesc = new System.Windows.Forms.Label();
            this.lbYrProSet = new System.Windows.Forms.Label();
            this.pictureBoxVerso = new System.Windows.Forms.PictureBox();
            this.pictureBoxRecto = new System.Windows.Forms.PictureBox();
            this.lbSoldPrice = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVerso)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRecto)).BeginInit();
            this.SuspendLayout();
            // 
            // lblShipping
            // 
            this.lblShipping.AutoSize = true;
            this.lblShipping.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblShipping.Location = new System.Drawing.Point(399, 45);
            this.lblShipping.Name = "lblShipping";
            this.lblShipping.Size = new System.Drawing.Size(109, 15);
            this.lblShipping.TabIndex = 33;
            this.lblShipping.Text = "Shipping: Oversize";
            // 
            // lbStorageBox
            // 
            this.lbStorageBox.AutoSize = true;
            this.lbStorageBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lbStorageBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbStorageBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbStorageBox.Location = new System.Drawing.Point(160, 45);
            this.lbStorageBox.Name = "lbStorageBox";
            this.lbStorageBox.Size = new System.Drawing.Size(118, 13);
            this.lbStorageBox.TabIndex = 32;
            this.lbStorageBox.Text = "HKB009-R07-A (12)";
            // 
            // lbCardNoDesc
            // 
            this.lbCardNoDesc.AutoSize = true;
            this.lbCardNoDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCardNoDesc.Location = new System.Drawing.Point(160, 22);
            this.lbCardNoDesc.Name = "lbCardNoDesc";
            this.lbCardNoDesc.Size = new System.Drawing.Size(121, 13);
            this.lbCardNoDesc.TabIndex = 31;
            this.lbCardNoDesc.Text = "136 Wayne Lemieux";
            // 
            // lbYrProSet
            // 
            this.lbYrProSet.AutoSize = true;
            this.lbYrProSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbYrProSet.Location = new System.Drawing.Point(159, 4);
            this.lbYrProSet.Name = "lbYrProSet";
            this.lbYrProSet.Size = new System.Drawing.Size(171, 15);
            this.lbYrProSet.TabIndex = 30;
            this.lbYrProSet.Text = "2009-10 Bowmans YoungStar";
            // 
            // pictureBoxVerso
            // 
            this.pictureBoxVerso.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBoxVerso.Location = new System.Drawing.Point(81, 0);
            this.pictureBoxVerso.Margin = new System.Windows.Forms.Padding(6);
            this.pictureBoxVerso.Name = "pictureBoxVerso";
            this.pictureBoxVerso.Size = new System.Drawing.Size(70, 70);
            this.pictureBoxVerso.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxVerso.TabIndex = 29;
            this.pictureBoxVerso.TabStop = false;
            // 
            // pictureBoxRecto
            // 
            this.pictureBoxRecto.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBoxRecto.Location = new System.Drawing.Point(3, 0);
            this.pictureBoxRecto.Margin = new System.Windows.Forms.Padding(6);
            this.pictureBoxRecto.Name = "pictureBoxRecto";
            this.pictureBoxRecto.Size = new System.Drawing.Size(70, 70);
            this.pictureBoxRecto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxRecto.TabIndex = 28;
            this.pictureBoxRecto.TabStop = false;
            // 
            // lbSoldPrice
            // 
            this.lbSoldPrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbSoldPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSoldPrice.Location = new System.Drawing.Point(610, 22);
            this.lbSoldPrice.Name = "lbSoldPrice";
            this.lbSoldPrice.Size = new System.Drawing.Size(135, 20);
            this.lbSoldPrice.TabIndex = 36;
            this.lbSoldPrice.Text = "$ 0.00";
            this.lbSoldPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.Location = new System.Drawing.Point(700, 45);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(45, 20);
            this.labelStatus.TabIndex = 37;
            this.labelStatus.Text = "SHP";
            // 
            // InvoiceCard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.lbSoldPrice);
            this.Controls.Add(this.lblShipping);
            this.Controls.Add(this.lbStorageBox);
            this.Controls.Add(this.lbCardNoDesc);
            this.Controls.Add(this.lbYrProSet);
            this.Controls.Add(this.pictureBoxVerso);
            this.Controls.Add(this.pictureBoxRecto);
            this.Name = "InvoiceCard";
            this.Size = new System.Drawing.Size(748, 70);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVerso)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRecto)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

}
