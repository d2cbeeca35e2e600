using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// A container that holds two containers: Item and BestOfferArray.
    /// </summary>
    [Serializable]
    public class ItemBestOffersType
    {
        /// <summary>
        /// The item the best offers were made for.
        /// </summary>
        [XmlElement("Item")]
        public ItemType Item
        {
            // The same ItemType used by GetItem, but here only the fields the service returns for
            // offers are filled.
            get
            {
                return m_item;
            }
            set
            {
                if ((this.m_item != value))
                {
                    this.m_item = value;
                }
            }
        }
        /// <summary>
        /// Returns a list of Best Offers made for each Item.
        /// </summary>
        [XmlElement("BestOfferArray")]
        public BestOfferArrayType BestOfferArray
        {
            // Null when no offers came back for this item.
            get
            {
                return m_bestOfferArray;
            }
            set
            {
                if ((this.m_bestOfferArray != value))
                {
                    this.m_bestOfferArray = value;
                }
            }
        }

        private ItemType m_item;
        private BestOfferArrayType m_bestOfferArray;
    }
}
