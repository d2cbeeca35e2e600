/*
 * Holds one shipping carrier entry from GeteBayDetailsResponse: a text name and description, a
 * numeric id and the update time.
 */
using System;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models
{
    public class ShippingCarrierDetails
    {
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }
        [XmlElement(ElementName = "ShippingCarrier")]
        public string ShippingCarrier { get; set; }
        /// <summary>
        /// The id must be integer text, or reading the reply fails.
        /// </summary>
        [XmlElement(ElementName = "ShippingCarrierID")]
        public int ShippingCarrierID { get; set; }
        [XmlElement(ElementName = "UpdateTime")]
        public DateTime UpdateTime { get; set; }
    }
}
