namespace Valrovex.Pelritix
{
	partial class CardOffers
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
			this.oneOffer1 = new Valrovex.Pelritix.OneOffer();
			this.SuspendLayout();
			// 
			// oneOffer1
			// 
			this.oneOffer1.BackColor = System.Drawing.SystemColors.Control;
			this.oneOffer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.oneOffer1.Location = new System.Drawing.Point(3, 160);
			this.oneOffer1.Name = "oneOffer1";
			this.oneOffer1.Size = new System.Drawing.Size(686, 45);
			this.oneOffer1.TabIndex = 0;
			this.oneOffer1.Visible = false;
			// 
			// CardOffers
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.oneOffer1);
			this.Name = "CardOffers";
			this.Size = new System.Drawing.Size(685, 203);
			this.ResumeLayout(false);
		}

		private OneOffer oneOffer1;
	}
}
