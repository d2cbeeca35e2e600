/*
 * Lets a data-bound grid sort the rows of a BindingList by any column, rewriting the underlying
 * List<T> in place so the bound list instance stays the same. ApplySortCore picks a comparison
 * style from the property's KSort genre and sorts with ValueComparer. It then copies the result
 * back into the list, records the sort state that the grid reads through the Core overrides, and
 * raises a Reset. ValueComparer holds the genre for one sort and turns each value into a date,
 * number or letters-and-number key before comparing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// A BindingList that a grid can sort by clicking a column. Given a List, it binds that list
    /// itself and sorts it in place. A property marked [KSort] holds a text sorted by what it
    /// shows: "D" a date (current culture), "N" a number, "LN" a card number (letters, then the
    /// number they hold); other properties sort by their value.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool _isSorted;
        private ListSortDirection _sortDirection;
        private PropertyDescriptor _sortProperty;

        public SortableBindingList() : base(new List<T>()) { }

        /// <summary>
        /// Any other enumerable is copied into a new List&lt;T&gt;, so ApplySortCore's cast of
        /// Items to List&lt;T&gt; holds for both constructors.
        /// </summary>
        public SortableBindingList(IEnumerable<T> items) : base(items as List<T> ?? new List<T>(items)) { }

        protected override bool SupportsSortingCore => true;
        protected override bool IsSortedCore => _isSorted;
        protected override ListSortDirection SortDirectionCore => _sortDirection;
        protected override PropertyDescriptor SortPropertyCore => _sortProperty;

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            var list = (List<T>)Items;
            // When T has no public property of that name, or the property has no KSort, genre is
            // null and the comparer falls back to comparing the raw values.
            string genre = typeof(T).GetProperty(prop.Name)?.GetCustomAttribute<KSort>()?.Genre;
            var comparer = new ValueComparer(genre);
            var sorted = direction == ListSortDirection.Ascending
                ? list.OrderBy(item => prop.GetValue(item), comparer).ToList()
                : list.OrderByDescending(item => prop.GetValue(item), comparer).ToList();
            // Sorting into a separate list first and then refilling the same list keeps the object
            // the base class wraps, so the grid keeps the same binding.
            list.Clear();
            list.AddRange(sorted);

            _sortProperty = prop;
            _sortDirection = direction;
            _isSorted = true;
            // A Reset with index -1 makes a bound grid reread every row rather than a single item.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // The rows keep their last sorted order; only the state that the grid reads is
            // cleared.
            _isSorted = false;
            _sortProperty = null;
        }

        private class ValueComparer : IComparer<object>
        {
            private readonly string _genre;

            public ValueComparer(string genre) { _genre = genre; }

            public int Compare(object x, object y)
            {
                switch (_genre)
                {
                    case "D":
                        return AsDate(x).CompareTo(AsDate(y));
                    case "N":
                        // Null or unparsable text counts as 0, so it sorts together with zero
                        // values.
                        return (x as string).ParseD().CompareTo((y as string).ParseD());
                    case "LN":
                        int c = string.Compare(Letters(x as string), Letters(y as string), StringComparison.CurrentCultureIgnoreCase);
                        // Example: "AB12" and "AB9" share the letters "AB", so the numbers 12 and
                        // 9 decide and "AB9" comes first in ascending order.
                        return c != 0 ? c : Number(x as string).CompareTo(Number(y as string));
                }
                // Nulls sort before any value, and two nulls are equal.
                if (x == null || y == null)
                    return x == null ? (y == null ? 0 : -1) : 1;
                if (x is string)
                    return string.Compare((string)x, (string)y, StringComparison.CurrentCultureIgnoreCase);
                return Comparer.Default.Compare(x, y);
            }

            private static DateTime AsDate(object o)
            {
                DateTime dt;
                if (o is DateTime)
                    return (DateTime)o;
                // Text that is not a date in the current culture becomes DateTime.MinValue, so it
                // sorts before every real date in ascending order.
                return DateTime.TryParse(o as string, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt) ? dt : DateTime.MinValue;
            }

            private static string Letters(string s)
            {
                // Keeps every non-digit, so "A1B2" gives "AB".
                return new string((s ?? "").Where(c => !char.IsDigit(c)).ToArray());
            }

            private static long Number(string s)
            {
                long n;
                // Only the first run of digits counts, at most 18 of them, so the value always
                // fits a long: "A12B34" gives 12, and text without digits gives 0.
                string digits = new string((s ?? "").SkipWhile(c => !char.IsDigit(c)).TakeWhile(char.IsDigit).Take(18).ToArray());
                return long.TryParse(digits, out n) ? n : 0;
            }
        }
    }
}
