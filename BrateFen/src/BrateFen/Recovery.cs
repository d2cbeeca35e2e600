/*
 * Rebuilds cards from a list of recovery records and stores them in the card database. DoRecovery
 * creates one group and one storage box sequence for the whole batch, then converts each record
 * with CardRecovery.ToCard and inserts it. Each successful insert is linked to the group, has its
 * details updated and is registered in the CommDB. The category for the group and box is taken
 * from the first record only.
 */
using Valrovex.PelritixLib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace BrateFen
{
    public class Recovery
    {
        /// <summary>
        /// Set by DoRecovery from the first record, so every card in a batch lands in that
        /// category's boxes.
        /// </summary>
        private String _category;
        private String _categCode;
        private ValrovexMain _km;
        private Valrovex.DB.DBManager _dbMan;
        private Valrovex.CommLib.CommDBManager _commDBMan;
        private DictionnaryManager _dicMan;

        /// <summary>
        /// Returns Newtonsoft's untyped result (JToken-based for objects and arrays), so callers
        /// must cast or navigate it themselves.
        /// </summary>
        public static Object JSonDeserializeObject(String jsonResponse)
        {
            Object ret = JsonConvert.DeserializeObject(jsonResponse);
            return ret;
        }

        public Recovery(ValrovexMain km, Valrovex.DB.DBManager dbMan, Valrovex.CommLib.CommDBManager commDBMan)
        {
            _km = km;
            _dbMan = dbMan;
            _commDBMan = commDBMan;
            // The dictionary manager reads from the "dict" subfolder of the application data
            // folder.
            String dictFolder = Path.Combine(_km.AppDataFolder, "dict");
            _dicMan = new DictionnaryManager(dictFolder);
        }

        /// <summary>
        /// Requires at least one record, because crs[0] on an empty list throws
        /// ArgumentOutOfRangeException. Returns how many cards got a nonzero database id.
        /// </summary>
        public int DoRecovery(List<CardRecovery> crs)
        {
            int ret = 0;

            _category = crs[0].Category;
            _categCode = _km.Categs.GetCodeFromName(_category);

            // Create group and associated storage box
            GroupOfCards goc = new GroupOfCards();
            goc.Description = "Recovered " + _category + " cards";
            goc.fowardInfo = "";
            lock (_dbMan.CardsDBLock)
            {
                // The group is inserted before the box is built because the box number is read
                // from goc.UtcDtCreate afterwards.
                _dbMan.kdbGroups.InsertGroup(goc, null, DateTime.Today);
            }
            StorageBox sb = new StorageBox();
            sb.CategoryCode = _categCode;
            // Encodes the creation year and month, e.g. a year-minus-2000 of 24 and month 7 give
            // 24*100+7 = 2407.
            sb.no = ((goc.UtcDtCreate.Year - 2000) * 100) + goc.UtcDtCreate.Month;
            sb.Header = "R";
            sb.row = 1;
            sb.separator = "A";
            sb.position = 0;

            // Create each card and add it to a group
            foreach (CardRecovery cr in crs)
            {
                // Progress in box
                sb.position++;
                // Positions run 1 to 100, so the 101st card moves to the next box via Increment
                // and restarts at position 1.
                if (sb.position > 100)
                {
                    sb.Increment();
                    sb.position = 1;
                }

                Card c = cr.ToCard(goc, sb);

                lock (_dbMan.CardsDBLock)
                {
                    // A zero id is treated as a failed insert: the group link, info update, CommDB
                    // call and count are all skipped.
                    c.setDBId(_dbMan.kdbCards.InsertCard(c, "XXXX\\XXXX"));
                    if (c.dbId != 0)
                    {
                        _dbMan.kdbGroupsCards.InsertGroupCard(c);
                        _dbMan.kdbCards.UpdateCardInfos(c, false);
                    }
                }

                // The CommDB call is made outside the cards lock, after the database work for this
                // card is finished.
                if (c.dbId != 0)
                {
                    // Insert into CommDB so it shows up into the list
                    _commDBMan.KToolsImageUploaded(c.guid);
                    ret++;
                }
            }

            return ret;
        }
    }

    public class CardRecovery
    {
        public Guid Id { get; set; }                                                        // Internal card id
        public Guid AccountId { get; set; }                                                 // Seller account
        public String Category { get; set; }                                                

        public int Year { get; set; }                                                       //Creation related
        public String Description { get; set; }
        public String CardNumber { get; set; }

        public String Quality { get; set; }                                                 // Quality and type related
        public String CardType { get; set; }
        public String Product { get; set; }
        public String Serie { get; set; }
        public String Subtitle { get; set; }
        public String Dimensions { get; set; }

        public bool HandSigned { get; set; }                                                // Special listing fields
        public String Memorabilia { get; set; }
        public bool Rookie { get; set; }
        public String SerialNumber { get; set; }
        public Double Grdd { get; set; }
        public String Grader { get; set; }

        public String Team { get; set; }                                                    // Profiling related
        public String Special { get; set; }

        public int RotRecto { get; set; }                                                   // Images related
        public int RotVerso { get; set; }
        
        public Double BuyNow { get; set; }                                                  // Online listing related
        public Double Price { get; set; }
        public Double ListedPrice { get; set; }
        public String ListingFormat { get; set; }
        public DateTimeOffset ListedOn { get; set; }

        /// <summary>
        /// Create a card from the actual one
        /// </summary>
        public Card ToCard(GroupOfCards goc, StorageBox sb)
        {
            Card c = new Card();
        
            c.guid = Id;                                        // Internal card id
            c.group = goc;
            c.groupGuid = goc.guid;
            c.storeBox = sb;
            c.recto = new CardImage();                          // Images related
            c.recto.rotation = RotRecto;
            c.verso = new CardImage();
            c.verso.rotation = RotVerso;

            c.category = Category;                              // Creation related
            c.quality = Quality;
            c.Team = Team;
            c.description = Description;
            c.Dimensions = Dimensions;
            c.year = Year;
            c.product = Product;
            c.serie = Serie;
            c.cardNumber = CardNumber;

            c.rookie = Rookie;                                   // Special listing fields
            c.handSigned = HandSigned;
            c.memorabilia = Memorabilia;
            c.serialNumbered = SerialNumber;
            c.subTitle = Subtitle;
            c.special = Special;
            c.Grade = Grdd;
            c.Grader = Grader;

            c.PriceBuyNow = BuyNow;                                 // Pricing

            if (BuyNow != ListedPrice)
            {
                // Kind of promotion, remove price infos
                c.PriceAuction = c.PriceSuggested = 0.0d;
            }
            // Best-offer listings become "BUY". Every other format becomes "RDY", and its subtitle
            // replaces the one copied above.
            if (ListingFormat == "BestOffer")
            {
                c.SaleStatus = c.ActualSaleStatus = "BUY";
            }
            else
            {
                c.SaleStatus = c.ActualSaleStatus = "RDY";
                c.subTitle = "EBAY! Wait for eBay expiration before modifying this card";
            }
            // Whatever happened above, auction and suggested prices always end up at zero; only
            // the buy-now price carries over.
            c.PriceAuction = c.PriceSuggested = 0.0d;               // No Pricing infos (no need for recovery, except auction min que needed from ListedPrice)

            return c;
        }



    }
}
