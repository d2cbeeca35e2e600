/*
 * Lets the user choose the eBay site from the "eBaySites" dictionary. When the choice changes, it
 * is saved to the eBay settings and the site's basic lists are read again from eBay.
 */
using System;
using System.Windows.Forms;
using eBay.Service.Core.Soap;
using Valrovex.CommLib;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Picks the eBay site the cards are listed on. A new site is kept in the eBay settings and
    /// its lists (shipping services, destinations, URLs, discount profiles) are read from eBay.
    /// </summary>
    public partial class eBaySite : Form
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private BelvonoEbay _KE;

        public eBaySite(BelvonoEbay KE)
        {
            InitializeComponent();
            _KE = KE;
            LanguageManager.Instance.SetControlsText(this);
            _KE.DictionnaryMan.FillComboBoxWithValues("eBaySites", cbSite);
            // Shows the current site's name, looked up by its numeric site code.
            cbSite.Text = _KE.DictionnaryMan.getValFromKey("eBaySites", _KE.EBSiteCodeAsInt.ToString());
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string key = _KE.DictionnaryMan.getKeyFromVal("eBaySites", cbSite.Text);
            // Nothing changes if the name is missing from the dictionary (null key) or is the
            // current site again.
            if (key != null && Util.Parse(key) != _KE.EBSiteCodeAsInt)
            {
                _KE.eBayKmc.EBSiteCode = (SiteCodeType)Util.Parse(key);
                _KE.eBayKmc.SetSettingsAsModified();
                _KE.eBayKmc.SaveEbayOptionData();
                log.Info("eBay site set to " + _KE.eBayKmc.StringSiteCode);

                ValrovexUIHelper.ShowWork();
                // Runs after saving, so the lists are read for the new site. If it fails, the site
                // stays saved and only the error is shown.
                bool ok = _KE.GetBasicLists(false);
                ValrovexUIHelper.WorkDone();
                if (!ok)
                {
                    ValrovexUIHelper.MsgBoxError(_KE.ResMan.LastError);
                }
            }
            // The dialog returns OK in every case.
            DialogResult = DialogResult.OK;
        }
    }
}
