/*
 * Declares enumerations whose members stand for fixed code values in XML under the
 * urn:ebay:apis:eBLBaseComponents namespace, for use with System.Xml.Serialization. The types hold
 * no state and call nothing; XmlSerializer turns each member into XML text that is either its name
 * or the string in its XmlEnum attribute, and every such string here equals the member name. No
 * member has an explicit number, so each type's values run from 0 in declaration order and
 * default(T) is its first member. Several type names repeat ones in the LMSFeedXMLs namespace, but
 * those are separate CLR types.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System.Xml.Serialization;

    /// <summary>
    /// Only four enums here carry an XmlType namespace; the rest take whatever namespace
    /// XmlSerializer assigns by default. This type has the same six members in the same order as
    /// UserRoleCodeType below, so the numbers line up (Guest is 4 in both), yet the compiler treats
    /// the two as unrelated and moving between them needs a cast through int.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum BusinessRoleType
    {
        
        /// <summary>
        /// XmlEnum fixes the XML text to "Buyer" apart from the member name, so the member can be
        /// renamed without changing the XML only while this attribute stays.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Buyer")]
        Buyer,
        
        [System.Xml.Serialization.XmlEnumAttribute("Seller")]
        Seller,
        
        [System.Xml.Serialization.XmlEnumAttribute("Administrator")]
        Administrator,
        
        [System.Xml.Serialization.XmlEnumAttribute("Moderator")]
        Moderator,
        
        [System.Xml.Serialization.XmlEnumAttribute("Guest")]
        Guest,
        
        /// <summary>
        /// CustomCode is an ordinary member, so the text "CustomCode" reads back like any other;
        /// text matching no listed string makes XmlSerializer throw while reading.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("CustomCode")]
        CustomCode,
    }
    /// <summary>
    /// SerializableAttribute concerns runtime formatters, not XmlSerializer, which maps enums with
    /// or without it, as DetailLevelCodeType shows.
    /// </summary>
    [System.SerializableAttribute()]
    public enum BuyerPaymentMethodCodeType
    {
        
        [System.Xml.Serialization.XmlEnumAttribute("PayPal")]
        PayPal,
        
        [System.Xml.Serialization.XmlEnumAttribute("PayPalCredit")]
        PayPalCredit,
        
        [System.Xml.Serialization.XmlEnumAttribute("CreditCard")]
        CreditCard,
        
        [System.Xml.Serialization.XmlEnumAttribute("MoneyXferAccepted")]
        MoneyXferAccepted,
        
        [System.Xml.Serialization.XmlEnumAttribute("MoneyXferAcceptedInCheckout")]
        MoneyXferAcceptedInCheckout,
        
        [System.Xml.Serialization.XmlEnumAttribute("CashOnPickup")]
        CashOnPickup,
        
        [System.Xml.Serialization.XmlEnumAttribute("Escrow")]
        Escrow,
        
        [System.Xml.Serialization.XmlEnumAttribute("Other")]
        Other,
        
        [System.Xml.Serialization.XmlEnumAttribute("CustomCode")]
        CustomCode,
    }
    
    [System.SerializableAttribute()]
    public enum CombinedPaymentPeriodCodeType
    {
        
        /// <summary>
        /// With no XmlEnum the XML text is the member name as written, underscore included, such as
        /// Days_3. Values run Days_3 = 0 to CustomCode = 6, so Days_14 is 3.
        /// </summary>
        Days_3,
        
        Days_5,
        
        Days_7,
        
        Days_14,
        
        Days_30,
        
        Ineligible,
        
        CustomCode,
    }
    
    /// <summary>
    /// This type has neither SerializableAttribute nor XmlType, yet its XmlEnum strings still set
    /// the text written and accepted.
    /// </summary>
    public enum DetailLevelCodeType
    {
        
        [System.Xml.Serialization.XmlEnumAttribute("ReturnAll")]
        ReturnAll,
        
        [System.Xml.Serialization.XmlEnumAttribute("ItemReturnDescription")]
        ItemReturnDescription,
        
        [System.Xml.Serialization.XmlEnumAttribute("ItemReturnAttributes")]
        ItemReturnAttributes,
        
        [System.Xml.Serialization.XmlEnumAttribute("ItemReturnCategories")]
        ItemReturnCategories,
        
        [System.Xml.Serialization.XmlEnumAttribute("ReturnSummary")]
        ReturnSummary,
        
        [System.Xml.Serialization.XmlEnumAttribute("ReturnHeaders")]
        ReturnHeaders,
        
        [System.Xml.Serialization.XmlEnumAttribute("ReturnMessages")]
        ReturnMessages,
        
        [System.Xml.Serialization.XmlEnumAttribute("CustomCode")]
        CustomCode,
    }
    
    /// <summary>
    /// None comes first, so a field of this type that is never set holds None.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum EBaySubscriptionTypeCodeType
    {
        
        [System.Xml.Serialization.XmlEnumAttribute("None")]
        None,
        
        [System.Xml.Serialization.XmlEnumAttribute("Basic")]
        Basic,
        
        [System.Xml.Serialization.XmlEnumAttribute("Standard")]
        Standard,
        
        [System.Xml.Serialization.XmlEnumAttribute("Premium")]
        Premium,
        
        [System.Xml.Serialization.XmlEnumAttribute("Enterprise")]
        Enterprise,
        
        [System.Xml.Serialization.XmlEnumAttribute("CustomCode")]
        CustomCode,
    }
    
    [System.SerializableAttribute()]
    public enum ErrorClassificationCodeType
    {
        
        RequestError,
        
        SystemError,
        
        CustomCode,
    }
    
    /// <summary>
    /// This enum has no CustomCode member, so only these four names are accepted when reading.
    /// </summary>
    [System.SerializableAttribute()]
    public enum ErrorHandlingCodeType
    {
        
        Legacy,
        
        BestEffort,
        
        AllOrNothing,
        
        FailOnError,
    }
    
    [System.SerializableAttribute()]
    public enum FeedbackRatingDetailCodeType
    {
        
        ItemAsDescribed,
        
        Communication,
        
        ShippingTime,
        
        ShippingAndHandlingCharges,
        
        CustomCode,
    }
    
    /// <summary>
    /// Values run None = 0 to CustomCode = 13, with SilverShooting at 12. Inserting a member
    /// partway down shifts every later number, which matters wherever these values are stored or
    /// compared as integers.
    /// </summary>
    [System.SerializableAttribute()]
    public enum FeedbackRatingStarCodeType
    {
 
        None,
        
        Yellow,
        
        Blue,
        
        Turquoise,
        
        Purple,
        
        Red,
        
        Green,
        
        YellowShooting,
        
        TurquoiseShooting,
        
        PurpleShooting,
        
        RedShooting,
        
        GreenShooting,
        
        SilverShooting,
        
        CustomCode,
    }
    
    [System.SerializableAttribute()]
    public enum FeedbackSummaryPeriodCodeType
    {
        
        ThirtyDays,
        
        FiftyTwoWeeks,
        
        CustomCode,
    }
    
    [System.SerializableAttribute()]
    public enum FeedbackTypeCodeType
    {
        
        FeedbackReceivedAsSeller,
        
        FeedbackReceivedAsBuyer,
        
        FeedbackReceived,
        
        FeedbackLeft,
        
        CustomCode,
    }
    
    [System.SerializableAttribute()]
    public enum HandlingNameCodeType
    {
        
        EachAdditionalAmount,
        
        EachAdditionalAmountOff,
        
        EachAdditionalPercentOff,
        
        IndividualHandlingFee,
        
        CombinedHandlingFee,
        
        CustomCode,
    }
    
    /// <summary>
    /// Matching on read is by exact text, so "ShopOnEBay" is accepted while a different casing of
    /// it is not.
    /// </summary>
    [System.SerializableAttribute()]
    public enum ListingEnhancementCodeType
    {
        
        [System.Xml.Serialization.XmlEnumAttribute("BoldTitle")]
        BoldTitle,
        
        [System.Xml.Serialization.XmlEnumAttribute("Subtitle")]
        Subtitle,
        
        [System.Xml.Serialization.XmlEnumAttribute("PromotedListing")]
        PromotedListing,
        
        [System.Xml.Serialization.XmlEnumAttribute("FeaturedListing")]
        FeaturedListing,
        
        [System.Xml.Serialization.XmlEnumAttribute("GalleryPlus")]
        GalleryPlus,
        
        [System.Xml.Serialization.XmlEnumAttribute("Slideshow")]
        Slideshow,
        
        [System.Xml.Serialization.XmlEnumAttribute("BarcodeScannerEnabled")]
        BarcodeScannerEnabled,
        
        [System.Xml.Serialization.XmlEnumAttribute("Flip")]
        Flip,
        
        [System.Xml.Serialization.XmlEnumAttribute("InteractiveMediaGallery")]
        InteractiveMediaGallery,
        
        [System.Xml.Serialization.XmlEnumAttribute("ShopOnEBay")]
        ShopOnEBay,
        
        [System.Xml.Serialization.XmlEnumAttribute("SpecialTag")]
        SpecialTag,
        
        [System.Xml.Serialization.XmlEnumAttribute("CustomCode")]
        CustomCode,
    }
    
    [System.SerializableAttribute()]
    public enum MerchDisplayCodeType
    {
        
        DefaultTheme,
        
        StoreTheme,

        CustomCode,
    }
    
    /// <summary>
    /// All is first, so default(OrderStatusCodeType) is All, not Default; the member named Default
    /// is 6.
    /// </summary>
    public enum OrderStatusCodeType
    {
        
        [System.Xml.Serialization.XmlEnumAttribute("All")]
        All,
        
        [System.Xml.Serialization.XmlEnumAttribute("Active")]
        Active,
        
        [System.Xml.Serialization.XmlEnumAttribute("Completed")]
        Completed,
        
        [System.Xml.Serialization.XmlEnumAttribute("Cancelled")]
        Cancelled,
        
        [System.Xml.Serialization.XmlEnumAttribute("Inactive")]
        Inactive,
        
        [System.Xml.Serialization.XmlEnumAttribute("Shipped")]
        Shipped,
        
        [System.Xml.Serialization.XmlEnumAttribute("Default")]
        Default,
        
        [System.Xml.Serialization.XmlEnumAttribute("Authenticated")]
        Authenticated,
        
        [System.Xml.Serialization.XmlEnumAttribute("InProcess")]
        InProcess,
        
        [System.Xml.Serialization.XmlEnumAttribute("Invalid")]
        Invalid,
        
        [System.Xml.Serialization.XmlEnumAttribute("CustomCode")]
        CustomCode,
    }
    
    /// <summary>
    /// Warning is 0, so an unset severity reads as Warning rather than Error.
    /// </summary>
    [System.SerializableAttribute()]
    public enum SeverityCodeType
    {
        
        Warning,
        
        Error,
        
        CustomCode,
    }
    
    /// <summary>
    /// Seller is first here and is 0, while TradingRoleCodeType lists Buyer first. An int cast
    /// between the two types would therefore swap the roles, so they must be converted by name.
    /// </summary>
    [System.SerializableAttribute()]
    public enum ShippingCostPaidByCodeType
    {
        
        [System.Xml.Serialization.XmlEnumAttribute("Seller")]
        Seller,
        
        [System.Xml.Serialization.XmlEnumAttribute("Buyer")]
        Buyer,
        
        [System.Xml.Serialization.XmlEnumAttribute("CustomCode")]
        CustomCode,
    }
    
    /// <summary>
    /// This type has the same name and members as TaxIdentifierAttributeCodeType in the LMSFeedXMLs
    /// namespace. Code that imports both namespaces must qualify the name to pick one.
    /// </summary>
    [System.SerializableAttribute()]
    public enum TaxIdentifierAttributeCodeType
    {
        
        IssuingCountry,
        
        CustomCode,
    }
    
    /// <summary>
    /// Disabled is first, so a field of this type that is never set holds Disabled.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum TopRatedSellerCodeType
    {
        
        [System.Xml.Serialization.XmlEnumAttribute("Disabled")]
        Disabled,
        
        [System.Xml.Serialization.XmlEnumAttribute("Enabled")]
        Enabled,
        
        [System.Xml.Serialization.XmlEnumAttribute("CustomCode")]
        CustomCode,
    }

    /// <summary>
    /// The LMSFeedXMLs namespace declares a TradingRoleCodeType with the same members. It is still
    /// a distinct type, so values cross between the two only by cast or by name.
    /// </summary>
    public enum TradingRoleCodeType
    {
        
        [System.Xml.Serialization.XmlEnumAttribute("Buyer")]
        Buyer,
        
        [System.Xml.Serialization.XmlEnumAttribute("Seller")]
        Seller,
        
        [System.Xml.Serialization.XmlEnumAttribute("CustomCode")]
        CustomCode,
    }
    
    /// <summary>
    /// This type matches BusinessRoleType member for member. Keep the two in the same order if
    /// values are ever cast between them.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum UserRoleCodeType
    {
        
        [System.Xml.Serialization.XmlEnumAttribute("Buyer")]
        Buyer,
        
        [System.Xml.Serialization.XmlEnumAttribute("Seller")]
        Seller,
        
        [System.Xml.Serialization.XmlEnumAttribute("Administrator")]
        Administrator,
        
        [System.Xml.Serialization.XmlEnumAttribute("Moderator")]
        Moderator,
        
        [System.Xml.Serialization.XmlEnumAttribute("Guest")]
        Guest,
        
        [System.Xml.Serialization.XmlEnumAttribute("CustomCode")]
        CustomCode,
    }
    
    /// <summary>
    /// This type repeats VATStatusCodeType from the LMSFeedXMLs namespace: NoVATTax is 0 and
    /// CustomCode is 3 in both.
    /// </summary>
    [System.SerializableAttribute()]
    public enum VATStatusCodeType
    {
        
        NoVATTax,
        
        VATTax,
        
        VATExempt,
        
        CustomCode,
    }
    
    /// <summary>
    /// Values run Decimal = 0 to CustomCode = 19, so VATIN is 18 and ISBN is 3. Members without
    /// XmlEnum are written exactly as spelled, capitals included.
    /// </summary>
    [System.SerializableAttribute()]
    public enum ValueTypeCodeType
    {
        
        Decimal,
        
        Numeric,
        
        Text,
        
        ISBN,
        
        UPC,
        
        EAN,
        
        Date,
        
        CodiceFiscale,
        
        DNI,
        
        RussianPassport,
        
        CPFTaxID,
        
        TurkeyID,
        
        NIE,
        
        NIF,
        
        CEDULA,
        
        NIT,
        
        DriverLicense,
        
        CNPJ,
        
        VATIN,
        
        CustomCode,
    }
    
    /// <summary>
    /// This two-member type has no CustomCode, so Low is the default and any text other than "Low"
    /// or "High" fails to read. The LMSFeedXMLs namespace declares its own WarningLevelCodeType
    /// with the same shape.
    /// </summary>
    [System.SerializableAttribute()]
    public enum WarningLevelCodeType
    {
        
        Low,
        
        High,
    }    
}
