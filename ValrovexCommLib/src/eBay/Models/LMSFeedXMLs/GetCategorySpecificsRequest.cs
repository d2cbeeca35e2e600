/*
 * Request and response shapes for the GetCategorySpecifics call, written and read by XmlSerializer
 * in the eBLBaseComponents namespace. The request names categories, limits, filters and output
 * selectors. The response returns one CategoryItemSpecificsType per category, each holding
 * name/value lists and name recommendations, along with Ack, errors and task or file reference
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    [XmlRoot("GetCategorySpecificsRequest", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [Serializable]
    public class GetCategorySpecificsRequest
    {
        [XmlElement("RequesterCredentials")]
        public RequesterCredentialsType RequesterCredentials { get; set; }

        /// <summary>
        /// Lists start empty rather than null. An empty list writes no elements, while three
        /// entries write three sibling CategoryID elements.
        /// </summary>
        [XmlElement("CategoryID")]
        public List<string> CategoryID { get; set; } = new List<string>();

        [XmlElement("LastUpdateTime")]
        public DateTime? LastUpdateTime { get; set; }

        /// <summary>
        /// Limits and flags are nullable, so an unset value can be told apart from 0 or false.
        /// </summary>
        [XmlElement("MaxNames")]
        public int? MaxNames { get; set; }

        [XmlElement("MaxValuesPerName")]
        public int? MaxValuesPerName { get; set; }

        /// <summary>
        /// Each name becomes its own Name element, just as each output selector below becomes its
        /// own OutputSelector element.
        /// </summary>
        [XmlElement("Name")]
        public List<string> Name { get; set; } = new List<string>();

        [XmlElement("OutputSelector")]
        public List<string> OutputSelector { get; set; } = new List<string>();

        [XmlElement("SellerID")]
        public string SellerID { get; set; }

        /// <summary>
        /// WarningLevel stays null unless a level is chosen.
        /// </summary>
        [XmlElement("WarningLevel")]
        public WarningLevelCodeType? WarningLevel { get; set; }

        [XmlElement("IncludeConfidence")]
        public bool? IncludeConfidence { get; set; }

        [XmlElement("CategorySpecificsFileInfo")]
        public bool? CategorySpecificsFileInfo { get; set; }

        [XmlElement("Version")]
        public string Version { get; set; }
    }
    [Serializable]
    public class RequesterCredentialsType
    {
        /// <summary>
        /// The element is named EBayAuthToken, with a capital E, which differs from the
        /// eBayAuthToken name used by RequesterCredentials.
        /// </summary>
        [XmlElement("EBayAuthToken")]
        public string EBayAuthToken { get; set; }
    }
    /// <summary>
    /// The lists are created by initializers when XmlSerializer constructs the object. A reply with
    /// no Recommendations or Errors elements therefore still yields empty, non-null lists.
    /// </summary>
    [XmlRoot("GetCategorySpecificsResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [Serializable]
    public class GetCategorySpecificsResponse
    {
        // Container of recommended category names/values
        [XmlElement("Recommendations")]
        public List<CategoryItemSpecificsType> Recommendations { get; set; } = new List<CategoryItemSpecificsType>();

        [XmlElement("TaskReferenceID")]
        public string TaskReferenceID { get; set; }

        [XmlElement("FileReferenceID")]
        public string FileReferenceID { get; set; }

        /// <summary>
        /// XmlSerializer throws if the Ack text is not a member name of AckCodeType.
        /// </summary>
        [XmlElement("Ack")]
        public AckCodeType Ack { get; set; }

        [XmlElement("Build")]
        public string Build { get; set; }

        [XmlElement("CorrelationID")]
        public string CorrelationID { get; set; }

        [XmlElement("Errors")]
        public List<ErrorType> Errors { get; set; } = new List<ErrorType>();

        [XmlElement("HardExpirationWarning")]
        public string HardExpirationWarning { get; set; }

        [XmlElement("Timestamp")]
        public DateTime Timestamp { get; set; }

        [XmlElement("Version")]
        public string Version { get; set; }
    }
    /// <summary>
    /// Holds one category's results. CategoryID ties the entry back to the request, and a
    /// NameRecommendation element repeats once for each suggested name.
    /// </summary>
    [Serializable]
    public class CategoryItemSpecificsType
    {
        [XmlElement("CategoryID")]
        public string CategoryID { get; set; }
        /// <summary>
        /// ItemSpecifics is a wrapper object holding NameValueList elements. It stays null when the
        /// element is absent.
        /// </summary>
        [XmlElement("ItemSpecifics")]
        public NameValueListArrayType ItemSpecifics { get; set; }
        [XmlElement("NameRecommendation")]
        public List<NameRecommendationType> NameRecommendation { get; set; } = new List<NameRecommendationType>();
    }
    /// <summary>
    /// The list starts empty, so it is non-null even when a wrapper arrives without any
    /// NameValueList children.
    /// </summary>
    [Serializable]
    public class NameValueListArrayType
    {
        [XmlElement("NameValueList")]
        public List<NameValueListType> NameValueList { get; set; } = new List<NameValueListType>();
    }
}
