/*
 * Carries the results of one task round: fetched eBay cards, the task and card objects and the
 * last order time. It also holds boolean flags named for the save, upsert and update steps.
 */
using System;
using System.Collections.Generic;

namespace GarteLix.Models {

    /// <summary>
    /// Struct to return ebay task completition from LMS to calling code ie View.
    /// </summary>
    public class EbayLmsResponseMD {
        public IEnumerable<Valrovex.DB.eBayCard> EBC { get; set; }
        public bool SaveEbayData { get; set; }
        public Valrovex.DB.eBayTask EBT { get; set; }
        public Valrovex.PelritixLib.Card Card { get; set; }
        public DateTime LastModifiedOrder { get; set; }
        public string TaskId { get; set; }
        public bool TaskIsDone { get; set; }
        public bool UpsertLMSEbayOperationsTask { get; set; }
        public bool UpsertEbayTask { get; set; }
        public bool LMSTaskIsDone { get; set; }
        public bool SaveLastGetOrders { get; set; }
        public bool UpdateCardStatus { get; set; }
    }
}
