/*
 * Maps a GetCategories reply that XmlSerializer reads: the category data plus the common Ack,
 * Errors and Timestamp fields. The constructor creates CategoryArray and Errors up front, so a
 * reply that leaves out those elements still gives callers empty collections instead of null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    [XmlRoot("GetCategoriesResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [Serializable]
    public class GetCategoriesResponse
    {
        [XmlElement("CategoryArray")]
        public CategoryArrayType CategoryArray { get; set; }
        /// <summary>
        /// This is not nullable, so a reply without this element leaves it at 0, which looks the
        /// same as a real count of zero.
        /// </summary>
        [XmlElement("CategoryCount")]
        public int CategoryCount { get; set; }
        [XmlElement("CategoryVersion")]
        public string CategoryVersion { get; set; }
        [XmlElement("MinimumReservePrice")]
        public double? MinimumReservePrice { get; set; }    // Nullable to handle optional
        [XmlElement("ReduceReserveAllowed")]
        public bool? ReduceReserveAllowed { get; set; }     // Nullable
        [XmlElement("ReservePriceAllowed")]
        public bool? ReservePriceAllowed { get; set; }      // Nullable
        [XmlElement("UpdateTime")]
        public DateTime? UpdateTime { get; set; }           // Nullable to handle absence

        // Include inherited properties (Ack, Build, CorrelationID, Errors, HardExpirationWarning, Timestamp, Version)
        [XmlElement("Ack")]
        public AckCodeType Ack { get; set; }
        [XmlElement("Build")]
        public string Build { get; set; }
        [XmlElement("CorrelationID")]
        public string CorrelationID { get; set; }
        [XmlElement("Errors")]
        public List<ErrorType> Errors { get; set; }
        [XmlElement("HardExpirationWarning")]
        public string HardExpirationWarning { get; set; }
        /// <summary>
        /// A reply without Timestamp leaves this at DateTime.MinValue rather than null.
        /// </summary>
        [XmlElement("Timestamp")]
        public DateTime Timestamp { get; set; }
        [XmlElement("Version")]
        public string Version { get; set; }

        public GetCategoriesResponse()
        {
            CategoryArray = new CategoryArrayType();
            Errors = new List<ErrorType>();
        }
    }

    // Class to handle array-like structure
    [Serializable]
    public class CategoryArrayType
    {
        /// <summary>
        /// Holds the repeated Category children inside the single CategoryArray wrapper element.
        /// For example, a CategoryArray element with two Category children yields two entries.
        /// </summary>
        [XmlElement("Category")]
        public List<CategoryType> Category { get; set; }

        /// <summary>
        /// Starting with an empty list means a CategoryArray element with no children yields zero
        /// categories rather than null.
        /// </summary>
        public CategoryArrayType()
        {
            Category = new List<CategoryType>();
        }
    }
}
