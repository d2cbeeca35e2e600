/*
 * Runs maintenance jobs on the program's local databases, data folders and Windows service from
 * one window. The jobs are folder rights, search-index and locations rebuilds, comm flush,
 * compaction, description checks, recovery, transfer and backup restore. Most long jobs take the
 * same path: the click handler may first ask ServiceIsClosed whether anything still holds the
 * files, calls LongActionStart to lock the buttons, awaits the worker method on a thread-pool
 * task, shows the result or the exception message, then calls LongActionEnd. Workers report
 * progress through ReportAction, which moves to the UI thread and writes both to the log and to
 * the list box. A handler passes data to its worker through the _fileName and _bkpFolder fields,
 * and _working stops the window from closing while a job runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using Valrovex.PelritixLib;
using System.ServiceProcess;
using ServUtil = Valrovex.PelritixLib.SvcUtil;
using log4net;
using Valrovex.FTS;
using Valrovex.DB;
using Valrovex.CommLib;
using System.Diagnostics;
using System.Data.OleDb;
using System.Data;
using System.Data.Common;
using System.Text;
using Valrovex.PelritixUILib;
using System.Security.AccessControl;
using System.Threading.Tasks;
using BrateFen.Transfer;
using System.Linq;
using Newtonsoft;

namespace BrateFen
{
    public class BrateFenForm : Form
    {
        /// <summary>
        /// Logger named after this class; besides the start and end markers written by the jobs,
        /// ReportAction copies every progress line into it at Info level.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The password of the program's databases (the one MCMain and DBManager open them with).
        /// </summary>
        public const string DBPassword = "DB_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// True between LongActionStart and LongActionEnd; Form1_FormClosing reads it to refuse
        /// closing while a background job is still running.
        /// </summary>
        bool _working = false;
        /// <summary>
        /// Path picked in kfaRecover_Click, kept here so DoPartialRecover can read it from its pool
        /// thread.
        /// </summary>
        string _fileName;
        /// <summary>
        /// Backup folder chosen in BtnRestoreBackup_Click; it survives between clicks to preselect
        /// the folder dialog, and DoRestoreBackup reads it as the copy source.
        /// </summary>
        string _bkpFolder;

        private System.ComponentModel.IContainer components = null;
        private kFaButton btnFixFolderRights;
        private kFaButton btnBuildSearchDB;
        private kFaButton btnBuildLocations;
        private Label label1;
        private kFaButton btnStartStopService;
        private kFaButton btnServiceRights;
        private kFaButton BtnDBA;
        private kFaButton btnLogs;
        private kFaButton btnFlushCommRpt;
        private ListBox listBox1;
        private kWaitText kWaitText1;
        private kFaButton btnCompactCardDB;
        private kFaButton btnVerDesc;
        private kFaButton kfaRecover;
        private OpenFileDialog openFileDialog1;
        private kFaButton kFaButtonTransfer;
        private kFaButton BtnRestoreBackup;

        public BrateFenForm()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Continuations after the await resume on the UI thread, so the message box and
        /// LongActionEnd run there. An exception thrown inside the worker is rethrown at the await
        /// and lands in the catch. LongActionEnd sits after the try/catch, so the buttons come back
        /// on success and on failure.
        /// </summary>
        private async void btnFixFolderRights_Click(object sender, EventArgs e)
        {
            if (!ServiceIsClosed()) return;
            LongActionStart("This will take a lot of time if you have many images in %ProgramData%\\Valrovex");
       
            try
            {
                log.Info("btnFixFolderRights");
                await Task.Factory.StartNew(() => DoFixFolderRights());
                MessageBox.Show("Folder Rights Fix Complete");
            }

            catch (Exception ex)
            {
                log.Error("btnFixFolderRights", ex);
                MessageBox.Show(ex.Message, "Error");
            }
            LongActionEnd();
        }
        
        /// <summary>
        /// Runs on a pool thread; CreateDirectorySecurity is called before FixSecurity, and
        /// FixSecurity gets ReportAction so its progress lines reach the list box from this thread.
        /// </summary>
        private void DoFixFolderRights()
        {
            ValrovexMain.CreateDirectorySecurity();
            ValrovexMain.FixSecurity(ReportAction);
        }


        /// <summary>
        /// Disables the job buttons so a second job cannot start over a running one; btnLogs is not
        /// in the list and stays usable. LongActionEnd must name the same buttons, or one stays
        /// disabled after a job.
        /// </summary>
        private void LongActionStart(string waitText)
        {
            kWaitText1.Text = waitText;
            kWaitText1.Visible = true;
            _working = true;
            btnFixFolderRights.Enabled = false;
            btnBuildSearchDB.Enabled = false;
            btnBuildLocations.Enabled = false;
            btnStartStopService.Enabled = false;
            btnServiceRights.Enabled = false;
            BtnDBA.Enabled = false;
            btnFlushCommRpt.Enabled = false;
            btnCompactCardDB.Enabled = false;
            btnVerDesc.Enabled = false;
            kfaRecover.Enabled = false;
            kFaButtonTransfer.Enabled = false;
      

            BtnRestoreBackup.Enabled = false;
        }
        /// <summary>
        /// Reverses LongActionStart button for button and hides the wait text.
        /// </summary>
        private void LongActionEnd()
        {
            kWaitText1.Visible = false;
            _working = false;
            btnFixFolderRights.Enabled = true;
            btnBuildSearchDB.Enabled = true;
            btnBuildLocations.Enabled = true;
            btnStartStopService.Enabled = true;
            btnServiceRights.Enabled = true;
            BtnDBA.Enabled = true;
            btnFlushCommRpt.Enabled = true;
            btnCompactCardDB.Enabled = true;
            btnVerDesc.Enabled = true;
            kfaRecover.Enabled = true;
            kFaButtonTransfer.Enabled = true;
      

            BtnRestoreBackup.Enabled = true;
        }

        /// <summary>
        /// Callable from a worker thread: when InvokeRequired is true it re-enters itself through
        /// Invoke, which blocks the caller until the UI thread has set the text.
        /// </summary>
        public void UpdateWaitText(string waitText)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => UpdateWaitText(waitText)));
                return;
            }

            kWaitText1.Text = waitText;
        }
        /// <summary>
        /// Same thread hand-off as UpdateWaitText, so workers call it directly; the blocking Invoke
        /// keeps the lines in the order they were reported.
        /// </summary>
        public void ReportAction(string action)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => ReportAction(action)));
                return;
            }
            log.Info(action);
            listBox1.Items.Add(action);
            // Keeps the list bounded: when the 251st line arrives the 100 oldest are removed,
            // leaving 151, so after each call the list holds at most 250 lines.
            if (listBox1.Items.Count > 250)
            {
                for (int i = 0; i < 100; i++)
                {
                    listBox1.Items.RemoveAt(0);
                }
            }
            // Selecting the last item scrolls the list to the newest line.
            listBox1.SelectedIndex = listBox1.Items.Count - 1;
        }




        /// <summary>
        /// Runs synchronously on the UI thread and does not call ServiceIsClosed first.
        /// </summary>
        private void btnServiceRights_Click(object sender, EventArgs e)
        {
            try
            {
                log.Info("btnServiceRights");
                // The account is found through its well-known SID rather than by a typed name, so
                // Translate returns the name in the system's own language.
                System.Security.Principal.NTAccount authenticatedUsers = (System.Security.Principal.NTAccount)
                    new System.Security.Principal.SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null).Translate(typeof(System.Security.Principal.NTAccount));
                //give full control to Authenticated Users
                ServUtil.SetServicePermissions("ValrovexCommSrv", authenticatedUsers);

                MessageBox.Show("Services Rights Fix Complete");
            }
            catch (Exception ex)
            {
                log.Error("btnServiceRights", ex);
                MessageBox.Show(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Toggles the service: Stopped or StopPending starts it, any other state stops it, and
        /// either way it waits up to 15 seconds for the target state. The status is shown and
        /// copied into the button text before and after. Any exception, including the timeout
        /// WaitForStatus throws when 15 seconds pass, ends in the catch below.
        /// </summary>
        private void btnStartStopService_Click(object sender, EventArgs e)
        {
            // Inside the try: under Mono naming the service already throws (NotImplementedException).
            try
            {
                ServiceController sc = new ServiceController
                {
                    ServiceName = "ValrovexCommSrv"
                };
                MessageBox.Show("ValrovexCommSrv status is " + sc.Status.ToString());
                btnStartStopService.Text = "Service " + sc.Status.ToString();
                if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.StopPending)
                {
                    sc.Start();
                    sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 15));
                }
                else if (sc.Status != ServiceControllerStatus.Stopped && sc.Status != ServiceControllerStatus.StopPending)
                {
                    sc.Stop();
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 15));
                }
                MessageBox.Show("ValrovexCommSrv status is " + sc.Status.ToString());
                btnStartStopService.Text = "Service " + sc.Status.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Problem with Kronoserv", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                btnStartStopService.Text = "Service not installed ?";
            }
        }

        /// <summary>
        /// Opens the DBA dialog modally with its own ValrovexMain instance and disposes it once the
        /// dialog closes.
        /// </summary>
        private void BtnDBA_Click(object sender, EventArgs e)
        {
            var kmain = new ValrovexMain("Pelritix", "BrateFen");
            DBAForm dba = new DBAForm(kmain);
            dba.ShowDialog();
            dba.Dispose();
        }

        /// <summary>
        /// Same start, await, report and end sequence as btnFixFolderRights_Click, with
        /// BuildSearchDB as the worker.
        /// </summary>
        private async void btnBuildSearchDB_Click(object sender, EventArgs e)
        {
            if (!ServiceIsClosed()) return;
            log.Info("btnBuildSearchDB INIT");
            LongActionStart("This will take a lot of time if you have many cards");
            try
            {
                log.Info("BuildSearchDB");
                await Task.Factory.StartNew(() => BuildSearchDB());
                MessageBox.Show("Build Search DB Complete");
            }
            catch (Exception ex)
            {
                log.Error("BuildSearchDB", ex);
                MessageBox.Show(ex.Message, "Error");
            }

            LongActionEnd();
        }
        /// <summary>
        /// Runs on a pool thread. It replaces the search database file with a fresh copy of
        /// 0Search.sdf from the program folder, then fills it from the Cards table in id windows of
        /// 10,000. If the file swap fails, the error is shown and the method returns before any
        /// database is opened.
        /// </summary>
        private void BuildSearchDB()
        {
            //first we need to create a var search db
            ValrovexMain km = new ValrovexMain("Pelritix", "BrateFen");
            try
            {
                ReportAction("Deleting old Search database");
                log.Warn("Creating Search database");
                // File.Delete raises no error when the file does not exist, so a first build with
                // no search file still works.
                System.IO.File.Delete(km.FTSFile);
                // Copy does not overwrite, so the delete above must come first or the copy fails
                // on the existing file.
                System.IO.File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "0Search.sdf"), km.FTSFile);
                DirectoryInfo info = new DirectoryInfo(km.FTSFile);
                // Where the platform keeps no file rights (Mono), this says so and the rebuild goes on.
                try { info.SetAccessControl(ValrovexMain.DirectorySecurity); }
                catch (PlatformNotSupportedException ex) { ReportAction("Search database rights: " + ex.Message); }
            }
            catch (Exception ex)
            {
                log.Error("btnBuildSearchDB", ex);
                MessageBox.Show(ex.Message);
                return;
            }

            //then we can open it and open the card db
            DBManager dbManager = new DBManager(km);
            CardSearch cardSearch = new CardSearch(km.FTSFile, DBPassword);
            cardSearch.OpenDatabase();
            dbManager.OpenDatabase(cardSearch, null, false);

            //objective: add between 1000 and 10000 cards at a time
            int indexMin = 0;
            // The window is [indexMin, indexMax): the first query reads ids 0 to 9999, the next
            // 10000 to 19999, and so on.
            int indexMax = 10000;
            int nc = 0;
            // One list is reused for every window; GetCardsFromCommand fills it by ref, and it is
            // cleared after each non-empty window so the next window starts empty.
            List<Card> cards = new List<Card>(10000);
            while (true)
            {
                log.Info("btnBuildSearchDB " + indexMax.ToString());
                ReportAction("Building Search Index for cards " + indexMin.ToString() + " to " + (indexMax - 1).ToString());
                // first grab cards from index to max
                SqlCeCommand cmd = new SqlCeCommand("Select * from Cards where [Id] >= " + indexMin.ToString() + " AND [Id] < " + indexMax.ToString(), dbManager.SqlCnx);
                dbManager.kdbCards.GetCardsFromCommand(cmd, ref cards);

                // then we stop if there is no cards anymore
                if (cards.Count == 0)
                {
                    ReportAction("No cards with those indexes");
                    // Ten empty windows in a row end the scan, so a gap of 100,000 ids with no
                    // card stops it and any shorter gap is crossed. Example: if the highest id is
                    // 25,000, [20000,30000) is the last window with cards; [30000,40000) through
                    // [120000,130000) are then ten empty windows, and the loop breaks after the
                    // last of them.
                    nc++;
                    if (nc == 10)
                    {
                        ReportAction("Stopping there seems to be no more cards");
                        break;
                    }
                }
                else
                {
                    // Reset so that only consecutive empty windows count toward the stop.
                    nc = 0;

                    //then we build the Search DB
                    CardPhrase[] items = new CardPhrase[cards.Count];
                    for (int j = 0; j < cards.Count; j++)
                    {
                        // Each card becomes its database id paired with its free-text string, and
                        // BuildAll receives the whole window at once.
                        items[j] = new CardPhrase(cards[j].dbId, cards[j].FreeTextSearch());
                    }
                    cardSearch.BuildAll(items);
                    items = null;

                    //then we dispose of the array
                    cards.Clear();
                }
                // move to the next max value
                indexMin = indexMax;
                indexMax += 10000;
            }

            cardSearch.CloseDatabase();
            dbManager.CloseDatabase();
            log.Info("btnBuildSearchDB DONE");
        }
        
        /// <summary>
        /// Same sequence as the other long jobs, with DoBuildLocations as the worker.
        /// </summary>
        private async void btnBuildLocations_Click(object sender, EventArgs e)
        {
            if (!ServiceIsClosed()) return;
            LongActionStart("This will take a lot of time if you have many cards");
            
            try
            {
                log.Info("btnBuildLocations");
 
                await Task.Factory.StartNew(() => DoBuildLocations());

                MessageBox.Show("Build Locations Complete");
            }
            catch (Exception ex)
            {
                log.Error("btnBuildLocations", ex);
                MessageBox.Show(ex.Message, "Error");
            }

            LongActionEnd();

        }

        /// <summary>
        /// Opens the search and card databases the same way as BuildSearchDB, then lets
        /// UpdateAllLocations report through ReportAction. The transfer handler also calls it after
        /// a transfer.
        /// </summary>
        private void DoBuildLocations()
        {
            log.Info("btnBuildLocations INIT");
            ValrovexMain km = new ValrovexMain("Pelritix", "BrateFen");

            DBManager dbManager = new DBManager(km);
            CardSearch cardSearch = new CardSearch(km.FTSFile, DBPassword);
            cardSearch.OpenDatabase();
            dbManager.OpenDatabase(cardSearch, null, false);
            dbManager.kdbLocations.UpdateAllLocations(true, ReportAction);
            dbManager.CloseDatabase();
            cardSearch.CloseDatabase();
            log.Info("btnBuildLocations DONE");


        }
       

        /// <summary>
        /// Reads the service status once at load to label the start/stop button; if it cannot be
        /// read, a warning is shown and the label says the service may be missing.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Inside the try: under Mono naming the service already throws (NotImplementedException).
            try
            {
                ServiceController sc = new ServiceController
                {
                    ServiceName = "ValrovexCommSrv"
                };
                btnStartStopService.Text = "Service " + sc.Status.ToString();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Problem with Kronoserv", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                btnStartStopService.Text = "Service Not installed ?";
            }
        }

        /// <summary>
        /// Passes the log folder path to Process.Start, which hands it to the shell to open.
        /// </summary>
        private void btnLogs_Click(object sender, EventArgs e)
        {
            var kmain = new ValrovexMain("Pelritix", "BrateFen");
            Process.Start(kmain.LogFolder);
        }

        private async void btnFlushCommRpt_Click(object sender, EventArgs e)
        {
    
            // A short wait text is enough here, since flushing touches only the comm file.
            LongActionStart("Please wait");
       
            try
            {
                log.Info("btnFlushCommRpt");
                await Task.Factory.StartNew(() => FlushCommRpt());
                MessageBox.Show("Flush deleted communication complete.\n\nYou should compact the comm database.");
            }
            catch (Exception ex)
            {
                log.Error("btnFlushCommRpt", ex);
                MessageBox.Show(ex.Message, "Error");
            }
            LongActionEnd();
        }
        /// <summary>
        /// Order matters: the database is opened, archived messages are deleted, it is closed, and
        /// only then compacted. The file size is read from disk in bytes before the open and after
        /// the compaction, so the gain shows in the list.
        /// </summary>
        private void FlushCommRpt()
        {
            ReportAction("Opening comm database");
            var kmain = new ValrovexMain("Pelritix", "BrateFen");
            CommDBManager commdb = new CommDBManager(kmain.CommFile, DBPassword);

            ReportAction("Size before: " + new System.IO.FileInfo(kmain.CommFile).Length.ToString());

            commdb.OpenDatabase(false, kmain);
            ReportAction("Deleting archived reports");
            commdb.FlushArchivedMessages();
            ReportAction("Closing database");
            commdb.CloseDatabase();
            ReportAction("Compacting database");
            commdb.Compact();
            ReportAction("Size after: " + new System.IO.FileInfo(kmain.CommFile).Length.ToString());
            ReportAction("Done");
        }

        /// <summary>
        /// Refuses to close the window while _working is true, that is, between LongActionStart and
        /// LongActionEnd.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_working) e.Cancel = true;
        }

        private async void btnCompactCardDB_Click(object sender, EventArgs e)
        {
            // Answering No stops here, before the service check and before anything is locked.
            if (MessageBox.Show("Have you done a backup first ?", "Do a backup first", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                ReportAction("Do a backup first");
                return;
            }

            if (!ServiceIsClosed()) return;
            LongActionStart("This will take a lot of time if you have many cards");
          
            try
            {
                log.Info("CompactCardDB");
                await Task.Factory.StartNew(()=>DoCompactCardDB());
                MessageBox.Show("Compact Cards DB Complete");
            }
            catch (Exception ex)
            {
                log.Error("CompactCardDB", ex);
                MessageBox.Show(ex.Message, "Error");
            }

            LongActionEnd();
        }

        /// <summary>
        /// Reports the Cards file size in bytes, compacts it through DBManager, then reports the
        /// size again.
        /// </summary>
        private void DoCompactCardDB()
        {
            ReportAction("Opening database...");
            var kmain = new ValrovexMain("Pelritix", "BrateFen");
            ReportAction("Size before: " + new System.IO.FileInfo(kmain.DataFile).Length.ToString());
            DBManager dbManager = new DBManager(kmain);
            ReportAction("Working...");
            dbManager.Compact();

            ReportAction("Done.");
            ReportAction("Size After: " + new System.IO.FileInfo(kmain.DataFile).Length.ToString());
            log.Info("DoCompactCardDB DONE");
        }

        /// <summary>
        /// Only reads the Cards table; it does not call ServiceIsClosed first.
        /// </summary>
        private async void btnVerDesc_Click(object sender, EventArgs e)
        {
            LongActionStart("This will take a lot of time if you have many cards");
           
            try
            {
                log.Info("VerifyDescriptions");
                await Task.Factory.StartNew(() => VerifyDescriptions());

                MessageBox.Show("Verify Descriptions Complete");
            }
            catch (Exception ex)
            {
                log.Error("btnVerDesc", ex);
                MessageBox.Show(ex.Message, "Error");
            }
            LongActionEnd();
        }

        /// <summary>
        /// Reads every row's Category and Description. A row where either is null or empty counts
        /// as incomplete. A pair that the dictionary validates is accepted. Otherwise the pair is
        /// recorded only if its description has a word of two or more characters that is not under
        /// Names. Recorded pairs go to a temporary tab-separated file, which is then opened.
        /// </summary>
        private void VerifyDescriptions()
        {
            ReportAction("Opening database...");
            var kmain = new ValrovexMain("Pelritix", "BrateFen");
            DBManager dbManager = new DBManager(kmain);
            dbManager.OpenDatabase(null, null, false);
            // Validation lists are loaded from the dict folder under the program's data folder.
            ValidatesManager validates = new ValidatesManager(Path.Combine(kmain.AppDataFolder, "dict"));

            int incomplete = 0;
            int loop = 0;
            SortedDictionary<string, int> missingvals = new SortedDictionary<string, int>();
            ReportAction("Working...");
            string sqlv = "SELECT [Category], [Description] FROM [Cards];";
            // Words are split at spaces, hyphens, commas and periods.
            char[] split = { ' ', '-', ',', '.' };
            try
            {
                using (var cmd = new SqlCeCommand(sqlv, dbManager.SqlCnx))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {

                            string category = reader[0] == DBNull.Value ? null : reader.GetString(0);
                            string description = reader[1] == DBNull.Value ? null : reader.GetString(1);

                            if (!string.IsNullOrEmpty(category) && !string.IsNullOrEmpty(description))
                            {
                                if (!validates.contains(category, description))
                                {
                                    // Example: "Gold-Eagle 1oz." splits into "Gold", "Eagle",
                                    // "1oz" and an empty string; the empty string and single
                                    // letters are skipped, so the pair is recorded only if one of
                                    // the three words is missing from Names.
                                    string[] words = description.Split(split);
                                    bool add = false;
                                    foreach (string w in words)
                                    {
                                        string w2 = w.Trim();
                                        if (w2.Length > 1 && !validates.contains("Names", w2))
                                        {
                                            add = true;
                                            break;
                                        }
                                    }
                                    if (add)
                                    {
                                        // The tab-joined key counts repeats, so a pair found on
                                        // many rows appears once, with the number of rows that
                                        // carry it.
                                        string key = category + "\t" + description;
                                        if (missingvals.ContainsKey(key))
                                        {
                                            missingvals[key] += 1;
                                        }
                                        else
                                        {
                                            missingvals.Add(key, 1);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                incomplete++;
                            }
                            loop++;
                            // Progress is reported every 10,000 rows, for example at 10000, 20000
                            // and 30000.
                            if (loop % 10000 == 0)
                            {
                                ReportAction("Records processed: " + loop.ToString());
                            }

                        }
                    }
                }

            }
            catch (SqlCeException ex)
            {
                // Only SqlCeException is caught here, so after a read error the database still
                // closes and the partial counts are reported; any other exception skips the rest
                // and reaches the caller's catch.
                log.Error("VerifyDescriptions", ex);
            }
            dbManager.CloseDatabase();
            ReportAction("All Records processed: " + loop.ToString());

            ReportAction("Uncomplete documentation: " + incomplete.ToString());

            if (missingvals.Count > 0)
            {
                ReportAction("Unvalidated descriptions: " + missingvals.Count.ToString());
                // A new Guid gives each run its own file in the temp folder.
                string txtfile = Path.GetTempPath() + Guid.NewGuid().ToString() + ".txt";
                using (StreamWriter sw = File.CreateText(txtfile))
                {
                    foreach (KeyValuePair<string, int> kvp in missingvals)
                    {
                        // Each line reads category, tab, description, tab, row count, in the
                        // dictionary's sorted key order.
                        sw.WriteLine("{0}\t{1}", kvp.Key, kvp.Value);
                    }
                }
                ReportAction("Details saved into file " + txtfile);
                // Opens the text file through the shell's default program.
                Process.Start(txtfile);
            }
            else
            {
                ReportAction("All other descriptions validated.");
            }
            log.Info("Verify descriptions DONE");



        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        private void button2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The dialog filter set in InitializeComponent limits the choice to .rf files. Both OK and
        /// Yes count as acceptance, and the path is stored in _fileName before the worker starts.
        /// </summary>
        private async void kfaRecover_Click(object sender, EventArgs e)
        {
            if (!ServiceIsClosed()) return;
            DialogResult res = openFileDialog1.ShowDialog();
            if (res == DialogResult.OK || res == DialogResult.Yes)
            {
                _fileName = openFileDialog1.FileName;

                LongActionStart("This will take a lot of time if you have many cards");

                try
                {
                    log.Info("Partial Recovery");
                    await Task.Factory.StartNew(() => DoPartialRecover());

                    MessageBox.Show("Recovery complete");
                    MessageBox.Show("You should now Rebuild the Search DB, then Rebuild the Locations Table");
                }
                catch (Exception ex)
                {
                    log.Error("Recovery", ex);
                    MessageBox.Show(ex.Message, "Error");
                }
                LongActionEnd();
            }
        }

        /// <summary>
        /// The comm database is opened first because DBManager.OpenDatabase receives it. Errors
        /// while reading or importing are logged and written to the list instead of being rethrown,
        /// so both databases are closed either way and the caller still shows its completion
        /// message.
        /// </summary>
        private void DoPartialRecover()
        {
            ReportAction("Opening databases...");
            var kmain = new ValrovexMain("Pelritix", "BrateFen");
            CommDBManager commDb = new CommDBManager(kmain.CommFile, DBPassword);
            commDb.OpenDatabase(false, kmain);

            DBManager dbManager = new DBManager(kmain);
            dbManager.OpenDatabase(null, commDb, false);

            try
            {
                ReportAction("Reading file " + _fileName);
                string json = System.IO.File.ReadAllText(_fileName, Encoding.UTF8);
                ReportAction("Converting to Card Objects");
                dynamic pp = Recovery.JSonDeserializeObject(json);
                List<CardRecovery> cards = pp.ToObject<List<CardRecovery>>();
                // An empty list imports nothing and writes no further line.
                if (cards.Count > 0)
                {
                    ReportAction(cards.Count.ToString() + " Card Objects Created. Processing...");
                    Recovery recovery = new Recovery(kmain, dbManager, commDb);
                    int cre = recovery.DoRecovery(cards);
                    ReportAction(cre.ToString() + " Card Imported.");
                    // DoRecovery returns how many cards it imported; a count below the number read
                    // means at least one card was not imported.
                    if (cards.Count != cre) ReportAction("ERROR! There was a problem!");
                }
            }
            catch (Exception ex)
            {
                log.Error("Recovery", ex);
                ReportAction("ERROR " + ex.Message);
            }
            ReportAction("Closing databases");
            commDb.CloseDatabase();
            dbManager.CloseDatabase();
            log.Info("Recovery completed");

        }
        /// <summary>
        /// This returns false if any process named EvvaVia is running or the service is not in
        /// the Stopped state. The loop body runs at most once, so it only tests whether any such
        /// process exists. If the service status cannot be read, for example because the service is
        /// not installed, a warning is shown and the result stays true.
        /// </summary>
        private bool ServiceIsClosed()
        {
            bool closed = true;
            // look for Evvavia
            Process[] pcs = Process.GetProcessesByName("EvvaVia");
            for (var i = 0; i < pcs.Length; i++)
            {
                closed = false;
                ValrovexUIHelper.MsgBoxError("Please close Evvavia and stop the service to use this feature.\nEvvavia seems to be opened.");
                break;
            }

            if (closed)
            {
                // Inside the try: under Mono naming the service already throws (NotImplementedException).
                try
                {
                    ServiceController sc = new ServiceController
                    {
                        ServiceName = "ValrovexCommSrv"
                    };

                    if (sc.Status != ServiceControllerStatus.Stopped)
                    {
                        closed = false;
                        ValrovexUIHelper.MsgBoxError("Please close Evvavia and stop the service to use this feature.\nThe service seems to be running.");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Problem with Kronoserv", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnStartStopService.Text = "Service Not installed ?";
                }
            }
            return closed;
        }

        /// <summary>
        /// Yes exports and No imports; Cancel, or a dialog that does not return OK, leaves options
        /// null and ends the handler. An export is followed by a locations rebuild inside its own
        /// locked section. Both directions then reach the shared search and locations rebuild
        /// below.
        /// </summary>
        private async void kFaButtonTransfer_Click(object sender, EventArgs e)
        {
            DialogResult res = ValrovexUIHelper.Question("Which Transfer Operation do you want to do?\n\n\nYES = EXPORT CARDS TO ANOTHER EVVAVIA\n\nNO = IMPORT CARDS TO THAT EVVAVIA", MessageBoxButtons.YesNoCancel);
            TransferOptions options = null;
            if (res == DialogResult.Yes)
            {
                //Export Cards To another computer
                using (var tdlg = new TransferForm())
                {
                    DialogResult r = tdlg.ShowDialog();
                    if ( r== DialogResult.OK) options = tdlg.transferOptions;
                }
                if (options != null)
                {
                    TransferController transferController = new TransferController(options);

                    transferController.SetForm1(this);
                    LongActionStart("This will take a lot of time if you have many cards");

                    log.Info("Transfer Cards");

                    try
                    {
                        await Task.Factory.StartNew(() => transferController.DoTransfer());
                        MessageBox.Show("Transfer Cards complete");
                    }
                    catch (Exception ex) { log.Error("Transfer", ex); MessageBox.Show(ex.Message, "Error"); }

                    // Runs even when the transfer threw, because the catch above does not return.
                    try
                    {
                        log.Info("btnBuildLocations");

                        await Task.Factory.StartNew(() => DoBuildLocations());

                        MessageBox.Show("Build Locations Complete");
                    }
                    catch (Exception ex) { log.Error("btnBuildLocations", ex); MessageBox.Show(ex.Message, "Error"); }

                    // Buttons are re-enabled here and locked again by the rebuild below.
                    LongActionEnd();
                }

            }
            else if (res == DialogResult.No)
            {
                //Import Cards From other computer
                using (var tdlg = new ImportForm())
                {
                    DialogResult r = tdlg.ShowDialog();
                    if (r == DialogResult.OK) options = tdlg.transferOptions;
                }
                if (options != null)
                {
                    TransferController transferController = new TransferController(options);
                    
                    transferController.SetForm1(this);
                    LongActionStart("This will take a lot of time if you have many cards");

                    log.Info("Import Cards");
                    try
                    {

                       
                        await Task.Factory.StartNew(() => transferController.DoImportCards());


                        MessageBox.Show("Import Cards complete");
                    }
                    catch (Exception ex) { log.Error("Import", ex); MessageBox.Show(ex.Message, "Error"); }

                    // Buttons are re-enabled here and locked again by the rebuild below.
                    LongActionEnd();
                }
            }

            // Cancel, or a dialog closed without OK, ends here; a transfer is followed by the
            // search and locations rebuild.
            if (options == null) return;
            MessageBox.Show("We will now Rebuild the Search DB then Rebuild the Locations Table");
            //Rebuild Search DB and Rebuild Locations Table

            if (!ServiceIsClosed())
            {
                // If the service or the other program is found running, the rebuild is skipped and
                // the handler ends.
                MessageBox.Show("Something wrong the service is running...");
                return;
            }
            log.Info("btnBuildSearchDB INIT");
            LongActionStart("This will take a lot of time if you have many cards");
            try
            {
                log.Info("BuildSearchDB");
                // The search database is rebuilt before the locations table, and both run inside
                // one locked section.
                await Task.Factory.StartNew(() => BuildSearchDB());
                await Task.Factory.StartNew(() => DoBuildLocations());
                MessageBox.Show("Build Search DB Complete");
            }
            catch (Exception ex)
            {
                log.Error("BuildSearchDB", ex);
                MessageBox.Show(ex.Message, "Error");
            }

            LongActionEnd();

        }

        /// <summary>
        /// Three early exits come before anything is locked: a failed service check, No to either
        /// warning, or a cancelled folder dialog. A chosen folder is kept in _bkpFolder, so the
        /// next restore starts from it.
        /// </summary>
        private async void BtnRestoreBackup_Click(object sender, EventArgs e)
        {
            if (!ServiceIsClosed()) return;
            if (ValrovexUIHelper.QuestionWarn("This function will replace all your data and settings whith those of the backup.\n\n.There is no undo.\n\nDo you want to proceed?", MessageBoxButtons.YesNo) == DialogResult.No) return;

            if (ValrovexUIHelper.QuestionWarn("This function restore files to their default locations.\nIf you selected custom locations then you should contact Valrovex for support\n\n\nDo you want to proceed?", MessageBoxButtons.YesNo) == DialogResult.No) return;




            using (FolderBrowserDialog fd = new FolderBrowserDialog())
            {
                fd.Description = "Select folder containing the backup";
                if (!string.IsNullOrEmpty(_bkpFolder)) fd.SelectedPath = _bkpFolder;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    _bkpFolder = fd.SelectedPath;
                }
                else return;

            }
            // The marker file is <backup folder>\DB\Cards.sdf; without it the folder is refused.
            string bkpfilecat = System.IO.Path.Combine(_bkpFolder, "DB", "Cards.sdf");
            if (!System.IO.File.Exists(bkpfilecat))
            {
                ValrovexUIHelper.MsgBoxError("Sorry this does look like a Evvavia backup!\n\n" + bkpfilecat + "\nNot found");
                ValrovexUIHelper.MsgBoxInfo("Tip: Select the folder that has DB and Images subfolders.");
                return;
            }

            log.Info("RESTORE BACKUP");
            LongActionStart("This will take a lot of time if you have many cards");
            try
            {
                await Task.Factory.StartNew(() => DoRestoreBackup());
                MessageBox.Show("Restore complete");
                // Only the search database is named for rebuilding after a restore.
                MessageBox.Show("You should now Rebuild the Search DB.");
            }
            catch (Exception ex)
            {
                log.Error("Restore ERROR", ex);
                MessageBox.Show(ex.Message, "Error");
            }
            LongActionEnd();
        }

        /// <summary>
        /// Restore folders, file and ini to their original place provided the defaults are used. Else an error will happen as the path will not be found
        /// </summary>
        private void DoRestoreBackup()
        {
            // Destinations are built from AppDataFolder of a fresh ValrovexMain instance, so files
            // land in that instance's data folder.
            ValrovexMain km = new ValrovexMain("Pelritix", "BrateFen");

            // Each of these five folders is copied with all its subfolders. Directory.GetFiles
            // throws if a source folder is missing; that error is outside the per-file try, so it
            // ends the restore and reaches the caller's catch.
            string[] folders = { "DB", "Images", "dict", "ebay", "Reports" };
            // Remembers every destination folder already handled, so the existence check and
            // creation run once per folder rather than once per file.
            HashSet<string> directories = new HashSet<string>();
            foreach (string fd in folders)
            {
                ReportAction("Restoring " + fd + " .. ");
                string source = Path.Combine(_bkpFolder, fd);
                string dest = Path.Combine(km.AppDataFolder, fd);
                string[] files = Directory.GetFiles(source, "*.*", SearchOption.AllDirectories);
                foreach (string file in files)
                {
                    // The source prefix is swapped for the destination one: with source D:\bk\DB
                    // and file D:\bk\DB\sub\Cards.sdf, destfile becomes <data
                    // folder>\DB\sub\Cards.sdf.
                    string destfile = file.Replace(source, dest);
                    string destpath = Path.GetDirectoryName(destfile);
                    //only create the directory
                    if (!directories.Contains(destpath))
                    {
                        if (!Directory.Exists(destpath))
                        {
                            ReportAction("Creating folders: " + destpath);
                            try
                            {
                                // New folders get ValrovexMain.DirectorySecurity; a failure is
                                // reported and the loop goes on, and the copies into that folder
                                // then fail one by one in the catch below.
                                Directory.CreateDirectory(destpath, ValrovexMain.DirectorySecurity);
                            }
                            catch (Exception ex)
                            {
                                log.Error("Folder " + destpath, ex);
                                ReportAction("ERROR:" + ex.Message);
                            }

                        }
                        directories.Add(destpath);
                    }

                    try
                    {
                        //copy the file
                        ReportAction("Restoring " + destfile);
                        // Existing files are overwritten, and a failed copy is reported before
                        // moving to the next file.
                        System.IO.File.Copy(file, destfile, true);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Copy " + file + " -> " + destfile, ex);
                        ReportAction("Copy error:" + file + " " + ex.Message);
                    }


                }
            }

            // These three files come from the root of the backup folder; a missing one gives a
            // warning and the rest are still restored.
            string[] files2 = { "Store.kmc", "Pelritix.ini", "Store.kmc.old" };
            foreach (string fl in files2)
            {
                string source = Path.Combine(_bkpFolder, fl);
                string dest = Path.Combine(km.AppDataFolder, fl);
                try
                {
                    ReportAction("Restoring " + dest);
                    if (System.IO.File.Exists(source)) 
                            System.IO.File.Copy(source, dest, true);
                        else ReportAction("Warning File not found: " + fl); 
                    
                }
                catch (Exception ex)
                {
                    log.Error("Bkp file " + fl, ex);
                    ReportAction("Warning " + fl);
                    ReportAction(ex.Message);
                }
            }
        }

        /// <summary>
        /// Disposes the designer's component container with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout, sets each button's icon glyph and text, wires the click handlers, and
        /// attaches Form1_Load and Form1_FormClosing to the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrateFenForm));
            this.label1 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.kWaitText1 = new Valrovex.PelritixUILib.kWaitText();
            this.btnFlushCommRpt = new Valrovex.PelritixUILib.kFaButton();
            this.btnLogs = new Valrovex.PelritixUILib.kFaButton();
            this.BtnDBA = new Valrovex.PelritixUILib.kFaButton();
            this.btnServiceRights = new Valrovex.PelritixUILib.kFaButton();
            this.btnStartStopService = new Valrovex.PelritixUILib.kFaButton();
            this.btnBuildLocations = new Valrovex.PelritixUILib.kFaButton();
            this.btnBuildSearchDB = new Valrovex.PelritixUILib.kFaButton();
            this.btnFixFolderRights = new Valrovex.PelritixUILib.kFaButton();
            this.btnCompactCardDB = new Valrovex.PelritixUILib.kFaButton();
            this.btnVerDesc = new Valrovex.PelritixUILib.kFaButton();
            this.kfaRecover = new Valrovex.PelritixUILib.kFaButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.kFaButtonTransfer = new Valrovex.PelritixUILib.kFaButton();
            this.BtnRestoreBackup = new Valrovex.PelritixUILib.kFaButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(15, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(642, 25);
            this.label1.TabIndex = 3;
            this.label1.Text = "VALROVEX ADVANCED TOOLS";
            // 
            // listBox1
            // 
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(19, 275);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(697, 264);
            this.listBox1.TabIndex = 9;
            // 
            // kWaitText1
            // 
            this.kWaitText1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kWaitText1.BackColor = System.Drawing.Color.White;
            this.kWaitText1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.kWaitText1.Location = new System.Drawing.Point(19, 241);
            this.kWaitText1.Name = "kWaitText1";
            this.kWaitText1.Size = new System.Drawing.Size(697, 32);
            this.kWaitText1.TabIndex = 10;
            this.kWaitText1.Text = "kWaitText1";
            this.kWaitText1.Visible = false;
            // 
            // btnFlushCommRpt
            // 
            this.btnFlushCommRpt.FaText = "\uF014";
            this.btnFlushCommRpt.Location = new System.Drawing.Point(253, 115);
            this.btnFlushCommRpt.Name = "btnFlushCommRpt";
            this.btnFlushCommRpt.Size = new System.Drawing.Size(229, 35);
            this.btnFlushCommRpt.TabIndex = 8;
            this.btnFlushCommRpt.Text = "Flush Comm Rpts";
            this.btnFlushCommRpt.Click += new System.EventHandler(this.btnFlushCommRpt_Click);
            // 
            // btnLogs
            // 
            this.btnLogs.FaText = "\uF0F6";
            this.btnLogs.Location = new System.Drawing.Point(18, 115);
            this.btnLogs.Name = "btnLogs";
            this.btnLogs.Size = new System.Drawing.Size(229, 35);
            this.btnLogs.TabIndex = 7;
            this.btnLogs.Text = "Explore Logs";
            this.btnLogs.Click += new System.EventHandler(this.btnLogs_Click);
            // 
            // BtnDBA
            // 
            this.BtnDBA.FaText = "\uF0CE";
            this.BtnDBA.Location = new System.Drawing.Point(488, 74);
            this.BtnDBA.Name = "BtnDBA";
            this.BtnDBA.Size = new System.Drawing.Size(229, 35);
            this.BtnDBA.TabIndex = 6;
            this.BtnDBA.Text = "DBA !";
            this.BtnDBA.Click += new System.EventHandler(this.BtnDBA_Click);
            // 
            // btnServiceRights
            // 
            this.btnServiceRights.FaText = "\uF023";
            this.btnServiceRights.Location = new System.Drawing.Point(253, 74);
            this.btnServiceRights.Name = "btnServiceRights";
            this.btnServiceRights.Size = new System.Drawing.Size(229, 35);
            this.btnServiceRights.TabIndex = 5;
            this.btnServiceRights.Text = "Set Service Rights";
            this.btnServiceRights.Click += new System.EventHandler(this.btnServiceRights_Click);
            // 
            // btnStartStopService
            // 
            this.btnStartStopService.FaText = "\uF003";
            this.btnStartStopService.Location = new System.Drawing.Point(18, 74);
            this.btnStartStopService.Name = "btnStartStopService";
            this.btnStartStopService.Size = new System.Drawing.Size(229, 35);
            this.btnStartStopService.TabIndex = 4;
            this.btnStartStopService.Text = "BelvonoServ";
            this.btnStartStopService.Click += new System.EventHandler(this.btnStartStopService_Click);
            // 
            // btnBuildLocations
            // 
            this.btnBuildLocations.FaText = "\uF01C";
            this.btnBuildLocations.Location = new System.Drawing.Point(486, 33);
            this.btnBuildLocations.Name = "btnBuildLocations";
            this.btnBuildLocations.Size = new System.Drawing.Size(229, 35);
            this.btnBuildLocations.TabIndex = 2;
            this.btnBuildLocations.Text = "Rebuild Locations Table";
            this.btnBuildLocations.Click += new System.EventHandler(this.btnBuildLocations_Click);
            // 
            // btnBuildSearchDB
            // 
            this.btnBuildSearchDB.FaText = "\uF002";
            this.btnBuildSearchDB.Location = new System.Drawing.Point(251, 33);
            this.btnBuildSearchDB.Name = "btnBuildSearchDB";
            this.btnBuildSearchDB.Size = new System.Drawing.Size(229, 35);
            this.btnBuildSearchDB.TabIndex = 1;
            this.btnBuildSearchDB.Text = "Rebuild Search DB";
            this.btnBuildSearchDB.Click += new System.EventHandler(this.btnBuildSearchDB_Click);
            // 
            // btnFixFolderRights
            // 
            this.btnFixFolderRights.FaText = "\uF023";
            this.btnFixFolderRights.Location = new System.Drawing.Point(16, 33);
            this.btnFixFolderRights.Name = "btnFixFolderRights";
            this.btnFixFolderRights.Size = new System.Drawing.Size(229, 35);
            this.btnFixFolderRights.TabIndex = 0;
            this.btnFixFolderRights.Text = "Fix Folder Rights";
            this.btnFixFolderRights.Click += new System.EventHandler(this.btnFixFolderRights_Click);
            // 
            // btnCompactCardDB
            // 
            this.btnCompactCardDB.FaText = "\uE600";
            this.btnCompactCardDB.Location = new System.Drawing.Point(488, 115);
            this.btnCompactCardDB.Name = "btnCompactCardDB";
            this.btnCompactCardDB.Size = new System.Drawing.Size(229, 35);
            this.btnCompactCardDB.TabIndex = 11;
            this.btnCompactCardDB.Text = "Compact Cards DB";
            this.btnCompactCardDB.Click += new System.EventHandler(this.btnCompactCardDB_Click);
            // 
            // btnVerDesc
            // 
            this.btnVerDesc.FaText = "\uF05A";
            this.btnVerDesc.Location = new System.Drawing.Point(18, 156);
            this.btnVerDesc.Name = "btnVerDesc";
            this.btnVerDesc.Size = new System.Drawing.Size(229, 35);
            this.btnVerDesc.TabIndex = 12;
            this.btnVerDesc.Text = "Verify Descriptions";
            this.btnVerDesc.Click += new System.EventHandler(this.btnVerDesc_Click);
            // 
            // kfaRecover
            // 
            this.kfaRecover.FaText = "\uF123";
            this.kfaRecover.Location = new System.Drawing.Point(251, 156);
            this.kfaRecover.Name = "kfaRecover";
            this.kfaRecover.Size = new System.Drawing.Size(229, 35);
            this.kfaRecover.TabIndex = 13;
            this.kfaRecover.Text = "Partial Recover";
            this.kfaRecover.Click += new System.EventHandler(this.kfaRecover_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "RecoveryFile|*.rf";
            // 
            // kFaButtonTransfer
            // 
            this.kFaButtonTransfer.FaText = "\uF187";
            this.kFaButtonTransfer.Location = new System.Drawing.Point(488, 156);
            this.kFaButtonTransfer.Name = "kFaButtonTransfer";
            this.kFaButtonTransfer.Size = new System.Drawing.Size(229, 35);
            this.kFaButtonTransfer.TabIndex = 14;
            this.kFaButtonTransfer.Text = "Transfer";
            this.kFaButtonTransfer.Click += new System.EventHandler(this.kFaButtonTransfer_Click);
            // 
            // BtnRestoreBackup
            // 
            this.BtnRestoreBackup.FaText = "\uF005";
            this.BtnRestoreBackup.Location = new System.Drawing.Point(18, 196);
            this.BtnRestoreBackup.Name = "BtnRestoreBackup";
            this.BtnRestoreBackup.Size = new System.Drawing.Size(229, 35);
            this.BtnRestoreBackup.TabIndex = 15;
            this.BtnRestoreBackup.Text = "Restore Backup";
            this.BtnRestoreBackup.Click += new System.EventHandler(this.BtnRestoreBackup_Click);
            // 
            // BrateFenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(731, 552);
            this.Controls.Add(this.BtnRestoreBackup);
            this.Controls.Add(this.kFaButtonTransfer);
            this.Controls.Add(this.kfaRecover);
            this.Controls.Add(this.btnVerDesc);
            this.Controls.Add(this.btnCompactCardDB);
            this.Controls.Add(this.kWaitText1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.btnFlushCommRpt);
            this.Controls.Add(this.btnLogs);
            this.Controls.Add(this.BtnDBA);
            this.Controls.Add(this.btnServiceRights);
            this.Controls.Add(this.btnStartStopService);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnBuildLocations);
            this.Controls.Add(this.btnBuildSearchDB);
            this.Controls.Add(this.btnFixFolderRights);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BrateFenForm";
            this.Text = "BrateFen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
