/*
 * Records card transfers as snapshots of a card's guid, status and a price-and-description line,
 * and renders them as an HTML table. Each table row has edit and view links. Reporting a transfer
 * copies the card's text values at that moment into a queued entry. GenerateTransferReport drains
 * the queue and rebuilds a count of rows per operation. GetTitle then turns those counts into a
 * title string, so it must be called after the report.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;

using Valrovex.PelritixLib;


namespace Valrovex.CommLib
{

    /// <summary>
    /// A snapshot of one card transfer, with its text HTML-encoded ready to be written into the
    /// report table.
    /// </summary>
    public class TransfferedCard
    {
        public string GuidTxt;
        public DateTime DtTrans;
        public string Operation;
        public string Status;
        public string Description;

        /// <summary>
        ///  A TransfferedCard
        /// </summary>
        /// <param name="c">the Card to log</param>
        /// <param name="operation">The operation on the card.</param>
        public TransfferedCard(Card c, string operation)
        {
            // The guid is kept unencoded because it goes directly into the edit and view link
            // targets.
            GuidTxt = c.guidTxt;


            DtTrans = DateTime.Now;
            // The operation is encoded here because the report appends it to the table without
            // further escaping.
            Operation = WebUtility.HtmlEncode(operation);
            Status = c.SaleStatus;
            // The status decides which price prefix is used. For example, status BUY with
            // txtPriceBuyNow "12" gives "$ 12 " followed by the year/set text and the
            // number/description text. AUC uses the auction price, and any other status has no
            // price.
            if (Status == "BUY")
            {
                Description = "$ " + c.txtPriceBuyNow + " " + c.StringYrProSet() + " " + c.StringNoDesc();
            }
            else if (Status == "AUC")
            {
                Description = "$ " + c.txtPriceAuction + " " + c.StringYrProSet() + " " + c.StringNoDesc();
            }
            else
            {
                Description = c.StringYrProSet() + " " + c.StringNoDesc();
            }

            // Encoding is done after the description is assembled, so the price and both card
            // strings are escaped together. Status is stored without encoding.
            Description = WebUtility.HtmlEncode(Description);
        }

    }

    public class CommTransferredCards
    {
        public CommTransferredCards()
        {
        }
        private Queue<TransfferedCard> _cards = new Queue<TransfferedCard>();


        /// <summary>
        /// The card's values are read at call time, so later changes to the card do not alter this
        /// logged entry.
        /// </summary>
        public void reportNewTransfer(Card card, string operation)
        {
                TransfferedCard tc = new TransfferedCard(card, operation);
                _cards.Enqueue(tc);
        }

        public bool dataPresent { get { return (_cards.Count > 0); } }
        public int dataCount { get { return _cards.Count; } }

        /// <summary>
        /// Counts of rows per operation from the most recent non-empty report; it stays null before
        /// the first one.
        /// </summary>
        private Dictionary<string, int> _GenTitleDic;

        /// <summary>
        /// Returns "operation (count)" followed by two spaces for each key, or an empty string if
        /// no report has run yet.
        /// </summary>
        public string GetTitle()
        {
            StringBuilder sb = new StringBuilder();
            if (_GenTitleDic != null)
            {

                foreach (var item in _GenTitleDic)
                {
                    sb.Append(string.Format("{0} ({1})  ", item.Key, item.Value));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes nothing when the queue is empty. Otherwise it writes a header row, one row per
        /// transfer with edit and view links, and rebuilds the title counts, leaving the queue
        /// empty.
        /// </summary>
        public void GenerateTransferReport(StringBuilder sb)
        {
            if (_cards.Count>0)
            {

                LanguageManager lm = LanguageManager.Instance;

                sb.Append("<table class='tg'><tr>");
                sb.Append("<th class='tr_dt'>");
                sb.Append(lm.GetCommonText("DT"));
                sb.Append("</th>");
                sb.Append("<th class='tr_op'>");
                sb.Append(lm.GetCommonText("Oper"));
                sb.Append("</th>");
                sb.Append("<th class='tr_st'>");
                sb.Append(lm.GetCommonText("Status"));
                sb.Append("</th>");
                sb.Append("<th class='tr_de'>");
                sb.Append(lm.GetCommonText("Card"));
                sb.Append("</th>");
                sb.Append("<th class='tr_ed'>");
                sb.Append(lm.GetCommonText("Action"));
                sb.Append("</th>");
                sb.Append("<th class='tr_vi'>");
                    sb.Append(lm.GetCommonText("Web"));
                sb.Append("</th>");
                sb.Append("</tr>");


                // The link labels are looked up once rather than once per row.
                string sEdit = lm.GetCommonText("Edit");
                string sView = lm.GetCommonText("View");
                // Counts are always rebuilt here, unlike the general operations report, which
                // rebuilds them only on request.
                _GenTitleDic = new Dictionary<string, int>();

                while (_cards.Count>0)
                {

                    TransfferedCard tc = _cards.Dequeue();
                    // DATA
                    sb.Append("<tr>");
                    sb.Append("<td class='tr_dt'>");
                    sb.Append(tc.DtTrans.ToString(ValrovexConst.COMMDTH_FORMAT));
                    sb.Append("</td>");
                    sb.Append("<td class='tr_op'>");
                    sb.Append(tc.Operation);
                    sb.Append("</td>");
                    sb.Append("<td class='tr_st'>");
                    sb.Append(tc.Status);
                    sb.Append("</td>");
                    sb.Append("<td class='tr_de'>");
                    sb.Append(tc.Description);
                    sb.Append("</td>");
                    sb.Append("<td class='tr_ed'>");
                    sb.Append("<a href='card://"+tc.GuidTxt+"'>"+sEdit+"</a>");
                    sb.Append("</td>");
                    sb.Append("<td class='tr_vi'>");
                    sb.Append("<a href='" + ValrovexMain.CardsRootUrl + tc.GuidTxt + "'>" + sView + "</a>");
                    sb.Append("</td>");

                    sb.Append("</tr>");

                    // Rows are counted by the HTML-encoded operation text, so the title shows the
                    // same encoded form that appears in the table.
                    string tpc = tc.Operation;                                     
                    if (_GenTitleDic.ContainsKey(tpc))
                    {
                        _GenTitleDic[tpc] += 1;
                    }
                    else
                    {
                        _GenTitleDic.Add(tpc, 1);
                    }
                }

                // END
                sb.Append("</table>");
            }

        }





    }
}
