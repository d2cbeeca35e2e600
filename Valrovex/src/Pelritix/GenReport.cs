/*
 * Shows a report in a borderless form, with an IReport controller deciding the title, which
 * buttons and date pickers appear, the grid's columns and its data, while the form only wires
 * events. The constructor builds the buttons and sets the date range, then calls InitGrid and
 * after that ActionRefresh. Every button goes through Actions_Click, which switches on the
 * button's Name: "Refresh", "Close" and "EditAll" are handled here and any other name goes back to
 * the controller. Selected rows can be opened together in one card editor, and closing the form
 * removes it from the MDI parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;
using log4net;

namespace Valrovex.Pelritix
{
    public partial class GenReport : Form
    {
        #region private members
        /// <summary>
        /// Shared format that centers the row number in the row header, reused on every paint
        /// instead of being built for each row.
        /// </summary>
        private StringFormat _centerFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Controller that supplies the report's options and data, kept for later refreshes and
        /// actions.
        /// </summary>
        private IReport _reportCtrl;
        /// <summary>
        /// Gives access to the card database and is passed on to the card editor.
        /// </summary>
        private MCMain _mcMain;
        #endregion

        public GenReport(MCMain mcMain, IReport reportCtrl)
        {
            InitializeComponent();
            _mcMain = mcMain;
            _reportCtrl = reportCtrl;

            // localization
            LanguageManager lm = LanguageManager.Instance;
            PelritixUILib.ValrovexUiUtil uiUtil = new PelritixUILib.ValrovexUiUtil();

            kapReport.Text = reportCtrl.Title;
            // actions
            if (reportCtrl.ShowClose)
            {
                // Actions_Click dispatches on btn.Name with the labels "Close", "Refresh" and
                // "EditAll", so these strings and the case labels must stay in step; the tooltip
                // text is localized separately.
                Button btn = uiUtil.ValrovexButton("Close", "\uF057", 26, 14);
                toolTip1.SetToolTip(btn, lm.GetCommonText("Close"));
                btn.Click += Actions_Click;
                kapReport.innerActionsPanel.Controls.Add(btn);
            }

            if (reportCtrl.ShowRefresh)
            {
                Button btn = uiUtil.ValrovexButton("Refresh", "\uF021", 26, 14);
                toolTip1.SetToolTip(btn, lm.GetCommonText("RefreshLst"));
                btn.Click += Actions_Click;
                kapReport.innerActionsPanel.Controls.Add(btn);
            }

            // A negative ColCardGuid hides EditAll; otherwise it is the grid column that
            // EditAllCards reads card guids from.
            if (reportCtrl.ColCardGuid >= 0)
            {
                Button btn = uiUtil.ValrovexButton("EditAll", "\uF0CE", 26, 14);
                toolTip1.SetToolTip(btn, lm.GetAppText("EditAll"));
                btn.Click += Actions_Click;
                kapReport.innerActionsPanel.Controls.Add(btn);
            }

            // use dates
            if (reportCtrl.UseDates)
            {
                dtpFrom.Height = 20;
                dtpTo.Height = 20;
                // The pickers are moved from the grid area into the actions panel so they sit
                // beside the buttons.
                kapReport.innerActionsPanel.Controls.Add(dtpTo);
                kapReport.innerActionsPanel.Controls.Add(dtpFrom);

                dtpTo.Value = DateTime.Now.Date;
                // The default range runs from one month before today up to today; AddMonths clamps
                // to the last day of a shorter month.
                dtpFrom.Value = dtpTo.Value.AddMonths(-1);
            }
            else
            {
                // Hidden pickers still hold values, and those values are still passed to
                // ActionRefresh below and on every Refresh.
                dtpFrom.Visible = dtpTo.Visible = false;
            }

            if (reportCtrl.ShowRowNumbers)
            {
                // Row numbers are drawn only when the controller asks for them.
                grdReport.RowPostPaint += grdReport_RowPostPaint;
            }

            // With automatic columns off, binding data does not add columns to the grid on its
            // own.
            grdReport.AutoGenerateColumns = false;
            grdReport.Font = Font;
            // InitGrid runs before the first ActionRefresh, so the grid is set up before any data
            // is loaded.
            _reportCtrl.InitGrid(grdReport);
            _reportCtrl.ActionRefresh(grdReport, dtpFrom.Value, dtpTo.Value);
        }

        private void Actions_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            switch (btn.Name)
            {
                case "Refresh":
                    _reportCtrl.ActionRefresh(grdReport, dtpFrom.Value, dtpTo.Value);
                    break;

                case "Close":
                    Close();
                    break;

                case "EditAll":
                    EditAllCards();
                    break;

                default:
                    // Any other button name is handed back to the controller together with the
                    // grid.
                    _reportCtrl.Action(btn.Name, grdReport);
                    break;
            }
        }

        /// <summary>
        /// Opens the cards of all selected rows in one CardEdit child; it needs at least two
        /// selected rows, otherwise it only shows an info message.
        /// </summary>
        private void EditAllCards()
        {
            if (grdReport.SelectedRows == null)
            {
                return;
            }
            List<Card> lc = new List<Card>();
            int idx = 0;
            if (grdReport.SelectedRows.Count > 1)
            {
                PelritixUILib.ValrovexUIHelper.ShowWork();
                foreach (DataGridViewRow dr in grdReport.SelectedRows)
                {
                    // Cards whose guid is not found are skipped, and Index counts only the cards
                    // found, e.g. three rows with the middle one missing give indexes 0 and 1.
                    Card c = _mcMain.dbMan.kdbCards.GetCardFromGuid((string)dr.Cells[_reportCtrl.ColCardGuid].Value, false);
                    if (c != null)
                    {
                        c.Index = idx++;
                        lc.Add(c);
                    }
                }
                if (lc.Count > 0)
                {
                    CardEdit frm = new CardEdit(_mcMain, false);
                    frm.EditCards(lc);
                    frm.Text = kapReport.Text;
                    if (_reportCtrl.UseDates)
                    {
                        // The localized "TO" text takes the from and to dates as its two format
                        // arguments.
                        frm.Text += " " + string.Format(LanguageManager.Instance.GetCommonText("TO"), dtpFrom.Value.ToShortDateString(), dtpTo.Value.ToShortDateString());
                    }

                    ((KMainForm)MdiParent).AddCardsChild(frm, lc[0].recto.fileName, (int)lc[0].recto.rotation, "GR");   // GR = generic report
                }
                // Ends the busy indication even when no card was found and no editor was opened.
                PelritixUILib.ValrovexUIHelper.WorkDone();
            }
            else
            {
                PelritixUILib.ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("MustSelRows"));
            }
        }

        private void GenReport_Load(object sender, EventArgs e)
        {
            // Applies the 20-pixel picker height again once the form loads; this also covers the
            // case where UseDates is false and the constructor skipped it.
            dtpFrom.Height = 20;
            dtpTo.Height = 20;
        }

        private void grdReport_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // e.RowIndex is zero-based, so the first row shows "1".
            var rownum = (e.RowIndex + 1).ToString();
            // The rectangle covers only the row header: it starts at the row's left edge, is
            // RowHeadersWidth wide and takes the full row height.
            var rect = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grdReport.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rownum, this.Font, SystemBrushes.ControlText, rect, _centerFormat);
        }

        /// <summary>
        /// Casts MdiParent to KMainForm, so the form must be shown as a child of that window.
        /// </summary>
        private void GenReport_FormClosed(object sender, FormClosedEventArgs e)
        {
            ((KMainForm)MdiParent).RemoveChildForm(this);
        }
     }
}
