/*
 * Data holder for a notification: a string Id, a type, a time, a resource name and a resource
 * Guid.
 */
using System;

namespace GarteLix.Models {
    public class NotificationMD {
        public string Id { get; set; } // varchar - guid
        public string TypeN { get; set; } // varchar
        public DateTime DtN { get; set; } // datetime
        public string Ressource { get; set; } // varchar
        public Guid ResGuid { get; set; } // guid
    }
}
