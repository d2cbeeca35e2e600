using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Container for an array of Best Offers.
    /// </summary>
    [Serializable]
    public class BestOfferArrayType
    {
        /// <summary>
        /// Contains the returned list of Best Offers in a container element.
        /// </summary>
        [XmlElement("BestOffer")]
        public BestOfferType[] BestOffer
        {
            // No wrapper element, because the enclosing BestOfferArray element is itself the
            // wrapper.
            get
            {
                return m_bestOffer;
            }
            set
            {
                if ((this.m_bestOffer != value))
                {
                    this.m_bestOffer = value;
                }
            }
        }

        private BestOfferType[] m_bestOffer;
    }
}
