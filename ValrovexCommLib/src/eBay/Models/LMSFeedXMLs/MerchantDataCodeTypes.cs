namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum AckCodeType {
        Success,
        Failure,
        Warning,
        PartialFailure,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum SeverityCodeType {
        Error,
        Warning,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum CurrencyCodeType {
        AFA,
        ALL,
        DZD,
        ADP,
        AOA,
        ARS,
        AMD,
        AWG,
        AZM,
        BSD,
        BHD,
        BDT,
        BBD,
        BYR,
        BZD,
        BMD,
        BTN,
        INR,
        BOV,
        BOB,
        BAM,
        BWP,
        BRL,
        BND,
        BGL,
        BGN,
        BIF,
        KHR,
        CAD,
        CVE,
        KYD,
        XAF,
        CLF,
        CLP,
        CNY,
        COP,
        KMF,
        CDF,
        CRC,
        HRK,
        CUP,
        CYP,
        CZK,
        DKK,
        DJF,
        DOP,
        TPE,
        ECV,
        ECS,
        EGP,
        SVC,
        ERN,
        EEK,
        ETB,
        FKP,
        FJD,
        GMD,
        GEL,
        GHC,
        GIP,
        GTQ,
        GNF,
        GWP,
        GYD,
        HTG,
        HNL,
        HKD,
        HUF,
        ISK,
        IDR,
        IRR,
        IQD,
        ILS,
        JMD,
        JPY,
        JOD,
        KZT,
        KES,
        KRW,
        KWD,
        KGS,
        LAK,
        LVL,
        LBP,
        LSL,
        LRD,
        LYD,
        CHF,
        LTL,
        MOP,
        MKD,
        MGF,
        MWK,
        MYR,
        MVR,
        MTL,
        EUR,
        MRO,
        MUR,
        MXN,
        MXV,
        MDL,
        MNT,
        XCD,
        MZM,
        MMK,
        ZAR,
        NAD,
        NPR,
        ANG,
        XPF,
        NZD,
        NIO,
        NGN,
        NOK,
        OMR,
        PKR,
        PAB,
        PGK,
        PYG,
        PEN,
        PHP,
        PLN,
        USD,
        QAR,
        ROL,
        RUB,
        RUR,
        RWF,
        SHP,
        WST,
        STD,
        SAR,
        SCR,
        SLL,
        SGD,
        SKK,
        SIT,
        SBD,
        SOS,
        LKR,
        SDD,
        SRG,
        SZL,
        SEK,
        SYP,
        TWD,
        TJS,
        TZS,
        THB,
        XOF,
        TOP,
        TTD,
        TND,
        TRL,
        TMM,
        UGX,
        UAH,
        AED,
        GBP,
        USS,
        USN,
        UYU,
        UZS,
        VUV,
        VEB,
        VND,
        MAD,
        YER,
        YUM,
        ZMK,
        ZWD,
        ATS,
        AZN,
        BYN,
        GHS,
        MGA,
        MZN,
        RON,
        RSD,
        SDG,
        SRD,
        TMT,
        TRY,
        VEF,
        ZMW,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum ListingTypeCodeType {
        Unknown,
        Chinese,
        Dutch,
        Live,
        Auction,
        AdType,
        StoresFixedPrice,
        PersonalOffer,
        FixedPriceItem,
        Half,
        LeadGeneration,
        Express,
        Shopping,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum ListingStatusCodeType {
        Active,
        Ended,
        Completed,
        CustomCode,
        Custom,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum ListingSubtypeCodeType {
        ClassifiedAd,
        LocalMarketBestOfferOnly,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum ListingEnhancementsCodeType {
        Border,
        BoldTitle,
        Featured,
        Highlight,
        HomePageFeatured,
        ProPackBundle,
        BasicUpgradePackBundle,
        ValuePackBundle,
        ProPackPlusBundle,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum HitCounterCodeType {
        NoHitCounter,
        HonestyStyle,
        GreenLED,
        Hidden,
        BasicStyle,
        RetroStyle,
        HiddenStyle,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum GiftServicesCodeType {
        GiftExpressShipping,
        GiftShipToRecipient,
        GiftWrap,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum InventoryTrackingMethodCodeType {
        ItemID,
        SKU,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum QuantityAvailableHintCodeType {
        Limited,
        MoreThan,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum ReasonHideFromSearchCodeType {
        DuplicateListing,
        OutOfStock,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum BestOfferStatusCodeType {
        Pending,
        Accepted,
        Declined,
        Expired,
        Retracted,
        AdminEnded,
        Active,
        Countered,
        All,
        CustomCode,
        PendingBuyerPayment,
        PendingBuyerConfirmation,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum BestOfferTypeCodeType {
        BuyerBestOffer,
        BuyerCounterOffer,
        SellerCounterOffer,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum BestOfferActionCodeType {
        Accept,
        Decline,
        Counter,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum PictureSourceCodeType {
        EPS,
        PictureManager,
        Vendor,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum PhotoDisplayCodeType {
        None,
        SlideShow,
        SuperSize,
        PicturePack,
        SiteHostedPictureShow,
        VendorHostedPictureShow,
        SuperSizePictureShow,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum GalleryTypeCodeType {
        None,
        Featured,
        Gallery,
        Plus,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum GalleryStatusCodeType {
        Success,
        Pending,
        InvalidUrl,
        InvalidProtocol,
        InvalidFile,
        ServerDown,
        ImageNonExistent,
        ImageReadTimeOut,
        InvalidFileFormat,
        ImageProcessingError,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum ItemSpecificSourceCodeType {
        ItemSpecific,
        Attribute,
        Product,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum PayPalAccountLevelCodeType {
        Unverified,
        InternationalUnverified,
        Verified,
        InternationalVerified,
        Trusted,
        Unknown,
        Invalid,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum PayPalAccountStatusCodeType {
        Active,
        Closed,
        HighRestricted,
        LowRestricted,
        Locked,
        CustomCode,
        WireOff,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum PayPalAccountTypeCodeType {
        Personal,
        Premier,
        Business,
        Unknown,
        Invalid,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum SellerPaymentMethodCodeType {
        NothingOnFile,
        CreditCard,
        PayPal,
        DirectDebit,
        DirectDebitPendingSignatureMandate,
        eBayDirectPay,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum ValueTypeCodeType {
        Decimal,
        Numeric,
        Text,
        ISBN,
        UPC,
        EAN,
        Date,
        CustomCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebay.com/marketplace/services")]
    public enum JobStatus {
        Created,
        Scheduled,
        InProcess,
        Completed,
        Aborted,
        Failed,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebay.com/marketplace/services")]
    public enum IncludeShippingAddressType {
        Always,
        CheckoutComplete,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebay.com/marketplace/services")]
    public enum IncludeListingType {
        Auction,
        FixedPrice,
        AuctionAndFixedPrice,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebay.com/marketplace/services")]
    public enum ItemEventType {
        New,
        Changed,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebay.com/marketplace/services")]
    public enum ListingType {
        Half,
    }
}
