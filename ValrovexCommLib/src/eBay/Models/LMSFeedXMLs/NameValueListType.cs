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
    public class NameValueListType
    {
        private string nameField;

        private string[] valueField;

        private ItemSpecificSourceCodeType sourceField;

        private bool sourceFieldSpecified;

        public string Name
        {
            get
            {
                return nameField;
            }
            set
            {
                nameField = value;
            }
        }

        [XmlElement("Value")]
        public string[] Value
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

        public ItemSpecificSourceCodeType Source
        {
            get
            {
                return sourceField;
            }
            set
            {
                sourceField = value;
            }
        }

        [XmlIgnore]
        public bool SourceSpecified
        {
            get
            {
                return sourceFieldSpecified;
            }
            set
            {
                sourceFieldSpecified = value;
            }
        }
    }
}
