/*
 * XML model of a seller in a fixed element order. Four members are optional and are guarded by
 * Specified flags.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System.Xml.Serialization;
    

    [XmlRoot("Seller", Namespace="urn:ebay:apis:eBLBaseComponents")]
    public class SellerType
    {

        [XmlElement("UserID", Order=0)]
        public string UserID { get; set; }

        /// <summary>
        /// The unqualified name refers to a type in this namespace, not to the enum nested in
        /// BiddingSummaryType.
        /// </summary>
        [XmlElement("FeedbackRatingStar", Order=1)]
        public FeedbackRatingStarCodeType FeedbackRatingStar { get; set; }

        [XmlElement("FeedbackScore", Order=2)]
        public int FeedbackScore { get; set; }

        [XmlElement("PositiveFeedbackPercent", Order=3)]
        public double PositiveFeedbackPercent { get; set; }

        [XmlElement("TopRatedSeller", Order=4)]
        public bool TopRatedSeller { get; set; }

        [XmlElement("TopRatedSellerStatus", Order=5)]
        public TopRatedSellerCodeType TopRatedSellerStatus { get; set; }

        [XmlElement("BusinessRole", Order=6)]
        public BusinessRoleType BusinessRole { get; set; }

        [XmlElement("Subscription", Order=7)]
        public EBaySubscriptionTypeCodeType Subscription { get; set; }

        [XmlElement("Role", Order=8)]
        public UserRoleCodeType Role { get; set; }

        /// <summary>
        /// The Specified flags are XmlIgnore, so they never appear in the XML themselves; they only
        /// gate their members below.
        /// </summary>
        [XmlIgnore()]
        public bool TopRatedSellerSpecified { get; set; }

        [XmlIgnore()]
        public bool BusinessRoleSpecified { get; set; }

        [XmlIgnore()]
        public bool SubscriptionSpecified { get; set; }

        [XmlIgnore()]
        public bool RoleSpecified { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to build instances when it reads
        /// XML.
        /// </summary>
        public SellerType() {
        }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize plus the member name and leaves the element out when
        /// it returns false. For example, if Role is Buyer but RoleSpecified is false, no Role
        /// element is written.
        /// </summary>
        public bool ShouldSerializeTopRatedSeller()
        {
            return this.TopRatedSellerSpecified;
        }

        public bool ShouldSerializeBusinessRole()
        {
            return this.BusinessRoleSpecified;
        }

        public bool ShouldSerializeSubscription()
        {
            return this.SubscriptionSpecified;
        }

        public bool ShouldSerializeRole()
        {
            return this.RoleSpecified;
        }
    }
}
