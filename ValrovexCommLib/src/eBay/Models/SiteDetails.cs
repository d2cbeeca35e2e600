/*
 * Holds one site entry from GeteBayDetailsResponse: the site name, a numeric SiteID, the detail
 * version and the update time.
 */
using System;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models
{
    public class SiteDetails
    {
        [XmlElement(ElementName = "Site")]
        public string Site { get; set; }
        /// <summary>
        /// SiteID must be integer text, or reading the reply fails.
        /// </summary>
        [XmlElement(ElementName = "SiteID")]
        public int SiteID { get; set; }
        [XmlElement(ElementName = "DetailVersion")]
        public string DetailVersion { get; set; }
        [XmlElement(ElementName = "UpdateTime")]
        public DateTime UpdateTime { get; set; }
    }
}
