using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using log4net;
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    public static class eBayHelpers
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Shows the listing options for the cards newly set for eBay sale. On OK, the cards still
        /// set for eBay (eBayOptions sets the ones beyond the plan's allowance back to BUY or RDY)
        /// are queued: the ones not listed get their listing data (SOON, in one listing group) and
        /// an ADD task, the listed ones a MODIFY task. False when the options are cancelled.
        /// </summary>
        public static bool ListWithEbayOptions(MCMain mcMain, eBayCard[] cards)
        {
            DialogResult res;
            using (eBayOptions options = new eBayOptions(mcMain, cards))
            {
                res = options.ShowDialog();
            }
            if (res != DialogResult.OK)
                return false;

            List<eBayCard> toList = cards.Where(c => CardStatuses.IsEBay(c.card.SaleStatus)).ToList();
            List<eBayCard> toAdd = toList.Where(c => !eBayStatus.IsEbayActive(c.status)).ToList();
            if (toAdd.Count > 0)
            {
                Guid group = Guid.NewGuid();
                mcMain.EBayDB.InsertListingGroupData(group, toAdd.Count);
                mcMain.EBayDB.SaveEbayData(toAdd, true, new EBTitleManager(mcMain.KE.iniEbay), group);
            }
            using (var tx = mcMain.EBayDB.GetTransaction())
            {
                foreach (eBayCard c in toList)
                {
                    mcMain.EBayDB.UpsertEbayTask(c.card.guid, eBayStatus.IsEbayActive(c.status) ? eBayTasksDef.MODIFY : eBayTasksDef.ADD, null, tx);
                }
                mcMain.EBayDB.EndTransaction(tx);
            }
            log.Info("eBay tasks queued: " + toAdd.Count + " to add, " + (toList.Count - toAdd.Count) + " to modify");
            return true;
        }

        /// <summary>
        /// Shows the use of the eBay connector: the listings added each day of the last month, the
        /// ones waiting to be added and what the plan still allows.
        /// </summary>
        public static void eBayConnectorUseReportNew(MCMain mcMain)
        {
            StringBuilder sb = new StringBuilder();
            int total = 0;
            foreach (AddedByDate abd in mcMain.EBayDB.CountAddedLastMonth().OrderBy(a => a.dt))
            {
                sb.AppendLine(abd.dt.ToString("yyyy-MM-dd") + "\t" + abd.cnt);
                total += abd.cnt;
            }
            int pending = mcMain.EBayDB.CountPendingAddTask();
            int allowed = mcMain.KE.AllowedCardsOnBayPerMonth();
            sb.AppendLine();
            sb.AppendLine("Listed in the last month: " + total);
            sb.AppendLine("Waiting to be listed: " + pending);
            sb.AppendLine("Allowed per month: " + allowed + ", left: " + Math.Max(0, allowed - total - pending));
            ValrovexUIHelper.MsgBoxInfo(sb.ToString());
        }
    }
}
