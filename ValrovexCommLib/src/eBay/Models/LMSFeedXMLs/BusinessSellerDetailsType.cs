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
    public class BusinessSellerDetailsType
    {
        private AddressType addressField;

        private string faxField;

        private string emailField;

        private string additionalContactInformationField;

        private string tradeRegistrationNumberField;

        private bool legalInvoiceField;

        private bool legalInvoiceFieldSpecified;

        private string termsAndConditionsField;

        private VATDetailsType vATDetailsField;

        public AddressType Address
        {
            get
            {
                return addressField;
            }
            set
            {
                addressField = value;
            }
        }

        public string Fax
        {
            get
            {
                return faxField;
            }
            set
            {
                faxField = value;
            }
        }

        public string Email
        {
            get
            {
                return emailField;
            }
            set
            {
                emailField = value;
            }
        }

        public string AdditionalContactInformation
        {
            get
            {
                return additionalContactInformationField;
            }
            set
            {
                additionalContactInformationField = value;
            }
        }

        public string TradeRegistrationNumber
        {
            get
            {
                return tradeRegistrationNumberField;
            }
            set
            {
                tradeRegistrationNumberField = value;
            }
        }

        public bool LegalInvoice
        {
            get
            {
                return legalInvoiceField;
            }
            set
            {
                legalInvoiceField = value;
            }
        }

        [XmlIgnore]
        public bool LegalInvoiceSpecified
        {
            get
            {
                return legalInvoiceFieldSpecified;
            }
            set
            {
                legalInvoiceFieldSpecified = value;
            }
        }

        public string TermsAndConditions
        {
            get
            {
                return termsAndConditionsField;
            }
            set
            {
                termsAndConditionsField = value;
            }
        }

        public VATDetailsType VATDetails
        {
            get
            {
                return vATDetailsField;
            }
            set
            {
                vATDetailsField = value;
            }
        }
    }
}
