using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Type that contains the elements of a request for a user&apos;s store.
    /// </summary>
    [XmlRoot("GetStoreRequest", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetStoreRequest
    {
        /// <summary>
        /// Requester credentials for a GetStore call.
        /// </summary>
        [XmlElement("RequesterCredentials")]
        public RequesterCredentials RequesterCredentials
        {
            get;
            set;
        }
        /// <summary>
        /// Set the value to true if you want to return only the category structure of a store.
        /// Set the value to false if you want to return the store information (name, description, logo) as well as the category structure.
        /// </summary>
        [XmlElement("CategoryStructureOnly")]
        public Boolean CategoryStructureOnly
        {
            // Always serialized; false asks for store details as well as the category structure.
            get;
            set;
        }
        /// <summary>
        /// Identification number of the category that specifies the tree root to return.
        /// If RootCategoryID is not specified, the call returns the entire category tree structure of the user&apos;s store.
        /// </summary>
        [XmlElement("RootCategoryID", IsNullable = true)]
        public Nullable<long> RootCategoryID
        {
            // Nullable with IsNullable = true, so a null value is written as an xsi:nil element
            // rather than left out; the summary above says an unspecified RootCategoryID returns
            // the whole tree.
            get;
            set;
        }
        [XmlElement("LevelLimit", IsNullable = true)]
        public Nullable<Int32> LevelLimit
        {
            // Written as xsi:nil when null, under the same rule as RootCategoryID.
            get;
            set;
        }
        /// <summary>
        /// UserID of the account owner whose store you want to retrieve.
        /// </summary>
        [XmlElement("UserID", IsNullable = true)]
        public String UserID
        {
            // A null string is sent as an explicit xsi:nil element.
            get;
            set;
        }
    }
}
