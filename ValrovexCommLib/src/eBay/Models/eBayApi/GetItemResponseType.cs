using System.Xml.Serialization;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Contains data that describes an item.
    /// </summary>
    [XmlRoot("GetItemResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetItemResponseType : AbstractResponseType
    {
        /// <summary>
        /// The contents of the Item container.
        /// </summary>
        public ItemType Item
        {
            // Without an XmlElement attribute the element name defaults to Item; a failed call may
            // leave it null.
            get;
            set;
        }
    }
}
