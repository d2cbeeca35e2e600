/*
 * Holds one name and value pair of a tax identifier. The name is written as an XML attribute and
 * the value as the element's text. Each property just reads and writes its private field.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.Xml.Serialization;
    

    [Serializable]
    public class TaxIdentifierAttributeType
    {
        private TaxIdentifierAttributeCodeType nameField;

        private bool nameFieldSpecified;

        private string valueField;

        [XmlAttribute()]
        public TaxIdentifierAttributeCodeType name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <summary>
        /// By the Specified convention, the name attribute is written only when this is true, so an
        /// unset name is left out rather than written as the enum's first member.
        /// </summary>
        [XmlIgnore()]
        public bool nameSpecified
        {
            get
            {
                return this.nameFieldSpecified;
            }
            set
            {
                this.nameFieldSpecified = value;
            }
        }

        /// <summary>
        /// XmlText writes Value as the element's text content rather than as a child element.
        /// </summary>
        [XmlText()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
