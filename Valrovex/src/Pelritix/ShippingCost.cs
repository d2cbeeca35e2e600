/*
 * Builds a grid with one column per charge kind and one row per shipping area of the seller. Each
 * charge is shown with two decimals. ReadFields turns the edited cells back into new
 * ShippingCharges. Users cannot add or delete rows, so row i always matches seller.ShipCharges[i].
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// StartSetup's shipping panel: the seller's charges per area (national, neighbor,
    /// international, one row each, in ShipCharges' order) for an envelope and per kind of card.
    /// </summary>
    public class ShippingCost : UserControl
    {
        private Seller _seller;
        private DataGridView grdCharges;

        public ShippingCost(Seller seller)
        {
            _seller = seller;
            InitializeComponent();
            foreach (string col in new[] { "@ShEnveloppe", "@ShStandard", "@ShMemorabilia", "@ShGraded", "@ShOversize" })
            {
                // The column name is the key without its leading "@", and the header is that key's
                // translation; Columns.Add returns the index of the new column.
                int c = grdCharges.Columns.Add(col.Substring(1), LanguageManager.Instance.GetAppText(col.Substring(1)));
                grdCharges.Columns[c].Width = 110;
            }
            foreach (ShippingCharges sc in seller.ShipCharges)
            {
                // Values go in the column order above, which ReadFields reads back by index 0 to
                // 4.
                int r = grdCharges.Rows.Add(F(sc.Enveloppe), F(sc.Standard), F(sc.Memorabilia), F(sc.Graded), F(sc.Oversize));
                grdCharges.Rows[r].HeaderCell.Value = LanguageManager.Instance.GetAppText(sc.ShipType.ToString());
            }
        }

        private static string F(double d)
        {
            // The invariant culture always writes a dot, so 3.5 is shown as "3.50".
            return d.ToString("F2", CultureInfo.InvariantCulture);
        }

        private double Cell(int row, int col)
        {
            double d;
            // Commas become dots, so "3,50" reads as 3.5. A null cell becomes an empty string, and
            // any unparsable text, such as "1,234.50" after the replacement, gives 0 rather than
            // an error.
            string s = System.Convert.ToString(grdCharges[col, row].Value).Replace(',', '.');
            return double.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        public ShippingCharges[] ReadFields()
        {
            // EndEdit commits a cell that is still being edited; otherwise its typed value would
            // not be read.
            grdCharges.EndEdit();
            ShippingCharges[] scs = new ShippingCharges[_seller.ShipCharges.Length];
            for (int i = 0; i < scs.Length; i++)
            {
                scs[i] = new ShippingCharges
                {
                    ShipType = _seller.ShipCharges[i].ShipType,
                    Enveloppe = Cell(i, 0),
                    Standard = Cell(i, 1),
                    Memorabilia = Cell(i, 2),
                    Graded = Cell(i, 3),
                    Oversize = Cell(i, 4)
                };
            }
            return scs;
        }

        private void InitializeComponent()
        {
            this.grdCharges = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.grdCharges)).BeginInit();
            this.SuspendLayout();
            // 
            // grdCharges
            // 
            this.grdCharges.AllowUserToAddRows = false;
            this.grdCharges.AllowUserToDeleteRows = false;
            this.grdCharges.BorderStyle = BorderStyle.None;
            this.grdCharges.Location = new Point(10, 10);
            this.grdCharges.Name = "grdCharges";
            this.grdCharges.RowHeadersWidth = 150;
            this.grdCharges.Size = new Size(740, 110);
            this.grdCharges.TabIndex = 0;
            // 
            // ShippingCost
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.grdCharges);
            this.Name = "ShippingCost";
            this.Size = new Size(760, 130);
            ((System.ComponentModel.ISupportInitialize)(this.grdCharges)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
