namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum DigitalStatusCodeType {
        
        /// <remarks/>
        Inactive,
        
        /// <remarks/>
        Activated,
        
        /// <remarks/>
        Downloaded,
        
        /// <remarks/>
        Deactivated,
        
        /// <remarks/>
        CustomCode,
    }
}
