namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    /// <summary>
    /// The Sell Feed API's task status (GET sell/feed/v1/task/{taskId}), read from its JSON: the
    /// status is QUEUED, IN_PROCESS, COMPLETED, COMPLETED_WITH_ERROR, FAILED or PARTIALLY_PROCESSED.
    /// </summary>
    public class TaskStatusResponse
    {
        public string Status { get; set; }
    }
}
