/*
 * Holds the application's back end and opens its stores in a set order. The constructor opens the
 * dictionaries, then the free-text search store, the comm store, the card database, the AI data
 * store and last the eBayDB store. That order matters because DBManager.OpenDatabase is handed the
 * search and comm stores already opened, and the eBayDB special update uses dbMan. After a form is
 * attached, StartWorkers launches the search-update and scan-import workers, whose callbacks
 * refresh the form and reset the modified-id list. Card deletion, doc-group creation and handling
 * of incoming comm tasks write through transactions and queue outgoing comm records.
 */
using Valrovex.PelritixLib;
using Valrovex.DB;
using Valrovex.FTS;
using Valrovex.CommLib;
using Valrovex.PelritixUILib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using Valrovex.Quartz;
using Newtonsoft.Json;

// Basic PelriTix Main application class

namespace Valrovex.Pelritix
{
    using AI;
    using Helpers;
    using log4net;
    using PelritixLib;
    using System.Reflection;
    using Valrovex.StartSetup;
    public class MCMain : IDisposable
    {
        /// <summary>
        /// Logger tagged with the declaring type, MCMain.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        // First external apis
        //      Initializes database manager
        internal DBManager dbMan;

        //      Initializes Ebay DB manager
        private eBayDB _eBayDB;

        /// <summary>
        /// Comm store. This class queues outgoing records with SaveOutComm, reads incoming tasks,
        /// marks them done, and saves server messages and activity entries through it.
        /// </summary>
        internal CommDBManager commDbMan;

        /// <summary>
        /// AI data store. ProcessInComm inserts or updates one record for each card refreshed from
        /// the web.
        /// </summary>
        internal AIDataDB aiDataDB;

        // Manages autocompletion of text fields
        internal AutoCompleteManager AutoCompleteMan;

        // Manages dictionary for quick access
        internal DictionnaryManager DictionnaryMan;

        // Manages sets and card products
        internal ProductManagerV2 ProductsMan;

        // Manages the field rules and validation
        internal CardBusinessRules CardRules;

        // Free text search on cards
        internal CardSearch CardFreeTextSearcher;

        // The seller
        internal Seller seller;

        // eBay API
        private Valrovex.CommLib.BelvonoEbay _KE;
        /// <summary>
        /// Creates the client lazily on first read. On each later read, if the client reports it is
        /// not authenticated, authentication is retried before returning, so any access can trigger
        /// a new attempt. Construction uses seller, so this must not be read before the constructor
        /// has set it.
        /// </summary>
        internal Valrovex.CommLib.BelvonoEbay KE
        {
            get
            {
                if (_KE == null)
                {
                    _KE = new BelvonoEbay(_km, seller);
                }
                else if (!_KE.ClientIsAuthenticate())
                {
                    _KE.TryToAuthenticate();
                }
                return _KE;
            }
        }

        /// <summary>
        /// Web connection. It is built without credentials when the seller has no account email,
        /// and ProcessInComm connects it on demand.
        /// </summary>
        internal WebRealTime wrt;


        // External API end

        //      Base class calls necessary internal
        //      Not seen by external API
        //
        private ValrovexMain _km;
        /// <summary>
        /// Opens the store on first access. If the opened store reports a pending special update,
        /// that update is run against the card database and then SvcUtil.StartService is called.
        /// dbMan must already be open, which the constructor ensures by reading this property after
        /// opening it.
        /// </summary>
        internal eBayDB EBayDB
        {
            get
            {
                if (_eBayDB == null)
                {
                    _eBayDB = new eBayDB(_km.EbayFile, "DB_PASSWORD_PLACEHOLDER");
                    _eBayDB.OpenDatabase(true, km);
                    if ((SpecialUpdateType)_eBayDB.SpecialUpdate != SpecialUpdateType.eNone)
                    {
                        _eBayDB.DoSpecialUpdate(dbMan);
                        // SpecialUpdate is read again after DoSpecialUpdate, so the Canada
                        // migration through KE depends on its value after that call.
                        if ((SpecialUpdateType)_eBayDB.SpecialUpdate == SpecialUpdateType.eConfigCanada)
                        {
                            KE.SpecialCanadaMigration(_eBayDB);
                        }

                        SvcUtil.StartService();
                    }
                }
                return _eBayDB;
            }
        }

