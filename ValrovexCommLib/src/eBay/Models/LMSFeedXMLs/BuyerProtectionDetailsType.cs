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
    public class BuyerProtectionDetailsType
    {
        private BuyerProtectionSourceCodeType buyerProtectionSourceField;

        private bool buyerProtectionSourceFieldSpecified;

        private BuyerProtectionCodeType buyerProtectionStatusField;

        private bool buyerProtectionStatusFieldSpecified;

        public BuyerProtectionSourceCodeType BuyerProtectionSource
        {
            get
            {
                return buyerProtectionSourceField;
            }
            set
            {
                buyerProtectionSourceField = value;
            }
        }

        [XmlIgnore]
        public bool BuyerProtectionSourceSpecified
        {
            get
            {
                return buyerProtectionSourceFieldSpecified;
            }
            set
            {
                buyerProtectionSourceFieldSpecified = value;
            }
        }

        public BuyerProtectionCodeType BuyerProtectionStatus
        {
            get
            {
                return buyerProtectionStatusField;
            }
            set
            {
                buyerProtectionStatusField = value;
            }
        }

        [XmlIgnore]
        public bool BuyerProtectionStatusSpecified
        {
            get
            {
                return buyerProtectionStatusFieldSpecified;
            }
            set
            {
                buyerProtectionStatusFieldSpecified = value;
            }
        }
    }
}
