using System.Data.SqlServerCe;
using Valrovex.PelritixLib;

namespace Valrovex.DB
{
    /**
     * Manages the status of the group in the local SQL DB
     */
    public class GroupStatus
    {
        public string FirstImgGuid;          // Guid of the first img of the group
        public string FirstImgSubFolder;     // Subfolder of the first img of the group
        public int FirstImgRotRecto;         // Rotation of the recto of the first img of the group
        public CardLocation cloc;            // Location info

        public GroupStatus()
        {
            cloc = new CardLocation();
        }
    }

    public class GroupYearMonthDay
    {
        public int year;
        public int month;
        public int day;
        public int cnt;

        public GroupYearMonthDay()
        {
        }

        /// <summary>
        /// Expects at least eight characters, year in the first four, then two for month and two
        /// for day; shorter text makes Substring throw. cnt is left at 0.
        /// </summary>
        public GroupYearMonthDay(string yyyymmdd)
        {
            year = Util.Parse(yyyymmdd.Substring(0, 4));
            month = Util.Parse(yyyymmdd.Substring(4, 2));
            day = Util.Parse(yyyymmdd.Substring(6, 2));
        }

        public GroupYearMonthDay(GroupOfCards gc)
        {
            this.year = gc.year;
            this.month = gc.month;
            this.day = gc.day;
        }

        public string YearMonth()
        {
            return "" + year + month.ToString("D2");
        }

        public string YearMonthDay()
        {
            // Month and day are padded to two digits, so 2024, 3, 7 gives "20240307", which the
            // string constructor reads back; a year under 1000 is not padded.
            return "" + year + month.ToString("D2") + day.ToString("D2");
        }

        public System.DateTime GetDate()
        {
            // Throws if year, month or day do not form a real calendar date, such as the default
            // 0, 0, 0.
            return new System.DateTime(year, month, day);
        }
    }
}