        /// <summary>
        /// Queues a "UC" outgoing comm record for each card marked SOLD in the eBayDB store within
        /// the last year whose local sale status is still "SHP". Cards not found locally are
        /// skipped. It reads the backing field, so the store must already be open, which the
        /// constructor does. All records share one comm transaction, ended after the loop.
        /// </summary>
        internal void SpecialRemoveShippedEbay()
        {
            eBayCard[] ec = _eBayDB.GetEbayData(DateTime.UtcNow.AddYears(-1), DateTime.UtcNow, "SOLD");
            using (SqlCeTransaction comTransaction = commDbMan.GetTransaction())
            {
                foreach (eBayCard ebc in ec)
                {
                    Card c = dbMan.kdbCards.GetCardFromGuid(ebc.CardGuid, false);
                    if (c != null && c.SaleStatus == "SHP")
                    {
                        commDbMan.SaveOutComm(c.guid, "UC", comTransaction);
                    }
                }
                commDbMan.EndTransaction(comTransaction);
            }
        }

        // GUI API
        private KMainForm _kMainForm;
        /// <summary>
        /// Card-data event channel created in StartWorkers. CardsToTransfer resumes it and does
        /// nothing before then.
        /// </summary>
        private CommEvents _commCardDataEvents;
        /// <summary>
        /// Scan importer, null until StartWorkers.
        /// </summary>
        private ImportKgcFiles _CardImporter;
        /// <summary>
        /// Search-update worker, null until StartWorkers.
        /// </summary>
        private WorkerCardUpdate _wCardUpdate;

        internal bool IsDocumentor;

        #region API
        /// <summary>
        /// Any exception from the stores opened here propagates to the caller.
        /// </summary>
        public MCMain(ValrovexMain km)
        {
            // Save the Valrovex link
            _km = km;
            // Read the seller information
            seller = new Seller(_km);
            //CInit the communiator
            if (String.IsNullOrEmpty(seller.AccountEmail))
            {
                wrt = new WebRealTime();
            }
            else
            {
                wrt = new WebRealTime(seller.AccountEmail, seller.AccountPassword);
            }

            string dictPath = System.IO.Path.Combine(_km.AppDataFolder, "dict");
            AutoCompleteMan = new AutoCompleteManager(dictPath);
            // SmartCaser must receive the case-exception list before Dismiss is called on it.
            SmartCaser.SmartCaserInit(AutoCompleteMan.GetArray(ResNames.A_CASEEXCEPTIONS));
            AutoCompleteMan.Dismiss(ResNames.A_CASEEXCEPTIONS);
            DictionnaryMan = new DictionnaryManager(dictPath);
            ProductsMan = new ProductManagerV2(dictPath);
            CardRules = new CardBusinessRules(this);

            // Initialize the FreeText search db
            CardFreeTextSearcher = new CardSearch(_km.FTSFile, "DB_PASSWORD_PLACEHOLDER");
            CardFreeTextSearcher.OpenDatabase();

            // Initialize the Comm database
            commDbMan = new CommDBManager(_km.CommFile, "DB_PASSWORD_PLACEHOLDER");
            commDbMan.OpenDatabase(true, _km);

            // Initialize the database
            dbMan = new DBManager(km);
            // Receives the search and comm stores opened just above, so those two must be created
            // first.
            dbMan.OpenDatabase(CardFreeTextSearcher, commDbMan, true);

            // AI
            aiDataDB = new AIDataDB(_km.AIFile, "DB_PASSWORD_PLACEHOLDER");
            aiDataDB.CreateAIDB();
            aiDataDB.OpenDatabase();
            aiDataDB.CreateAIDBIndexIfNotExist();

            //Force[?] opening eBayBase
            var x = EBayDB;

            // The store is already open here, so this read returns the same instance.
            log.Info(EBayDB.ToString());
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Stops only the workers that StartWorkers created, disposes the search store and drops
        /// the form reference.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources
                if (_wCardUpdate != null) _wCardUpdate.Stop();
                if (_CardImporter != null) _CardImporter.Stop();
                CardFreeTextSearcher.Dispose();
                _kMainForm = null;
            }
        }

