/*
 * Holds one URL entry from GeteBayDetailsResponse: the URL and its type, both as plain text, plus
 * the detail version and update time.
 */
using System;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models
{
    public class URLDetails
    {
        [XmlElement(ElementName = "DetailVersion")]
        public string DetailVersion { get; set; }
        [XmlElement(ElementName = "UpdateTime")]
        public DateTime UpdateTime { get; set; }
        [XmlElement(ElementName = "URL")]
        public string URL { get; set; }
        [XmlElement(ElementName = "URLType")]
        public string URLType { get; set; }
    }
}
