/*
 * Holds one shipping location code with its description and last update time, as collected in
 * GeteBayDetailsResponse.ShippingLocationDetails.
 */
using System;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models
{
    public class ShippingLocationDetails
    {
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }
        [XmlElement(ElementName = "ShippingLocation")]
        public string ShippingLocation { get; set; }
        [XmlElement(ElementName = "UpdateTime")]
        public DateTime UpdateTime { get; set; }

    }
}
