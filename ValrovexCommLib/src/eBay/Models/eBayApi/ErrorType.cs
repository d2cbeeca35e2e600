using Valrovex.CommLib.eBay.Models.eBayApi;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    /// <summary>
    /// Type that defines an parameter of an error.
    /// </summary>
    [Serializable]
    public class ErrorParameterType
    {
        /// <summary>
        /// Contains the parameter value.
        /// </summary>
        public string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                if ((this.m_value != value))
                {
                    this.m_value = value;
                }
            }
        }
        /// <summary>
        /// This property supports the XmlElement/Extensibility mechanism.
        /// </summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] Any
        {
            // Gathers any unknown child elements so they survive deserialization instead of being
            // dropped.
            get
            {
                return m_anyArray;
            }
            set
            {
                if ((this.m_anyArray != value))
                {
                    this.m_anyArray = value;
                }
            }
        }
        /// <summary>
        /// XML attribute. Value that is defined in the SOAP fault indicates element within soap:Envelope/soap:Body that is incorrect.
        /// </summary>
        [XmlAttribute]
        public string ParamID
        {
            // Carried as an XML attribute on ErrorParameters rather than as a child element.
            get
            {
                return m_paramID;
            }
            set
            {
                if ((this.m_paramID != value))
                {
                    this.m_paramID = value;
                }
            }
        }

        private string m_value;
        private string m_paramID;
        private System.Xml.XmlElement[] m_anyArray;
    }
    /// <summary>
    /// Type that defines the details of an error returned by the service.
    /// </summary>
    [Serializable]
    public class ErrorType
    {
        /// <summary>
        /// Short descriptive text of the error.
        /// </summary>
        public string ShortMessage
        {
            get
            {
                return this.m_shortMessage;
            }
            set
            {
                if ((this.m_shortMessage != value))
                {
                    this.m_shortMessage = value;
                }
            }
        }
        /// <summary>
        /// Long descriptive text of the error.
        /// </summary>
        public string LongMessage
        {
            get
            {
                return this.m_longMessage;
            }
            set
            {
                if ((this.m_longMessage != value))
                {
                    this.m_longMessage = value;
                }
            }
        }
        /// <summary>
        /// Numeric code that represents the type of error.
        /// </summary>
        [XmlElement(DataType = "token")]
        public string ErrorCode
        {
            // DataType "token" makes XmlSerializer treat the code as xs:token text, while it is
            // still kept as a string.
            get
            {
                return this.m_errorCode;
            }
            set
            {
                if ((this.m_errorCode != value))
                {
                    this.m_errorCode = value;
                }
            }
        }
        /// <summary>
        /// Indicates value that recommends whether or not to display error. For example, to users in an eBay user interface.
        /// </summary>
        public bool UserDisplayHint
        {
            // A missing element leaves this false.
            get
            {
                return this.m_userDisplayHint;
            }
            set
            {
                if ((this.m_userDisplayHint != value))
                {
                    this.m_userDisplayHint = value;
                }
            }
        }
        /// <summary>
        /// Value that defines the type of error.
        /// </summary>
        public SeverityCodeType SeverityCode
        {
            get
            {
                return this.m_severityCode;
            }
            set
            {
                if ((this.m_severityCode != value))
                {
                    this.m_severityCode = value;
                }
            }
        }
        /// <summary>
        /// Indicates whether the SeverityCode of a call has been specified.
        /// </summary>
        [XmlIgnore]
        public bool SeverityCodeSpecified
        {
            // XmlSerializer's Specified pattern: when this is false, SeverityCode is neither
            // written nor trusted as read; deserialization sets it to true only when the element
            // was present.
            get
            {
                return this.m_severityCodeSpecified;
            }
            set
            {
                if ((this.m_severityCodeSpecified != value))
                {
                    this.m_severityCodeSpecified = value;
                }
            }
        }

        /// <summary>
        /// Error parameters in the request that match the error information that is being returned.These parameters may assist in identifying the error. Typically, this is information directly relevant to the data in the request. For example, if you are making an AddItem call, the ErrorParameters container might contain a parameter that identifies the field with invalid or missing data. Open enum for this field can be found on the error page.
        /// </summary>
        [XmlElement("ErrorParameters")]
        public ErrorParameterType[] ErrorParameters
        {
            // Repeated ErrorParameters elements with no wrapper; null when the error has none.
            get
            {
                return m_errorParameters;
            }
            set
            {
                if ((this.m_errorParameters != value))
                {
                    this.m_errorParameters = value;
                }
            }
        }
        /// <summary>
        /// Value that identifies where the error originated. For example, Application.
        /// </summary>
        public ErrorClassificationCodeType ErrorClassification
        {
            // With no Specified companion, an absent element gives the enum's first member.
            get
            {
                return this.m_errorClassification;
            }
            set
            {
                if ((this.m_errorClassification != value))
                {
                    this.m_errorClassification = value;
                }
            }
        }

        private string m_shortMessage;
        private string m_longMessage;
        private string m_errorCode;
        private bool m_userDisplayHint;
        private SeverityCodeType m_severityCode;
        private bool m_severityCodeSpecified;
        private ErrorParameterType[] m_errorParameters;
        private ErrorClassificationCodeType m_errorClassification;
    }
}