        #endregion

        #region External functionalities with UI

        public void SetKMainForm(KMainForm kmf)
        {
            _kMainForm = kmf;
        }

        /// <summary>
        /// Same backing field as SetKMainForm. ProcessInComm calls the form through this property.
        /// </summary>
        public KMainForm kmf
        {
            get
            {
                return _kMainForm;
            }
            set
            {
                _kMainForm = value;
            }
        }

        //------------------------------
        //  Start working threads
        //      card search data base updates
        //      screen scan images import
        //------------------------------
        public void StartWorkers()
        {
            // CardsWhereUpdated resumes this worker after each card change.
            _wCardUpdate = new WorkerCardUpdate(CardFreeTextSearcher);
            _wCardUpdate.Start();

            // The importer reports back through CardsWhereImported with the number of cards it
            // brought in.
            _CardImporter = new ImportKgcFiles(dbMan, CardsWhereImported);
            // On when the ini value is 1 or the key is missing (default 1), off for any other
            // value.
            _CardImporter.AutoCorrectPosition = _km.Ini.ReadInt(ResNames.I_DATABASE, "AutoCorrectPosition", 1) == 1;
            _CardImporter.Start();

            _commCardDataEvents = new CommEvents(ResNames.GE_CARDDATA, "MCMain");
        }

        /// <summary>
        /// Uses the importer without a null check, so StartWorkers must have run.
        /// </summary>
        public void WorkWorkers()
        {
            _CardImporter.Resume();
        }
        //------------------------------
        // DocumentalsiteView
        //------------------------------
        internal String[] GetNewGroupsDates()
        {
            // Returns null before StartWorkers. Otherwise it hands back the importer's new group
            // dates via GetNewGroupDatesAndReset.
            if (_CardImporter != null)
            {
                return _CardImporter.GetNewGroupDatesAndReset();
            }
            return null;
        }

        /// <summary>
        /// Resumes the search worker if it exists, refreshes the form's child views, then clears
        /// the card table's modified-id list. The form must already be set, since _kMainForm is
        /// used without a null check.
        /// </summary>
        public void CardsWhereUpdated(bool newCards)
        {
            if (_wCardUpdate != null) _wCardUpdate.Resume();
            _kMainForm.RefreshChildViews(newCards);
            dbMan.kdbCards.ResetListOfModifiedIds();
        }

        /// <summary>
        /// Always flags new scans and refreshes the views, even for a count of 0. A SCANCARDS
        /// activity is logged only when the count is positive and StoreValid contains every bit of
        /// the mask 63, because HasFlag needs all of them.
        /// </summary>
        public void CardsWhereImported(Int32 CntCards)
        {
            _kMainForm.ThereIsNewScans();
            CardsWhereUpdated(true);
            if(CntCards > 0 && seller.StoreValid.HasFlag((StepStoreValid)63))
            {
                commDbMan.AddActivity(new ActivityModel
                {
                    LogKey = ActivityLogKeys.SCANCARDS,
                    LogValue = CntCards.ToString(),
                    Details = ""
                });
            }
        }

        /// <summary>
        /// Does nothing before StartWorkers.
        /// </summary>
        public void CardsToImport()
        {
            if (_CardImporter != null)
            {
                _CardImporter.Resume();
            }
        }

