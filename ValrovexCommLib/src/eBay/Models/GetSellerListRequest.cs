/*
 * Request and response shapes for the GetSellerList call, written and read by XmlSerializer in the
 * urn:ebay:apis:eBLBaseComponents namespace. A GetSellerListRequest carries the token, start and
 * end time windows, paging, a SKU filter and output options. The reply is read into
 * GetSellerListResponse. Its PaginationResult reports the page and entry totals, and its items map
 * to SellerItemResponse rows.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;

namespace Valrovex.CommLib.eBay.Models
{
    [XmlRoot("GetSellerListRequest", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetSellerListRequest
    {
        [XmlElement("RequesterCredentials")]
        public RequesterCredentials RequesterCredentials { get; set; }
        /// <summary>
        /// Time bounds are strings, so the caller must already have formatted them. The serializer
        /// writes them unchanged, and a null bound produces no element.
        /// </summary>
        [XmlElement("StartTimeFrom")]
        public string StartTimeFrom { get; set; }
        [XmlElement("StartTimeTo")]
        public string StartTimeTo { get; set; }
        [XmlElement("EndTimeFrom")]
        public string EndTimeFrom { get; set; }
        [XmlElement("EndTimeTo")]
        public string EndTimeTo { get; set; }
        /// <summary>
        /// Leaving Pagination null omits the whole Pagination element from the request.
        /// </summary>
        [XmlElement("Pagination")]
        public Pagination Pagination { get; set; }
        [XmlElement("SKUArray")]
        public SKUArray SKUArray { get; set; }
        [XmlElement("InventoryTrackingMethod")]
        public string InventoryTrackingMethod { get; set; }
        /// <summary>
        /// XmlElement on an array flattens it, so each entry becomes its own sibling element: two
        /// values give two DetailLevel elements and no wrapper.
        /// </summary>
        [XmlElement("DetailLevel")]
        public DetailLevelCodeType[] DetailLevel { get; set; }
        /// <summary>
        /// Each selector string likewise becomes a separate OutputSelector element, and a null list
        /// writes none.
        /// </summary>
        [XmlElement("OutputSelector")]
        public List<string> OutputSelector { get; set; }
    }
    [XmlRoot("GetSellerListResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetSellerListResponse
    {
        /// <summary>
        /// The text must be in xsd dateTime form, or reading the reply fails.
        /// </summary>
        [XmlElement("Timestamp")]
        public DateTime Timestamp { get; set; }
        
        [XmlElement("Ack")]
        public AckCodeType Ack { get; set; }
        [XmlElement("Version")]
        public string Version { get; set; }
        [XmlElement("Build")]
        public string Build { get; set; }
        [XmlElement("PaginationResult")]
        public PaginationResult PaginationResult { get; set; }
        /// <summary>
        /// Unlike the flattened lists in the request, XmlArray with XmlArrayItem expects a wrapping
        /// ItemArray element that holds Item children. An ItemArray that is present but empty gives
        /// an empty list.
        /// </summary>
        [XmlArray("ItemArray")]
        [XmlArrayItem("Item")]
        public List<SellerItemResponse> Items { get; set; }
    }

    /// <summary>
    /// Both members are ints, so both are always written, as 0 when they are unset.
    /// </summary>
    public class Pagination
    {
        [XmlElement("EntriesPerPage")]
        public int EntriesPerPage { get; set; }
        [XmlElement("PageNumber")]
        public int PageNumber { get; set; }
    }
    /// <summary>
    /// Totals read as 0 when the reply leaves the elements out.
    /// </summary>
    public class PaginationResult
    {
        [XmlElement("TotalNumberOfPages")]
        public int TotalNumberOfPages { get; set; }
        [XmlElement("TotalNumberOfEntries")]
        public int TotalNumberOfEntries { get; set; }
    }
    /// <summary>
    /// Also used by GeteBayDetailsRequest. Its token element is named eBayAuthToken, while
    /// RequesterCredentialsType in LMSFeedXMLs writes EBayAuthToken, and XML names are
    /// case-sensitive.
    /// </summary>
    [Serializable]
    public class RequesterCredentials
    {
        [XmlElement("eBayAuthToken")]
        public string EBayAuthToken { get; set; }
    }
    public class SellerItemResponse
    {
        [XmlElement("ItemID")]
        public string ItemID { get; set; }
        [XmlElement("SKU")]
        public string SKU { get; set; }
        /// <summary>
        /// ApplicationData is taken as raw element text, with no parsing.
        /// </summary>
        [XmlElement("ApplicationData")]
        public string ApplicationData { get; set; }
        [XmlElement("ListingType")]
        public ListingTypeCodeType ListingType { get; set; }
        [XmlElement("ListingDetails")]
        public ListingDetailsType ListingDetails { get; set; }
        [XmlElement("SellingStatus")]
        public SellingStatusType SellingStatus { get; set; }
    }
    /// <summary>
    /// Holds a listing's start and end times as DateTime values, which must be xsd dateTime text.
    /// </summary>
    public class SellerListingDetails
    {
        [XmlElement("StartTime")]
        public DateTime StartTime { get; set; }
        [XmlElement("EndTime")]
        public DateTime EndTime { get; set; }
    }
    /// <summary>
    /// Holds a single SKU element, so this shape can carry only one SKU filter per request.
    /// </summary>
    public class SKUArray
    {
        [XmlElement("SKU")]
        public string SKU { get; set; }
    }
}
