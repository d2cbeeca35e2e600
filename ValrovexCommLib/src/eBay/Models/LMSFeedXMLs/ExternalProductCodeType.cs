namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum ExternalProductCodeType {
        
        /// <remarks/>
        ISBN,
        
        /// <remarks/>
        UPC,
        
        /// <remarks/>
        ProductID,
        
        /// <remarks/>
        EAN,
        
        /// <remarks/>
        Keywords,
        
        /// <remarks/>
        MPN,
        
        /// <remarks/>
        CustomCode,
    }
}
