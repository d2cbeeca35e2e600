/*
 * Request body for GeteBayDetails: the token plus one DetailName choosing which detail table is
 * returned, with optional language, message id, version and warning level strings.
 */
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models
{
    [XmlRoot("GeteBayDetailsRequest", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GeteBayDetailsRequest
    {
        [XmlElement("RequesterCredentials")]
        public RequesterCredentials RequesterCredentials { get; set; }
        /// <summary>
        /// DetailName is a non-nullable enum, so it is always written, and it falls back to the
        /// enum's zero value when unset.
        /// </summary>
        [XmlElement("DetailName")]
        public global::eBay.Service.Core.Soap.DetailNameCodeType DetailName { get; set; }

        [XmlElement("ErrorLanguage")]
        public string ErrorLanguage { get; set; }
        [XmlElement("MessageID")]
        public string MessageID { get; set; }
        [XmlElement("Version")]
        public string Version { get; set; }
        [XmlElement("WarningLevel")]
        public string WarningLevel { get; set; }

    }
}