        /// <summary>
        /// Three guards run before the password prompt. A null GUID list from the comm store aborts
        /// with a database error. Any card whose sale status is not DOC, RDY or NOT aborts with the
        /// number of such cards. Any card that has a comm record aborts. Example: three cards with
        /// one at "SLD" show ErrDelStatus with 1, and nothing is deleted.
        /// </summary>
        public void DoDeleteCards(List<Card> cards)
        {
            LanguageManager LM = LanguageManager.Instance;
            Guid[] commGuids = commDbMan.GetAllGuids();
            if (commGuids == null)
            {
                MessageBox.Show(LM.GetCommonText("ErrCmd") + LM.GetAppText("ErrDBComm"));
                return;
            }
            int notDelete = 0;
            foreach (Card c in cards)
            {
                if (!(c.SaleStatus == "DOC" || c.SaleStatus == "RDY" || c.SaleStatus == "NOT"))
                {
                    notDelete++;
                }
            }
            if (notDelete > 0)
            {
                ValrovexUIHelper.MsgBoxInfo(LM.GetCommonText("ErrCmd") + String.Format(LM.GetAppText("ErrDelStatus"), notDelete));
                return;
            }

            // An empty comm list cannot match any card, so the per-card scan is skipped.
            if (commGuids.Length > 0)
            {
                foreach (Card c in cards)
                {
                    if (commGuids.Contains(c.guid))
                    {
                        ValrovexUIHelper.MsgBoxInfo(LM.GetCommonText("ErrCmd") + String.Format(LM.GetAppText("ErrDelComm"), notDelete));
                        return;
                    }
                }
            }

            // Deletion happens only on OK in the password dialog, which is given the seller's
            // account password. The dialog is disposed whatever the result.
            if (cards != null && cards.Any())
            {
                PasswordConfirm dcc = new PasswordConfirm(String.Format(LanguageManager.Instance.GetAppText("ConfDelCards"), cards.Count()), seller.AccountPassword, "\uF014", LanguageManager.Instance.GetCommonText("Password"));
                if (dcc.ShowDialog() == DialogResult.OK)
                {
                    GoDeleteThoseCards(cards);
                }
                dcc.Dispose();
            }
        }

