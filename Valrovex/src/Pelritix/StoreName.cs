/*
 * Edits the store name, at most 50 characters and returned trimmed, and the store's description
 * through a read/write property. The constructor sets only the name; the caller sets the
 * description through StoreAbout.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// StartSetup's store name panel: the wanted store name and the store's description.
    /// </summary>
    public class StoreName : UserControl
    {
        private Label lbStoreName;
        private Label lbStoreAbout;
        private TextBox txtStoreName;
        private TextBox txtStoreAbout;

        public StoreName(string storeName)
        {
            InitializeComponent();
            txtStoreName.Text = storeName;
        }

        public string GetStoreName()
        {
            return txtStoreName.Text.Trim();
        }

        public string StoreAbout
        {
            get { return txtStoreAbout.Text; }
            set { txtStoreAbout.Text = value; }
        }

        private void InitializeComponent()
        {
            this.lbStoreName = new Label();
            this.lbStoreAbout = new Label();
            this.txtStoreName = new TextBox();
            this.txtStoreAbout = new TextBox();
            this.SuspendLayout();
            // 
            // lbStoreName
            // 
            this.lbStoreName.AutoSize = true;
            this.lbStoreName.Location = new Point(20, 13);
            this.lbStoreName.Name = "lbStoreName";
            this.lbStoreName.Text = "@StoreN";
            // 
            // txtStoreName
            // 
            this.txtStoreName.Location = new Point(160, 10);
            this.txtStoreName.MaxLength = 50;
            this.txtStoreName.Name = "txtStoreName";
            this.txtStoreName.Size = new Size(300, 20);
            this.txtStoreName.TabIndex = 0;
            // 
            // lbStoreAbout
            // 
            this.lbStoreAbout.AutoSize = true;
            this.lbStoreAbout.Location = new Point(20, 43);
            this.lbStoreAbout.Name = "lbStoreAbout";
            this.lbStoreAbout.Text = "@StoreAbout";
            // 
            // txtStoreAbout
            // 
            this.txtStoreAbout.Location = new Point(160, 40);
            this.txtStoreAbout.Multiline = true;
            this.txtStoreAbout.Name = "txtStoreAbout";
            this.txtStoreAbout.ScrollBars = ScrollBars.Vertical;
            this.txtStoreAbout.Size = new Size(600, 120);
            this.txtStoreAbout.TabIndex = 1;
            // 
            // StoreName
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lbStoreName);
            this.Controls.Add(this.txtStoreName);
            this.Controls.Add(this.lbStoreAbout);
            this.Controls.Add(this.txtStoreAbout);
            this.Name = "StoreName";
            this.Size = new Size(800, 180);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
