namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum EndReasonCodeType {
        
        /// <remarks/>
        LostOrBroken,
        
        /// <remarks/>
        NotAvailable,
        
        /// <remarks/>
        Incorrect,
        
        /// <remarks/>
        OtherListingError,
        
        /// <remarks/>
        CustomCode,
        
        /// <remarks/>
        SellToHighBidder,
        
        /// <remarks/>
        Sold,
    }
}
