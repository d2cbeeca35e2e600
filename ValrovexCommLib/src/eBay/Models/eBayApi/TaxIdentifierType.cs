/*
 * Holds a tax identifier: its type, ID, a set of name and value attributes, and any unrecognized
 * child elements. Each public property wraps a private field with no other logic. TypeSpecified
 * decides whether Type is written.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml;
    using System.Xml.Serialization;
    

    [Serializable]
    public class TaxIdentifierType
    {
        private ValueTypeCodeType typeField;

        private bool typeFieldSpecified;

        private string idField;

        private TaxIdentifierAttributeType[] attributeField;

        private XmlElement[] anyField;

        /// <summary>
        /// With no XML attribute, the element is named Type after the property; it is written only
        /// when TypeSpecified is true.
        /// </summary>
        public ValueTypeCodeType Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [XmlIgnore()]
        public bool TypeSpecified
        {
            get
            {
                return this.typeFieldSpecified;
            }
            set
            {
                this.typeFieldSpecified = value;
            }
        }

        /// <summary>
        /// A null ID is left out of the XML; an empty string is written as an empty element.
        /// </summary>
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <summary>
        /// Each entry becomes a repeated Attribute element, read and written by
        /// TaxIdentifierAttributeType.
        /// </summary>
        [XmlElement("Attribute")]
        public TaxIdentifierAttributeType[] Attribute
        {
            get
            {
                return this.attributeField;
            }
            set
            {
                this.attributeField = value;
            }
        }

        /// <summary>
        /// When reading, XmlAnyElement gathers child elements that no other member matched; when
        /// writing, they are put back, so unknown content survives being read and written again.
        /// </summary>
        [XmlAnyElement()]
        public XmlElement[] Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }
    }
}
