using System;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using log4net;
using Valrovex.DB;
using Valrovex.FTS;
using Valrovex.PelritixLib;

namespace Valrovex.CommLib
{
    /// <summary>
    /// The comm service (ValrovexCommSrv, which SvcUtil starts and stops): opens the program's
    /// databases on its data folder, builds MCComm and BelvonoEbay, and runs the eBay sync pass on its
    /// cycle until stopped.
    /// </summary>
    public class CommService : ServiceBase
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string DBPassword = "DB_PASSWORD_PLACEHOLDER";
        private static readonly TimeSpan Cycle = TimeSpan.FromMinutes(1);

        private readonly ManualResetEvent _stop = new ManualResetEvent(false);
        private Thread _worker;

        public CommService()
        {
            ServiceName = SvcUtil.ServiceName;
            CanStop = true;
        }

        protected override void OnStart(string[] args)
        {
            ValrovexEnd.suspend = false;
            _stop.Reset();
            _worker = new Thread(Run) { IsBackground = true, Name = "Comm" };
            _worker.Start();
        }

        protected override void OnStop()
        {
            // The pass checks ValrovexEnd.suspend between its steps and stops early.
            ValrovexEnd.suspend = true;
            _stop.Set();
            _worker?.Join(TimeSpan.FromMinutes(2));
        }

        private void Run()
        {
            MCComm mcComm = null;
            BelvonoEbay ke = null;
            do
            {
                try
                {
                    if (mcComm == null)
                        mcComm = Open(new ValrovexMain("Pelritix", "CommSrv"), out ke);
                    RunPass(mcComm, ke);
                }
                catch (Exception e)
                {
                    log.Error("Comm pass", e);
                }
            } while (!_stop.WaitOne(Cycle));
            if (mcComm != null)
            {
                mcComm.dbMan.CloseDatabase();
                mcComm.commDBMan.CloseDatabase();
            }
        }

        /// <summary>
        /// Opens the search, comm, cards and eBay databases as the program does, and builds what the
        /// pass works with.
        /// </summary>
        public static MCComm Open(ValrovexMain km, out BelvonoEbay ke)
        {
            Seller seller = new Seller(km);
            CardSearch cardSearch = new CardSearch(km.FTSFile, DBPassword);
            cardSearch.OpenDatabase();
            CommDBManager commDbMan = new CommDBManager(km.CommFile, DBPassword);
            commDbMan.OpenDatabase(true, km);
            DBManager dbMan = new DBManager(km);
            dbMan.OpenDatabase(cardSearch, commDbMan, true);
            eBayDB ebayDB = new eBayDB(km.EbayFile, DBPassword);
            ebayDB.OpenDatabase(true, km);
            ke = new BelvonoEbay(km, seller);
            return new MCComm(km, seller, dbMan, commDbMan, ebayDB);
        }

        /// <summary>
        /// One sync pass: signs in to eBay, then orders, unsold and renewed listings and the eBay task
        /// queue (DoCommunications); what was done is saved as reports.
        /// </summary>
        public static void RunPass(MCComm mcComm, BelvonoEbay ke)
        {
            using (eBayComm ebComm = new eBayComm(mcComm, ke))
            {
                if (ebComm.ConnectToWebServer())
                    ebComm.DoCommunications();
            }
            mcComm.SaveReport();
        }

        public static void Main(string[] args)
        {
            ServiceBase.Run(new CommService());
        }
    }
}
