namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum FeedbackRatingStarCodeType {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Yellow,
        
        /// <remarks/>
        Blue,
        
        /// <remarks/>
        Turquoise,
        
        /// <remarks/>
        Purple,
        
        /// <remarks/>
        Red,
        
        /// <remarks/>
        Green,
        
        /// <remarks/>
        YellowShooting,
        
        /// <remarks/>
        TurquoiseShooting,
        
        /// <remarks/>
        PurpleShooting,
        
        /// <remarks/>
        RedShooting,
        
        /// <remarks/>
        GreenShooting,
        
        /// <remarks/>
        SilverShooting,
        
        /// <remarks/>
        CustomCode,
    }
}
