/*
 * Loads the seller's return settings into the controls and hands them back through four getters.
 * The seller itself is not changed here.
 */
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// StartSetup's return policy panel: whether returns are accepted, who pays the return
    /// shipping, within how many days, and the policy's own text.
    /// </summary>
    public class Returns : UserControl
    {
        private CheckBox chkAccept;
        private CheckBox chkIPay;
        private Label lbDays;
        private NumericUpDown numDays;
        private TextBox txtText;

        public Returns(Seller seller)
        {
            InitializeComponent();
            chkAccept.Checked = seller.RetAccept;
            chkIPay.Checked = seller.RetIPay;
            // numDays only allows 0 to 365, and a stored RetDays outside that range makes the
            // Value setter throw ArgumentOutOfRangeException.
            numDays.Value = seller.RetDays;
            txtText.Text = seller.RetText;
        }

        public bool RetAccept() { return chkAccept.Checked; }
        public bool RetIPay() { return chkIPay.Checked; }
        /// <summary>
        /// The decimal Value is cast to int; the spin box shows no decimals, so a value such as 30
        /// comes back unchanged.
        /// </summary>
        public int RetDays() { return (int)numDays.Value; }
        public string RetText() { return txtText.Text; }

        private void InitializeComponent()
        {
            this.chkAccept = new CheckBox();
            this.chkIPay = new CheckBox();
            this.lbDays = new Label();
            this.numDays = new NumericUpDown();
            this.txtText = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.numDays)).BeginInit();
            this.SuspendLayout();
            // 
            // chkAccept
            // 
            this.chkAccept.AutoSize = true;
            this.chkAccept.Location = new Point(20, 10);
            this.chkAccept.Name = "chkAccept";
            this.chkAccept.TabIndex = 0;
            this.chkAccept.Text = "@RetAccept";
            // 
            // chkIPay
            // 
            this.chkIPay.AutoSize = true;
            this.chkIPay.Location = new Point(20, 35);
            this.chkIPay.Name = "chkIPay";
            this.chkIPay.TabIndex = 1;
            this.chkIPay.Text = "@RetIPay";
            // 
            // lbDays
            // 
            this.lbDays.AutoSize = true;
            this.lbDays.Location = new Point(20, 65);
            this.lbDays.Name = "lbDays";
            this.lbDays.Text = "@RetDays";
            // 
            // numDays
            // 
            this.numDays.Location = new Point(200, 62);
            this.numDays.Maximum = 365;
            this.numDays.Name = "numDays";
            this.numDays.Size = new Size(60, 20);
            this.numDays.TabIndex = 2;
            // 
            // txtText
            // 
            this.txtText.Location = new Point(20, 95);
            this.txtText.Multiline = true;
            this.txtText.Name = "txtText";
            this.txtText.Size = new Size(700, 150);
            this.txtText.TabIndex = 3;
            // 
            // Returns
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chkAccept);
            this.Controls.Add(this.chkIPay);
            this.Controls.Add(this.lbDays);
            this.Controls.Add(this.numDays);
            this.Controls.Add(this.txtText);
            this.Name = "Returns";
            this.Size = new Size(740, 260);
            ((System.ComponentModel.ISupportInitialize)(this.numDays)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
