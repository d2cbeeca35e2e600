using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// <para>
    /// This is the base type for the GetBestOffers call response.
    /// </para>
    /// </summary>
    [XmlRoot("GetBestOffersResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetBestOffersResponseType : AbstractResponseType
    {
        /// <summary>
        /// <para>
        /// Contains a container for each returning a list of Best Offers
        /// placed on each item for a seller&apos;s listing which includes
        /// BestOffer containers that contain all the details regarding
        /// individual best offers placed for each item.
        /// </para>
        /// </summary>
        [XmlArrayItem("BestOffer", IsNullable = false)]
        public BestOfferType[] BestOfferArray
        {
            // Wrapped in a BestOfferArray element with BestOffer items; null entries are skipped.
            get
            {
                return this.m_bestOfferArrayField;
            }
            set
            {
                if ((this.m_bestOfferArrayField != value))
                {
                    this.m_bestOfferArrayField = value;
                }
            }
        }
        /// <summary>
        /// <para>
        /// Container for a unique Item record with one or more Best Offers.
        /// </para>
        /// </summary>
        [XmlElement("Item")]
        public ItemType Item
        {
            // Filled when the response concerns a single item; the per-item layout comes through
            // ItemBestOffersArray.
            get
            {
                return this.m_itemField;
            }
            set
            {
                if ((this.m_itemField != value))
                {
                    this.m_itemField = value;
                }
            }
        }
        /// <summary>
        /// <para>
        /// Container of ItemBestOffers containers. Each
        /// ItemBestOffers container includes an Item container and a BestOfferArray container.
        /// </para>
        /// </summary>
        [XmlElement("ItemBestOffersArray")]
        public ItemBestOffersArrayType ItemBestOffersArray
        {
            // Callers should check which of Item/BestOfferArray or ItemBestOffersArray came back,
            // since they describe the same offers in different shapes.
            get
            {
                return this.m_itemBestOffersArrayField;
            }
            set
            {
                if ((this.m_itemBestOffersArrayField != value))
                {
                    this.m_itemBestOffersArrayField = value;
                }
            }
        }
        /// <summary>
        /// <para>
        /// This integer field indicates what page you are on. The
        /// PageNumber is set by the container element
        /// PaginationResultContainer which contains the fields
        /// showing the number of bestOffers
        /// for each item as well as the total number of pages available to view.
        /// </para>
        /// </summary>
        [XmlElement("PageNumber")]
        public int PageNumber
        {
            // An absent element reads as 0 rather than page 1.
            get
            {
                return this.m_pageNumberField;
            }
            set
            {
                if ((this.m_pageNumberField != value))
                {
                    this.m_pageNumberField = value;
                }
            }
        }
        /// <summary>
        /// <para>
        /// Container element which shows the results of the search
        /// returned. The TotalEntries returned in a search call. The
        /// elements the container holds show
        /// TotalNumberofPages as well as the
        /// TotalNumberOfBestOffers from the search
        /// results.
        /// </para>
        /// </summary>
        [XmlElement("PaginationResult")]
        public PaginationResultType PaginationResult
        {
            // Null when the service returns no pagination block.
            get
            {
                return this.m_paginationResultField;
            }
            set
            {
                if ((this.m_paginationResultField != value))
                {
                    this.m_paginationResultField = value;
                }
            }
        }

        private BestOfferType[] m_bestOfferArrayField;
        private ItemType m_itemField;
        private ItemBestOffersArrayType m_itemBestOffersArrayField;
        private int m_pageNumberField;
        private PaginationResultType m_paginationResultField;
    }
}
