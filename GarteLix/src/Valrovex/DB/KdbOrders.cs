/*
 * Stores orders in the Orders table of a SQL Server Compact database and keeps each order's dated
 * notes in a Notes table, over the connection that DBManager owns. Every public method takes
 * _dbMan.CardsDBLock before using the connection. A SqlCeException is logged and swallowed, so
 * callers get false, null, 0 or an empty or partial array instead. All full-row reads go through
 * GetOrderFromAllFieldsReader, which maps columns through ordinals it caches on first use, and
 * then through ReadOrderNotes to attach history. Writes build parameterized commands with
 * DBManager helpers from the dbFields table; each command's parameter order follows the flds array
 * passed to the helper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Data.SqlServerCe;
using System.Data;

using Valrovex.PelritixLib;
using Valrovex.CommLib;

namespace Valrovex.DB
{
    public class KdbOrders : IDisposable
    {
        private const string TABLENAME = @"Orders";
        /// <summary>
        /// FLD_ values index into dbFields and _tableOrdinals, not the physical column positions of
        /// the table; they must stay in the same order as the dbFields entries.
        /// </summary>
        private const int FLD_ORDERID = 0;
        private const int FLD_INVOICENUMER = 1;
        private const int FLD_ORDERDATE = 2;
        private const int FLD_SHIPPINGDATE = 3;
        private const int FLD_BUYERACCOUNT = 4;
        private const int FLD_BUYERUSERNAME = 5;
        private const int FLD_BUYERFULLNAME = 6;
        private const int FLD_ADDRESSLINE1 = 7;
        private const int FLD_ADDRESSLINE2 = 8;
        private const int FLD_CITY = 9;
        private const int FLD_STATE = 10;
        private const int FLD_POSTALCODE = 11;
        private const int FLD_COUNTRYCODE = 12;
        private const int FLD_SUBTOTAL = 13;
        private const int FLD_SHIPPINGCOST = 14;
        private const int FLD_TOTALAMOUNT = 15;
        private const int FLD_ISSHIPPED = 16;
        private const int FLD_ISPAYPAL = 17;
        private const int FLD_ISPAID = 18;
        private const int FLD_ISCANCELLED = 19;
        private const int FLD_NBCARDS = 20;
        private const int FLD_EXTREF = 21;
        private const int FLD_LSTCARDS = 22;
        private const int FLD_RATEFAST = 23;
        private const int FLD_RATEEASE = 24;
        private const int FLD_ORIGIN = 25;

        /// <summary>
        /// The connection belongs to DBManager and is shared with its other users; this class
        /// neither opens nor closes it.
        /// </summary>
        private SqlCeConnection  _sqlCnx;
        private DBManager _dbMan;

        /// <summary>
        /// Maps each FLD_ index to the column ordinal in a "Select *" reader. It is filled once,
        /// from the first reader seen, and reused for every later row, so every reader passed to
        /// GetOrderFromAllFieldsReader must have the same column layout.
        /// </summary>
        private int[] _tableOrdinals = null;
        /// <summary>
        /// Column name, SQL type and, for text, maximum length for each field, consumed by
        /// DBManager's insert, update and ordinal helpers; the trailing numbers are the matching
        /// FLD_ indexes.
        /// </summary>
        private KdbFields[] dbFields = {
                new KdbFields("orderId", SqlDbType.UniqueIdentifier),                   // 0
                new KdbFields("invoiceNumber", SqlDbType.NVarChar, 64),                 // 1
                new KdbFields("orderDate", SqlDbType.DateTime),                         // 2
                new KdbFields("shippingDate", SqlDbType.DateTime),                      // 3
                new KdbFields("buyerAccountId", SqlDbType.UniqueIdentifier),            // 4
                new KdbFields("buyerUsername", SqlDbType.NVarChar, 96),                // 5
                new KdbFields("buyerFullName", SqlDbType.NVarChar, 96),                 // 6
                new KdbFields("addressLine1", SqlDbType.NVarChar, 256),                  // 7
                new KdbFields("addressLine2", SqlDbType.NVarChar, 256),                  // 8
                new KdbFields("city", SqlDbType.NVarChar, 96),                           // 9
                new KdbFields("state", SqlDbType.NVarChar, 96),                          // 10
                new KdbFields("postalCode", SqlDbType.NVarChar, 64),                     // 11
                new KdbFields("countryCode", SqlDbType.NVarChar, 64),                    // 12
                new KdbFields("subTotal", SqlDbType.Float),                              // 13
                new KdbFields("shippingCost", SqlDbType.Float),                          // 14
                new KdbFields("totalAmount", SqlDbType.Float),                           // 15
                new KdbFields("isShipped", SqlDbType.Bit),                               // 16
                new KdbFields("isPayPal", SqlDbType.Bit),                                // 17
                new KdbFields("isPaid", SqlDbType.Bit),                                  // 18
                new KdbFields("isCancelled", SqlDbType.Bit),                             // 19
                new KdbFields("NbCards", SqlDbType.Int),                                 // 20
                new KdbFields("ExtRef", SqlDbType.NVarChar, 64),                         // 21
                new KdbFields("LstCards", SqlDbType.NText),                              // 22
                new KdbFields("RateFast", SqlDbType.TinyInt),                            // 23
                new KdbFields("RateEase", SqlDbType.TinyInt),                            // 24 
                new KdbFields("Origin", SqlDbType.NVarChar, 8),                          // 25
                };
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Keeps the manager both for its connection and for its lock and identity lookup used by
        /// the write methods.
        /// </summary>
        public KdbOrders(DBManager dbMan)
        {
            _dbMan = dbMan;
            _sqlCnx = dbMan.SqlCnx;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Holds no unmanaged or owned resources, so there is nothing to release on either path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            
        }

        /// <summary>
        /// Inserts one new order row and returns true only when the insert ran without a
        /// SqlCeException. Shipping date, ExtRef, RateFast and RateEase are not among the inserted
        /// columns, so this method does not set them. Exceptions of other types, such as a null
        /// shippingAddress or lineItems, are not caught here.
        /// </summary>
        public bool SaveOrderFromWeb( WebOrder order, string Origin )
        {
            bool ret = false;

            // Parameter indexes below follow positions in this array, not FLD_ values. For
            // example, Parameters[3] is buyerAccountId (FLD_BUYERACCOUNT = 4) because
            // FLD_SHIPPINGDATE is left out. The 22 entries give Parameters[0] through [21].
            int[] flds = { FLD_ORDERID, FLD_INVOICENUMER, FLD_ORDERDATE, FLD_BUYERACCOUNT, FLD_BUYERUSERNAME, FLD_BUYERFULLNAME,
                FLD_ADDRESSLINE1,FLD_ADDRESSLINE2,FLD_CITY,FLD_STATE,FLD_POSTALCODE,FLD_COUNTRYCODE,FLD_SUBTOTAL,FLD_SHIPPINGCOST,FLD_TOTALAMOUNT,FLD_ISSHIPPED,
                FLD_ISPAYPAL,FLD_ISPAID,FLD_ISCANCELLED,FLD_NBCARDS, FLD_LSTCARDS,FLD_ORIGIN };
            
            // The lock serializes all use of the shared connection among callers that take the
            // same lock.
            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand Insert = DBManager.CreateInsertCommand(_sqlCnx, TABLENAME, flds, dbFields))
                    {
                        Insert.Parameters[0].Value = order.orderId;
                        Insert.Parameters[1].Value = CommLib.LittleDBHelp.StringOrDBNull(order.invoiceNumber);
                        // Only the DateTime part of the offset value is stored, so the offset is
                        // dropped; readers of this column mark the stored value as UTC.
                        Insert.Parameters[2].Value = order.orderDate.DateTime;
                        Insert.Parameters[3].Value = order.buyerAccountId;
                        Insert.Parameters[4].Value = CommLib.LittleDBHelp.StringOrDBNull(order.buyerUsername);
                        Insert.Parameters[5].Value = CommLib.LittleDBHelp.StringOrDBNull(order.buyerFullName);
                        Insert.Parameters[6].Value = CommLib.LittleDBHelp.StringOrDBNull(order.shippingAddress.addressLine1);
                        Insert.Parameters[7].Value = CommLib.LittleDBHelp.StringOrDBNull(order.shippingAddress.addressLine2);
                        Insert.Parameters[8].Value = CommLib.LittleDBHelp.StringOrDBNull(order.shippingAddress.city);
                        Insert.Parameters[9].Value = CommLib.LittleDBHelp.StringOrDBNull(order.shippingAddress.state);
                        Insert.Parameters[10].Value = CommLib.LittleDBHelp.StringOrDBNull(order.shippingAddress.postalCode);
                        Insert.Parameters[11].Value = CommLib.LittleDBHelp.StringOrDBNull(order.shippingAddress.countryCode);
                        Insert.Parameters[12].Value = order.subTotal;
                        Insert.Parameters[13].Value = order.shippingCost;
                        Insert.Parameters[14].Value = order.totalAmount;
                        Insert.Parameters[15].Value = order.isShipped;
                        Insert.Parameters[16].Value = order.isPayPal;
                        Insert.Parameters[17].Value = order.isPaid;
                        Insert.Parameters[18].Value = order.isCancelled;
                        // NbCards holds the line-item count, read back as-is by
                        // GetOrderFromAllFieldsReader rather than recomputed from LstCards.
                        Insert.Parameters[19].Value = order.lineItems.Length;
                        // The LstCards text must be the colon-separated id and amount sequence
                        // that GetOrderFromAllFieldsReader splits back into line items.
                        Insert.Parameters[20].Value = order.DDCardsDDAmt();
                        Insert.Parameters[21].Value = Origin;
                        Insert.ExecuteNonQuery();
                        ret = true;
                    }
                }
                catch (SqlCeException e)
                {
                    log.Error("SaveOrderFromWeb", e);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the order with this id together with its notes, or null when no row matches or a
        /// SqlCeException occurs.
        /// </summary>
        public Order GetOrder(Guid OrderId)
        {
            Order ret = null;

            lock(_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand GetOrder = new SqlCeCommand("Select * From Orders where orderId=@orderId", _sqlCnx))
                    {
                        SqlCeParameter parm = new SqlCeParameter("@orderId",SqlDbType.UniqueIdentifier);
                        parm.Value = OrderId;
                        GetOrder.Parameters.Add(parm);
                        using (SqlCeDataReader r = GetOrder.ExecuteReader())
                        {
                            if (r.Read())
                            {
                                // ReadOrderNotes takes CardsDBLock again; C# lock is re-entrant on
                                // the same thread, so the nested call does not block.
                                ret = GetOrderFromAllFieldsReader(r);
                                if (ret != null)
                                    ReadOrderNotes(ret);
                            }
                        }
                    }
                }
                catch (SqlCeException e)
                {
                    log.Error("GetOrder", e);
                }
            }
            return ret;
        }

        /// <summary>
        /// When several rows share an invoice number, only the first row the reader returns is
        /// used. The query has no ORDER BY, so which one is returned is not fixed. Null is returned
        /// when no row matches or on error.
        /// </summary>
        public Order GetOrderFromInvoice(string Invoice)
        {
            Order ret = null;

            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand GetOrder = new SqlCeCommand("Select * From Orders where invoiceNumber=@invoice", _sqlCnx))
                    {
                        SqlCeParameter parm = new SqlCeParameter("@invoice", SqlDbType.NVarChar, 64);
                        parm.Value = Invoice;
                        GetOrder.Parameters.Add(parm);
                        using (SqlCeDataReader r = GetOrder.ExecuteReader())
                        {
                            if (r.Read())
                            {
                                ret = GetOrderFromAllFieldsReader(r);
                                if (ret != null)
                                    ReadOrderNotes(ret);
                            }
                        }
                    }
                }
                catch (SqlCeException e)
                {
                    log.Error("GetOrderFromInvoice", e);
                }
            }
            return ret;
        }
        /// <summary>
        /// Counts rows for one buyer account. It returns 0 both for a buyer with no orders and when
        /// the query fails.
        /// </summary>
        public int CntOrdersOfBuyer( Guid BuyerID )
        {
            int ret = 0;

            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand GetOrder = new SqlCeCommand("Select COUNT(*) From Orders where buyerAccountId=@buyerAccountId", _sqlCnx))
                    {
                        SqlCeParameter parm = new SqlCeParameter("@buyerAccountId", SqlDbType.UniqueIdentifier);
                        parm.Value = BuyerID;
                        GetOrder.Parameters.Add(parm);
                        using (SqlCeDataReader r = GetOrder.ExecuteReader())
                        {
                            if (r.Read())
                            {
                                ret = r.GetInt32(0);
                            }
                        }
                    }
                }
                catch (SqlCeException e)
                {
                    log.Error("CntOrdersOfBuyer", e);
                }
            }
            return ret;
        }

        public Order[] GetOrders(GetOrdersFilter gof)
        {
            List<Order> ret = new List<Order>();

            lock(_dbMan.CardsDBLock)
            {
                try
                {
                    // The first clause that is added starts with " Where " and each later one with
                    // " and ". The conditions here must match the parameter block below so that
                    // every placeholder gets a value.
                    string filter = "";
                    
                    if(gof.IsPaid != null)
                    {
                        filter += " Where isPaid=@IsPaid";
                    }
                    if (gof.IsShipped != null)
                    {
                        filter += ((filter.Length == 0 ? " Where " : " and ") + "isShipped=@IsShipped");
                    }
                    if (gof.IsCancelled != null)
                    {
                        filter += ((filter.Length == 0 ? " Where " : " and ") + "isCancelled=@IsCancelled");
                    }
                    if (gof.buyerAccountId != null)
                    {
                        filter += ((filter.Length == 0 ? " Where " : " and ") + "buyerAccountId=@buyerAccountId");
                    }
                    if (gof.MinOrderDate != null)
                    {
                        filter += ((filter.Length == 0 ? " Where " : " and ") + "orderDate>=@MinOrderDate");
                    }
                    if (gof.MaxOrderDate != null)
                    {
                        filter += ((filter.Length == 0 ? " Where " : " and ")+"orderDate<=@MaxOrderDate");
                    }

                    // An empty string leaves the ordering ascending, the SQL default; false
                    // appends DESC, so the newest orders come first.
                    using (SqlCeCommand GetOrder = new SqlCeCommand("Select * From Orders" + filter + " order by orderDate "+(gof.SortOrderDateAsc?"":"DESC"), _sqlCnx))
                    {
                        if (gof.IsPaid != null)
                        {
                            SqlCeParameter parm = new SqlCeParameter("@IsPaid", SqlDbType.Bit);
                            parm.Value = gof.IsPaid;
                            GetOrder.Parameters.Add(parm);
                        }
                        if (gof.IsShipped != null)
                        {
                            SqlCeParameter parm = new SqlCeParameter("@IsShipped", SqlDbType.Bit);
                            parm.Value = gof.IsShipped;
                            GetOrder.Parameters.Add(parm);
                        }
                        if (gof.IsCancelled != null)
                        {
                            SqlCeParameter parm = new SqlCeParameter("@IsCancelled", SqlDbType.Bit);
                            parm.Value = gof.IsCancelled;
                            GetOrder.Parameters.Add(parm);
                        }
                        if (gof.buyerAccountId != null)
                        {
                            SqlCeParameter parm = new SqlCeParameter("@buyerAccountId", SqlDbType.UniqueIdentifier);
                            parm.Value = gof.buyerAccountId;
                            GetOrder.Parameters.Add(parm);
                        }
                        if (gof.MinOrderDate != null)
                        {
                            SqlCeParameter parm = new SqlCeParameter("@MinOrderDate", SqlDbType.DateTime);
                            parm.Value = gof.MinOrderDate;
                            GetOrder.Parameters.Add(parm);
                        }
                        if (gof.MaxOrderDate != null)
                        {
                            SqlCeParameter parm = new SqlCeParameter("@MaxOrderDate", SqlDbType.DateTime);
                            parm.Value = gof.MaxOrderDate;
                            GetOrder.Parameters.Add(parm);
                        }
                        using (SqlCeDataReader r = GetOrder.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                Order o = GetOrderFromAllFieldsReader(r);
                                ret.Add(o);
                                // The notes query runs on the same connection while this reader is
                                // still open on it.
                                ReadOrderNotes(o);
                            }
                        }
                    }
                }
                catch (SqlCeException e)
                {
                    log.Error("GetOrders", e);
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Turns the current row of a "Select *" reader into an Order. Column positions come from
        /// _tableOrdinals, which is resolved on the first call. The lock guards that one-time
        /// initialization; callers usually already hold it.
        /// </summary>
        private Order GetOrderFromAllFieldsReader(SqlCeDataReader reader)
        {
            Order ret = new Order();
            lock (_dbMan.CardsDBLock)
            {
                if (_tableOrdinals == null)
                    DBManager.GetTableOrdinals(reader, dbFields, ref _tableOrdinals);

                ret.wo.orderId = reader.GetGuid(_tableOrdinals[FLD_ORDERID]);
                ret.wo.invoiceNumber = LittleDBHelp.StringOrNull(reader, _tableOrdinals[FLD_INVOICENUMER]);
                ret.ExtRef = LittleDBHelp.StringOrNull(reader, _tableOrdinals[FLD_EXTREF]);
                DateTime dt = reader.GetDateTime(_tableOrdinals[FLD_ORDERDATE]);
                // Stored dates have no zone, so they are marked UTC on the way out to match what
                // the writers store.
                ret.wo.orderDate = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
                // The shipping date is set only when the column is not NULL, so unshipped orders
                // keep the default shippingDate.
                if (reader[_tableOrdinals[FLD_SHIPPINGDATE]] != DBNull.Value)
                {
                    dt = reader.GetDateTime(_tableOrdinals[FLD_SHIPPINGDATE]);
                    ret.wo.shippingDate = (DateTimeOffset)DateTime.SpecifyKind(dt, DateTimeKind.Utc);
                }
                ret.wo.buyerAccountId = reader.GetGuid(_tableOrdinals[FLD_BUYERACCOUNT]);
                ret.wo.buyerUsername = LittleDBHelp.StringOrNull(reader, _tableOrdinals[FLD_BUYERUSERNAME]);
                ret.wo.buyerFullName = LittleDBHelp.StringOrNull(reader, _tableOrdinals[FLD_BUYERFULLNAME]);
                ret.wo.shippingAddress.addressLine1 = LittleDBHelp.StringOrNull(reader, _tableOrdinals[FLD_ADDRESSLINE1]);
                ret.wo.shippingAddress.addressLine2 = LittleDBHelp.StringOrNull(reader, _tableOrdinals[FLD_ADDRESSLINE2]);
                ret.wo.shippingAddress.city = LittleDBHelp.StringOrNull(reader, _tableOrdinals[FLD_CITY]);
                ret.wo.shippingAddress.state = LittleDBHelp.StringOrNull(reader, _tableOrdinals[FLD_STATE]);
                ret.wo.shippingAddress.postalCode = LittleDBHelp.StringOrNull(reader, _tableOrdinals[FLD_POSTALCODE]);
                ret.wo.shippingAddress.countryCode = LittleDBHelp.StringOrNull(reader, _tableOrdinals[FLD_COUNTRYCODE]);
                // Amounts are stored as SQL float, so they are read as double and converted to
                // decimal.
                ret.wo.subTotal = (decimal)(reader.GetDouble(_tableOrdinals[FLD_SUBTOTAL]));
                ret.wo.shippingCost = (decimal)(reader.GetDouble(_tableOrdinals[FLD_SHIPPINGCOST]));
                ret.wo.totalAmount = (decimal)(reader.GetDouble(_tableOrdinals[FLD_TOTALAMOUNT]));
                ret.wo.isShipped = reader.GetBoolean(_tableOrdinals[FLD_ISSHIPPED]);
                ret.wo.isPayPal = reader.GetBoolean(_tableOrdinals[FLD_ISPAYPAL]);
                ret.wo.isPaid = reader.GetBoolean(_tableOrdinals[FLD_ISPAID]);
                ret.wo.isCancelled = reader.GetBoolean(_tableOrdinals[FLD_ISCANCELLED]);
                // A NULL rating reads as 0, so an order that was never rated cannot be told apart
                // from a stored 0.
                ret.RateEase = reader[_tableOrdinals[FLD_RATEEASE]] == DBNull.Value ? 0 : reader.GetByte(_tableOrdinals[FLD_RATEEASE]);
                ret.RateFast = reader[_tableOrdinals[FLD_RATEFAST]] == DBNull.Value ? 0 : reader.GetByte(_tableOrdinals[FLD_RATEFAST]);
                ret.Origin = LittleDBHelp.StringOrNull(reader, _tableOrdinals[FLD_ORIGIN]);
                // Rows whose Origin is NULL or empty report "VALROVEX" as their origin.
                if (string.IsNullOrEmpty(ret.Origin))
                    ret.Origin = "VALROVEX";
                ret.NbCards = reader.GetInt32(_tableOrdinals[FLD_NBCARDS]);
                // LstCards alternates card id and amount, separated by colons. "id1:12.50:id2:3"
                // splits into 4 pieces and gives 2 items; an odd trailing piece is ignored by the
                // integer division, and an empty string gives one piece and 0 items.
                string[] lst = reader.GetString(_tableOrdinals[FLD_LSTCARDS]).Split(':');
                ret.wo.lineItems = new PelritixLib.WebOrderItems[lst.Length / 2];
                for (int i = 0; i < ret.wo.lineItems.Length; i++)
                {
                    ret.wo.lineItems[i] = new PelritixLib.WebOrderItems();
                    ret.wo.lineItems[i].cardId = new Guid(lst[i * 2]);
                    // Amounts are parsed with the invariant culture, so "12.50" reads the same
                    // under any locale. A malformed id or amount throws a FormatException, which
                    // the callers' SqlCeException handlers do not catch.
                    ret.wo.lineItems[i].amount = decimal.Parse(lst[i * 2 + 1], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return ret;
        }

        /// <summary>
        /// Just return status informations that cannot be derived from our Web order object.
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public WebOrder ReadOrderForWebStatusPatch(Guid orderId)
        {
            // Only orderId, the three status flags and, when present, shippingDate are filled; all
            // other fields keep their defaults. Null is returned when no row has this id or on
            // error.
            WebOrder ret = null;

            string cmd = "Select isPaid, isShipped, isCancelled, shippingDate from Orders where orderId=@orderId";
            lock(_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand GetOrder = new SqlCeCommand(cmd, _sqlCnx))
                    {
                        SqlCeParameter parm = new SqlCeParameter("@orderId", SqlDbType.UniqueIdentifier);
                        GetOrder.Parameters.Add(parm);
                        GetOrder.Parameters[0].Value = orderId;
                        using (SqlCeDataReader r = GetOrder.ExecuteReader())
                        {
                            if (r.Read())
                            {
                                ret = new WebOrder();
                                ret.orderId = orderId;
                                ret.isPaid = r.GetBoolean(0);
                                ret.isShipped = r.GetBoolean(1);
                                ret.isCancelled = r.GetBoolean(2);
                                if (r[3] != DBNull.Value)
                                {
                                    DateTime dt = r.GetDateTime(3);
                                    ret.shippingDate = (DateTimeOffset)DateTime.SpecifyKind(dt, DateTimeKind.Utc);
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException e)
                {
                    log.Error("ReadOrderForWebStatusPatch", e);
                }
            }
            return ret;
        }
        /// <summary>
        /// Overwrites the buyer's full name and shipping address of an existing row identified by
        /// orderId. The command is created outside the try, so a failure while building it is not
        /// logged here.
        /// </summary>
        public void UpdateOrderAddress(Order order)
        {
            // The parameter order follows this array, where countryCode comes before postalCode.
            // The key parameter comes after the seven fields, as index 7.
            int[] flds = { FLD_BUYERFULLNAME, FLD_ADDRESSLINE1,FLD_ADDRESSLINE2,FLD_CITY,FLD_STATE,FLD_COUNTRYCODE,
            FLD_POSTALCODE };
            int[] keys = { FLD_ORDERID };
            string filter = " WHERE orderId=@orderId";

            lock (_dbMan.CardsDBLock)
            {
                using (SqlCeCommand cmd = DBManager.CreateUpdateCommand(_sqlCnx, TABLENAME, filter, flds, keys, dbFields))
                {
                    try
                    {
                        cmd.Parameters[0].Value = order.wo.buyerFullName;
                        cmd.Parameters[1].Value = order.wo.shippingAddress.addressLine1;
                        cmd.Parameters[2].Value = order.wo.shippingAddress.addressLine2;
                        cmd.Parameters[3].Value = order.wo.shippingAddress.city;
                        cmd.Parameters[4].Value = order.wo.shippingAddress.state;
                        cmd.Parameters[5].Value = order.wo.shippingAddress.countryCode;
                        cmd.Parameters[6].Value = order.wo.shippingAddress.postalCode;
                        cmd.Parameters[7].Value = order.wo.orderId;
                        cmd.ExecuteNonQuery();
                    }
                    catch (SqlCeException e)
                    {
                        log.Error("UpdateOrderAddress", e);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the ratings, the cancelled and paid flags and ExtRef. The shipped flag and
        /// shipping date are also written, but only when the order is shipped. An unshipped order
        /// therefore never clears isShipped or shippingDate in the table. A shipped order must have
        /// shippingDate set, or .Value throws.
        /// </summary>
        public void UpdateOrder(Order order)
        {
            int[] flds;
            // The two field lists put the orderId key at different parameter indexes: 7 when
            // shipped, 5 otherwise. The assignments below branch on the same flag to match.
            if (order.wo.isShipped)
                flds = new int[] { FLD_RATEEASE, FLD_RATEFAST, FLD_ISCANCELLED, FLD_ISPAID, FLD_EXTREF, FLD_ISSHIPPED, FLD_SHIPPINGDATE };
            else
                flds = new int[] { FLD_RATEEASE, FLD_RATEFAST, FLD_ISCANCELLED, FLD_ISPAID, FLD_EXTREF };
            int[] keys = { FLD_ORDERID };
            string filter = " WHERE orderId=@orderId";

            lock (_dbMan.CardsDBLock)
            {
                using (SqlCeCommand cmd = DBManager.CreateUpdateCommand(_sqlCnx, TABLENAME, filter, flds, keys, dbFields))
                {
                    try
                    {
                        // The ratings are stored as TinyInt (0 to 255). The byte cast is unchecked
                        // by default, so a value of 256 would be stored as 0.
                        cmd.Parameters[0].Value = (byte)order.RateEase;
                        cmd.Parameters[1].Value = (byte)order.RateFast;
                        cmd.Parameters[2].Value = order.wo.isCancelled;
                        cmd.Parameters[3].Value = order.wo.isPaid;
                        cmd.Parameters[4].Value = DBManager.DBNullIfEmpty(order.ExtRef);
                        if (order.wo.isShipped)
                        {
                            // This is always true, because this branch is reached only when
                            // isShipped is true.
                            cmd.Parameters[5].Value = true;
                            cmd.Parameters[6].Value = order.wo.shippingDate.Value.DateTime;
                            cmd.Parameters[7].Value = order.wo.orderId;
                        }
                        else
                        {
                            cmd.Parameters[5].Value = order.wo.orderId;
                        }
                        cmd.ExecuteNonQuery();
                    }
                    catch (SqlCeException e)
                    {
                        log.Error("UpdateOrder", e);
                    }
                }
            }
        }
        /// <summary>
        /// Loads notes whose Owner is order.vOrderId, ordered by Id, and appends them to History.
        /// Any entries already in the list are kept, so calling it twice duplicates them. History
        /// is created only when at least one row exists, so an order without notes keeps whatever
        /// History it had.
        /// </summary>
        public void ReadOrderNotes(Order order)
        {
            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand GetNotes = new SqlCeCommand("Select Id, Note From Notes where Owner=@Owner order by Id", _sqlCnx))
                    {
                        SqlCeParameter parm = new SqlCeParameter("@Owner", SqlDbType.UniqueIdentifier);
                        parm.Value = order.vOrderId;
                        GetNotes.Parameters.Add(parm);
                        using (SqlCeDataReader r = GetNotes.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                if (order.History == null)
                                    order.History = new List<OrderHistory>();
                                // A stored note is "yyyy-MM-dd", a tab, then the text. Rows
                                // without a tab are skipped, and anything after a second tab is
                                // dropped. A first piece that is not a date in that format throws
                                // a FormatException, which is not caught here.
                                string[] spl = r.GetString(1).Split('\t');
                                if (spl.Length >= 2)
                                {
                                    OrderHistory h = new OrderHistory();
                                    h.DBId = r.GetInt32(0);
                                    h.dt = DateTime.ParseExact(spl[0], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                                    h.Notes = spl[1];
                                    order.History.Add(h);
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException e)
                {
                    log.Error("ReadOrderNotes", e);
                }
            }
        }
        /// <summary>
        /// Saves every History entry flagged as modified. A new entry (DBId -1) with text is
        /// inserted; an existing entry with text is updated; an existing entry with empty text is
        /// deleted and removed from the list. A new entry with empty text writes nothing and only
        /// loses its modified flag.
        /// </summary>
        public void UpdateOrderNotes(Order order)
        {
            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    if (order.History != null)
                    {
                        // The same three parameter objects are reused for every command. Each
                        // command clears its collection after running so that the objects can be
                        // added to the next command.
                        SqlCeParameter Note = new SqlCeParameter("@Note", SqlDbType.NVarChar, 4000);
                        SqlCeParameter Id = new SqlCeParameter("@Id", SqlDbType.Int);
                        SqlCeParameter Owner = new SqlCeParameter("@Owner", SqlDbType.UniqueIdentifier);

                        // Walking from the end lets RemoveAt(i) drop an entry without shifting the
                        // entries that have not been visited yet.
                        for (int i = order.History.Count - 1; i >= 0; i--)
                        {
                            OrderHistory h = order.History[i];
                            if (h.modified)
                            {
                                // The text is formatted the way ReadOrderNotes parses it: an
                                // invariant-culture date, a tab, and then the note passed through
                                // PelritixLib.Util.NoNullNoTAB.
                                Note.Value = h.dt.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "\t" + PelritixLib.Util.NoNullNoTAB(h.Notes);
                                if(h.DBId == -1 && !string.IsNullOrEmpty(h.Notes))
                                {
                                    using (SqlCeCommand SaveHistory = new SqlCeCommand("INSERT INTO [Notes] ([Owner], [Note]) VALUES ( @Owner, @Note);", _sqlCnx))
                                    {
                                        SaveHistory.Parameters.Add(Note);
                                        Owner.Value = order.wo.orderId;
                                        SaveHistory.Parameters.Add(Owner);
                                        SaveHistory.ExecuteNonQuery();
                                        SaveHistory.Parameters.Clear();

                                        // The new row's Id is read right after the insert, while
                                        // the lock is still held, and stored so that later saves
                                        // update or delete this row instead of inserting it again.
                                        h.DBId = _dbMan.GetIdentity();
                                    }
                                }
                                else if (h.DBId != -1 && !string.IsNullOrEmpty(h.Notes))
                                {
                                    using (SqlCeCommand SaveHistory = new SqlCeCommand("UPDATE Notes SET [Note]=@Note Where Id=@Id", _sqlCnx))
                                    {
                                        SaveHistory.Parameters.Add(Note);
                                        Id.Value = h.DBId;
                                        SaveHistory.Parameters.Add(Id);
                                        SaveHistory.ExecuteNonQuery();
                                        SaveHistory.Parameters.Clear();
                                    }
                                }
                                else if(h.DBId != -1 && string.IsNullOrEmpty(h.Notes))
                                {
                                    using (SqlCeCommand DelHistory = new SqlCeCommand("DELETE From Notes Where Id=@Id", _sqlCnx))
                                    {
                                        Id.Value = h.DBId;
                                        DelHistory.Parameters.Add(Id);
                                        DelHistory.ExecuteNonQuery();
                                        DelHistory.Parameters.Clear();
                                    }
                                    order.History.RemoveAt(i);
                                }

                                // The flag is cleared only after the entry has been handled. If an
                                // exception stops the loop, the entries at lower indexes that were
                                // not yet visited stay flagged for the next call.
                                h.modified = false;
                            }
                        }
                    }
                }
                catch (SqlCeException e)
                {
                    log.Error("UpdateOrderNotes", e);
                }
                catch (Exception e)
                {
                    log.Error("updateOrderNotes", e);
                }
            }
        }
    }
}
