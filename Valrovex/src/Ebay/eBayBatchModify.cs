/*
 * Lets the user pick one set of eBay listing options (item specifics, domestic and international
 * shipping, description template, store categories) and queues a modify task for each selected
 * card that is fixed. The constructor gives all five section controls the shared _KE object and
 * one EBCommon instance, fills their grids and stacks their collapsible panels in the flow panel.
 * Only cards with CardStatus "EBF" and status "FIXED" are kept, and their count drives the status
 * label. On save, screen values are checked and copied into _KE, then a single transaction writes
 * the tasks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using log4net;
using System.Drawing;
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.PelritixUILib;
using Valrovex.PelritixLib;
using System.Data.SqlServerCe;

namespace Valrovex.Ebay
{
    public partial class eBayBatchModify : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Shared settings object that every section and _ebCommon read, and that
        /// UpdateKEFromScreen fills from the screen.
        /// </summary>
        private BelvonoEbay _KE;

        private List<eBayCard> _cards;
        private Pelritix.MCMain _mcMain;

        // Custom classes
        private KollapseHelper _kf;
        private LanguageManager lm = LanguageManager.Instance;

        // Instance of the reusable class
        private EBCommon _ebCommon;

        /// <summary>
        /// Stays false until the constructor's last line, so TextChanged events raised during setup
        /// leave the title alone.
        /// </summary>
        private Boolean _loaded;

        public eBayBatchModify(Pelritix.MCMain mcMain, eBayCard[] cards)
        {
            InitializeComponent();

            _mcMain = mcMain;
            _KE = mcMain.KE;

            // Some controls need to be output as they are and not en local language (building those strings)
            ebStore.CategMap.Font = this.Font;
            lm.SetControlsText(this);

            // Init objects
            ebSpecInf.Init(_KE);
            ebStore.Init(_KE);
            ebDescTmpl.Init(_KE);
            ebShpDom.Init(_KE);
            ebShpInt.Init(_KE);

            // Instantiate and init the reusable class
            _ebCommon = new EBCommon(_mcMain, _KE);
            _ebCommon.ebSpecInf = ebSpecInf;
            _ebCommon.ebStore = ebStore;
            _ebCommon.ebDescTmpl = ebDescTmpl;
            _ebCommon.ebShpDom = ebShpDom;
            _ebCommon.ebShpInt = ebShpInt;
            // All five sections are handed to _ebCommon before any of its methods run.
            _ebCommon.CreateSectionButtons(toolTip1);

            // Finalize the international shipping section
            ebShpInt.FinalizeInit();

            // Init the various grids
            ebShpDom.InitGrids();
            ebShpInt.InitGrids();
            ebStore.InitGrids();
            // The data source is set before PopulateStoreCategsMap is called below.
            ebStore.setStoreCategDataSource(_mcMain);

            // Populate the grids
            _ebCommon.PopulateShipppingGrids();
            ebStore.PopulateStoreCategsMap();

            // Setup the sections objects
            _kf = new KollapseHelper(flowLayoutPanel1);

            _kf.AddKap(ebSpecInf.kap);
            _kf.AddKap(ebShpDom.kap);
            _kf.AddKap(ebShpInt.kap);
            _kf.AddKap(ebDescTmpl.kap);
            _kf.AddKap(ebStore.kap);

            ebSpecInf.UpdateEbayKapTitle();

            ebSpecInf.CanUS.TextChanged += new EventHandler(txtCanUS_TextChanged);
            ebSpecInf.bEbaySite.Click += new EventHandler(btnEbaySite_Click);

            // Filter the list with the cards we will work on
            _cards = new List<eBayCard>(cards.Length);
            // Cards failing the test are dropped, so the label count and the queued tasks cover
            // only kept cards; each one counts 4 seconds in the estimate, e.g. 28547 cards give
            // 28547 * 4 / 3600 = 31.72 hours.
            foreach (eBayCard card in cards)
            {
                if (card.CardStatus == "EBF" && card.status == "FIXED")
                {
                    _cards.Add(card);
                }
            }

            // Information string
            labelBMStat.Text = string.Format(lm.GetAppText("BMStat"), _cards.Count, (_cards.Count * 4.0 / 3600.0).ToString("F2"));

            // Now we can update it
            lm.SetControlsText(this);

            // Set last, after the title and labels are built.
            _loaded = true;

        }



        // ****** EVENTS ********

        // CanUS changed event
        private void txtCanUS_TextChanged(object sender, EventArgs e)
        {
            // Ignore if form not yet initialized, i.e. creating control due to initlizecompoonent
            if (_loaded == true)
            {
                // Update kap title
                ebSpecInf.UpdateEbayKapTitle();
            }
        }

        /// <summary>
        /// Copies the screen into _KE before the site dialog opens, and keeps the old site to
        /// compare with afterwards; if the dialog is cancelled or the same site is picked, the
        /// sections are left as they are.
        /// </summary>
        private void btnEbaySite_Click(object sender, EventArgs e)
        {
            int oldSite = _KE.EBSiteCodeAsInt;

            _ebCommon.UpdateKEFromScreen();

            // Get the type of site
            Pelritix.eBaySite ebSitesFrm = new Pelritix.eBaySite(_KE);

            if (ebSitesFrm.ShowDialog() == DialogResult.OK && oldSite != _KE.EBSiteCodeAsInt)
            {
                // Shipping rows are emptied before the grids are refilled for the new site.
                ebShpDom.ShpDom.RowCount = 0;
                ebShpInt.ShpInt.RowCount = 0;

                ebSpecInf.bEbaySite.Text = "Site: " + _KE.DictionnaryMan.getValFromKey("eBaySites", _KE.EBSiteCodeAsInt.ToString());

                // LocalMoney is the site's currency symbol followed by its fixer code.
                ebSpecInf.FixerCode = _KE.ebInt.GetCurrencyFixer(_KE.EBSiteCodeAsInt);
                ebSpecInf.LocalMoney = _KE.ebInt.GetCurrencySymbol(_KE.EBSiteCodeAsInt) + ebSpecInf.FixerCode;

                ebShpDom.setCombineColsDataSource();
                ebShpInt.setCombineColsDataSource();

                // From previous and currency selected above
                _ebCommon.PopulateShipppingGrids();

                // Show conversion only for site 0
                ebSpecInf.ShowUS2CanCnv(_KE.EBSiteCodeAsInt == 0);

                // Final update context
                _ebCommon.UpdateKEFromScreen();
            }
        }

        private void eBayBatchModify_Load(object sender, EventArgs e)
        {
            ValrovexUIHelper.WorkDone();
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {

            // Do the checks
            if (!_ebCommon.ValidateScreenData())
                return;

            // Answering No leaves the dialog open with nothing written.
            if (ValrovexUIHelper.Question(string.Format(lm.GetAppText("BMConf"), _cards.Count), MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }

            ValrovexUIHelper.ShowWork();

            _ebCommon.UpdateKEFromScreen();

            // EndTransaction is reached only if every upsert returns without throwing.
            using (SqlCeTransaction tx = _mcMain.EBayDB.GetTransaction())
            {
                foreach (eBayCard card in _cards)
                {
                    // Each task is keyed by the card's guid and carries no payload; the chosen
                    // options stay in _KE.
                    eBayTask item = new eBayTask(card.card.guid, "MODIFY", null);
                    _mcMain.EBayDB.UpsertEbayTask(item , tx);
                }

                // Reset error stats
                _mcMain.EBayDB.UpsertEbayTask(Guid.Empty, "RESETERR", null, tx);

                _mcMain.EBayDB.EndTransaction(tx);
            }

            ValrovexUIHelper.WorkDone();
            // Setting DialogResult closes the modal dialog and returns OK to the caller.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
