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
    public class ItemPolicyViolationType
    {
        private long policyIDField;

        private bool policyIDFieldSpecified;

        private string policyTextField;

        public long PolicyID
        {
            get
            {
                return policyIDField;
            }
            set
            {
                policyIDField = value;
            }
        }

        [XmlIgnore]
        public bool PolicyIDSpecified
        {
            get
            {
                return policyIDFieldSpecified;
            }
            set
            {
                policyIDFieldSpecified = value;
            }
        }

        public string PolicyText
        {
            get
            {
                return policyTextField;
            }
            set
            {
                policyTextField = value;
            }
        }
    }
}
