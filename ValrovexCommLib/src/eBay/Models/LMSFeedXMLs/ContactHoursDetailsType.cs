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
    public class ContactHoursDetailsType
    {
        private string timeZoneIDField;

        private DaysCodeType hours1DaysField;

        private bool hours1DaysFieldSpecified;

        private bool hours1AnyTimeField;

        private bool hours1AnyTimeFieldSpecified;

        private System.DateTime hours1FromField;

        private bool hours1FromFieldSpecified;

        private System.DateTime hours1ToField;

        private bool hours1ToFieldSpecified;

        private DaysCodeType hours2DaysField;

        private bool hours2DaysFieldSpecified;

        private bool hours2AnyTimeField;

        private bool hours2AnyTimeFieldSpecified;

        private System.DateTime hours2FromField;

        private bool hours2FromFieldSpecified;

        private System.DateTime hours2ToField;

        private bool hours2ToFieldSpecified;

        public string TimeZoneID
        {
            get
            {
                return timeZoneIDField;
            }
            set
            {
                timeZoneIDField = value;
            }
        }

        public DaysCodeType Hours1Days
        {
            get
            {
                return hours1DaysField;
            }
            set
            {
                hours1DaysField = value;
            }
        }

        [XmlIgnore]
        public bool Hours1DaysSpecified
        {
            get
            {
                return hours1DaysFieldSpecified;
            }
            set
            {
                hours1DaysFieldSpecified = value;
            }
        }

        public bool Hours1AnyTime
        {
            get
            {
                return hours1AnyTimeField;
            }
            set
            {
                hours1AnyTimeField = value;
            }
        }

        [XmlIgnore]
        public bool Hours1AnyTimeSpecified
        {
            get
            {
                return hours1AnyTimeFieldSpecified;
            }
            set
            {
                hours1AnyTimeFieldSpecified = value;
            }
        }

        [XmlElement(DataType = "time")]
        public System.DateTime Hours1From
        {
            get
            {
                return hours1FromField;
            }
            set
            {
                hours1FromField = value;
            }
        }

        [XmlIgnore]
        public bool Hours1FromSpecified
        {
            get
            {
                return hours1FromFieldSpecified;
            }
            set
            {
                hours1FromFieldSpecified = value;
            }
        }

        [XmlElement(DataType = "time")]
        public System.DateTime Hours1To
        {
            get
            {
                return hours1ToField;
            }
            set
            {
                hours1ToField = value;
            }
        }

        [XmlIgnore]
        public bool Hours1ToSpecified
        {
            get
            {
                return hours1ToFieldSpecified;
            }
            set
            {
                hours1ToFieldSpecified = value;
            }
        }

        public DaysCodeType Hours2Days
        {
            get
            {
                return hours2DaysField;
            }
            set
            {
                hours2DaysField = value;
            }
        }

        [XmlIgnore]
        public bool Hours2DaysSpecified
        {
            get
            {
                return hours2DaysFieldSpecified;
            }
            set
            {
                hours2DaysFieldSpecified = value;
            }
        }

        public bool Hours2AnyTime
        {
            get
            {
                return hours2AnyTimeField;
            }
            set
            {
                hours2AnyTimeField = value;
            }
        }

        [XmlIgnore]
        public bool Hours2AnyTimeSpecified
        {
            get
            {
                return hours2AnyTimeFieldSpecified;
            }
            set
            {
                hours2AnyTimeFieldSpecified = value;
            }
        }

        [XmlElement(DataType = "time")]
        public System.DateTime Hours2From
        {
            get
            {
                return hours2FromField;
            }
            set
            {
                hours2FromField = value;
            }
        }

        [XmlIgnore]
        public bool Hours2FromSpecified
        {
            get
            {
                return hours2FromFieldSpecified;
            }
            set
            {
                hours2FromFieldSpecified = value;
            }
        }

        [XmlElement(DataType = "time")]
        public System.DateTime Hours2To
        {
            get
            {
                return hours2ToField;
            }
            set
            {
                hours2ToField = value;
            }
        }

        [XmlIgnore]
        public bool Hours2ToSpecified
        {
            get
            {
                return hours2ToFieldSpecified;
            }
            set
            {
                hours2ToFieldSpecified = value;
            }
        }
    }
}
