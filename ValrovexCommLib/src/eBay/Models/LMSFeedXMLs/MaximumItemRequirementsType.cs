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
    public class MaximumItemRequirementsType
    {
        private int maximumItemCountField;

        private bool maximumItemCountFieldSpecified;

        private int minimumFeedbackScoreField;

        private bool minimumFeedbackScoreFieldSpecified;

        public int MaximumItemCount
        {
            get
            {
                return maximumItemCountField;
            }
            set
            {
                maximumItemCountField = value;
            }
        }

        [XmlIgnore]
        public bool MaximumItemCountSpecified
        {
            get
            {
                return maximumItemCountFieldSpecified;
            }
            set
            {
                maximumItemCountFieldSpecified = value;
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
