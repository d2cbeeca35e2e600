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
    public class VATDetailsType
    {
        private bool businessSellerField;

        private bool businessSellerFieldSpecified;

        private bool restrictedToBusinessField;

        private bool restrictedToBusinessFieldSpecified;

        private float vATPercentField;

        private bool vATPercentFieldSpecified;

        private string vATSiteField;

        private string vATIDField;

        public bool BusinessSeller
        {
            get
            {
                return businessSellerField;
            }
            set
            {
                businessSellerField = value;
            }
        }

        [XmlIgnore]
        public bool BusinessSellerSpecified
        {
            get
            {
                return businessSellerFieldSpecified;
            }
            set
            {
                businessSellerFieldSpecified = value;
            }
        }

        public bool RestrictedToBusiness
        {
            get
            {
                return restrictedToBusinessField;
            }
            set
            {
                restrictedToBusinessField = value;
            }
        }

        [XmlIgnore]
        public bool RestrictedToBusinessSpecified
        {
            get
            {
                return restrictedToBusinessFieldSpecified;
            }
            set
            {
                restrictedToBusinessFieldSpecified = value;
            }
        }

        public float VATPercent
        {
            get
            {
                return vATPercentField;
            }
            set
            {
                vATPercentField = value;
            }
        }

        [XmlIgnore]
        public bool VATPercentSpecified
        {
            get
            {
                return vATPercentFieldSpecified;
            }
            set
            {
                vATPercentFieldSpecified = value;
            }
        }

        public string VATSite
        {
            get
            {
                return vATSiteField;
            }
            set
            {
                vATSiteField = value;
            }
        }

        public string VATID
        {
            get
            {
                return vATIDField;
            }
            set
            {
                vATIDField = value;
            }
        }
    }
}
