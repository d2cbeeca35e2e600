/*
 * Holds one tax jurisdiction entry from GeteBayDetailsResponse. The jurisdiction id is kept as
 * text, alongside its name, detail version and xsd dateTime update time.
 */
using System;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models
{
    public class TaxJurisdiction
    {
        [XmlElement(ElementName = "JurisdictionID")]
        public string JurisdictionID { get; set; }
        [XmlElement(ElementName = "JurisdictionName")]
        public string JurisdictionName { get; set; }
        [XmlElement(ElementName = "DetailVersion")]
        public string DetailVersion { get; set; }
        [XmlElement(ElementName = "UpdateTime")]
        public DateTime UpdateTime { get; set; }
    }
}
