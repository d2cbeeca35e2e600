/*
 * Holds the orders and errors of a response. XmlElement on the arrays makes each Order and Errors
 * entry a repeated element directly inside, with no extra wrapper.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.Xml.Serialization;
    

    [Serializable]
    public class OrderArrayType
    {

        [XmlElement("Order")]
        public Valrovex.CommLib.eBay.Models.LMSFeedXMLs.OrderType[] Order { get; set; }

        [XmlElement("Errors")]
        public ErrorType[] Errors { get; set; }
    }
}
