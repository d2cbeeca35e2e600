/*
 * Models a group of cards moving through a workflow: its identity, timestamps, card and product
 * counts, seller and documenter, and a Status string built from the DocGroupStatus codes. A group
 * is created fresh (new id, UTC creation time, empty card list), wrapped around a known id, or
 * filled from a GroupInfoListItem, which leaves CardIds null. The tx-prefixed properties turn
 * fields into display strings, some of them reading Status and _DocCnt. CreateDescriptionFromCards
 * builds the localized description from what the given cards share.
 */
using Valrovex.PelritixLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Valrovex.DB
{
    public static class DocGroupStatus
    {
        public static string Lock = "LOCK";
        public static string Saving = "SAVING";
        public static string Done = "DONE";
        public static string Approved = "APPR";
        public static string Complete = "COMPLETED";
        /// <summary>
        /// Used as a prefix: txImgs2Load reads the text after it as a loaded percentage.
        /// </summary>
        public static string Images = "IMAGES-";
        public static string Init = "---";
        public static string Recup = "UPDCARDS";
        public static string MRecup = "+UPDCARDS"; //for overlap multiple Recup in one group. Example: group LOCK, server is treathing "UPDCARDS" => new "UPDCARDS" comes from other tab. we need to store it
        public static string Cancel = "CANCELLED";
        public static string QCPreload = "PRELOAD";
        public static string QCErrors = "ERR-";
    }
    public class DocGroups
    {
        public Guid Id;
        public DateTime DtCreate;
        public DateTime DtTrans;
        public DateTime DtLock;
        public DateTime DtDone;
        private string _description;

        public string ForwardInfo;
        public string Type;

        /// <summary>
        /// Null after the id-only and GroupInfoListItem constructors, so readers such as
        /// CSVCardsIds check for null.
        /// </summary>
        private List<string> _CardIds = null;
        public int NbCards;
        public int NbProducts;
        
        #region Seller
        public Guid SellerId { get; set; }
        public string SellerName { get; set; }

        public Guid DocumenterId { get; set; }
        public string DocumenterName { get; set; }
        #endregion

        /// <summary>
        /// Count of cards already documented; txCards2Doc subtracts it from NbCards.
        /// </summary>
        internal int _DocCnt;
        
        public string Status { get; set; }



        public DocGroups()
        {
            Id = Guid.NewGuid();
            DtCreate = DateTime.UtcNow;
            _CardIds = new List<string>();
            _DocCnt = 0;
        }

        /// <summary>
        /// Sets only Id; DtCreate stays DateTime.MinValue and Status and the card list stay null.
        /// </summary>
        public DocGroups(Guid guid) {
            this.Id = guid;
        }

        public DocGroups(GroupInfoListItem gili)
        {
            Id = gili.groupId;
            DtCreate = gili.createdOn.UtcDateTime;
            // A missing lock or done time becomes DateTimeOffset.MinValue, which txtDtLast reads
            // as "not set".
            DtLock = gili.lockedOn.GetValueOrDefault(DateTimeOffset.MinValue).UtcDateTime;
            DtDone = gili.doneOn.GetValueOrDefault(DateTimeOffset.MinValue).UtcDateTime;
            NbCards = gili.totalCards;
            NbProducts = gili.totalProducts;
            _description = gili.description;
            Type = gili.type;
            Status = gili.status;
            ForwardInfo = gili.forwardInfo;
            _DocCnt = 0;

            _CardIds = null;

            SellerId = gili.sellerAccountId;
            SellerName = gili.sellerUsername;

            DocumenterId = gili.documenterAccountId;
            DocumenterName = gili.documenterUsername;
        }

        public List<string> CardIds
        {
            get
            {
                return _CardIds;
            }

            set
            {
                _CardIds = value;
            }
        }


        public string txId
        {
            get
            {
                return Id.ToString();
            }
        }

        public string txCntCard
        {
            get
            {
                return NbCards.ToString();
            }
        }
        public string txCntProducts
        {
            get
            {
                return NbProducts.ToString();
            }
        }

        public string txDtCreate
        {
            get
            {
                return Util.NiceUtcDateFormatLocal(DtCreate);
            }
        }

        public string txtDtLast {
            get
            {
                // DtDone still at MinValue means the group is not done, so the lock time is shown
                // instead.
                if (DtDone != DateTime.MinValue)
                    return Util.NiceUtcDateFormatLocal(DtDone);
                else
                    return Util.NiceUtcDateFormatLocal(DtLock);
            }
        }

        public string Description {
            get
            {
                return _description;
            }

            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Joins the ids with commas and no trailing comma by comparing a running counter to Count,
        /// e.g. ["a","b","c"] gives "a,b,c"; a null or empty list gives "".
        /// </summary>
        public string CSVCardsIds()
        {
            StringBuilder sbtr = new StringBuilder();
            int i = 0;
            if (CardIds != null)
            {
                foreach (string cardId in CardIds)
                {
                    sbtr.Append(cardId);
                    i++;
                    if (i != CardIds.Count)
                    {
                        sbtr.Append(",");
                    }
                }
            }
            return sbtr.ToString();
        }

        public string txImgs2Load {
            get
            {
                // Counts two images per card before subtracting the loaded share.
                int tot = NbCards * 2;
                if (Status.IndexOf(DocGroupStatus.Images) > -1)
                {
                    // Example: NbCards 10 and Status "IMAGES-40" give tot 20, then 20 - 20*40/100
                    // = 12; integer division drops any fraction.
                    int percentLoaded = Util.Parse(Status.Substring(DocGroupStatus.Images.Length));
                    tot = tot - (tot * percentLoaded / 100);
                }
                    
                return tot.ToString();
            }
        }

        public string txCards2Doc {
            get
            {
                // Example: 8 cards with DocCnt 3 gives "5".
                return (NbCards - _DocCnt).ToString();
            }
        }

        public int DocCnt {
            get
            {
                return _DocCnt;
            }

            set
            {
                _DocCnt = value;
            }
        }


        /// <summary>
        /// Reads cards[0], so the list must hold at least one card; each later loop compares every
        /// card with the first and stops at the first difference.
        /// </summary>
        public void CreateDescriptionFromCards(List<Card> cards) {
            //description: 8 Panini, mai 2020, 16:04
            int nbc = cards.Count;
            bool allsameCategory = true;
            bool allsameYear = true;
            bool allsameProduct = true;
            bool allsameBox = true;

            string sc = cards[0].category;
            int ci = cards[0].year;
            string cp = cards[0].product;
            // Boxes are compared by their formatted box text, not by the storeBox objects.
            string csb = cards[0].storeBox.ToStringBoxOnly(ValrovexConst.BOXNUMBER_FORMAT);

            for (int i = 1; i < nbc; i++)
            {
                if (sc != cards[i].category)
                {
                    allsameCategory = false;
                    break;
                }
            }

            for (int i = 1; i < nbc; i++)
            {
                if (ci != cards[i].year)
                {
                    allsameYear = false;
                    break;
                }
            }

            for (int i = 1; i < nbc; i++)
            {
                if (cp != cards[i].product)
                {
                    allsameProduct = false;
                    break;
                }
            }

            for (int i = 1; i < nbc; i++)
            {
                if (csb != cards[i].storeBox.ToStringBoxOnly(ValrovexConst.BOXNUMBER_FORMAT))
                {
                    allsameBox = false;
                    break;
                }
            }

            // Each attribute shared by all cards fills its slot and the others stay empty, with a
            // year of 0 also left out. Example: all "Hockey", mixed years and products, one box
            // "B12" gives "Hockey   B12", since Trim removes only outer spaces.
            string s1 = string.Format("{0} {1} {2} {3}", allsameCategory ? sc : "", allsameYear && ci != 0 ? ci.ToString() : "", allsameProduct ? cp : "", allsameBox ? csb : "").Trim();

            LanguageManager lm = LanguageManager.Instance;

            // The DGDesc text gets the card count, the shared attributes, the date formatted by
            // the DGDate pattern and the hour:minute time, all taken from local time rather than
            // UTC.
            _description = string.Format(lm.GetAppText("DGDesc"), nbc, s1, DateTime.Now.ToString(lm.GetAppText("DGDate")), 
                DateTime.Now.ToString("H:mm"));
        }


    }
}