        /// <summary>
        /// Deletes image files first, ignoring any file error. Then, under CardsDBLock and one card
        /// transaction, it removes each card from its group, deletes it and writes an empty search
        /// phrase, collecting the distinct storage locations and group ids. Location and group
        /// stats are recomputed only after the transaction ends and the lock is released.
        /// </summary>
        private void GoDeleteThoseCards(List<Card> cards)
        {
            List<string> groupId2Update = new List<string>();
            List<Guid> docGroupId2Update = new List<Guid>();
            foreach (Card c in cards)
            {
                if (File.Exists(c.recto.fileName))
                {
                    try
                    {
                        File.Delete(c.recto.fileName);
                    }
                    catch { }
                }
                if (File.Exists(c.verso.fileName))
                {
                    try
                    {
                        File.Delete(c.verso.fileName);
                    }
                    catch { }
                }
            }

            lock (dbMan.CardsDBLock)
            {
                using (SqlCeTransaction ceTransaction = dbMan.GetTransaction())
                {
                    foreach (Card c in cards)
                    {
                        if (!groupId2Update.Contains(c.storeBox.SBLocation))
                        {
                            groupId2Update.Add(c.storeBox.SBLocation);
                        }
                        // Read before RemoveCardFromGroup, while the card still belongs to its
                        // group.
                        Guid gg = dbMan.kdbGroups.GetGroupGuidFromCardGuid(c.guidTxt);
                        if (!docGroupId2Update.Contains(gg))
                        {
                            docGroupId2Update.Add(gg);
                        }

                        dbMan.kdbGroups.RemoveCardFromGroup(c.guidTxt);
                        dbMan.kdbCards.DeleteVendorCard(c.guidTxt, ceTransaction);
                        CardFreeTextSearcher.UpdatePhrase(c.dbId, "");
                    }
                    dbMan.EndTransaction(ceTransaction);
                }
            }
            dbMan.kdbLocations.UpdateLocationsStats(groupId2Update, dbMan.kdbCards);
            dbMan.kdbGroups.UpdateGroups(docGroupId2Update);

            ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("DelDoneView"));
            // Passes false: the views refresh without the new-cards flag.
            CardsWhereUpdated(false);
        }

        public void CardsToTransfer()
        {
            if (_commCardDataEvents != null)
            {
                _commCardDataEvents.Resume();
            }
        }

        /// <summary>
        /// Both workers are used without null checks, so call this only after StartWorkers.
        /// </summary>
        public void StopWorkers()
        {
            _wCardUpdate.Stop();
            _CardImporter.Stop();
        }

        public ValrovexMain km
        {
            get
            {
                return _km;
            }
        }

        /// <summary>
        /// Reads pending incoming tasks and, if there are any, connects the web client when needed.
        /// If there is still no connection, nothing is handled and the tasks stay pending. Each
        /// task is dispatched on its Genre and then marked done, unknown genres included. Views
        /// refresh once at the end, only if a card was updated from the web.
        /// </summary>
        internal async void ProcessInComm(DocGroupManager dgm)
        {
            bool updCards = false;

            CommTask[] icts = commDbMan.GetInCommTasks();
            if(icts.Length > 0)
            {
                if (!wrt.IsConnected())
                {
                    await wrt.ConnectToWebServer(seller.AccountEmail, seller.AccountPassword, seller);
                }
                if (wrt.IsConnected())
                {
                    foreach (CommTask ict in icts)
                    {
                        Card c;
                        switch (ict.Genre)
                        {
                            // Fetches the web version of a local card, copies it into the card and
                            // saves it in its own card transaction. An AI record is then built
                            // from the web card, the local card and any existing record. It is
                            // inserted when none existed, updated otherwise, and skipped when the
                            // builder returns null. A missing local or web card skips all of this,
                            // but the task is still marked done.
                            case "WC":
                                {
                                    c = dbMan.kdbCards.GetCardFromGuid(ict.resID.ToString(), false);
                                    if (c != null)
                                    {
                                        WebCard wc = wrt.GetCardFromWeb(ict.resID);
                                        if (wc != null)
                                        {
                                            wc.UpdateCard(c);
                                            log.Info("Updating from web " + c.ToString("Infos"));
                                            using (SqlCeTransaction ceTransaction = dbMan.GetTransaction())
                                            {
                                                dbMan.kdbCards.UpdateCardFromWeb(c, false, ceTransaction);
                                                dbMan.EndTransaction(ceTransaction);
                                            }
                                            updCards = true;

                                            using (SqlCeTransaction ceTransaction = aiDataDB.GetTransaction())
                                            {
                                                global::PelritixLib.AIData oldAiModel = aiDataDB.kdbAIData.GetAIDataByCardGuid(c.guid);
                                                global::PelritixLib.AIData newAIModel = aiDataDB.kdbAIData.CreateAIDataModel(wc, c, oldAiModel);

                                                if (newAIModel != null)
                                                {
                                                    if (oldAiModel != null)
                                                    {
                                                        aiDataDB.kdbAIData.UpdateAIData(newAIModel, ceTransaction);
                                                    }
                                                    else
                                                    {                                                   
                                                         aiDataDB.kdbAIData.InsertAIData(newAIModel, ceTransaction);
                                                    }
                                                }
                                                aiDataDB.EndTransaction(ceTransaction);
                                            }
                                        }
                                    }
                                }
                                break;
                            // WR and WG store a report message for the doc group. An unknown group
                            // id produces no message.
                            case "WR":
                                ReportDocGroupAsDocumentedWaitingForData(ict.resID);
                                break;
                            case "WG":
                                ReportDocGroupAsReady(ict.resID);
                                break;
                            // GI, GC, SG and any two-digit genre are passed to
                            // UpdateGroupWebStatus. When dgm is null they are ignored but still
                            // marked done.
                            case "GI":
                                if (dgm != null)
                                {
                                    dgm.UpdateGroupWebStatus(ict);
                                }
                                break;
                            case "GC":
                                if (dgm != null)
                                {
                                    dgm.UpdateGroupWebStatus(ict);
                                }
                                break;
                            case "SG":
                                if (dgm != null)
                                {
                                    dgm.UpdateGroupWebStatus(ict);
                                }
                                break;
                            // SO, RO and RP notify the form, so kmf must be set.
                            case "SO":
                                kmf.InvoiceWhereChanged(null, new Guid[] { ict.resID });
                                kmf.ThereIsNewInvoicesToShip();
                                break;
                            case "RO":
                            case "RP":
                                kmf.OffersWhereReceived(null);
                                kmf.ThereIsNewOfferOrNotPaid();
                                break;
                            default:
                                {
                                    // Group's update status from web
                                    if (ict.Genre.Length == 2 && Char.IsDigit(ict.Genre[0]) && Char.IsDigit(ict.Genre[1]))
                                    {
                                        if (dgm != null)
                                        {
                                            dgm.UpdateGroupWebStatus(ict);
                                        }
                                    }
                                    else
                                    {
                                        log.Warn("ProcessInComm UNK " + ict.Genre);
                                    }
                                }
                                break;

                        }
                        commDbMan.ServerInCommDone(ict.resID, ict.Genre);
                    }

                    if (updCards)
                    {
                        CardsWhereUpdated(false);
                    }
                }
            }
        }

        /// <summary>
        /// Saves a "DOC" server message whose body comes from GenerateReport, using the localized
        /// DocDone title, the KDSUpd text and the group description.
        /// </summary>
        private void ReportDocGroupAsDocumentedWaitingForData(Guid GrpId)
        {
            DocGroups docGroup = dbMan.kdbDocGroups.GetDocGroup(GrpId, false);
            if (docGroup != null)
            {
                GenerateReport gr = new GenerateReport(_km);
                CommMessage m = new CommMessage("DOC", LanguageManager.Instance.GetCommonText("DocDone"),
                    gr.Generate(
                        LanguageManager.Instance.GetCommonText("DocDone"),
                        LanguageManager.Instance.GetCommonText("KDSUpd"),
                        docGroup.Description
                    )
                );
                commDbMan.SaveServerMessage(m);
            }
        }

        /// <summary>
        /// Like the method above, but uses the KDSRcv text and wraps the description in a docg:
        /// link carrying the group id. The subject here is a fixed English string.
        /// </summary>
        private void ReportDocGroupAsReady(Guid GrpId)
        {
            DocGroups docGroup = dbMan.kdbDocGroups.GetDocGroup(GrpId, false);
            if (docGroup != null)
            {
                GenerateReport gr = new GenerateReport(_km);
                CommMessage m = new CommMessage("DOC", "Documentation ready",
                    gr.Generate(
                        LanguageManager.Instance.GetCommonText("DocDone"),
                        LanguageManager.Instance.GetCommonText("KDSRcv"),
                        "<a href='docg://" + docGroup.Id.ToString() + "'>" + docGroup.Description + "</a>"
                    )
                );
                commDbMan.SaveServerMessage(m);
            }
        }

        /// <summary>
        /// Splits the cards into the fewest sub-groups of at most 250, sized evenly by ceiling
        /// division. Each sub-group is saved as a doc group plus an outgoing "UG" record in one
        /// comm transaction, and the method returns totSGroups. Example: 600 cards give
        /// ceil(600/250) = 3 groups of ceil(600/3) = 200. 251 cards give 2 groups: size ceil(125.5)
        /// = 126, then the remaining 125.
        /// </summary>
        public int CreateDocGroups(List<Card> cards, bool QRCodeDefinesSerie, string forwardInfo)
        {
            int TotalNumCards = cards.Count;
            if (TotalNumCards == 0)
            {
                return 0; // Nothing to do ...
            }
            int totSGroups = (int)Math.Ceiling((double)TotalNumCards / 250.0);
            int SGroupSize = (int)Math.Ceiling((double)TotalNumCards / (double)totSGroups);
            int curGroupNo = 0;
            int curGroupCntr = 0;
            int curGroupNbProd = 0;
            List<Card> tmpCards = new List<Card>();
            List<string> tmpGuids = new List<string>();
            using (SqlCeTransaction commTrans = commDbMan.GetTransaction())
            {
                // Save grouping ...
                foreach (Card c in cards)
                {
                    curGroupCntr += 1;
                    tmpCards.Add(c);
                    tmpGuids.Add(c.guidTxt);
                    // Counts cards whose year and product are not defined, reported as NbProducts.
                    if (!c.YearProductAreDefined())
                    {
                        curGroupNbProd += 1;
                    }

                    if (curGroupCntr == SGroupSize)
                    {
                        curGroupNo += 1;
                        // With QRCodeDefinesSerie the count is capped at 1, so the sub-group
                        // reports 0 or 1. Otherwise the raw count is used.
                        DoSaveSubGroupDoc(tmpCards, tmpGuids, forwardInfo, QRCodeDefinesSerie ? Math.Min(curGroupNbProd, 1) : curGroupNbProd, curGroupNo, totSGroups, commTrans);
                        curGroupCntr = 0;
                        curGroupNbProd = 0;
                        tmpCards.Clear();
                        tmpGuids.Clear();
                    }
                }
                // Cards left after the last full sub-group form the final, smaller one.
                if (curGroupCntr > 0)
                {
                    curGroupNo += 1;
                    DoSaveSubGroupDoc(tmpCards, tmpGuids, forwardInfo, QRCodeDefinesSerie ? Math.Min(curGroupNbProd, 1) : curGroupNbProd, curGroupNo, totSGroups, commTrans);
                }
                commDbMan.EndTransaction(commTrans);
            }
            return totSGroups;
        }

        /// <summary>
        /// The "X of Y" suffix is added only when there is more than one sub-group. The group is
        /// stored as type FBS in Init status, and its "UG" record joins the caller's comm
        /// transaction. CreateNewDocGroup itself is given no transaction.
        /// </summary>
        private void DoSaveSubGroupDoc(List<Card> subGroupCards, List<string> subGroupGuids, string forwardInfo, int NbProducts, int curGroupNo, int totGroups, SqlCeTransaction commTrans)
        {
            DocGroups dg = new DocGroups();
            dg.CardIds = subGroupGuids;
            dg.CreateDescriptionFromCards(subGroupCards);
            if (totGroups != 1)
            {
                {
                    dg.Description += String.Format(LanguageManager.Instance.GetCommonText("XofY"), curGroupNo, totGroups);
                }
            }
            dg.ForwardInfo = forwardInfo;

            dg.Type = "FBS";
            dg.Status = DocGroupStatus.Init;
            dg.NbCards = subGroupCards.Count;
            dg.NbProducts = NbProducts;

            dbMan.kdbDocGroups.CreateNewDocGroup(dg, false);
            commDbMan.SaveOutComm(dg.Id, "UG", commTrans);
        }

        /// <summary>
        /// Deletes the top-level files of the image cache folder; subfolders are not touched. The
        /// first failure stops the loop and is logged, so later files remain.
        /// </summary>
        internal void FlushDocumentalisteCache()
        {
            try
            {
                string[] filePaths = Directory.GetFiles(ValrovexMain.ImageCacheFolder);
                foreach (String fn in filePaths)
                {
                    File.Delete(fn);
                }
            }
            catch (Exception e)
            {
                log.Error("FlushDocumentalisteCache", e);
            }
        }

        #endregion
    }
}
