using System.Diagnostics;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
[System.Xml.Serialization.XmlRootAttribute("BulkDataExchangeRequests", Namespace="urn:ebay:apis:eBLBaseComponents", IsNullable=false)]
public class BulkDataExchangeRequestsType {
    
    private MerchantDataRequestHeaderType headerField;
    
    private object[] itemsField;
    
    /// <remarks/>
    public MerchantDataRequestHeaderType Header {
        get {
            return this.headerField;
        }
        set {
            this.headerField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("AddFixedPriceItemRequest", typeof(AddFixedPriceItemRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("AddItemRequest", typeof(AddItemRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("EndFixedPriceItemRequest", typeof(EndFixedPriceItemRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("EndItemRequest", typeof(EndItemRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("OrderAckRequest", typeof(OrderAckRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("RelistFixedPriceItemRequest", typeof(RelistFixedPriceItemRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("RelistItemRequest", typeof(RelistItemRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("ReviseFixedPriceItemRequest", typeof(ReviseFixedPriceItemRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("ReviseInventoryStatusRequest", typeof(ReviseInventoryStatusRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("ReviseItemRequest", typeof(ReviseItemRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("SetShipmentTrackingInfoRequest", typeof(SetShipmentTrackingInfoRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("UploadSiteHostedPicturesRequest", typeof(UploadSiteHostedPicturesRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("VerifyAddFixedPriceItemRequest", typeof(VerifyAddFixedPriceItemRequestType))]
    [System.Xml.Serialization.XmlElementAttribute("VerifyAddItemRequest", typeof(VerifyAddItemRequestType))]
    public object[] Items {
        get {
            return this.itemsField;
        }
        set {
            this.itemsField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
public class MerchantDataRequestHeaderType {
    
    private int siteIDField;
    
    private bool siteIDFieldSpecified;

    private string versionField;
    
    /// <remarks/>
    public int SiteID {
        get {
            return this.siteIDField;
        }
        set {
            this.siteIDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SiteIDSpecified {
        get {
            return this.siteIDFieldSpecified;
        }
        set {
            this.siteIDFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string Version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
}
}
