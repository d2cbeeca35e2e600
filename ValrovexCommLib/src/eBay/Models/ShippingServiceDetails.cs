/*
 * Holds one shipping service entry from GeteBayDetailsResponse. It carries carrier and category
 * names, service ids, flags for what a listing must supply, delivery time bounds, and nested
 * package and deprecation details. Value-typed members read as false or 0 when their element is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models
{
    public class ShippingServiceDetails
    {
        [XmlElement("CostGroupFlat")]
        public string CostGroupFlat { get; set; }
        [XmlElement("DeprecationDetails")]
        public DeprecationDetail DeprecationDetails { get; set; }
        [XmlElement("Description")]
        public string Description { get; set; }
        [XmlElement("DetailVersion")]
        public string DetailVersion { get; set; }
        /// <summary>
        /// Boolean elements must hold xsd boolean text (true, false, 1 or 0). Any other text makes
        /// deserialization fail.
        /// </summary>
        [XmlElement("DimensionsRequired")]
        public bool DimensionsRequired { get; set; }
        [XmlElement("ExpeditedService")]
        public bool ExpeditedService { get; set; }
        [XmlElement("InternationalService")]
        public bool InternationalService { get; set; }
        [XmlElement("MappedToShippingServiceID")]
        public int MappedToShippingServiceID { get; set; }
        /// <summary>
        /// Each ServiceType element is read into the eBay.Service.Core.Soap enum, and an unknown
        /// name makes deserialization fail.
        /// </summary>
        [XmlElement("ServiceType")]
        public List<global::eBay.Service.Core.Soap.ShippingTypeCodeType> ServiceType { get; set; }
        [XmlElement("ShippingCarrier")]
        public string ShippingCarrier { get; set; }
        [XmlElement("ShippingCategory")]
        public string ShippingCategory { get; set; }
        [XmlElement("ShippingService")]
        public string ShippingService { get; set; }
        [XmlElement("ShippingServiceID")]
        public int ShippingServiceID { get; set; }
        /// <summary>
        /// ShippingServicePackageDetails has no attributes, so its children are matched by their
        /// property names.
        /// </summary>
        [XmlElement("ShippingServicePackageDetails")]
        public List<ShippingServicePackageDetails> ShippingServicePackageDetails { get; set; }
        /// <summary>
        /// The maximum and minimum delivery times are separate ints and read as 0 when absent.
        /// </summary>
        [XmlElement("ShippingTimeMax")]
        public int ShippingTimeMax { get; set; }
        [XmlElement("ShippingTimeMin")]
        public int ShippingTimeMin { get; set; }
        /// <summary>
        /// The attribute still applies to the property below the blank line.
        /// </summary>
        [XmlElement("SurchargeApplicable")]

        public bool SurchargeApplicable { get; set; }
        [XmlElement("UpdateTime")]
        public DateTime UpdateTime { get; set; }
        [XmlElement("ValidForSellingFlow")]
        public bool ValidForSellingFlow { get; set; }
        [XmlElement("WeightRequired")]
        public bool WeightRequired { get; set; }
        /// <summary>
        /// This list starts empty, unlike the other lists here, so it is non-null even when no
        /// ShippingPackage elements arrive.
        /// </summary>
        [XmlElement("ShippingPackage")]
        public List<string> ShippingPackage { get; set; } = new List<string>();
    }
}
