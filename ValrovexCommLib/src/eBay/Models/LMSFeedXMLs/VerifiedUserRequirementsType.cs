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
    public class VerifiedUserRequirementsType
    {
        private bool verifiedUserField;

        private bool verifiedUserFieldSpecified;

        private int minimumFeedbackScoreField;

        private bool minimumFeedbackScoreFieldSpecified;

        public bool VerifiedUser
        {
            get
            {
                return verifiedUserField;
            }
            set
            {
                verifiedUserField = value;
            }
        }

        [XmlIgnore]
        public bool VerifiedUserSpecified
        {
            get
            {
                return verifiedUserFieldSpecified;
            }
            set
            {
                verifiedUserFieldSpecified = value;
            }
        }

        public int MinimumFeedbackScore
        {
            get
            {
                return minimumFeedbackScoreField;
            }
            set
            {
                minimumFeedbackScoreField = value;
            }
        }

        [XmlIgnore]
        public bool MinimumFeedbackScoreSpecified
        {
            get
            {
                return minimumFeedbackScoreFieldSpecified;
            }
            set
            {
                minimumFeedbackScoreFieldSpecified = value;
            }
        }
    }
}
