using System;
using System.Xml.Serialization;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Total number of pages and items that match the request parameters.
    /// </summary>
    [Serializable]
    public class PaginationResultType
    {
        /// <summary>
        /// The total number of pages that the specific call can return.
        /// </summary>
        [XmlElement("TotalNumberOfPages")]
        public int TotalNumberOfPages
        {
            // Both counts read as 0 when absent; 0 pages with 0 entries means nothing matched.
            get
            {
                return this.m_totalNumberOfPages;
            }
            set
            {
                if ((this.m_totalNumberOfPages != value))
                {
                    this.m_totalNumberOfPages = value;
                }
            }
        }
        /// <summary>
        /// The total number of entries that match the criteria of a calling request.
        /// </summary>
        [XmlElement("TotalNumberOfEntries")]
        public int TotalNumberOfEntries
        {
            // Example: 45 entries at 20 per page gives 3 pages, since the last partial page
            // counts.
            get
            {
                return this.m_totalNumberOfEntries;
            }
            set
            {
                if ((this.m_totalNumberOfEntries != value))
                {
                    this.m_totalNumberOfEntries = value;
                }
            }
        }

        private int m_totalNumberOfPages;
        private int m_totalNumberOfEntries;
    }
}
