using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public class BuyerRequirementDetailsType
    {
        private bool shipToRegistrationCountryField;

        private bool shipToRegistrationCountryFieldSpecified;

        private bool zeroFeedbackScoreField;

        private bool zeroFeedbackScoreFieldSpecified;

        private int minimumFeedbackScoreField;

        private bool minimumFeedbackScoreFieldSpecified;

        private MaximumItemRequirementsType maximumItemRequirementsField;

        private bool linkedPayPalAccountField;

        private bool linkedPayPalAccountFieldSpecified;

        private VerifiedUserRequirementsType verifiedUserRequirementsField;

        private MaximumUnpaidItemStrikesInfoType maximumUnpaidItemStrikesInfoField;

        private MaximumBuyerPolicyViolationsType maximumBuyerPolicyViolationsField;

        public bool ShipToRegistrationCountry
        {
            get
            {
                return shipToRegistrationCountryField;
            }
            set
            {
                shipToRegistrationCountryField = value;
            }
        }

        [XmlIgnore]
        public bool ShipToRegistrationCountrySpecified
        {
            get
            {
                return shipToRegistrationCountryFieldSpecified;
            }
            set
            {
                shipToRegistrationCountryFieldSpecified = value;
            }
        }

        public bool ZeroFeedbackScore
        {
            get
            {
                return zeroFeedbackScoreField;
            }
            set
            {
                zeroFeedbackScoreField = value;
            }
        }

        [XmlIgnore]
        public bool ZeroFeedbackScoreSpecified
        {
            get
            {
                return zeroFeedbackScoreFieldSpecified;
            }
            set
            {
                zeroFeedbackScoreFieldSpecified = value;
            }
        }

        public int MinimumFeedbackScore
        {
            get
            {
                return minimumFeedbackScoreField;
            }
            set
            {
                minimumFeedbackScoreField = value;
            }
        }

        [XmlIgnore]
        public bool MinimumFeedbackScoreSpecified
        {
            get
            {
                return minimumFeedbackScoreFieldSpecified;
            }
            set
            {
                minimumFeedbackScoreFieldSpecified = value;
            }
        }

        public MaximumItemRequirementsType MaximumItemRequirements
        {
            get
            {
                return maximumItemRequirementsField;
            }
            set
            {
                maximumItemRequirementsField = value;
            }
        }

        public bool LinkedPayPalAccount
        {
            get
            {
                return linkedPayPalAccountField;
            }
            set
            {
                linkedPayPalAccountField = value;
            }
        }

        [XmlIgnore]
        public bool LinkedPayPalAccountSpecified
        {
            get
            {
                return linkedPayPalAccountFieldSpecified;
            }
            set
            {
                linkedPayPalAccountFieldSpecified = value;
            }
        }

        public VerifiedUserRequirementsType VerifiedUserRequirements
        {
            get
            {
                return verifiedUserRequirementsField;
            }
            set
            {
                verifiedUserRequirementsField = value;
            }
        }

        public MaximumUnpaidItemStrikesInfoType MaximumUnpaidItemStrikesInfo
        {
            get
            {
                return maximumUnpaidItemStrikesInfoField;
            }
            set
            {
                maximumUnpaidItemStrikesInfoField = value;
            }
        }

        public MaximumBuyerPolicyViolationsType MaximumBuyerPolicyViolations
        {
            get
            {
                return maximumBuyerPolicyViolationsField;
            }
            set
            {
                maximumBuyerPolicyViolationsField = value;
            }
        }
    }
}
