using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// <para>
    /// This is the base type for the GetBestOffers call request.
    /// </para>
    /// </summary>
    [XmlRoot("GetBestOffersRequest", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetBestOffersRequest
    {
        /// <summary>
        /// <para>
        /// This container is used to pass your eBay authentication token to eBay.
        /// </para>
        /// </summary>
        [XmlElement("RequesterCredentials")]
        public RequesterCredentials RequesterCredentials
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// This container consists of two integer fields: an
        /// EntriesPerPage integer representing the number of entries
        /// returned on each page of GetBestOffers results, and a
        /// PageNumber integer value indicating which page is requested.
        /// You can continue the call by incrementing the PageNumber until
        /// itemsPerPage * pageNumber = TotalNumberOfEntries
        /// from the call return. This use of the pagination container
        /// element in the GetBestOffers call request thus allows you to
        /// use your valuable processing resources more frugally by
        /// returning only a defined subset of items that are requested to
        /// be viewed until you need more results.
        /// </para>
        /// </summary>
        [XmlElement("Pagination")]
        public PaginationType Pagination
        {
            // Per the summary above, callers page by incrementing PageNumber; with 25 entries per
            // page and 60 total, pages 1–3 cover everything.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Array of DetailLevel values that control the detail returned by the call.
        /// </para>
        /// </summary>
        [XmlElement("DetailLevel")]
        public LMSFeedXMLs.DetailLevelCodeType[] DetailLevel
        {
            // Each value is written as a separate DetailLevel element; a null array omits them
            // all.
            get
            {
                return this.m_detailLevelField;
            }
            set
            {
                if ((this.m_detailLevelField != value))
                {
                    this.m_detailLevelField = value;
                }
            }
        }
        /// <summary>
        /// <para>
        /// Level of warning.
        /// </para>
        /// </summary>
        [XmlElement("WarningLevel")]
        public LMSFeedXMLs.WarningLevelCodeType WarningLevel
        {
            // Always serialized, so the enum's first member is sent even when the caller never set
            // it.
            get
            {
                return this.m_warningLevelField;
            }
            set
            {
                if ((this.m_warningLevelField != value))
                {
                    this.m_warningLevelField = value;
                }
            }
        }

        private LMSFeedXMLs.DetailLevelCodeType[] m_detailLevelField;
        private LMSFeedXMLs.WarningLevelCodeType m_warningLevelField;
    }
}
