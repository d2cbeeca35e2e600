/*
 * Holds one message (type, title, details and timestamp) with read and archive flags, and
 * read-only text forms of its id, index and time.
 */
using System;

namespace Valrovex.CommLib
{
    public class CommMessage
    {
        public int Id { get; set; }
        public bool Archive { get; set; }
		public bool Read { get; set; }
        public DateTime Dt { get; set; }
        public string Type { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public int Index { get; set; }
        public string IndexTxt { get { return Index.ToString(); } }
		public CommMessage(){}
		public CommMessage(string type, string title, string details)
        {
            Type = type;
            Title = title;
            Details = details;
            // Dt is stamped only here; the parameterless constructor leaves it at DateTime's
            // default.
            Dt = DateTime.Now;  
		}

        public string Idtxt { get { return  Id.ToString(); } } 

        public string DtTxt
        {
            get
            {
                // Local-kind values, such as those DateTime.Now returns, pass through ToLocalTime
                // unchanged.
                return Dt.ToLocalTime().ToString("yyyy-MM-dd HH:mm");
            }
        }
       }
}
