using System;

namespace PelritixLib.HttpClientService.Models
{
    /// <summary>
    /// Body for a pro purchase; start_time and price are nullable and serialize as null when
    /// absent.
    /// </summary>
    public class ProProductRequest
    {
        /// <summary>
        ///  Get or set the date
        /// </summary>
        public DateTimeOffset? start_time { get; set; }

        public bool auto_renewal { get; set; }

        /// <summary>
        ///    Get or set price
        /// </summary>
        public float? price { get; set; }
    }
}
