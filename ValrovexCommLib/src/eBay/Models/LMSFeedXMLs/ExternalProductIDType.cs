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
    public class ExternalProductIDType
    {
        private string valueField;

        private bool returnSearchResultOnDuplicatesField;

        private bool returnSearchResultOnDuplicatesFieldSpecified;

        private ExternalProductCodeType typeField;

        private bool typeFieldSpecified;

        private string[] alternateValueField;

        public string Value
        {
            get
            {
                return valueField;
            }
            set
            {
                valueField = value;
            }
        }

        public bool ReturnSearchResultOnDuplicates
        {
            get
            {
                return returnSearchResultOnDuplicatesField;
            }
            set
            {
                returnSearchResultOnDuplicatesField = value;
            }
        }

        [XmlIgnore]
        public bool ReturnSearchResultOnDuplicatesSpecified
        {
            get
            {
                return returnSearchResultOnDuplicatesFieldSpecified;
            }
            set
            {
                returnSearchResultOnDuplicatesFieldSpecified = value;
            }
        }

        public ExternalProductCodeType Type
        {
            get
            {
                return typeField;
            }
            set
            {
                typeField = value;
            }
        }

        [XmlIgnore]
        public bool TypeSpecified
        {
            get
            {
                return typeFieldSpecified;
            }
            set
            {
                typeFieldSpecified = value;
            }
        }

        [XmlElement("AlternateValue")]
        public string[] AlternateValue
        {
            get
            {
                return alternateValueField;
            }
            set
            {
                alternateValueField = value;
            }
        }
    }
}
