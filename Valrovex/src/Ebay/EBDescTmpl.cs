using Valrovex.CommLib;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System.Windows.Forms;

namespace Valrovex.Ebay
{
    /// <summary>
    /// Section of the listing description: the store name and the four texts that the description
    /// template puts at the bottom of a listing (payments, shipping, returns, about us).
    /// </summary>
    public partial class EBDescTmpl : UserControl
    {
        private BelvonoEbay _KE;
        public EBDescTmpl()
        {
            InitializeComponent();
        }
        public void Init(BelvonoEbay KE)
        {
            _KE = KE;

            txtStoreName.Text = _KE.eBayKmc.EBStoreName;
            txtAdPayments.Text = _KE.eBayKmc.EBAdPayments;
            txtAdShipping.Text = _KE.eBayKmc.EBAdShipping;
            txtAdReturns.Text = _KE.eBayKmc.EBAdReturns;
            txtAdAbout.Text = _KE.eBayKmc.EBAdAbout;

            LanguageManager.Instance.SetControlsText(this);
        }
        public KActionPanel kap { get { return kapDescTmpl; } }
        public TextBox StoreName { get { return txtStoreName; } }
        public TextBox AdPayments { get { return txtAdPayments; } }
        public TextBox AdShipping { get { return txtAdShipping; } }
        public TextBox AdReturns { get { return txtAdReturns; } }
        public TextBox AdAbout { get { return txtAdAbout; } }
    }
}
