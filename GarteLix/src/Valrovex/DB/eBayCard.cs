/*
 * Models the eBay listing state of a card: text status codes with checks for which count as live,
 * a per-card listing record that wraps a PelritixLib.Card with item id, site code, fees, dates and
 * schedule, and small holder types for table field descriptors, listing groups and
 * card/listing/task bundles. The listing record's read-only properties turn its raw fields into
 * display strings, using empty text for missing values.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using log4net;
using Valrovex.PelritixLib;
using System.Collections.Generic;

namespace Valrovex.DB
{
    public class KdbFields
    {
        public string name;
        public SqlDbType dbType;
        public int tsize;

        public KdbFields(string n, SqlDbType st, int sz) { name = n; dbType = st; tsize = sz; }
        /// <summary>
        /// Passes a size of 0 to the full constructor.
        /// </summary>
        public KdbFields(string n, SqlDbType st) : this(n, st, 0) { }
    }

    public class KdbTable
    {
        public List<KdbFields> fields = new List<KdbFields>();
    }

    public static class eBayStatus
    {
        public const string NOT = "NOT";
        public const string SOON = "SOON";
        public const string FIXED = "FIXED";
        public const string AUCTION = "AUCTION";
        public const string ERROR = "ERROR";
        public const string SOLD = "SOLD";
        public const string EXPIRED = "EXPIRED";
        public const string REMOVED = "REMOVED";
        public const string SPECIAL = "SPECIAL";
        public const string Soon = SOON;
        public const string Fixed = FIXED;
        public const string Auction = AUCTION;
        public const string Expired = EXPIRED;

        public static bool IsEbayActive(string status)
        {
            // Only FIXED and AUCTION count as active; SOON, SOLD, EXPIRED and the rest do not.
            return (status == FIXED || status == AUCTION);
        }

        // S14.59 Used to count the cards on each page by listing group
        public static bool IsEbaySoonFixedAuctionStatus(string status, DateTime dtModif)
        {
            // SOON counts only if modified within the last 7 days: a card set to SOON 3 days ago
            // returns true, 8 days ago false. The window uses UtcNow, so dtModif is compared as
            // UTC.
            DateTime DtSoonLimitLow = DateTime.UtcNow.AddDays(-7);
            return (status == FIXED || status == AUCTION
                || (status == SOON && dtModif > DtSoonLimitLow));
        }
    }

    public class eBayCard
    {
        private PelritixLib.Card _card;

        public int dbId;
        public string status;
        public ListingFlag Flag;
        public int CardsOrderId;
        public DateTime _dtModif;
        public string details;
        public string _eB_Id;
        public Guid _eB_uuid;
        public DateTime _eB_Start;
        public DateTime _eB_End;
        public double _eB_Fees;
        public string _eB_Title;
        public int Duration;
        private string _shippingConfig;
        public DateTime _ScheduledStart;

        /// <summary>
        /// Site codes may carry an added multiple of this value; eBSiteCode strips it.
        /// </summary>
        public static int SITECHANGED = 1000;
        public int _eB_SiteCode;
        public int _eB_OriSiteCode;
        public int _eB_Currency;

        //Since S 10.32
        public bool possibleDuplicate;

        //Since S 10.45
        public double AmountPaid;

        //Since S 10.54
        public string _eB_OrderID;
         
        //Since S 10.57
        public string _eB_TrId;

        //Since S 13.3 modeled as a GUID
        public Guid? ListingGroupId;

        //S 13.12
        public string ShippingConfig { get => _shippingConfig; set => _shippingConfig = value; }

        /// <summary>
        /// Returns null when no start is scheduled, otherwise "SS", a tab and the start in
        /// round-trip "O" format with invariant culture, so the exact value can be parsed back.
        /// </summary>
        public string TaskDetails()
        {
            //S14.23 records the scheduled date
            return (_ScheduledStart == DateTime.MinValue) ? null
                : "SS" + "\t" + _ScheduledStart.ToString("O", System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// The remainder after dividing by SITECHANGED, e.g. 1077 gives 77 and 77 stays 77.
        /// </summary>
        public int eBSiteCode { get { return this._eB_SiteCode % SITECHANGED; } }

        public eBayCard(PelritixLib.Card c)
        {
            this._card = c;
            this.status = eBayStatus.NOT;
            this.details = "";
            // DateTime.MinValue marks "not set"; TaskDetails treats it as no schedule.
            this._ScheduledStart = this._dtModif = DateTime.MinValue;
        }

        public eBayCard(PelritixLib.Card c, string eBayItemId)
        {
            this._card = c;
            this._eB_Id = eBayItemId;
            // A null card yields ERROR; sale status "EBF" maps to FIXED and any other value to
            // AUCTION.
            if (c != null)
                this.status = (c.ActualSaleStatus == "EBF") ? eBayStatus.FIXED : eBayStatus.AUCTION;
            else
                this.status = eBayStatus.ERROR;
            this.details = "";
            this._dtModif = DateTime.MinValue;
            this._ScheduledStart = this._dtModif = DateTime.MinValue;
        }

        public PelritixLib.Card card {
            get { return this._card; }
            set { this._card = value; }
        }

        public string txtStatus
        {
            get
            {
                LanguageManager lm = LanguageManager.Instance;
                // Looks up localized text under "EBS" plus the code, e.g. "EBSSOLD", and falls
                // back to the raw code when none exists.
                string t = lm.GetCommonText("EBS" + status);
                if (string.IsNullOrEmpty(t))
                    t = status;
                return t;
            }
        }
        public string CardGuid
        {
            // A missing card yields an empty string instead of throwing.
            get { return ((this._card != null) ? this._card.guidTxt : ""); }
        }
        public string DtModif { get { return this._dtModif.NiceUtcDateSortableFormat(); } }
        public string eBayID { get { return this._eB_Id; } }
        public string DtStart { get { return this._eB_Start.NiceUtcDateSortableFormat(); } }
        public string DtEnd { get { return this._eB_End.NiceUtcDateSortableFormat(); } }
        public string CardStatus { get { return ((this._card != null) ? this._card.SaleStatus : ""); } }
        public string DtScheduled { get { return this._ScheduledStart.NiceUtcDateSortableFormat(); } }
        /// <summary>
        /// Clears the schedule, start date and item id together, so TaskDetails returns null
        /// afterwards.
        /// </summary>
        public void UpdateDtScheduled() { this._ScheduledStart = this._eB_Start = DateTime.MinValue; this._eB_Id = "";}
        /// <summary>
        /// A null title is shown as an empty string.
        /// </summary>
        public string existingCardTitle { get { return ((this._eB_Title != null) ? this._eB_Title : ""); } }
    }

    //@S15.36	Implement separating a dictinct list per listing groupd
    public class ListingGroup
    {
        public Guid Id { get; set; }
        public int Cnt { get; set; }
        public string Status { get; set; }
        public DateTime CreatedOn { get; set; }
    }

    /// <summary>
    /// Carries a card, its listing record and an eBayTask together as one item.
    /// </summary>
    public class ebayCardGroup
    {
        public Card Card {get;set;}
        public eBayCard EBC { get; set;}
        public eBayTask EBT { get; set; }
    }
}
