namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System.Xml.Serialization;

    /// <summary>
    /// Base of the Trading API answers read here: the acknowledgement each answer carries.
    /// </summary>
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public abstract class AbstractResponseType
    {
        public Valrovex.CommLib.eBay.Models.LMSFeedXMLs.AckCodeType Ack { get; set; }
    }

    /// <summary>
    /// One best offer of a GetBestOffers answer; the program reads none of its fields.
    /// </summary>
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class BestOfferType
    {
    }

    /// <summary>
    /// One feedback entry of a GetFeedback answer; the program reads none of its fields.
    /// </summary>
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class FeedbackDetailType
    {
    }
}
