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
    public class SearchDetailsType
    {
        private bool buyItNowEnabledField;

        private bool buyItNowEnabledFieldSpecified;

        private bool pictureField;

        private bool pictureFieldSpecified;

        private bool recentListingField;

        private bool recentListingFieldSpecified;

        public bool BuyItNowEnabled
        {
            get
            {
                return buyItNowEnabledField;
            }
            set
            {
                buyItNowEnabledField = value;
            }
        }

        [XmlIgnore]
        public bool BuyItNowEnabledSpecified
        {
            get
            {
                return buyItNowEnabledFieldSpecified;
            }
            set
            {
                buyItNowEnabledFieldSpecified = value;
            }
        }

        public bool Picture
        {
            get
            {
                return pictureField;
            }
            set
            {
                pictureField = value;
            }
        }

        [XmlIgnore]
        public bool PictureSpecified
        {
            get
            {
                return pictureFieldSpecified;
            }
            set
            {
                pictureFieldSpecified = value;
            }
        }

        public bool RecentListing
        {
            get
            {
                return recentListingField;
            }
            set
            {
                recentListingField = value;
            }
        }

        [XmlIgnore]
        public bool RecentListingSpecified
        {
            get
            {
                return recentListingFieldSpecified;
            }
            set
            {
                recentListingFieldSpecified = value;
            }
        }
    }
}
