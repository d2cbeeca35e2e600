using System;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// A notice from the web server about one of the seller's resources (an order, an offer...).
    /// </summary>
    public class Notification
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public DateTimeOffset CreatedOn { get; set; }
        public string Resource { get; set; }
        public Guid ResourceId { get; set; }
    }
}
