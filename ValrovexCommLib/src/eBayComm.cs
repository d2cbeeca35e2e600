/*
 * Moves card listings, orders and shipping marks between the local card databases and eBay, driven
 * by a task queue stored in the eBay database. DoCommunications is the entry point for a pass: it
 * fetches orders, returns unsold cards to sale, renews good-till-cancelled listings once a day,
 * then sorts queued tasks into per-site batches for the bulk (LMS) add, revise and end paths. When
 * eBay has not finished a bulk job, the batch's tasks are rewritten as W-prefixed waiting tasks
 * linked to the job id, and a later pass resumes them through the stored operations. The
 * _FatalCommError flag is shared by all paths and is raised whenever the client asks for a retry
 * or either database reports an error. Methods without the _New suffix do the same operations one
 * item per call.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Threading.Tasks;
using NLog = log4net;
using Valrovex.PelritixLib;
using Valrovex.DB;
using Valrovex.CommLib.eBay;
using LMSHeaderConstants = Valrovex.CommLib.eBay.Auth2.Helpers.Constants;
using NL = Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib
{
    public class eBayComm : IDisposable
    {
        /// <summary>
        /// Gives access to the card database manager, the comm database manager, the eBay database
        /// and the error and operation reporters used throughout; Dispose clears it.
        /// </summary>
        private MCComm _mcComm;
        /// <summary>
        /// eBay client, read only through the KE property so that each use first checks
        /// authentication.
        /// </summary>
        private BelvonoEbay _KE;
        /// <summary>
        /// Title builder for the current eBay setup; EBTN creates it lazily, and every
        /// DoCommunications pass replaces it so that it follows the setup just reread.
        /// </summary>
        private EBTitleManager _ebtm;
        /// <summary>
        /// eBay-side store of listing data, queued tasks and LMS operations; the constructor takes
        /// it from mcComm.ebayDB, so this field and that property start as the same object.
        /// </summary>
        private eBayDB _eBayDB;
        /// <summary>
        /// Set by a failed login in ConnectToWebServer and by the task paths when a retry is
        /// requested or a database write failed; only a successful ConnectToWebServer clears it.
        /// While it is set after the order fetch, DoCommunications skips expiry and renewal.
        /// </summary>
        private bool _FatalCommError = false;
        /// <summary>
        /// Reset at the start of every ConnectToWebServer call and set again only when the client
        /// reports that it is authenticated.
        /// </summary>
        private bool _connected = false;



        #region Constructeur

        /// <summary>
        /// Only stores the references; nothing is opened or authenticated until a method reads KE.
        /// </summary>
        public eBayComm(MCComm mcComm, BelvonoEbay ke)
        {
            _mcComm = mcComm;
            _KE = ke;

            _eBayDB = _mcComm.ebayDB;
        }



        /// <summary>
        /// Implement Dispose pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Implement Dispose pattern.
        /// </summary>
        /// <param name="disposing">true if called from public Dispose()</param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose only drops the references. The BelvonoEbay client and the databases stay owned
            // by whoever passed them in, and nothing is closed here.
            if (disposing)
            {
                _KE = null;
                _eBayDB = null;
                _mcComm = null;
            }
        }

        #endregion
        #region public accessors

        public eBayDB ebDB
        {
            get
            {
                return _eBayDB;
            }
        }

        public MCComm mcComm
        {
            get
            {
                return _mcComm;
            }
        }

        public bool FatalCommError
        {
            get { return _FatalCommError; }
        }

        public bool Connected
        {
            get { return _connected; }
        }

        internal BelvonoEbay KE
        {
            get
            {
                // Every read of KE makes one authentication attempt when the client is not
                // authenticated and returns the client either way, so callers that need a live
                // session check ClientIsAuthenticate again, as ConnectToWebServer does.
                if (!_KE.ClientIsAuthenticate())
                {
                    _KE.TryToAuthenticate();
                }

                return _KE;
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Reads the eBay setup if needed and judges the connection only by the client's
        /// authentication state. On failure, the localized login error text and the client's last
        /// error go to the comm error manager and the fatal flag is set. The return value is the
        /// same value stored in Connected.
        /// </summary>
        public bool ConnectToWebServer()
        {
            KE.ReadEbaySetupIfNeeded();

            bool success = false;
            _connected = false;

            // Reading KE here can trigger a second authentication attempt, so success may come
            // from that attempt rather than the one made by the setup read.
            if (KE.ClientIsAuthenticate())
            {
                success = true;
                _connected = true;
                _FatalCommError = false;
            }
            else
            {
                _FatalCommError = true;
                // The client's lastError is read through KE, so the error text comes from the most
                // recent authentication or setup call.
                _mcComm.commErrMan.reportNewError(CommErrorType.EB_Login, LanguageManager.Instance.GetCommonText("EBErrCnx") + "\n" + KE.lastError);
            }

            return success;
        }

        /// <summary>
        /// Lazy title manager; each DoCommunications pass replaces it, so code that still holds an
        /// older instance keeps using the earlier setup.
        /// </summary>
        public EBTitleManager EBTN
        {
            get
            {
                if (_ebtm == null)
                    _ebtm = new EBTitleManager(KE.iniEbay);

                return _ebtm;
            }
        }

        /// <summary>
        /// Logger named after this class and shared by all instances.
        /// </summary>
        static private NLog.ILog log = NLog.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Runs one full communication pass. It returns at once while the card database reports
        /// that categories are not ready, so no orders or tasks are touched until then. Every exit
        /// except the first suspend check ends with SaveReport.
        /// </summary>
        public void DoCommunications()
        {
            if (mcComm.dbMan.CategoriesReady() == false)
                return;

            KE.ReadEbaySetupIfNeeded();
            // The setup is read and the seller refreshed before the title manager is rebuilt, so
            // titles built in this pass use the setup just read.
            KE.RefreshSellerIfNeeded();

            _ebtm = new EBTitleManager(KE.iniEbay);

            // ValrovexEnd.suspend is checked between steps so a shutdown request stops the pass
            // early. The numbered log tags show which check stopped it.
            if (ValrovexEnd.suspend)
            {
                log.Error($"ValrovexEnd.suspend::001");
                return;
            }

            // Stored UTC time of the last order fetch; it decides below whether orders are fetched
            // in this pass.
            DateTime lastGetOrder = _eBayDB.ReadLastGetOrdersUtc();
            log.Info("Last GetOrders from BD version: " + lastGetOrder.ToString());

            // Orders are fetched at most once every 9 minutes. With a last fetch at 10:00 UTC, a
            // pass at 10:05 skips the block because 09:56 is not later than 10:00, and a pass at
            // 10:10 runs it. Expiry and renewal are inside this block, so they are skipped along
            // with the fetch.
            if (DateTime.UtcNow.AddMinutes(-9.0) > lastGetOrder)
            {
                // The order fetch receives the last fetch time and this instance; a suspend
                // request or a fatal error raised by then stops the expiry and renewal steps that
                // follow.
                KE.GetOrders_New(lastGetOrder, this);

                if (ValrovexEnd.suspend == false && _FatalCommError == false)
                {
                    // Cards whose listings expired before now minus 10 minutes are put back on
                    // sale locally; see CheckNotSoldCards.
                    CheckNotSoldCards(DateTime.UtcNow.AddMinutes(-10.0));

                    if (ValrovexEnd.suspend == false)
                    {
                        // The same variable is reused for the last good-till-cancelled renewal
                        // time. Renewal runs when that time is more than 24 hours old, and the new
                        // time is saved only after RenewGoodTillCancelled returns.
                        lastGetOrder = _eBayDB.ReadLastGTCRenew();

                        if (DateTime.UtcNow.AddHours(-24.0) > lastGetOrder)
                        {
                            _eBayDB.RenewGoodTillCancelled();
                            _eBayDB.SaveLastGTCRenewUtc(DateTime.UtcNow);
                        }
                    }
                    else
                    {
                        log.Error($"ValrovexEnd.suspend::003");
                    }
                }
                else
                {
                    log.Error($"ValrovexEnd.suspend::005");
                }
            }
            // Task processing still runs when the 9-minute rule skipped the order block or the
            // block ended with a fatal error; only a suspend request stops it.
            if (ValrovexEnd.suspend)
            {
                log.Error($"ValrovexEnd.suspend::004");
            }
            else
            {
                eBayTask[] ebts = _eBayDB.GetEbayTasks();

                var dtTimeStamp = DateTime.UtcNow;
                var cardspendingRemove = TimeSpan.FromMinutes(15);

                try
                {
                    // dicCardSiteCode collects LMS tasks by eBay site code so that each site goes
                    // out as its own bulk batch. dicListingGroupByGuidListingGroup caches
                    // listing-group rows by the group id text, so each group is read from the
                    // database only once.
                    var dicCardSiteCode = new Dictionary<int, List<eBayTask>>();
                    var dicListingGroupByGuidListingGroup = new Dictionary<string, ListingGroup>();
                    List<eBayTask> eBayTasksDefault = new List<eBayTask>();

                    // The queue is filtered first, so within one pass adds run before modifies and
                    // modifies before removes.
                    eBayTask[] ebtasksToProcess = GetEbtsToProcess(ebts);
                    List<ebayCardGroup> cardAndStatus = new List<ebayCardGroup>();

                    // LMS tasks have their card and eBay data loaded and their listing group
                    // cached. Other tasks enter cardAndStatus with only the task, so the EBC
                    // filter below leaves them out of the group check.
                    foreach (var item in ebtasksToProcess)
                    {
                        if (IsLMSTask(item.eBayTaskDef))
                        {
                            // GetCardForTask closes the task and returns null when the card no
                            // longer exists.
                            var card = GetCardForTask(item);
                            var ebayCard = _eBayDB.GetEbayData(card);
                            cardAndStatus.Add(new ebayCardGroup { Card = card, EBC = ebayCard, EBT = item });
                            // A group whose row cannot be read is not cached, which makes the
                            // group check below hold back its tasks for this pass.
                            if ((ebayCard.ListingGroupId != null) && (!dicListingGroupByGuidListingGroup.ContainsKey(ebayCard.ListingGroupId.ToString())))
                            {
                                ListingGroup eBayListingGroupData = _eBayDB.GetEbayListingGroupDataByID(ebayCard.ListingGroupId.Value);

                                if (eBayListingGroupData != null)
                                    dicListingGroupByGuidListingGroup.Add(ebayCard.ListingGroupId.ToString(), eBayListingGroupData);
                            }

                            continue;
                        }

                        // Non-LMS tasks need no card lookup here; they are sent to the default
                        // batch further down.
                        cardAndStatus.Add(new ebayCardGroup { EBT = item });
                    }

                    List<eBayTask> eBayTasksWithReviewAnnotations = new List<eBayTask>();
                    // Cards without a listing group share the key "Default", and that key is never
                    // held back.
                    foreach (var groupingCardAndStatus in cardAndStatus.Where(p => p.EBC != null).GroupBy(eg => eg.EBC.ListingGroupId == null ? "Default" : eg.EBC.ListingGroupId.Value.ToString()))
                    {
                        if (groupingCardAndStatus.Key != "Default")
                        {
                            ListingGroup eBayListingGroupDataResult;

                            // Without a cached row, the whole group is skipped in this pass and
                            // its tasks are not marked done.
                            if (!dicListingGroupByGuidListingGroup.TryGetValue(groupingCardAndStatus.Key, out eBayListingGroupDataResult))
                                continue;

                            // A listing group is held back while the number of its queued cards
                            // differs from its Cnt and it was created less than 10 minutes ago.
                            // For example, with Cnt 5 and 3 tasks queued, the group is skipped 4
                            // minutes after CreatedOn and sent 11 minutes after it, even if still
                            // incomplete. When the counts match, it is sent at once.
                            if (groupingCardAndStatus.Count() != eBayListingGroupDataResult.Cnt)
                            {
                                if (eBayListingGroupDataResult.CreatedOn.AddMinutes(10) >= DateTime.Now)
                                {
                                    continue;
                                }
                            }
                        }

                        // Every group that passes contributes all of its tasks, in their original
                        // order within the group.
                        eBayTasksWithReviewAnnotations.AddRange(groupingCardAndStatus.ToList().Select(ebayCardGroup => ebayCardGroup.EBT));
                    }

                    // Tasks that passed the group check are split by the eBay site code of their
                    // listing data. Tasks of held-back groups are not in this list and are left
                    // out of the pass entirely.
                    foreach (eBayTask item in eBayTasksWithReviewAnnotations)
                    {
                        if (IsLMSTask(item.eBayTaskDef))
                        {
                            var card = GetCardForTask(item);
                            var ebayCard = _eBayDB.GetEbayData(card);

                            if (dicCardSiteCode.ContainsKey(ebayCard.eBSiteCode))
                            {
                                dicCardSiteCode[ebayCard.eBSiteCode].Add(item);
                            }
                            else
                            {
                                dicCardSiteCode.Add(ebayCard.eBSiteCode, new List<eBayTask> { item });
                            }
                        }
                        else
                        {
                            eBayTasksDefault.Add(item);
                        }
                    }

                    // SHIPPED, RESETERR and other non-LMS codes join the default list without any
                    // group or site check.
                    foreach (var eg in cardAndStatus)
                    {
                        if (IsLMSTask(eg.EBT.eBayTaskDef))
                            continue;

                        eBayTasksDefault.Add(eg.EBT);
                    }

                    // The default list runs with site code 0, and each site list then runs with
                    // its own code, one call per site.
                    if (eBayTasksDefault.Any())
                        ProcessEbayTask_New(eBayTasksDefault.ToArray(), 0);

                    foreach (var item in dicCardSiteCode)
                    {
                        ProcessEbayTask_New(item.Value.ToArray(), item.Key);
                    }
                }
                catch (Exception e)
                {
                    // Any exception ends the task stage with only its message logged. Tasks
                    // already marked done stay done, and the rest are not marked done.
                    log.Error($"Error in DoCommunications:: " + e.Message);
                }
            }

            if (_FatalCommError)
            {
                log.Error("Tasks suspended because of an error.");
            }

            // The report is saved even after a fatal error or a suspend detected at the later
            // checks.
            _mcComm.SaveReport();
        }

        /// <summary>
        /// Holds back later stages of the queue. When any ADD or WADD is present, all MODIFY and
        /// REMOVE tasks and their W forms are dropped from this pass. Otherwise, when any MODIFY or
        /// WMODIFY is present, REMOVE and WREMOVE are dropped. In all other cases every task
        /// passes. For example, {ADD, REMOVE, SHIPPED} gives {ADD, SHIPPED}, and {MODIFY, REMOVE}
        /// gives {MODIFY}. Nothing here marks the dropped tasks done.
        /// </summary>
        private eBayTask[] GetEbtsToProcess(eBayTask[] ebts)
        {
            if (ebts.Any(p => p.eBayTaskDef == "ADD" || p.eBayTaskDef == "WADD"))
            {
                return ebts.Where(p => p.eBayTaskDef != "MODIFY" && p.eBayTaskDef != "REMOVE" && p.eBayTaskDef != "WMODIFY" && p.eBayTaskDef != "WREMOVE").ToArray();
            }

            if (ebts.Any(p => p.eBayTaskDef == "MODIFY" || p.eBayTaskDef == "WMODIFY"))
            {
                return ebts.Where(p => p.eBayTaskDef != "REMOVE" && p.eBayTaskDef != "WREMOVE").ToArray();
            }

            return ebts;
        }

        /// <summary>
        /// Tasks in this set go through the listing-group and site-code batching; every other code
        /// goes to the default batch.
        /// </summary>
        private bool IsLMSTask(string task) => task == "ADD" || task == "MODIFY" || task == "REMOVE" || task == "WADD" || task == "WMODIFY" || task == "WREMOVE";
        /// <summary>
        /// Handles one task with single-item calls. An ADD is skipped without being closed while
        /// the client forbids adding, so it stays queued. The ADD, MODIFY and REMOVE handlers
        /// decide for themselves whether to close the task, while RESETERR, SHIPPED and unknown
        /// codes are always closed.
        /// </summary>
        private void ProcessEbayTask(eBayTask ebt)
        {
            switch (ebt.eBayTaskDef)
            {
                case "ADD":
                    if (KE.CanAddItem)
                        AddOrRelistEbay(ebt);

                    break;
                case "MODIFY":
                    ModifyEbayItem(ebt);
                    break;
                case "REMOVE":
                    EndEBayFixed(ebt);
                    break;
                case "RESETERR":
                    KE.ResetAddItemError();
                    _eBayDB.TaskIsDone(ebt);
                    break;
                case "SHIPPED":
                    MarkAsShipped(ebt);
                    _eBayDB.TaskIsDone(ebt);
                    break;
                default:
                    // An unknown code is reported once and closed, so it is not retried on later
                    // passes.
                    _mcComm.commErrMan.reportNewError(CommErrorType.EB_UnkTask, "Unsupported eBay Task " + ebt.eBayTaskDef);
                    _eBayDB.TaskIsDone(ebt);
                    break;
            }

            //If we were not able to write into MC db or eBay db, mark FatalCommError to make the loop try again next time.
            if (KE.ResMan.RetryTask || _eBayDB.DBError || _mcComm.commDBMan.DBError)
            {
                _FatalCommError = true;
            }
        }

        /// <summary>
        /// Splits one batch by task code. Codes starting with "W" belong to tasks already sent as a
        /// bulk job that eBay had not finished; they are resumed per stored job id. The remaining
        /// codes are sent fresh, after all waiting groups.
        /// </summary>
        private void ProcessEbayTask_New(eBayTask[] ebts, int siteCode)
        {
            var listOfTasks = ebts.GroupBy(p => p.eBayTaskDef).ToList();
            var listOfTasksLMS = listOfTasks.Where(p => p.Key.StartsWith("W")).ToList();
            var listOfTasksTraditional = listOfTasks.Where(p => p.Key.StartsWith("W") == false).ToList();

            if (listOfTasksLMS != null && listOfTasksLMS.Any())
            {
                // Loaded once per call; each row ties a job id (TaskId) to a card guid.
                List<LMSEbayOperation> listOfLMSEbayTask = ebDB.GetLMSEbayOperationsTask();

                foreach (var listOfTask in listOfTasksLMS)
                {
                    // For each job id, the waiting tasks of this code whose card appears in that
                    // job are rebuilt as new eBayTask objects and resumed under that job id. For
                    // example, if job 7 holds card A and job 9 holds card B, WADD tasks for A and
                    // B are resumed as A under job 7 and B under job 9.
                    foreach (var listOfLCCEbayTask in listOfLMSEbayTask.GroupBy(p => p.TaskId))
                    {
                        // This join pairs each waiting task with the stored LMS operations of
                        // the current job id for the same card.
                        var listOfTasksLMSByTaskId = listOfTask.Join(listOfLCCEbayTask, taskItem => taskItem.resId, lmsItem => lmsItem.CardGuid, (taskItem, lmsItem) => new eBayTask(taskItem.resId, taskItem.eBayTaskDef, taskItem.Details, taskItem.Ticks));

                        // All tasks in listOfTask share one code, so GroupBy gives at most one
                        // group here. With no joined task, DefaultIfEmpty makes FirstOrDefault
                        // return null.
                        var eBayTasksByTaskIdLMS = listOfTasksLMSByTaskId.GroupBy(p => p.eBayTaskDef).DefaultIfEmpty().FirstOrDefault();

                        if (eBayTasksByTaskIdLMS != null)
                        {
                            // The job id is passed down, so the bulk call follows up on that job
                            // instead of sending the items again.
                            ProcessEbayTaskByEBayTasksDef(eBayTasksByTaskIdLMS, listOfLCCEbayTask.Key, siteCode);
                        }
                        // Tasks are removed only when no job id holds an operation for them.
                        else if (!listOfTask.Any(t => listOfLMSEbayTask.Any(o => o.CardGuid == t.resId)))
                        {
                            // When no stored operation names any card of this group, each card's
                            // listing data is set to REMOVED and saved, and both its queue task
                            // and its LMS link are closed. The check runs once per job id, so with
                            // no stored operations at all the loop body never runs and the waiting
                            // tasks stay queued.
                            foreach (var items in listOfTask.ToArray())
                            {
                                var card = GetCardForTask(items);
                                var ebayCard = _eBayDB.GetEbayData(card);

                                ebayCard.status = "REMOVED";
                                _eBayDB.SaveEbayData(ebayCard.Yield(), false, EBTN, null);
                                _eBayDB.TaskIsDone(items);
                                _eBayDB.LMSTaskIsDone(items.resId);
                            }
                        }
                    }
                }
            }

            // Each non-waiting group is passed an empty job id in place of a stored one.
            foreach (var listOfTask in listOfTasksTraditional)
            {
                ProcessEbayTaskByEBayTasksDef(listOfTask, string.Empty, siteCode);
            }

        }

        /// <summary>
        /// Dispatches one group of tasks sharing a code. ADD, MODIFY and REMOVE, plain or waiting,
        /// go to the bulk paths as one array, followed by a check where a retry request or a
        /// database error on either side raises the fatal flag and ends the call. Any other code is
        /// handled task by task, with the same check after each task.
        /// </summary>
        private void ProcessEbayTaskByEBayTasksDef(IGrouping<string, eBayTask> task, string taskId, int siteCode)
        {
            if (task.Key == "ADD" || task.Key == "WADD")
            {
                // Adds are skipped without being closed while the client refuses adding, but the
                // flag check below still runs.
                if (KE.CanAddItem)
                    AddOrRelistEbay_New(task.ToArray(), taskId, siteCode);

                if (KE.ResMan.RetryTask || _eBayDB.DBError || _mcComm.commDBMan.DBError)
                {
                    _FatalCommError = true;
                    return;
                }
            }
            else if (task.Key == "MODIFY" || task.Key == "WMODIFY")
            {
                // Modify runs without the add permission check.
                ModifyEbayItem_New(task.ToArray(), taskId, siteCode);

                if (KE.ResMan.RetryTask || _eBayDB.DBError || _mcComm.commDBMan.DBError)
                {
                    _FatalCommError = true;
                    return;
                }
            }
            else if (task.Key == "REMOVE" || task.Key == "WREMOVE")
            {
                EndEBay_New(task.ToArray(), taskId, siteCode);

                if (KE.ResMan.RetryTask || _eBayDB.DBError || _mcComm.commDBMan.DBError)
                {
                    _FatalCommError = true;
                    return;
                }
            }
            else
            {
                // RESETERR clears the client's add error, SHIPPED marks the order shipped, and an
                // unknown code is reported. All three close their task whatever the outcome, so a
                // failure is not retried.
                foreach (var eBayTaskDefItems in task.ToList())
                {
                    switch (task.Key)
                    {
                        case "RESETERR":
                            KE.ResetAddItemError();
                            _eBayDB.TaskIsDone(eBayTaskDefItems);
                            break;
                        case "SHIPPED":
                            MarkAsShipped(eBayTaskDefItems);
                            _eBayDB.TaskIsDone(eBayTaskDefItems);
                            break;
                        default:
                            _mcComm.commErrMan.reportNewError(CommErrorType.EB_UnkTask, "Unsupported eBay Task " + eBayTaskDefItems.eBayTaskDef);
                            _eBayDB.TaskIsDone(eBayTaskDefItems);
                            break;
                    }

                    if (KE.ResMan.RetryTask || _eBayDB.DBError || _mcComm.commDBMan.DBError)
                    {
                        _FatalCommError = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sorts tasks into four bulk requests: new fixed-price, new auction, fixed-price relist
        /// and auction relist. Each request list is paired with the eBayCard objects it was built
        /// from. Each list is then sent in batches, and every card's result is written back to the
        /// eBay and card databases. Tasks whose listing turns out to be active already are revised
        /// at the end through ModifyEbayItem_New.
        /// </summary>
        private void AddOrRelistEbay_New(eBayTask[] ebts, string taskId, int siteCode)
        {
            var AFPItems = new List<NL.AddFixedPriceItemRequestType>();
            var AIItems = new List<NL.AddItemRequestType>();
            var AFPbuilder = new List<eBayCard>();
            var AIbuilder = new List<eBayCard>();

            var ReviseFPItems = new List<NL.RelistFixedPriceItemRequestType>();
            var ReviseFPPbuilder = new List<eBayCard>();

            var ReviseIItems = new List<NL.RelistItemRequestType>();
            var ReviseIbuilder = new List<eBayCard>();

            var eBayTasksWithReviewAnnotations = new List<eBayTask>();

            foreach (var item in ebts)
            {
                var card = GetCardForTask(item);

                if (card == null)
                    continue;

                // Cards whose sale status is no longer EBF or EBA have their task closed without
                // contacting eBay.
                if (card.SaleStatus != "EBF" && card.SaleStatus != "EBA")
                {
                    log.Warn("Card " + item.resId.ToString() + " no longer wanted on eBay");
                    _eBayDB.TaskIsDone(item);
                    continue;
                }

                var ebayCard = _eBayDB.GetEbayData(card);

                // When the category table has no code for the card's category and site, the ERROR
                // status and the message are set on the in-memory object only, nothing is saved,
                // and the task stays queued.
                if (string.IsNullOrEmpty(KE.km.Categs.eBayCategoryCode(card.category, ebayCard.eBSiteCode, (card.CardsInPhoto <= 1))))
                {
                    ebayCard.status = "ERROR";
                    ebayCard.details = "Category Code not defined for " + card.category + " ";
                    continue;
                }

                // Chooses between a new listing and a relist of the earlier one. A new listing is
                // forced when the card never had a start time, its last start is over 90 days ago
                // (100 days gives TotalDays 100 > 90), one of the site-code checks matches, its
                // status is ERROR, its listing type no longer fits its sale status, or the
                // ForcingEbayList setup value is above 0. A card never started keeps its stored
                // UUID; every other reason generates a new one.
                bool forceNewListing = false;

                ebayCard.details = "";
                if (ebayCard._eB_Start == DateTime.MinValue)
                {
                    forceNewListing = true;
                }
                else
                {
                    DateTime dtNow = DateTime.UtcNow;
                    TimeSpan ts = dtNow.Subtract(ebayCard._eB_Start);
                    if (ts.TotalDays > 90 || ((ebayCard._eB_SiteCode % eBayCard.SITECHANGED) == 1 && ebayCard._eB_End < new DateTime(2016, 7, 1)))
                    {
                        forceNewListing = true;
                        ebayCard._eB_uuid = Guid.NewGuid();
                    }
                    else
                    {
                        if ((ebayCard._eB_SiteCode >= eBayCard.SITECHANGED) || ebayCard.status == "ERROR")
                        {
                            forceNewListing = true;
                            ebayCard._eB_uuid = Guid.NewGuid();
                        }
                        else
                        {
                            // The listing type fits when EBF is paired with a non-auction flag and
                            // EBA with the AUCTION flag; for example, an EBF card last listed as
                            // an auction is listed anew.
                            if ((card.SaleStatus == "EBF" && ebayCard.Flag.HasFlag(ListingFlag.AUCTION)) || (card.SaleStatus == "EBA" && !ebayCard.Flag.HasFlag(ListingFlag.AUCTION)))
                            {
                                forceNewListing = true;
                                ebayCard._eB_uuid = Guid.NewGuid();
                            }
                            else
                            {
                                if (KE.iniEbay.ReadInt(ResNames.I_SETUP, "ForcingEbayList", 0) > 0)
                                {
                                    forceNewListing = true;
                                    ebayCard._eB_uuid = Guid.NewGuid();
                                }
                            }
                        }
                    }
                }

                // Only the fixed-price add writes the UUID onto the request here. The other three
                // requests carry whatever UUID CreateItem_New put on the item, and the batch loops
                // below find their cards by that value.
                var item2 = KE.CreateItem_New(ebayCard, card.SaleStatus == "EBF");

                if (forceNewListing)
                {
                    if (ebayCard.card.SaleStatus == "EBF")
                    {
                        item2.UUID = ebayCard._eB_uuid.ToString("N");
                        AFPItems.Add(new NL.AddFixedPriceItemRequestType { Item = item2, MessageID = card.guid.ToString() });
                        AFPbuilder.Add(ebayCard);
                    }
                    else
                    {
                        AIItems.Add(new NL.AddItemRequestType { Item = item2, MessageID = card.guid.ToString() });
                        AIbuilder.Add(ebayCard);
                    }
                }
                else
                {
                    if (ebayCard.card.SaleStatus == "EBF")
                    {
                        ReviseFPItems.Add(new NL.RelistFixedPriceItemRequestType { Item = item2, MessageID = card.guid.ToString() });
                        ReviseFPPbuilder.Add(ebayCard);
                    }
                    else
                    {
                        ReviseIItems.Add(new NL.RelistItemRequestType { Item = item2, MessageID = card.guid.ToString() });
                        ReviseIbuilder.Add(ebayCard);
                    }
                }
            }

            // Batch size comes from the setup key xmlItemsMax, 10000 by default. With 25000 new
            // fixed-price items and the default, batches start at offsets 0, 10000 and 20000 and
            // hold 10000, 10000 and 5000 items.
            int maximusOfItems = KE.iniEbay.ReadInt(ResNames.I_SETUP, "xmlItemsMax", 10000);

            if (AFPItems.Any())
            {
                int tt = AFPItems.Count();
                for (int i = 0; i < tt; i = i + maximusOfItems)
                {
                    // A batch's cards are found by comparing their UUID in "N" form (32 hex
                    // digits, no hyphens) with the request UUIDs, so both must be written in that
                    // form.
                    var AFPItemOnBatch = AFPItems.Skip(i).Take(maximusOfItems).ToList();
                    var cardGuidToSend = AFPItemOnBatch.Select(p => p.Item.UUID).ToList();
                    var AFPbuilderOnBatch = AFPbuilder.Where(p => cardGuidToSend.Contains(p._eB_uuid.ToString("N"))).ToList();

                    var bulk = new NL.BulkDataExchangeRequestsType();
                    bulk.Items = AFPItemOnBatch.ToArray();
                    // The result holds either one validation per card or, when eBay has queued the
                    // job, a single waiting entry.
                    List<NL.BulkDataExchangeItemValidation> response = SmartAddFixed_New(AFPbuilderOnBatch.ToArray(), bulk, taskId, siteCode);

                    foreach (var item in AFPbuilderOnBatch)
                    {
                        var task = ebts.Where(p => p.resId.ToString() == item.CardGuid).FirstOrDefault();
                        var card = GetCardForTask(task);
                        var ebcItem = _eBayDB.GetEbayData(card);

                        // A single waiting entry with no error means eBay is still processing the
                        // whole batch. Each card gets a waiting note, and in one eBay-database
                        // transaction its task is rewritten as WADD and linked to the returned job
                        // id. The next pass resumes it through ProcessEbayTask_New instead of
                        // sending it again.
                        if (response.Count() == 1 && (int)response.First().Error == 0 && response.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
                        {
                            ebcItem.details += "Waiting LMS Ebay";
                            _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);

                            var response2 = response.First();

                            using (var t = _mcComm.ebayDB.GetTransaction())
                            {
                                task.eBayTaskDef = "WADD";
                                _eBayDB.UpsertLMSEbayOperationsTask(response2.TaskId, task.resId, t);
                                _eBayDB.UpsertEbayTask(task, t);
                                _eBayDB.EndTransaction(t);
                            }
                            continue;
                        }

                        // Each card looks up its own result by card guid; a missing result counts
                        // as a failure with an empty message.
                        var result = response.FirstOrDefault(p => p.CardGuid == item.CardGuid);

                        var processItem = result == null ? false : result.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success;

                        // ebcItem is a fresh read of the stored data, while item is the object the
                        // bulk call worked on. The status always comes from item, and the listing
                        // id, UUID, dates and fees are copied only on success.
                        log.Info($"status card ({ebcItem.dbId}) updater from: {ebcItem.status} to:{item.status}");

                        ebcItem.details += processItem ? $"Success" : $"Fail: {(result == null || string.IsNullOrEmpty(result.ErrorMessage) ? string.Empty : result.ErrorMessage)}";
                        ebcItem.status = item.status;

                        if (processItem)
                        {
                            ebcItem.Flag = (card.SaleStatus == "EBF") ? ListingFlag.FIXED : ListingFlag.AUCTION;
                            ebcItem._eB_Id = item._eB_Id;
                            ebcItem._eB_uuid = result.UUID;
                            ebcItem._eB_Start = item._eB_Start;
                            ebcItem._eB_End = item._eB_End;
                            ebcItem._eB_Fees = item._eB_Fees;
                        }

                        _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);
                        EbayOperationReport("ADD", ebcItem);

                        // While a retry is requested, the task and its link stay in place for the
                        // next pass. Otherwise, a listing that did not end up active (and is not
                        // SPECIAL) puts the card back on sale locally, as BUY when its buy-now
                        // price is above 0 and as RDY otherwise. The task and its LMS link are
                        // then closed and an EK entry is saved in the comm database.
                        if (!KE.ResMan.RetryTask)
                        {
                            _eBayDB.TaskIsDone(task);

                            if (!(eBayStatus.IsEbayActive(ebcItem.status)) && ebcItem.status != "SPECIAL")
                            {
                                using (var t = _mcComm.dbMan.GetTransaction())
                                {
                                    _mcComm.dbMan.kdbCards.UpdateCardStatus(ebcItem.card.guid, ebcItem.card.PriceBuyNow > 0 ? "BUY" : "RDY",
                                    ebcItem.card.storeBox, ebcItem.card.SaleStatus, t);
                                    _mcComm.dbMan.EndTransaction(t);
                                }
                            }

                            _eBayDB.TaskIsDone(task);
                            _eBayDB.LMSTaskIsDone(task.resId);
                            _mcComm.commDBMan.SaveOutComm(ebcItem.card.guid, "EK", (SqlCeTransaction)null);
                        }

                        // An ItemIsActive error means the listing already runs on eBay. The card
                        // status is set back to EBF, and the task is kept for the revise pass at
                        // the end, even when it was closed above.
                        if (result != null && result.Error == eBaySpecialError.ItemIsActive)
                        {
                            using (var t = _mcComm.dbMan.GetTransaction())
                            {
                                _mcComm.dbMan.kdbCards.UpdateCardStatus(ebcItem.card.guid, "EBF", ebcItem.card.storeBox, ebcItem.card.SaleStatus, t);
                                _mcComm.dbMan.EndTransaction(t);
                            }
                            eBayTasksWithReviewAnnotations.Add(task);
                        }
                    }
                }
            }
            // Auction adds follow the fixed-price steps with AddItem requests; an active-listing
            // error sets the card back to EBA.
            if (AIItems.Any())
            {
                int tt = AIItems.Count();
                for (int i = 0; i < tt; i = i + maximusOfItems)
                {
                    var AIItemOnBatch = AIItems.Skip(i).Take(maximusOfItems).ToList();
                    var cardGuidToSend = AIItemOnBatch.Select(p => p.Item.UUID).ToList();
                    var AIbuilderOnBatch = AIbuilder.Where(p => cardGuidToSend.Contains(p._eB_uuid.ToString("N"))).ToList();

                    var bulk = new NL.BulkDataExchangeRequestsType();
                    bulk.Items = AIItemOnBatch.ToArray();
                    List<NL.BulkDataExchangeItemValidation> response = SmartAddAuction_New(AIbuilderOnBatch.ToArray(), bulk, taskId, siteCode);

                    foreach (var item in AIbuilderOnBatch)
                    {
                        var task = ebts.Where(p => p.resId.ToString() == item.CardGuid).FirstOrDefault();
                        var card = GetCardForTask(task);
                        var ebcItem = _eBayDB.GetEbayData(card);

                        if (response.Count() == 1 && (int)response.First().Error == 0 && response.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
                        {
                            ebcItem.details += "Waiting LMS Ebay";
                            _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);

                            var response2 = response.First();

                            using (var t = _mcComm.ebayDB.GetTransaction())
                            {
                                task.eBayTaskDef = "WADD";
                                _eBayDB.UpsertLMSEbayOperationsTask(response2.TaskId, task.resId, t);
                                _eBayDB.UpsertEbayTask(task, t);

                                _eBayDB.EndTransaction(t);
                            }
                            continue;
                        }

                        var result = response.FirstOrDefault(p => p.CardGuid == item.CardGuid);

                        var processItem = result == null ? false : result.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success;

                        log.Info($"status card ({ebcItem.dbId}) updater from: {ebcItem.status} to:{item.status}");

                        ebcItem.details += processItem ? $"Success" : $"Fail: {(result == null || string.IsNullOrEmpty(result.ErrorMessage) ? string.Empty : result.ErrorMessage)}";
                        ebcItem.status = item.status;

                        if (processItem)
                        {
                            ebcItem.Flag = (card.SaleStatus == "EBF") ? ListingFlag.FIXED : ListingFlag.AUCTION;
                            ebcItem._eB_Id = item._eB_Id;
                            ebcItem._eB_uuid = result.UUID;
                            ebcItem._eB_Start = item._eB_Start;
                            ebcItem._eB_End = item._eB_End;
                            ebcItem._eB_Fees = item._eB_Fees;
                        }

                        _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);
                        EbayOperationReport("ADD", ebcItem);

                        if (!KE.ResMan.RetryTask)
                        {
                            _eBayDB.TaskIsDone(task);

                            if (!(eBayStatus.IsEbayActive(ebcItem.status)) && ebcItem.status != "SPECIAL")
                            {
                                using (var t = _mcComm.dbMan.GetTransaction())
                                {
                                    _mcComm.dbMan.kdbCards.UpdateCardStatus(ebcItem.card.guid, ebcItem.card.PriceBuyNow > 0 ? "BUY" : "RDY",
                                    ebcItem.card.storeBox, ebcItem.card.SaleStatus, t);
                                    _mcComm.dbMan.EndTransaction(t);
                                }
                            }

                            _eBayDB.TaskIsDone(task);
                            _eBayDB.LMSTaskIsDone(task.resId);
                            _mcComm.commDBMan.SaveOutComm(ebcItem.card.guid, "EK", (SqlCeTransaction)null);
                        }

                        if (result != null && result.Error == eBaySpecialError.ItemIsActive)
                        {
                            using (var t = _mcComm.dbMan.GetTransaction())
                            {
                                _mcComm.dbMan.kdbCards.UpdateCardStatus(ebcItem.card.guid, "EBA", ebcItem.card.storeBox, ebcItem.card.SaleStatus, t);
                                _mcComm.dbMan.EndTransaction(t);
                            }
                            eBayTasksWithReviewAnnotations.Add(task);
                        }
                    }
                }
            }
            // Fixed-price relists; a waiting batch is also stored as WADD. SmartRelistFixed_New
            // gives each card a new UUID after the batch cards were picked, so results are matched
            // by card guid rather than by UUID.
            if (ReviseFPItems.Any())
            {
                int tt = ReviseFPItems.Count();
                for (int i = 0; i < tt; i = i + maximusOfItems)
                {
                    var ReviseFPItemsBath = ReviseFPItems.Skip(i).Take(maximusOfItems).ToList();
                    var cardGuidToSend = ReviseFPItemsBath.Select(p => p.Item.UUID).ToList();
                    var ReviseFPPbuilderOnBatch = ReviseFPPbuilder.Where(p => cardGuidToSend.Contains(p._eB_uuid.ToString("N"))).ToList();

                    var bulk = new NL.BulkDataExchangeRequestsType();
                    bulk.Items = ReviseFPItemsBath.ToArray();
                    List<NL.BulkDataExchangeItemValidation> response = SmartRelistFixed_New(ReviseFPPbuilderOnBatch.ToArray(), bulk, taskId, siteCode);

                    foreach (var item in ReviseFPPbuilderOnBatch)
                    {
                        var task = ebts.Where(p => p.resId.ToString() == item.CardGuid).FirstOrDefault();
                        var card = GetCardForTask(task);
                        var ebcItem = _eBayDB.GetEbayData(card);

                        if (response.Count() == 1 && (int)response.First().Error == 0 && response.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
                        {
                            ebcItem.details += "Waiting LMS Ebay";
                            _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);

                            var response2 = response.First();

                            using (var t = _mcComm.ebayDB.GetTransaction())
                            {
                                task.eBayTaskDef = "WADD";
                                _eBayDB.UpsertLMSEbayOperationsTask(response2.TaskId, task.resId, t);
                                _eBayDB.UpsertEbayTask(task, t);

                                _eBayDB.EndTransaction(t);
                            }
                            continue;
                        }

                        var result = response.FirstOrDefault(p => p.CardGuid == item.CardGuid);

                        var processItem = result == null ? false : result.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success;

                        log.Info($"status card ({ebcItem.dbId}) updater from: {ebcItem.status} to:{item.status}");

                        ebcItem.details += processItem ? $"Success" : $"Fail: {(result == null || string.IsNullOrEmpty(result.ErrorMessage) ? string.Empty : result.ErrorMessage)}";
                        ebcItem.status = item.status;

                        if (processItem)
                        {
                            ebcItem.Flag = (card.SaleStatus == "EBF") ? ListingFlag.FIXED : ListingFlag.AUCTION;
                            ebcItem._eB_Id = item._eB_Id;
                            ebcItem._eB_uuid = result.UUID;
                            ebcItem._eB_Start = item._eB_Start;
                            ebcItem._eB_End = item._eB_End;
                            ebcItem._eB_Fees = item._eB_Fees;
                        }

                        _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);
                        EbayOperationReport("ADD", ebcItem);

                        if (!KE.ResMan.RetryTask)
                        {
                            _eBayDB.TaskIsDone(task);

                            if (!(eBayStatus.IsEbayActive(ebcItem.status)) && ebcItem.status != "SPECIAL")
                            {
                                using (var t = _mcComm.dbMan.GetTransaction())
                                {
                                    _mcComm.dbMan.kdbCards.UpdateCardStatus(ebcItem.card.guid, ebcItem.card.PriceBuyNow > 0 ? "BUY" : "RDY",
                                    ebcItem.card.storeBox, ebcItem.card.SaleStatus, t);
                                    _mcComm.dbMan.EndTransaction(t);
                                }
                            }

                            _eBayDB.TaskIsDone(task);
                            _eBayDB.LMSTaskIsDone(task.resId);
                            _mcComm.commDBMan.SaveOutComm(ebcItem.card.guid, "EK", (SqlCeTransaction)null);
                        }

                        if (result != null && result.Error == eBaySpecialError.ItemIsActive)
                        {
                            using (var t = _mcComm.dbMan.GetTransaction())
                            {
                                _mcComm.dbMan.kdbCards.UpdateCardStatus(ebcItem.card.guid, "EBF", ebcItem.card.storeBox, ebcItem.card.SaleStatus, t);
                                _mcComm.dbMan.EndTransaction(t);
                            }
                            eBayTasksWithReviewAnnotations.Add(task);
                        }

                    }
                }
            }

            // Auction relists follow the same steps, except that the listing id is copied only
            // when the result card has one, so an empty id does not overwrite the stored one.
            if (ReviseIItems.Any())
            {
                int tt = ReviseIItems.Count();
                for (int i = 0; i < tt; i = i + maximusOfItems)
                {
                    var ReviseFPItemsOnBatch = ReviseIItems.Skip(i).Take(maximusOfItems).ToList();
                    var cardGuidToSend = ReviseFPItemsOnBatch.Select(p => p.Item.UUID).ToList();
                    var ReviseIbuilderOnBatch = ReviseIbuilder.Where(p => cardGuidToSend.Contains(p._eB_uuid.ToString("N"))).ToList();

                    var bulk = new NL.BulkDataExchangeRequestsType();
                    bulk.Items = ReviseFPItemsOnBatch.ToArray();
                    var response = SmartRelistAuction_New(ReviseIbuilderOnBatch.ToArray(), bulk, taskId, siteCode);

                    foreach (var item in ReviseIbuilderOnBatch)
                    {
                        var task = ebts.Where(p => p.resId.ToString() == item.CardGuid).FirstOrDefault();
                        var card = GetCardForTask(task);
                        var ebcItem = _eBayDB.GetEbayData(card);

                        if (response.Count() == 1 && (int)response.First().Error == 0 && response.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
                        {
                            ebcItem.details += "Waiting LMS Ebay";
                            _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);

                            var response2 = response.First();

                            using (var t = _mcComm.ebayDB.GetTransaction())
                            {
                                task.eBayTaskDef = "WADD";
                                _eBayDB.UpsertLMSEbayOperationsTask(response2.TaskId, task.resId, t);
                                _eBayDB.UpsertEbayTask(task, t);
                                _eBayDB.EndTransaction(t);
                            }
                            continue;
                        }

                        var result = response.FirstOrDefault(p => p.CardGuid == item.CardGuid);

                        var processItem = result == null ? false : result.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success;

                        log.Info($"status card ({ebcItem.dbId}) updater from: {ebcItem.status} to:{item.status}");

                        ebcItem.details += processItem ? $"Success" : $"Fail: {(result == null || string.IsNullOrEmpty(result.ErrorMessage) ? string.Empty : result.ErrorMessage)}";
                        ebcItem.status = item.status;

                        if (processItem)
                        {
                            if (!string.IsNullOrEmpty(item._eB_Id))
                                ebcItem._eB_Id = item._eB_Id;
                            ebcItem.Flag = (card.SaleStatus == "EBF") ? ListingFlag.FIXED : ListingFlag.AUCTION;
                            ebcItem._eB_uuid = result.UUID;
                            ebcItem._eB_Start = item._eB_Start;
                            ebcItem._eB_End = item._eB_End;
                            ebcItem._eB_Fees = item._eB_Fees;
                        }

                        _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);
                        EbayOperationReport("ADD", ebcItem);

                        if (!KE.ResMan.RetryTask)
                        {
                            _eBayDB.TaskIsDone(task);

                            if (!(eBayStatus.IsEbayActive(ebcItem.status)) && ebcItem.status != "SPECIAL")
                            {
                                using (var t = _mcComm.dbMan.GetTransaction())
                                {
                                    _mcComm.dbMan.kdbCards.UpdateCardStatus(ebcItem.card.guid, ebcItem.card.PriceBuyNow > 0 ? "BUY" : "RDY",
                                    ebcItem.card.storeBox, ebcItem.card.SaleStatus, t);
                                    _mcComm.dbMan.EndTransaction(t);
                                }
                            }

                            _eBayDB.TaskIsDone(task);
                            _eBayDB.LMSTaskIsDone(task.resId);
                            _mcComm.commDBMan.SaveOutComm(ebcItem.card.guid, "EK", (SqlCeTransaction)null);
                        }

                        if (result != null && result.Error == eBaySpecialError.ItemIsActive)
                        {
                            using (var t = _mcComm.dbMan.GetTransaction())
                            {
                                _mcComm.dbMan.kdbCards.UpdateCardStatus(ebcItem.card.guid, "EBA", ebcItem.card.storeBox, ebcItem.card.SaleStatus, t);
                                _mcComm.dbMan.EndTransaction(t);
                            }
                            eBayTasksWithReviewAnnotations.Add(task);
                        }
                    }
                }
            }

            // Tasks that hit an active-listing error in any of the four lists are revised
            // together, under the same job id and site code.
            if (eBayTasksWithReviewAnnotations.Any())
            {
                ModifyEbayItem_New(eBayTasksWithReviewAnnotations.ToArray(), taskId, siteCode);
            }

            // This report is sent once per call, after all batches, when the client no longer
            // allows adding.
            if (KE.CanAddItem == false)
            {
                CannotAddErrorReport();
            }

        }

        /// <summary>
        /// Revises existing listings in bulk, split into fixed-price and auction requests. Each
        /// request reuses the card's stored UUID and listing id, so it targets the listing already
        /// on eBay. A waiting batch turns its tasks into WMODIFY tasks linked to the job id.
        /// Otherwise each card's result is written back and the task is closed unless a retry is
        /// requested.
        /// </summary>
        private void ModifyEbayItem_New(eBayTask[] ebts, string taskId, int siteCode)
        {
            var builderItemFixed = new List<NL.ReviseFixedPriceItemRequestType>();
            var builderItemIndependent = new List<NL.ReviseItemRequestType>();

            var builderCardFixed = new List<eBayCard>();
            var builderCardindependent = new List<eBayCard>();

            int maximusOfItems = KE.iniEbay.ReadInt(ResNames.I_SETUP, "xmlItemsMax", 10000);

            foreach (var item in ebts)
            {
                var card = GetCardForTask(item);

                if (card == null)
                    continue;

                // The same status and category gates as the add path apply: cards off sale have
                // their task closed, and cards without a category code are skipped with their task
                // left queued.
                if (card.SaleStatus != "EBF" && card.SaleStatus != "EBA")
                {
                    log.Warn("Card " + item.resId.ToString() + " no longer wanted on eBay");
                    _eBayDB.TaskIsDone(item);
                    continue;
                }

                var ebayCard = _eBayDB.GetEbayData(card);

                if (string.IsNullOrEmpty(KE.km.Categs.eBayCategoryCode(card.category, ebayCard.eBSiteCode, (card.CardsInPhoto <= 1))))
                {
                    ebayCard.status = "ERROR";
                    ebayCard.details = "Category Code not defined for " + card.category + " ";
                    continue;
                }

                var item2 = KE.CreateItem_New(ebayCard, card.SaleStatus == "EBF");
                item2.UUID = ebayCard._eB_uuid.ToString("N");
                item2.ItemID = ebayCard._eB_Id;

                if (ebayCard.card.SaleStatus == "EBF")
                {
                    var revisedFeedTypeFixed = new NL.ReviseFixedPriceItemRequestType { Item = item2, MessageID = card.guid.ToString() };

                    // When auto answers or their rules are off, the request asks eBay to delete
                    // the best-offer auto-accept and minimum prices, so values set earlier are
                    // removed from the listing.
                    if (!KE.UseAutoAnswers() || !KE.UseAARules())
                    {
                        revisedFeedTypeFixed.DeletedField = new string[] { "Item.ListingDetails.BestOfferAutoAcceptPrice", "Item.ListingDetails.MinimumBestOfferPrice" };
                    }

                    builderItemFixed.Add(revisedFeedTypeFixed);
                    builderCardFixed.Add(ebayCard);
                }
                else
                {
                    builderItemIndependent.Add(new NL.ReviseItemRequestType { Item = item2, MessageID = card.guid.ToString() });
                    builderCardindependent.Add(ebayCard);
                }
            }

            if (builderItemFixed.Any())
            {
                int tt = builderItemFixed.Count();
                for (int i = 0; i < tt; i = i + maximusOfItems)
                {
                    var builderItemFixedOnBlock = builderItemFixed.Skip(i).Take(maximusOfItems).ToList();
                    var cardGuidToSend = builderItemFixedOnBlock.Select(p => p.Item.UUID).ToList();
                    var builderCardFixedOnBlock = builderCardFixed.Where(p => cardGuidToSend.Contains(p._eB_uuid.ToString("N"))).ToList();

                    var bulk = new NL.BulkDataExchangeRequestsType();
                    bulk.Items = builderItemFixedOnBlock.ToArray();
                    var response = SmartRevise_New(builderCardFixedOnBlock.ToArray(), bulk, false, taskId, siteCode);

                    foreach (var item in builderCardFixedOnBlock)
                    {
                        var task = ebts.Where(p => p.resId.ToString() == item.CardGuid).FirstOrDefault();
                        var card = GetCardForTask(task);
                        var ebcItem = _eBayDB.GetEbayData(card);

                        if (response.Count() == 1 && (int)response.First().Error == 0 && response.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
                        {
                            ebcItem.details += "Waiting LMS Ebay";
                            ebcItem.details += "Waiting LMS Ebay";
                            _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);

                            var response2 = response.First();

                            using (var t = _mcComm.ebayDB.GetTransaction())
                            {
                                task.eBayTaskDef = "WMODIFY";
                                _eBayDB.UpsertLMSEbayOperationsTask(response2.TaskId, task.resId, t);
                                _eBayDB.UpsertEbayTask(task, t);
                                _eBayDB.EndTransaction(t);
                            }
                            continue;
                        }

                        // Results fall into four cases. A success copies the listing id, dates and
                        // fees and appends Success. ItemEnded appends the localized ended text. A
                        // missing result or ItemNotFound appends the localized other-error text,
                        // saves an EK entry and sets the status to NOT. Any other error appends
                        // its message. The status taken from item is overwritten only in the NOT
                        // case.
                        var result = response.FirstOrDefault(p => p.CardGuid == item.CardGuid);
                        var processItem = result == null ? false : result.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success;

                        log.Info($"status card ({ebcItem.dbId}) updater from: {ebcItem.status} to:{item.status}");


                        ebcItem.status = item.status;
                        if (processItem)
                        {
                            ebcItem.details = ebcItem.details + System.Environment.NewLine + "Success";

                            ebcItem.Flag = (card.SaleStatus == "EBF") ? ListingFlag.FIXED : ListingFlag.AUCTION;
                            ebcItem._eB_Id = item._eB_Id;
                            ebcItem._eB_Start = item._eB_Start;
                            ebcItem._eB_End = item._eB_End;
                            ebcItem._eB_Fees = item._eB_Fees;
                        }
                        else if (result != null && result.Error == eBaySpecialError.ItemEnded)
                        {
                            ebcItem.details = ebcItem.details + "\n" + LanguageManager.Instance.GetCommonText("EBErrEnded");
                        }
                        else if (result == null || result.Error == eBaySpecialError.ItemNotFound)
                        {
                            ebcItem.details = ebcItem.details + "\n" + LanguageManager.Instance.GetCommonText("EBErrOth");
                            _mcComm.commDBMan.SaveOutComm(ebcItem.card.guid, "EK", (SqlCeTransaction)null);
                            ebcItem.status = "NOT";
                        }
                        else
                            ebcItem.details = ebcItem.details + "\nFail: " + (result == null || string.IsNullOrEmpty(result.ErrorMessage) ? string.Empty : result.ErrorMessage);

                        _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);
                        EbayOperationReport("MODIFY", ebcItem);

                        // The task and its LMS link are closed; a revise never changes the card's
                        // status in the card database.
                        if (!KE.ResMan.RetryTask)
                        {
                            _eBayDB.TaskIsDone(task);
                            _eBayDB.LMSTaskIsDone(task.resId);
                        }
                    }
                }
            }

            // Auction revisions follow the same handling with the ReviseItem feed.
            if (builderItemIndependent.Any())
            {
                int tt = builderItemIndependent.Count();
                for (int i = 0; i < tt; i = i + maximusOfItems)
                {
                    var builderItemIndependentOnBlock = builderItemIndependent.Skip(i).Take(maximusOfItems).ToList();
                    var cardGuidToSend = builderItemIndependentOnBlock.Select(p => p.Item.UUID).ToList();
                    var builderCardindependentOnBlock = builderCardindependent.Where(p => cardGuidToSend.Contains(p._eB_uuid.ToString("N"))).ToList();

                    var bulk = new NL.BulkDataExchangeRequestsType();
                    bulk.Items = builderItemIndependentOnBlock.ToArray();
                    var response = SmartRevise_New(builderCardindependentOnBlock.ToArray(), bulk, true, taskId, siteCode);

                    foreach (var item in builderCardindependentOnBlock)
                    {
                        var task = ebts.Where(p => p.resId.ToString() == item.CardGuid).FirstOrDefault();
                        var card = GetCardForTask(task);
                        var ebcItem = _eBayDB.GetEbayData(card);

                        if (response.Count() == 1 && (int)response.First().Error == 0 && response.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
                        {
                            ebcItem.details += "Waiting LMS Ebay";
                            _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);

                            var response2 = response.First();

                            using (var t = _mcComm.ebayDB.GetTransaction())
                            {
                                task.eBayTaskDef = "WMODIFY";
                                _eBayDB.UpsertLMSEbayOperationsTask(response2.TaskId, task.resId, t);
                                _eBayDB.UpsertEbayTask(task, t);
                                _eBayDB.EndTransaction(t);
                            }
                            continue;
                        }

                        var result = response.FirstOrDefault(p => p.CardGuid == item.CardGuid);
                        var processItem = result == null ? false : result.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success;

                        log.Info($"status card ({ebcItem.dbId}) updater from: {ebcItem.status} to:{item.status}");

                        ebcItem.status = item.status;
                        if (processItem)
                        {
                            ebcItem.details = ebcItem.details + System.Environment.NewLine + "Success";

                            ebcItem.Flag = (card.SaleStatus == "EBF") ? ListingFlag.FIXED : ListingFlag.AUCTION;
                            ebcItem._eB_Id = item._eB_Id;
                            ebcItem._eB_Start = item._eB_Start;
                            ebcItem._eB_End = item._eB_End;
                            ebcItem._eB_Fees = item._eB_Fees;
                        }
                        else if (result != null && result.Error == eBaySpecialError.ItemEnded)
                        {
                            ebcItem.details = ebcItem.details + "\n" + LanguageManager.Instance.GetCommonText("EBErrEnded");
                        }
                        else if (result == null || result.Error == eBaySpecialError.ItemNotFound)
                        {
                            ebcItem.details = ebcItem.details + "\n" + LanguageManager.Instance.GetCommonText("EBErrOth");
                            _mcComm.commDBMan.SaveOutComm(ebcItem.card.guid, "EK", (SqlCeTransaction)null);
                            ebcItem.status = "NOT";
                        }
                        else
                            ebcItem.details = ebcItem.details + "\nFail: " + (result == null || string.IsNullOrEmpty(result.ErrorMessage) ? string.Empty : result.ErrorMessage);

                        _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);
                        EbayOperationReport("MODIFY", ebcItem);

                        if (!KE.ResMan.RetryTask)
                        {
                            _eBayDB.TaskIsDone(task);
                            _eBayDB.LMSTaskIsDone(task.resId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends listings in bulk for cards that are no longer on sale. Listings with status FIXED
        /// go out as EndFixedPriceItem requests and all others as EndItem requests, both with the
        /// reason NotAvailable. End requests carry no UUID, so a batch's cards are matched by
        /// listing id. A waiting batch becomes WREMOVE tasks linked to the job id.
        /// </summary>
        private void EndEBay_New(eBayTask[] ebts, string taskId, int siteCode)
        {
            var itemFixed = new List<NL.EndFixedPriceItemRequestType>();
            var itemIndependent = new List<NL.EndItemRequestType>();

            var builderCardFixed = new List<eBayCard>();
            var builderCardindependent = new List<eBayCard>();

            int maximusOfItems = KE.iniEbay.ReadInt(ResNames.I_SETUP, "xmlItemsMax", 10000);

            foreach (var item in ebts)
            {
                var card = GetCardForTask(item);

                if (card == null)
                    continue;

                // Cards marked EBF or EBA are on sale again, so their remove task is closed
                // without ending anything on eBay.
                if (card.SaleStatus == "EBF" || card.SaleStatus == "EBA")
                {
                    log.Warn("Card " + item.resId.ToString() + " no longer wanted on eBay");
                    _eBayDB.TaskIsDone(item);
                    continue;
                }

                var ebayCard = _eBayDB.GetEbayData(card);

                if (ebayCard != null)
                {
                    // Without a stored listing id, the id is looked up on eBay by the card's SKU
                    // among listings started in the last 119 days, reading one page of at most 10
                    // entries.
                    if (string.IsNullOrEmpty(ebayCard.eBayID))
                    {
                        var request = new eBay.Models.GetSellerListRequest
                        {
                            RequesterCredentials = new eBay.Models.RequesterCredentials
                            {
                                EBayAuthToken = this.KE.apiContext.ApiCredential.eBayToken
                            },
                        };
                        
                        request.StartTimeFrom = DateTime.Now.AddDays(-119).ToString("o");
                        request.StartTimeTo = DateTime.Now.ToString("o");
                        request.Pagination = new eBay.Models.Pagination
                        {
                            EntriesPerPage = 10,
                            PageNumber = 1
                        };

                        request.SKUArray = new eBay.Models.SKUArray { SKU = GetCardSKU(ebayCard.card) };
                        request.InventoryTrackingMethod = "SKU";

                        ebayCard._eB_Id = this.KE.GetItemIdBySku(request);
                    }

                    // The request type follows the stored status, so a card whose status is
                    // anything other than FIXED is ended as an auction item.
                    if (ebayCard.status == "FIXED")
                    {
                        itemFixed.Add(new NL.EndFixedPriceItemRequestType { ItemID = ebayCard.eBayID, EndingReasonValue = NL.EndReasonCodeType.NotAvailable, MessageID = card.guid.ToString() });
                        builderCardFixed.Add(ebayCard);
                    }
                    else
                    {
                        itemIndependent.Add(new NL.EndItemRequestType { ItemID = ebayCard.eBayID, EndingReasonValue = NL.EndReasonCodeType.NotAvailable, MessageID = card.guid.ToString() });
                        builderCardindependent.Add(ebayCard);
                    }
                }
            }

            if (itemFixed.Any())
            {
                int tt = itemFixed.Count();
                for (int i = 0; i < tt; i = i + maximusOfItems)
                {
                    var itemFixedOnBatch = itemFixed.Skip(i).Take(maximusOfItems).ToList();
                    var cardGuidToSend = itemFixedOnBatch.Select(p => p.ItemID).ToList();
                    List<eBayCard> builderCardFixedOnBatch = builderCardFixed.Where(p => cardGuidToSend.Contains(p._eB_Id)).ToList();

                    var bulk = new NL.BulkDataExchangeRequestsType();
                    bulk.Items = itemFixedOnBatch.ToArray();
                    var response = SmartEndItem_New(builderCardFixedOnBatch.ToArray(), bulk, false, taskId, siteCode);

                    foreach (var item in builderCardFixedOnBatch)
                    {
                        var task = ebts.Where(p => p.resId.ToString() == item.CardGuid).FirstOrDefault();
                        var card = GetCardForTask(task);
                        var ebcItem = _eBayDB.GetEbayData(card);

                        if (response.Count() == 1 && (int)response.First().Error == 0 && response.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
                        {
                            ebcItem.details += "Waiting LMS Ebay";
                            _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);

                            var response2 = response.First();

                            using (var t = _mcComm.ebayDB.GetTransaction())
                            {
                                task.eBayTaskDef = "WREMOVE";
                                _eBayDB.UpsertLMSEbayOperationsTask(response2.TaskId, task.resId, t);
                                _eBayDB.UpsertEbayTask(task, t);
                                _eBayDB.EndTransaction(t);
                            }
                            continue;
                        }

                        // Success requires a result with this card guid and the Success type;
                        // every other case counts as a failure.
                        var processItem = response.Where(p => p.CardGuid == item.CardGuid && p.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success).Any();

                        log.Info($"status card ({ebcItem.dbId}) updater from: {ebcItem.status} to:{item.status}");

                        ebcItem.status = item.status;
                        // On success, any scheduled date is updated, the listing is marked REMOVED
                        // with its end set to now, and the record is saved. On failure, the error
                        // text is added only to the in-memory card, which feeds the operation
                        // report.
                        if (processItem)
                        {
                            if (!string.IsNullOrEmpty(ebcItem.DtScheduled))
                            {
                                ebcItem.UpdateDtScheduled();
                            }

                            ebcItem.details += $"Success";
                            ebcItem._eB_End = DateTime.UtcNow;
                            ebcItem.status = "REMOVED";

                            _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);
                        }
                        else
                        {
                            var result = response.FirstOrDefault(p => p.CardGuid == item.CardGuid);
                            ebcItem.details = ebcItem.details + "\nFail: " + (result == null || string.IsNullOrEmpty(result.ErrorMessage) ? string.Empty : result.ErrorMessage);
                        }

                        EbayOperationReport("REMOVE", ebcItem);

                        // Unless a retry is requested, the task and its link are closed and an EK
                        // entry is saved, whether or not the end succeeded.
                        if (!KE.ResMan.RetryTask)
                        {
                            _eBayDB.TaskIsDone(task);
                            _eBayDB.LMSTaskIsDone(task.resId);
                            _mcComm.commDBMan.SaveOutComm(ebcItem.card.guid, "EK", (SqlCeTransaction)null);
                        }
                    }
                }
            }

            // Listings with a status other than FIXED follow the same handling with EndItem
            // requests.
            if (itemIndependent.Any())
            {
                int tt = itemIndependent.Count();
                for (int i = 0; i < tt; i = i + maximusOfItems)
                {
                    var itemIndependentOnBlock = itemIndependent.Skip(i).Take(maximusOfItems).ToList();
                    var cardGuidToSend = itemIndependentOnBlock.Select(p => p.ItemID).ToList();
                    var builderCardindependentOnBlock = builderCardindependent.Where(p => cardGuidToSend.Contains(p._eB_Id)).ToList();

                    var bulk = new NL.BulkDataExchangeRequestsType();
                    bulk.Items = itemIndependentOnBlock.ToArray();
                    var response = SmartEndItem_New(builderCardindependentOnBlock.ToArray(), bulk, true, taskId, siteCode);

                    foreach (var item in builderCardindependentOnBlock)
                    {
                        var task = ebts.Where(p => p.resId.ToString() == item.CardGuid).FirstOrDefault();
                        var card = GetCardForTask(task);
                        var ebcItem = _eBayDB.GetEbayData(card);

                        if (response.Count() == 1 && (int)response.First().Error == 0 && response.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
                        {
                            ebcItem.details += "Waiting LMS Ebay";
                            _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);

                            var response2 = response.First();

                            using (var t = _mcComm.ebayDB.GetTransaction())
                            {
                                task.eBayTaskDef = "WREMOVE";
                                _eBayDB.UpsertLMSEbayOperationsTask(response2.TaskId, task.resId, t);
                                _eBayDB.UpsertEbayTask(task, t);
                                _eBayDB.EndTransaction(t);
                            }
                            continue;
                        }

                        var processItem = response.Where(p => p.CardGuid == item.CardGuid && p.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success).Any();

                        log.Info($"status card ({ebcItem.dbId}) updater from: {ebcItem.status} to:{item.status}");

                        ebcItem.status = item.status;
                        if (processItem)
                        {
                            if (!string.IsNullOrEmpty(ebcItem.DtScheduled))
                            {
                                ebcItem.UpdateDtScheduled();
                            }

                            ebcItem.status = "REMOVED";

                            ebcItem.details += $"Success";
                            ebcItem._eB_End = DateTime.UtcNow;

                            _eBayDB.SaveEbayData(ebcItem.Yield(), false, EBTN, null);
                        }
                        else
                        {
                            var result = response.FirstOrDefault(p => p.CardGuid == item.CardGuid);
                            ebcItem.details = ebcItem.details + "\nFail: " + (result == null || string.IsNullOrEmpty(result.ErrorMessage) ? string.Empty : result.ErrorMessage);
                        }

                        EbayOperationReport("REMOVE", ebcItem);

                        if (!KE.ResMan.RetryTask)
                        {
                            _eBayDB.TaskIsDone(task);
                            _eBayDB.LMSTaskIsDone(task.resId);
                            _mcComm.commDBMan.SaveOutComm(ebcItem.card.guid, "EK", (SqlCeTransaction)null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the SKU used for the listing id lookup. It is the card's custom SKU when
        /// UseCustomSkuOnEBay is above 0 and the card has one, otherwise the store box text,
        /// followed by " KRZ=" and the card's dbId in upper-case hex. For example, custom SKU "A12"
        /// and dbId 255 give "A12 KRZ=FF".
        /// </summary>
        private string GetCardSKU(Card c)
        {
            var result = string.Empty;
            if (KE.iniEbay.ReadInt(ResNames.I_SETUP, "UseCustomSkuOnEBay", 0) > 0 && !string.IsNullOrEmpty(c.CSKU))
            {
                result = $"{c.CSKU} KRZ={c.dbId.ToString("X")}";
            }
            else
            {
                result = $"{c.storeBox.ToStringNiceP()} KRZ={c.dbId.ToString("X")}";
            }

            return result;
        }

        /// <summary>
        /// Single-item add. It returns early, leaving the task queued, when no cart credit is left
        /// or the task carries a start date still in the future. A card already active on eBay is
        /// revised instead. The new-listing rules match AddOrRelistEbay_New except that
        /// ForcingEbayList is not read, and SmartAdd or SmartRelist then sends the item.
        /// </summary>
        private void AddOrRelistEbay(eBayTask ebt)
        {
            if (CreditsCartValidation() == false)
                return;

            if (MinimalDateOK(ebt.Details) == false)
            {
                return;
            }

            Card card = GetCardForTask(ebt);

            if (card == null)
                return;

            if (card.SaleStatus != "EBF" && card.SaleStatus != "EBA")
            {
                log.Warn("Card " + ebt.resId.ToString() + " no longer wanted on eBay");
                _eBayDB.TaskIsDone(ebt);
                return;
            }

            eBayCard ebayCard = _eBayDB.GetEbayData(card);

            if (Valrovex.DB.eBayStatus.IsEbayActive(ebayCard.status))
            {
                ModifyEbayItem(ebt);
                return;
            }

            bool success = false;

            var item = KE.CreateItem(ebayCard, card.SaleStatus == "EBF");

            // A missing category is detected here from the built item rather than from the
            // category table. The card is saved with ERROR and Fail, and the task is closed below
            // unless a retry is requested.
            if (string.IsNullOrEmpty(item.PrimaryCategory.CategoryID))
            {
                ebayCard.status = "ERROR";
                ebayCard.details = "Category Code not defined for " + card.category + " ";
            }
            else
            {
                bool forceNewListing = false;

                ebayCard.details = "";
                if (ebayCard._eB_Start == DateTime.MinValue)
                {
                    forceNewListing = true;
                }
                else
                {
                    DateTime dtNow = DateTime.UtcNow;
                    TimeSpan ts = dtNow.Subtract(ebayCard._eB_Start);
                    if (ts.TotalDays > 90 || ((ebayCard._eB_SiteCode % eBayCard.SITECHANGED) == 1 && ebayCard._eB_End < new DateTime(2016, 7, 1)))
                    {
                        forceNewListing = true;
                        ebayCard._eB_uuid = Guid.NewGuid();
                    }
                    else
                    {
                        if ((ebayCard._eB_SiteCode >= eBayCard.SITECHANGED) || ebayCard.status == "ERROR")
                        {
                            forceNewListing = true;
                            ebayCard._eB_uuid = Guid.NewGuid();
                        }
                        else
                        {
                            if ((card.SaleStatus == "EBF" && ebayCard.Flag.HasFlag(ListingFlag.AUCTION)) || (card.SaleStatus == "EBA" && !ebayCard.Flag.HasFlag(ListingFlag.AUCTION)))
                            {
                                forceNewListing = true;
                                ebayCard._eB_uuid = Guid.NewGuid();
                            }
                        }
                    }
                }

                // The request keeps the stored UUID unless a new one was generated above.
                item.UUID = ebayCard._eB_uuid.ToString("N");

                if (forceNewListing)
                {
                    success = SmartAdd(ebayCard, item);
                }
                else
                {
                    success = SmartRelist(ebayCard, item);
                }
            }

            // SmartAdd and SmartRelist can also change status and details on ebayCard, so the note
            // is appended after them.
            ebayCard.details += (success ? "Success" : "Fail");

            if (success)
                ebayCard.Flag = (card.SaleStatus == "EBF") ? ListingFlag.FIXED : ListingFlag.AUCTION;

            _eBayDB.SaveEbayData(ebayCard.Yield(), false, EBTN, null);
            EbayOperationReport("ADD", ebayCard);

            if (!KE.ResMan.RetryTask)
            {
                _eBayDB.TaskIsDone(ebt);

                // A SPECIAL listing keeps its local card status, so only failed or inactive
                // results put the card back on sale.
                if (!(eBayStatus.IsEbayActive(ebayCard.status)) && ebayCard.status != "SPECIAL")
                {
                    using (var t = _mcComm.dbMan.GetTransaction())
                    {
                        _mcComm.dbMan.kdbCards.UpdateCardStatus(ebayCard.card.guid, ebayCard.card.PriceBuyNow > 0 ? "BUY" : "RDY",
                        ebayCard.card.storeBox, ebayCard.card.SaleStatus, t);
                        _mcComm.dbMan.EndTransaction(t);
                    }
                }

                _eBayDB.TaskIsDone(ebt);
                _mcComm.commDBMan.SaveOutComm(ebayCard.card.guid, "EK", (SqlCeTransaction)null);
            }

            if (KE.CanAddItem == false)
            {
                CannotAddErrorReport();
            }
        }

        /// <summary>
        /// Returns true when the eBay database counts at least one cart; a count of 0 stops
        /// single-item adds and revises before any other work.
        /// </summary>
        private bool CreditsCartValidation()
        {
            return _eBayDB.GetEbayCartsTotalBySoonFixedAuctionStatus() >= 1 ? true : false;
        }

        /// <summary>
        /// Reads an optional start constraint from the task details, in the form "SS", a tab, then
        /// a date parsed by Util.ParseDTO. It returns false only when that date is later than the
        /// current UTC time and is not DateTime.MinValue. Empty details, another code, or text that
        /// does not split into exactly two parts all return true.
        /// </summary>
        private bool MinimalDateOK(string codedDate)
        {
            if (string.IsNullOrEmpty(codedDate)) return true;

            string[] codeAndDate = codedDate.Split('\t');
            if (codeAndDate.Length == 2)
            {
                if (codeAndDate[0] == "SS")
                {
                    DateTime eBayDT = Util.ParseDTO(codeAndDate[1]);

                    if (DateTime.UtcNow < eBayDT && eBayDT != DateTime.MinValue)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Adds the item as fixed-price or auction according to the card's sale status. If eBay
        /// rejects it because the UUID is already used, a listing that has not ended yet is revised
        /// instead, with a relist as fallback when the revise reports that the item ended. A
        /// listing that has already ended goes straight to a relist. Any other failure returns
        /// false.
        /// </summary>
        private bool SmartAdd(eBayCard ebc, global::eBay.Service.Core.Soap.ItemType item)
        {
            bool success = false;

            if (ebc.card.SaleStatus == "EBF")
            {
                success = KE.AddFixedItem(ebc, item);
            }
            else
            {
                success = KE.AddAuctionItem(ebc, item);
            }

            if (!success)
            {
                if (KE.ResMan.Error.HasFlag(eBaySpecialError.UUIDAlreadyUsed))
                {
                    if (ebc._eB_End > DateTime.UtcNow)
                    {
                        ebc.details = ebc.details + "Will try Revise Item" + System.Environment.NewLine;
                        if (ebc.card.SaleStatus == "EBF")
                        {
                            success = KE.ReviseFixedItem(ebc, item);
                        }
                        else
                        {
                            success = KE.ReviseAuctionItem(ebc, item);
                        }

                        if (!success)
                            if (KE.ResMan.Error.HasFlag(eBaySpecialError.ItemEnded))
                            {
                                success = SmartRelist(ebc, item);
                            }

                    }
                    else
                    {
                        success = SmartRelist(ebc, item);
                    }
                }
            }
            else
            {
                // A direct add records the listing through ListingAdd; relists record it inside
                // SmartRelist.
                ebDB.ListingAdd(ebc.card.guid, ebc._eB_Id);
            }

            return success;
        }

        /// <summary>
        /// Relists according to the sale status. An ItemIsActive error marks the card SPECIAL, so
        /// the add path neither resets its local status nor reports a success. ItemNotFound falls
        /// back to a plain add with the same item. A success records the listing through
        /// ListingAdd.
        /// </summary>
        private bool SmartRelist(eBayCard ebc, global::eBay.Service.Core.Soap.ItemType item)
        {
            bool success = false;

            ebc.details = ebc.details + "Will try Relist Item" + System.Environment.NewLine;

            if (ebc.card.SaleStatus == "EBF")
            {
                success = KE.RelistFixedItem(ebc, item);
            }
            else
            {
                success = KE.RelistAuctionItem(ebc, item);
            }
            if (!success)
            {
                if (KE.ResMan.Error.HasFlag(eBaySpecialError.ItemIsActive))
                {
                    ebc.details = ebc.details + "Ebay report that this card is already for sale on eBay!" + System.Environment.NewLine;
                    ebc.status = "SPECIAL"; //Manual repair needed
                }
                else if (KE.ResMan.Error.HasFlag(eBaySpecialError.ItemNotFound))
                {
                    ebc.details = ebc.details + "Will try Add Item with new UUID" + System.Environment.NewLine;
                    if (ebc.card.SaleStatus == "EBF")
                    {
                        success = KE.AddFixedItem(ebc, item);
                    }
                    else
                    {
                        success = KE.AddAuctionItem(ebc, item);
                    }

                }
            }

            if (success)
                ebDB.ListingAdd(ebc.card.guid, ebc._eB_Id);

            return success;
        }

        /// <summary>
        /// Sends bulk fixed-price adds. Items rejected because their UUID was already used or the
        /// item had ended are retried as bulk relists. Relist successes are copied onto the
        /// original results; an item whose relist failed stays in error.
        /// </summary>
        private List<NL.BulkDataExchangeItemValidation> SmartAddFixed_New(eBayCard[] ebcs, NL.BulkDataExchangeRequestsType AFPItem, string taskId, int siteCode)
        {
            List<NL.BulkDataExchangeItemValidation> result = null;
            var tryAdd = new List<NL.AddFixedPriceItemRequestType>();

            result = KE.LMSItem_New(ebcs, AFPItem, taskId, siteCode, EbcOperationType.AddFixed, LMSHeaderConstants.AddFixedPriceItemFeedType, "FIXED");

            // A single waiting entry means eBay queued the whole batch; it is returned untouched
            // so that the caller can store the job id.
            if (result.Count() == 1 && (int)result.First().Error == 0 && result.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
            {
                return result;
            }

            // Results are matched to requests by UUID in "N" form. Successes are recorded with
            // ListingAdd, and UUIDAlreadyUsed or ItemEnded errors are gathered for a relist
            // attempt.
            foreach (var itemresult in result)
            {
                foreach (NL.AddFixedPriceItemRequestType aItem in AFPItem.Items)
                {
                    if (itemresult.UUID.ToString("N") == aItem.Item.UUID)
                    {
                        if (itemresult.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Error)
                        {
                            if (itemresult.Error == eBaySpecialError.UUIDAlreadyUsed || itemresult.Error == eBaySpecialError.ItemEnded)
                            {
                                tryAdd.Add(aItem);
                            }
                        }
                        else if (itemresult.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success)
                        {
                            var card = ebcs.Where(p => p.CardGuid == itemresult.CardGuid).FirstOrDefault();
                            if (card != null)
                            {
                                ebDB.ListingAdd(card.card.guid, card._eB_Id);
                            }
                        }
                    }
                }
            }

            if (tryAdd.Any())
            {
                NL.BulkDataExchangeRequestsType newAFPItemsTryAdd = new NL.BulkDataExchangeRequestsType();
                newAFPItemsTryAdd.Items = tryAdd.ToArray();
                // The gathered add requests are converted to relist requests and sent with an
                // empty job id and the full card array, so every card of the batch, retried or
                // not, gets the relist note from SmartRelistFixed_New.
                var newAFPItemsTryAddFixed = Valrovex.CommLib.eBay.Helpers.BulkDataExchangeConverterHelper.ConvertAddFixedItemsToRelistFixedIItems(newAFPItemsTryAdd);
                var resultTryRelistFixed = SmartRelistFixed_New(ebcs, newAFPItemsTryAddFixed, string.Empty, siteCode);

                foreach (var resultTemp in resultTryRelistFixed)
                {
                    // Only the relist result type is checked. The original entry with the same
                    // card guid becomes a success with no error, while entries whose relist failed
                    // keep their add error.
                    if ((int)resultTemp.BulkDataExchangeResponseTypeValue == 0) //success
                    {
                        foreach (var itemFix in result)
                        {
                            if (resultTemp.CardGuid == itemFix.CardGuid)
                            {
                                itemFix.Error = eBaySpecialError.None;
                                itemFix.BulkDataExchangeResponseTypeValue = NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success;
                            }
                        }
                    }
                }

            }

            return result;
        }
        /// <summary>
        /// Auction counterpart of SmartAddFixed_New.
        /// </summary>
        private List<NL.BulkDataExchangeItemValidation> SmartAddAuction_New(eBayCard[] ebcs, NL.BulkDataExchangeRequestsType AFPItem, string taskId, int siteCode)
        {
            List<NL.BulkDataExchangeItemValidation> result = null;
            var tryAdd = new List<NL.AddItemRequestType>();

            // Follows the same steps as SmartAddFixed_New with the AddItem feed and AUCTION
            // status, retrying through SmartRelistAuction_New.
            result = KE.LMSItem_New(ebcs, AFPItem, taskId, siteCode, EbcOperationType.AddAuction, LMSHeaderConstants.AddItemFeedType, "AUCTION");

            if (result.Count() == 1 && (int)result.First().Error == 0 && result.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
            {
                return result;
            }

            foreach (var itemresult in result)
            {
                foreach (NL.AddItemRequestType aItem in AFPItem.Items)
                {
                    if (itemresult.UUID.ToString("N") == aItem.Item.UUID)
                    {
                        if (itemresult.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Error)
                        {
                            if (itemresult.Error == eBaySpecialError.UUIDAlreadyUsed || itemresult.Error == eBaySpecialError.ItemEnded)
                            {
                                tryAdd.Add(aItem);
                            }
                        }
                        else if (itemresult.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success)
                        {
                            var card = ebcs.Where(p => p.CardGuid == itemresult.CardGuid).FirstOrDefault();
                            if (card != null)
                            {
                                ebDB.ListingAdd(card.card.guid, card._eB_Id);
                            }
                        }
                    }
                }
            }

            if (tryAdd.Any())
            {
                NL.BulkDataExchangeRequestsType newAFPItemsTryAdd = new NL.BulkDataExchangeRequestsType();
                newAFPItemsTryAdd.Items = tryAdd.ToArray();
                var newAFPItemsTryAddAuction = Valrovex.CommLib.eBay.Helpers.BulkDataExchangeConverterHelper.ConvertAddAuctionItemsToRelistAuctionIItems(newAFPItemsTryAdd);
                var resultTryRelistAuction = SmartRelistAuction_New(ebcs, newAFPItemsTryAddAuction, string.Empty, siteCode);

                foreach (var resultTemp in resultTryRelistAuction)
                {
                    if ((int)resultTemp.BulkDataExchangeResponseTypeValue == 0) //success
                    {
                        foreach (var itemAuc in result)
                        {
                            if (resultTemp.CardGuid == itemAuc.CardGuid)
                            {
                                itemAuc.Error = eBaySpecialError.None;
                                itemAuc.BulkDataExchangeResponseTypeValue = NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success;
                            }
                        }
                    }
                }

            }

            return result;
        }
        /// <summary>
        /// Before sending, each request gets its card's listing id and a new UUID, written to both
        /// the card and the request. After sending, successes are recorded with ListingAdd, and
        /// ItemIsActive errors become successes with the card set to FIXED, started now and ending
        /// 30 days from now.
        /// </summary>
        private List<NL.BulkDataExchangeItemValidation> SmartRelistFixed_New(eBayCard[] ebcs, NL.BulkDataExchangeRequestsType AFPItem, string taskId, int siteCode)
        {
            List<NL.BulkDataExchangeItemValidation> result = null;

            foreach (var ebcsItem in ebcs)
            {
                ebcsItem.details = ebcsItem.details + "Will try Relist Item" + System.Environment.NewLine;
            }

            // Cards are found by their current UUID, so card and request must share a UUID on
            // entry. For example, a card with UUID u1 and a request with u1 both get a new UUID
            // u2, and the card's listing id becomes the ItemID. A request whose UUID matches no
            // card is sent unchanged. The cast throws when an entry is not a
            // RelistFixedPriceItemRequestType, which is why add requests are converted first.
            for (var i = 0; i < AFPItem.Items.Count(); i++)
            {
                var itemBulk = this.ConvertToBulkDataItem<NL.RelistFixedPriceItemRequestType>(AFPItem.Items[i]);
                var item = ebcs.Where(p => p._eB_uuid.ToString("N") == itemBulk.Item.UUID).FirstOrDefault();
                if (item != null)
                {
                    item._eB_uuid = Guid.NewGuid();
                    itemBulk.Item.ItemID = item._eB_Id;
                    itemBulk.Item.UUID = item._eB_uuid.ToString("N");
                    AFPItem.Items[i] = itemBulk;
                }
            }

            result = KE.LMSItem_New(ebcs, AFPItem, taskId, siteCode, EbcOperationType.RelistFixed, LMSHeaderConstants.RelistFixedPriceItemeedType, "FIXED");

            if (result.Count() == 1 && (int)result.First().Error == 0 && result.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
            {
                return result;
            }

            foreach (var item in result)
            {
                var card = ebcs.Where(p => p.CardGuid == item.CardGuid).FirstOrDefault();

                if (item.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success && card != null)
                {
                    ebDB.ListingAdd(card.card.guid, card._eB_Id);
                }

                // The inner pass converts every ItemIsActive error in the whole result on the
                // first outer step; later steps find none left, so each entry is converted once.
                foreach (var itemFix in result)
                {
                    if (itemFix.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Error)
                    {
                        if (itemFix.Error == eBaySpecialError.ItemIsActive)
                        {
                            itemFix.Error = eBaySpecialError.None;
                            itemFix.BulkDataExchangeResponseTypeValue = NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success;
                            bool found = false;
                            for (int i = 0; !found && i < ebcs.Length; i++)
                            {
                                if (ebcs[i].CardGuid == itemFix.CardGuid)
                                {
                                    ebcs[i].status = "FIXED";
                                    ebcs[i]._eB_Start = DateTime.Now;
                                    ebcs[i]._dtModif = DateTime.Now;
                                    ebcs[i]._eB_End = DateTime.Now.AddDays(30);

                                    found = true;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Auction counterpart of SmartRelistFixed_New, with the same UUID renewal and ListingAdd
        /// on success. An ItemIsActive error stays an error, and the add path then sends the card
        /// to a revise.
        /// </summary>
        private List<NL.BulkDataExchangeItemValidation> SmartRelistAuction_New(eBayCard[] ebcs, NL.BulkDataExchangeRequestsType AFPItem, string taskId, int siteCode)
        {
            List<NL.BulkDataExchangeItemValidation> result = null;
            foreach (var ebcsItem in ebcs)
            {
                ebcsItem.details = ebcsItem.details + "Will try Relist Item" + System.Environment.NewLine;
            }

            for (var i = 0; i < AFPItem.Items.Count(); i++)
            {
                var itemBulk = this.ConvertToBulkDataItem<NL.RelistItemRequestType>(AFPItem.Items[i]);
                var item = ebcs.Where(p => p._eB_uuid.ToString("N") == itemBulk.Item.UUID).FirstOrDefault();
                if (item != null)
                {
                    item._eB_uuid = Guid.NewGuid();
                    itemBulk.Item.ItemID = item._eB_Id;
                    itemBulk.Item.UUID = item._eB_uuid.ToString("N");
                    AFPItem.Items[i] = itemBulk;
                }
            }

            result = KE.LMSItem_New(ebcs, AFPItem, taskId, siteCode, EbcOperationType.RelistAuction, LMSHeaderConstants.RelistItemFeedType, "AUCTION");

            if (result.Count() == 1 && (int)result.First().Error == 0 && result.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
            {
                return result;
            }

            foreach (var item in result)
            {
                var card = ebcs.Where(p => p.CardGuid == item.CardGuid).FirstOrDefault();

                if (item.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success && card != null)
                {
                    ebDB.ListingAdd(card.card.guid, card._eB_Id);
                }
            }
            return result;
        }
        /// <summary>
        /// Sends revise requests with the auction or fixed-price feed chosen by isAuction. Each
        /// card gets a relist note and, on success, a Success note, both on the objects passed in.
        /// </summary>
        private List<NL.BulkDataExchangeItemValidation> SmartRevise_New(eBayCard[] ebcs, NL.BulkDataExchangeRequestsType AFPItem, bool isAuction, string taskId, int siteCode)
        {
            List<NL.BulkDataExchangeItemValidation> result = null;
            foreach (var ebcsItem in ebcs)
            {
                ebcsItem.details = ebcsItem.details + "Will try Relist Item" + System.Environment.NewLine;
            }

            if (isAuction)
                result = KE.LMSItem_New(ebcs, AFPItem, taskId, siteCode, EbcOperationType.ReviseAuction, LMSHeaderConstants.ReviseItemFeedType, "AUCTION");
            else
                result = KE.LMSItem_New(ebcs, AFPItem, taskId, siteCode, EbcOperationType.ReviseFixed, LMSHeaderConstants.ReviseFixedPriceItemFeedType, "FIXED");

            if (result.Count() == 1 && (int)result.First().Error == 0 && result.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
            {
                return result;
            }


            foreach (var item in result)
            {
                var card = ebcs.Where(p => p.CardGuid == item.CardGuid).FirstOrDefault();

                if (item.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success && card != null)
                {
                    card.details = card.details + System.Environment.NewLine + "Success";
                }
            }

            return result;
        }
        /// <summary>
        /// Sends end requests with the status text REMOVED for both feeds; successes are recorded
        /// through ListingAdd with the card's listing id.
        /// </summary>
        private List<NL.BulkDataExchangeItemValidation> SmartEndItem_New(eBayCard[] ebcs, NL.BulkDataExchangeRequestsType AFPItem, bool isAuction, string taskId, int siteCode)
        {
            List<NL.BulkDataExchangeItemValidation> result = null;
            foreach (var ebcsItem in ebcs)
            {
                ebcsItem.details = ebcsItem.details + "Will try Relist Item" + System.Environment.NewLine;
            }

            if (isAuction)
                result = KE.LMSItem_New(ebcs, AFPItem, taskId, siteCode, EbcOperationType.EndAuction, LMSHeaderConstants.EndItemFeedType, "REMOVED");
            else
                result = KE.LMSItem_New(ebcs, AFPItem, taskId, siteCode, EbcOperationType.EndFixed, LMSHeaderConstants.EndFixedPriceItemFeedType, "REMOVED");

            if (result.Count() == 1 && (int)result.First().Error == 0 && result.First().BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing)
            {
                return result;
            }


            foreach (var item in result)
            {
                var card = ebcs.Where(p => p.CardGuid == item.CardGuid).FirstOrDefault();

                if (item.BulkDataExchangeResponseTypeValue == NL.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success && card != null)
                {
                    ebDB.ListingAdd(card.card.guid, card._eB_Id);
                }
            }

            return result;
        }

        /// <summary>
        /// A plain cast, which throws InvalidCastException when the item is not a T.
        /// </summary>
        private T ConvertToBulkDataItem<T>(object item)
        {
            return (T)item;
        }

        /// <summary>
        /// Callers must check for null; when null comes back, the task has already been closed.
        /// </summary>
        private Card GetCardForTask(eBayTask ebt)
        {
            Card card = _mcComm.dbMan.kdbCards.GetCardFromGuid(ebt.resId.ToString(), false);
            if (card == null)
            {
                //We could have removed this card from our collection.
                //We need to remove the ebay task too.
                //Otherwise it will loop forever.
                log.Warn(string.Format($"Could not find card { ebt.resId.ToString() } not other choice than remove the ebay command") );
                _eBayDB.TaskIsDone(ebt);
            }
            return card;
        }
        /// <summary>
        /// Single-item revise behind the same credit, start-date and sale-status gates as
        /// AddOrRelistEbay. The two error flags are checked separately, so both notes can be added.
        /// ItemNotFound also puts the card back on sale locally, saves an EK entry and sets the
        /// status to NOT. The task is closed unless a retry is requested.
        /// </summary>
        private void ModifyEbayItem(eBayTask ebt)
        {
            if (CreditsCartValidation() == false)
                return;

            if (MinimalDateOK(ebt.Details) == false)
            {
                return;
            }

            Card card = GetCardForTask(ebt);

            if (card == null)
                return;

            if (card.SaleStatus != "EBF" && card.SaleStatus != "EBA")
            {
                log.Warn("Card " + ebt.resId.ToString() + " no longer wanted on eBay");
                _eBayDB.TaskIsDone(ebt);
                return;
            }

            eBayCard ebayCard = _eBayDB.GetEbayData(card);

            var item = KE.CreateItem(ebayCard, card.SaleStatus == "EBF");
            bool success = false;

            if (string.IsNullOrEmpty(item.PrimaryCategory.CategoryID))
            {
                ebayCard.status = "ERROR";
                ebayCard.details = "Category Code not defined for " + card.category + " ";
            }
            else
            {
                if (card.SaleStatus == "EBF")
                {
                    success = KE.ReviseFixedItem(ebayCard, item);
                }
                else
                {
                    success = KE.ReviseAuctionItem(ebayCard, item);
                }
            }

            if (!success)
            {
                if (KE.ResMan.Error.HasFlag(eBaySpecialError.ItemEnded))
                {
                    ebayCard.details = ebayCard.details + "\n" + LanguageManager.Instance.GetCommonText("EBErrEnded");
                }
                if (KE.ResMan.Error.HasFlag(eBaySpecialError.ItemNotFound))
                {
                    ebayCard.details = ebayCard.details + "\n" + LanguageManager.Instance.GetCommonText("EBErrOth");
                    using (var t = _mcComm.dbMan.GetTransaction())
                    {
                        _mcComm.dbMan.kdbCards.UpdateCardStatus(ebayCard.card.guid, ebayCard.card.PriceBuyNow > 0 ? "BUY" : "RDY",
                            ebayCard.card.storeBox, ebayCard.card.SaleStatus, t);
                        _mcComm.dbMan.EndTransaction(t);
                    }
                    _mcComm.commDBMan.SaveOutComm(ebayCard.card.guid, "EK", (SqlCeTransaction)null);
                    ebayCard.status = "NOT";
                }
            }
            else
            {
                ebayCard.details = ebayCard.details + System.Environment.NewLine + "Success";
            }

            _eBayDB.SaveEbayData(ebayCard.Yield(), false, EBTN, null);
            EbayOperationReport("MODIFY", ebayCard);

            if (!KE.ResMan.RetryTask)
                _eBayDB.TaskIsDone(ebt);
        }

        /// <summary>
        /// Ends one listing, with the call chosen by its stored status: FIXED uses EndFixedItem and
        /// anything else EndAuctionItem. A card that is on sale again (EBF or EBA) has its task
        /// closed without ending anything. On success the end time is set and saved.
        /// </summary>
        private void EndEBayFixed(eBayTask ebt)
        {
            Card card = GetCardForTask(ebt);

            if (card == null)
                return;

            if (card.SaleStatus == "EBF" || card.SaleStatus == "EBA")
            {
                log.Warn("Card " + ebt.resId.ToString() + " still wanted on eBay");
                _eBayDB.TaskIsDone(ebt);
                return;
            }

            log.Info($"After GetEbayData Call:: cardDBId = {card.dbId}");
            eBayCard ebayCard = _eBayDB.GetEbayData(card);
            log.Info($"Befor GetEbayData Call:: eBayCardId = {ebayCard.eBayID}");
            bool success = false;
            // The status is captured before the call, so the same value chooses both the end call
            // and the status restored on failure.
            string eBayStatus = ebayCard.status;

            if (eBayStatus == "FIXED")
            {
                success = KE.EndFixedItem(ebayCard);
            }
            else
            {
                log.Info($"Befor EndAuctionItem Call:: eBayStatus = {eBayStatus}");
                success = KE.EndAuctionItem(ebayCard);
                log.Info($"After EndAuctionItem Call:: success = {(success ? "true" : "false")}");
            }

            if (success)
            {
                ebayCard._eB_End = DateTime.UtcNow;
                _eBayDB.SaveEbayData(ebayCard.Yield(), false, EBTN, null);
            }

            EbayOperationReport("REMOVE", ebayCard);

            if (!KE.ResMan.RetryTask)
            {
                // When the end fails and no retry is pending, the card is set back to EBF or EBA
                // to match that captured status, then the task is closed.
                if (!success)
                {
                    using (var t = _mcComm.dbMan.GetTransaction())
                    {
                        _mcComm.dbMan.kdbCards.UpdateCardStatus(ebayCard.card.guid, eBayStatus == "FIXED" ? "EBF" : "EBA",
                            ebayCard.card.storeBox, ebayCard.card.SaleStatus, t);
                        _mcComm.dbMan.EndTransaction(t);
                    }
                }

                _eBayDB.TaskIsDone(ebt);
                _mcComm.commDBMan.SaveOutComm(ebayCard.card.guid, "EK", (SqlCeTransaction)null);
            }
        }

        /// <summary>
        /// Here the task's resId is an order id, and its details are parsed into eBaySaleComplete.
        /// For an order with more than one line item, each item is marked shipped through a Card
        /// built from its card id. The whole order is then marked when the shipped flag is set or a
        /// rating is present, with int.MinValue standing for no rating. A missing order does
        /// nothing.
        /// </summary>
        private void MarkAsShipped(eBayTask ebt)
        {
            Order order = _mcComm.dbMan.kdbOrders.GetOrder(ebt.resId);
            if (order != null)
            {
                order.esc = new eBaySaleComplete(ebt.Details);
                if (order.wo.lineItems.Length > 1)
                {
                    for (int i = 0; i < order.wo.lineItems.Length; i++)
                    {
                        Card card = new Card(order.wo.lineItems[i].cardId);
                        eBayCard ebayCard = _eBayDB.GetEbayData(card);
                        KE.MarkAsShippedOneItemOfMany_New(ebayCard);
                    }
                }

                if (order.esc.MarkAsShipped || order.esc.rating != int.MinValue)
                {
                    KE.MarkAsShipped_New(order);
                }
            }
        }

        /// <summary>
        /// Handles listings the eBay database reports as expired before utcExpiry. Each card that
        /// still exists and still has an eBay sale status is put back on sale as BUY or RDY, gets
        /// an EK entry and an EXPIRED report. All of this happens inside one comm transaction and
        /// one card transaction, both committed at the end.
        /// </summary>
        private void CheckNotSoldCards(DateTime utcExpiry)
        {
            eBayCard[] Items = _eBayDB.GetExpiredItems(utcExpiry);
            if (Items != null && Items.Length > 0)
            {
                using (var t2 = _mcComm.commDBMan.GetTransaction())
                    using (var t1 = _mcComm.dbMan.GetTransaction())
                    {
                        foreach (eBayCard ebayitem in Items)
                        {
                            // The card is reloaded by guid so that the status check uses current
                            // data, and the loaded card replaces the one in the expired item.
                            ebayitem.card = _mcComm.dbMan.kdbCards.GetCardFromGuid(ebayitem.card.guidTxt, false);

                            if (ebayitem.card != null && CardStatuses.IsEBay(ebayitem.card.SaleStatus))
                            {
                                _mcComm.dbMan.kdbCards.UpdateCardStatus(ebayitem.card.guid, ebayitem.card.PriceBuyNow > 0 ? "BUY" : "RDY", ebayitem.card.storeBox,
                                ebayitem.card.SaleStatus, t1);

                                _mcComm.commDBMan.SaveOutComm(ebayitem.card.guid, "EK", t2);

                                EbayOperationReport("EXPIRED", ebayitem);
                            }
                        }

                        // Card changes are committed before comm entries. If an exception leaves
                        // the loop early, neither EndTransaction runs and the using blocks dispose
                        // both transactions.
                        _mcComm.dbMan.EndTransaction(t1);
                        _mcComm.commDBMan.EndTransaction(t2);
                    }

                // The expired status is updated for the same cutoff, which also covers items whose
                // card was missing or no longer on eBay.
                _eBayDB.UpdateExpiredStatus(utcExpiry);
            }
        }

        /// <summary>
        /// Reports a localized STOP operation through the eBay operation reporter.
        /// </summary>
        private void CannotAddErrorReport()
        {
            CommOtherOperation co = new CommOtherOperation();
            LanguageManager LM = LanguageManager.Instance;
            co.Operation = LM.GetAppText("STOP");
            co.Status = LM.GetAppText("EBStopAdd");
            co.Description = LM.GetAppText("EBSADet");
            _mcComm.commEbayMan.reportNewOperation(co);
        }

        /// <summary>
        /// Builds a report entry for one card. For an active listing, the status is an HTML anchor
        /// whose address is the view URL read from the setup for the card's site followed by the
        /// listing id; the fee follows with two decimals, so 1.5 shows as 1.50. Otherwise the
        /// status is the plain status text. The entry is logged and passed to the reporter.
        /// </summary>
        private void EbayOperationReport(string ebTaskDef, eBayCard ebc)
        {
            CommOtherOperation co = new CommOtherOperation();

            co.Operation = ebTaskDef;

            if (eBayStatus.IsEbayActive(ebc.status))
            {
                co.Status = "<a href='" + KE.iniEbay.Read("url" + eBayKmc.GetStringForSiteCode(ebc._eB_SiteCode), "ViewItemURL") + ebc._eB_Id + "'>" + ebc.txtStatus + " " + ebc._eB_Id + "</a><br>" + LanguageManager.Instance.GetAppText("EBLFee") + " " + ebc._eB_Fees.ToString("F2");
            }
            else
            {
                co.Status = ebc.txtStatus;
            }

            // A new title manager is built for each report from the current setup instead of using
            // EBTN.
            EBTitleManager eBayTitleN = new EBTitleManager(KE.iniEbay);

            co.Description = "<a href='card://" + ebc.card.guid.ToString() + "'>" + eBayTitleN.eBayTitle(ebc.card) + "</a><br>";
            // The details are appended with each Environment.NewLine replaced by <br>, so notes
            // added with that separator show as separate lines.
            if (!string.IsNullOrEmpty(ebc.details))
                co.Description += ebc.details.Replace(System.Environment.NewLine, "<br>");

            log.Info("EBAY RPT: " + co.Operation + " " + co.Status + " " + co.Description);

            _mcComm.commEbayMan.reportNewOperation(co);
        }

        #endregion
    }
}
