/*
 * Describes the GetCategories request body that XmlSerializer writes as XML in the
 * urn:ebay:apis:eBLBaseComponents namespace. List properties become repeated sibling elements with
 * no wrapper element, and the constructor starts them empty so callers can add to them without
 * null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    [XmlRoot("GetCategoriesRequest", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [Serializable]
    public class GetCategoriesRequest
    {
        [XmlElement("RequesterCredentials")]
        public RequesterCredentials RequesterCredentials { get; set; }
        /// <summary>
        /// Each string in the list is written as its own CategoryParent element, so two entries
        /// give two sibling elements and an empty list writes none.
        /// </summary>
        [XmlElement("CategoryParent")]
        public List<string> CategoryParent { get; set; }
        [XmlElement("CategorySiteID")]
        public string CategorySiteID { get; set; }
        [XmlElement("LevelLimit")]
        public int? LevelLimit { get; set; }           // Nullable instead of minOccurs="0"
        [XmlElement("ViewAllNodes")]
        public bool? ViewAllNodes { get; set; }      // Nullable instead of minOccurs="0"
        [XmlElement("DetailLevel")]
        public List<DetailLevelCodeType> DetailLevel { get; set; }
        [XmlElement("ErrorLanguage")]
        public string ErrorLanguage { get; set; }
        [XmlElement("MessageID")]
        public string MessageID { get; set; }
        [XmlElement("OutputSelector")]
        public List<string> OutputSelector { get; set; }
        [XmlElement("Version")]
        public string Version { get; set; }
        [XmlElement("WarningLevel")]
        public WarningLevelCodeType? WarningLevel { get; set; }     // Nullable instead of minOccurs="0"

        /// <summary>
        /// Creating the three lists here lets a caller append values right after construction
        /// instead of first assigning new lists.
        /// </summary>
        public GetCategoriesRequest()
        {
            CategoryParent = new List<string>();
            DetailLevel = new List<DetailLevelCodeType>();
            OutputSelector = new List<string>();
        }

        /// <summary>
        /// Each XmlEnum name matches its member name, so the XML text equals the member name.
        /// Renaming a member without changing its attribute leaves the text on the wire the same.
        /// </summary>
        public enum DetailLevelCodeType
        {
            [XmlEnum("ReturnAll")] ReturnAll,
            [XmlEnum("ReturnSummary")] ReturnSummary,
            [XmlEnum("ReturnHeaders")] ReturnHeaders,
            [XmlEnum("ReturnMessages")] ReturnMessages,
            [XmlEnum("CustomCode")] CustomCode
        }

        public enum WarningLevelCodeType
        {
            [XmlEnum("Low")] Low,
            [XmlEnum("High")] High
        }
    }
}
