/*
 * Edits per-site eBay listing settings. Init copies seller id, payment address, processing time,
 * best-offer and buy-now values from the settings object into the controls, then looks up the
 * site's currency fixer code and symbol. For any site code other than 0, ShowUS2CanCnv shows a
 * USD-to-local rate box filled with today's rate. UpdateEbayKapTitle reads that box back, stores
 * and saves the rate, and adds it to the panel title. Init must run before either method, since
 * both read _KE.
 */
using Valrovex.CommLib;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System;
using System.Windows.Forms;

namespace Valrovex.Ebay
{
    public partial class EBSpecInf : UserControl
    {
        private BelvonoEbay _KE;
        /// <summary>
        /// Shown until Init replaces it with the site's currency symbol followed by its fixer code.
        /// </summary>
        private string _LocalMoney = "USD";
        private string _FixerCode;
        public EBSpecInf()
        {
            InitializeComponent();
        }
        public void Init(BelvonoEbay KE)
        {
            _KE = KE;

            EbaySellerId.Text = _KE.eBayKmc.EBSellerId;
            Paypal.Text = _KE.eBayKmc.EBPaypal;
            PRocessTime.Text = _KE.eBayKmc.EBProcessTime.ToString();

            AllowBestOffer.Checked = _KE.eBayKmc.EBAllowBestOffer;
            AllowBuyNow.Checked = _KE.eBayKmc.EBAllowBuyNow;
            // Example: a stored minimum of 2.5 is shown as "2.50".
            MinPriceBestOffer.Text = _KE.eBayKmc.BestOfferMinPrice.ToString("F2");

            bEbaySite.Text = "Site: " + _KE.DictionnaryMan.getValFromKey("eBaySites", _KE.EBSiteCodeAsInt.ToString());

            _FixerCode = _KE.ebInt.GetCurrencyFixer(_KE.EBSiteCodeAsInt);
            _LocalMoney = _KE.ebInt.GetCurrencySymbol(_KE.EBSiteCodeAsInt) + _FixerCode;
            // Site code 0 counts as the US site, so the conversion controls are hidden and no rate
            // is fetched.
            ShowUS2CanCnv(_KE.EBSiteCodeAsInt == 0);

            LanguageManager.Instance.SetControlsText(this);
        }
        public string LocalMoney { get { return _LocalMoney; } set { _LocalMoney = value; } }
        public string FixerCode { get { return _FixerCode; } set { _FixerCode = value; } }
        public KActionPanel kap { get { return kapEBay; } }
        public kFaButton bEbaySite { get { return kbtnEbaySite; } }
        public TextBox CanUS { get { return txtCanUS; } }
        public TextBox EbaySellerId { get { return txtEbaySellerId; } }
        public TextBox Paypal { get { return txtPaypal; } }
        public ComboBox PRocessTime { get { return cbPRocessTime; } }
        public CheckBox AllowBestOffer { get { return chkAllowBestOffer; } }
        public TextBox MinPriceBestOffer { get { return txMinPriceBestOffer; } }
        public CheckBox AllowBuyNow { get { return chkAllowBuyNow; } }
        public Label lCanUs { get { return lbCanUS; } }
        public Label lCanUsEx { get { return lbCanUsEx; } }
        public void UpdateEbayKapTitle()
        {
            string p = "";
            if (_KE.EBSiteCodeAsInt != 0)
            {
                // change CanUsd in local $ first
                double CUS = Util.ParseD(txtCanUS.Text);

                // Example: with a rate of 1.35, the sample line pairs 10.00 with 13.50 in local
                // money, and the title suffix shows 1.3500. The rate is set and saved on every
                // call, so each title refresh persists whatever the box holds.
                lbCanUsEx.Text = string.Format(LanguageManager.Instance.GetAppText("CanUsEx"), 10.0.ToString("F2"), (10 * CUS).ToString("F2"), LocalMoney);
                p = " (" + string.Format(LanguageManager.Instance.GetAppText("CanUS"), _LocalMoney) + " = " + CUS.ToString("F4") + ")";

                _KE.ebInt.SetUSDToLocalRate(_FixerCode, CUS);
                _KE.ebInt.SaveUSDToLocalRate(_FixerCode);
            }

            kapEBay.Text = "eBay " + _KE.eBayKmc.StringSiteCode +  p;
        }
        public void ShowUS2CanCnv(bool SiteIsUS)
        {
            lbCanUS.Visible = txtCanUS.Visible = lbCanUsEx.Visible = !SiteIsUS;

            lbCanUS.Text = string.Format(LanguageManager.Instance.GetAppText("CanUS"), LocalMoney);
            if (!SiteIsUS)
            {
                try
                {
                    // If this throws, the title becomes an error text and a warning shows the
                    // exception message. The box keeps its previous text, and the title is not
                    // rebuilt.
                    txtCanUS.Text = _KE.ebInt.GetTodayUSDToLocalRate(_FixerCode).ToString("F4");
                    UpdateEbayKapTitle();
                }
                catch (Exception Ex)
                {

                    kapEBay.Text = string.Format(LanguageManager.Instance.GetAppText("CanUsErr"), LocalMoney);

                    MessageBox.Show(kapEBay.Text + "\n\n" + Ex.Message, "Valrovex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                UpdateEbayKapTitle();
            }
        }
    }
}
