namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum CancelStatusCodeType {
        
        Invalid,
        
        NotApplicable,
        
        CancelRequested,
        
        CancelPending,
        
        CancelRejected,
        
        CancelClosedNoRefund,
        
        CancelClosedWithRefund,
        
        CancelClosedUnknownRefund,
        
        CancelClosedForCommitment,
        
        CancelComplete,
        
        CancelFailed,
        
        CustomCode,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum CommentTypeCodeType {
        
        Positive,
        
        Neutral,
        
        Negative,
        
        Withdrawn,
        
        IndependentlyWithdrawn,
        
        CustomCode,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum CompleteStatusCodeType {
        
        Incomplete,
        
        Complete,
        
        Pending,
        
        CustomCode,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum CheckoutStatusCodeType {
        
        CheckoutComplete,
        
        CheckoutIncomplete,
        
        BuyerRequestsTotal,
        
        SellerResponded,
        
        CustomCode,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum CharityAffiliationTypeCodeType {
        
        Community,
        
        Direct,
        
        Remove,
        
        CustomCode,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum CharityStatusCodeType {
        
        Valid,
        
        NoLongerValid,
        
        CustomCode,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum BuyerProtectionSourceCodeType {
        
        eBay,
        
        PayPal,

        CustomCode,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum BuyerProtectionCodeType {
        
        ItemIneligible,
        
        ItemEligible,
        
        ItemMarkedIneligible,
        
        ItemMarkedEligible,
        
        NoCoverage,
        
        CustomCode,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum BuyerPaymentMethodCodeType {
        
        None,
        
        MOCC,
        
        AmEx,
        
        PaymentSeeDescription,
        
        CCAccepted,
        
        PersonalCheck,
        
        COD,
        
        VisaMC,
        
        PaisaPayAccepted,
        
        Other,
        
        PayPal,
        
        Discover,
        
        CashOnPickup,
        
        MoneyXferAccepted,
        
        MoneyXferAcceptedInCheckout,
        
        OtherOnlinePayments,
        
        Escrow,
        
        PrePayDelivery,
        
        CODPrePayDelivery,
        
        PostalTransfer,
        
        CustomCode,
        
        LoanCheck,
        
        CashInPerson,
        
        ELV,
        
        PaisaPayEscrow,
        
        PaisaPayEscrowEMI,
        
        IntegratedMerchantCreditCard,
        
        Moneybookers,
        
        Paymate,
        
        ProPay,
        
        PayOnPickup,
        
        Diners,
        
        StandardPayment,
        
        DirectDebit,
        
        CreditCard,
        
        PayUponInvoice,
        
        QIWI,

        PayPalCredit,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum BusinessRoleType {
        
        Shopper,
        
        FullMarketPlaceParticipant,
    }
}
