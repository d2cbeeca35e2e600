namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebay.com/marketplace/services")]
    public enum ErrorCategory {
        
        /// <remarks/>
        System,
        
        /// <remarks/>
        Application,
        
        /// <remarks/>
        Request,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum ErrorClassificationCodeType {
        
        /// <remarks/>
        RequestError,
        
        /// <remarks/>
        SystemError,
        
        /// <remarks/>
        CustomCode,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum ErrorHandlingCodeType {
        
        /// <remarks/>
        Legacy,
        
        /// <remarks/>
        BestEffort,
        
        /// <remarks/>
        AllOrNothing,

        /// <remarks/>
        FailOnError,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebay.com/marketplace/services")]
    public enum ErrorSeverity {
        
        /// <remarks/>
        Error,
        
        /// <remarks/>
        Warning,
    }
}
