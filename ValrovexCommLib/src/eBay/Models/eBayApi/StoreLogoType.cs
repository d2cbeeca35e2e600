/*
 * Holds the store logo's address. The unnamed XmlElement uses the property name URL, with schema
 * type anyURI.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.Xml.Serialization;
    

    [Serializable]
    public class StoreLogoType
    {

        [XmlElement(DataType = "anyURI")]
        public string URL { get; set; }
    }
}
