/*
 * Two shapes for error records in eBay XML replies. Error reads SeverityCode into an enum from
 * eBay.Service.Core.Soap and is what GeteBayDetailsResponse collects under Errors.
 * GetSellerErrorResponse keeps every field, severity included, as plain text.
 */
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models
{
    public class Error
    {
        [XmlElement(ElementName = "ShortMessage")]
        public string ShortMessage { get; set; }
        [XmlElement(ElementName = "LongMessage")]
        public string LongMessage { get; set; }
        [XmlElement(ElementName = "ErrorCode")]
        public string ErrorCode { get; set; }
        /// <summary>
        /// XmlSerializer throws if the element text is not a member name of SeverityCodeType. A
        /// plain-string severity, as in GetSellerErrorResponse, accepts any text.
        /// </summary>
        [XmlElement(ElementName = "SeverityCode")]
        public global::eBay.Service.Core.Soap.SeverityCodeType SeverityCode { get; set; }
    }
    public class GetSellerErrorResponse
    {
        [XmlElement("ErrorClassification")]
        public string ErrorClassification { get; set; }
        [XmlElement("ErrorCode")]
        public string ErrorCode { get; set; }
        [XmlElement("LongMessage")]
        public string LongMessage { get; set; }
        [XmlElement("SeverityCode")]
        public string SeverityCode { get; set; }
        [XmlElement("ShortMessage")]
        public string ShortMessage { get; set; }
    }
}
