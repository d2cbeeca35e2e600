/*
 * A Quartz job that reports card-database statistics to a contact service. It reads MCMain from
 * the job data map. When a card database exists, it gathers card counts by status, the program
 * version and the product ids, then compares them with the values last stored on the seller. Only
 * on a difference does it send the attributes, store the new values and save them, so runs with
 * nothing changed send nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Valrovex.Pelritix;
using log4net;
using log4net.Repository.Hierarchy;
using Quartz;

namespace Valrovex.Quartz
{
    public class BrevoJob : IJob
    {
        MCMain mcMain;

        public Task Execute(IJobExecutionContext context)
        {
            // The key must match the one BelvonoTasks puts in the JobDataMap.
            mcMain = (MCMain)context.JobDetail.JobDataMap.Get("mcMain");

            // Without a card database the run only logs its time.
            if (mcMain.dbMan.kdbCards != null)
                this.SendDataToCMSIfIsNeeded(mcMain);

            Console.WriteLine($"Quartz job executed at: {DateTime.Now}");

            return Task.CompletedTask;
        }



        private Task SendDataToCMSIfIsNeeded(MCMain mcMain)
        {
            // collect informations
            var KRC_IN_DB = mcMain.dbMan.kdbCards.CardCount();
            // Counts for statuses DOC, EBF and BUY, each compared with its own stored seller field
            // below.
            var KRC_UNDOCUMENTED = mcMain.dbMan.kdbCards.countCardsByStatus("DOC");
            var KRC_ON_EBAY = mcMain.dbMan.kdbCards.countCardsByStatus("EBF");
            var KRC_ON_KRZ = mcMain.dbMan.kdbCards.countCardsByStatus("BUY");

            // The date is left out of the comparison, so a new day alone never triggers a send; it
            // is only sent along with some other change.
            var KRC_LAST_OPEN = DateTime.Now.ToString("yyyy-MM-dd");

            var KRC_VERSION = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Ids are joined with "_", e.g. "KZPROE_UNLOCK50", in the products collection's order,
            // so the same products in a different order count as a change.
            var KRC_PRODUCTS = String.Join("_", mcMain.seller.webProducts.products.Select(p => p.Value.productId).ToList());


            // compare alls attributes
            if (KRC_IN_DB != mcMain.seller.KRC_IN_DB ||
                KRC_UNDOCUMENTED != mcMain.seller.KRC_UNDOCUMENTED ||
                KRC_ON_EBAY != mcMain.seller.KRC_ON_EBAY ||
                KRC_ON_KRZ != mcMain.seller.KRC_ON_KRZ ||
                KRC_PRODUCTS != mcMain.seller.KRC_PRODUCTS ||
                KRC_VERSION != mcMain.seller.KRC_VERSION)
            {
        

                Dictionary<string, string> dic = new Dictionary<string, string>();

                // With no KZPROE product, FirstOrDefault yields the default value, which is sent
                // as "0001-01-01".
                var expirationProPrdduct = mcMain.seller.webProducts.products.Where(p => p.Value.productId == "KZPROE").Select(p => p.Value.expiration).FirstOrDefault();

                dic.Add("KRC_IN_DB", KRC_IN_DB.ToString());
                dic.Add("KRC_UNDOCUMENTED", KRC_UNDOCUMENTED.ToString());
                dic.Add("KRC_ON_EBAY", KRC_ON_EBAY.ToString());
                dic.Add("KRC_ON_KRZ", KRC_ON_KRZ.ToString());
                dic.Add("KRC_LAST_OPEN", KRC_LAST_OPEN);
                dic.Add("KRC_PRODUCTS", KRC_PRODUCTS);
                dic.Add("KRC_VERSION", KRC_VERSION);
                dic.Add("KRC_PRO_EXPIRATION", expirationProPrdduct.Date.ToString("yyyy-MM-dd"));


                //Send informations
                mcMain.seller.apiCallService.UpdateContactAttributesAsync(mcMain.seller.AccountEmail, dic);

                // update informations
                mcMain.seller.KRC_IN_DB = KRC_IN_DB;
                // The stored values are replaced only after the send call is made. SaveStoreInfos
                // persists them so that the next run compares against them.
                mcMain.seller.KRC_UNDOCUMENTED = KRC_UNDOCUMENTED;
                mcMain.seller.KRC_ON_EBAY = KRC_ON_EBAY;
                mcMain.seller.KRC_ON_KRZ = KRC_ON_KRZ;
                mcMain.seller.KRC_PRODUCTS = KRC_PRODUCTS;
                mcMain.seller.KRC_VERSION = KRC_VERSION;

                mcMain.seller.SaveStoreInfos();


            }

            return Task.CompletedTask;
        }
    }
}
