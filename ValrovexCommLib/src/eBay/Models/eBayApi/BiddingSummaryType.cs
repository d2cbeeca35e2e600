/*
 * XML model of a bid summary in the urn:ebay:apis:eBLBaseComponents namespace, with nested enums
 * and a nested seller class. The Order values fix the element sequence. Once one member uses
 * Order, XmlSerializer requires every serialized element member of that class to have one, so a
 * new property needs an Order as well.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.Xml.Serialization;
    

    [XmlRoot("BiddingSummary", Namespace="urn:ebay:apis:eBLBaseComponents")]
    public class BiddingSummaryType
    {

        public enum BidStatusCodeType
        {
            Active,

            Retracted,

            Outbid,

            ReservePrice,

            Invalid,

            /// <summary>
            /// Enum members are written by their identifier, so renaming a member changes the XML
            /// text it reads and writes.
            /// </summary>
            CustomCode,
        }

        /// <summary>
        /// Separate from the namespace-level SellerType: this nested class has FeedbackPrivate and
        /// no BusinessRole or Subscription.
        /// </summary>
        [XmlRoot("Seller", Namespace="urn:ebay:apis:eBLBaseComponents")]
        public class SellerType
        {
            public enum TopRatedSellerCodeType
            {
                Enabled,

                Disabled,

                CustomCode,
            }

            public enum UserRoleCodeType
            {
                Seller,

                Buyer,

                CustomCode,
            }

            [XmlElement("UserID", Order=0)]
            public string UserID { get; set; }

            [XmlElement("FeedbackRatingStar", Order=1)]
            public FeedbackRatingStarCodeType FeedbackRatingStar { get; set; }

            [XmlElement("FeedbackScore", Order=2)]
            public int FeedbackScore { get; set; }

            [XmlElement("PositiveFeedbackPercent", Order=3)]
            public double PositiveFeedbackPercent { get; set; }

            [XmlElement("FeedbackPrivate", Order=4)]
            public string FeedbackPrivate { get; set; }

            [XmlElement("TopRatedSeller", Order=5)]
            public bool TopRatedSeller { get; set; }

            /// <summary>
            /// TopRatedSellerStatus and Role have no Specified flag, so they are always written; if
            /// unset they default to their first member, Enabled and Seller.
            /// </summary>
            [XmlElement("TopRatedSellerStatus", Order=6)]
            public TopRatedSellerCodeType TopRatedSellerStatus { get; set; }

            [XmlElement("Role", Order=7)]
            public UserRoleCodeType Role { get; set; }

            /// <summary>
            /// By XmlSerializer's Specified convention, TopRatedSeller is written only when this is
            /// true, and reading sets it when the element is present.
            /// </summary>
            [XmlIgnore()]
            public bool TopRatedSellerSpecified { get; set; }
        }

        public enum FeedbackRatingStarCodeType
        {
            Yellow,

            Blue,

            Purple,

            Silver,

            None,

            CustomCode,
        }

        [XmlElement("BidCount", Order=0)]
        public int BidCount { get; set; }

        [XmlElement("HighBidder", Order=1)]
        public Valrovex.CommLib.eBay.Models.LMSFeedXMLs.UserType HighBidder { get; set; }

        [XmlElement("HighestBid", Order=2)]
        public Valrovex.CommLib.eBay.Models.LMSFeedXMLs.AmountType HighestBid { get; set; }

        /// <summary>
        /// A non-nullable DateTime is always written; if no element was read, it stays
        /// DateTime.MinValue.
        /// </summary>
        [XmlElement("HighestBidderBidTime", Order=3)]
        public DateTime HighestBidderBidTime { get; set; }

        [XmlElement("BidStatus", Order=4)]
        public BidStatusCodeType BidStatus { get; set; }

        [XmlElement("ReserveMet", Order=5)]
        public bool ReserveMet { get; set; }

        /// <summary>
        /// ReserveMet is written only when this is true, and reading sets it when the element is
        /// present.
        /// </summary>
        [XmlIgnore()]
        public bool ReserveMetSpecified { get; set; }
    }
}
