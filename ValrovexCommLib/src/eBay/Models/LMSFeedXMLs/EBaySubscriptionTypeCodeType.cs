namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum EBaySubscriptionTypeCodeType {
        
        /// <remarks/>
        SellerAssistant,
        
        /// <remarks/>
        SellerAssistantPro,
        
        /// <remarks/>
        EBayStoreBasic,
        
        /// <remarks/>
        EBayStoreFeatured,
        
        /// <remarks/>
        EBayStoreAnchor,
        
        /// <remarks/>
        SellingManager,
        
        /// <remarks/>
        SellingManagerPro,
        
        /// <remarks/>
        PictureManagerLevel1,
        
        /// <remarks/>
        PictureManagerLevel2,
        
        /// <remarks/>
        PictureManagerLevel3,
        
        /// <remarks/>
        PictureManagerLevel4,
        
        /// <remarks/>
        PictureManagerLevel5,
        
        /// <remarks/>
        PictureManagerLevel6,
        
        /// <remarks/>
        PictureManagerLevel7,
        
        /// <remarks/>
        SellerReportsBasic,
        
        /// <remarks/>
        SellerReportsPlus,
        
        /// <remarks/>
        FileExchange,
        
        /// <remarks/>
        LocalMarketSpecialty,
        
        /// <remarks/>
        LocalMarketRegular,
        
        /// <remarks/>
        LocalMarketPremium,
        
        /// <remarks/>
        CustomCode,
    }
}
