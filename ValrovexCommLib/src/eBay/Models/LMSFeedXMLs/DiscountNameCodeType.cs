namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public enum DiscountNameCodeType {
        
        /// <remarks/>
        EachAdditionalAmount,
        
        /// <remarks/>
        EachAdditionalAmountOff,
        
        /// <remarks/>
        EachAdditionalPercentOff,
        
        /// <remarks/>
        IndividualItemWeight,
        
        /// <remarks/>
        CombinedItemWeight,
        
        /// <remarks/>
        WeightOff,
        
        /// <remarks/>
        ShippingCostXForAmountY,
        
        /// <remarks/>
        ShippingCostXForItemCountN,
        
        /// <remarks/>
        MaximumShippingCostPerOrder,
        
        /// <remarks/>
        CustomCode,
    }
}
