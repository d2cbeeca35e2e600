using Valrovex.DB;
using Valrovex.PelritixLib;

namespace Valrovex.CommLib
{
    /// <summary>
    /// What the comm service's passes work with: the program's root object, the seller, the cards,
    /// comm and eBay databases, and the queues of what was done, which SaveReport turns into
    /// reports.
    /// </summary>
    public class MCComm
    {
        public ValrovexMain km;
        public Seller seller;
        public DBManager dbMan;
        public CommDBManager commDBMan;
        public eBayDB ebayDB;

        public CommErrorManager commErrMan = new CommErrorManager();
        public CommOtherOperations commEbayMan = new CommOtherOperations();
        public CommOtherOperations commSalesMan = new CommOtherOperations();
        public CommOtherOperations commDocMan = new CommOtherOperations();
        public CommTransferredCards commTrfCardsMan = new CommTransferredCards();

        public MCComm(ValrovexMain km, Seller seller, DBManager dbMan, CommDBManager commDBMan, eBayDB ebayDB)
        {
            this.km = km;
            this.seller = seller;
            this.dbMan = dbMan;
            this.commDBMan = commDBMan;
            this.ebayDB = ebayDB;
        }

        /// <summary>
        /// Saves a report of each queue that holds something, as server messages; the queues are
        /// emptied.
        /// </summary>
        public void SaveReport()
        {
            new GenerateReport(km).Generate(this);
        }
    }
}
