/*
 * Request body for GetOrders, with root GetOrdersRequest in the urn:ebay:apis:eBLBaseComponents
 * namespace. It carries credentials, an optional modification-time window, paging, detail levels
 * and a warning level.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    

    [XmlRoot("GetOrdersRequest", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetOrdersRequest
    {

        [XmlElement("RequesterCredentials")]
        public RequesterCredentials RequesterCredentials { get; set; }

        /// <summary>
        /// Either bound can be left null, so one side of the time window can stay open.
        /// </summary>
        [XmlElement("ModTimeFrom")]
        public Nullable<DateTime> ModTimeFrom { get; set; }

        [XmlElement("ModTimeTo")]
        public Nullable<DateTime> ModTimeTo { get; set; }

        [XmlElement("Pagination")]
        public PaginationType Pagination { get; set; }

        /// <summary>
        /// Because XmlElement is on a list, each entry becomes its own DetailLevel element with no
        /// wrapper element.
        /// </summary>
        [XmlElement("DetailLevel")]
        public List<Valrovex.CommLib.eBay.Models.LMSFeedXMLs.DetailLevelCodeType> DetailLevel { get; set; }

        [XmlElement("WarningLevel")]
        public Nullable<Valrovex.CommLib.eBay.Models.LMSFeedXMLs.WarningLevelCodeType> WarningLevel { get; set; }
    }
}
