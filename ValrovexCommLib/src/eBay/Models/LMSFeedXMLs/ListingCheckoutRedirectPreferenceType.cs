using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class ListingCheckoutRedirectPreferenceType
    {
        private string proStoresStoreNameField;

        private string sellerThirdPartyUsernameField;

        public string ProStoresStoreName
        {
            get
            {
                return proStoresStoreNameField;
            }
            set
            {
                proStoresStoreNameField = value;
            }
        }

        public string SellerThirdPartyUsername
        {
            get
            {
                return sellerThirdPartyUsernameField;
            }
            set
            {
                sellerThirdPartyUsernameField = value;
            }
        }
    }
}
