/*
 * A dated note whose DBId starts at -1 and modified flag at false; dtTxt formats the date with the
 * current culture's short date pattern.
 */
namespace Valrovex.DB
{
    using Valrovex.PelritixLib;
    using System;

    public class OrderHistory
    {
        public OrderHistory()
        {
            DBId = -1;
            modified = false;
        }
        public DateTime dt { get; set; }
        public string Notes { get; set; }
        public string DBIdTxt { get { return DBId.ToString(); } }
        public string dtTxt { get { return dt.ToString("d"); } }
        public int DBId;
        public bool modified;
    }
}
