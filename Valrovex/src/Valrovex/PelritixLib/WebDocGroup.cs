using System;
using System.Collections.Generic;
using System.Linq;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// A documentation group with its cards, as the web server details it (JSON).
    /// </summary>
    public class WebDocGroup
    {
        public Guid Id { get; set; }
        public DateTimeOffset CreatedOn { get; set; }
        public string Description { get; set; }
        public string ForwardInfo { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public int TotalCards { get; set; }
        public int TotalProducts { get; set; }
        public Guid SellerAccountId { get; set; }
        public Guid[] CardIds { get; set; }

        /// <summary>
        /// The card ids separated by commas ("a,b,c"); empty without cards.
        /// </summary>
        public string CSVCardsIds()
        {
            if (CardIds == null)
                return "";
            return string.Join(",", CardIds.Select(g => g.ToString()));
        }
    }

    /// <summary>
    /// One documentation group in the web server's group lists (JSON).
    /// </summary>
    public class GroupInfoListItem
    {
        public Guid groupId;
        public DateTimeOffset createdOn;
        public DateTimeOffset? lockedOn;
        public DateTimeOffset? doneOn;
        public int totalCards;
        public int totalProducts;
        public string description;
        public string type;
        public string status;
        public string forwardInfo;
        public Guid sellerAccountId;
        public string sellerUsername;
        public Guid documenterAccountId;
        public string documenterUsername;
    }
}
