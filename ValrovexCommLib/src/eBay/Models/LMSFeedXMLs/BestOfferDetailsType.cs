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
    public class BestOfferDetailsType
    {
        private int bestOfferCountField;

        private bool bestOfferCountFieldSpecified;

        private bool bestOfferEnabledField;

        private bool bestOfferEnabledFieldSpecified;

        private AmountType bestOfferField;

        private BestOfferStatusCodeType bestOfferStatusField;

        private bool bestOfferStatusFieldSpecified;

        private BestOfferTypeCodeType bestOfferTypeField;

        private bool bestOfferTypeFieldSpecified;

        private bool newBestOfferField;

        private bool newBestOfferFieldSpecified;

        public int BestOfferCount
        {
            get
            {
                return bestOfferCountField;
            }
            set
            {
                bestOfferCountField = value;
            }
        }

        [XmlIgnore]
        public bool BestOfferCountSpecified
        {
            get
            {
                return bestOfferCountFieldSpecified;
            }
            set
            {
                bestOfferCountFieldSpecified = value;
            }
        }

        [XmlElement("BestOfferEnabled")]
        public bool BestOfferEnabledValue
        {
            get
            {
                return bestOfferEnabledField;
            }
            set
            {
                bestOfferEnabledField = value;
            }
        }

        [XmlIgnore]
        public bool BestOfferEnabledSpecified
        {
            get
            {
                return bestOfferEnabledFieldSpecified;
            }
            set
            {
                bestOfferEnabledFieldSpecified = value;
            }
        }

        public AmountType BestOffer
        {
            get
            {
                return bestOfferField;
            }
            set
            {
                bestOfferField = value;
            }
        }

        public BestOfferStatusCodeType BestOfferStatus
        {
            get
            {
                return bestOfferStatusField;
            }
            set
            {
                bestOfferStatusField = value;
            }
        }

        [XmlIgnore]
        public bool BestOfferStatusSpecified
        {
            get
            {
                return bestOfferStatusFieldSpecified;
            }
            set
            {
                bestOfferStatusFieldSpecified = value;
            }
        }

        public BestOfferTypeCodeType BestOfferType
        {
            get
            {
                return bestOfferTypeField;
            }
            set
            {
                bestOfferTypeField = value;
            }
        }

        [XmlIgnore]
        public bool BestOfferTypeSpecified
        {
            get
            {
                return bestOfferTypeFieldSpecified;
            }
            set
            {
                bestOfferTypeFieldSpecified = value;
            }
        }

        public bool NewBestOffer
        {
            get
            {
                return newBestOfferField;
            }
            set
            {
                newBestOfferField = value;
            }
        }

        [XmlIgnore]
        public bool NewBestOfferSpecified
        {
            get
            {
                return newBestOfferFieldSpecified;
            }
            set
            {
                newBestOfferFieldSpecified = value;
            }
        }
    }
}
