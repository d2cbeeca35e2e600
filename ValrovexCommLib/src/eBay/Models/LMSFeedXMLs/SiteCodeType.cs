namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public enum SiteCodeType {
        
        US,
        
        Canada,
        
        UK,
        
        Australia,
        
        Austria,
        
        Belgium_French,
        
        France,
        
        Germany,
        
        Italy,
        
        Belgium_Dutch,
        
        Netherlands,
        
        Spain,
        
        Switzerland,
        
        Taiwan,
        
        eBayMotors,
        
        HongKong,
        
        Singapore,
        
        India,
        
        China,
        
        Ireland,
        
        Malaysia,
        
        Philippines,
        
        Poland,
        
        Sweden,
        
        CustomCode,
        
        CanadaFrench,
        
        Russia,
    }
}
