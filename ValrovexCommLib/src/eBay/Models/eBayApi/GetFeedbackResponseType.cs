using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;


namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Response data returned in the XML stream to a GetFeedback call.
    /// </summary>
    [XmlRoot("GetFeedbackResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetFeedbackResponseType : AbstractResponseType
    {
        /// <summary>
        /// Array that contains one or more FeedbackDetail object containers.A
        /// separate FeedbackDetail object container is returned for each
        /// feedback comment record that fits the criteria values specified in
        /// the GetFeedback request.
        /// </summary>
        [XmlArrayItem("FeedbackDetail", IsNullable = false)]
        public FeedbackDetailType[] FeedbackDetailArray
        {
            get
            {
                // Backed by a field rather than an auto-property; the setter's equality check only
                // skips assigning the same array reference again.
                return m_feedbackDetailType;
            }
            set
            {
                if ((this.m_feedbackDetailType != value))
                {
                    this.m_feedbackDetailType = value;
                }
            }
        }
        /// <summary>
        /// <para>
        /// The total number of feedback records that were returned for the
        /// request. If no feedback was found that met the criteria of a
        /// GetFeedback call, the total number returned is 0.
        /// </para>
        /// </summary>
        [XmlElement("FeedbackDetailItemTotal")]
        public Int32 FeedbackDetailItemTotal
        {
            // May be 0 when nothing matched, and the array is then null, not empty, so callers
            // should check for null before iterating.
            get;
            set;
        }
        /// <summary>
        /// Summary feedback data for the user.
        /// </summary>
        [XmlElement("FeedbackSummary")]
        public FeedbackSummaryType FeedbackSummary
        {
            get;
            set;
        }
        /// <summary>
        /// Net rating that was assigned to the user. The net rating is the
        /// number of positive ratings minus the number of negative ratings
        /// received. Neutral comments are counted neither as positive nor as
        /// negative.
        /// </summary>
        [XmlElement("FeedbackScore")]
        public Int32 FeedbackScore
        {
            // Positive minus negative, with neutral ignored: 12 positive and 3 negative gives 9.
            get;
            set;
        }
        /// <summary>
        /// The total number of pages and entries that the data was returned on.
        /// </summary>
        [XmlElement("PaginationResult")]
        public PaginationResultType PaginationResult
        {
            get;
            set;
        }
        /// <summary>
        /// Number of feedback items that can be returned per page.
        /// </summary>
        [XmlElement("EntriesPerPage")]
        public Int32 EntriesPerPage
        {
            // Together with PageNumber this gives the offset of the first entry on a page: page 2
            // at 200 per page starts at entry 401.
            get;
            set;
        }
        /// <summary>
        /// The current page number in a query for items when the total number
        /// of items returned by the call exceeds the maximum result per page
        /// value. For example, if 5000 feedback entries were returned and the
        /// entries per page value was set to the maximum value of 200 for
        /// GetFeedback, the entry for the second page is PageNumber=2.
        /// </summary>
        [XmlElement("PageNumber")]
        public Int32 PageNumber
        {
            get;
            set;
        }
        private FeedbackDetailType[] m_feedbackDetailType;
    }
}
