/*
 * Response root for GetOrders. None of the properties has an XML attribute, so each element takes
 * its property's name.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System.Xml.Serialization;
    

    [XmlRoot("GetOrdersResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetOrdersResponseType
    {

        public PaginationResultType PaginationResult { get; set; }

        public bool HasMoreOrders { get; set; }

        /// <summary>
        /// The orders and any errors come back inside OrderArrayType.
        /// </summary>
        public OrderArrayType OrderArray { get; set; }

        public int OrdersPerPage { get; set; }

        public int PageNumber { get; set; }

        public int ReturnedOrderCountActual { get; set; }
    }
}
