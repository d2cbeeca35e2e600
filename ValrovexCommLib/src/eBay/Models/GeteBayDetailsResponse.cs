/*
 * Reads a GeteBayDetails reply. Each detail kind maps to a list of its own model type, and the
 * reply also carries Ack, timestamp, version, build, any errors and any expiration warning.
 * Because every list uses XmlElement, the reply's entries arrive as repeated sibling elements with
 * no wrapper.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models
{
    [XmlRoot(ElementName = "GeteBayDetailsResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GeteBayDetailsResponse
    {
        /// <summary>
        /// For example, three ShippingServiceDetails elements in the reply fill this list with
        /// three entries, in document order.
        /// </summary>
        [XmlElement(ElementName = "ShippingServiceDetails")]
        public List<ShippingServiceDetails> ShippingServiceDetails { get; set; }
        [XmlElement(ElementName = "ShippingLocationDetails")]
        public List<ShippingLocationDetails> ShippingLocationDetails { get; set; }
        [XmlElement(ElementName = "CountryDetails")]
        public List<CountryDetails> CountryDetails { get; set; }
        [XmlElement(ElementName = "SiteDetails")]
        public List<SiteDetails> SiteDetails { get; set; }
        [XmlElement(ElementName = "TaxJurisdiction")]
        public List<TaxJurisdiction> TaxJurisdiction { get; set; }
        [XmlElement(ElementName = "URLDetails")]
        public List<URLDetails> URLDetails { get; set; }
        [XmlElement(ElementName = "ShippingCarrierDetails")]
        public List<ShippingCarrierDetails> ShippingCarrierDetails { get; set; }
        /// <summary>
        /// Ack is kept as a string here, so any status text is accepted. GetSellerListResponse, by
        /// contrast, reads Ack into AckCodeType.
        /// </summary>
        [XmlElement(ElementName = "Ack")]
        public string Ack { get; set; }
        /// <summary>
        /// The text must be in xsd dateTime form, or reading the reply fails.
        /// </summary>
        [XmlElement(ElementName = "Timestamp")]
        public DateTime Timestamp { get; set; }
        [XmlElement(ElementName = "Version")]
        public string Version { get; set; }
        [XmlElement(ElementName = "Build")]
        public string Build { get; set; }
        /// <summary>
        /// Errors reuses the Error class, so an unknown SeverityCode name in any error makes the
        /// whole reply fail to deserialize.
        /// </summary>
        [XmlElement(ElementName = "Errors")]
        public List<Error> Errors { get; set; }

        [XmlElement(ElementName = "HardExpirationWarning")]
        public string HardExpirationWarning { get; set; }
    }
}
