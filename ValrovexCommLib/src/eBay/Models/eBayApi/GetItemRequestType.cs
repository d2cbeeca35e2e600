using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Contains the fields necessary to retrieve information on the specified
    /// item user.
    /// </summary>
    [XmlRoot("GetItemRequest", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetItemRequestType
    {
        /// <summary>
        /// Type that contains data that identifies your Application ID and Dev
        /// ID.
        /// </summary>
        [XmlElement("RequesterCredentials")]
        public RequesterCredentials RequesterCredentials
        {
            // No Order values on this type, so elements follow declaration order.
            get;
            set;
        }
        /// <summary>
        /// The unique system-generated identifier that is assigned to the item directly by the
        /// eBay system for single item listings and indirectly through an item number for multiple
        /// item listings.
        /// </summary>
        [XmlElement("ItemID")]
        public string ItemID
        {
            get;
            set;
        }
        /// <summary>
        /// true indicates that you want the number of watching users
        /// returned for the item; false specifies that you do not want the
        /// number of watching users returned for the item.
        /// </summary>
        [XmlElement("IncludeWatchCount")]
        public bool IncludeWatchCount
        {
            // Plain bool flags are always serialized, so false is sent explicitly rather than left
            // out.
            get;
            set;
        }
        /// <summary>
        /// Boolean that indicates whether or not to include item specifics name-value pairs in the return.
        /// </summary>
        [XmlElement("IncludeItemSpecifics")]
        public bool IncludeItemSpecifics
        {
            get;
            set;
        }
        /// <summary>
        /// true indicates that you want the tax summary table returned
        /// for an item; false specifies that you do not want the tax
        /// summary returned for a item.
        /// </summary>
        [XmlElement("IncludeTaxTable")]
        public bool IncludeTaxTable
        {
            get;
            set;
        }
        /// <summary>
        /// Arbitrary unique id that the seller can specify to uniquely identify an item.
        /// </summary>
        [XmlElement("SKU")]
        public string SKU
        {
            get;
            set;
        }
        /// <summary>
        /// Arbitrary unique id that the seller can specify to uniquely identify an variation.
        /// </summary>
        [XmlElement("VariationSKU")]
        public string VariationSKU
        {
            get;
            set;
        }
        [XmlArrayItem("NameValueList", IsNullable = false)]
        public LMSFeedXMLs.NameValueListType[] VariationSpecifics
        {
            // No XmlArray name is given, so the wrapper element takes the property name
            // VariationSpecifics, with one NameValueList child per entry; null entries are
            // skipped.
            get;
            set;
        }
        /// <summary>
        /// The unique system-generated identifier that is assigned to the item directly by the eBay system for single item listings and indirectly through a transaction number.
        /// </summary>
        [XmlElement("TransactionID")]
        public string TransactionID
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Boolean value indicating whether or not to include item
        /// compatibilities. If unspecified, the default is false. If
        /// multiple fields that dictate what compatibilities are returned
        /// are specified, then the item will be returned multiple times,
        /// one for each compatibility type.
        /// </para>
        /// </summary>
        [XmlElement("IncludeItemCompatibilityList")]
        public bool IncludeItemCompatibilityList
        {
            // Always sent; false matches the default described above.
            get;
            set;
        }
    }
}
