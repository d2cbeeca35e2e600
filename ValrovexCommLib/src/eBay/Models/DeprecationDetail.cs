/*
 * Carries a shipping service's deprecation notice. With no attributes set, its element names
 * default to the property names.
 */
using System;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models
{
    public class DeprecationDetail
    {
        public DateTime AnnouncementStartTime { get; set; }
        public DateTime EventTime { get; set; }
        public string MessageType { get; set; }
    }
}
