/*
 * Request and response shapes for RespondToBestOffer. The request names an item, one or more offer
 * ids, the action and, for a counter offer, a price and quantity. The response lists
 * BestOfferResponseType wrappers, each holding a BestOfferTypeType with status, user, amount and
 * quantity. In BestOfferTypeType, an ignored int CurrencyCode is paired with a serialized string
 * CurrencyCodeValue, so that the element text survives even when it is not a number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    [XmlRoot("RespondToBestOfferRequest", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [Serializable]
    public class RespondToBestOfferRequest
    {
        [XmlElement("RequesterCredentials")]
        public RequesterCredentialsType RequesterCredentials { get; set; }
        [XmlElement("ItemID")]
        public string ItemID { get; set; }
        /// <summary>
        /// Each offer id becomes its own BestOfferID element. An empty list writes none.
        /// </summary>
        [XmlElement("BestOfferID")]
        public List<string> BestOfferID { get; set; } = new List<string>();
        [XmlElement("Action")]
        public BestOfferActionCodeType Action { get; set; }

        [XmlElement("SellerResponse")]
        public string SellerResponse { get; set; }

        [XmlElement("CounterOfferPrice")]
        public AmountType CounterOfferPrice { get; set; }

        /// <summary>
        /// The quantity is nullable, so an unset value is distinct from 0.
        /// </summary>
        [XmlElement("CounterOfferQuantity")]
        public int? CounterOfferQuantity { get; set; }

        [XmlElement("WarningLevel")]
        public WarningLevelCodeType? WarningLevel { get; set; }
    }

    /// <summary>
    /// Lists start empty, so a reply without RespondToBestOffer or Errors elements still gives
    /// non-null lists.
    /// </summary>
    [XmlRoot("RespondToBestOfferResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [Serializable]
    public class RespondToBestOfferResponse
    {
        [XmlElement("RespondToBestOffer")]
        public List<BestOfferResponseType> RespondToBestOffer { get; set; } = new List<BestOfferResponseType>();

        [XmlElement("Ack")]
        public AckCodeType Ack { get; set; }

        [XmlElement("Errors")]
        public List<ErrorType> Errors { get; set; } = new List<ErrorType>();

        [XmlElement("Timestamp")]
        public DateTime Timestamp { get; set; }

        [XmlElement("Version")]
        public string Version { get; set; }
    }
    [Serializable]
    public class BestOfferResponseType
    {
        // Outer wrapper for a BestOffer element.
        [XmlElement("BestOffer")]
        public BestOfferTypeType BestOffer { get; set; }
    }
    /// <summary>
    /// XmlRoot only takes effect when this type is serialized on its own. Nested under
    /// BestOfferResponseType, the element is named BestOffer by the property attribute.
    /// </summary>
    [XmlRoot("BestOfferType", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [Serializable]
    public class BestOfferTypeType
    {
        [XmlElement("BestOfferID")]
        public string BestOfferID { get; set; }

        [XmlElement("Status")]
        public BestOfferStatusCodeType Status { get; set; }

        [XmlElement("UserID")]
        public string UserID { get; set; }

        /// <summary>
        /// Element names here are lowercase and case-sensitive, so a reply must use feedbackScore
        /// and amount exactly. Otherwise these members stay at 0.
        /// </summary>
        [XmlElement("feedbackScore")]
        public int feedbackScore { get; set; }

        [XmlElement("amount")]
        public double amount { get; set; }

        [XmlElement("Message")]
        public string Message { get; set; }

        [XmlElement("eBayId")]
        public string eBayId { get; set; }

        /// <summary>
        /// CurrencyCode holds the element's value when it is numeric; the element text itself is
        /// kept in CurrencyCodeValue.
        /// </summary>
        [XmlIgnore]
        public int CurrencyCode { get; set; }

        /// <summary>
        /// Backing text for CurrencyCodeValue. It is null until the setter runs.
        /// </summary>
        private string currencyCodeValue;

        [XmlElement("CurrencyCode")]
        public string CurrencyCodeValue
        {
            // The getter prefers the stored text. When no text has been set, it formats
            // CurrencyCode with XmlConvert: 12 gives "12", and an untouched object gives "0", so
            // the element is always written.
            get { return currencyCodeValue ?? XmlConvert.ToString(CurrencyCode); }
            set
            {
                // The text is stored first, whatever it is, so a code that is not a number still
                // comes back unchanged from the getter.
                currencyCodeValue = value;
                int code;
                // Only integer text, parsed with invariant culture, updates CurrencyCode. For
                // example, "12" sets it to 12, while "ABC" or null leaves the previous number in
                // place.
                if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                    CurrencyCode = code;
            }
        }

        /// <summary>
        /// Quantity reads as 0 when the element is absent.
        /// </summary>
        [XmlElement("Quantity")]
        public int Quantity { get; set; }
    }
}
