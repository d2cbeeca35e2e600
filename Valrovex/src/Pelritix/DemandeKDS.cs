/*
 * Shows a dialog that asks the user to confirm a card documentation request, charges credits for
 * it, and closes through DialogResult. The constructor works out the credit cost and an estimated
 * duration from the counts passed in. It then picks one of two layouts: a Pro layout with four
 * condition checkboxes, or a shorter one whose OK button only opens the site. On OK, the cards
 * must first share one category. Then a FREEDOC seller's request goes straight to the server
 * notification, while other sellers must have credits deducted before the notification is sent.
 * _mcMain must be set before InitializeComponent runs, and _TotalCreditsRequired links the
 * constructor, the OK handler and the credit checks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;

using HttpClientService = global::PelritixLib.HttpClientService;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Valrovex.Helpers;
using log4net;

namespace Valrovex.Pelritix
{

    /// <summary>
    /// Stores the array exactly as passed, not a copy.
    /// </summary>
    public class InvoicesChangedArgs : EventArgs
    {
        private Guid[] _OrderIds;
        public InvoicesChangedArgs(Guid[] Ids)
        {
            _OrderIds = Ids;
        }

        /// <summary>
        /// The getter and setter hand out and replace the same array reference, so a handler that
        /// changes an element changes what every other handler sees.
        /// </summary>
        public Guid[] OrderIds
        {
            get
            {
                return _OrderIds;
            }
            set
            {
                _OrderIds = value;
            }
        }
    }

    public class DemandeKDS : CustomFontBaseForm
    {
        /// <summary>
        /// The logger is named after the declaring type; DeductWebCredits uses it to record each
        /// amount it deducts.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Supplies the seller, the per-document credit rates in km, and the wrt credit calls. It
        /// is dereferenced in the constructor and in InitializeComponent, so it cannot be null.
        /// </summary>
        private MCMain _mcMain;
        private int _TotalCreditsRequired;
        /// <summary>
        /// Starts false, so the first buy-credits click opens the purchase page rather than
        /// querying the balance.
        /// </summary>
        private bool _checkCredits;
        /// <summary>
        /// Holds "Unknown" when no card passes the filter; in that case IsSamecategoryForAllCards
        /// also fails, so this value never reaches the notification.
        /// </summary>
        private string _groupCategory;
        private int _nbCardsToDocument;
        /// <summary>
        /// Kept by reference and filtered again when OK is clicked, so changes made to the list
        /// after construction affect the category check.
        /// </summary>
        private List<Card> _cards;

        /// <summary>
        /// The setter lets a caller change the cost after construction; the OK handler and
        /// VerifyCredits use whatever value is held at that moment.
        /// </summary>
        public int TotalCreditsRequired
        {
            get
            {
                return _TotalCreditsRequired;
            }
            set
            {
                _TotalCreditsRequired = value;
            }
        }

        public DemandeKDS(MCMain mcMain, int nbDescription, int nbProducts, List<Card> cards)
        {
            _mcMain = mcMain;
            // The category sent to the server comes from the first of the filtered cards checked
            // in IsSamecategoryForAllCards.
            _groupCategory = (cards != null && cards.Any(p => p.ActualSaleStatus != "ASK" && p.SaleStatus == "ASK")) ? cards.First(p => p.ActualSaleStatus != "ASK" && p.SaleStatus == "ASK").category : 
                String.Format("Unknown");
            _nbCardsToDocument = nbProducts;
            _cards = cards;

            // InitializeComponent reads _mcMain to decide whether to add the condition checkboxes,
            // so _mcMain must be assigned before this call.
            InitializeComponent();

            // Runs before the branch below, so the texts assigned there replace whatever this call
            // set on those controls.
            LanguageManager.Instance.SetControlsText(this);


            // Cost is descriptions times the basic rate plus products times the product rate. For
            // example, 3 × 2 + 1 × 5 = 11 credits.
            _TotalCreditsRequired = (int)nbDescription * _mcMain.km.CreditForBasicDoc + (int)nbProducts * _mcMain.km.CreditForProductDoc;




            // The Pro layout keeps the designer size of 706 by 653 with the checkboxes. The other
            // layout has no checkboxes, so it shrinks the form and moves the buttons, the link and
            // the status line up into the freed space.
            if (MCHelpers.IsProProduct(_mcMain.seller))
            {
                // Normal KDS identified

                lbKDSSorry.Text = LanguageManager.Instance.GetAppText("lbKDSGreat");
                lbKDSNeedBelvonoPro.Text = LanguageManager.Instance.GetAppText("lbKDSBelvonoPro");
                kFabOk.Text = LanguageManager.Instance.GetAppText("kFabOk");

                lbConditionsCheckBoxlistMessage.Text = LanguageManager.Instance.GetAppText("lbConditionsCheckBoxlistMessage");
                checkBoxCondition1.Text = LanguageManager.Instance.GetAppText("aiDocumentationCheckBoxCondition1");
                checkBoxCondition2.Text = LanguageManager.Instance.GetAppText("aiDocumentationCheckBoxCondition2");
                checkBoxCondition3.Text = LanguageManager.Instance.GetAppText("aiDocumentationCheckBoxCondition3");
                checkBoxCondition4.Text = LanguageManager.Instance.GetAppText("aiDocumentationCheckBoxCondition4");

                lbWebComm.Text = LanguageManager.Instance.GetAppText("lbWebComm");
            }
            else
            {
                // No need for Pro, then trick here by using lower buttons and positions

                this.labelBg.Size = new Size(706, 358); // ... for top buttons
                this.kFabOk.Location = new Point(213, 294); // ... for top buttons
                this.kFabCancel.Location = new Point(63, 294); // ... for top buttons
                this.lbDisclaimers.Location = new Point(252, 263); // ... for top buttons
                // Cuts the designer height of 653 to 353; the background label is resized to 358
                // just above so it still fills the smaller client area.
                this.ClientSize = new Size(706, 353);

                this.lbWebComm.Location = new Point(10, 345); // ... for top buttons
                lbWebComm.Text = ".";
                lbWebComm.ForeColor = System.Drawing.Color.DarkRed;

                // Moves the message down from its designer y of 126 into the space the condition
                // text would have used.
                this.lbNeedBelvonoProMessage.Location = new Point(17, 156);

                lbKDSSorry.Text = LanguageManager.Instance.GetAppText("lbKDSSorry");
                lbKDSNeedBelvonoPro.Text = LanguageManager.Instance.GetAppText("lbKDSNeedBelvonoPro");

                kFabOk.Text = LanguageManager.Instance.GetAppText("kFabNeedBelvonoPro");
            }

            lbDisclaimers.Text = LanguageManager.Instance.GetAppText("lbDisclaimers");
            lbIdentificationSystem.Text = LanguageManager.Instance.GetAppText("lbIdentificationSystem");

            string sDuration = "";
            // Each description is estimated at 30 seconds. For example, 5 descriptions give 150 s,
            // shown as "3 min" because leftover seconds round up to the next minute.
            TimeSpan duration = new TimeSpan(0, 0, 0, (int)nbDescription * 30);

            // If nbDescription is 0 or negative, no branch matches and sDuration stays empty.
            if (nbDescription == 1)
                sDuration = String.Format("{0} sec", duration.TotalSeconds.ToString());
            else if (nbDescription >= 2 && nbDescription <= 119)
            {
                // Minutes is the minutes component, not the total; below 120 descriptions the
                // total stays under 3600 s, so the two are equal. For example, 3 descriptions give
                // 90 s: Minutes is 1, Seconds is 30, and the text is "2 min".
                var m = duration.Minutes;
                // 119 descriptions is the largest case here: 3570 s is 59 min 30 s, which is shown
                // as "60 min".
                sDuration = String.Format("{0} min", (duration.Seconds > 0) ? ++m : m);
            }
            else if (nbDescription >= 120)
            {
                // 120 descriptions give 3600 s, which is shown as "1 hr" with no minute or second
                // parts.
                sDuration = String.Format("{0} hr", duration.Hours.ToString());
                // For example, 125 descriptions give 3750 s, which is 1 hr 2 min 30 s. Each
                // non-zero part is appended, giving "1 hr 2 min 30 sec".
                if (duration.Minutes > 0)
                    sDuration += String.Format(" {0} min", duration.Minutes.ToString());
                if (duration.Seconds > 0)
                    sDuration += String.Format(" {0} sec", duration.Seconds.ToString());
            }

            // The localized text receives the description count as {0} and the duration text as
            // {1}, which may be empty.
            lbNeedBelvonoProMessage.Text = String.Format(LanguageManager.Instance.GetAppText("lbSubmitAICardsMsg")
                , (nbDescription).ToString(), sDuration.ToString());
        }

        /// <summary>
        /// Marks the link as visited and opens the site page through the shell.
        /// </summary>
        protected void DisclaimersLabelText_Click(object sender, EventArgs e)
        {
            lbDisclaimers.LinkVisited = true;

            Process.Start("https://home.cardsite.example/");
        }

        /// <summary>
        /// For a non-Pro seller the button only opens the site, and the dialog stays open with
        /// DialogResult unchanged. The Pro path goes through the category check, then the FREEDOC
        /// branch or the credit deduction.
        /// </summary>
        private void kFabOk_Click(object sender, EventArgs e)
        {
            if (!MCHelpers.IsProProduct(_mcMain.seller))
            {
                Process.Start("https://home.cardsite.example/");
                return;
            }
            // The button is disabled while the request is processed. On a category mismatch it
            // stays disabled and the dialog cancels.
            kFabOk.Enabled = false;
            if (!IsSamecategoryForAllCards())
            {
                ValrovexUIHelper.MsgBoxError(LanguageManager.Instance.GetAppText("notSameCardsCategoryToDocument"));
                DialogResult = DialogResult.Cancel;
                kFabOk.Enabled = false;
            }
            else if (_mcMain.seller.webProducts.HaveProduct("FREEDOC"))
            {

                // This call is not awaited, so the dialog closes without waiting for the
                // notification. Under the FREEDOC plan no credits are deducted.
                Task.Run(() => _mcMain.seller.apiCallService.AIIdentifiedCardsNotificationAsync(_TotalCreditsRequired, HttpClientService.Helpers.PelritixLibHelper.ConvertToClientGroupCategory(_groupCategory)));

                DialogResult = DialogResult.OK;
                kFabOk.Enabled = true;
            }
            else
            {
                // Deduct web credits
                if (DeductWebCredits(_TotalCreditsRequired))
                {
                    // Notifie Web piece
                    Task.Run(() => _mcMain.seller.apiCallService.AIIdentifiedCardsNotificationAsync(_TotalCreditsRequired, HttpClientService.Helpers.PelritixLibHelper.ConvertToClientGroupCategory(_groupCategory)));

                    // DialogResult is set only after a successful deduction. On failure the dialog
                    // stays open with the button re-enabled so the user can retry.
                    DialogResult = DialogResult.OK;
                }
                // The button is re-enabled whether or not the deduction succeeded.
                kFabOk.Enabled = true;
            }

            // Setting DialogResult to OK closes a modal form, so this message appears just before
            // the form closes.
            if (DialogResult == DialogResult.OK)
            {
                ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("DoDoc"));
            }
        }

        /// <summary>
        /// Uses the same filter as the constructor's _groupCategory, so when this returns true, the
        /// category sent to the server is the one category every filtered card shares.
        /// </summary>
        private bool IsSamecategoryForAllCards()
        {
            // Only cards whose SaleStatus is "ASK" while ActualSaleStatus is not are counted. They
            // must share exactly one category, and if none match the count is 0 and the check
            // fails. _cards must not be null here.
            return _cards.Where(p => p.ActualSaleStatus != "ASK" && p.SaleStatus == "ASK").Select(p => p.category).Distinct().ToList().Count == 1;
        }

        /// <summary>
        /// Closes without any server call and without touching credits.
        /// </summary>
        private void kFabCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void btnBuyCredits_Click(object sender, EventArgs e)
        {
            // Clicks alternate: the first opens the credits purchase page, the next asks the
            // server for the current balance, and so on.
            if (!_checkCredits)
            {
                Process.Start(ValrovexMain.CreditsUrl);
            }
            else
            {
                AskForWebCreditsAvailable();
            }
            _checkCredits = !_checkCredits;
        }

        /// <summary>
        /// True when the credits available cover the cost, or when the seller has FREEDOC whatever
        /// the balance. For example, 10 credits available against 11 required gives false unless
        /// FREEDOC is held.
        /// </summary>
        private bool VerifyCredits()
        {
            return _mcMain.seller.CreditsAvailable >= _TotalCreditsRequired || _mcMain.seller.webProducts.HaveProduct("FREEDOC");
        }

        private void AskForWebCreditsAvailable()
        {
            // The previous WebCredits value is captured so it can be compared with the count the
            // server returns.
            int OldWebCredits = _mcMain.seller.WebCredits;
            lbWebComm.Text = LanguageManager.Instance.GetAppText("KDSVerCr");
            // The form is disabled during the synchronous server call so no other input is
            // accepted.
            this.Enabled = false;
            int credits = _mcMain.wrt.GetAvailableCredits(_mcMain.seller);
            // The status line shows the seller's credit details as read after the server call.
            lbWebComm.Text = _mcMain.seller.WebCreditsDetails;
            // The wait message is shown only when credits are still short and the server returned
            // the same count as before.
            if (!VerifyCredits() && OldWebCredits == credits)
            {
                // No new communication with server, prevent user to make many request of savings and updates
                ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("PPWait"));
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Returns the result of wrt.DeductCredits unchanged. On failure it adds the service's last
        /// error to the warning text. On success it fetches the balance again.
        /// </summary>
        private Boolean DeductWebCredits(int NbWebRequired)
        {
            // The status text is saved here and restored after the deduction, whatever the
            // outcome.
            string sStoreMsg = lbWebComm.Text;
            lbWebComm.Text = LanguageManager.Instance.GetAppText("KDSDeduct");
            // The whole form is disabled during the synchronous deduction so that no second click
            // can start another one.
            this.Enabled = false;
            log.Info("Deduct web credits " + NbWebRequired.ToString());
            Boolean fOk = _mcMain.wrt.DeductCredits(NbWebRequired);
            if (!fOk)
            {
                ValrovexUIHelper.MsgBoxWarn(LanguageManager.Instance.GetAppText("KDSWebFail") + Environment.NewLine + _mcMain.wrt.GetLastError);
            }
            else
            {
                // The balance is refreshed after a successful deduction so the seller's credit
                // values reflect it.
                _mcMain.wrt.GetAvailableCredits(_mcMain.seller);
            }
            this.Enabled = true;
            lbWebComm.Text = sStoreMsg;
            return fOk;
        }

        private void checkBoxCondition_CheckedChanged(object sender, EventArgs e)
        {
            // OK is enabled only when all four conditions are checked and credits suffice. Because
            // the boxes start checked, this handler runs only after the user changes one.
            kFabOk.Enabled = checkBoxCondition1.Checked &&
                             checkBoxCondition2.Checked &&
                             checkBoxCondition3.Checked &&
                             checkBoxCondition4.Checked &&
                             VerifyCredits();
        }

        /// <summary>
        /// InitializeComponent never assigns components, so here only base.Dispose releases the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label labelFooter;
        private Label labelBg;
        private Label lbKDSSorry;
        private Label lbKDSNeedBelvonoPro;
        private kFaButton kFabOk;
        private kFaButton kFabCancel;
        private Label lbIdentificationSystem;
        private LinkLabel lbDisclaimers;

        /// <summary>
        /// Shows the description count and duration message in both layouts, not only the Pro
        /// prompt.
        /// </summary>
        private Label lbNeedBelvonoProMessage;
        private Label lbConditionsCheckBoxlistMessage;
        /// <summary>
        /// Shared status line: balance queries overwrite it, and DeductWebCredits saves it and puts
        /// it back.
        /// </summary>
        private Label lbWebComm;
        /// <summary>
        /// The four condition boxes all start checked and are added to the form only for a Pro
        /// seller.
        /// </summary>
        private CheckBox checkBoxCondition1;
        private CheckBox checkBoxCondition2;
        private CheckBox checkBoxCondition3;
        private CheckBox checkBoxCondition4;

        /// <summary>
        /// Reads _mcMain.seller to decide whether the condition controls are added. Controls added
        /// earlier sit higher in the z-order, so labelBg and labelFooter, added last, stay behind
        /// every other control.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.labelBg = new System.Windows.Forms.Label();
            this.labelFooter = new System.Windows.Forms.Label();
            this.lbKDSSorry = new System.Windows.Forms.Label();
            this.lbKDSNeedBelvonoPro = new System.Windows.Forms.Label();
            this.lbIdentificationSystem = new System.Windows.Forms.Label();
            this.lbNeedBelvonoProMessage = new System.Windows.Forms.Label();
            this.lbConditionsCheckBoxlistMessage = new System.Windows.Forms.Label();
            this.lbWebComm = new System.Windows.Forms.Label();
            this.lbDisclaimers = new System.Windows.Forms.LinkLabel();
            this.kFabCancel = new Valrovex.PelritixUILib.kFaButton();
            this.kFabOk = new Valrovex.PelritixUILib.kFaButton();
            this.checkBoxCondition1 = new System.Windows.Forms.CheckBox();
            this.checkBoxCondition2 = new System.Windows.Forms.CheckBox();
            this.checkBoxCondition3 = new System.Windows.Forms.CheckBox();
            this.checkBoxCondition4 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Gainsboro;
            this.label1.Font = this.CreateCustomFont(36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.DarkOrange;
            this.label1.Location = new System.Drawing.Point(136, -1);
            this.label1.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.label1.Size = new System.Drawing.Size(80, 80);
            this.label1.TabIndex = 2;
            this.label1.Text = "\uF0D0";
            // 
            // labelBg
            // 
            this.labelBg.BackColor = System.Drawing.Color.Gainsboro;
            this.labelBg.Font = this.CreateCustomFont(36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBg.ForeColor = System.Drawing.Color.DarkOrange;
            this.labelBg.Location = new System.Drawing.Point(0, 0);
            this.labelBg.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.labelBg.Name = "labelBg";
            this.labelBg.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.labelBg.Size = new System.Drawing.Size(706, 658);
            this.labelBg.TabIndex = 1999;
            // 
            // labelFooter
            // 
            this.labelFooter.BackColor = System.Drawing.Color.Silver;
            this.labelFooter.Font = this.CreateCustomFont(36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFooter.ForeColor = System.Drawing.Color.DarkOrange;
            this.labelFooter.Location = new System.Drawing.Point(0, 639);
            this.labelFooter.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.labelFooter.Name = "labelFooter";
            this.labelFooter.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.labelFooter.Size = new System.Drawing.Size(1664, 639);
            this.labelFooter.TabIndex = 1;
            // 
            // lbKDSSorry
            // 
            this.lbKDSSorry.AutoSize = true;
            this.lbKDSSorry.BackColor = System.Drawing.Color.Gainsboro;
            this.lbKDSSorry.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbKDSSorry.ForeColor = System.Drawing.Color.DarkOrange;
            this.lbKDSSorry.Location = new System.Drawing.Point(135, 78);
            this.lbKDSSorry.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lbKDSSorry.Name = "lbKDSSorry";
            this.lbKDSSorry.Size = new System.Drawing.Size(77, 20);
            this.lbKDSSorry.TabIndex = 3;
            this.lbKDSSorry.Text = "SORRY!";
            // 
            // lbKDSNeedBelvonoPro
            // 
            this.lbKDSNeedBelvonoPro.AutoSize = true;
            this.lbKDSNeedBelvonoPro.BackColor = System.Drawing.Color.Gainsboro;
            this.lbKDSNeedBelvonoPro.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbKDSNeedBelvonoPro.ForeColor = System.Drawing.Color.Black;
            this.lbKDSNeedBelvonoPro.Location = new System.Drawing.Point(220, 78);
            this.lbKDSNeedBelvonoPro.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lbKDSNeedBelvonoPro.Name = "lbKDSNeedBelvonoPro";
            this.lbKDSNeedBelvonoPro.Size = new System.Drawing.Size(158, 20);
            this.lbKDSNeedBelvonoPro.TabIndex = 4;
            this.lbKDSNeedBelvonoPro.Text = "lbKDSNeedBelvonoPro";
            // 
            // lbIdentificationSystem
            // 
            this.lbIdentificationSystem.BackColor = System.Drawing.Color.Gainsboro;
            this.lbIdentificationSystem.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbIdentificationSystem.Location = new System.Drawing.Point(216, 17);
            this.lbIdentificationSystem.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lbIdentificationSystem.Name = "lbIdentificationSystem";
            this.lbIdentificationSystem.Size = new System.Drawing.Size(380, 60);
            this.lbIdentificationSystem.TabIndex = 5;
            this.lbIdentificationSystem.Text = "lbIdentificationSystem";
            // 
            // lbNeedBelvonoProMessage
            // 
            this.lbNeedBelvonoProMessage.BackColor = System.Drawing.Color.Gainsboro;
            this.lbNeedBelvonoProMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbNeedBelvonoProMessage.Location = new System.Drawing.Point(17, 126);
            this.lbNeedBelvonoProMessage.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lbNeedBelvonoProMessage.Name = "lbNeedBelvonoProMessage";
            this.lbNeedBelvonoProMessage.Size = new System.Drawing.Size(672, 70);
            this.lbNeedBelvonoProMessage.TabIndex = 6;
            this.lbNeedBelvonoProMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbConditionsCheckBoxlistMessage
            // 
            this.lbConditionsCheckBoxlistMessage.BackColor = System.Drawing.Color.Gainsboro;
            this.lbConditionsCheckBoxlistMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbConditionsCheckBoxlistMessage.Location = new System.Drawing.Point(17, 196);
            this.lbConditionsCheckBoxlistMessage.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lbConditionsCheckBoxlistMessage.Name = "lbConditionsCheckBoxlistMessage";
            this.lbConditionsCheckBoxlistMessage.Size = new System.Drawing.Size(672, 35);
            this.lbConditionsCheckBoxlistMessage.TabIndex = 15;
            this.lbConditionsCheckBoxlistMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lbConditionsCheckBoxlistMessage.Text = "lbConditionsCheckBoxlistMessage";
            // 
            // lbWebComm
            // 
            this.lbWebComm.BackColor = System.Drawing.Color.Gainsboro;
            this.lbWebComm.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbWebComm.Location = new System.Drawing.Point(63, 480);
            this.lbWebComm.ForeColor = System.Drawing.Color.Black;
            this.lbWebComm.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lbWebComm.Name = "lbWebComm";
            this.lbWebComm.Size = new System.Drawing.Size(600, 40);
            this.lbWebComm.TabIndex = 10;
            this.lbWebComm.Text = "lbWebComm";
            // 
            // checkBoxCondition1
            // 
            this.checkBoxCondition1.AutoSize = true;
            this.checkBoxCondition1.Checked = true;
            this.checkBoxCondition1.BackColor = System.Drawing.Color.Gainsboro;
            this.checkBoxCondition1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxCondition1.Location = new System.Drawing.Point(150, 250);
            this.checkBoxCondition1.Name = "aiDocumentationCheckBoxCondition1";
            this.checkBoxCondition1.Size = new System.Drawing.Size(316, 20);
            this.checkBoxCondition1.TabIndex = 11;
            this.checkBoxCondition1.Text = "#aiDocumentationCheckBoxCondition1";
            this.checkBoxCondition1.UseVisualStyleBackColor = true;
            this.checkBoxCondition1.CheckedChanged += new System.EventHandler(this.checkBoxCondition_CheckedChanged);
            // 
            // checkBoxCondition2
            // 
            this.checkBoxCondition2.AutoSize = true;
            this.checkBoxCondition2.Checked = true;
            this.checkBoxCondition2.BackColor = System.Drawing.Color.Gainsboro;
            this.checkBoxCondition2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxCondition2.Location = new System.Drawing.Point(150, 290);
            this.checkBoxCondition2.Name = "aiDocumentationCheckBoxCondition2";
            this.checkBoxCondition2.Size = new System.Drawing.Size(316, 20);
            this.checkBoxCondition2.TabIndex = 12;
            this.checkBoxCondition2.Text = "@aiDocumentationCheckBoxCondition2";
            this.checkBoxCondition2.UseVisualStyleBackColor = true;
            this.checkBoxCondition2.CheckedChanged += new System.EventHandler(this.checkBoxCondition_CheckedChanged);
            // 
            // checkBoxCondition3
            // 
            this.checkBoxCondition3.AutoSize = true;
            this.checkBoxCondition3.Checked = true;
            this.checkBoxCondition3.BackColor = System.Drawing.Color.Gainsboro;
            this.checkBoxCondition3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxCondition3.Location = new System.Drawing.Point(150, 330);
            this.checkBoxCondition3.Name = "aiDocumentationCheckBoxCondition3";
            this.checkBoxCondition3.Size = new System.Drawing.Size(316, 20);
            this.checkBoxCondition3.TabIndex = 13;
            this.checkBoxCondition3.Text = "aiDocumentationCheckBoxCondition3";
            this.checkBoxCondition3.UseVisualStyleBackColor = true;
            this.checkBoxCondition3.CheckedChanged += new System.EventHandler(this.checkBoxCondition_CheckedChanged);
            // 
            // checkBoxCondition4
            // 
            this.checkBoxCondition4.AutoSize = false;
            this.checkBoxCondition4.Checked = true;
            this.checkBoxCondition4.BackColor = System.Drawing.Color.Gainsboro;
            this.checkBoxCondition4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxCondition4.Location = new System.Drawing.Point(150, 370);
            this.checkBoxCondition4.Name = "aiDocumentationCheckBoxCondition4";
            this.checkBoxCondition4.Size = new System.Drawing.Size(450, 90);
            this.checkBoxCondition4.TabIndex = 14;
            this.checkBoxCondition4.Text = "aiDocumentationCheckBoxCondition4";
            this.checkBoxCondition4.UseVisualStyleBackColor = true;
            this.checkBoxCondition4.CheckedChanged += new System.EventHandler(this.checkBoxCondition_CheckedChanged);
            // 
            // lbDisclaimers
            // 
            this.lbDisclaimers.BackColor = System.Drawing.Color.Gainsboro;
            this.lbDisclaimers.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDisclaimers.ForeColor = System.Drawing.Color.Blue;
            this.lbDisclaimers.Location = new System.Drawing.Point(252, 550);
            this.lbDisclaimers.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lbDisclaimers.Name = "lbDisclaimers";
            this.lbDisclaimers.Size = new System.Drawing.Size(380, 28);
            this.lbDisclaimers.TabIndex = 7;
            this.lbDisclaimers.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.DisclaimersLabelText_Click);
            // 
            // kFabCancel
            // 
            this.kFabCancel.FaText = "\uF057";
            this.kFabCancel.Location = new System.Drawing.Point(63, 600);
            this.kFabCancel.Name = "kFabCancel";
            this.kFabCancel.Size = new System.Drawing.Size(141, 35);
            this.kFabCancel.TabIndex = 8;
            this.kFabCancel.Text = "#Cancel";
            this.kFabCancel.Click += new System.EventHandler(this.kFabCancel_Click);
            // 
            // kFabOk
            // 
            this.kFabOk.FaText = "\uF058";
            this.kFabOk.Location = new System.Drawing.Point(213, 600);
            this.kFabOk.Name = "kFabOk";
            this.kFabOk.Size = new System.Drawing.Size(430, 35);
            this.kFabOk.TabIndex = 9;
            this.kFabOk.Text = "Save and close";
            this.kFabOk.Enabled = true;
            this.kFabOk.Click += new System.EventHandler(this.kFabOk_Click);
            // 
            // DemandeKDS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(706, 653);
            this.Controls.Add(this.lbWebComm);
            this.Controls.Add(this.lbNeedBelvonoProMessage);
            this.Controls.Add(this.lbDisclaimers);
            this.Controls.Add(this.lbIdentificationSystem);
            if (MCHelpers.IsProProduct(_mcMain.seller))
            {
                this.Controls.Add(this.checkBoxCondition1);
                this.Controls.Add(this.checkBoxCondition2);
                this.Controls.Add(this.checkBoxCondition3);
                this.Controls.Add(this.checkBoxCondition4);
                this.Controls.Add(this.lbConditionsCheckBoxlistMessage);
            }
            this.Controls.Add(this.kFabCancel);
            this.Controls.Add(this.kFabOk);
            this.Controls.Add(this.lbKDSNeedBelvonoPro);
            this.Controls.Add(this.lbKDSSorry);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelBg);
            this.Controls.Add(this.labelFooter);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DemandeKDS";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "@KDSKDS";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
