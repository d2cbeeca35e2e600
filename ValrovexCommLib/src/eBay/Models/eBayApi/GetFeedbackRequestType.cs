using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;

namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Contains user ID, ItemID, TransactionID, and PaginationValues properties
    /// that can be used when performing the GetFeedback transaction. With
    /// GetFeedback, buyers and sellers can return the feedback comments until
    /// they contain two elements: the PaginationType and RequesterCredentials
    /// containers.
    /// </summary>
    /// <remarks>
    /// <para>
    /// GetFeedback can be used by buyers and sellers to retrieve single, detailed records of feedback comments and feedback ratings from the comments and ratings left about them by sellers and buyers in their feedback profile.
    /// </para>
    /// <para>
    /// To use the GetFeedback call, you need a valid and active authentication token for the eBay user asking for feedback comments or ratings. You must also send the active authentication token and the default buyer or default seller site identifier in the call headers. For more information, see the <a href="eBay Web Services Guide">Calls: Getting Started</a> and <a href="eBay Web Services Guide">Input and Output: API Requirements</a> topics.
    /// </para>
    /// <para>
    /// When a eBay User leaves feedback about a transaction they were involved in (because they won an item or because they sold an item they had listed), feedback can be left in a numeric rating form as well as a comment. Since the release of the eBay buyer ratings, eBay buyers can rate the seller&apos;s performance based on categories like accurate description, delivery time, shipping and handling charged, and communication.
    /// </para>
    /// <para>
    /// GetFeedback allows the retrieval of various types of feedback comments or ratings. You can do a specified query using the UserID property or the ItemID and TransactionID properties. Using the CommentType property specifies retrieval of eBay Users&apos; feedback comments or ratings that are stored at the eBay site. You can also filter your search by adding a FeedbackType property and use the PaginationType property to set the number of items per page of displayed information. The type of feedback comments and ratings that can be returned are listed in the CommentTypeCodeType enumeration, and the type of feedback that can be returned by the call are listed in the FeedbackTypeCodeType
    /// </para>
    /// <para>
    /// When GetFeedback is called on behalf of an eBay User, the situation dictates what the call is allowed to return back to the eBay Web site as well as what the service is allowed to return to the requesting application. The following is a listing of what data can be
    /// retrieved from a GetFeedback transaction:
    /// </para>
    /// <para>
    /// Situations based on caller of the service:
    /// <ol>
    /// <li>
    /// eBay User&apos;s feedback profile: Calls about an eBay User&apos;s own feedback profile; returns:
    /// </li>
    /// <ol>
    /// <li>
    /// Feedback comments and ratings that are stored at the eBay Web site for that particular eBay User
    /// </li>
    /// <li>
    /// This profile query can be conducted using the eBay User&apos;s user ID.
    /// </li>
    /// </ol>
    /// <li>
    /// eBay User&apos;s Feedback comments: Calls about an eBay User&apos;s feedback comments; returns:
    /// </li>
    /// <ol>
    /// <li>
    /// Feedback comments that are stored at the eBay Web site for that particular eBay User. The comments are visible to all eBay Users who are allowed to see the eBay User&apos;s feedback profile.
    /// </li>
    /// </ol>
    /// <li>
    /// eBay User&apos;s private Feedback ratings: Calls about an eBay User&apos;s private feedback ratings[2]; returns:
    /// </li>
    /// <ol>
    /// <li>
    /// Ratings that are stored at the eBay Web site for that particular eBay User. Based on the eBay Web site data you are querying, two distinct datasets are possible:
    /// <ol>
    /// <li>
    /// Private DSR ratings is the set of feedback ratings that are private to the rater and the ratee and are available only to eBay and are also used for DSR purposes. This dataset can be returned when subscribed to a specific service that queries these ratings.
    /// </li>
    /// <li>
    /// eBay internal ratings: Ratings that have been associated privately only to the rater and the ratee are available only to eBay and are not used for DSR purposes. This dataset is not available to external applications.
    /// </li>
    /// </ol>
    /// </li>
    /// <li>
    /// This feedback profile query can be conducted using the eBay User&apos;s user ID, ItemId, and TransactionID.
    /// </li>
    /// </ol>
    /// </ol>
    /// </para>
    /// <para>
    /// <h2>Note: Rating: Can the seller leave feedback for the buyer?</h2> After
    /// the transaction in (un)closed cases, the seller can leave feedback for
    /// the buyer using the GetFeedback ResponseDetails 
    /// <b>BidderItemEOTFeedback</b>. Feedback left by the seller can be positive,
    /// negative, or neutral. In addition, the seller response regarding the
    /// transaction performance may or may not equal the buyer response. eBay
    /// allows detailed feedback on seller performance using eBay DSR seller
    /// ratings. DSR feedback is available for the current release only to the
    /// US (site ID 0) and AU (site ID 15) eBay sites, and for the category of
    /// seller and items listed on those sites.
    ///
    /// After the transaction is closed, eBay users can leave feedback for their
    /// transaction partners.
    /// </para>
    /// <para>
    /// <span class="tablenote">
    /// <b>Note: </b>
    /// Buyers can also leave feedback in closed transaction cases with bids
    /// retracted.
    /// </span>
    /// </para>
    /// </remarks>
    [XmlRoot("GetFeedbackRequest", Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class GetFeedbackRequestType
    {
        /// <summary>
        /// Type that contains data that identifies the eBay application that
        /// is being requested. RequesterCredentials is returned in a call. The
        /// XML structure that contains this application identification is
        /// shown below.
        /// </summary>
        [XmlElement("RequesterCredentials", Order = 8)]
        public RequesterCredentials RequesterCredentials
        {
            // Has no Order while the other elements do; XmlSerializer throws when Order is set on
            // only some members of a type, so this attribute and the others must agree.
            get;
            set;
        }
        /// <summary>
        /// The user ID that identifies the seller or buyer about whom you want feedback comments
        /// information.
        /// </summary>
        [XmlElement(Order = 0)]
        public string UserID
        {
            // Element order 0–7 fixes the sequence written to XML; reordering these values changes
            // the request the service receives.
            get;
            set;
        }
        /// <summary>
        /// The identifier for a feedback score, this ID is unique if it has one. Identifier for
        /// an eBay feedback rating. The FeedbackID uniquely identifies each time a buyer or seller
        /// leaves another eBay User with feedback ratings. This identifier is assigned by eBay
        /// when feedback is left for a specific transaction. There is always one FeedbackID to
        /// each OrderLineItemID because feedback ratings can only be left for buyers and sellers
        /// that have participated in closed transactions. The seller, if wanting detailed ratings
        /// also needs the ItemID for the item in order to specify the query. On the buyer-side,
        /// you can see a feedback rating identifier in the buyer&apos;s My eBay window about feedback
        /// ratings given; it&apos;s the number that appears as a link when you mouse over a particular
        /// feedback score result.
        /// </summary>
        [XmlElement(Order = 1)]
        public string FeedbackID
        {
            get;
            set;
        }
        /// <summary>
        /// Indicates the ID number of an item listed on the eBay site for which you want feedback. If the item is a multiple-item fixed price listing, then this is the ID for the specific item on which the feedback was left on in the listing for the transaction.
        /// </summary>
        [XmlElement(Order = 2)]
        public string ItemID
        {
            get;
            set;
        }
        /// <summary>
        /// Indicates the TransactionID associated with the item listed on eBay for which you want feedback.
        /// </summary>
        [XmlElement(Order = 3)]
        public string TransactionID
        {
            get;
            set;
        }
        /// <summary>
        /// Empty array listing the types of feedback comments or ratings that are to be returned. If no comment types are listed, all comments are returned. ShowDetailedSellerRatings and ShowIncompleteOrder are new to Release 495.
        /// </summary>
        [XmlElement("CommentType", Order = 4)]
        public LMSFeedXMLs.CommentTypeCodeType[] CommentType
        {
            // Each value becomes its own CommentType element, with no wrapper; a null or empty
            // array sends none, which the summary above says returns every comment type.
            get;
            set;
        }
        /// <summary>
        /// Set to FeedbackReceived, to return all forms of feedback received for the user in the UserID field, or FeedbackLeft, to return comments and ratings from the seller and the buyer left for other eBay Users, whether the feedback history is available in the public or private area.
        /// </summary>
        [XmlElement(Order = 5)]
        public FeedbackTypeCodeType FeedbackType
        {
            // A plain enum is always serialized, so its first member is sent even when the caller
            // never set it.
            get;
            set;
        }
        /// <summary>
        /// Used optionally to return all of the feedback comments that are currently stored on eBay about a seller. Has been set to all pages to return all pages.
        /// </summary>
        [XmlElement(Order = 6)]
        public PaginationType Pagination
        {
            // Optional; leaving it null omits Pagination from the request.
            get;
            set;
        }
        /// <summary>
        /// This field identifies the order line item; this is a unique identifier.
        /// </summary>
        [XmlElement(Order = 7)]
        public string OrderLineItemID
        {
            // Order 7 places this element last in the serialized request.
            get;
            set;
        }
    }
}
