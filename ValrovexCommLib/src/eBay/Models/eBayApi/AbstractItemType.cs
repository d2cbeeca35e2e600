using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Type that defines the basic fields of an item. This type, along with the ItemType fields, is used for adding items (AddItem and AddFixedPriceItem calls) and revising items (ReviseItem, ReviseFixedPriceItem, and RelistItem calls).
    /// </summary>
    [Serializable]
    public class ItemType
    {
        /// <summary>
        /// This field is intended to be used, in addition to CustomID, for a seller to include a reference to something else it refers to, for instance a supplier order system ID. The value can be up to 32 characters long. The CustomID and ApplicationData values are available to be seen to everyone if the item is public, and only to the seller/buyer if it is a private listing.
        /// </summary>
        [XmlElement("ApplicationData")]
        public string ApplicationData
        {
            // The summary above limits this value to 32 characters; nothing here enforces that
            // limit.
            get;
            set;
        }
        /// <summary>
        /// The unique system-generated identifier that is assigned to the item directly by the eBay system for single item listings and indirectly through a transaction number.
        /// </summary>
        [XmlElement("ItemID")]
        public string ItemID
        {
            get;
            set;
        }
        /// <summary>
        /// The primary title of the item listing.
        /// </summary>
        [XmlElement("Title")]
        public string Title
        {
            get;
            set;
        }
        /// <summary>
        /// A free-form field containing the primary description of the item listing.
        /// </summary>
        [XmlElement("Description")]
        public string Description
        {
            get;
            set;
        }
        /// <summary>
        /// The primary eBay category for the listing. This field is required in most cases. Only the categoryID sub-field need be specified, depending on the call and the site.
        /// </summary>
        [XmlElement("PrimaryCategory")]
        public LMSFeedXMLs.CategoryType PrimaryCategory
        {
            get;
            set;
        }
        /// <summary>
        /// The secondary eBay category for the item listing.
        /// </summary>
        [XmlElement("SecondaryCategory")]
        public LMSFeedXMLs.CategoryType SecondaryCategory
        {
            get;
            set;
        }
        /// <summary>
        /// The selling price of the item. This is the price for which the item will be sold if it is a fixed-price purchase and is the minimum acceptable bid amount if it is an auction.
        /// </summary>
        [XmlElement("StartPrice")]
        public LMSFeedXMLs.AmountType StartPrice
        {
            get;
            set;
        }
        /// <summary>
        /// The fixed price for which the seller will end an auction listing immediately, which also automatically ends an eBay listing for this item.
        /// </summary>
        [XmlElement("BuyItNowPrice")]
        public LMSFeedXMLs.AmountType BuyItNowPrice
        {
            get;
            set;
        }
        /// <summary>
        /// This represents the Reserve Price for a listing, the price that the seller wants to receive for an item. The seller does not need to be disclose this amount. The amount specified must be greater than the StartPrice amount; otherwise, you will get an error. Set this amount in the initial listing request if you plan to add the Reserver Price feature later.
        /// </summary>
        [XmlElement("ReservePrice")]
        public LMSFeedXMLs.AmountType ReservePrice
        {
            get;
            set;
        }
        /// <summary>
        /// The quantity of items that are to be made available in the listing.
        /// </summary>
        [XmlElement("Quantity")]
        public int Quantity
        {
            // An int that is always serialized, so 0 is sent when unset.
            get;
            set;
        }
        /// <summary>
        /// This is an enumeration of the types of listings sellers can offer on eBay.There are two main types of listings: Chinese and FixedPriceItem. A Chinese listing, otherwise known as an auction, allows the seller to offer one or more of the same type of item for auction at one specified price. An eBay member agrees to buy the item at that price as they normally do by placing a bid. A FixedPriceItem listing, otherwise known as a Buy-It-Now (BIN) listing, allows sellers to offer one or more of the same item at a fixed price with no bidding. The advantage of a standard fixed price listing is that it is not unusual for the item to sell more quickly than a comparable auction listing.The other listing types are used to indicate the fair market values of items, and provide signals about predicted changes in an item&apos;s value.The listing type affects the listing fees charged.
        /// </summary>
        [XmlElement("ListingType")]
        public LMSFeedXMLs.ListingTypeCodeType ListingType
        {
            // A plain enum always serializes its current value, so its first member is sent when
            // unset.
            get;
            set;
        }
        /// <summary>
        /// The listing status field is used to indicate whether this item has been ended, is active, or completed. ListingStatus is returned on a GetItem, but cannot be set by the caller. If none exists, then no result is returned on the ListingStatus field.
        /// </summary>
        [XmlElement("ListingStatus")]
        public LMSFeedXMLs.ListingStatusCodeType ListingStatus
        {
            get;
            set;
        }
        /// <summary>
        /// This field is the country code defining the location of the seller for an item listing. The Country and # Location fields are especially important for listings that are open internationally, since it can have a significant impact on what happens when the listings are purchased.
        /// </summary>
        [XmlElement("Country")]
        public string Country
        {
            get;
            set;
        }
        /// <summary>
        /// The currency enumeration that defines what currency a user has specified for a listing.
        /// </summary>
        [XmlElement("Currency")]
        public LMSFeedXMLs.CurrencyCodeType Currency
        {
            get;
            set;
        }
        /// <summary>
        /// Seller-defined condition ID for an item listing, where the condition ID is returned on a GetItem call in abbreviated form.
        /// </summary>
        [XmlElement("ConditionID")]
        public int ConditionID
        {
            // An absent element reads as 0, which is not a valid condition.
            get;
            set;
        }
        /// <summary>
        /// Seller-defined condition description for an item listing, where the condition ID is user-definable in full-length form.
        /// </summary>
        [XmlElement("ConditionDescription")]
        public string ConditionDescription
        {
            get;
            set;
        }
        /// <summary>
        /// Identifier for the listing duration of an item, where you can specify the duration of an item listing. The listing duration is the number of days that a listing is to stay live on the site. eBay might override the duration that you specify; for example, if insertion fees are being waived, eBay sets the duration to GTC (Good &apos;til Cancelled).
        /// </summary>
        [XmlElement("ListingDuration")]
        public string ListingDuration
        {
            get;
            set;
        }
        /// <summary>
        /// True if best offer is enabled for the item. This element will not be returned for sellers who do not have offers enabled for the listing.
        /// </summary>
        [XmlElement("BestOfferEnabled")]
        public bool BestOfferEnabled
        {
            // Output-only in practice: an absent element reads as false, so callers cannot tell
            // "not returned" from "disabled".
            get;
            set;
        }
        /// <summary>
        /// True if BIN is available on a Chinese auction item.
        /// </summary>
        [XmlElement("BuyItNowAvailable")]
        public bool BuyItNowAvailable
        {
            get;
            set;
        }
        /// <summary>
        /// Contains information about the seller of the item, who lists the item on eBay. To call this container element, you need to use the eBay token or eBay key associated with the seller account, where the seller is responsible for the data associated with the container element. This container includes not only user information about the seller but also about his or her listing limits, store information, and more.
        /// </summary>
        [XmlElement("Seller")]
        public LMSFeedXMLs.UserType Seller
        {
            get;
            set;
        }
        /// <summary>
        /// True if a US listing is enrolled in the Buyer Guarantee program.
        /// </summary>
        [XmlElement("BuyerGuaranteeEnabled")]
        public bool BuyerGuaranteeEnabled
        {
            get;
            set;
        }
        /// <summary>
        /// This is the site identifier expressed as an enumeration of which eBay marketplace the listing is targeted for The site identifier value. This is primarily the identifier of the eBay platform; in some cases, the site identifier can determine some marketting aspects.
        /// </summary>
        [XmlElement("Site")]
        public LMSFeedXMLs.SiteCodeType Site
        {
            get;
            set;
        }
        /// <summary>
        /// The URI of the Gallery or the thumbnail containing a sample picture of the item. This field is currently valid for only a GetItemTransactions call; otherwise, use a GetItem call. You currently have to set the PictureDetails.GalleryType to include (Gallery) or be included (Gallery Featured) in the gallery in order to get a field in the GalleryURL.The address of the image containing the Gallery picture for your item.
        /// </summary>
        [XmlElement("GalleryURL")]
        public string GalleryURL
        {
            get;
            set;
        }
        /// <summary>
        /// The address of each image in your listing. The element can be used maximum of 12 times per listing and can accept either the eBay Picture Services (EPS)-hosted picture URL or the URL where the seller is self-hosting each picture. If eBay Picture Services is specified, this field returns each picture&apos;s URL.
        /// </summary>
        [XmlElement("PictureURL")]
        public string[] PictureURL
        {
            // Repeated PictureURL elements without a wrapper; the summary above allows at most 12,
            // which is not checked here.
            get;
            set;
        }
        /// <summary>
        /// The maximum number of elapsed days that are required for the seller to dispatch the item to the buyer. The DispatchTimeMax and GetShippingServicesDetails.ShippingTimeMax values are together used to estimate a delivery range of dates. These values are used for the FVF Postcover Item, but are not used for other items. Refer to the Fee Finder.
        /// </summary>
        [XmlElement("DispatchTimeMax")]
        public int DispatchTimeMax
        {
            // An absent element reads as 0 days.
            get;
            set;
        }
        /// <summary>
        /// Special kinds of eBay listings, called &quot;listing enhancements.&quot; Some listing enhancements may incur extra listing fees.
        /// </summary>
        [XmlElement("ListingEnhancements")]
        public ListingEnhancementCodeType[] ListingEnhancements
        {
            // Each enhancement is written as its own element; null omits them.
            get;
            set;
        }
        /// <summary>
        /// This flag is set to false, if the category ID specified by the PrimaryCategory DataType.CategoryID field does not support condition. If the category supports condition and the seller does not change, no value is returned for the condition.
        /// </summary>
        [XmlElement("ConditionEnabled")]
        public bool ConditionEnabled
        {
            get;
            set;
        }
        /// <summary>
        /// This container holds a current list of all condition values that are allowed to be applied to an item listing. Valid condition value will be returned, even if the category is a variation. This element is returned for sellers only congiven the category ID specified by the PrimaryCategory DataType.CategoryIDType if this category is eligible for condition and the seller is eligible to list the condition.
        /// </summary>
        [XmlElement("ConditionValues")]
        public string[] ConditionValues
        {
            get;
            set;
        }
        /// <summary>
        /// A text field that includes a complete description of the seller-chosen item condition.
        /// </summary>
        [XmlElement("ConditionDefinition")]
        public string ConditionDefinition
        {
            get;
            set;
        }
        /// <summary>
        /// This is the item subtitle for an eBay listing. It is a text string describing the item. There is a fee for this listing enhancement.If the seller uses this field in a listing, this field is populated on a GetItem transaction.Currently, HTML tags are not supported.
        /// </summary>
        [XmlElement("SubTitle")]
        public string SubTitle
        {
            get;
            set;
        }
        /// <summary>
        /// Payment instructions set by the seller for the listed item.
        /// </summary>
        [XmlElement("PaymentMethods")]
        public BuyerPaymentMethodCodeType[] PaymentMethods
        {
            // Repeated PaymentMethods elements; a null array sends none.
            get;
            set;
        }
        /// <summary>
        /// The listing sellers PayPal email address.
        /// </summary>
        [XmlElement("PayPalEmailAddress")]
        public string PayPalEmailAddress
        {
            get;
            set;
        }
        /// <summary>
        /// This Boolean field indicates whether the buyer is required to pay immediately after item purchase or at the end of the transaction.
        /// </summary>
        [XmlElement("AutoPay")]
        public bool AutoPay
        {
            get;
            set;
        }
        /// <summary>
        /// The location of the seller, compared to where the items are shipping from. Both the PaymentLocation and GetShippingServicesDetails.ShippingLocation fields identify geographical locations that are factors in calculating item shipping amounts. These locations limit to where the item is shipped.
        /// </summary>
        [XmlElement("Location")]
        public string Location
        {
            get;
            set;
        }
        /// <summary>
        /// This container element is used to return the postal code of the seller&apos;s location as identified by the GetSellingManagerSaleRecord container element.
        /// </summary>
        [XmlElement("PostalCode")]
        public string PostalCode
        {
            get;
            set;
        }
        /// <summary>
        /// Set this field to true to include the eBay&apos;s standard text concerning shipping in the listing description.
        /// </summary>
        [XmlElement("ShippingTermsInDescription")]
        public bool ShippingTermsInDescription
        {
            get;
            set;
        }
        /// <summary>
        /// This field is always true. This field is left over from a period of some years ago when it was possible to have a listing without a description.
        /// </summary>
        [XmlElement("DescriptionEnabled")]
        public bool DescriptionEnabled
        {
            // Always written, so false is sent when unset, despite the summary above.
            get;
            set;
        }
        /// <summary>
        /// This field is for sellers on eBay wanting to list an item with identity-protected members of the eBay community. If set to true, only the seller and winning bidder can see the identity of the item&apos;s bidders.
        /// </summary>
        [XmlElement("PrivateListing")]
        public bool PrivateListing
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Specifies the charity for which a listing is being organized, and
        /// how the contributions from this listing will be split between the
        /// seller and the charity. This container is available only for charity
        /// listings.
        /// </para>
        /// </summary>
        [XmlElement("Charity")]
        public LMSFeedXMLs.CharityType Charity
        {
            get;
            set;
        }
        /// <summary>
        /// This container holds specialized fields that reflect the specific shipping details of an item or purchase an item on eBay.
        /// </summary>
        [XmlElement("ShippingDetails")]
        public LMSFeedXMLs.ShippingDetailsType ShippingDetails
        {
            get;
            set;
        }
        /// <summary>
        /// This field returns the text &quot;See description&quot; if the seller specifies that the item can be ncluded in the shipment because the buyer has paid the same shipping cost. Not applicable to all sites; see Calculating Simplified Domestic and International Flat-Rate Shipping
        /// </summary>
        [XmlElement("ShippingCostPaidBy")]
        public ShippingCostPaidByCodeType ShippingCostPaidBy
        {
            // A plain enum, so its first member is always written when unset.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Container consisting of an integer ShippingServicePriority field
        /// that indicates where the shipping method listed in the preceding
        /// ShippingService field ranks in preferred order of the methods that
        /// the seller selected, the ShippingServiceInsuranceFee element, which indicates
        /// whether the seller supports shipping insurance and, if
        /// the seller does, the percentage of the total cost, and other
        /// elements.
        /// </para>
        /// </summary>
        [XmlElement("ShippingServiceOptions")]
        public ShippingServiceOptionType[] ShippingServiceOptions
        {
            // Repeated elements with no wrapper; the order of the entries does not set priority,
            // ShippingServicePriority does.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// For the current domestic shipping region, specifies an inactive
        /// calculated shipping amount, inactive handling amount, and
        /// inactive weight thresholds and their eligibility indicators.
        /// </para>
        /// </summary>
        [XmlElement("CalculatedShippingDiscount")]
        public LMSFeedXMLs.CalculatedShippingDiscountType CalculatedShippingDiscount
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// <span class="tablenote">
        /// <b>Note: </b>
        /// Direct calls to GetShippingDiscountProfiles,
        /// SetShippingDiscountProfiles, and DeleteShippingDiscountProfiles are supported only if the SubscriptionID field 
        /// passed in the request matches one returned by SetShippingDiscountProfiles. Otherwise,
        /// individual shipping discount profiles will not be updated.
        /// 
        /// </span> For multiple-item listings, defines a set of different shipping and handling
        /// discount options that the buyer can avail during normal purchasing using Buy It Now.
        /// If a multiple-item listing has an active promotional shipping discount, the buyer
        /// does not qualify for an additional sale discount.
        /// </para>
        /// </summary>
        [XmlElement("PromotionalShippingDiscount")]
        public LMSFeedXMLs.PromotionalShippingDiscountDetailsType PromotionalShippingDiscount
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// For the current domestic shipping region, specifies the calculated shipping,
        /// handling, and packaging costs.
        /// </para>
        /// </summary>
        [XmlElement("CalculatedShippingRate")]
        public LMSFeedXMLs.CalculatedShippingRateType CalculatedShippingRate
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// <span class="tablenote">
        /// <b>Note: </b>
        /// Direct calls to GetShippingDiscountProfiles, SetShippingDiscountProfiles, and DeleteShippingDiscountProfiles are supported only if the
        /// SubscriptionID field passed in the request matches one returned by SetShippingDiscountProfiles. Otherwise, individual shipping discount profiles will not be
        /// updated.
        /// 
        /// </span> For the current domestic shipping region, specifies a flat-shipping-fee-based
        /// promotional shipping discount in terms of the currency and
        /// item-specific pricing.
        /// </para>
        /// </summary>
        [XmlElement("FlatShippingDiscount")]
        public LMSFeedXMLs.FlatShippingDiscountType FlatShippingDiscount
        {
            get;
            set;
        }
        /// <summary>
        /// <para>Provides info about Deposit.
        /// </para>
        /// </summary>
        [XmlElement("DepositDetails")]
        public DepositDetailsType DepositDetails
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// <span class="tablenote">
        /// <b>Note: </b>
        /// This field is being retired from use for sellers.
        /// </span>
        /// Set to true if a user requires immediate payment for a listing when the buyer makes a Buy It Now purchase. This feature is offered through the eBay Online Payment system that lets users make and accept online payments for listing purchases.
        /// </para>
        /// </summary>
        [XmlElement("ImmediatePay")]
        public bool ImmediatePay
        {
            // Always serialized; an unset value sends false.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// The number of days that the buyer is required to make payment.
        /// If not included, there is no restriction on how long the buyer waits
        /// to pay.
        /// </para>
        /// </summary>
        [XmlElement("FullPaymentDueIn")]
        public TimeDurationType FullPaymentDueIn
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Deprecated as of eBay platform release 879. Payment instructions for the seller and buyer, set independent from selected payment method, if buyer selects COD, PayPal, or Escrow.
        /// </para>
        /// </summary>
        [XmlElement("PaymentInstructions")]
        public string PaymentInstructions
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// The container in a listing that represents the return policy that the seller will allow during the return period and includes the following: time the buyer has to notify the seller of the return, who pays for return shipping costs, and refund guarantees.
        /// </para>
        /// </summary>
        [XmlElement("ReturnPolicy")]
        public LMSFeedXMLs.ReturnPolicyType ReturnPolicy
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// If set to true, it indicates that the best offer functionality is supported for fixed price listings with single quantity item and specified auto accept and auto decline price values. If not specified, this field represents false.
        /// </para>
        /// </summary>
        [XmlElement("BestOfferDetails")]
        public LMSFeedXMLs.BestOfferDetailsType BestOfferDetails
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Item specifics displayed in seller&apos;s listing might contain structured information in a definition list name and value pairs.Item specifics are sometimes known as Name/ Value Pairs, Item Specifics, Product Properties, and Item Attributes.The intent of item specifics in a listing is to make the items appears in the browse category search results and complies with the restrictions enforced by the site.Some categories mandate a fixed name but allow a custom value; some categories allow a fixed name and a fixed value; and some categories allow both custom names and values. Callers may intermix fixed and custom names or values within the container.
        /// </para>
        /// </summary>
        [XmlElement("ItemSpecifics")]
        public LMSFeedXMLs.NameValueListType ItemSpecifics
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Item compatibilities returned.
        /// </para>
        /// </summary>
        [XmlElement("ItemCompatibilityList")]
        public CompatibilityListType ItemCompatibilityList
        {
            get;
            set;
        }
        /// <summary>
        /// Seller listing details.
        /// </summary>
        [XmlElement("ListingDetails")]
        public LMSFeedXMLs.ListingDetailsType ListingDetails
        {
            get;
            set;
        }
        /// <summary>
        /// Selling status (time left, number of bids, etc.)
        /// </summary>
        [XmlElement("SellingStatus")]
        public LMSFeedXMLs.SellingStatusType SellingStatus
        {
            get;
            set;
        }
        /// <summary>
        /// The number of bids placed on the item.
        /// </summary>
        [XmlElement("BidCount")]
        public int BidCount
        {
            // The int counts below read as 0 when the element is absent.
            get;
            set;
        }
        /// <summary>
        /// The number of watchers that have been added to the item.
        /// </summary>
        [XmlElement("WatchCount")]
        public int WatchCount
        {
            get;
            set;
        }
        /// <summary>
        /// The number of unique views received by this item (listing).
        /// </summary>
        [XmlElement("ViewCount")]
        public int ViewCount
        {
            get;
            set;
        }
        /// <summary>
        /// The user indentifier that uniquely identifies the person on the eBay site.
        /// </summary>
        [XmlElement("UserID")]
        public string UserID
        {
            get;
            set;
        }
        /// <summary>
        /// The feedback score of the eBay sller.
        /// </summary>
        [XmlElement("FeedbackScore")]
        public int FeedbackScore
        {
            get;
            set;
        }
        /// <summary>
        /// The percentage of users having positive feedback.
        /// </summary>
        [XmlElement("PositiveFeedbackPercent")]
        public double PositiveFeedbackPercent
        {
            // A percent such as 98.5, not a 0–1 fraction.
            get;
            set;
        }
        /// <summary>
        /// The given star icon for a feedback rating, set by the seller.
        /// </summary>
        [XmlElement("FeedbackRatingStar")]
        public string FeedbackRatingStar
        {
            get;
            set;
        }
        /// <summary>
        /// Show &apos;true&apos; if seller is top rated
        /// </summary>
        [XmlElement("TopRatedListing")]
        public bool TopRatedListing
        {
            get;
            set;
        }
    }
    /// <summary>
    /// <para>
    /// Contains a list of item compatibilities indicating whether multiple compatibilities should be returned.
    /// </para>
    /// </summary>
    [Serializable]
    public class CompatibilityListType
    {
        /// <summary>
        /// Item compatibilities returned.
        /// </summary>
        [XmlElement("Compatibility")]
        public System.Collections.Generic.List<CompatibilityType> Compatibility
        {
            // A List rather than an array; XmlSerializer can add to it in place but creates it
            // when it is null.
            get;
            set;
        }
    }

    /// <summary>
    /// <para>
    /// An item&apos;s compatibility by name and value.
    /// </para>
    /// </summary>
    [Serializable]
    public class CompatibilityType
    {
        /// <summary>
        /// <para>
        /// Compatibility name, such as Make, Model, etc.
        /// </para>
        /// </summary>
        [XmlElement("CompatibilityName")]
        public string CompatibilityName
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Formatted item compatibility as a single string, such as
        /// &apos;Honda#Accord#2005&apos;.
        /// </para>
        /// </summary>
        [XmlElement("CompatibilityValue")]
        public string CompatibilityValue
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Matching is optional
        /// </para>
        /// </summary>
        [XmlElement("IsRequired")]
        public bool IsRequired
        {
            // Always serialized; false when unset.
            get;
            set;
        }
    }

    /// <summary>
    /// Contains elements that describe the shipping options that a seller is giving to a buyer to ship items to them on domestic and international sites.
    /// </summary>
    [Serializable]
    public class ShippingServiceOptionType
    {
        /// <summary>
        /// An optional integer that indicates where the shipping method in the preceding ShippingService field ranks in preferred order the seller selected (only if more than one ShippingServiceOptions container is being returned). If one ShippingServiceOptions container is returned, this value should be 1, because a seller has to have at least one shipping method specified for the item to be listed. Currently, sellers on the US site can provide up to four shipping methods. A value of 1 is first preference, and so on. 0 or null 1 is also highest preference.
        /// </summary>
        [XmlElement("ShippingServicePriority")]
        public Nullable<int> ShippingServicePriority
        {
            // Nullable, so the element is left out when null; the summary above treats null or 0
            // as the highest preference, the same as 1.
            get;
            set;
        }
        /// <summary>
        /// A code that identifies the shipping service with this ShippingServiceOptions instance.For example, Americas other refers to Other.
        /// </summary>
        [XmlElement("ShippingService")]
        public string ShippingService
        {
            get;
            set;
        }
        /// <summary>
        /// The actual cost of shipping from the seller to the buyer. If unspecified, the default is zero (free shipping). The currency is left to the user input.
        /// </summary>
        [XmlElement("ShippingServiceCost")]
        public LMSFeedXMLs.AmountType ShippingServiceCost
        {
            get;
            set;
        }
        /// <summary>
        /// The additional shipping costs to ship each additional item to the same buyer. The currency is user keyed. If unspecified, the default is zero (free shipping). If the element is equal to or larger than the value of ShippingServiceCost, and if not 0, the seller ends up with overcharging to the buyer for shipping.
        /// </summary>
        [XmlElement("ShippingServiceAdditionalCost")]
        public LMSFeedXMLs.AmountType ShippingServiceAdditionalCost
        {
            get;
            set;
        }
        /// <summary>
        /// A Boolean flag that, when set to true, indicates that free shipping is being offered to the buyer irrespective of the actual shipping service. The ShippingServiceCost field can also be used to normally return the cost if not free. An output-only field.
        /// </summary>
        [XmlElement("FreeShipping")]
        public Nullable<bool> FreeShipping
        {
            // Nullable, so it is written only when it has a value.
            get;
            set;
        }
        /// <summary>
        /// The estimated delivery time for the seller to deliver the item to the shipping carrier, gathered in aggregate from eBay sales statistics.
        /// </summary>
        [XmlElement("EstimatedDeliveryTime")]
        public string EstimatedDeliveryTime
        {
            get;
            set;
        }
        /// <summary>
        /// The amount of the insurance fee that is to be paid if the seller or buyer selects to continue with a cost choice either by seeking shipping rates from the Internet or selling.
        /// </summary>
        [XmlElement("ShippingServiceInsuranceFee")]
        public LMSFeedXMLs.AmountType ShippingServiceInsuranceFee
        {
            get;
            set;
        }
        /// <summary>
        /// As part of the returned ShippingServiceOptionType container, this is a Boolean flag that indicates whether the seller supports expedited shipping. This field only appears in an output response when it is true; the field does not return if the seller does not support expedited shipping.Examples of expedited shipping services are: USPSPriority, USPSExpressMail, EMSEconomy, USPSParcel, EMSPremium, and UPSExpedited.
        /// </summary>
        [XmlElement("ExpeditedService")]
        public Nullable<bool> ExpeditedService
        {
            // The setter compares nullable values: assigning null over null, or equal values,
            // changes nothing.
            get
            {
                return m_expeditedService;
            }
            set
            {
                if ((this.m_expeditedService != value))
                {
                    this.m_expeditedService = value;
                }
            }
        }
        /// <summary>
        /// This property supports the XmlElement/Extensibility mechanism.
        /// </summary>
        [XmlAnyElement()]
        public System.Xml.XmlElement[] Any
        {
            // Keeps unrecognized child elements so that newer response fields are not lost on a
            // round trip.
            get
            {
                return m_anyArray;
            }
            set
            {
                if ((this.m_anyArray != value))
                {
                    this.m_anyArray = value;
                }
            }
        }

        private Nullable<bool> m_expeditedService;
        private System.Xml.XmlElement[] m_anyArray;
    }
}
