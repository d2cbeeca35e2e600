/*
 * Declares three data holders with public fields and no logic: an operation record keyed by a Guid
 * with status and attempt count, a task record pairing a Guid with definition and details strings,
 * and a date paired with a count.
 */
using System;

namespace Valrovex.DB
{
    public class LMSEbayOperation
    {
        public Guid CardGuid;
        public string TaskId;
        public string Status;
        public int Attempts;
        public DateTime CreatedOn;

    }
    public class eBayTask
    {
        public Guid resId;
        public string eBayTaskDef;
        public long Ticks;
        public string Details;
        /// <summary>
        /// Leaves Ticks at its default of zero; the four-argument constructor is the only one that
        /// sets it.
        /// </summary>
        public eBayTask(Guid id, string taskDef, string details)
        {
            this.resId = id;
            this.eBayTaskDef = taskDef;
            this.Details = details;
        }
        public eBayTask(Guid id, string taskDef, string details, long ticks)
        {
            this.resId = id;
            this.eBayTaskDef = taskDef;
            this.Details = details;
            this.Ticks = ticks;
        }
    }
    public class AddedByDate
    {
        public DateTime dt;
        public int cnt;
        public AddedByDate()
        {

        }
    }

}
