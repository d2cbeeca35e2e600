/*
 * Response root for GetStore. It adds a Store element to whatever AbstractResponseType defines.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System.Xml.Serialization;
    

    [XmlRoot("GetStoreResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetStoreResponseType : AbstractResponseType
    {

        public StoreType Store { get; set; }
    }
}
