// Stand-in for the eBay .NET SDK (eBay.Service): the Trading API types the program reads and
// writes, with eBay's element names (XmlSerializer, namespace urn:ebay:apis:eBLBaseComponents).
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace eBay.Service.Core.Soap
{
    /// <summary>
    /// eBay's ErrorType also has ErrorParameters, ErrorClassification and UserDisplayHint; this
    /// stub declares none of them, so XmlSerializer drops those elements when it reads an answer
    /// and keeps only the messages, code and severity.
    /// </summary>
    [XmlType(Namespace = Ebl.Ns)]
    public class ErrorType
    {
        public string ShortMessage { get; set; }
        public string LongMessage { get; set; }
        public string ErrorCode { get; set; }
        public SeverityCodeType SeverityCode { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class AmountType
    {
        [XmlAttribute] public CurrencyCodeType currencyID { get; set; }
        [XmlText] public double Value { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class FeeType
    {
        public string Name { get; set; }
        public AmountType Fee { get; set; }
    }

    /// <summary>
    /// eBay's ItemType has many more members, such as ConditionID and SellerProfiles; XmlSerializer
    /// skips any item element not declared in this stub when reading and never writes one.
    /// </summary>
    [XmlType(Namespace = Ebl.Ns)]
    public class ItemType
    {
        public string ApplicationData { get; set; }
        public BestOfferDetailsType BestOfferDetails { get; set; }
        public AmountType BuyItNowPrice { get; set; }
        public CountryCodeType Country { get; set; }
        public CurrencyCodeType Currency { get; set; }
        public string Description { get; set; }
        public int DispatchTimeMax { get; set; }
        public string ItemID { get; set; }
        public ListingDetailsType ListingDetails { get; set; }
        public string ListingDuration { get; set; }
        public ListingTypeCodeType ListingType { get; set; }
        public string Location { get; set; }
        [XmlElement("PaymentMethods")] public BuyerPaymentMethodCodeTypeCollection PaymentMethods { get; set; }
        public string PayPalEmailAddress { get; set; }
        public CategoryType PrimaryCategory { get; set; }
        public int Quantity { get; set; }
        public ReturnPolicyType ReturnPolicy { get; set; }
        public ShippingDetailsType ShippingDetails { get; set; }
        public SiteCodeType Site { get; set; }
        public AmountType StartPrice { get; set; }
        public StorefrontType Storefront { get; set; }
        public string Title { get; set; }
        public string SKU { get; set; }
        public PictureDetailsType PictureDetails { get; set; }
        public string PostalCode { get; set; }
        [XmlArrayItem("NameValueList")] public NameValueListTypeCollection ItemSpecifics { get; set; }
        public string ConditionDescription { get; set; }
        public string UUID { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class CategoryType
    {
        public string CategoryID { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class BestOfferDetailsType
    {
        public bool BestOfferEnabled { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class ListingDetailsType
    {
        public AmountType BestOfferAutoAcceptPrice { get; set; }
        public AmountType MinimumBestOfferPrice { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class ReturnPolicyType
    {
        public string ReturnsAcceptedOption { get; set; }
        public string ReturnsWithinOption { get; set; }
        public string ShippingCostPaidByOption { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class StorefrontType
    {
        public long StoreCategoryID { get; set; }
        public long StoreCategory2ID { get; set; }
        public string StoreCategoryName { get; set; }
        public string StoreCategory2Name { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class PictureDetailsType
    {
        public GalleryTypeCodeType GalleryType { get; set; }
        [XmlElement("PictureURL")] public StringCollection PictureURL { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class NameValueListType
    {
        public string Name { get; set; }
        [XmlElement("Value")] public StringCollection Value { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class ShippingDetailsType
    {
        public bool GlobalShipping { get; set; }
        public string ShippingDiscountProfileID { get; set; }
        public string InternationalShippingDiscountProfileID { get; set; }
        [XmlElement("ShippingServiceOptions")] public ShippingServiceOptionsTypeCollection ShippingServiceOptions { get; set; }
        [XmlElement("InternationalShippingServiceOption")] public InternationalShippingServiceOptionsTypeCollection InternationalShippingServiceOption { get; set; }
        public ShippingTypeCodeType ShippingType { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class ShippingServiceOptionsType
    {
        public string ShippingService { get; set; }
        public AmountType ShippingServiceCost { get; set; }
        public int ShippingServicePriority { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class InternationalShippingServiceOptionsType
    {
        public string ShippingService { get; set; }
        public AmountType ShippingServiceCost { get; set; }
        public int ShippingServicePriority { get; set; }
        [XmlElement("ShipToLocation")] public StringCollection ShipToLocation { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class PaginationType
    {
        int _entriesPerPage;
        public int EntriesPerPage { get { return _entriesPerPage; } set { _entriesPerPage = value; EntriesPerPageSpecified = true; } }
        [XmlIgnore] public bool EntriesPerPageSpecified { get; set; }
        public int PageNumber { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class PaginationResultType
    {
        public int TotalNumberOfPages { get; set; }
        public int TotalNumberOfEntries { get; set; }
    }

    /// <summary>
    /// eBay's GetOrdersResponseType derives from AbstractResponseType and also carries Ack, Errors,
    /// HasMoreOrders and page counters; this stub keeps only the order array and PaginationResult,
    /// and its OrderArray starts as an empty collection.
    /// </summary>
    [XmlType(Namespace = Ebl.Ns)]
    public class GetOrdersResponseType
    {
        [XmlArrayItem("Order")] public OrderTypeCollection OrderArray { get; set; } = new OrderTypeCollection();
        public PaginationResultType PaginationResult { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class OrderType
    {
        public string OrderID { get; set; }
        public AmountType AdjustmentAmount { get; set; }
        public string BuyerCheckoutMessage { get; set; }
        public string BuyerUserID { get; set; }
        public CheckoutStatusType CheckoutStatus { get; set; }
        public DateTime CreatedTime { get; set; }
        [XmlElement("ExternalTransaction")] public List<ExternalTransactionType> ExternalTransaction { get; set; } = new List<ExternalTransactionType>();
        public DateTime PaidTime { get; set; }
        [XmlIgnore] public bool PaidTimeSpecified { get; set; }
        public DateTime ShippedTime { get; set; }
        [XmlIgnore] public bool ShippedTimeSpecified { get; set; }
        public AddressType ShippingAddress { get; set; }
        public ShippingServiceOptionsType ShippingServiceSelected { get; set; }
        public AmountType Subtotal { get; set; }
        public AmountType Total { get; set; }
        [XmlArrayItem("Transaction")] public TransactionTypeCollection TransactionArray { get; set; } = new TransactionTypeCollection();
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class CheckoutStatusType
    {
        public DateTime LastModifiedTime { get; set; }
        public BuyerPaymentMethodCodeType PaymentMethod { get; set; }
        public CompleteStatusCodeType Status { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class AddressType
    {
        public string Name { get; set; }
        public string Street1 { get; set; }
        public string Street2 { get; set; }
        public string CityName { get; set; }
        public string StateOrProvince { get; set; }
        public CountryCodeType Country { get; set; }
        public string PostalCode { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class ExternalTransactionType
    {
        public string ExternalTransactionID { get; set; }
        public DateTime ExternalTransactionTime { get; set; }
        public AmountType PaymentOrRefundAmount { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class TransactionType
    {
        public ItemType Item { get; set; }
        public string TransactionID { get; set; }
        public AmountType TransactionPrice { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class ItemListCustomizationType
    {
        public bool Include { get; set; }
        public int DurationInDays { get; set; }
        public PaginationType Pagination { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class PaginatedItemArrayType
    {
        [XmlArrayItem("Item")] public ItemTypeCollection ItemArray { get; set; }
        public PaginationResultType PaginationResult { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class PaginatedOrderTransactionArrayType
    {
        [XmlArrayItem("OrderTransaction")] public OrderTransactionTypeCollection OrderTransactionArray { get; set; }
        public PaginationResultType PaginationResult { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class OrderTransactionType
    {
        public OrderType Order { get; set; }
        public TransactionType Transaction { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class RecommendationsType
    {
        public string CategoryID { get; set; }
        [XmlElement("NameRecommendation")] public List<NameRecommendationType> NameRecommendation { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class NameRecommendationType
    {
        public string Name { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class FlatShippingDiscountType
    {
        [XmlElement("DiscountProfile")] public List<DiscountProfileType> DiscountProfile { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class DiscountProfileType
    {
        public string DiscountProfileID { get; set; }
        public string DiscountProfileName { get; set; }
        public AmountType EachAdditionalAmount { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class CountryDetailsType
    {
        public CountryCodeType Country { get; set; }
        [XmlIgnore] public bool CountrySpecified { get; set; }
        public string Description { get; set; }
        public string DetailVersion { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class SiteDetailsType
    {
        public SiteCodeType Site { get; set; }
        [XmlIgnore] public bool SiteSpecified { get; set; }
        public int SiteID { get; set; }
        [XmlIgnore] public bool SiteIDSpecified { get; set; }
        public string DetailVersion { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class ShippingLocationDetailsType
    {
        public string ShippingLocation { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class ShippingServiceDetailsType
    {
        public string Description { get; set; }
        public bool InternationalService { get; set; }
        public string ShippingService { get; set; }
        public int ShippingServiceID { get; set; }
        public string ShippingServiceCode { get; set; }
        [XmlElement("ServiceType")] public List<ShippingTypeCodeType> ServiceType { get; set; } = new List<ShippingTypeCodeType>();
        public bool ValidForSellingFlow { get; set; }
        [XmlIgnore] public bool ValidForSellingFlowSpecified { get; set; }
        public string ShippingCategory { get; set; }
        public bool DimensionsRequired { get; set; }
        public bool WeightRequired { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class ShippingCarrierDetailsType
    {
        public int ShippingCarrierID { get; set; }
        public string Description { get; set; }
        public string ShippingCarrier { get; set; }
        public string DetailVersion { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class TaxJurisdictionType
    {
        public string JurisdictionID { get; set; }
        public float SalesTaxPercent { get; set; }
        public bool ShippingIncludedInTax { get; set; }
        public string JurisdictionName { get; set; }
        public string DetailVersion { get; set; }
    }

    [XmlType(Namespace = Ebl.Ns)]
    public class URLDetailsType
    {
        public string URLType { get; set; }
        [XmlIgnore] public bool URLTypeSpecified { get; set; }
        public string URL { get; set; }
        public string DetailVersion { get; set; }
    }

    /// <summary>
    /// eBay's VerifyAddItemResponseType also holds ItemID, StartTime, EndTime, CategoryID and the
    /// AbstractResponseType members such as Ack and Errors; in this stub only Fees is read, and
    /// XmlSerializer skips the other elements of the answer.
    /// </summary>
    [XmlType(Namespace = Ebl.Ns)]
    [XmlRoot("VerifyAddItemResponse", Namespace = Ebl.Ns)]
    public class VerifyAddItemResponseType
    {
        [XmlArrayItem("Fee")] public FeeTypeCollection Fees { get; set; }
    }
}
