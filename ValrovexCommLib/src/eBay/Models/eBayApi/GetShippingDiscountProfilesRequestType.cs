using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Type that contains the element for a request.
    /// </summary>
    [XmlRoot("GetShippingDiscountProfilesRequest", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetShippingDiscountProfilesRequestType
    {
        /// <summary>
        /// Requester credentials for a GetShippingDiscountProfiles call.
        /// </summary>
        [XmlElement("RequesterCredentials")]
        public RequesterCredentials RequesterCredentials
        {
            // The only member, so the request body carries nothing but credentials.
            get;
            set;
        }
    }
}
