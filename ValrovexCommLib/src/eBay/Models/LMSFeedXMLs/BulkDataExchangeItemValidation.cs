/*
 * Holds per-card outcome records for bulk data exchange work. BulkCardValidation pairs a card id
 * with a success flag. BulkDataExchangeItemValidation carries task, item and error details
 * together with a status.
 */
using System;

namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    public class BulkCardValidation
    {
        public string CardEbayId { get; set; }
        public bool IsSuccess { get; set; }
    }
    public class BulkDataExchangeItemValidation
    {
        //status
        public enum BulkDataExchangeResponseType
        {
            Success,
            Error,
            Waithing
        }
        public string CardGuid { get; set; }
        public Guid UUID { get; set; }
        public string TaskId { get; set; }
        public string EbItemId { get; set; }
        public string ErrorMessage { get; set; }
        public string BulkDataType { get; set; }
        /// <summary>
        /// The status starts as Error, so a record counts as failed until something sets it to
        /// Success or Waithing.
        /// </summary>
        public BulkDataExchangeResponseType BulkDataExchangeResponseTypeValue { get; set; } = BulkDataExchangeResponseType.Error;
        /// <summary>
        /// The special-error marker starts at None and is independent of the status above.
        /// </summary>
        public eBaySpecialError Error { get; set; } = eBaySpecialError.None;
    }
}
