/*
 * Pairs one card with the order it was sold in, for picking and shipping work, and exposes that
 * pair through v-prefixed properties meant for grid columns. Sorting ShipElem values orders them
 * by the card's store box, so cards come out in storage location order. Static helpers collect the
 * distinct orders of a set of entries and save, reload or delete a tab-separated shipper file
 * holding the last shipment: its invoice count, then one line per card with its order, plate
 * number and picked flag. Reading rebuilds entries from the database, so cards or orders no longer
 * found are dropped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using log4net;

namespace Valrovex.Pelritix
{
    public class ShipElem : IComparable<ShipElem>
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Card card;
        public Order order;
        /// <summary>
        /// Plate number of this card within the shipment; written to and read back from the shipper
        /// file.
        /// </summary>
        public int ShippingPlate = 0;
        public bool Picked;

        public ShipElem(Card c, Order o)
        {
            card = c;
            order = o;
        }
        public int CompareTo(ShipElem se)
        {
            // Ordering relies only on the store box comparison, so cards in the same box compare
            // equal.
            return card.storeBox.CompareTo(se.card.storeBox);
        }
        public string vCardId { get { return card.dbId.ToString(); } }
        public string vQuality { get { return card.quality; } }
        public string vPlateNo { get { return ShippingPlate.ToString(); } }
        public bool vPick { get { return Picked; } set { Picked = value; } }
        public string vLocation { get { return card.storeBox.ToStringNice(); } }
        public string vClient { get { return order.wo.buyerUsername; } }
        public string vInvoice { get { return order.wo.invoiceNumber; } }
        public string vCardPro { get { return card.StringYrProSet(); } }
        public string vCardDesc { get { return card.StringNoDesc(); } }
        public string vCardOther { get { 
            // Joins the optional card details, each with a trailing space: a grader "PSA" with
            // grade 9.5 and rookie set gives "PSA 9.50 [RC] " followed by card.special. The grade
            // is shown only with a grader and a grade above zero, always with two decimals and a
            // dot separator.
            return 
            (!string.IsNullOrEmpty(card.Grader) && card.Grade > 0 ? card.Grader + " " + (card.Grade).ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + " " :"") 
            + (!string.IsNullOrEmpty(card.serialNumbered) ?  "[SER:" + card.serialNumbered + "] " : "")
            + (!string.IsNullOrEmpty(card.memorabilia) ? "[MEM:"+card.memorabilia + "] " : "")
            + (card.handSigned ? "[AUT] " : "")
            + (card.rookie ? "[RC] " : "")
            + card.special
             ; } }
        public static Order[] GetOrders(IEnumerable<ShipElem> ses, bool PickedOnly)
        {
            List<Order> orders = new List<Order>();
            foreach (var se in ses)
            {
                // Each order is added at most once, in the order its first entry appears; with
                // PickedOnly only entries marked picked count.
                if (
                    ((PickedOnly && se.Picked && !orders.Contains(se.order)) || (!PickedOnly && !orders.Contains(se.order)))
                    )
                    orders.Add(se.order);
            }
            return orders.ToArray();
        }
        // Last good ship is saved in the shipper file
        public static bool SaveCurrentShipper(int NbInvoices, SortableBindingList<ShipElem> cardsOrders, string shipperFile)
        {
            bool ret = false;
            StringBuilder sb = new StringBuilder();
            // The first line holds the invoice count, which ReadCurrentShipper returns.
            sb.AppendLine(NbInvoices.ToString());
            foreach (var c in cardsOrders)
            {
                sb.Append(c.card.guidTxt);
                sb.Append("\t");
                sb.Append(c.order.vOrderId);
                sb.Append("\t");
                sb.Append(c.ShippingPlate.ToString());
                sb.Append("\t");
                sb.AppendLine(c.Picked ? "1" : "0");
            }
            // keep the previous file as a back-up (*.bak)
            try
            {
                // The old backup is deleted and the current file renamed to ".bak" before writing,
                // so after a successful save the backup holds the previous shipment.
                if (File.Exists(shipperFile + ".bak")) File.Delete(shipperFile + ".bak");
                if (File.Exists(shipperFile)) File.Move(shipperFile, shipperFile + ".bak");
                File.WriteAllText(shipperFile, sb.ToString());
                ret = true;
            }
            catch (Exception ex)
            {
                // Any file error is logged and reported by returning false instead of throwing.
                log.Error("SaveCurrentShipper", ex);
            }
            return ret;
        }
        // Reads last good ship saved in the shipper file
        public static int ReadCurrentShipper(DBManager dbMan, ref List<ShipElem> cardsOrders, string shipperFile)
        {
            // Stays -1 when no shipper file exists; entries are appended to cardsOrders, which is
            // not cleared first.
            int nbInvoices = -1;
            if (File.Exists(shipperFile))
            {
                // Caches orders by id so entries of the same order share one Order object and each
                // order is loaded from the database once.
                Dictionary<Guid, Order> orders = new Dictionary<Guid, Order>();
                Order order = null;

                string[] allLines = File.ReadAllLines(shipperFile);
                nbInvoices = allLines[0].Parse();
                for (int i = 1; i < allLines.Length; i++)
                {
                    string[] tline = allLines[i].Split('\t');
                    // Lines without exactly four tab-separated fields are skipped.
                    if (tline.Length == 4)
                    {
                        Card card = dbMan.kdbCards.GetCardFromGuid(tline[0], false);
                        // A malformed order id throws from the Guid constructor, which is not
                        // caught here.
                        Guid orderId = new Guid(tline[1]);
                        if (orders.ContainsKey(orderId))
                            order = orders[orderId];
                        else
                        {
                            order = dbMan.kdbOrders.GetOrder(orderId);
                            if (order != null)
                            {
                                // The order takes the plate number from the first line that loads
                                // it.
                                order.ShippingPlate = tline[2].Parse();
                                orders.Add(orderId, order);
                            }
                        }
                        // Entries whose card or order can no longer be found are dropped.
                        if (card != null && order != null)
                        {
                            ShipElem se = new ShipElem(card, order);
                            se.ShippingPlate = tline[2].Parse();
                            se.Picked = tline[3].Parse() == 1;
                            cardsOrders.Add(se);
                        }
                    }
                }
            }
            return nbInvoices;
        }
        public static void NoShipperFileNeeded(string shipperFile)
        {
            // Only the shipper file is deleted; its ".bak" backup stays.
            if (File.Exists(shipperFile))
                File.Delete(shipperFile);
        }
    }
}
