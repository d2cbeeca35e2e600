/*
 * Holds the criteria for an order query: nullable status flags, a buyer, date bounds, and a sort
 * direction that defaults to ascending order date.
 */
using Valrovex.PelritixLib;
using System;

namespace Valrovex.DB
{
    public class GetOrdersFilter
    {
        public bool? IsPaid;
        public bool? IsCancelled;
        public bool? IsShipped;
        public bool SortOrderDateAsc = true; // true for ascending, false for descending
        public Guid? buyerAccountId;
        public DateTime? MinOrderDate;
        public DateTime? MaxOrderDate;
    }
}
