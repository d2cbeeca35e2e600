using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// <para>
    /// Available: Since Release 659 · Output only · Type: FeedbackSummaryType
    /// </para>
    /// <para>
    /// Container consisting of nine types of fields indicating a
    /// seller&apos;s positive feedback star rating, detailed seller ratings,
    /// DSR average ratings, and extended feedback period information. This
    /// container is returned when FeedbackSummary is specified in the
    /// DetailLevel field of a GetItem or GetUser call.
    /// </para>
    /// <para>
    /// DSR average ratings: The average rating summary results
    /// (AverageRatingSummary container) of detailed seller ratings (DSR) are
    /// segmented by time period (FeedbackSummaryPeriod). For details, see
    /// the Feedback.sendFeedbackRating request. The
    /// FeedbackSummaryPeriodCodeType type defines retrieval options. Default:
    /// For requests that include a FeedbackSummary container, DSR average
    /// rating summary is returned. The average rating summary uses
    /// FeedbackSummayPeriodCodeType DaysBeforeLast12 as the default time
    /// period.
    /// </para>
    /// <para>
    /// Extended feedback periods: Extended feedback period includes numbers
    /// for BidRetractionFeedbackPeriodArray,
    /// NegativeFeedbackPeriodArray, NeutralFeedbackPeriodArray,
    /// PositiveFeedbackPeriodArray, and
    /// TotalFeedbackPeriodArray. NeutralCommentCountFromSuspendedUsers
    /// shows the total of neutral feedback from suspended users. Response: When GetItem or GetUser is called with
    /// DetailLevel set to FeedbackSummary (or when the FeedbackSummary
    /// property of GetUserRequestType is set to True for GetUser requests),
    /// the FeedbackSummary container shows nine types of comment counts. Formulas: Ratings from buyers or sellers are recorded kept, and
    /// averaged. For example, buyers can leave positive and negative
    /// feedback, and can rate the seller on a scale of 1-5. If a buyer
    /// leaves positive feedback 10 times and rates the seller&apos;s
    /// communication ability as a 5, the FeedbackSummary container
    /// returns the following comment counts:
    /// </para>
    /// <para>
    /// <ul>
    /// <li>
    /// PositiveFeedbackPeriodArray: 10
    /// </li>
    /// <li>
    /// NegativeFeedbackPeriodArray: 0
    /// </li>
    /// <li>
    /// NeutralFeedbackPeriodArray: 0
    /// </li>
    /// <li>
    /// TotalFeedbackPeriodArray: 10
    /// </li>
    /// <li>
    /// SellerRoleMetrics - PositiveFeedbackLeft: 10
    /// </li>
    /// <li>
    /// SellerRoleMetrics - NegativeFeedbackLeft: 0
    /// </li>
    /// <li>
    /// SellerRoleMetrics - NeutralFeedbackLeft: 0
    /// </li>
    /// <li>
    /// SellerRoleMetrics - FeedbackLeftPercent: 100
    /// </li>
    /// </ul>
    /// </para>
    /// <para>
    /// The seller&apos;s SellerRoleMetrics results would show that this buyer
    /// left 10 positive feedbacks and that 100% of ratings were positive.
    /// </para>
    /// <para>
    /// The FeedbackSummayPeriodCodeType enumeration type specifies the
    /// periods of time for which the rating averages are calculated.
    /// </para>
    /// <para>
    /// Default: For requests that include a FeedbackSummary container,
    /// DSR average rating summary is returned. The average rating summary
    /// uses the default time period of Last12Months.
    /// </para>
    /// </summary>
    [Serializable]
    public class FeedbackSummaryType
    {
        /// <summary>
        /// <para>
        /// Provides a history of bid retraction feedback counts.
        /// </para>
        /// </summary>
        [XmlArrayItem("FeedbackPeriod", IsNullable = false)]
        public FeedbackPeriodType[] BidRetractionFeedbackPeriodArray
        {
            // IsNullable = false on the item means a null entry in the array is skipped rather
            // than written as xsi:nil; a null array omits the whole wrapper element.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Provides a history of negative feedback counts.
        /// </para>
        /// </summary>
        [XmlArrayItem("FeedbackPeriod", IsNullable = false)]
        public FeedbackPeriodType[] NegativeFeedbackPeriodArray
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Provides a history of neutral feedback counts.
        /// </para>
        /// </summary>
        [XmlArrayItem("FeedbackPeriod", IsNullable = false)]
        public FeedbackPeriodType[] NeutralFeedbackPeriodArray
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Provides a history of positive feedback counts.
        /// </para>
        /// </summary>
        [XmlArrayItem("FeedbackPeriod", IsNullable = false)]
        public FeedbackPeriodType[] PositiveFeedbackPeriodArray
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Provides a history of all feedback counts regardless of
        /// feedback type.
        /// </para>
        /// </summary>
        [XmlArrayItem("FeedbackPeriod", IsNullable = false)]
        public FeedbackPeriodType[] TotalFeedbackPeriodArray
        {
            get;
            set;
        }
        /// <summary>
        /// A non-nullable int: XmlSerializer always writes this element, and an absent element
        /// leaves the value at 0, so a missing count cannot be told apart from a real zero.
        /// </summary>
        [XmlElement("NeutralCommentCountFromSuspendedUsers")]
        public int NeutralCommentCountFromSuspendedUsers
        {
            get;
            set;
        }

        /// <summary>
        /// As with the other int counts here, a missing value can't be told; an absent element
        /// reads back as 0.
        /// </summary>
        [XmlElement("UniqueNegativeFeedbackCount")]
        public int UniqueNegativeFeedbackCount
        {
            get;
            set;
        }

        /// <summary>
        /// An absent element deserializes as 0, the same as a reported zero.
        /// </summary>
        [XmlElement("UniquePositiveFeedbackCount")]
        public int UniquePositiveFeedbackCount
        {
            get;
            set;
        }

        /// <summary>
        /// An absent element deserializes as 0, the same as a reported zero.
        /// </summary>
        [XmlElement("UniqueNeutralFeedbackCount")]
        public int UniqueNeutralFeedbackCount
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Provides an array of DSR average ratings over specified periods
        /// of time. The time periods that you can specify are last month,
        /// last six months, last 12 months, and lifetime (since the
        /// account was registered). For any period, the DSR average
        /// rating can be based on a minimum of zero to a maximum of 360
        /// total ratings, depending on the period.
        /// </para>
        /// </summary>
        [XmlArrayItem("AverageRatingSummary", IsNullable = false)]
        public AverageRatingSummaryType[] SellerRatingSummaryArray
        {
            // Each AverageRatingSummary carries its own period, so several entries may share a
            // response; callers pick the one whose FeedbackSummaryPeriod they need.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Provides seller-related summary metrics, including the
        /// percentage of users who receive positive feedback from a
        /// seller and repeat buyer metrics.
        /// </para>
        /// 
        /// </summary>
        public SellerRoleMetricsType SellerRoleMetrics
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Provides buyer-related summary metrics. Metrics vary depending
        /// on the scope of the call. For users with informational
        /// (INFORMATIONAL_BUYER_FEEDBACK)or
        /// normal (NORMAL_BUYER_FEEDBACK)buyer limits, this container is empty.
        /// 
        /// </para>
        /// </summary>
        public BuyerRoleMetricsType BuyerRoleMetrics
        {
            get;
            set;
        }
    }
    /// <summary>
    /// <para>
    /// Array of feedback comment counts over specified periods of time.
    /// </para>
    /// </summary>
    [Serializable]
    public class FeedbackPeriodType
    {
        /// <summary>
        /// <para>
        /// Period of time, in days.
        /// </para>
        /// <para>
        /// Note: For FeedbackCommentType feedback ratings, a period of 1
        /// day refers to all-time feedback available for the seller,
        /// which can include a history of positive, negative, or neutral
        /// feedback comments for up to 3 years to when the feedback was
        /// submitted.
        /// </para>
        /// <para>
        /// Note: For FeedbackRatingDetailCodeType feedback ratings, a
        /// period of 1 day refers to seller feedback ratings (with no
        /// comments) that correspond to transactions that
        /// feedback
        /// service.
        /// </para>
        /// </summary>
        [XmlElement("PeriodInDays")]
        public int PeriodInDays
        {
            // PeriodInDays and Count travel as a pair; an element missing from the XML leaves the
            // matching field at 0.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Total number of ratings for the period of time specified by
        /// the period in days.
        /// </para>
        /// </summary>
        [XmlElement("Count")]
        public int Count
        {
            get;
            set;
        }
    }
    /// <summary>
    /// <para>
    /// Average rating summary for a specified time period.
    /// </para>
    /// </summary>
    [Serializable]
    public class AverageRatingSummaryType
    {
        /// <summary>
        /// <para>
        /// Specified time period for average rating feedback.
        /// </para>
        /// </summary>
        [XmlElement("FeedbackSummaryPeriod")]
        public FeedbackSummaryPeriodCodeType FeedbackSummaryPeriod
        {
            // Not nullable, so when the element is absent the enum keeps its first declared
            // member, which looks like a real period.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Aggregated average rating feedback.
        /// </para>
        /// </summary>
        [XmlElement("AverageRatingDetails")]
        public AverageRatingDetailsType[] AverageRatingDetails
        {
            // Repeated AverageRatingDetails elements map straight to this array, with no wrapper
            // element; a summary with none leaves it null.
            get;
            set;
        }
    }
    /// <summary>
    /// <para>
    /// Contains feedback given by sellers.
    /// </para>
    /// <para>
    /// The returned fields in SellerRoleMetrics are calculated based on the
    /// data size returned by an API call and IncludeMetricsDaysBackLimit
    /// configuration value.
    /// </para>
    /// </summary>
    [Serializable]
    public class SellerRoleMetricsType
    {
        /// <summary>
        /// <para>
        /// Total number of positive feedbacks received from buyers.
        /// </para>
        /// </summary>
        [XmlElement("PositiveFeedbackLeftCount")]
        public int PositiveFeedbackLeftCount
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Total number of negative feedbacks received from buyers.
        /// </para>
        /// </summary>
        [XmlElement("NegativeFeedbackLeftCount")]
        public int NegativeFeedbackLeftCount
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Total number of neutral feedbacks received from buyers.
        /// </para>
        /// </summary>
        [XmlElement("NeutralFeedbackLeftCount")]
        public int NeutralFeedbackLeftCount
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Percentage of feedbacks that are positive.
        /// </para>
        /// </summary>
        [XmlElement("FeedbackLeftPercent")]
        public float FeedbackLeftPercent
        {
            // Stored as float, so a percentage such as 99.9 may not round-trip to the exact
            // decimal text it was read from.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Number of unique repeat buyers.
        /// </para>
        /// </summary>
        [XmlElement("RepeatBuyerCount")]
        public int RepeatBuyerCount
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Percentage calculated based on the number of repeated buyers
        /// divided by total number of unique buyers.
        /// </para>
        /// </summary>
        [XmlElement("RepeatBuyerPercent")]
        public float RepeatBuyerPercent
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Total number of unique buyers.
        /// </para>
        /// </summary>
        [XmlElement("UniqueBuyerCount")]
        public int UniqueBuyerCount
        {
            get;
            set;
        }
        /// <summary>
        /// Same nullability caveat as the counts: absent in the XML means 0 here.
        /// </summary>
        [XmlElement("TransactionPercent")]
        public float TransactionPercent
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Number of transactions that are from cross-border trade.
        /// </para>
        /// <para>
        /// <span class="tablenote">
        /// <b>Note: </b>
        /// The value returned by the request is an estimated number of cross-border transactions.
        /// </span>
        /// </para>
        /// </summary>
        [XmlElement("CrossBorderTransactionCount")]
        public int CrossBorderTransactionCount
        {
            get;
            set;
        }
        /// <summary>
        /// Absent in the XML reads back as 0, which cannot be told apart from a true 0 percent.
        /// </summary>
        [XmlElement("CrossBorderTransactionPercent")]
        public float CrossBorderTransactionPercent
        {
            get;
            set;
        }
    }
    /// <summary>
    /// <para>
    /// Contains feedback given by buyers.
    /// </para>
    /// </summary>
    [Serializable]
    public class BuyerRoleMetricsType
    {
        /// <summary>
        /// <para>
        /// Total number of positive feedbacks received from sellers.
        /// </para>
        /// </summary>
        [XmlElement("PositiveFeedbackLeftCount")]
        public int PositiveFeedbackLeftCount
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Total number of negative feedbacks received from sellers.
        /// </para>
        /// </summary>
        [XmlElement("NegativeFeedbackLeftCount")]
        public int NegativeFeedbackLeftCount
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Total number of neutral feedbacks received from sellers.
        /// </para>
        /// </summary>
        [XmlElement("NeutralFeedbackLeftCount")]
        public int NeutralFeedbackLeftCount
        {
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Percentage of feedbacks that are positive.
        /// </para>
        /// </summary>
        [XmlElement("FeedbackLeftPercent")]
        public float FeedbackLeftPercent
        {
            get;
            set;
        }
    }
    /// <summary>
    /// <para>
    /// Container shows the results of a specified FeedbackSummayPeriodCodeType average rating summary.
    /// </para>
    /// </summary>
    [Serializable]
    public class AverageRatingDetailsType
    {
        /// <summary>
        /// <para>
        /// Name of the feedback rating category.
        /// </para>
        /// </summary>
        [XmlElement("RatingDetail")]
        public FeedbackRatingDetailCodeType RatingDetail
        {
            // An absent RatingDetail yields the enum's first member.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Average rating score for the feedback rating category.
        /// </para>
        /// <para>
        /// Note: Design feature: If ratings have been provided for a
        /// mimimum threshold (for example, three ratings over the last 12
        /// months), DSR and average rating results are not shown, and a
        /// warning message appears:
        /// This [AverageRatingSummayPeriodCodeType-based period] of
        /// [Feedback-SummaryPeriodCodeType-based category] summary feedback
        /// doesn't meet the needed feedback volume for us to present in
        /// the seller&apos;s record.
        /// </para>
        /// </summary>
        [XmlElement("Rating")]
        public double Rating
        {
            // Double keeps fractional averages; a missing Rating reads as 0, which is outside a
            // 1–5 scale and can serve as a sign that no rating was returned.
            get;
            set;
        }
        /// <summary>
        /// <para>
        /// Number of times the seller has been rated for the feedback
        /// rating category.
        /// </para>
        /// </summary>
        [XmlElement("RatingCount")]
        public int RatingCount
        {
            get;
            set;
        }
    }
}
