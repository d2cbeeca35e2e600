using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Container for an ItemBestOffersArray which contains an array of ItemBestOffers containers. Each ItemBestOffers is a container which contains an Item container record and a BestOfferArray container.
    /// </summary>
    [Serializable]
    public class ItemBestOffersArrayType
    {
        /// <summary>
        /// Container for each items which returns an Item container and a container for an array of best offers made for that item.
        /// </summary>
        [XmlElement("ItemBestOffers")]
        public ItemBestOffersType[] ItemBestOffers
        {
            // Repeated ItemBestOffers elements sit directly under the array element, with no extra
            // wrapper.
            get
            {
                return m_itemBestOffers;
            }
            set
            {
                if ((this.m_itemBestOffers != value))
                {
                    this.m_itemBestOffers = value;
                }
            }
        }

        private ItemBestOffersType[] m_itemBestOffers;
    }
}
