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
    public class PictureDetailsType
    {
        private GalleryTypeCodeType galleryTypeField;

        private bool galleryTypeFieldSpecified;

        private string galleryURLField;

        private PhotoDisplayCodeType photoDisplayField;

        private bool photoDisplayFieldSpecified;

        private string[] pictureURLField;

        private PictureSourceCodeType pictureSourceField;

        private bool pictureSourceFieldSpecified;

        private string galleryDurationField;

        private GalleryStatusCodeType galleryStatusField;

        private bool galleryStatusFieldSpecified;

        private string galleryErrorInfoField;

        private string[] externalPictureURLField;

        private PictureURLsType[] extendedPictureDetailsField;

        public GalleryTypeCodeType GalleryType
        {
            get
            {
                return galleryTypeField;
            }
            set
            {
                galleryTypeField = value;
            }
        }

        [XmlIgnore]
        public bool GalleryTypeSpecified
        {
            get
            {
                return galleryTypeFieldSpecified;
            }
            set
            {
                galleryTypeFieldSpecified = value;
            }
        }

        [XmlElement(DataType = "anyURI")]
        public string GalleryURL
        {
            get
            {
                return galleryURLField;
            }
            set
            {
                galleryURLField = value;
            }
        }

        public PhotoDisplayCodeType PhotoDisplay
        {
            get
            {
                return photoDisplayField;
            }
            set
            {
                photoDisplayField = value;
            }
        }

        [XmlIgnore]
        public bool PhotoDisplaySpecified
        {
            get
            {
                return photoDisplayFieldSpecified;
            }
            set
            {
                photoDisplayFieldSpecified = value;
            }
        }

        [XmlElement("PictureURL", DataType = "anyURI")]
        public string[] PictureURL
        {
            get
            {
                return pictureURLField;
            }
            set
            {
                pictureURLField = value;
            }
        }

        public PictureSourceCodeType PictureSource
        {
            get
            {
                return pictureSourceField;
            }
            set
            {
                pictureSourceField = value;
            }
        }

        [XmlIgnore]
        public bool PictureSourceSpecified
        {
            get
            {
                return pictureSourceFieldSpecified;
            }
            set
            {
                pictureSourceFieldSpecified = value;
            }
        }

        [XmlElement(DataType = "token")]
        public string GalleryDuration
        {
            get
            {
                return galleryDurationField;
            }
            set
            {
                galleryDurationField = value;
            }
        }

        public GalleryStatusCodeType GalleryStatus
        {
            get
            {
                return galleryStatusField;
            }
            set
            {
                galleryStatusField = value;
            }
        }

        [XmlIgnore]
        public bool GalleryStatusSpecified
        {
            get
            {
                return galleryStatusFieldSpecified;
            }
            set
            {
                galleryStatusFieldSpecified = value;
            }
        }

        public string GalleryErrorInfo
        {
            get
            {
                return galleryErrorInfoField;
            }
            set
            {
                galleryErrorInfoField = value;
            }
        }

        [XmlElement("ExternalPictureURL", DataType = "anyURI")]
        public string[] ExternalPictureURL
        {
            get
            {
                return externalPictureURLField;
            }
            set
            {
                externalPictureURLField = value;
            }
        }

        [XmlArrayItem("PictureURLs", IsNullable = false)]
        public PictureURLsType[] ExtendedPictureDetails
        {
            get
            {
                return extendedPictureDetailsField;
            }
            set
            {
                extendedPictureDetailsField = value;
            }
        }
    }
}
