/*
 * Writes one CSV line per order, under a fixed header row, to the file named in the text box. The
 * path starts from the ini value and falls back to labels.csv in My Documents. Browse only changes
 * the text box. Export builds the whole text before touching the disk. The path goes back into the
 * ini only after the file was written, and only then does the dialog close with OK.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using log4net;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Writes the shipping labels of the orders (plate, invoice, name and address, one order a
    /// line) to a CSV file for a label program; the file chosen is kept in the ini (LABELS, File).
    /// </summary>
    public partial class LabelExport : CustomFontBaseForm
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private MCMain _mcMain;
        private Order[] _orders;

        public LabelExport(MCMain mcMain, Order[] orders)
        {
            _mcMain = mcMain;
            _orders = orders;
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
            lbCount.Text = LanguageManager.Instance.GetAppText("Labels") + " : " + orders.Length;
            txtFile.Text = _mcMain.km.Ini.Read(ResNames.I_LABELS, "File", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "labels.csv"));
        }

        private static string Csv(string value)
        {
            value = value ?? "";
            // Quotes a value only when it holds a comma, a double quote or a line feed, and
            // doubles the quotes inside: say "hi" becomes "say ""hi""". A null field becomes an
            // empty one.
            return value.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog { Filter = "CSV|*.csv", FileName = txtFile.Text })
            {
                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    txtFile.Text = sfd.FileName;
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Plate,Invoice,Name,Address1,Address2,City,State,PostalCode,Country");
            foreach (Order o in _orders)
            {
                WebOrderShipping a = o.wo.shippingAddress;
                // Fields follow the header's order. ShippingPlate is the only field turned to text
                // here; the others go through Csv as they are.
                sb.AppendLine(string.Join(",", Array.ConvertAll(new[] { o.ShippingPlate.ToString(), o.wo.invoiceNumber, o.wo.buyerFullName,
                    a.addressLine1, a.addressLine2, a.city, a.state, a.postalCode, a.GetCountry() }, Csv)));
            }
            try
            {
                File.WriteAllText(txtFile.Text.Trim(), sb.ToString(), Encoding.UTF8);
                _mcMain.km.Ini.Write(ResNames.I_LABELS, "File", txtFile.Text.Trim());
                _mcMain.km.Ini.Save();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // On a failed write the error is logged and shown, the ini is left as it was, and
                // the dialog stays open so another path can be tried.
                log.Error("LabelExport", ex);
                ValrovexUIHelper.MsgBoxError(ex.Message);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
