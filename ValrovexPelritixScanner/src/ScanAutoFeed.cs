/*
 * Runs duplex automatic-feeder card scanning through the Vintasoft TWAIN device held in
 * _mcScan.ScanSess. Load picks a scanner profile from the device product name and wires the device
 * events. doScan writes capabilities and calls Acquire; each ImageAcquired page then goes through
 * ManageNewImage, which uses isRecto to alternate front and back so that two pages make one card.
 * A card's data lives in _feederManager.cards and its thumbnail in cpMan under the same integer
 * index, so every remove, switch and rotate touches both. timer1 polls ContinuerAfterScan to start
 * the next batch or close the section, and Save persists the cards, resets both stores and
 * advances the storage box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Emgu.CV;
using Emgu.CV.Structure;
using Emgu.CV.CvEnum;
using Vintasoft.Twain;

using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Valrovex.DB;
using Valrovex.Properties;
using System.IO;
using Cyotek.Windows.Forms;
using System.Threading.Tasks;

namespace Valrovex.Pelritix.Scanner
{
    public partial class ScanAutoFeed : CustomFontBaseForm
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const float PIXELS_PER_MM = 11.811024f;

        /// <summary>
        /// Shared scan context. The form reads the device, QR decoder and ini settings from it, and
        /// it both reads and replaces ScanSess.commonInfos, which seeds every new card.
        /// </summary>
        private MCScan _mcScan;
        /// <summary>
        /// Per-face rotation for pages still to be scanned: index 0 is the front and index 1 is the
        /// back. Values are 0, 90, 180 or -90 as set by setPageRotation, and RotateIfNeeded applies
        /// them to each new page. Cards already scanned are not affected.
        /// </summary>
        private int[] _pageRotation = new int[2];
        /// <summary>
        /// Chosen in Load from the product name. doScan uses it to pick the DoScan_ capability set
        /// and to decide the page count passed to ScannerSetBasicSettings.
        /// </summary>
        private SupportedAutoFeeders _actualScanner;
        /// <summary>
        /// Margin passed to SetRecto/SetVerso with every page. Load replaces it per scanner
        /// profile, and cbBlackBorder_CheckedChanged switches it between 0 and 47.244094.
        /// </summary>
        private float _margin = 10;
        /// <summary>
        /// When true, every DoScan_ method that handles borders ends with FiBlackBorderMode(true);
        /// when false it starts with FiBlackBorderMode(false). It is set by the PaperStreamFi6130Z
        /// profile and mirrors cbBlackBorder.
        /// </summary>
        private bool _fiBlackBorder;
        /// <summary>
        /// Passed as the value of capability 4434 by the SP1130 and PaperStreamFi6130 setups.
        /// </summary>
        private bool _AutomaticRotation;
        /// <summary>
        /// Set by the CropCard button and cleared by EndCropperMode. While false, the corner
        /// overlay is not painted and UpdateImageFromCorners does nothing.
        /// </summary>
        private bool _cropperModeActive;
        private Button _buttonCropCard;
        /// <summary>
        /// Scale between card-box coordinates and zoom-image coordinates. InitCropperMode
        /// multiplies by it and UpdateImageFromCorners divides by it, so the two stay inverse; at 1
        /// both spaces coincide.
        /// </summary>
        private double _prescale = 1;
        private ValrovexUiUtil _kuiu = new ValrovexUiUtil();
        /// <summary>
        /// Created in Load, not in the constructor, so any code that uses it needs the form to be
        /// loaded first. Its card indices must match the keys of _feederManager.cards.
        /// </summary>
        private CardPanelManager cpMan;
        /// <summary>
        /// Indexed [rotation, face]: row 0 is RotLeft, row 1 Rot180, row 2 RotRight; column 0 holds
        /// the front (R_) buttons and column 1 the back (V_) buttons. setPageRotation uses it to
        /// highlight the active choice.
        /// </summary>
        private Button[,] _buttonsAction = new Button[3, 2];
        private CardFeederManager _feederManager;
        /// <summary>
        /// Group attached to every card created next. It is replaced in the constructor, in
        /// btnInfos_Click, and when a valid QR separator page is read.
        /// </summary>
        private GroupOfCards _actualGroup;
        /// <summary>
        /// Set when a front page turned out to be a QR separator, or when a front page failed
        /// before opening a card. The back page that follows is then dropped instead of being
        /// attached to the previous card.
        /// </summary>
        private bool _lastImageIsQRCode;
        /// <summary>
        /// Index of the card opened by the latest front page; the next back page is stored on this
        /// card.
        /// </summary>
        private int _lastIdx;

        /// <summary>
        /// True when the next acquired page is a front. doScan sets it to true before every batch,
        /// and ManageNewImage flips it after each page.
        /// </summary>
        private bool isRecto;
        /// <summary>
        /// Card budget of the current scan, clamped to at least 1 by doScan and checked by
        /// twainCtrl_ScanCloseRequest.
        /// </summary>
        private int _maxPages;
        private Button _buttonErrOnly;
        private Button _buttonSwitchNext;
        /// <summary>
        /// When true, the first page of each pair is stored as the back and the second as the
        /// front. Toggled by the NextSwitchFB button.
        /// </summary>
        private bool _doSwitchNext;
        /// <summary>
        /// Card indices flagged by the last VerifySizes that found errors; null until errors are
        /// first found.
        /// </summary>
        private int[] _possibleErrors;

        /// <summary>
        /// Top-left positions of the four corner markers in zoom-image coordinates. The centre of
        /// each marker sits on one corner of the card box.
        /// </summary>
        private Point[] _corners = new Point[] { new Point(), new Point(), new Point(), new Point() };
        /// <summary>
        /// Changed through UpdateUIAccordingToStatus, except in twainCtrl_ScanCancelled, which sets
        /// it directly so that ContinuerAfterScan performs the switch to SectionComplete later.
        /// </summary>
        private AutoFeederScanStatus _status;
        private bool _ScanningInProgress;
        /// <summary>
        /// With ShowUI set to 1, the driver dialog appears only on the first scan. It is set again
        /// when the user changes the setting.
        /// </summary>
        private bool _firstScan = true;
        /// <summary>
        /// Which of the four _corners is being dragged; it is valid only while _isDragging is true.
        /// </summary>
        private int _cornerDragIndex;
        private Bitmap _markerImage;
        /// <summary>
        /// Pointer offset inside the grabbed marker, so the marker does not jump to the pointer
        /// when a drag starts.
        /// </summary>
        private Point _dragOffset;
        private bool _isDragging;
        /// <summary>
        /// ShowUI setting read from the ini file: 2 shows the driver dialog on every scan, 1 only
        /// on the first scan, and any other value never.
        /// </summary>
        int _showUi;


        /// <summary>
        /// SectionCompletedWithAutoStopedOption is only set when a scan is cancelled while cards
        /// exist. ContinuerAfterScan later turns it into SectionComplete.
        /// </summary>
        private enum AutoFeederScanStatus { NewSection, InProgress, SectionComplete, SectionCompletedWithAutoStopedOption }

        public ScanAutoFeed(MCScan McScan)
        {
            // Must be set before InitializeComponent, because the designer code builds the window
            // title from _mcScan.ScanSess._currentDeviceVintasoft.Info.ProductName.
            _mcScan = McScan;

            InitializeComponent();
            // Runs after InitializeComponent because it works on the controls that call creates.
            // CustomizeComponents then sets some texts of its own.
            LanguageManager.Instance.SetControlsText(this);
            CustomizeComponents();

            UpdateStorageBoxInfos();
            // The same three steps (new group, type "AFS", documentation level from commonInfos)
            // are repeated in btnInfos_Click after the common info dialog is confirmed.
            _actualGroup = new GroupOfCards();
            _actualGroup.type = "AFS";
            _actualGroup.SetDocumentationLevel(_mcScan.ScanSess.commonInfos);

            UpdateCardCommonInfoText();
            _feederManager = new CardFeederManager(_mcScan);
            // Missing key gives 0, which means the driver dialog is never shown.
            _showUi = _mcScan.km.Ini.ReadInt(ResNames.I_SCANNER, "ShowUI", 0);
        }
        /// <summary>
        /// Adds the toolbar buttons to the two action panels. The name given to each ValrovexButton
        /// is the key that ActionButton_Click switches on. Rotation buttons are named with an R_ or
        /// V_ prefix, and the default branch splits that prefix off.
        /// </summary>
        private void CustomizeComponents()
        {
            LanguageManager lm = LanguageManager.Instance;

            kapCards.Text = lm.GetAppText("Results");
            kapNextCardsRot.Text = lm.GetAppText("Nexts");
            kapZoom.Text = lm.GetAppText("Waiting");

            Button b;
            b = _kuiu.ValrovexButton("Settings", "\uF013", 26, 14);
            toolTip1.SetToolTip(b, "Scanner settings");
            b.Click += ActionButton_Click;
            kapCards.innerActionsPanel.Controls.Add(b);

            b = _kuiu.ValrovexButton("AllSwitchFB", "\uF0DC", 26, 14);
            toolTip1.SetToolTip(b, lm.GetAppText("SwitchFB"));
            b.Click += ActionButton_Click;
            kapCards.innerActionsPanel.Controls.Add(b);

            Button buttonSelectedDel = _kuiu.ValrovexButton("RemoveCard", "\uF056", 26, 14);
            buttonSelectedDel.Click += ActionButton_Click;
            kapCards.innerActionsPanel.Controls.Add(buttonSelectedDel);
            toolTip1.SetToolTip(buttonSelectedDel, lm.GetAppText("DelCard"));

            _buttonCropCard = _kuiu.ValrovexButton("CropCard", "\uF125", 26, 14);
            _buttonCropCard.Click += ActionButton_Click;
            kapCards.innerActionsPanel.Controls.Add(_buttonCropCard);
            toolTip1.SetToolTip(_buttonCropCard, lm.GetAppText("FixCorners"));

            _buttonErrOnly = _kuiu.ValrovexButton("ErrOnly", "\uF058", 26, 14);
            _buttonErrOnly.Click += ActionButton_Click;
            _buttonErrOnly.Visible = false;
            kapCards.innerActionsPanel.Controls.Add(_buttonErrOnly);
            toolTip1.SetToolTip(_buttonErrOnly, lm.GetAppText("ErrOnly"));

            _buttonSwitchNext = _kuiu.ValrovexButton("NextSwitchFB", "\uF0DC", 26, 14);
            toolTip1.SetToolTip(_buttonSwitchNext, lm.GetAppText("SwitchFB"));
            _buttonSwitchNext.Click += ActionButton_Click;
            kapNextCardsRot.innerActionsPanel.Controls.Add(_buttonSwitchNext);

            //-- Organise buttons in a matrix : each lines is a buttons set corresponding
            // to the associated card item button.
            // First for recto
            string[,] ac = new string[,] { { "RotLeft", "\uF0E2", "RLNext" }, { "Rot180", "\uF021", "R180Next" }, { "RotRight", "\uF01E", "RRNext" } };
            // Outer loop i = 1 then 0 and inner loop j = 2 down to 0. Trace: V_RotRight, V_Rot180,
            // V_RotLeft, lbVerso, then R_RotRight, R_Rot180, R_RotLeft, lbRecto. _buttonsAction[j,
            // i] keeps row j matching the same row of ac whatever the insertion order.
            for (int i = 1; i >= 0; i--)
            {
                for (int j = ac.GetLength(0) - 1; j >= 0; j--)
                {
                    b = _kuiu.ValrovexButton((i == 1 ? "V_" : "R_") + ac[j, 0], ac[j, 1], 26, 14);
                    toolTip1.SetToolTip(b, lm.GetAppText(ac[j, 2]));
                    b.Click += ActionButton_Click;
                    kapNextCardsRot.innerActionsPanel.Controls.Add(b);
                    _buttonsAction[j, i] = b;
                }
                // Adding a label that already has a parent to another Controls collection moves it
                // out of kapCards into this panel.
                kapNextCardsRot.innerActionsPanel.Controls.Add(i == 1 ? lbVerso : lbRecto);
            }

            toolTip1.SetToolTip(btnScan, lm.GetAppText("Scan"));
            toolTip1.SetToolTip(btnInfos, lm.GetAppText("ScanWhat"));
            toolTip1.SetToolTip(btnLocation, lm.GetAppText("ScanLoc"));
            toolTip1.SetToolTip(btnSave, lm.GetAppText("ScanSave"));
        }

        private void ActionButton_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;

            // Dispatches on the button name set in CustomizeComponents. Names not listed below
            // must follow the prefix_action pattern, or the default branch fails.
            switch (b.Name)
            {
                case "Settings":


                    // The dialog starts from the current choice. Only a changed choice is
                    // persisted, and then _firstScan is reset so that setting 1 shows the driver
                    // dialog again on the next scan.
                    ScanSettings ss = new ScanSettings(_showUi);
                    if (ss.ShowDialog() == DialogResult.OK)
                    {
                        if (_showUi != ss.UiChoice)
                        {
                            _showUi = ss.UiChoice;
                            _firstScan = true;
                            _mcScan.km.Ini.Write(ResNames.I_SCANNER, "ShowUI", _showUi.ToString());
                            _mcScan.km.Ini.Save();
                        }
                    }

                    break;

                case "AllSwitchFB":

                    //-- Prepare for active removing
                    EndCropperMode();
                    // ActivateZoom loads with Image.FromFile, which keeps the file open until the
                    // image is disposed. Releasing it here means the zoom holds no card file while
                    // the faces are swapped.
                    if (imageBoxZoom.Image != null)
                    {
                        imageBoxZoom.Image.Dispose();
                        imageBoxZoom.Image = null;
                    }

                    // Both stores are swapped together to keep the same index-to-card mapping. The
                    // zoom is then reloaded because the selected face now shows the other image.
                    _feederManager.SwitchImages();
                    cpMan.SwitchImages();
                    ActivateZoom(cpMan.SelectedCardIndex, cpMan.SelectedCardIsRecto);

                    break;

                case "RemoveCard":

                    EndCropperMode();
                    RemoveSelectedCard();

                    break;

                case "CropCard":

                    // Pressing the button a second time leaves crop mode through EndCropperMode,
                    // which resets the flag again and restores the button colours.
                    _cropperModeActive = !_cropperModeActive;
                    _kuiu.KButtonInvertColors(b, _cropperModeActive);

                    if (_cropperModeActive)
                    {
                        InitCropperMode();
                    }
                    else
                    {
                        EndCropperMode();
                    }

                    break;

                case "ErrOnly":

                    ShowPossibleErrorOnly();
                    break;

                case "NextSwitchFB":

                    _doSwitchNext = !_doSwitchNext;
                    _kuiu.KButtonInvertColors(_buttonSwitchNext, _doSwitchNext);

                    break;

                default:

                    // For example, "V_Rot180" splits into "V" and "Rot180" and calls
                    // setPageRotation("Rot180", false). Only the prefix "R" means front; any other
                    // prefix means back.
                    string[] action = b.Name.Split('_');
                    setPageRotation(action[1], action[0] == "R");
                    break;
            }
        }


        /// <summary>
        /// The button Tag works as the toggle: null means every card is shown. The first call
        /// stores "Errors" and hides the cards that are not flagged; the next call clears it and
        /// shows them again. Flagged cards are never passed to Hide, so they stay visible in both
        /// modes. With _possibleErrors null, every card is hidden.
        /// </summary>
        private void ShowPossibleErrorOnly()
        {
            bool onlyShowError = false;
            if (_buttonErrOnly.Tag == null)
            {
                onlyShowError = true;
                _buttonErrOnly.Tag = "Errors";
            }
            else
            {
                _buttonErrOnly.Tag = null;
            }

            // Layout is suspended so the flow panel does one relayout after all Hide calls instead
            // of one per card.
            flowCards.SuspendLayout();
            foreach (KeyValuePair<int, Card> kp in _feederManager.cards)
            {
                if (_possibleErrors == null || !_possibleErrors.Contains(kp.Key))
                {
                    cpMan.Hide(kp.Key, onlyShowError);
                }
            }
            flowCards.ResumeLayout(true);
            _kuiu.KButtonInvertColors(_buttonErrOnly, onlyShowError);
        }


        /// <summary>
        /// Checked cards take precedence over the selected card. Both questions show 1-based
        /// numbers, and nothing happens when the list is empty or the user cancels.
        /// </summary>
        private void RemoveSelectedCard()
        {
            if (cpMan.count > 0)
            {
                //-- Need some checked ?
                int[] cc = cpMan.GetCheckedCards();
                if (cc.Length > 0)
                {
                    string cards = "";
                    foreach (int cValue in cc)
                    {
                        // For example, checked indices {0, 2} give the text "1  3  " for the
                        // DelLst message.
                        cards += (cValue + 1) + "  ";
                    }
                    if (ValrovexUIHelper.QuestionWarn(string.Format(LanguageManager.Instance.GetAppText("DelLst"), cc.Length, cards), MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        //-- Prepare for active removing
                        if (imageBoxZoom.Image != null)
                        {
                            imageBoxZoom.Image.Dispose();
                            imageBoxZoom.Image = null;
                        }
                        // Each index is removed from _feederManager and cpMan in the same step so
                        // the two collections stay in step. The array is walked from its end.
                        for (int i = cc.Length - 1; i >= 0; i--)
                        {
                            _feederManager.RemoveCard(cc[i]);
                            cpMan.RemoveCard(cc[i]);
                        }
                        // Called even when the status is already InProgress, because its tail
                        // refreshes the card count label and the Save button.
                        UpdateUIAccordingToStatus(AutoFeederScanStatus.InProgress);
                    }
                }
                else if (ValrovexUIHelper.Question(string.Format(LanguageManager.Instance.GetAppText("QDelCard"), cpMan.SelectedCardIndex + 1), MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    //-- Prepare for active removing
                    if (imageBoxZoom.Image != null)
                    {
                        imageBoxZoom.Image.Dispose();
                        imageBoxZoom.Image = null;
                    }
                    _feederManager.RemoveCard(cpMan.SelectedCardIndex);
                    cpMan.RemoveCard(cpMan.SelectedCardIndex);
                    UpdateUIAccordingToStatus(AutoFeederScanStatus.InProgress);
                }
            }

        }

        /// <summary>
        /// Set recto or verso image (basing on isRecto parameter) as rotated by RLA buttons.
        /// </summary>
        /// <param name="action">RLA Type to set</param>
        /// <param name="isRecto"></param>
        private void setPageRotation(string action, bool isRecto)
        {
            // Every rotation button toggles: pressing the active one returns to 0, and pressing
            // another replaces it. Example: -90 and RotRight give 90, and RotRight again gives 0.
            // "RotNone" has no button and is used to reset both faces.
            int idx = isRecto ? 0 : 1;
            switch (action)
            {
                case "RotLeft":
                    _pageRotation[idx] = _pageRotation[idx] == -90 ? 0 : -90;
                    break;
                case "RotRight":
                    _pageRotation[idx] = _pageRotation[idx] == 90 ? 0 : 90;
                    break;
                case "Rot180":
                    _pageRotation[idx] = _pageRotation[idx] == 180 ? 0 : 180;
                    break;
                case "RotNone":
                    _pageRotation[idx] = 0;
                    break;
            }

            // After the update at most one button per face is highlighted, matching the stored
            // value. An unknown action leaves the value as it was but still refreshes the
            // highlights.
            _kuiu.KButtonInvertColors(_buttonsAction[0, idx], _pageRotation[idx] == -90);
            _kuiu.KButtonInvertColors(_buttonsAction[1, idx], _pageRotation[idx] == 180);
            _kuiu.KButtonInvertColors(_buttonsAction[2, idx], _pageRotation[idx] == 90);

        }

        private void UpdateUIAccordingToStatus(AutoFeederScanStatus newStatus)
        {
            // The switch only runs on a real state change. The Save button, the count label and
            // the completion text below are refreshed on every call.
            if (newStatus != _status)
            {
                _status = newStatus;

                switch (_status)
                {
                    case AutoFeederScanStatus.NewSection:

                        // A new section allows scanning while fewer than 150 cards are listed.
                        // InProgress and SectionCompletedWithAutoStopedOption fall into default
                        // and disable the Scan button.
                        btnScan.Enabled = cpMan.count < 150; // max limit of scanner  1 card == 2 pages
                        lbComplete.Visible = false;
                        break;

                    case AutoFeederScanStatus.SectionComplete:

                        btnScan.Enabled = false;
                        lbComplete.Visible = true;
                        break;

                    default:

                        btnScan.Enabled = false;
                        lbComplete.Visible = false;
                        break;
                }

            }

            // Save requires at least one card and no scan running. _ScanningInProgress is set by
            // doScan and cleared by the device end handlers.
            btnSave.Enabled = cpMan.count > 0 && !_ScanningInProgress;
            lbCurSectionCardCnt.Text = "(" + cpMan.count + ")";

            if (lbComplete.Visible)
            {
                lbComplete.Text = cpMan.count + " " + LanguageManager.Instance.GetAppText("ComplClick");
            }
        }


        /// <summary>
        /// Runs the scanner's SOP helper once per model key. The name is matched upper-cased, in
        /// order, against FI-70, FI-71, FI-81 and FI-8040. Example: "PaperStream IP fi-7160"
        /// matches "FI-71" and gives key FI7160. A fi-6 name matches none of these, so key stays
        /// empty and nothing runs.
        /// </summary>
        private void FixRicohSOPValues(string scannerModel)
        {
            //-- get software name value
            string sofwareName = "";
            string key = "";
            if (scannerModel.ToUpper().Contains("FI-70"))
            {
                sofwareName = "Valrovex-fi-7030-Fix.sop";
                key = "FI7030";
            }
            else if (scannerModel.ToUpper().Contains("FI-71"))
            {
                sofwareName = "Valrovex-fi-7160-Fix.sop";
                key = "FI7160";
            }
            else if (scannerModel.ToUpper().Contains("FI-81"))
            {
                sofwareName = "Valrovex-fi-8170-Fix.sop";
                key = "FI8170";
            }
            else if (scannerModel.ToUpper().Contains("FI-8040"))
            {
                sofwareName = "Valrovex-fi-8040-Fix.sop";
                key = "FI8040";
            }

            // The ini flag key + "FixSOP" is only written after the helper has run. If either file
            // is missing, the error is logged and the flag stays 0, so the next Load tries again.
            if (!string.IsNullOrEmpty(key) && _mcScan.km.Ini.ReadInt(ResNames.I_SCANNER, key + "FixSOP", 0) == 0 && !string.IsNullOrEmpty(sofwareName))
            {
                string winDir = Environment.GetEnvironmentVariable("WINDIR");
                string progDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                // The helper is looked for under %WINDIR%\twain_32\fjscan32\SOP and the settings
                // file under Program Files\Valrovex\Evvavia.
                string fjLaunchFileName = Path.Combine(winDir, "twain_32\\fjscan32\\SOP\\FjLaunch.exe");
                string fixSOPFileName = Path.Combine(progDir, "Valrovex\\Evvavia\\" + sofwareName);

                //-- process Ricoh custome SOP value for scanner driver
                if (File.Exists(fixSOPFileName) && File.Exists(fjLaunchFileName))
                {
                    string sopFixCommand = "/SETSOPSETDATA /PATH \"" + fixSOPFileName + "\"";

                    // Launch process
                    System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                    startInfo.FileName = fjLaunchFileName;
                    startInfo.Arguments = sopFixCommand;
                    startInfo.UseShellExecute = false;
                    startInfo.CreateNoWindow = true;
                    startInfo.RedirectStandardOutput = false;

                    using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo))
                    {
                        // Blocks the UI thread until the helper process exits, so the capability
                        // writes in Load only start after the settings file has been applied.
                        process.WaitForExit();
                        log.Info("Ricoh SOP values fixed for scanner: " + scannerModel);
                    }

                    // Write key
                    _mcScan.km.Ini.Write(ResNames.I_SCANNER, key + "FixSOP", "1");
                    _mcScan.km.Ini.Save();
                }
                else
                {
                    log.Error("Unable to fix SOP value for scanner: " + scannerModel);
                }

            }
        }

        // Loading Main form ...
        private void ScanAutoFeed_Load(object sender, EventArgs e)
        {
            // cpMan reports selection changes and per-card rotation requests through
            // cpManCallbackSelectedCardChange, and face-switch clicks through SwitchClick.
            cpMan = new CardPanelManager(flowCards, new CallbackSelectedCardChange(cpManCallbackSelectedCardChange));
            cpMan.SwitchClick += cpMan_SwitchClick;

            //-- 0) Default values used by many scanners
            //   Then modified by scanner specific settings below
            if (_mcScan.ScanSess.UseTwain)
            {
                log.Info("AUTOFEEDER Scanner: " + _mcScan.ScanSess._currentDeviceVintasoft?.ToString());

                string sProductName = _mcScan.ScanSess._currentDeviceVintasoft.Info.ProductName;

                // Start with ...
                if (sProductName.IndexOf("PaperStream IP fi-6", 0) > -1)
                {
                    _actualScanner = SupportedAutoFeeders.PaperStreamFi6130Z;
                    FixRicohSOPValues(sProductName);
                    _fiBlackBorder = true;
                    _margin = 0;
                }
                else if (sProductName.IndexOf("PaperStream IP fi-7", 0) > -1)
                {
                    _actualScanner = SupportedAutoFeeders.PaperStreamFi7160;
                    FixRicohSOPValues(sProductName);
                    cbBlackBorder.Visible = true;
                    _margin = 47.244094f;
                }
                else if (sProductName.IndexOf("PaperStream IP fi-8", 0) > -1)
                {
                    _actualScanner = SupportedAutoFeeders.PaperStreamFi8170;
                    FixRicohSOPValues(sProductName);
                    cbBlackBorder.Visible = true;
                    _margin = 47.244094f;
                }
                else if (sProductName.ToUpper().Contains("SP-1130"))
                {
                    _actualScanner = SupportedAutoFeeders.SP1130;
                    cbBlackBorder.Visible = true;
                    _margin = 47.244094f;
                }
                else if (sProductName.IndexOf("FUJITSU fi-6130", 0) > -1)
                {
                    _actualScanner = SupportedAutoFeeders.FujitsuFi6130Z;
                    _margin = 0;
                }
                else if (sProductName.IndexOf("EPSON DS-5", 0) > -1 || sProductName.IndexOf("ES-400", 0) > -1 || sProductName.IndexOf("ES-5", 0) > -1)
                {
                    _actualScanner = SupportedAutoFeeders.EpsonDS510;
                    _margin = 94.48819f;
                }
                else
                {
                    // With none selected, the switch in doScan has no branch, so a scan only
                    // applies the basic settings and calls Acquire.
                    log.Error("Unsupported Scanner: " + sProductName);
                    _actualScanner = SupportedAutoFeeders.none;
                }

                //-- Force AutoFeeder
                _mcScan.ScanSess.ScannerSetDuplexAutoFeed(true);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4434, false);
                SetDeviceVintasoftCapabilityByIndex(0x80D8, 2);
                SetDeviceVintasoftCapabilityByIndex(0xA028, 2f);
                SetDeviceVintasoftCapabilityByIndex(0xA040, false);
                SetDeviceVintasoftCapabilityByIndex(0xA024, false);
            }

            // Applied whether or not UseTwain is set. doScan decides ShowUI again before every
            // scan.
            _mcScan.ScanSess._currentDeviceVintasoft.ShowUI = false;
            _mcScan.ScanSess._currentDeviceVintasoft.ShowIndicators = false;
            _mcScan.ScanSess._currentDeviceVintasoft.DisableAfterAcquire = true;
            // Event-to-handler mapping is not one-to-one: ScanFinished goes to
            // twainCtrl_ScanCloseRequest and ScanCompleted to twainCtrl_UserInterfaceClosed.
            // FormClosed removes the same pairs.
            _mcScan.ScanSess._currentDeviceVintasoft.ImageAcquired += new EventHandler<ImageAcquiredEventArgs>(twainCtrl_PageScanned);
            _mcScan.ScanSess._currentDeviceVintasoft.ScanCanceled += new EventHandler(twainCtrl_ScanCancelled);
            _mcScan.ScanSess._currentDeviceVintasoft.ScanFinished += new EventHandler(twainCtrl_ScanCloseRequest);
            _mcScan.ScanSess._currentDeviceVintasoft.ScanCompleted += new EventHandler(twainCtrl_UserInterfaceClosed);
            _mcScan.ScanSess._currentDeviceVintasoft.ScanFailed += new EventHandler<ScanFailedEventArgs>(twainCtrl_ScanFailed);
            _mcScan.ScanSess._currentDeviceVintasoft.ImageAcquiringProgress += new EventHandler<ImageAcquiringProgressEventArgs>(twainCtrl_ImageAcquiringProgress);
            _mcScan.ScanSess._currentDeviceVintasoft.ImageAcquiring += new EventHandler<ImageAcquiringEventArgs>(twainCtrl_ImageAcquiring);
            _mcScan.ScanSess._currentDeviceVintasoft.AsyncEvent += new EventHandler<DeviceAsyncEventArgs>(twainCtrl_ScanAsyncEvent);
            _mcScan.ScanSess._currentDeviceVintasoft.UserInterfaceClosed -= new EventHandler(twainCtrl_UserInterfaceClosed);

            // The timer (interval 2000 ms in the designer) starts polling ContinuerAfterScan right
            // away, before any scan. doScan stops it while a scan runs.
            timer1.Enabled = true;

            // The form fills the working area of the primary screen.
            Rectangle rect = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(rect.Left, rect.Top);
            Size = new Size(rect.Width, rect.Height);
        }

        private void cpMan_SwitchClick(object sender, EventArgs e)
        {
            //-- Prepare for active switching
            string[] w = ((Button)sender).Name.Split(new char[] { '_' });
            // The sender name is split on '_' and needs at least three parts; the second part is
            // the card index. For example, a name "x_4_y" switches card 4.
            if (w.Length >= 3)
            {
                int idx = Util.Parse(w[1]);

                // The zoom image is released before the swap for the same file-lock reason as in
                // the AllSwitchFB action.
                if (imageBoxZoom.Image != null)
                {
                    imageBoxZoom.Image.Dispose();
                    imageBoxZoom.Image = null;
                }

                _feederManager.SwitchImage(idx);
                cpMan.SwitchImage(idx);
                ActivateZoom(cpMan.SelectedCardIndex, cpMan.SelectedCardIsRecto);
            }
        }

        public void cpManCallbackSelectedCardChange(int cardIndex, bool isRecto, string Action)
        {
            // Rotation actions turn the given face by -90, 180 or 90. Any other action only
            // changes the zoomed image.
            switch (Action)
            {
                case "RotLeft":
                    RotateCard(cardIndex, isRecto, -90);
                    break;
                case "Rot180":
                    RotateCard(cardIndex, isRecto, 180);
                    break;
                case "RotRight":
                    RotateCard(cardIndex, isRecto, 90);
                    break;
            }
            ActivateZoom(cardIndex, isRecto);

            //-- Corners reset after rotations ...
            if (_cropperModeActive)
            {
                InitCropperMode();
            }
        }


        private void ActivateZoom(int index, bool isRecto)
        {
            // Unknown indices leave the zoom unchanged. The title shows the index 1-based together
            // with the face name.
            if (_feederManager.cards.ContainsKey(index))
            {
                LanguageManager lm = LanguageManager.Instance;
                kapZoom.Text = lm.GetCommonText("Card") + " " + (index + 1) + " " + lm.GetCommonText(isRecto ? "Recto" : "Verso");
                Card c = _feederManager.cards[index];
                CardImage ci = isRecto ? c.recto : c.verso;
                if (imageBoxZoom.Image != null)
                {
                    imageBoxZoom.Image.Dispose();
                }

                if (ci != null)
                {
                    // The file on disk stays unrotated, and rotation is applied when displaying:
                    // 90 maps to Rotate90FlipNone, 180 to Rotate180FlipNone, -90 to
                    // Rotate270FlipNone, and any other value shows the file as it is.
                    System.Drawing.Image imgIn = System.Drawing.Image.FromFile(ci.fileName);
                    if (ci.rotation == 90)
                    {
                        imgIn.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    }
                    else if (ci.rotation == 180)
                    {
                        imgIn.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    }
                    else if (ci.rotation == -90)
                    {
                        imgIn.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    }
                    imageBoxZoom.Image = imgIn;
                }
                else
                {
                    imageBoxZoom.Image = null;
                }
            }
        }

        /// <summary>
        /// Adds rotation to the stored face rotation, rebuilds the thumbnail from the file, and
        /// moves the card box into the rotated frame. Unknown indices or a missing face do nothing.
        /// </summary>
        private void RotateCard(int index, bool isRecto, int rotation)
        {
            if (_feederManager.cards.ContainsKey(index))
            {
                Card c = _feederManager.cards[index];

                // Rotate CardImage (recto or verso)
                CardImage ci = isRecto ? c.recto : c.verso;
                if (ci != null)
                {
                    ci.rotation += rotation;
                    // Keeps the stored angle within {-90, 0, 90, 180} for inputs of ±90 or 180.
                    // Traces: 90 + 180 = 270 becomes -90; -90 - 90 = -180 becomes 180; 180 + 180 =
                    // 360 becomes 0.
                    if (ci.rotation > 180)
                    {
                        ci.rotation -= 360;
                    }
                    if (ci.rotation < -90)
                    {
                        ci.rotation += 360;
                    }

                    //-- get image rotated from fileName
                    System.Drawing.Image imgIn = System.Drawing.Image.FromFile(ci.fileName);
                    if (ci.rotation == 90)
                    {
                        imgIn.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    }
                    else if (ci.rotation == 180)
                    {
                        imgIn.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    }
                    else if (ci.rotation == -90)
                    {
                        imgIn.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    }


                    // Gets only the step just applied, not the total angle, and the dimensions
                    // after rotating, because the box was already in the frame of the previous
                    // rotation.
                    ApplyRotationToBox(rotation, ci, imgIn.Width, imgIn.Height);

                    // The image is converted to an Emgu BGR image and the card box is cut out of
                    // it. The thumbnail itself is built from the whole rotated image.
                    Bitmap bmp = new Bitmap(imgIn);
                    Image<Bgr, Byte> imgBgr = new Image<Bgr, Byte>(bmp);
                    Image<Bgr, Byte> imgCard = imgBgr.Copy(ci.box);

                    //-- Add image to cpMan
                    cpMan.setImage(isRecto, index, imgIn, false);

                    // Manage graphic objects
                    bmp.Dispose();
                    imgBgr.Dispose();
                    imgCard.Dispose();
                    imgIn.Dispose();
                }
            }
        }

        /// <summary>
        /// Moves the box centre into the frame of an image rotated by rotation; newWidth and
        /// newHeight are the dimensions after rotating. Width and height are swapped for quarter
        /// turns, and the angle is kept. Any other rotation value leaves the box unchanged.
        /// </summary>
        private void ApplyRotationToBox(int rotation, CardImage ci, int newWidth, int newHeight)
        {
            if (rotation == 90)
            {
                // Quarter turn by +90: new x = newWidth - old y and new y = old x. Example: a
                // 100x200 image with centre (10, 20) becomes 200x100 with centre (180, 10).
                float t = ci.box.center.X;
                ci.box.center.X = newWidth - ci.box.center.Y;
                ci.box.center.Y = t;
                t = ci.box.size.Height;
                ci.box.size.Height = ci.box.size.Width;
                ci.box.size.Width = t;
            }
            else if (rotation == 180)
            {
                // Half turn: the centre is mirrored on both axes. Example: centre (10, 20) in a
                // 100x200 image becomes (90, 180).
                ci.box.center.X = newWidth - ci.box.center.X;
                ci.box.center.Y = newHeight - ci.box.center.Y;
            }
            else if (rotation == -90)
            {
                // Quarter turn by -90: new x = old y and new y = newHeight - old x. Example: a
                // 100x200 image with centre (10, 20) becomes 200x100 with centre (20, 90).
                float t = ci.box.center.X;
                ci.box.center.X = ci.box.center.Y;
                ci.box.center.Y = newHeight - t;
                t = ci.box.size.Height;
                ci.box.size.Height = ci.box.size.Width;
                ci.box.size.Width = t;
            }
        }

        private void ScanAutoFeed_FormClosed(object sender, FormClosedEventArgs e)
        {
            //-- Save last storage box in DB
            _mcScan.ScanSess.SaveLastStorageBox();

            // A new delegate built on the same method and target compares equal to the one added
            // in Load, so these lines do remove the handlers.
            _mcScan.ScanSess._currentDeviceVintasoft.ImageAcquired -= new EventHandler<ImageAcquiredEventArgs>(twainCtrl_PageScanned);
            _mcScan.ScanSess._currentDeviceVintasoft.ScanCanceled -= new EventHandler(twainCtrl_ScanCancelled);
            _mcScan.ScanSess._currentDeviceVintasoft.ScanFinished -= new EventHandler(twainCtrl_ScanCloseRequest);
            _mcScan.ScanSess._currentDeviceVintasoft.ScanCompleted -= new EventHandler(twainCtrl_UserInterfaceClosed);
            _mcScan.ScanSess._currentDeviceVintasoft.UserInterfaceClosed -= new EventHandler(twainCtrl_UserInterfaceClosed);
            _mcScan.ScanSess._currentDeviceVintasoft.ScanFailed -= new EventHandler<ScanFailedEventArgs>(twainCtrl_ScanFailed);
            _mcScan.ScanSess._currentDeviceVintasoft.ImageAcquiringProgress -= new EventHandler<ImageAcquiringProgressEventArgs>(twainCtrl_ImageAcquiringProgress);
            _mcScan.ScanSess._currentDeviceVintasoft.ImageAcquiring -= new EventHandler<ImageAcquiringEventArgs>(twainCtrl_ImageAcquiring);
            _mcScan.ScanSess._currentDeviceVintasoft.AsyncEvent -= new EventHandler<DeviceAsyncEventArgs>(twainCtrl_ScanAsyncEvent);

            // Close device ...
            _mcScan.ScanSess._currentDeviceVintasoft.Close();
        }

        /// <summary>
        /// Subscribed in Load; these handlers do nothing.
        /// </summary>
        private void twainCtrl_ScanAsyncEvent(object sender, EventArgs e) { }
        private void twainCtrl_ImageAcquiring(object sender, EventArgs e) { }
        private void twainCtrl_ImageAcquiringProgress(object sender, EventArgs e) { }
        private void twainCtrl_ScanFailed(object sender, EventArgs e) { }

        /// <summary>
        /// Bound to ScanCompleted in Load. It ends the scan: it checks card sizes, clears the
        /// scanning flag, stops polling and enables Save.
        /// </summary>
        private void twainCtrl_UserInterfaceClosed(object sender, EventArgs e)
        {
            log.Info("Scan Complete");
            VerifySizes();
            _ScanningInProgress = false;
            timer1.Enabled = false;
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Returns the number of flagged cards, which btnSave_Click uses. Marks from the previous
        /// run are cleared first, so only the current result stays highlighted in cpMan.
        /// </summary>
        private int VerifySizes()
        {
            //-- First clear errors
            if (_possibleErrors != null)
            {
                foreach (int idx in _possibleErrors)
                {
                    cpMan.MarkAsError(idx, false);
                }
            }

            int[] pe = _feederManager.VerifySizes();
            if (pe.Length > 0)
            {
                // The CardError text gets the count of flagged cards, shown in red. The ErrOnly
                // button only becomes visible when there is something to filter.
                txtSaveStatus.Text = string.Format(LanguageManager.Instance.GetAppText("CardError"), pe.Length);
                txtSaveStatus.ForeColor = Color.Red;
                _possibleErrors = pe;
                foreach (int idx in _possibleErrors)
                {
                    cpMan.MarkAsError(idx, true);
                }
                _buttonErrOnly.Visible = true;
            }
            else
            {
                txtSaveStatus.Text = LanguageManager.Instance.GetAppText("ComplClick");
                txtSaveStatus.ForeColor = SystemColors.ControlLightLight;
                _buttonErrOnly.Visible = false;
            }
            return pe.Length;
        }

        /// <summary>
        /// Bound to ScanFinished. When the feeder is empty and the card count is below _maxPages,
        /// the scan is treated as finished and the buttons are re-enabled. Otherwise polling
        /// resumes, and ContinuerAfterScan decides whether to scan again.
        /// </summary>
        private void twainCtrl_ScanCloseRequest(object sender, EventArgs e)
        {
            //-- Test if paper's available
            if (!IsPaperLoaded(_mcScan.ScanSess._currentDeviceVintasoft) && cpMan.count < _maxPages)
            {
                log.Info("Scan Close Request");
                _ScanningInProgress = false;
                timer1.Enabled = false;
                btnSave.Enabled = true;
                btnScan.Enabled = true;
            }
            else
            {
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// As a side effect it enables the feeder if it is off. It returns true only when the
        /// feeder is enabled, can detect paper and reports paper loaded; a device without a feeder
        /// returns false.
        /// </summary>
        private static bool IsPaperLoaded(Device device)
        {
            if (device.HasFeeder)
            {
                if (!device.DocumentFeeder.Enabled)
                    device.DocumentFeeder.Enabled = true;

                if (device.DocumentFeeder.Enabled && device.DocumentFeeder.PaperDetectable && device.DocumentFeeder.Loaded)
                    return true;
            }
            
            return false;
        }

        /// <summary>
        /// A cancel with cards present sets SectionCompletedWithAutoStopedOption directly, without
        /// refreshing the UI. ContinuerAfterScan later turns it into SectionComplete when the
        /// feeder still holds paper.
        /// </summary>
        private void twainCtrl_ScanCancelled(object sender, EventArgs e)
        {
            log.Info("Scan Cancelled");
            VerifySizes();
            _ScanningInProgress = false;
            btnSave.Enabled = cpMan.count > 0;

            if (cpMan.count > 0)
            {
                _status = AutoFeederScanStatus.SectionCompletedWithAutoStopedOption;
            }

            // The device is closed and reopened only if it reached Closed. Any exception from
            // closing or reopening is ignored.
            try
            {
                // Close device ... and reopen proper scanner
                _mcScan.ScanSess._currentDeviceVintasoft.Close();
                if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Closed)
                {
                    _mcScan.ScanSess._currentDeviceVintasoft.Open();
                }
            }
            catch (Exception)
            {
            }
        }




        /// <summary>
        /// Leaves crop mode first, because each page can add a card or change the card shown.
        /// </summary>
        private void twainCtrl_PageScanned(object sender, ImageAcquiredEventArgs e)
        {
            //-- Prepare for active removing
            EndCropperMode();
            // The acquired image is disposed only when ManageNewImage returns. Any exception is
            // logged, so one bad page does not stop the feeder loop, and isRecto still flips.
            var image = e.Image;

            log.Info(string.Format("{0} Page {1} : {2} x {3} more:{4}",
                            (isRecto ? "FRONT" : "BACK"),
                            _lastIdx,
                            image.ImageInfo.Width, image.ImageInfo.Height,
                            1));

            // Snapshots taken before processing show whether ManageNewImage failed before its own
            // isRecto flip and whether it had opened a card yet.
            bool wasRecto = isRecto;
            int lastIdx = _lastIdx;
            try
            {
                //-- Manage this image
                ManageNewImage(image);
                image.Dispose();
            }
            catch (Exception ex)
            {
                log.Error("Page processing failed", ex);
                if (isRecto == wasRecto)
                {
                    isRecto = !isRecto;
                    // The back of a front that failed before it opened a card is dropped, as a
                    // separator's back is, so it does not land on the card before.
                    if (wasRecto && _lastIdx == lastIdx)
                        _lastImageIsQRCode = true;
                }
            }
        }

        /// <summary>
        /// Each call handles one page. On a front page it either reads a QR separator or opens a
        /// new card. On a back page it attaches the image to the card from the front. The page is
        /// then rotated, the thumbnail set and isRecto flipped. A separator opens no card, so idx
        /// stays -1.
        /// </summary>
        private void ManageNewImage(AcquiredImage img)
        {
            int idx = -1;
            if (isRecto)
            {
                string qrcodetext = null;
                // QR detection only runs on front pages and only when the session enables it. The
                // bitmap and Emgu image are released right after decoding.
                if (_mcScan.ScanSess.WithQR)
                {
                    Bitmap b = img.GetAsBitmap(true);
                    Image<Bgr, byte> im = new Image<Bgr, byte>(b);
                    qrcodetext = _mcScan.QRDecoder.CleanAndDecode(im);
                    b.Dispose();
                    im.Dispose();
                    if (qrcodetext != null)
                    {
                        log.Info("********** YES QRCode *************");

                        QRCodeInstructions qro = new QRCodeInstructions(qrcodetext);

                        // Only a valid instruction starts a new group. An invalid one falls back
                        // to a normal card, because qrcodetext is set to null again.
                        if (qro.IsValid)
                        {
                            //-- Create new Group with foward informations
                            _actualGroup = new GroupOfCards();
                            _actualGroup.fowardInfo = qrcodetext;
                            _actualGroup.type = "AFS";

                            //-- Remove all other datas in commonInfo except StorageBox and Category
                            StorageBox sb = _mcScan.ScanSess.commonInfos.storeBox;
                            string cat = _mcScan.ScanSess.commonInfos.category;
                            // A fresh Card replaces the common infos, so every field except
                            // category and storage box is reset for the new group.
                            _mcScan.ScanSess.commonInfos = new Card();
                            _mcScan.ScanSess.commonInfos.category = cat;
                            _mcScan.ScanSess.commonInfos.storeBox = sb;

                            //-- Add optional Qualitty 
                            if (qro.QualityA)
                                _mcScan.ScanSess.commonInfos.quality = "A";
                            else if (qro.QualityB)
                                _mcScan.ScanSess.commonInfos.quality = "B";
                            else if (qro.QualityC)
                                _mcScan.ScanSess.commonInfos.quality = "C";
                            else if (qro.QualityD)
                                _mcScan.ScanSess.commonInfos.quality = "D";
                            else
                                _mcScan.ScanSess.commonInfos.quality = "A";

                            //-- Balck Border Off 
                            if (cbBlackBorder.Visible && cbBlackBorder.Checked)
                            {
                                // Unchecking raises cbBlackBorder_CheckedChanged, which also sets
                                // _fiBlackBorder to false and _margin to 47.244094.
                                cbBlackBorder.Checked = false;
                            }

                            //-- Rotation Off 
                            setPageRotation("RotNone", true);
                            setPageRotation("RotNone", false);

                            UpdateCardCommonInfoText();
                            // Set last so that the matching back page of the separator sheet is
                            // dropped.
                            _lastImageIsQRCode = true;
                        }
                        else
                        {
                            qrcodetext = null;
                        }
                    }
                }

                if (qrcodetext == null)
                {
                    //-- Create new card
                    idx = cpMan.addCard(CardPanelManager.CPManMode.AutoFeed);

                    //-- Add a filled Card infos (information are in commonInfos)
                    _feederManager.AddCard(idx, _mcScan.ScanSess.commonInfos, _actualGroup);
                    if (!_doSwitchNext)
                    {
                        _feederManager.SetRecto(idx, img, _margin);
                    }
                    else
                    {
                        _feederManager.SetVerso(idx, img, _margin);
                    }

                    _lastImageIsQRCode = false;
                    _lastIdx = idx;
                }
            }
            else
            {
                // A back page goes to the card opened by the last front page. After a separator it
                // is dropped, and idx stays -1.
                if (!_lastImageIsQRCode)
                {
                    idx = _lastIdx;
                    if (!_doSwitchNext)
                    {
                        _feederManager.SetVerso(idx, img, _margin);
                    }
                    else
                    {
                        _feederManager.SetRecto(idx, img, _margin);
                    }
                }
            }
            if (idx != -1)
            {
                // r is true when this page fills the front slot. Trace: front page without
                // switching gives true; front with switching gives false; back with switching
                // gives true; back without switching gives false.
                bool r = isRecto && !_doSwitchNext || !isRecto && _doSwitchNext;
                // Rotates img in place with the page rotation set for that face and returns the
                // angle, or 0 when none is set.
                int newrotation = RotateIfNeeded(img, r);
                if (newrotation != 0)
                {
                    // rotate img
                    if (r)
                    {
                        _feederManager.cards[idx].recto.rotation = newrotation;
                    }
                    else
                    {
                        _feederManager.cards[idx].verso.rotation = newrotation;
                    }

                    // Uses img dimensions read after the rotation, so the box is moved into the
                    // rotated frame. It is the same mapping RotateCard uses.
                    ApplyRotationToBox(newrotation, r ? _feederManager.cards[idx].recto : _feederManager.cards[idx].verso, img.ImageInfo.Width, img.ImageInfo.Height);
                }

                // Add a image Card representation in ListView
                cpMan.setImage(r, idx, (Bitmap)img.GetAsBitmap(true), r);
            }

            // The face flips after every page, separators included, so pages keep pairing as front
            // then back.
            isRecto = !isRecto;

            UpdateUIAccordingToStatus(AutoFeederScanStatus.InProgress);
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
            //-- Prepare for active scanning
            EndCropperMode();
            // Scans at most the cards still missing in the section. Example: with cardsPerSection
            // 50 and 12 cards listed, the budget is 38.
            doScan(_mcScan.ScanSess.commonInfos.storeBox.cardsPerSection - cpMan.count);
        }

        private void doScan(int maxPages)
        {
            // Leaves error-only view before scanning, so new cards are not added to a filtered
            // list.
            if (_buttonErrOnly.Tag != null)
            {
                 ShowPossibleErrorOnly();
            }

            // Setting 2 shows the driver dialog on every scan, and setting 1 only until the first
            // scan after the setting was loaded or changed.
            if ((_firstScan && _showUi == 1) || _showUi == 2)
            {
                _mcScan.ScanSess._currentDeviceVintasoft.ShowUI = true;
                _firstScan = false;
            }
            else
            {
                _mcScan.ScanSess._currentDeviceVintasoft.ShowUI = false;
            }

            _ScanningInProgress = true;
            btnSave.Enabled = false;
            timer1.Enabled = false;
            lbScanMain.Text = LanguageManager.Instance.GetAppText("Scanning");
            linkFinishFeeder.Visible = false;

            // A zero or negative budget, for example 55 cards in a 50-card section, is raised to 1
            // so a scan still runs.
            if (maxPages < 1)
                maxPages = 1;

            _maxPages = maxPages;
            // Every batch starts on a front page, whatever state the previous batch ended in.
            isRecto = true;

            try
            {
                //-- Specific setting for EPSON DS510 
                _mcScan.ScanSess.ScannerSetBasicSettings(_actualScanner == SupportedAutoFeeders.EpsonDS510 ? -1 : maxPages * 2);
                _mcScan.ScanSess.ScannerSetDuplexAutoFeed(true);

                switch (_actualScanner)
                {
                    case SupportedAutoFeeders.FujitsuFi6130Z:
                        DoScan_FujitsuFi6130();
                        break;
                    case SupportedAutoFeeders.PaperStreamFi7160:
                        DoScan_PaperStreamFi7160And8170();
                        break;
                    case SupportedAutoFeeders.PaperStreamFi7030:
                        DoScan_PaperStreamFi7030();
                        break;
                    case SupportedAutoFeeders.PaperStreamFi8170:
                        // The PaperStreamFi8170 profile applies the 7160/8170 set first, then its
                        // own set, so its own values are the last ones written.
                        DoScan_PaperStreamFi7160And8170();
                        DoScan_PaperStreamFi8170();
                        break;
                    case SupportedAutoFeeders.SP1130:
                        DoScan_SP1130();
                        break;
                    case SupportedAutoFeeders.PaperStreamFi6130Z:
                        DoScan_PaperStreamFi6130();
                        break;
                    case SupportedAutoFeeders.EpsonDS510:
                        DoScan_EpsonDS510();
                        break;
                }
                // Run Scan
                _mcScan.ScanSess._currentDeviceVintasoft.Acquire();
            }
            catch (Exception ex)
            {
                MessageBox.Show("doScan Error :: " + ex.Message);
            }
        }


        private void DoScan_EpsonDS510()
        {
            // Each DoScan_ method writes only while the device is open. The capability numbers and
            // values are passed to the device as they are.
            if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
            {
                SetDeviceVintasoftCapabilityByIndex(0x8053, 0);
                SetDeviceVintasoftCapabilityByIndex(0x8059, false);
                SetDeviceVintasoftCapabilityByIndex(0x8066, 0.157486f);
                SetDeviceVintasoftCapabilityByIndex(0x803E, 0);
                SetDeviceVintasoftCapabilityByIndex(0x8011, true);
                SetDeviceVintasoftCapabilityByIndex(0x8019, false);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4404, -2);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4432, true);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4438, true);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4425, 4);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4397, true);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4103, true);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4114, true);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4115, true);
            }
        }

        private void DoScan_PaperStreamFi7160And8170()
        {
            if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
            {
                // Border with black background 
                if (!_fiBlackBorder)
                {
                    FiBlackBorderMode(false);
                }

                SetDeviceVintasoftCapabilityByIndex(0x80D8, 2);
                SetDeviceVintasoftCapabilityByIndex(0xA028, 2f);
                SetDeviceVintasoftCapabilityByIndex(0xA040, false);
                SetDeviceVintasoftCapabilityByIndex(0xA024, false);
                SetDeviceVintasoftCapabilityByIndex(0x80F1, 0);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4159, false);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4404, -2);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4432, true);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4434, 0);
                SetDeviceVintasoftCapabilityByIndex(0x800A, 1);

                if (_fiBlackBorder)
                {
                    FiBlackBorderMode(true);
                }
            }
        }

        private void DoScan_PaperStreamFi7030()
        {
            if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
            {
                // Border with black background 
                if (!_fiBlackBorder)
                {
                    FiBlackBorderMode(false);
                }

                SetDeviceVintasoftCapabilityByIndex(0x80D8, 2);
                SetDeviceVintasoftCapabilityByIndex(0xA028, 2f);
                SetDeviceVintasoftCapabilityByIndex(0xA040, false);
                SetDeviceVintasoftCapabilityByIndex(0xA024, false);
                SetDeviceVintasoftCapabilityByIndex(0x80F1, 0);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4159, false);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4404, -2);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4432, true);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4434, 0);
                SetDeviceVintasoftCapabilityByIndex(0x800A, 1);

                if (_fiBlackBorder)
                {
                    FiBlackBorderMode(true);
                }
            }
        }

        private void DoScan_PaperStreamFi8170()
        {
            if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
            {
                // Border with black background 
                if (!_fiBlackBorder)
                {
                    FiBlackBorderMode(false);
                }

                SetDeviceVintasoftCapabilityByIndex(0x8031, 0);
                SetDeviceVintasoftCapabilityByIndex(0xA067, 0);
                SetDeviceVintasoftCapabilityByIndex(0x80F1, 0);
                SetDeviceVintasoftCapabilityByIndex(0xA04F, true);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4159, false);
		        if (_fiBlackBorder)
		        {
			        FiBlackBorderMode(true);
		        }
            }
        }

        private void DoScan_SP1130()
        {
            if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
            {
                // Border with black background 
                if (!_fiBlackBorder)
                {
                    FiBlackBorderMode(false);
                }

                SetDeviceVintasoftCapabilityByIndex(0x80D8, 2);
                SetDeviceVintasoftCapabilityByIndex(0xA028, 2f);
                SetDeviceVintasoftCapabilityByIndex(0xA040, false);
                SetDeviceVintasoftCapabilityByIndex(0xA024, false);
                SetDeviceVintasoftCapabilityByIndex(0x80F1, 0);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4434, _AutomaticRotation);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4404, -2);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4432, true);

                if (_fiBlackBorder)
                {
                    FiBlackBorderMode(true);
                }
            }
        }

        private void DoScan_PaperStreamFi6130()
        {
            if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
            {
                // Border with black background 
                if (!_fiBlackBorder)
                {
                    FiBlackBorderMode(false);
                }

                // Trace of the overlap on 0xA067: with the flag off, FiBlackBorderMode(false)
                // writes 1 and the list then writes 0, so the result is 0; with it on, the list
                // writes 0 and FiBlackBorderMode(true) writes 0 again.
                SetDeviceVintasoftCapabilityByIndex(0x80FB, 0);
                SetDeviceVintasoftCapabilityByIndex(0xA067, 0);
                SetDeviceVintasoftCapabilityByIndex(0xA040, false);
                SetDeviceVintasoftCapabilityByIndex(0xA024, false);
                SetDeviceVintasoftCapabilityByIndex(0x80F1, 0);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4404, -2);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4434, _AutomaticRotation);

                if (_fiBlackBorder)
                {
                    FiBlackBorderMode(true);
                }
            }
        }

        private void DoScan_FujitsuFi6130()
        {
            if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
            {
                // No black border handling here. 0x80FA gets 4098, the same value
                // FiBlackBorderMode(true) writes.
                SetDeviceVintasoftCapabilityByIndex(0x8001, true);
                SetDeviceVintasoftCapabilityByIndex(0x80FA, 4098);
                SetDeviceVintasoftCapabilityById((DeviceCapabilityId)4404, -2);
            }
        }

        /// <summary>
        /// Finds the capability by its numeric id and sets it only when the device is open and
        /// reports it. Any exception is swallowed, so a rejected value leaves the device unchanged
        /// without notice.
        /// </summary>
        private void SetDeviceVintasoftCapabilityByIndex(ushort id, bool value)
        {
            try
            {
                if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
                {
                    int idx = _mcScan.ScanSess._currentDeviceVintasoft.Capabilities.IndexOf((ushort)id);
                    // IndexOf returns -1 when the capability is absent.
                    if (idx >= 0)
                        _mcScan.ScanSess._currentDeviceVintasoft.Capabilities[idx].SetValue(value);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Overloads are chosen by the argument type at each call: a literal 2 selects this int
        /// version, and 2f selects the float one.
        /// </summary>
        private void SetDeviceVintasoftCapabilityByIndex(ushort id, int value)
        {
            try
            {
                if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
                {
                    int idx = _mcScan.ScanSess._currentDeviceVintasoft.Capabilities.IndexOf((ushort)id);
                    if (idx >= 0)
                        _mcScan.ScanSess._currentDeviceVintasoft.Capabilities[idx].SetValue((int)value);
                }
            }
            catch (Exception)
            {
            }
        }

        private void SetDeviceVintasoftCapabilityByIndex(ushort id, float value)
        {
            try
            {
                if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
                {
                    int idx = _mcScan.ScanSess._currentDeviceVintasoft.Capabilities.IndexOf((ushort)id);
                    if (idx >= 0)
                        _mcScan.ScanSess._currentDeviceVintasoft.Capabilities[idx].SetValue((float)value);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Looks the capability up by DeviceCapabilityId. Whatever fails, including a capability
        /// the device does not report, ends in the empty catch.
        /// </summary>
        private void SetDeviceVintasoftCapabilityById(DeviceCapabilityId id, bool value)
        {
            try
            {
                if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
                {
                    _mcScan.ScanSess._currentDeviceVintasoft.Capabilities.Find(id).SetValue(value);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The int version of the lookup by id, used for values such as -2 and 0. The bool version
        /// takes true and false literals or _AutomaticRotation.
        /// </summary>
        private void SetDeviceVintasoftCapabilityById(DeviceCapabilityId id, int value)
        {
            try
            {
                if (_mcScan.ScanSess._currentDeviceVintasoft.State == DeviceState.Open)
                {
                    _mcScan.ScanSess._currentDeviceVintasoft.Capabilities.Find(id).SetValue((int)value);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Active writes 4098, 3 and 0 to 0x80FA, 0xA049 and 0xA067; inactive writes 0, 0 and 1.
        /// All go through the int overload.
        /// </summary>
        private void FiBlackBorderMode(bool Active)
        {
            SetDeviceVintasoftCapabilityByIndex(0x80FA, Active ? 4098 : 0);
            SetDeviceVintasoftCapabilityByIndex(0xA049, Active ? 3 : 0);
            SetDeviceVintasoftCapabilityByIndex(0xA067, !Active ? 1 : 0);

        }

        /// <summary>
        /// Called every 2 s by timer1 while it is enabled. With paper in the feeder and the section
        /// not full, it starts the next batch itself (doScan stops the timer). Otherwise it moves
        /// the state to complete or updates the prompt.
        /// </summary>
        private void ContinuerAfterScan()
        {
            if (_mcScan.ScanSess.ScannerHasFeederFeeded())
            {
                if (_status == AutoFeederScanStatus.InProgress)
                {
                    if (cpMan.count < _mcScan.ScanSess.commonInfos.storeBox.cardsPerSection)
                    {
                        // Scans only the remaining capacity. Example: with 50 per section and 44
                        // cards, the budget is 6.
                        doScan(_mcScan.ScanSess.commonInfos.storeBox.cardsPerSection - cpMan.count);
                    }
                    else
                    {
                        UpdateUIAccordingToStatus(AutoFeederScanStatus.SectionComplete);
                        lbScanMain.Text = LanguageManager.Instance.GetAppText("NbOptimal");
                        // The finish link is offered up to 150 cards. It scans a fixed extra batch
                        // through linkFinishFeeder_LinkClicked.
                        linkFinishFeeder.Visible = cpMan.count <= 150; // max limit of scanner  1 card == 2 pages
                    }
                }
                else if (_status == AutoFeederScanStatus.SectionCompletedWithAutoStopedOption)
                {
                    UpdateUIAccordingToStatus(AutoFeederScanStatus.SectionComplete);
                    lbScanMain.Text = LanguageManager.Instance.GetAppText("NbOptimal");
                    linkFinishFeeder.Visible = cpMan.count <= 150; // max limit of scanner  1 card == 2 pages
                }
                else if (_status == AutoFeederScanStatus.NewSection)
                {
                    lbScanMain.Text = LanguageManager.Instance.GetAppText("RdyScClick");
                }
                else if (_status == AutoFeederScanStatus.SectionComplete)
                {
                    lbScanMain.Text = LanguageManager.Instance.GetAppText("NbOptimal");
                    linkFinishFeeder.Visible = cpMan.count <= 150; // max limit of scanner  1 card == 2 pages
                }
            }
            else
            {
                linkFinishFeeder.Visible = false;
                if (_status == AutoFeederScanStatus.InProgress)
                {
                    if (cpMan.count < _mcScan.ScanSess.commonInfos.storeBox.cardsPerSection)
                    {
                        // The state is unchanged here; the call only refreshes the count label and
                        // the Save button.
                        UpdateUIAccordingToStatus(AutoFeederScanStatus.InProgress);
                        lbScanMain.Text = LanguageManager.Instance.GetAppText("ScAddCards");
                    }
                    else
                    {
                        UpdateUIAccordingToStatus(AutoFeederScanStatus.SectionComplete);
                        lbScanMain.Text = LanguageManager.Instance.GetAppText("NbOptimal");
                    }
                }
                else if (_status == AutoFeederScanStatus.NewSection)
                {
                    lbScanMain.Text = LanguageManager.Instance.GetAppText("ScAddCards");
                }
                else if (_status == AutoFeederScanStatus.SectionComplete)
                {
                    lbScanMain.Text = LanguageManager.Instance.GetAppText("NbOptimal");
                }
            }
        }

        /// <summary>
        /// A WinForms timer ticks on the UI thread, so ContinuerAfterScan can touch controls
        /// directly.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            ContinuerAfterScan();
        }

        private void btnLocation_Click(object sender, EventArgs e)
        {
            EditStorageBoxInfos();
        }

        /// <summary>
        /// The dialog edits the session's storage box object itself. The labels are only refreshed
        /// on OK, and the dialog is disposed in both cases.
        /// </summary>
        private void EditStorageBoxInfos()
        {
            //-- Edit area (need a dialog) and save before leaving
            FrmStorageBox frm = new FrmStorageBox(_mcScan.ScanSess.commonInfos.storeBox);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                UpdateStorageBoxInfos();
            }
            frm.Dispose();
        }

        private void UpdateStorageBoxInfos()
        {
            // The same box text goes to the card panel title and to the storage link.
            kapCards.Text = linkStorageBox.Text = _mcScan.ScanSess.commonInfos.storeBox.ToString(ValrovexConst.BOXNUMBER_FORMAT, ValrovexConst.BOXROW_FORMAT);
        }

        /// <summary>
        /// The dialog edits commonInfos. On OK a new group starts, the storage box follows a
        /// category change, and border and page rotations are reset just as after a QR separator.
        /// </summary>
        private void btnInfos_Click(object sender, EventArgs e)
        {
            CardCommon frm = new CardCommon(_mcScan);
            frm.CommonCard = _mcScan.ScanSess.commonInfos;

            string oldCategory = _mcScan.ScanSess.commonInfos.category;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                _actualGroup = new GroupOfCards();
                _actualGroup.type = "AFS";
                _actualGroup.SetDocumentationLevel(_mcScan.ScanSess.commonInfos);
                UpdateCardCommonInfoText();

                // SaveLastStorageBox runs before SelectLastStorageBoxFromCategory, while the
                // session still holds the box that was in use.
                if (oldCategory != _mcScan.ScanSess.commonInfos.category)
                {
                    //-- Save last storage box for old Category in DB
                    _mcScan.ScanSess.SaveLastStorageBox();

                    //-- get / add new current storage box for new category
                    string catcode = _mcScan.km.Categs.GetCodeFromName(_mcScan.ScanSess.commonInfos.category);
                    _mcScan.ScanSess.SelectLastStorageBoxFromCategory(catcode);
                    UpdateStorageBoxInfos();
                }

                if (cbBlackBorder.Visible && cbBlackBorder.Checked)
                {
                    cbBlackBorder.Checked = false;
                }

                setPageRotation("RotNone", true);
                setPageRotation("RotNone", false);
            }
            frm.Dispose();
        }

        private void UpdateCardCommonInfoText()
        {
            string s;
            // A group started by a QR separator shows the category and the decoded QR description.
            // Otherwise the common infos are shown in their "Common" format.
            if (!string.IsNullOrEmpty(_actualGroup.fowardInfo))
            {
                s = _mcScan.ScanSess.commonInfos.category + " " + _mcScan.QRDecoder.QRCodeDescription(_actualGroup.fowardInfo);
            }
            else
            {
                s = _mcScan.ScanSess.commonInfos.ToString("Common");
            }

            lbCommonInfos.Text = s;
        }

        private void linkFinishFeeder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            //-- Prepare for active scanning
            EndCropperMode();
            // A fixed budget of 12 cards, so 24 pages are requested unless the profile is
            // EpsonDS510.
            doScan(12);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            //-- Prepare for active scanning
            EndCropperMode();

            //-- Verify errors ? 
            if (VerifySizes() > 0)
            {
                if (ValrovexUIHelper.Question(LanguageManager.Instance.GetAppText("FixError"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                  return;
                }
            }

            // valider saisie
            string s = string.Format(LanguageManager.Instance.GetAppText("PlaceScans"), cpMan.count, _mcScan.ScanSess.commonInfos.storeBox.ToTextString(ValrovexConst.BOXNUMBER_FORMAT, ValrovexConst.BOXROW_FORMAT));
            if (ValrovexUIHelper.Confirmez(s, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
				log.Info("SAVED: " + s);
				
                //-- Prepare for active saving
                if (imageBoxZoom.Image != null)
                {
                    imageBoxZoom.Image.Dispose();
                    imageBoxZoom.Image = null;
                }

                // On a failed save nothing is reset, so the cards stay listed and can be saved
                // again.
                if (_feederManager.SaveCardInfos())
                {
                    cpMan.clear(false);
                    //-- Post Notification for first Save
                    if (_mcScan.km.Ini.ReadInt(ResNames.I_ACTION, "FeederSave", 0) == 0)
                    {
                        // Counted now: the task may run after the cards are reset below.
                        int savedCount = _feederManager.RectoVersoCount;
                        Task.Run(() => _mcScan.seller.apiCallService.ScanAutoFeederCardsNotificationAsync(savedCount));
                        _mcScan.km.Ini.Write(ResNames.I_ACTION, "FeederSave", "1");
                        _mcScan.km.Ini.Save();
                    }

                    // After Reset and clearing cpMan, NewSection re-enables Scan (0 < 150).
                    // Increment moves the session to the next storage box, which the labels then
                    // show.
                    _feederManager.Reset();
                    UpdateUIAccordingToStatus(AutoFeederScanStatus.NewSection);

                    _mcScan.ScanSess.commonInfos.storeBox.Increment();
                    UpdateStorageBoxInfos();
                    txtSaveStatus.Text = LanguageManager.Instance.GetAppText("ConfCompl");
                    txtSaveStatus.ForeColor = SystemColors.ControlLightLight;
                }
            }
        }

        private void ScanAutoFeed_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With unsaved cards, Yes deletes them through DeleteAll and lets the form close; No
            // cancels the close.
            if (cpMan.count > 0)
            {
                if (ValrovexUIHelper.QuestionWarn(string.Format(LanguageManager.Instance.GetAppText("CardsNotSaved"),cpMan.count), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    //-- Prepare for active removing
                    if (imageBoxZoom.Image != null)
                    {
                        imageBoxZoom.Image.Dispose();
                        imageBoxZoom.Image = null;
                    }
                    _feederManager.DeleteAll();
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }


        /// <summary>
        /// Rotates the acquired page in place, filling uncovered areas with white; -90 is passed to
        /// the library as 270. The stored setting is returned unchanged, 0 included, and
        /// ManageNewImage uses it to update the card.
        /// </summary>
        private int RotateIfNeeded(AcquiredImage img, bool isRecto)
        {
            int idx = isRecto ? 0 : 1;
            int rotation = _pageRotation[idx];
            if (rotation == 90)
            {
                img.Rotate(90, BorderColor.White);
            }
            else if (rotation == 180)
            {
                img.Rotate(180, BorderColor.White);
            }
            else if (rotation == -90)
            {
                img.Rotate(270, BorderColor.White);
            }
            return rotation;
        }

        private void ScanAutoFeed_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Marking every key as an input key keeps arrow keys from being used for focus
            // navigation.
            e.IsInputKey = true;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys e)
        {
            switch (e)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Down:
                case Keys.Up:
                    // Arrow keys move the highlight in cpMan and are always consumed.
                    switch (e)
                    {
                        case Keys.Left:
                            cpMan.HighligthChange("L");
                            break;
                        case Keys.Right:
                            cpMan.HighligthChange("R");
                            break;
                        case Keys.Down:
                            cpMan.HighligthChange("D");
                            break;
                        case Keys.Up:
                            cpMan.HighligthChange("U");
                            break;
                    }
                    return true;
                case Keys.Space:
                    // Space starts a scan only when Scan is enabled, and is then consumed.
                    // Otherwise it goes on to the focused control.
                    if (btnScan.Enabled == true)
                    {
                        btnScan_Click(null, null); return true;
                    }
                    break;
                case (Keys.S | Keys.Control):
                    if (btnSave.Enabled == true)
                    {
                        btnSave_Click(null, null);
                    }
                    break;
            }

            return base.ProcessCmdKey(ref msg, e);
        }

        private void cbBlackBorder_CheckedChanged(object sender, EventArgs e)
        {
            // Also runs when code unchecks the box after a QR separator or the common info dialog.
            // The margin is 0 with black border and 47.244094 without.
            _fiBlackBorder = cbBlackBorder.Checked;
           _margin = _fiBlackBorder ? 0 : 47.244094f;
        }

        private void flowCards_MouseEnter(object sender, EventArgs e)
        {
            flowCards.Focus();
        }




        /// <summary>
        /// Hooks the overlay handlers and places the four markers on the selected face's card box.
        /// It is called again after rotations because the box moves. It expects the zoom to show an
        /// image, as ActivateZoom leaves it.
        /// </summary>
        private void InitCropperMode()
        {
            _markerImage = Resources.redwheel;

            // Removing before adding keeps one subscription per event, even when this method runs
            // several times.
            imageBoxZoom.MouseDown -= imageBoxZoom_MouseDown;
            imageBoxZoom.MouseMove -= imageBoxZoom_MouseMove;
            imageBoxZoom.MouseUp -= imageBoxZoom_MouseUp;
            imageBoxZoom.Paint -= imageBoxZoom_Paint;

            imageBoxZoom.MouseDown += imageBoxZoom_MouseDown;
            imageBoxZoom.MouseMove += imageBoxZoom_MouseMove;
            imageBoxZoom.MouseUp += imageBoxZoom_MouseUp;
            imageBoxZoom.Paint += imageBoxZoom_Paint;

            // With no cards the handlers stay hooked but no markers are placed.
            if (_feederManager.cards.Count == 0)
            {
                return;
            }

            //-- Is virgin ?
            Card c = _feederManager.cards[cpMan.SelectedCardIndex];
            CardImage ci = cpMan.SelectedCardIsRecto ? c.recto : c.verso;

            PointF[] boxCorners;
            PointF ctr;

            MCvBox2D bx = new MCvBox2D();

            bx.center.X = ci.box.center.X;
            bx.center.Y = ci.box.center.Y;
            bx.size.Width = ci.box.size.Width;
            bx.size.Height = ci.box.size.Height;

            // The box is shrunk by CardMargin here, and UpdateImageFromCorners adds it back, so
            // unchanged corners give the same box.
            bx.size.Width -= ScanParams.Instance.CardMargin;
            bx.size.Height -= ScanParams.Instance.CardMargin;

            boxCorners = bx.GetVertices();
            ctr = bx.center;

            double prescale = _prescale;

            for (int i = 0; i < _corners.Length; i++)
            {
                // Each marker is offset by half its size so that its centre lies on the box
                // corner. Example: a 40x40 marker and vertex (100, 50) at prescale 1 give (80,
                // 30).
                double x = (boxCorners[i].X * prescale - (_markerImage.Size.Width / 2d));
                double y = (boxCorners[i].Y * prescale - (_markerImage.Size.Height / 2d));

                // Markers are kept between -20 and the image size minus 20 on both axes, so each
                // one stays at least partly on the image.
                if (x > imageBoxZoom.Image.Width - 20)
                {
                    x = imageBoxZoom.Image.Width - 20;
                }
                if (x < -20)
                {
                    x = -20;
                }
                if (y > imageBoxZoom.Image.Height - 20)
                {
                    y = imageBoxZoom.Image.Height - 20;
                }
                if (y < -20)
                {
                    y = -20;
                }

                _corners[i] = new Point((int)x, (int)y);
            }

            // Zooms to 75 and centres on the card box, scaled like the markers.
            imageBoxZoom.Zoom = 75;
            imageBoxZoom.CenterAt((int)(ctr.X * _prescale), (int)(ctr.Y * _prescale));
            imageBoxZoom.Invalidate();
        }

        /// <summary>
        /// Disable drawing overlay (https://github.com/cyotek/Cyotek.Windows.Forms.ImageBox).
        /// Called whenever needed ...
        /// </summary>
        private void EndCropperMode()
        {
            // Only acts when crop mode is on. It unhooks the overlay handlers and repaints so the
            // markers disappear; otherwise it does nothing.
            if (_cropperModeActive)
            {
                _cropperModeActive = false;
                _kuiu.KButtonInvertColors(_buttonCropCard, _cropperModeActive);
                imageBoxZoom.MouseDown -= imageBoxZoom_MouseDown;
                imageBoxZoom.MouseMove -= imageBoxZoom_MouseMove;
                imageBoxZoom.MouseUp -= imageBoxZoom_MouseUp;
                imageBoxZoom.Paint -= imageBoxZoom_Paint;
                imageBoxZoom.Invalidate();
            }
        }

        private void imageBoxZoom_Paint(object sender, PaintEventArgs e)
        {
            if (!_cropperModeActive)
            {
                return;
            }

            // Markers are stored in image coordinates and drawn scaled to the current zoom, at the
            // client position given by GetOffsetPoint.
            Size overlaySize = imageBoxZoom.GetScaledSize(_markerImage.Size);

            for (int i = 0; i < _corners.Length; i++)
            {
                Point location = imageBoxZoom.GetOffsetPoint(_corners[i]);

                e.Graphics.DrawImage(_markerImage, new Rectangle(location, overlaySize), new Rectangle(Point.Empty, _markerImage.Size), GraphicsUnit.Pixel);
            }
        }


        private void imageBoxZoom_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point imgLocation = imageBoxZoom.PointToImage(e.Location);

                // Hit test in image coordinates. When markers overlap, the lowest index wins.
                for (int i = 0; i < _corners.Length; i++)
                {
                    Rectangle handleBounds = new Rectangle(_corners[i], _markerImage.Size);

                    if (handleBounds.Contains(imgLocation))
                    {
                        _dragOffset = new Point(imgLocation.X - handleBounds.Location.X, imgLocation.Y - handleBounds.Location.Y);
                        _isDragging = true;
                        _cornerDragIndex = i;
                        // AutoPan is turned off so that dragging a marker does not also pan the
                        // image; MouseUp turns it back on.
                        imageBoxZoom.AutoPan = false;

                        return;
                    }
                }
            }
        }

        private void imageBoxZoom_MouseMove(object sender, MouseEventArgs e)
        {
            // The second argument keeps the converted point inside the image bounds while
            // dragging.
            Point imgLocation = imageBoxZoom.PointToImage(e.Location, true);

            if (_isDragging)
            {
                Size s = _markerImage.Size;
                // The marker's top-left may go up to half a marker beyond the left and top edges.
                // If its centre would pass the right or bottom edge, it is placed with the centre
                // on that edge. Example: a 40-pixel marker at x 990 in a 1000-pixel-wide image
                // goes to x 980.
                int x = Math.Max(-s.Width / 2, imgLocation.X - _dragOffset.X);
                s = _markerImage.Size;
                int y = Math.Max(-s.Height / 2, imgLocation.Y - _dragOffset.Y);
                if (x + s.Width / 2 >= imageBoxZoom.Image.Width)
                {
                    x = imageBoxZoom.Image.Width - _markerImage.Size.Width / 2;
                }
                if (y + s.Height / 2 >= imageBoxZoom.Image.Height)
                {
                    y = imageBoxZoom.Image.Height - _markerImage.Size.Height / 2;
                }
                _corners[_cornerDragIndex].X = x;
                _corners[_cornerDragIndex].Y = y;
                imageBoxZoom.Invalidate();
            }
            else
            {
                // When not dragging, the cursor shows whether the pointer is over a marker.
                bool showMoveCursor = false;
                // change to a drag cursor if we hover over a handle
                for (int i = 0; i < _corners.Length; i++)
                {
                    Rectangle handleBounds = new Rectangle(_corners[i], _markerImage.Size);
                    if (handleBounds.Contains(imgLocation))
                    {
                        showMoveCursor = true;
                        break;
                    }
                }
                imageBoxZoom.Cursor = showMoveCursor ? Cursors.SizeAll : Cursors.Default;
            }
        }

        private void imageBoxZoom_MouseUp(object sender, MouseEventArgs e)
        {
            if (_isDragging)
            {
                _isDragging = false;
                imageBoxZoom.Cursor = Cursors.Default;
                imageBoxZoom.AutoPan = true;

                //-- Update card position ...
                UpdateImageFromCorners();
            }
        }

        /// <summary>
        /// Reverses InitCropperMode: marker centres become box corners, the minimum-area rectangle
        /// is fitted, it is scaled back by _prescale, and CardMargin is added back. The face then
        /// gets the new box and a rebuilt thumbnail, and is marked as modified.
        /// </summary>
        private void UpdateImageFromCorners()
        {

            if (!_cropperModeActive)
            {
                return;
            }

            MCvBox2D cBox;
            using (MemStorage s = new MemStorage())
            {
                Contour<Point> c = new Contour<Point>(s);
                for (int i = 0; i < _corners.Length; i++)
                {
                    // Half the marker width is added on both axes to turn marker positions back
                    // into corner points.
                    Point pt = new Point(_corners[i].X + _markerImage.Size.Width / 2, _corners[i].Y + _markerImage.Size.Width / 2);
                    c.Push(pt);
                }
                cBox = c.GetMinAreaRect();
            }

            float ps = (float)_prescale;

            cBox.size.Height /= ps;
            cBox.size.Width /= ps;
            cBox.center.X /= ps;
            cBox.center.Y /= ps;

            cBox.size.Width += ScanParams.Instance.CardMargin;
            cBox.size.Height += ScanParams.Instance.CardMargin;


            Card card = _feederManager.cards[cpMan.SelectedCardIndex];

            CardImage ci = cpMan.SelectedCardIsRecto ? card.recto : card.verso;

            ci.Margin = ScanParams.Instance.CardMargin;
            ci.box = new MCvBox2D(cBox.center, cBox.size, cBox.angle);

            //-- force card angle between -11° and +11° so, make angle multiple of 90°
            while (ci.box.angle > 11)
            {
                ci.box.angle -= 90;
                float t = ci.box.size.Height;
                ci.box.size.Height = ci.box.size.Width;
                ci.box.size.Width = t;
            }
            while (ci.box.angle < -11)
            {
                ci.box.angle += 90;
                float t = ci.box.size.Height;
                ci.box.size.Height = ci.box.size.Width;
                ci.box.size.Width = t;
            }
            ci.modified = true;

            //-- get image rotated from fileName
            Image<Bgr, Byte> param0 = new Image<Bgr, Byte>(ci.fileName);
            Image<Bgr, Byte> param1 = param0.Rotate(ci.rotation, _feederManager.BgrGray, false);
            param0.Dispose();

            //-- Crop Image inside new rect
            Image<Bgr, Byte> param2 = param1.Copy(ci.box);
            param1.Dispose();

            Image<Bgr, Byte> param3 = param2.Rotate(0, _feederManager.BgrGray, false);
            param2.Dispose();

            cpMan.setImage(cpMan.SelectedCardIsRecto, cpMan.SelectedCardIndex, param3, false);
            param3.Dispose();
        }




    }

}
