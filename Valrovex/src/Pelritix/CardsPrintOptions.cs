/*
 * Lets the user print a set of orders as invoices or as packing slips, either to a print preview
 * or to a printer chosen in the print dialog. All the work goes through one CardsPrint object
 * built in the constructor. Both buttons first copy the radio choice into it, so the choice
 * showing at the moment of the click is the one that gets printed. The preview saves the
 * document's PrintController and restores it after the preview closes. The CardsPrint object is
 * disposed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Valrovex.DB;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Prints the orders' invoices or packing slips through CardsPrint: to the printer chosen in
    /// the print dialog, or to the print preview.
    /// </summary>
    public partial class CardsPrintOptions : CustomFontBaseForm
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private CardsPrint _cardsPrint;

        public CardsPrintOptions(MCMain mcMain, Order[] orders, bool packingSlips)
        {
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
            // CardsPrint receives a new List built from the array, not the array itself.
            _cardsPrint = new CardsPrint(mcMain, new List<Order>(orders));
            rbPackSlip.Checked = packingSlips;
            rbInvoice.Checked = !packingSlips;
            // The count shown is the one CardsPrint reports for the orders it was given.
            lbCount.Text = LanguageManager.Instance.GetAppText("Orders") + " : " + _cardsPrint.OrdersCount();
        }

        private void SetPrintType()
        {
            // The printType is set again on every Preview and Print click, so switching the radio
            // buttons between a preview and a print takes effect.
            _cardsPrint.printType = rbPackSlip.Checked ? CardsPrintType.PackingSlip : CardsPrintType.Invoice;
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            SetPrintType();
            // Mono's preview leaves its own controller on the document: Print would print to the preview.
            var controller = _cardsPrint.printDocument.PrintController;
            using (PrintPreviewDialog ppd = new PrintPreviewDialog())
            {
                ppd.Document = _cardsPrint.printDocument;
                ppd.ShowDialog(this);
            }
            // The controller is put back after the preview dialog has been disposed, so a later
            // Print from this form uses the document's own controller again.
            _cardsPrint.printDocument.PrintController = controller;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            SetPrintType();
            using (PrintDialog pd = new PrintDialog())
            {
                pd.Document = _cardsPrint.printDocument;
                pd.UseEXDialog = true;
                // If the dialog is cancelled, the method returns without printing and the form
                // stays open. Once the dialog returns OK, the printer settings chosen in it stay
                // on the same printDocument that Print uses.
                if (pd.ShowDialog(this) != DialogResult.OK) return;
            }
            try
            {
                _cardsPrint.printDocument.Print();
                // DialogResult is set to OK only after Print returns without an exception.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // A failed print is logged and its message is shown, and the form stays open so
                // the user can try again.
                log.Error("Print", ex);
                PelritixUILib.ValrovexUIHelper.MsgBoxError(ex.Message);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void CardsPrintOptions_FormClosed(object sender, FormClosedEventArgs e)
        {
            // CardsPrint is disposed here, so the form cannot print after it has closed.
            _cardsPrint.Dispose();
        }
    }
}
