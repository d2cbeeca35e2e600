/*
 * XML model of a store: name, paths, description, logo, custom categories, display code and
 * last-opened time. XmlArrayItem puts CustomCategories in a wrapper element with one
 * CustomCategory child per entry.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.Xml.Serialization;
    

    [Serializable]
    public class StoreType
    {

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("URLPath")]
        public string URLPath { get; set; }

        /// <summary>
        /// With no name given, the element is named URL after the property; DataType anyURI sets
        /// its schema type.
        /// </summary>
        [XmlElement(DataType = "anyURI")]
        public string URL { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Serialized under the element name "Logo".
        /// </summary>
        [XmlElement("Logo")]
        public StoreLogoType Logo { get; set; }

        //Defines the store custom categories for the seller.
        [XmlArrayItem("CustomCategory", IsNullable = false)]
        public StoreCustomCategoryType[] CustomCategories { get; set; }

        /// <summary>
        /// MerchDisplay is a non-nullable enum, so it is always written, even when unset.
        /// </summary>
        [XmlElement("MerchDisplay")]
        public MerchDisplayCodeType MerchDisplay { get; set; }

        /// <summary>
        /// Always written; if not read from XML, it stays DateTime.MinValue.
        /// </summary>
        [XmlElement("LastOpenedTime")]
        public DateTime LastOpenedTime { get; set; }
    }
}
