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
    public class ExtendedContactDetailsType
    {
        private ContactHoursDetailsType contactHoursDetailsField;

        private bool classifiedAdContactByEmailEnabledField;

        private bool classifiedAdContactByEmailEnabledFieldSpecified;

        private string payPerLeadPhoneNumberField;

        public ContactHoursDetailsType ContactHoursDetails
        {
            get
            {
                return contactHoursDetailsField;
            }
            set
            {
                contactHoursDetailsField = value;
            }
        }

        public bool ClassifiedAdContactByEmailEnabled
        {
            get
            {
                return classifiedAdContactByEmailEnabledField;
            }
            set
            {
                classifiedAdContactByEmailEnabledField = value;
            }
        }

        [XmlIgnore]
        public bool ClassifiedAdContactByEmailEnabledSpecified
        {
            get
            {
                return classifiedAdContactByEmailEnabledFieldSpecified;
            }
            set
            {
                classifiedAdContactByEmailEnabledFieldSpecified = value;
            }
        }

        public string PayPerLeadPhoneNumber
        {
            get
            {
                return payPerLeadPhoneNumberField;
            }
            set
            {
                payPerLeadPhoneNumberField = value;
            }
        }
    }
}
