using System;
using System.Xml.Serialization;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Type that contains the elements for a response.
    /// </summary>
    [XmlRoot("GetShippingDiscountProfilesResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetShippingDiscountProfilesResponseType : AbstractResponseType
    {
        /// <summary>
        /// Specifies the applicable currency for the promotional shipping discount amounts for the current domestic and/or international regions.
        /// </summary>
        public LMSFeedXMLs.CurrencyCodeType CurrencyID
        {
            // The properties here have no XmlElement attributes, so each element takes its
            // property name; renaming a property breaks the mapping.
            get;
            set;
        }
        /// <summary>
        /// Specifies the flat-shipping-fee-based promotional shipping discount amounts for the current domestic and/or international regions.
        /// </summary>
        public LMSFeedXMLs.FlatShippingDiscountType FlatShippingDiscount
        {
            get;
            set;
        }
        /// <summary>
        /// Specifies the calculated-shipping-fee-based promotional shipping discount inactive weight thresholds (and eligibility indicators) and amounts for the current domestic and/or international regions.
        /// </summary>
        public LMSFeedXMLs.CalculatedShippingDiscountType CalculatedShippingDiscount
        {
            get;
            set;
        }
        /// <summary>
        /// Specifies whether or not the user is eligible for promotional shipping discounts, as determined by the user&apos;s seller quality standards.
        /// </summary>
        public Boolean PromotionalShippingDiscount
        {
            // A non-nullable bool reads as false when the element is absent, which cannot be told
            // apart from an explicit false.
            get;
            set;
        }
        /// <summary>
        /// Specifies the calculated-shipping-fee-based promotional handling discount inactive weight thresholds (and eligibility indicators)
        /// </summary>
        public CalculatedHandlingDiscountType CalculatedHandlingDiscount
        {
            get;
            set;
        }
        /// <summary>
        /// Specifies a seller who is enabled for promotional shipping discounts, as well as all eligible shipping-discount details such as the currency and multi-item order discounts available.
        /// </summary>
        public LMSFeedXMLs.PromotionalShippingDiscountDetailsType PromotionalShippingDiscountDetails
        {
            get;
            set;
        }
        /// <summary>
        /// Specifies the combined-payment duration, which indicates the period of time in hours that the user wants to wait for another purchase from the same buyer before sending the buyer an invoice with combined payment. For example, the seller might choose to wait 12 hours to see if the buyer purchases anything else.
        /// </summary>
        public CombinedPaymentPeriodCodeType CombinedDuration
        {
            // An absent element leaves the enum at its first declared member.
            get;
            set;
        }
    }
}
