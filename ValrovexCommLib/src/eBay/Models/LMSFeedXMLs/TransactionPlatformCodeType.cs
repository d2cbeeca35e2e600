namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public enum TransactionPlatformCodeType {
        
        eBay,
        
        Express,
        
        Half,
        
        Shopping,
        
        WorldOfGood,
        
        CustomCode,
    }
}
