/*
 * Carries one item's outcome from a bulk data exchange: acknowledgement, errors, IDs, timing and
 * fees.
 */
using System;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;

namespace Valrovex.CommLib
{
    public class BulkDataExchangeItemResponse
    {
        public AckCodeType Ack { get; set; }
        public ErrorType[] Errors { get; set; }
        public string CorrelationID { get; set; }
        public string ItemID { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Each fee is serialized as a Fee element; null entries are not allowed.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Fee", IsNullable = false)]
        public FeeType[] Fees { get; set; }
    }
}
