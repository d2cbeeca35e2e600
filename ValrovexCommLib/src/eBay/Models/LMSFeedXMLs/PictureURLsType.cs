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
    public class PictureURLsType
    {
        private string eBayPictureURLField;

        private string externalPictureURLField;

        [XmlElement(DataType = "anyURI")]
        public string eBayPictureURL
        {
            get
            {
                return eBayPictureURLField;
            }
            set
            {
                eBayPictureURLField = value;
            }
        }

        [XmlElement(DataType = "anyURI")]
        public string ExternalPictureURL
        {
            get
            {
                return externalPictureURLField;
            }
            set
            {
                externalPictureURLField = value;
            }
        }
    }
}
