/*
 * Drives a shipping pick session over a sorted list of card/order pairs: the grid and the
 * Prev/Next/OK buttons move one shared row index, and each move shows that card's location, plate
 * number and recto/verso images. Marking cards picked changes only the in-memory ShipElem list
 * until Done is confirmed. Confirming Done writes every order and card in one run of nested
 * database transactions and then closes the form. Any other close either saves the session to
 * Shipper.dat (non-user closes) or asks the user before abandoning it.
 */
using Cyotek.Windows.Forms;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    public partial class Shipper : CustomFontBaseForm
    {
        /// <summary>
        /// Owns the recto/verso panels, tooltip and zoom boxes; the designer's Dispose disposes it
        /// together with the components.
        /// </summary>
        RectoVersoView _rvView;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        MCMain _mcMain;

        /// <summary>
        /// Index into _cardsOrders of the row being shown; -1 until the first RowEnter, so the
        /// first row entered always differs from it and gets displayed.
        /// </summary>
        private int _curRowIndex = -1;

        SortableBindingList<ShipElem> _cardsOrders;

        /// <summary>
        /// Set only after Done has committed; FormClosing reads it to skip saving and prompting.
        /// </summary>
        bool _shippingCompleted = false;
        int _cntInvoices;

        /// <summary>
        /// Graphics over a 1x1 bitmap, used only by scaleFont to measure label text without a
        /// visible surface; disposed in Shipper_FormClosed.
        /// </summary>
        Graphics _graphics;

        ValrovexUiUtil _kuiu = new ValrovexUiUtil();

        public Shipper(MCMain mcMain, List<ShipElem> cardsOrders, int CntInvoices)
        {
            _mcMain = mcMain;
            _cntInvoices = CntInvoices;
            InitializeComponent();
            // InitializeComponent must have run first, because RectoVersoView and the grid setup
            // below use the designer controls.
            Image img = new Bitmap(1, 1);
            _graphics = Graphics.FromImage(img);

            LanguageManager.Instance.SetControlsText(this);
            _rvView = new RectoVersoView(kapRecto, kapVerso, tableLayoutPanel1, imageBoxRecto, imageBoxVerso);
                       
            _rvView.SetTooltip(toolTip1);
            _rvView.CompleteUI(cbZoomRecto, cbZoomVerso);
            InitializeGrid();
            // The list is sorted before wrapping, so row order, the "n of m" counter and Prev/Next
            // all follow ShipElem's own ordering.
            cardsOrders.Sort();
            _cardsOrders = new SortableBindingList<ShipElem>(cardsOrders);

            gridCards.DataSource = _cardsOrders;
        }

        void InitializeGrid()
        {
            var lang = LanguageManager.Instance;
			gridCards.AutoGenerateColumns = false;
            gridCards.Font = this.Font;

            // Each row holds property name, header, type ("t" text, "b" bool), width and a style
            // code. The array order fixes the column indexes, so the pick checkbox is column 9,
            // which later handlers use by number.
            string[,] columns = {
                { "vCardId", "CardId", "t", "0", "" },
                { "vPlateNo", lang.GetAppText("SHPlate"), "t", "40", "c" },
                { "vQuality", "Q", "t", "20", "c" },
                { "vLocation", lang.GetAppText("Location"), "t", "120", "" },
                { "vClient", lang.GetAppText("Client"), "t", "100", "" },
                { "vInvoice", lang.GetAppText("Invoice"), "t", "100", "" },
                { "vCardPro", lang.GetCommonText("Product"), "t", "180", "" },
                { "vCardDesc", lang.GetCommonText("Desc"), "t", "180", "" },
                { "vCardOther", lang.GetAppText("OthInf"), "t", "400", "fow" },
                { "vPick", lang.GetAppText("Picked"), "b", "50", "c" },
           };

            ValrovexUIHelper.InitializeGridColunms(gridCards, columns);
            gridCards.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			gridCards.ColumnHeadersHeight = 42;
        }

        /// <summary>
        /// Fits the label font to the label box. Example: a 1028x100 label whose text measures
        /// 900x90 at size 60 gives ratio1 100/90≈1.111 and ratio2 1028/(1.05*900)≈1.088. The
        /// smaller ratio wins, so the new size is 60*1.088*0.9≈58.7. The font is replaced only when
        /// the change exceeds one point, which avoids churning fonts on small resizes.
        /// </summary>
        void scaleFont(Label lab)
        {
            try
            {
                if (_graphics == null) return;
                SizeF size = _graphics.MeasureString(lab.Text, lab.Font);
                float ratio1 = lab.Height / size.Height;
                float ratio2 = lab.Width / (1.05f * size.Width);
                float ratio = ratio1 < ratio2 ? ratio1 : ratio2;
                float size1 = lab.Font.Size;
                float size2 = lab.Font.Size * ratio * 0.9f;

                if (Math.Abs(size2 - size1) > 1.0F)
                {
                    lab.Font = new Font(lab.Font.FontFamily, size2, lab.Font.Style);
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // A minimized form has a near-zero client area, which would shrink the font to almost
            // nothing.
            if (this.WindowState != FormWindowState.Minimized)
            {
                scaleFont(lbLocation);
            }
        }

        private void gridCards_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Setting gridCards.CurrentCell from the buttons raises RowEnter again for the same
            // row; this guard keeps showCurCard from running twice.
            if (_curRowIndex == e.RowIndex) return;

            _curRowIndex = e.RowIndex;
            _rvView.curCard = _cardsOrders[_curRowIndex].card;
            showCurCard();
        }

        /// <summary>
        /// async void, so overlapping calls can run when the user moves rows quickly. Each image
        /// box's Tag records the file most recently requested. A result whose filename no longer
        /// matches the Tag is stale and is disposed instead of shown.
        /// </summary>
        private async void showCurCard()
        {
            kapActions.Text = (_curRowIndex + 1).ToString() + " of " + _cardsOrders.Count.ToString();
            Card curCard = _rvView.curCard;
            lbLocation.Text = curCard.storeBox.ToStringNice();
            scaleFont(lbLocation);
            // Comparing first means the label text is set only when the plate actually changes.
            if (lbShpPlate.Text != _cardsOrders[_curRowIndex].ShippingPlate.ToString())
            {
                lbShpPlate.Text = _cardsOrders[_curRowIndex].ShippingPlate.ToString();
            }

            // Prev and Next are enabled from the row position: with 3 rows, row 0 disables Prev
            // and row 2 disables Next.
            btnPrev.Enabled = _curRowIndex != 0;
            btnNext.Enabled = _curRowIndex != _cardsOrders.Count - 1;

            btnCardOk.ForeColor = _cardsOrders[_curRowIndex].Picked ? Color.LimeGreen : Color.White;
            btnCardOk.BackColor = _cardsOrders[_curRowIndex].Picked ? Color.White : Color.DarkOrange;

            imageBoxRecto.Tag = curCard.recto.fileName;
            var r = await ImageManager.GetImageAsync(curCard.recto.fileName, 1.0, (int)curCard.recto.rotation);
            if (r.filename == (string)imageBoxRecto.Tag)
            {
                Image oldRecto = imageBoxRecto.Image;
                imageBoxRecto.Image = r.bmp;
                // The replaced bitmap is disposed unless the loader returned the very same object.
                if (oldRecto != null && oldRecto != r.bmp) oldRecto.Dispose();
                
                // Verso is requested only after the recto result proved current; if recto was
                // stale, the verso box is left for the newer call to fill.
                imageBoxVerso.Tag = curCard.verso.fileName;
                var v = await ImageManager.GetImageAsync(curCard.verso.fileName, 1.0, (int)curCard.verso.rotation);
                if (v.filename == (string)imageBoxVerso.Tag)
                {
                    Image oldVerso = imageBoxVerso.Image;
                    imageBoxVerso.Image = v.bmp;
                    if (oldVerso != null && oldVerso != v.bmp) oldVerso.Dispose();
                }
                else
                {
                    v.bmp.Dispose();
                }
            }
            else
            {
                r.bmp.Dispose();
            }
        }

        /// <summary>
        /// Marks the current card picked, only once, then advances to the next row like Next. On
        /// the last row it marks the card but stays there.
        /// </summary>
        private void btnCardOk_Click(object sender, EventArgs e)
        {
            if (!_cardsOrders[_curRowIndex].Picked)
            {
                _cardsOrders[_curRowIndex].Picked = true;
                gridCards.Refresh();
                _kuiu.KButtonInvertColors(btnCardOk, true);
                ValrovexUIHelper.Blink(btnCardOk, 300, 100);
            }

            if (_curRowIndex + 1 < gridCards.Rows.Count)
            {
                _curRowIndex++;
                _rvView.curCard = _cardsOrders[_curRowIndex].card;
                // Moves grid focus to the pick checkbox of the new row. Because _curRowIndex was
                // already updated, the RowEnter this raises returns early, and showCurCard is
                // called here instead.
                gridCards.CurrentCell = gridCards.Rows[_curRowIndex].Cells[9];
                showCurCard();
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (_curRowIndex + 1 < gridCards.Rows.Count)
            {
                _curRowIndex++;
                _rvView.curCard = _cardsOrders[_curRowIndex].card;
                gridCards.CurrentCell = gridCards.Rows[_curRowIndex].Cells[9];
                showCurCard();
            }
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            if (_curRowIndex > 0)
            {
                _curRowIndex--;
                _rvView.curCard = _cardsOrders[_curRowIndex].card;
                gridCards.CurrentCell = gridCards.Rows[_curRowIndex].Cells[9];
                showCurCard();
            }
        }

        private void btnLabels_Click(object sender, EventArgs e)
        {
            // The orders are passed through ShipElem.GetOrders with the same false argument that
            // Done uses.
            var f = new LabelExport(_mcMain, ShipElem.GetOrders(_cardsOrders, false));
            f.ShowDialog();
            f.Dispose();
        }

        private void btnPackSlip_Click(object sender, EventArgs e)
        {
            var f = new CardsPrintOptions(_mcMain, ShipElem.GetOrders(_cardsOrders, false), true);
            f.ShowDialog();
            f.Dispose();
        }

        /// <summary>
        /// Shows CompleteShipper with picked and total counts, and commits only when it returns OK.
        /// Every order in the session is marked shipped and every card gets status "SHP", picked or
        /// not. Unpicked cards instead add a note to their order's history.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)

        {
            int cntPicked = CountPicked();

            int cntCardsShipped = 0;

            var wf = new CompleteShipper(_mcMain, cntPicked, _cardsOrders.Count, _cntInvoices);

            Order[] os = ShipElem.GetOrders(_cardsOrders, false);
            wf.AddOrdersForFeedBack(os);

            var res = wf.ShowDialog();
            wf.Dispose();

            if (res == System.Windows.Forms.DialogResult.OK)
            {
                // stranBase stays open across both inner blocks, because the card loop also writes
                // "UC" records to it. It is ended only after the cards transaction and the
                // Shipper.dat cleanup.
                using (SqlCeTransaction stranBase = _mcMain.commDbMan.GetTransaction())
                {
                    using (SqlCeTransaction stranEbay = _mcMain.EBayDB.GetTransaction())
                    {
                        foreach (Order order in os)
                        {
                            // Every order in the session gets the same UTC shipping time.
                            order.wo.shippingDate = DateTime.UtcNow;
                            order.wo.isShipped = true;
                            _mcMain.dbMan.kdbOrders.UpdateOrder(order);
                            // Valrovex orders get an "OS" record, plus a rating when both scores
                            // are non-zero. All other orders get a "SHIPPED" eBay task instead.
                            if (order.Origin == "VALROVEX")
                            {
                                _mcMain.commDbMan.SaveOutComm(order.wo.orderId, "OS", stranBase);
                                if (order.RateFast != 0 && order.RateEase != 0)
                                {
                                    _mcMain.wrt.PostRating(order.wo.orderId, order.RateFast, order.RateEase);
                                }
                            }
                            else // EBAY
                            {
                                _mcMain.EBayDB.UpsertEbayTask(order.wo.orderId, "SHIPPED", order.esc.TabSerialize(), stranEbay);
                            }
                        }
                        // The eBay transaction is ended before card statuses are written, so its
                        // tasks are finished even if the card loop later throws.
                        _mcMain.EBayDB.EndTransaction(stranEbay);
                    }

                    using (SqlCeTransaction stran = _mcMain.dbMan.GetTransaction())
                    {
                        foreach (ShipElem shipElem in _cardsOrders)
                        {
                            _mcMain.dbMan.kdbCards.UpdateCardStatus(shipElem.card.guid, "SHP", shipElem.card.storeBox, shipElem.card.SaleStatus, stran);

                            // Cards of orders that do not originate from Valrovex get a "UC"
                            // record in the base transaction.
                            if (!shipElem.order.IsOriginValrovex)
                            {
                                _mcMain.commDbMan.SaveOutComm(shipElem.card.guid, "UC", stranBase);
                            }

                            if (shipElem.Picked)
                            {
                                cntCardsShipped++;
                            }
                            else
                            {
                                // An unpicked card still gets status "SHP", and its order records
                                // a local-time history entry naming the card and its box.
                                OrderHistory ordHist = new OrderHistory();
                                ordHist.dt = DateTime.Now;
                                ordHist.Notes = string.Format(LanguageManager.Instance.GetAppText("SHNotPick"),
                                    shipElem.card.Title() + " [" + shipElem.card.storeBox.ToStringNiceP() + "]");
                                ordHist.modified = true;

                                // History may be null on orders without prior entries, so it is
                                // created before adding.
                                if (shipElem.order.History == null)
                                    shipElem.order.History = new List<OrderHistory>();
                                shipElem.order.History.Add(ordHist);

                                _mcMain.dbMan.kdbOrders.UpdateOrderNotes(shipElem.order);
                            }
                        }
                        _mcMain.dbMan.EndTransaction(stran);
                    }

                    ((KMainForm)this.MdiParent).InvoiceWhereChanged(this, Order.GuidsFromOrders(os));

                    // Must be set before Close below so FormClosing neither saves the session nor
                    // asks for confirmation.
                    _shippingCompleted = true;

                    ShipElem.NoShipperFileNeeded(Path.Combine(_mcMain.km.AppDataFolder, "Shipper.dat"));

                    _mcMain.commDbMan.EndTransaction(stranBase);

                    // The activity is logged only when at least one picked card shipped and the
                    // seller flags include SE_ALL; the count goes in LogValue.
                    if (cntCardsShipped > 0 && _mcMain.seller.StoreValid.HasFlag(StepStoreValid.SE_ALL))
                    {
                        _mcMain.commDbMan.AddActivity(new ActivityModel()
                        {
                            LogKey = ActivityLogKeys.SHIPCARDS,
                            LogValue = cntCardsShipped.ToString(),
                            Details = "",
                        });
                    }

                    Close();
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private int CountPicked()
        {
            int retVal = 0;
            for (int i = 0; i < _cardsOrders.Count; i++)
            {
                if (_cardsOrders[i].Picked)
                {
                    retVal++;
                }
            }
            return retVal;
        }

        private void Shipper_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stores the splitter as a percent of the form height (default 75). Example: distance
            // 599 on height 664 gives 100*599/664 = 90.2, truncated to 90. The ini file is written
            // only when that differs from the stored value.
            int intSplit = _mcMain.km.Ini.ReadInt(ResNames.I_WINDOW, "ShipperSplit", 75);
            int newSplit = (int)(100.0 * splitContainer1.SplitterDistance / splitContainer1.Height);
            if (newSplit != intSplit)
            {
                _mcMain.km.Ini.Write(ResNames.I_WINDOW, "ShipperSplit", newSplit.ToString());
                _mcMain.km.Ini.Save();
            }
            _graphics.Dispose();
            ((KMainForm)this.MdiParent).RemoveChildForm(this);
        }

        private void Shipper_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_shippingCompleted)
            {
                string path = Path.Combine(_mcMain.km.AppDataFolder, "Shipper.dat");

                // A close not started by the user is attempted as a save of the unfinished
                // session. If the save succeeds, the close goes ahead with no prompt; a user close
                // is never saved.
                if (e.CloseReason != CloseReason.UserClosing && ShipElem.SaveCurrentShipper(_cntInvoices, _cardsOrders, path))
                    return;

                // question only if user really wants to close with nothing being done
                LanguageManager lang = LanguageManager.Instance;
                int cntPicked = CountPicked();
                // More than 5 picked cards raises a warning naming the picked and total counts.
                // Answering Yes in either prompt calls NoShipperFileNeeded on the Shipper.dat
                // path.
                if (cntPicked > 5)
                {
                    if (ValrovexUIHelper.QuestionWarn(string.Format(lang.GetAppText("ShpCxConf2"), cntPicked, _cardsOrders.Count), MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        ShipElem.NoShipperFileNeeded(path);
                    }
                }
                else if (e.CloseReason != CloseReason.WindowsShutDown)
                {
                    if (ValrovexUIHelper.Question(lang.GetAppText("ShpCxConf"), MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        ShipElem.NoShipperFileNeeded(path);
                    }
                }
            }
        }

        /// <summary>
        /// Column 9 is the pick checkbox and row -1 is the header. The button colours follow the
        /// bound Picked value of the clicked row.
        /// </summary>
        private void gridCards_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 9 && e.RowIndex != -1)
            {
                btnCardOk.ForeColor = _cardsOrders[e.RowIndex].Picked ? Color.LimeGreen : Color.White;
                btnCardOk.BackColor = _cardsOrders[e.RowIndex].Picked ? Color.White : Color.DarkOrange;
            }

        }

        private void gridCards_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Commits the edit at once, so a checkbox toggle reaches the bound ShipElem and raises
            // CellValueChanged. Otherwise the edit would wait until the cell lost focus.
            this.gridCards.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void gridCards_CellValueChanged_1(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 9)
            {
                // EditedFormattedValue is read, not the bound value, so the colours match what the
                // checkbox shows.
                bool pickIt = (bool)gridCards[e.ColumnIndex, e.RowIndex].EditedFormattedValue;
                btnCardOk.ForeColor = pickIt ? Color.LimeGreen : Color.White;
                btnCardOk.BackColor = pickIt ? Color.White : Color.DarkOrange;
            }
        }

        private void gridCards_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            this.gridCards.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Restores the splitter from the stored percent: 75 on a 664-high container gives 498. If
        /// setting the distance throws, for instance when it falls outside the panel minimum sizes,
        /// the error is ignored and the designer distance is kept.
        /// </summary>
        private void Shipper_Load(object sender, EventArgs e)
        {
            try
            {
                int intSplit = _mcMain.km.Ini.ReadInt(ResNames.I_WINDOW, "ShipperSplit", 75);

                splitContainer1.SplitterDistance = (int)(0.01 * intSplit * splitContainer1.Height);
            }
            catch
            { }
        }
    }
}
