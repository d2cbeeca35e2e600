using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    /// <remarks/>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class UserType
    {
        private bool aboutMePageField;

        private bool aboutMePageFieldSpecified;

        private string eIASTokenField;

        private string emailField;

        private int feedbackScoreField;

        private bool feedbackScoreFieldSpecified;

        private int uniqueNegativeFeedbackCountField;

        private bool uniqueNegativeFeedbackCountFieldSpecified;

        private int uniquePositiveFeedbackCountField;

        private bool uniquePositiveFeedbackCountFieldSpecified;

        private float positiveFeedbackPercentField;

        private bool positiveFeedbackPercentFieldSpecified;

        private bool feedbackPrivateField;

        private bool feedbackPrivateFieldSpecified;

        private FeedbackRatingStarCodeType feedbackRatingStarField;

        private bool feedbackRatingStarFieldSpecified;

        private bool iDVerifiedField;

        private bool iDVerifiedFieldSpecified;

        private bool eBayGoodStandingField;

        private bool eBayGoodStandingFieldSpecified;

        private bool newUserField;

        private bool newUserFieldSpecified;

        private AddressType registrationAddressField;

        private System.DateTime registrationDateField;

        private bool registrationDateFieldSpecified;

        private SiteCodeType siteField;

        private bool siteFieldSpecified;

        private UserStatusCodeType statusField;

        private bool statusFieldSpecified;

        private string userIDField;

        private bool userIDChangedField;

        private bool userIDChangedFieldSpecified;

        private System.DateTime userIDLastChangedField;

        private bool userIDLastChangedFieldSpecified;

        private VATStatusCodeType vATStatusField;

        private bool vATStatusFieldSpecified;

        private BuyerType buyerInfoField;

        private SellerType sellerInfoField;

        private BusinessRoleType businessRoleField;

        private bool businessRoleFieldSpecified;

        private CharityIDType[] charityAffiliationsField;

        private PayPalAccountLevelCodeType payPalAccountLevelField;

        private bool payPalAccountLevelFieldSpecified;

        private PayPalAccountTypeCodeType payPalAccountTypeField;

        private bool payPalAccountTypeFieldSpecified;

        private PayPalAccountStatusCodeType payPalAccountStatusField;

        private bool payPalAccountStatusFieldSpecified;

        private EBaySubscriptionTypeCodeType[] userSubscriptionField;

        private bool siteVerifiedField;

        private bool siteVerifiedFieldSpecified;

        private string[] skypeIDField;

        private bool eBayWikiReadOnlyField;

        private bool eBayWikiReadOnlyFieldSpecified;

        private int tUVLevelField;

        private bool tUVLevelFieldSpecified;

        private string vATIDField;

        private bool motorsDealerField;

        private bool motorsDealerFieldSpecified;

        private SellerPaymentMethodCodeType sellerPaymentMethodField;

        private bool sellerPaymentMethodFieldSpecified;

        private BiddingSummaryType biddingSummaryField;

        private bool userAnonymizedField;

        private bool userAnonymizedFieldSpecified;

        private int uniqueNeutralFeedbackCountField;

        private bool uniqueNeutralFeedbackCountFieldSpecified;

        private bool enterpriseSellerField;

        private bool enterpriseSellerFieldSpecified;

        private string billingEmailField;

        private bool qualifiesForSellingField;

        private bool qualifiesForSellingFieldSpecified;

        private string staticAliasField;

        private AddressType shippingAddressField;

        private string userFirstNameField;

        private string userLastNameField;

        /// <remarks/>
        public bool AboutMePage
        {
            get
            {
                return this.aboutMePageField;
            }
            set
            {
                this.aboutMePageField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool AboutMePageSpecified
        {
            get
            {
                return this.aboutMePageFieldSpecified;
            }
            set
            {
                this.aboutMePageFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string EIASToken
        {
            get
            {
                return this.eIASTokenField;
            }
            set
            {
                this.eIASTokenField = value;
            }
        }

        /// <remarks/>
        public string Email
        {
            get
            {
                return this.emailField;
            }
            set
            {
                this.emailField = value;
            }
        }

        /// <remarks/>
        public int FeedbackScore
        {
            get
            {
                return this.feedbackScoreField;
            }
            set
            {
                this.feedbackScoreField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool FeedbackScoreSpecified
        {
            get
            {
                return this.feedbackScoreFieldSpecified;
            }
            set
            {
                this.feedbackScoreFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int UniqueNegativeFeedbackCount
        {
            get
            {
                return this.uniqueNegativeFeedbackCountField;
            }
            set
            {
                this.uniqueNegativeFeedbackCountField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool UniqueNegativeFeedbackCountSpecified
        {
            get
            {
                return this.uniqueNegativeFeedbackCountFieldSpecified;
            }
            set
            {
                this.uniqueNegativeFeedbackCountFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int UniquePositiveFeedbackCount
        {
            get
            {
                return this.uniquePositiveFeedbackCountField;
            }
            set
            {
                this.uniquePositiveFeedbackCountField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool UniquePositiveFeedbackCountSpecified
        {
            get
            {
                return this.uniquePositiveFeedbackCountFieldSpecified;
            }
            set
            {
                this.uniquePositiveFeedbackCountFieldSpecified = value;
            }
        }

        /// <remarks/>
        public float PositiveFeedbackPercent
        {
            get
            {
                return this.positiveFeedbackPercentField;
            }
            set
            {
                this.positiveFeedbackPercentField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool PositiveFeedbackPercentSpecified
        {
            get
            {
                return this.positiveFeedbackPercentFieldSpecified;
            }
            set
            {
                this.positiveFeedbackPercentFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool FeedbackPrivate
        {
            get
            {
                return this.feedbackPrivateField;
            }
            set
            {
                this.feedbackPrivateField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool FeedbackPrivateSpecified
        {
            get
            {
                return this.feedbackPrivateFieldSpecified;
            }
            set
            {
                this.feedbackPrivateFieldSpecified = value;
            }
        }

        /// <remarks/>
        public FeedbackRatingStarCodeType FeedbackRatingStar
        {
            get
            {
                return this.feedbackRatingStarField;
            }
            set
            {
                this.feedbackRatingStarField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool FeedbackRatingStarSpecified
        {
            get
            {
                return this.feedbackRatingStarFieldSpecified;
            }
            set
            {
                this.feedbackRatingStarFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool IDVerified
        {
            get
            {
                return this.iDVerifiedField;
            }
            set
            {
                this.iDVerifiedField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool IDVerifiedSpecified
        {
            get
            {
                return this.iDVerifiedFieldSpecified;
            }
            set
            {
                this.iDVerifiedFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool eBayGoodStanding
        {
            get
            {
                return this.eBayGoodStandingField;
            }
            set
            {
                this.eBayGoodStandingField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool eBayGoodStandingSpecified
        {
            get
            {
                return this.eBayGoodStandingFieldSpecified;
            }
            set
            {
                this.eBayGoodStandingFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool NewUser
        {
            get
            {
                return this.newUserField;
            }
            set
            {
                this.newUserField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool NewUserSpecified
        {
            get
            {
                return this.newUserFieldSpecified;
            }
            set
            {
                this.newUserFieldSpecified = value;
            }
        }

        /// <remarks/>
        public AddressType RegistrationAddress
        {
            get
            {
                return this.registrationAddressField;
            }
            set
            {
                this.registrationAddressField = value;
            }
        }

        /// <remarks/>
        public System.DateTime RegistrationDate
        {
            get
            {
                return this.registrationDateField;
            }
            set
            {
                this.registrationDateField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool RegistrationDateSpecified
        {
            get
            {
                return this.registrationDateFieldSpecified;
            }
            set
            {
                this.registrationDateFieldSpecified = value;
            }
        }

        /// <remarks/>
        public SiteCodeType Site
        {
            get
            {
                return this.siteField;
            }
            set
            {
                this.siteField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool SiteSpecified
        {
            get
            {
                return this.siteFieldSpecified;
            }
            set
            {
                this.siteFieldSpecified = value;
            }
        }

        /// <remarks/>
        public UserStatusCodeType Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool StatusSpecified
        {
            get
            {
                return this.statusFieldSpecified;
            }
            set
            {
                this.statusFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string UserID
        {
            get
            {
                return this.userIDField;
            }
            set
            {
                this.userIDField = value;
            }
        }

        /// <remarks/>
        public bool UserIDChanged
        {
            get
            {
                return this.userIDChangedField;
            }
            set
            {
                this.userIDChangedField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool UserIDChangedSpecified
        {
            get
            {
                return this.userIDChangedFieldSpecified;
            }
            set
            {
                this.userIDChangedFieldSpecified = value;
            }
        }

        /// <remarks/>
        public System.DateTime UserIDLastChanged
        {
            get
            {
                return this.userIDLastChangedField;
            }
            set
            {
                this.userIDLastChangedField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool UserIDLastChangedSpecified
        {
            get
            {
                return this.userIDLastChangedFieldSpecified;
            }
            set
            {
                this.userIDLastChangedFieldSpecified = value;
            }
        }

        /// <remarks/>
        public VATStatusCodeType VATStatus
        {
            get
            {
                return this.vATStatusField;
            }
            set
            {
                this.vATStatusField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool VATStatusSpecified
        {
            get
            {
                return this.vATStatusFieldSpecified;
            }
            set
            {
                this.vATStatusFieldSpecified = value;
            }
        }

        /// <remarks/>
        public BuyerType BuyerInfo
        {
            get
            {
                return this.buyerInfoField;
            }
            set
            {
                this.buyerInfoField = value;
            }
        }

        /// <remarks/>
        public SellerType SellerInfo
        {
            get
            {
                return this.sellerInfoField;
            }
            set
            {
                this.sellerInfoField = value;
            }
        }

        /// <remarks/>
        public BusinessRoleType BusinessRole
        {
            get
            {
                return this.businessRoleField;
            }
            set
            {
                this.businessRoleField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool BusinessRoleSpecified
        {
            get
            {
                return this.businessRoleFieldSpecified;
            }
            set
            {
                this.businessRoleFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlArrayItem("CharityID", IsNullable = false)]
        public CharityIDType[] CharityAffiliations
        {
            get
            {
                return this.charityAffiliationsField;
            }
            set
            {
                this.charityAffiliationsField = value;
            }
        }

        /// <remarks/>
        public PayPalAccountLevelCodeType PayPalAccountLevel
        {
            get
            {
                return this.payPalAccountLevelField;
            }
            set
            {
                this.payPalAccountLevelField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool PayPalAccountLevelSpecified
        {
            get
            {
                return this.payPalAccountLevelFieldSpecified;
            }
            set
            {
                this.payPalAccountLevelFieldSpecified = value;
            }
        }

        /// <remarks/>
        public PayPalAccountTypeCodeType PayPalAccountType
        {
            get
            {
                return this.payPalAccountTypeField;
            }
            set
            {
                this.payPalAccountTypeField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool PayPalAccountTypeSpecified
        {
            get
            {
                return this.payPalAccountTypeFieldSpecified;
            }
            set
            {
                this.payPalAccountTypeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public PayPalAccountStatusCodeType PayPalAccountStatus
        {
            get
            {
                return this.payPalAccountStatusField;
            }
            set
            {
                this.payPalAccountStatusField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool PayPalAccountStatusSpecified
        {
            get
            {
                return this.payPalAccountStatusFieldSpecified;
            }
            set
            {
                this.payPalAccountStatusFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlElement("UserSubscription")]
        public EBaySubscriptionTypeCodeType[] UserSubscription
        {
            get
            {
                return this.userSubscriptionField;
            }
            set
            {
                this.userSubscriptionField = value;
            }
        }

        /// <remarks/>
        public bool SiteVerified
        {
            get
            {
                return this.siteVerifiedField;
            }
            set
            {
                this.siteVerifiedField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool SiteVerifiedSpecified
        {
            get
            {
                return this.siteVerifiedFieldSpecified;
            }
            set
            {
                this.siteVerifiedFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlElement("SkypeID")]
        public string[] SkypeID
        {
            get
            {
                return this.skypeIDField;
            }
            set
            {
                this.skypeIDField = value;
            }
        }

        /// <remarks/>
        public bool eBayWikiReadOnly
        {
            get
            {
                return this.eBayWikiReadOnlyField;
            }
            set
            {
                this.eBayWikiReadOnlyField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool eBayWikiReadOnlySpecified
        {
            get
            {
                return this.eBayWikiReadOnlyFieldSpecified;
            }
            set
            {
                this.eBayWikiReadOnlyFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int TUVLevel
        {
            get
            {
                return this.tUVLevelField;
            }
            set
            {
                this.tUVLevelField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool TUVLevelSpecified
        {
            get
            {
                return this.tUVLevelFieldSpecified;
            }
            set
            {
                this.tUVLevelFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string VATID
        {
            get
            {
                return this.vATIDField;
            }
            set
            {
                this.vATIDField = value;
            }
        }

        /// <remarks/>
        public bool MotorsDealer
        {
            get
            {
                return this.motorsDealerField;
            }
            set
            {
                this.motorsDealerField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool MotorsDealerSpecified
        {
            get
            {
                return this.motorsDealerFieldSpecified;
            }
            set
            {
                this.motorsDealerFieldSpecified = value;
            }
        }

        /// <remarks/>
        public SellerPaymentMethodCodeType SellerPaymentMethod
        {
            get
            {
                return this.sellerPaymentMethodField;
            }
            set
            {
                this.sellerPaymentMethodField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool SellerPaymentMethodSpecified
        {
            get
            {
                return this.sellerPaymentMethodFieldSpecified;
            }
            set
            {
                this.sellerPaymentMethodFieldSpecified = value;
            }
        }

        /// <remarks/>
        public BiddingSummaryType BiddingSummary
        {
            get
            {
                return this.biddingSummaryField;
            }
            set
            {
                this.biddingSummaryField = value;
            }
        }

        /// <remarks/>
        public bool UserAnonymized
        {
            get
            {
                return this.userAnonymizedField;
            }
            set
            {
                this.userAnonymizedField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool UserAnonymizedSpecified
        {
            get
            {
                return this.userAnonymizedFieldSpecified;
            }
            set
            {
                this.userAnonymizedFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int UniqueNeutralFeedbackCount
        {
            get
            {
                return this.uniqueNeutralFeedbackCountField;
            }
            set
            {
                this.uniqueNeutralFeedbackCountField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool UniqueNeutralFeedbackCountSpecified
        {
            get
            {
                return this.uniqueNeutralFeedbackCountFieldSpecified;
            }
            set
            {
                this.uniqueNeutralFeedbackCountFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool EnterpriseSeller
        {
            get
            {
                return this.enterpriseSellerField;
            }
            set
            {
                this.enterpriseSellerField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool EnterpriseSellerSpecified
        {
            get
            {
                return this.enterpriseSellerFieldSpecified;
            }
            set
            {
                this.enterpriseSellerFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string BillingEmail
        {
            get
            {
                return this.billingEmailField;
            }
            set
            {
                this.billingEmailField = value;
            }
        }

        /// <remarks/>
        public bool QualifiesForSelling
        {
            get
            {
                return this.qualifiesForSellingField;
            }
            set
            {
                this.qualifiesForSellingField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool QualifiesForSellingSpecified
        {
            get
            {
                return this.qualifiesForSellingFieldSpecified;
            }
            set
            {
                this.qualifiesForSellingFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string StaticAlias
        {
            get
            {
                return this.staticAliasField;
            }
            set
            {
                this.staticAliasField = value;
            }
        }

        /// <remarks/>
        public AddressType ShippingAddress
        {
            get
            {
                return this.shippingAddressField;
            }
            set
            {
                this.shippingAddressField = value;
            }
        }

        /// <remarks/>
        public string UserFirstName
        {
            get
            {
                return this.userFirstNameField;
            }
            set
            {
                this.userFirstNameField = value;
            }
        }

        /// <remarks/>
        public string UserLastName
        {
            get
            {
                return this.userLastNameField;
            }
            set
            {
                this.userLastNameField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class BuyerType
    {
        private AddressType shippingAddressField;

        private TaxIdentifierType[] buyerTaxIdentifierField;

        /// <remarks/>
        public AddressType ShippingAddress
        {
            get
            {
                return this.shippingAddressField;
            }
            set
            {
                this.shippingAddressField = value;
            }
        }

        /// <remarks/>
        [XmlElement("BuyerTaxIdentifier")]
        public TaxIdentifierType[] BuyerTaxIdentifier
        {
            get
            {
                return this.buyerTaxIdentifierField;
            }
            set
            {
                this.buyerTaxIdentifierField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class TaxIdentifierType
    {
        private ValueTypeCodeType typeField;

        private bool typeFieldSpecified;

        private string idField;

        private TaxIdentifierAttributeType[] attributeField;

        /// <remarks/>
        public ValueTypeCodeType Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool TypeSpecified
        {
            get
            {
                return this.typeFieldSpecified;
            }
            set
            {
                this.typeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        [XmlElement("Attribute")]
        public TaxIdentifierAttributeType[] Attribute
        {
            get
            {
                return this.attributeField;
            }
            set
            {
                this.attributeField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class TaxIdentifierAttributeType
    {
        private TaxIdentifierAttributeCodeType nameField;

        private bool nameFieldSpecified;

        private string valueField;

        /// <remarks/>
        [XmlAttribute()]
        public TaxIdentifierAttributeCodeType name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore()]
        public bool nameSpecified
        {
            get
            {
                return this.nameFieldSpecified;
            }
            set
            {
                this.nameFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlText()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
