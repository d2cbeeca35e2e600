/*
 * Holds one country entry (code, description, detail version and update time), read by
 * XmlSerializer from the CountryDetails elements of a GeteBayDetailsResponse.
 */
using System;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models
{
    public class CountryDetails
    {
        [XmlElement(ElementName = "Country")]
        public string Country { get; set; }
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }
        [XmlElement(ElementName = "DetailVersion")]
        public string DetailVersion { get; set; }
        [XmlElement(ElementName = "UpdateTime")]
        public DateTime UpdateTime { get; set; }
    }
}
