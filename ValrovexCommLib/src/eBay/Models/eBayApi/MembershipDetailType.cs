namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    

    [Serializable()]
    public class MembershipDetailType
    {
        [XmlElement("ProgramName")]
        public string ProgramName { get; set; }

        /// <summary>
        /// The XML element name is set explicitly; renaming the property does not
        /// change the wire name.
        /// </summary>
        [XmlElement("Site")]
        public Valrovex.CommLib.eBay.Models.LMSFeedXMLs.SiteCodeType Site { get; set; }

        /// <summary>
        /// Non-nullable, so it is always written and reads as DateTime.MinValue when absent.
        /// </summary>
        [XmlElement("ExpiryDate")]
        public DateTime ExpiryDate { get; set; }

        /// <summary>
        /// Catches any unmapped child elements on read so they are kept instead of dropped.
        /// </summary>
        [XmlAnyElement()]
        public XmlElement[] Any { get; set; }
    }
}
