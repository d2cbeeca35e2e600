namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public enum ShippingPackageCodeType {
        
        None,
        
        Letter,
        
        LargeEnvelope,
        
        USPSLargePack,
        
        VeryLargePack,
        
        ExtraLargePack,
        
        UPSLetter,
        
        USPSFlatRateEnvelope,
        
        PackageThickEnvelope,
        
        Roll,
        
        Europallet,
        
        OneWayPallet,
        
        BulkyGoods,
        
        Furniture,
        
        Cars,
        
        Motorbikes,
        
        Caravan,
        
        IndustryVehicles,
        
        ParcelOrPaddedEnvelope,
        
        SmallCanadaPostBox,
        
        MediumCanadaPostBox,
        
        LargeCanadaPostBox,
        
        SmallCanadaPostBubbleMailer,
        
        MediumCanadaPostBubbleMailer,
        
        LargeCanadaPostBubbleMailer,
        
        PaddedBags,
        
        ToughBags,
        
        ExpandableToughBags,
        
        MailingBoxes,
        
        Winepak,
        
        CustomCode,
    }
}
