/*
 * Reads and writes the listing records of a marketplace seller in a SQL Server Compact database,
 * spread over the Listings, Added, Operations, LMSOperations, ListingGroups, Buyers and Version
 * tables. Each method runs its SQL on the SqlCeConnection the caller passes in, and methods that
 * also take a SqlCeTransaction enlist their writes in it, so opening, committing and closing stay
 * with the caller. The Listings readers map each row into an eBayCard with one column-to-field
 * pattern, using LittleDBHelp for nullable columns. Two pieces of instance state carry across
 * calls: the _DBError flag set by the Version date helpers, and a cached set of title CRC32
 * values. Per-card work items are upserted into Operations or LMSOperations, read back, and
 * deleted once handled.
 */
using Valrovex.CommLib;
using Valrovex.PelritixLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Valrovex.DB
{
    public class EBayDBService
    {
        /// <summary>
        /// Static logger named after the declaring type found through reflection, so every instance
        /// of this service writes to the same log category.
        /// </summary>
        private static readonly log4net.ILog log =
                                log4net.LogManager.GetLogger
                                (MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set to true by the Version date helpers when a read throws SqlCeException or a save
        /// reports failure; nothing in this class sets it back to false, so once raised it stays
        /// raised for the life of the instance.
        /// </summary>
        bool _DBError;
        /// <summary>
        /// Cache of title CRC32 values for live and pending listings. It is null until
        /// GetActiveTitlesCrc32Async first runs, and that method hands out this same HashSet
        /// instance, so a later refresh changes the set any caller is still holding.
        /// </summary>
        HashSet<uint> _hsEbayTitlesCrc32;
        public int SpecialUpdate;

        /// <summary>
        /// Read-only view of the sticky error flag, so callers can check after a date read or save
        /// whether the database failed.
        /// </summary>
        public bool DBError { get => _DBError; }

        /// <summary>
        /// Reads the timestamp stored under the GTCRenew key. On first use a row two days in the
        /// past is created and returned; on a database error the result is five minutes in the
        /// future and DBError is raised.
        /// </summary>
        internal async Task<DateTime> ReadLastGTCRenewAsync(SqlCeConnection sqlCnx)
        {
            return await ReadDateTimeFromVersionAsync("GTCRenew", sqlCnx);
        }

        /// <summary>
        /// Save to DB spot with Version Genre GTCRenew the latest
        /// GTC (Good Untile Cancelled) renew in Utc
        /// </summary>
        /// <param name="utcLastRenew">Time to save in UTC format</param>
        /// <returns>true for success and false for db failure</returns>
        internal async Task<bool> SaveLastGTCRenewUtcAsync(DateTime utcLastRenew, SqlCeConnection sqlCnx)
        {
            // Goes through the shared Version helper, which only updates an existing row, so
            // ReadLastGTCRenewAsync must have run once to create the GTCRenew row.
            return await SaveDateTimeFromVersionAsync("GTCRenew", utcLastRenew, sqlCnx);
        }

        /// <summary>
        /// Same lookup as ReadLastGTCRenewAsync but under the GETORDERS key, with the same
        /// first-use and error defaults.
        /// </summary>
        internal async Task<DateTime> ReadLastGetOrdersUtcAsync(SqlCeConnection sqlCnx)
        {
            return await ReadDateTimeFromVersionAsync("GETORDERS", sqlCnx);
        }

        /// <summary>
        /// Updates the GETORDERS row and returns the helper's result; a false result also raises
        /// DBError. The row itself is created by ReadLastGetOrdersUtcAsync, so that read must
        /// happen before the first save.
        /// </summary>
        internal async Task<bool> SaveLastGetOrdersUtcAsync(DateTime utcLastGetOrders, SqlCeConnection sqlCnx)
        {
            return await SaveDateTimeFromVersionAsync("GETORDERS", utcLastGetOrders, sqlCnx);
        }

        /// <summary>
        /// Key/value lookup in the Version table: Genre is the key and Valeur holds the date as
        /// text in the "s" sortable pattern (year-month-day, "T", hour:minute:second) with no
        /// offset, so the parsed DateTime has Kind Unspecified even though the callers store UTC
        /// values.
        /// </summary>
        async Task<DateTime> ReadDateTimeFromVersionAsync(string Genre, SqlCeConnection sqlCnx)
        {
            // Default value; every path below replaces it, so the DateTime zero value is never
            // returned.
            DateTime dt = new DateTime();
            try
            {
                using (SqlCeCommand cmdSelect = new SqlCeCommand
                        ($"select Genre, Valeur From Version where Genre = '{Genre}'", sqlCnx)) {
                    using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                        // Only the first row is read; if several rows share a Genre the rest are
                        // ignored.
                        if (reader.Read())
                        {
                            // Parsing is culture-invariant to match the "s" pattern used when
                            // writing. Text in any other form throws FormatException, which the
                            // catch below does not handle, so it reaches the caller.
                            dt = DateTime.ParseExact(reader.GetString(1), "s",
                                                            CultureInfo.InvariantCulture);
                        } else
                        {
                            // No row yet for this key: log it, then create the row so later saves,
                            // which only update, have something to update.
                            log.Warn($"ReadDateTimeFromVersion first use {Genre}");
                            // First-use default of two days before now in UTC; the same value is
                            // written to the new row and returned.
                            dt = DateTime.UtcNow.AddDays(-2);
                            // Runs synchronously through DBUpdater while the reader on the same
                            // connection is still open.
                            DBUpdater.ExecuteNonQuery(
                                $"INSERT INTO [Version] ([Genre], [Valeur]) VALUES ( '{Genre}', '{dt.ToString("s")}');",
                                sqlCnx);
                        }
                    }
                }
            } catch (SqlCeException x)
            {
                // Only SqlCeException is handled here; the error is logged with the key so the
                // failing entry can be identified.
                log.Error("ReadDateTimeFromVersion " + Genre, x);
                _DBError = true;
                // After a database error the caller receives a time five minutes ahead rather than
                // a time in the past.
                dt = DateTime.UtcNow.AddMinutes(5);
            }

            return dt;
        }

        /// <summary>
        /// Writes the date as "s" text so ReadDateTimeFromVersionAsync can parse it back exactly.
        /// It issues an UPDATE only, so no row is added for a key that was never read.
        /// </summary>
        async Task<bool> SaveDateTimeFromVersionAsync(string Genre, DateTime utdDate, SqlCeConnection sqlCnx)
        {
            bool result = await DBUpdater.ExecuteNonQueryAsync(
                $"UPDATE [Version] SET [Valeur] = '{utdDate.ToString("s")}' " +
                $"WHERE [Genre]='{Genre}';",
                sqlCnx);
            // A failed save raises the sticky flag in addition to returning false.
            if (!result) _DBError = true;
            return result;
        }

        /// <summary>
        /// Looks up a buyer by user id and creates one when none exists. The Guid is generated
        /// before the query; it is returned unchanged only when no row matched and it became the
        /// new row's Id, and otherwise it is replaced by the stored Id.
        /// </summary>
        internal async Task<Guid> GetBuyerFromEbayUserIdAsync(string userID, SqlCeConnection sqlCnx)
        {
            Guid buyerAccountId = Guid.NewGuid();
            using (SqlCeCommand cmdSelect = new SqlCeCommand
                    ($"select Id From Buyers where UserID = @UserID", sqlCnx)) {
                // UserID is bound as an NVarChar(96) parameter, so the value is never spliced into
                // the SQL text.
                SqlCeParameter paramUserID = new SqlCeParameter("@UserID", SqlDbType.NVarChar, 96)
                { Value = userID };
                cmdSelect.Parameters.Add(paramUserID);

                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    // The first matching row wins if several buyers share a UserID.
                    if (reader.Read())
                    {
                        buyerAccountId = reader.GetGuid(0);
                    } else
                    {
                        // New buyer: the insert runs synchronously while the reader on the same
                        // connection is still open and uses the Guid created at the start of the
                        // method.
                        using (SqlCeCommand cmdInsert = new SqlCeCommand
                          ($"INSERT INTO [Buyers] ([Id], [UserID]) VALUES ( @buyerAccountId, @UserID)", sqlCnx)) {
                            SqlCeParameter paramID = new SqlCeParameter("@UserID", SqlDbType.NVarChar, 96)
                            { Value = userID };
                            cmdInsert.Parameters.Add(paramID);

                            SqlCeParameter paramAccountID = new SqlCeParameter("@buyerAccountId", SqlDbType.UniqueIdentifier)
                            { Value = buyerAccountId };
                            cmdInsert.Parameters.Add(paramAccountID);

                            cmdInsert.ExecuteNonQuery();
                        }
                    }
                }
            }

            return buyerAccountId;
        }

        /// <summary>
        /// Returns the ADDCARD value from the Version table, or "INACTIVE" when the key is missing.
        /// In that case an INACTIVE row is also inserted so that SaveAddCardStatusAsync, which only
        /// updates, finds a row afterwards.
        /// </summary>
        internal async Task<string> ReadAddCardStatusAsync(SqlCeConnection sqlCnx)
        {
            string AddCardStatus = "INACTIVE";
            using (SqlCeCommand cmdSelect = new SqlCeCommand
                    ("select Genre, Valeur From Version where Genre = 'ADDCARD'", sqlCnx)) {
                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    if (reader.Read())
                    {
                        // The stored text is returned as is, with no check against a list of
                        // allowed values.
                        AddCardStatus = reader.GetString(1);
                    } else {
                        DBUpdater.ExecuteNonQuery(
                        "INSERT INTO [Version] ([Genre], [Valeur]) VALUES ( 'ADDCARD', 'INACTIVE');",
                        sqlCnx);
                    }
                }
            }

            return AddCardStatus;
        }

        /// <summary>
        /// Single quotes are doubled so the value can sit inside a SQL string literal; for example
        /// O'K is written as 'O''K'. A null status becomes an empty interpolation, so Valeur is set
        /// to an empty string.
        /// </summary>
        internal async Task<bool> SaveAddCardStatusAsync(string addCardstatus, SqlCeConnection sqlCnx)
        {
            return await DBUpdater.ExecuteNonQueryAsync(
                $"UPDATE [Version] SET [Valeur] = '{addCardstatus?.Replace("'", "''")}' " +
                "WHERE [Genre]='ADDCARD';",
                sqlCnx);
        }

        /// <summary>
        /// Adds one row to Added for each listing placed. Dt is local time from DateTime.Now, not
        /// UTC, so CountAddedLastMonthAsync and ListingCntSinceDateAsync compare against local
        /// times.
        /// </summary>
        internal async Task ListingAddAsync(Guid card, string eBayID, SqlCeConnection sqlCnx)
        {
            using (SqlCeCommand cmdInsert = new SqlCeCommand
                    ("INSERT INTO [Added] ([Dt], [Card], [EbayID]) VALUES ( @Dt, @Card, @EbayID)", sqlCnx)) {
                SqlCeParameter paramDtAdded = new SqlCeParameter("@Dt", SqlDbType.DateTime)
                { Value = DateTime.Now };
                cmdInsert.Parameters.Add(paramDtAdded);

                SqlCeParameter paramCard = new SqlCeParameter("@Card", SqlDbType.UniqueIdentifier)
                { Value = card };
                cmdInsert.Parameters.Add(paramCard);

                SqlCeParameter paramEB = new SqlCeParameter("@EbayID", SqlDbType.NVarChar, 16)
                { Value = eBayID };
                cmdInsert.Parameters.Add(paramEB);

                await cmdInsert.ExecuteNonQueryAsync();
            }
        }


        /// <summary>
        /// Returns the card Guid of the first Added row with this listing id, or Guid.Empty when
        /// there is none. RenewGoodTillCancelledAsync inserts further Added rows with the same id,
        /// so several rows can match and the one read first is returned, with no ordering applied.
        /// </summary>
        internal async Task<Guid> FindAddedCardFromEBItemIdAsync(string eBayID, SqlCeConnection sqlCnx)
        {
            Guid CardGuid = Guid.Empty;
            using (SqlCeCommand cmdSelect = new SqlCeCommand("SELECT [Card] FROM [Added] WHERE [EbayID]=@EbayID", sqlCnx)) {
                SqlCeParameter param1 = new SqlCeParameter("@EbayID", SqlDbType.NVarChar, 16)
                { Value = eBayID };
                cmdSelect.Parameters.Add(param1);

                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    if (reader.Read())
                    {
                        CardGuid = reader.GetGuid(0);
                    }
                }
            }

            return CardGuid;
        }

        /// <summary>
        /// Counts Added rows per calendar day since about a month ago. CONVERT style 112 renders Dt
        /// as eight characters, year then month then day, so grouping on that text groups by local
        /// day. Days with no rows are missing from the result rather than reported as zero.
        /// </summary>
        internal async Task<AddedByDate[]> CountAddedLastMonthAsync(SqlCeConnection sqlCnx)
        {
            List<AddedByDate> lad = new List<AddedByDate>();
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    "SELECT CONVERT(nvarchar(8), [Dt], 112) ,Count([Id]) FROM [Added] " +
                    " Where [dt] > @DtMin " +
                    " Group by CONVERT(nvarchar(8), [Dt], 112)", sqlCnx)) {
                SqlCeParameter paramDtMin = new SqlCeParameter("@DtMin", SqlDbType.DateTime)
                { Value = DateTime.Now.Date.AddMonths(-1).AddDays(1) };
                cmdSelect.Parameters.Add(paramDtMin);

                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    while (reader.Read())
                    {
                        AddedByDate ad = new AddedByDate();
                        string ds = reader.GetString(0);
                        // Splits the eight-character day key at fixed positions: characters 0-3
                        // give the year, 4-5 the month and 6-7 the day.
                        ad.dt = new DateTime(Util.Parse(ds.Substring(0, 4)), Util.Parse(ds.Substring(4, 2)), Util.Parse(ds.Substring(6, 2)));
                        ad.cnt = reader.GetInt32(1);
                        lad.Add(ad);
                    }
                }
            }

            return lad.ToArray();
        }

        /// <summary>
        /// Counts Added rows strictly after dt. Added.Dt holds local time, so dt should be local as
        /// well for the count to line up.
        /// </summary>
        internal async Task<int> ListingCntSinceDateAsync(DateTime dt, SqlCeConnection sqlCnx)
        {
            int cnt = 0;
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    "SELECT count([Id]) as CntAdded FROM [Added]" +
                    " WHERE [Dt] > @DaysAgo", sqlCnx)) {
                SqlCeParameter paramDays = new SqlCeParameter("@DaysAgo", SqlDbType.DateTime)
                { Value = dt };
                cmdSelect.Parameters.Add(paramDays);

                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    if (reader.Read())
                    {
                        // COUNT returns one row even on an empty table, so the result there is 0.
                        cnt = reader.GetInt32(0);
                    }
                }
            }

            return cnt;
        }
        /// <summary>
        /// Counts listings whose status is FIXED or AUCTION, written here as literals rather than
        /// through the eBayStatus constants used by other queries.
        /// </summary>
        internal async Task<int> ListingCntTotalAsync(SqlCeConnection sqlCnx)
        {
            int cnt = 0;
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    "SELECT count([Id]) as CntAdded FROM [Listings] WHERE Status in ('FIXED', 'AUCTION')", sqlCnx)) {
                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    if (reader.Read())
                    {
                        cnt = reader.GetInt32(0);
                    }
                }
            }

            return cnt;
        }

        /// <summary>
        /// Removes every Listings row for the card's Guid. No transaction is attached, so the
        /// delete takes effect on its own.
        /// </summary>
        internal async Task ExportDeleteFromDatabaseAsync(Card card, SqlCeConnection sqlCnx)
        {
            var param0 = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);
            using (SqlCeCommand cmdEbay = new SqlCeCommand("DELETE From Listings where CardId=@Guid", sqlCnx)) {
                cmdEbay.Parameters.Add(param0);
                // The value is assigned after the parameter is added, which works because the
                // command keeps a reference to the same parameter object.
                param0.Value = card.guid;

                await cmdEbay.ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// Unpacks the task's resource id, definition and details and delegates to the overload
        /// below.
        /// </summary>
        internal async Task UpsertEbayTaskAsync(eBayTask ebt, SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            await UpsertEbayTaskAsync(ebt.resId, ebt.eBayTaskDef, ebt.Details, trans, sqlCnx);
        }

        /// <summary>
        /// Keeps at most one Operations row per card: an existence check by CardGuid, then an
        /// UPDATE or INSERT. The check runs outside trans while the write is enlisted in it. Ticks
        /// is stamped from DateTime.Now.Ticks on every call; TaskIsDoneAsync deletes only on a
        /// matching Ticks, so a task upserted again after being read survives the older task's
        /// completion.
        /// </summary>
        internal async Task UpsertEbayTaskAsync(Guid CardGuid, string ebTask, string details, SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            log.Info($"Ebay Task Added {ebTask}:{CardGuid}");

            SqlCeCommand cmdSelect = null;
            SqlCeCommand cmdUpdate = null;
            SqlCeCommand cmdInsert = null;

            SqlCeParameter paramCard = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier)
            { Value = CardGuid };
            // The task code is bound as NVarChar(8).
            SqlCeParameter paramTask = new SqlCeParameter("@Task", SqlDbType.NVarChar, 8)
            { Value = ebTask };
            SqlCeParameter paramTicks = new SqlCeParameter("@Ticks", SqlDbType.BigInt)
            { Value = DateTime.Now.Ticks };
            SqlCeParameter paramDet = new SqlCeParameter("@Details", SqlDbType.NVarChar, 2046);
            // Null and empty details are both stored as NULL, so the two cannot be told apart when
            // the row is read back.
            if (string.IsNullOrEmpty(details))
            {
                paramDet.Value = DBNull.Value;
            } else
            {
                paramDet.Value = details;
            }

            bool found = false;
            // The match is on CardGuid alone, so a new task for a card replaces whatever task type
            // was pending for it.
            cmdSelect = new SqlCeCommand("Select CardGuid From [Operations] where CardGuid = @CardId", sqlCnx);
            try {
                cmdSelect.Parameters.Add(paramCard);
                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    if (reader.Read())
                    {
                        found = true;
                    }
                }
            } finally {
                // The select is disposed before the variable is reused for the write command.
                cmdSelect?.Dispose();
            }

            if (found)
            {
                // cmdSelect is pointed at the update command so that the finally block disposes
                // the update command.
                cmdSelect = cmdUpdate = new SqlCeCommand("UPDATE [Operations] SET [Task]=@Task, [Ticks]=@Ticks, " +
                    "[Details]=@Details Where [CardGuid]=@CardId", sqlCnx);
                try {
                    cmdUpdate.Transaction = trans;
                    cmdUpdate.Parameters.Add(paramCard);
                    cmdUpdate.Parameters.Add(paramTask);
                    cmdUpdate.Parameters.Add(paramTicks);
                    cmdUpdate.Parameters.Add(paramDet);
                    await cmdUpdate.ExecuteNonQueryAsync();
                } finally {
                    cmdSelect?.Dispose();
                }
            } else {

                // No row yet for this card: insert one, again aliased through cmdSelect so the
                // finally block disposes it.
                cmdSelect = cmdInsert = new SqlCeCommand(
                $"INSERT INTO [Operations] ([CardGuid], [Task], [Ticks], [Details])" +
                    $" VALUES ( @CardId, @Task, @Ticks, @Details);", sqlCnx);

                try {
                    cmdInsert.Transaction = trans;
                    cmdInsert.Parameters.Add(paramCard);
                    cmdInsert.Parameters.Add(paramTask);
                    cmdInsert.Parameters.Add(paramTicks);
                    cmdInsert.Parameters.Add(paramDet);
                    await cmdInsert.ExecuteNonQueryAsync();
                } finally {
                    cmdSelect?.Dispose();
                }
            }
        }

        /// <summary>
        /// Keeps one LMSOperations row per card with a retry counter. The first call inserts
        /// Attempts = 1 along with TaskId and CreatedOn; each later call only increments Attempts,
        /// so TaskId and CreatedOn keep their first values. The lookup runs outside trans and the
        /// write inside it.
        /// </summary>
        internal async Task UpsertLMSEbayOperationsTaskAsync(string taskId, Guid cardGuid, SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            log.Info($"LMS eBay Task Added. taskId:{taskId}: carGuid{cardGuid}");

            SqlCeCommand cmdSelect = null;
            SqlCeCommand cmdUpdate = null;
            SqlCeCommand cmdInsert = null;

            SqlCeParameter paramTask = new SqlCeParameter("@TaskId", SqlDbType.NVarChar, 100)
            { Value = taskId };
            SqlCeParameter paramCard = new SqlCeParameter("@CardGuid", SqlDbType.UniqueIdentifier)
            { Value = cardGuid };
            SqlCeParameter paramCreatedOn = new SqlCeParameter("@CreatedOn", SqlDbType.DateTime)
            { Value = DateTime.Now };
            SqlCeParameter paramAttempts = new SqlCeParameter("@Attempts", SqlDbType.Int)
            { Value = 1 };

            bool found = false;
            // Starting value for the counter; it is replaced by the stored count when a row
            // exists.
            int attempts = 1;
            cmdSelect = new SqlCeCommand("Select Attempts From [LMSOperations] where CardGuid = @CardGuid", sqlCnx);
            try {
                cmdSelect.Parameters.Add(paramCard);
                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    if (reader.Read())
                    {
                        attempts = reader.GetInt32(0);
                        found = true;
                    }
                }
            } finally {
                cmdSelect?.Dispose();
            }

            if (found)
            {
                cmdSelect = cmdUpdate = new SqlCeCommand("UPDATE [LMSOperations] SET [Attempts]=@Attempts " +
                    "Where [CardGuid]=@CardGuid", sqlCnx);
                try {
                    // Increment of the stored counter: a row holding 2 attempts is updated to 3.
                    paramAttempts.Value = attempts + 1;
                    cmdUpdate.Transaction = trans;
                    cmdUpdate.Parameters.Add(paramCard);
                    cmdUpdate.Parameters.Add(paramAttempts);
                    await cmdUpdate.ExecuteNonQueryAsync();
                } finally {
                    cmdSelect?.Dispose();
                }
            } else {

                cmdSelect = cmdInsert = new SqlCeCommand(
                $"INSERT INTO [LMSOperations] ([TaskId], [CardGuid], [Attempts], [CreatedOn])" +
                    $" VALUES ( @TaskId, @CardGuid, @Attempts, @CreatedOn);", sqlCnx);

                // The insert binds paramAttempts at its initial value of 1.
                try {
                    cmdInsert.Transaction = trans;
                    cmdInsert.Parameters.Add(paramCard);
                    cmdInsert.Parameters.Add(paramTask);
                    cmdInsert.Parameters.Add(paramAttempts);
                    cmdInsert.Parameters.Add(paramCreatedOn);
                    await cmdInsert.ExecuteNonQueryAsync();
                } finally {
                    cmdSelect?.Dispose();
                }
            }
        }

        /// <summary>
        /// Loads every pending Operations row, ordered by Task text descending. The Ticks read here
        /// must stay on each eBayTask, because TaskIsDoneAsync uses it to delete exactly that
        /// version of the row.
        /// </summary>
        internal async Task<eBayTask[]> GetEbayTasksAsync(SqlCeConnection sqlCnx)
        {
            List<eBayTask> ebts = new List<eBayTask>();

            using (SqlCeCommand cmdSelect = new SqlCeCommand("Select CardGuid, Task, Ticks, Details " +
                                                  "From Operations Order by Task Desc", sqlCnx)) {
                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    while (reader.Read())
                    {
                        // Details (column 3) goes through the helper because the upsert stores
                        // NULL for missing details; Ticks (column 2) is set after construction.
                        eBayTask ebt = new eBayTask(reader.GetGuid(0), reader.GetString(1),
                            LittleDBHelp.StringOrNull(reader, 3));
                        ebt.Ticks = reader.GetInt64(2);
                        ebts.Add(ebt);
                    }
                }
            }

            return ebts.ToArray();
        }

        /// <summary>
        /// Returns every LMSOperations row in database order, with no sorting. CreatedOn is read
        /// with GetDateTime, which throws on a NULL value.
        /// </summary>
        internal async Task<List<LMSEbayOperation>> GetLMSEbayOperationsTaskAsync(SqlCeConnection sqlCnx)
        {
            List<LMSEbayOperation> tasks = new List<LMSEbayOperation>();

            using (SqlCeCommand cmdSelect = new SqlCeCommand("Select [TaskId], [CardGuid], [Attempts], [CreatedOn] " +
                                                  "From [LMSOperations] ", sqlCnx)) {
                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    while (reader.Read())
                    {
                        LMSEbayOperation task = new LMSEbayOperation();
                        task.TaskId = reader.GetString(0);
                        task.CardGuid = reader.GetGuid(1);
                        task.Attempts = reader.GetInt32(2);
                        task.CreatedOn = reader.GetDateTime(3);

                        tasks.Add(task);
                    }
                }
            }

            return tasks;
        }

        /// <summary>
        /// Deletes the card's Operations row only when Ticks still matches the value read earlier.
        /// If the task was re-upserted in the meantime the delete affects no rows and the newer
        /// task stays queued.
        /// </summary>
        internal async Task TaskIsDoneAsync(eBayTask ebt, SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            log.Info($"Ebay Task Done {ebt.eBayTaskDef}:{ebt.resId}");

            using (SqlCeCommand cmdSelect = new SqlCeCommand("Delete From Operations where CardGuid=@CardId and Ticks=@Ticks", sqlCnx)) {
                SqlCeParameter paramCard = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier)
                { Value = ebt.resId };
                SqlCeParameter paramTicks = new SqlCeParameter("@Ticks", SqlDbType.BigInt)
                { Value = ebt.Ticks };
                cmdSelect.Parameters.Add(paramCard);
                cmdSelect.Parameters.Add(paramTicks);
                cmdSelect.Transaction = trans;

                await cmdSelect.ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// Deletes the card's LMSOperations row whatever its TaskId or attempt count, inside trans.
        /// </summary>
        internal async Task LMSTaskIsDoneAsync(Guid cardGuid, SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                "Delete From [LMSOperations] where CardGuid=@CardGuid ", sqlCnx)) {
                SqlCeParameter paramCard = new SqlCeParameter("@CardGuid", SqlDbType.UniqueIdentifier)
                { Value = cardGuid };
                cmdSelect.Parameters.Add(paramCard);
                cmdSelect.Transaction = trans;

                await cmdSelect.ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// Counts listings with status SOON, which is the status SaveEbayDataAsync writes when
        /// called with NotToSoon set.
        /// </summary>
        internal async Task<int> CountPendingAddTaskAsync(SqlCeConnection sqlCnx)
        {

            int cnt = 0;
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    "SELECT count([Id]) as CntPending FROM [Listings]" +
                    " WHERE [Status] = 'SOON'  ", sqlCnx)) {
                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    if (reader.Read())
                    {
                        cnt = reader.GetInt32(0);
                    }
                }
            }

            return cnt;
        }
        /// <summary>
        /// Counts pending Operations rows. COUNT always yields a row, so the -1 default survives
        /// only if the reader returns nothing.
        /// </summary>
        internal async Task<int> CountWaitOperationsAsync(SqlCeConnection sqlCnx)
        {

            int cnt = -1;
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    "SELECT Count(CardGuid) FROM Operations ", sqlCnx)) {
                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    if (reader.Read())
                    {
                        cnt = reader.GetInt32(0);
                    }
                }
            }

            return cnt;
        }

        /// <summary>
        /// Updates eBayUUID on every Listings row of the card, inside trans.
        /// </summary>
        internal async Task UpdateEbayUUIDAsync(Guid cardId, string uuid, SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            var param0 = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier) { Value = cardId };
            var param1 = new SqlCeParameter("@uuid", SqlDbType.UniqueIdentifier) { Value = uuid };
            using (SqlCeCommand cmdUpdate = new SqlCeCommand(
                                    $"UPDATE Listings SET [eBayUUID]=@uuid where CardId=@CardId ",
                                    sqlCnx)) {
                cmdUpdate.Transaction = trans;
                cmdUpdate.Parameters.Add(param1);
                cmdUpdate.Parameters.Add(param0);

                await cmdUpdate.ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// Updates eBayId on every Listings row of the card, inside trans; the NVarChar parameter
        /// is declared without a size.
        /// </summary>
        internal async Task UpdateEbayIdAsync(Guid cardId, string eBayId, SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            var param0 = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier) { Value = cardId };
            var param1 = new SqlCeParameter("@eBayId", SqlDbType.NVarChar) { Value = eBayId };
            using (SqlCeCommand cmdUpdate = new SqlCeCommand(
                                    $"UPDATE Listings SET [eBayId]=@eBayId where CardId=@CardId ",
                                    sqlCnx)) {
                cmdUpdate.Transaction = trans;
                cmdUpdate.Parameters.Add(param1);
                cmdUpdate.Parameters.Add(param0);

                await cmdUpdate.ExecuteNonQueryAsync();
            }
        }


        /// <summary>
        /// Sets Status on the single row with this Id, inside trans. A null status is stored as an
        /// empty string, not as NULL.
        /// </summary>
        internal async Task UpdateExpiredStatusAsync(int id, string status, SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            var param0 = new SqlCeParameter("@Id", SqlDbType.Int) { Value = id };
            var param1 = new SqlCeParameter("@Status", SqlDbType.NVarChar, 400) { Value = status ?? string.Empty };
            using (SqlCeCommand cmdUpdate = new SqlCeCommand(
                                    " UPDATE Listings SET [Status]=@Status where Id=@Id ",
                                    sqlCnx)) {
                cmdUpdate.Transaction = trans;
                cmdUpdate.Parameters.Add(param1);
                cmdUpdate.Parameters.Add(param0);

                await cmdUpdate.ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// Marks live listings (Fixed or Auction) whose DtEnd is before utcExpiry as Expired and
        /// stamps DtModif with now in UTC. Rows with negative Duration are left out;
        /// RenewGoodTillCancelledAsync handles the Duration = -1 ones. GetExpiredItemsAsync uses
        /// the same filter, so it must run before this update to see the rows this update changes.
        /// </summary>
        internal async Task UpdateExpiredStatusAsync(DateTime utcExpiry, SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            var param0 = new SqlCeParameter("@DtEnd", SqlDbType.DateTime) { Value = utcExpiry };
            var param1 = new SqlCeParameter("@DtModif", SqlDbType.DateTime) { Value = DateTime.UtcNow };
            using (SqlCeCommand cmdUpdate = new SqlCeCommand(
                                    $"UPDATE Listings SET [Status]='{eBayStatus.Expired}', [DtModif]=@DtModif " +
                                    $"where Status in ('{eBayStatus.Fixed}','{eBayStatus.Auction}') and " +
                                    $"DtEnd < @DtEnd and Duration >= 0",
                                    sqlCnx)) {
                cmdUpdate.Transaction = trans;
                cmdUpdate.Parameters.Add(param0);
                cmdUpdate.Parameters.Add(param1);

                await cmdUpdate.ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// Returns the listings that UpdateExpiredStatusAsync(DateTime, ...) would expire, using
        /// the same WHERE clause. Status is set to Expired on the objects only; the database rows
        /// keep Fixed or Auction until that update runs.
        /// </summary>
        internal async Task<eBayCard[]> GetExpiredItemsAsync(DateTime utcExpiry, SqlCeConnection sqlCnx)
        {
            List<eBayCard> expired = new List<eBayCard>();
            var param0 = new SqlCeParameter("@DtEnd", SqlDbType.DateTime) { Value = utcExpiry };
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                                    $"Select Id, CardId, eBayId, eBayUUID, DtStart, DtEnd, Fees, DtModif From Listings " +
                                    $"where Status in ('{eBayStatus.Fixed}','{eBayStatus.Auction}') and " +
                                    $"DtEnd < @DtEnd and Duration >= 0", sqlCnx)) {
                cmdSelect.Parameters.Add(param0);

                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    while (reader.Read())
                    {
                        var c = new Card(reader.GetGuid(1));
                        eBayCard ebc = new eBayCard(c);

                        {
                            ebc.dbId = reader.GetInt32(0);
                            // eBayId, DtStart, DtEnd and DtModif can be NULL and are only copied
                            // when present, leaving the eBayCard defaults otherwise.
                            if (reader[2] != DBNull.Value)
                            {
                                ebc._eB_Id = reader.GetString(2);
                            }
                            // eBayUUID, Fees and the other columns read without a NULL check must
                            // hold values, or the typed getters throw.
                            ebc._eB_uuid = reader.GetGuid(3);
                            if (reader[4] != DBNull.Value)
                            {
                                ebc._eB_Start = reader.GetDateTime(4);
                            }
                            if (reader[5] != DBNull.Value)
                            {
                                ebc._eB_End = reader.GetDateTime(5);
                            }
                            ebc._eB_Fees = reader.GetDouble(6);
                            ebc.status = eBayStatus.Expired;
                            if (reader[7] != DBNull.Value)
                            {
                                ebc._dtModif = reader.GetDateTime(7);
                            }
                            expired.Add(ebc);
                        }
                    }
                }
            }

            return expired.ToArray();
        }

        /// <summary>
        /// Saves a batch of cards to Listings: a card with dbId 0 is inserted and any other card
        /// updates its row by Id. The parameter objects are created once, refilled for each card,
        /// attached to a fresh command and detached again. Every row in the batch gets the same
        /// DtModif and the same ListingGroupId. With NotToSoon set, cards already active are
        /// skipped and the rest are stored with status Soon.
        /// </summary>
        internal async Task SaveEbayDataAsync(IEnumerable<eBayCard> ebcs, bool NotToSoon, EBTitleManager EBTM,
            Guid? paramListingGroupValue, SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            var paramID = new SqlCeParameter("@Id", SqlDbType.Int);
            var paramCard = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier);
            var paramEB = new SqlCeParameter("@eBayId", SqlDbType.NVarChar, 20);
            var paramUUID = new SqlCeParameter("@uuid", SqlDbType.UniqueIdentifier);
            var paramDS = new SqlCeParameter("@DtStart", SqlDbType.DateTime);
            var paramDE = new SqlCeParameter("@DtEnd", SqlDbType.DateTime);
            var paramF = new SqlCeParameter("@Fees", SqlDbType.Float);
            var paramS = new SqlCeParameter("@Status", SqlDbType.NVarChar, 400);
            var paramM = new SqlCeParameter("@DtModif", SqlDbType.DateTime);
            var paramT = new SqlCeParameter("@Title", SqlDbType.NVarChar, 80);
            var paramCrc = new SqlCeParameter("@Crc32", SqlDbType.Int);
            var paramTrId = new SqlCeParameter("@TrId", SqlDbType.NVarChar, 19);
            var paramSite = new SqlCeParameter("@Site", SqlDbType.Int);
            var paramCurc = new SqlCeParameter("@Currency", SqlDbType.Int);
            var paramFlag = new SqlCeParameter("@Flag", SqlDbType.Int);
            var paramSS = new SqlCeParameter("@Scheduled", SqlDbType.DateTime);
            var paramDura = new SqlCeParameter("@Duration", SqlDbType.SmallInt);
            var paramShippingConfig = new SqlCeParameter("@ShippingConfig", SqlDbType.NVarChar, 4000);
            var paramListingGroup = new SqlCeParameter("@ListingGroup", SqlDbType.UniqueIdentifier);

            // One timestamp for the whole batch, taken before the loop, so all rows saved in this
            // call share the same DtModif.
            paramM.Value = DateTime.UtcNow;


            foreach (eBayCard ebc in ebcs)
            {
                // When NotToSoon is set, cards whose status eBayStatus.IsEbayActive accepts are
                // left untouched.
                if (NotToSoon && NotToSoon && eBayStatus.IsEbayActive(ebc.status)) continue;

                paramEB.Value = LittleDBHelp.StringOrDBNull(ebc._eB_Id);
                paramDS.Value = LittleDBHelp.DateTimeOrDBNull(ebc._eB_Start);
                paramDE.Value = LittleDBHelp.DateTimeOrDBNull(ebc._eB_End);
                paramF.Value = ebc._eB_Fees;
                // Status written is Soon when NotToSoon is set, otherwise the card's own status.
                paramS.Value = NotToSoon ? eBayStatus.Soon : ebc.status;
                paramUUID.Value = ebc._eB_uuid;

                string tit;
                // With no card or an empty description, the title already on the listing is kept;
                // otherwise EBTM builds it from the card.
                if ((ebc.card == null || string.IsNullOrEmpty(ebc.card.description)))
                {
                    tit = ebc.existingCardTitle;
                } else
                {
                    tit = EBTM.eBayTitle(ebc.card);
                }

                paramT.Value = tit;
                // The unsigned CRC is stored in an Int column through an unchecked cast, so values
                // above int.MaxValue become negative; for example 0xFFFFFFFF is stored as -1.
                // GetActiveTitlesCrc32Async casts back to uint and gets the original value.
                paramCrc.Value = (int)EBTitleManager.eBayTitleCrc32(tit);
                paramSite.Value = ebc._eB_SiteCode;
                paramCurc.Value = ebc._eB_Currency;
                paramFlag.Value = ebc.Flag;
                paramSS.Value = LittleDBHelp.DateTimeOrDBNull(ebc._ScheduledStart);
                // Duration is narrowed to SmallInt. A value of -1 marks the rows that
                // RenewGoodTillCancelledAsync extends and that the expiry queries skip.
                paramDura.Value = (short)ebc.Duration;
                paramShippingConfig.Value = LittleDBHelp.StringOrDBNull(ebc.ShippingConfig);
                paramListingGroup.Value = LittleDBHelp.GuidOrDBNull(paramListingGroupValue);

                // A dbId of 0 means the card has no Listings row yet.
                if (ebc.dbId == 0)
                {
                    using (SqlCeCommand scc_si =
                            new SqlCeCommand($"INSERT INTO [Listings] " +
                                                $"([CardId], [eBayId], [eBayUUID], [DtStart], [DtEnd], " +
                                                $"[Fees], [Status], [DtModif], " +
                                                $"[Title], [TitleCrc32], " +
                                                $"[Site], [Currency], [Flag], [Scheduled], [Duration], " +
                                                $"[ShippingConfig], [ListingGroupId]) VALUES " +
                                                $"( @CardId, @eBayId, @uuid, @DtStart, @DtEnd, @Fees, " +
                                                $"@Status, @DtModif, " +
                                                $"@Title, @Crc32, " +
                                                $"@Site, @Currency, @Flag, @Scheduled, @Duration, " +
                                                $"@ShippingConfig, " +
                                                $"@ListingGroup);")) {
                        // The command was built from text alone, so its connection and transaction
                        // are set here.
                        scc_si.Connection = sqlCnx;
                        scc_si.Transaction = trans;
                        scc_si.Parameters.Clear();
                        scc_si.Parameters.Add(paramCard);
                        scc_si.Parameters.Add(paramEB);
                        scc_si.Parameters.Add(paramUUID);
                        scc_si.Parameters.Add(paramDS);
                        scc_si.Parameters.Add(paramDE);
                        scc_si.Parameters.Add(paramF);
                        scc_si.Parameters.Add(paramS);
                        scc_si.Parameters.Add(paramM);
                        scc_si.Parameters.Add(paramT);
                        scc_si.Parameters.Add(paramCrc);

                        scc_si.Parameters.Add(paramSite);
                        scc_si.Parameters.Add(paramCurc);
                        scc_si.Parameters.Add(paramFlag);
                        scc_si.Parameters.Add(paramSS);
                        scc_si.Parameters.Add(paramDura);
                        scc_si.Parameters.Add(paramShippingConfig);
                        scc_si.Parameters.Add(paramListingGroup);

                        // CardId is filled only for inserts, so an insert needs ebc.card to be
                        // non-null even though the title fallback above accepts a null card.
                        paramCard.Value = ebc.card.guid;
                        await scc_si.ExecuteNonQueryAsync();
                        // Detaches the shared parameter objects so the next iteration can attach
                        // them to a new command.
                        scc_si.Parameters.Clear();
                    }
                } else
                {

                    // Existing row: every listing column except CardId is rewritten, and TrId is
                    // also set here, unlike on the insert path.
                    using (SqlCeCommand scc_si =
                            new SqlCeCommand($"UPDATE Listings " +
                                                $"SET [eBayId]=@eBayId, [eBayUUID]=@uuid, [DtStart]=@DtStart, [DtEnd]=@DtEnd, [Fees]=@Fees, [Status]=@Status, " +
                                                $"[DtModif]=@DtModif, [Title]=@Title, " +
                                                $"[TitleCrc32]=@Crc32, [TrId]=@TrId, " +
                                                $"[Site]=@Site, [Currency]=@Currency, [Flag]=@Flag, " +
                                                $"[Scheduled]=@Scheduled, [Duration]=@Duration, " +
                                                $"[ShippingConfig]=@ShippingConfig, [ListingGroupId]=@ListingGroup " +
                                                $"Where Id=@Id")) {

                        scc_si.Connection = sqlCnx;
                        scc_si.Transaction = trans;
                        scc_si.Parameters.Clear();
                        scc_si.Parameters.Add(paramEB);
                        scc_si.Parameters.Add(paramUUID);
                        scc_si.Parameters.Add(paramDS);
                        scc_si.Parameters.Add(paramDE);
                        scc_si.Parameters.Add(paramF);
                        scc_si.Parameters.Add(paramS);
                        scc_si.Parameters.Add(paramM);
                        scc_si.Parameters.Add(paramID);
                        scc_si.Parameters.Add(paramT);
                        scc_si.Parameters.Add(paramCrc);

                        scc_si.Parameters.Add(paramSite);
                        scc_si.Parameters.Add(paramCurc);
                        scc_si.Parameters.Add(paramFlag);
                        scc_si.Parameters.Add(paramSS);
                        scc_si.Parameters.Add(paramDura);
                        scc_si.Parameters.Add(paramShippingConfig);
                        scc_si.Parameters.Add(paramListingGroup);
                        // An empty or null transaction id is stored as NULL.
                        if (string.IsNullOrEmpty(ebc._eB_TrId))
                        {
                            paramTrId.Value = DBNull.Value;
                        } else
                        {
                            paramTrId.Value = ebc._eB_TrId;
                        }
                        scc_si.Parameters.Add(paramTrId);

                        paramID.Value = ebc.dbId;
                        await scc_si.ExecuteNonQueryAsync();
                        scc_si.Parameters.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the status of each card in place from its Listings row, reusing one command
        /// and changing only the CardId value. A card with no row keeps its current status; with
        /// several rows, the first one read wins.
        /// </summary>
        internal async Task UpdateStatusesAsync(List<eBayCard> ebfStatus, SqlCeConnection sqlCnx)
        {
            SqlCeParameter param0 = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier);
            using (SqlCeCommand cmdSelect = new SqlCeCommand("Select Status From Listings where CardId = @CardId", sqlCnx)) {
                cmdSelect.Parameters.Add(param0);
                foreach (eBayCard ebc in ebfStatus)
                {
                    param0.Value = ebc.card.guid;
                    using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                        if (reader.Read())
                        {
                            ebc.status = reader.GetString(0);
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Builds a filtered Listings query. The date range applies to DtModif or DtEnd and
        /// includes both ends. An empty status, Site -1 and Duration 0 each mean no filter on that
        /// column. Each title term adds a further LIKE condition. Rows are sorted by the chosen
        /// date, newest first, or by eBayId ascending.
        /// </summary>
        internal async Task<eBayCard[]> GetEbayDataMoreAsync(DateTime utcFrom, DateTime utcTo,
            string status, int Site, int Duration, bool filterModDate, bool sortDate, string[] title, SqlCeConnection sqlCnx)
        {
            List<eBayCard> ebcs = new List<eBayCard>();
            using (SqlCeCommand cmdSelect = new SqlCeCommand()) {
                SqlCeParameter paramFrom = new SqlCeParameter("@DtFrom", SqlDbType.DateTime) { Value = utcFrom };
                SqlCeParameter paramTo = new SqlCeParameter("@DtTo", SqlDbType.DateTime) { Value = utcTo };
                cmdSelect.Parameters.Add(paramFrom);
                cmdSelect.Parameters.Add(paramTo);
                // The column name comes from one of two fixed literals, so only those names are
                // ever joined into the SQL text.
                string paramDate = filterModDate ? "DtModif" : "DtEnd";

                string req = "Select Id, CardId, eBayId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, Title, TrId, " +
                                        "Site, Currency, Flag, Scheduled, Duration, ShippingConfig, ListingGroupId " +
                    "From Listings where " + paramDate + " >= @DtFrom and " + paramDate + " <= @DtTo";
                if (!string.IsNullOrEmpty(status))
                {
                    // Status is bound as NVarChar(10) and matched exactly.
                    SqlCeParameter paramStatus = new SqlCeParameter("@Status", SqlDbType.NVarChar, 10);
                    req += " and Status=@Status";
                    paramStatus.Value = status;
                    cmdSelect.Parameters.Add(paramStatus);
                }

                if (Site != -1)
                {
                    // A site filter also accepts rows whose Site was shifted by
                    // eBayCard.SITECHANGED; for Site = s, rows with s or with s + SITECHANGED
                    // match.
                    req += " and (Site=@Site or Site=@SiteK)";

                    SqlCeParameter paramSite = new SqlCeParameter("@Site", SqlDbType.Int);
                    paramSite.Value = Site;
                    cmdSelect.Parameters.Add(paramSite);

                    SqlCeParameter paramSiteK = new SqlCeParameter("@SiteK", SqlDbType.Int);
                    paramSiteK.Value = Site + eBayCard.SITECHANGED;
                    cmdSelect.Parameters.Add(paramSiteK);
                }

                if (Duration != 0)
                {
                    SqlCeParameter paramDuration = new SqlCeParameter("@Duration", SqlDbType.SmallInt);
                    req += " and Duration=@Duration";
                    paramDuration.Value = (short)Duration;
                    cmdSelect.Parameters.Add(paramDuration);
                }

                if (title != null)
                {
                    for (int i = 0; i < title.Length; i++)
                    {
                        // Each term gets its own parameter name and is wrapped in %; for terms
                        // "red" and "box" the SQL gains "and Title LIKE @t0 and Title LIKE @t1",
                        // bound to "%red%" and "%box%". The terms are ANDed, and % or _ inside a
                        // term still act as LIKE wildcards.
                        string tit = "@t" + i.ToString();
                        SqlCeParameter paramTitle = new SqlCeParameter(tit, SqlDbType.NVarChar);
                        req += " and Title LIKE " + tit;
                        paramTitle.Value = "%" + title[i] + "%";
                        cmdSelect.Parameters.Add(paramTitle);
                    }
                }
                // With sortDate the same date column used for filtering is sorted newest first;
                // otherwise rows are ordered by eBayId.
                req += " order by " + (sortDate ?
                                                        paramDate + " DESC" :
                                                        "eBayId ASC"
                                                        );

                cmdSelect.CommandText = req;
                cmdSelect.Connection = sqlCnx;
                // The generic reader is cast to SqlCeDataReader for the typed getters used below.
                using (SqlCeDataReader reader = await cmdSelect.ExecuteReaderAsync() as SqlCeDataReader) {
                    while (reader.Read())
                    {
                        var c = new Card(reader.GetGuid(1));
                        eBayCard ebc = new eBayCard(c);
                        {
                            ebc.dbId = reader.GetInt32(0);
                            ebc._eB_Id = LittleDBHelp.StringOrNull(reader, 2);
                            ebc._eB_uuid = reader.GetGuid(3);
                            ebc._eB_Start = LittleDBHelp.DateDimeOrMinValue(reader, 4);
                            ebc._eB_End = LittleDBHelp.DateDimeOrMinValue(reader, 5);
                            ebc._eB_Fees = reader.GetDouble(6);
                            ebc.status = reader.GetString(7);
                            if (reader[8] != DBNull.Value)
                            {
                                ebc._dtModif = reader.GetDateTime(8);
                            }
                            ebc._eB_Title = LittleDBHelp.StringOrNull(reader, 9);
                            if (reader[10] != DBNull.Value)
                            {
                                ebc._eB_TrId = reader.GetString(10);
                            }
                            // Site is copied into both the current and the original site code, so
                            // the two start out equal.
                            ebc._eB_OriSiteCode = ebc._eB_SiteCode = reader.GetInt32(11);
                            ebc._eB_Currency = reader.GetInt32(12);
                            // The stored integer is cast to ListingFlag without a range check.
                            ebc.Flag = (ListingFlag)reader.GetInt32(13);
                            ebc._ScheduledStart = LittleDBHelp.DateDimeOrMinValue(reader, 14);
                            ebc.Duration = reader.GetInt16(15);
                            ebc.ShippingConfig = LittleDBHelp.StringOrNull(reader, 16);
                            ebc.ListingGroupId = LittleDBHelp.GuidOrNull(reader, 17);
                            ebcs.Add(ebc);
                        }
                    }
                }

                cmdSelect.Dispose();
            }

            return ebcs.ToArray();
        }

        /// <summary>
        /// Returns listings modified within the inclusive UTC range, optionally with one exact
        /// status, most recently modified first. The status parameter is always created but is
        /// added to the command only when a status is given, matching the SQL text.
        /// </summary>
        internal async Task<eBayCard[]> GetEbayDataAsync(DateTime utcFrom, DateTime utcTo, string status, SqlCeConnection sqlCnx)
        {
            List<eBayCard> ebcs = new List<eBayCard>();
            SqlCeParameter paramFrom = new SqlCeParameter("@DtFrom", SqlDbType.DateTime) { Value = utcFrom };
            SqlCeParameter paramTo = new SqlCeParameter("@DtTo", SqlDbType.DateTime) { Value = utcTo };
            string req = "Select Id, CardId, eBayId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, Title, TrId, " +
                                        "Site, Currency, Flag, Scheduled, Duration, ShippingConfig, ListingGroupId " +
                "From Listings where DtModif >= @DtFrom and DtModif <= @DtTo";
            SqlCeParameter paramStatus = new SqlCeParameter("@Status", SqlDbType.NVarChar, 10);
            if (!string.IsNullOrEmpty(status))
            {
                req += " and Status=@Status";
                paramStatus.Value = status;
            }
            req += " order by DtModif DESC";
            using (SqlCeCommand cmdSelect = new SqlCeCommand(req, sqlCnx)) {
                cmdSelect.Parameters.Add(paramFrom);
                cmdSelect.Parameters.Add(paramTo);
                if (!string.IsNullOrEmpty(status))
                {
                    cmdSelect.Parameters.Add(paramStatus);
                }

                using (SqlCeDataReader reader = await cmdSelect.ExecuteReaderAsync() as SqlCeDataReader) {
                    while (reader.Read())
                    {
                        var c = new Card(reader.GetGuid(1));
                        eBayCard ebc = new eBayCard(c);
                        {
                            ebc.dbId = reader.GetInt32(0);
                            ebc._eB_Id = LittleDBHelp.StringOrNull(reader, 2);
                            ebc._eB_uuid = reader.GetGuid(3);
                            ebc._eB_Start = LittleDBHelp.DateDimeOrMinValue(reader, 4);
                            ebc._eB_End = LittleDBHelp.DateDimeOrMinValue(reader, 5);
                            ebc._eB_Fees = reader.GetDouble(6);
                            ebc.status = reader.GetString(7);
                            if (reader[8] != DBNull.Value)
                            {
                                ebc._dtModif = reader.GetDateTime(8);
                            }
                            ebc._eB_Title = LittleDBHelp.StringOrNull(reader, 9);
                            if (reader[10] != DBNull.Value)
                            {
                                ebc._eB_TrId = reader.GetString(10);
                            }
                            ebc._eB_OriSiteCode = ebc._eB_SiteCode = reader.GetInt32(11);
                            ebc._eB_Currency = reader.GetInt32(12);
                            ebc.Flag = (ListingFlag)reader.GetInt32(13);
                            ebc._ScheduledStart = LittleDBHelp.DateDimeOrMinValue(reader, 14);
                            ebc.Duration = reader.GetInt16(15);
                            ebc.ShippingConfig = LittleDBHelp.StringOrNull(reader, 16);
                            ebc.ListingGroupId = LittleDBHelp.GuidOrNull(reader, 17);

                            ebcs.Add(ebc);
                        }
                    }
                }
            }

            return ebcs.ToArray();
        }

        /// <summary>
        /// Returns one eBayCard per input card, in the same order and at the same index. Each card
        /// runs its own query and only the first matching row is used. cards is enumerated twice,
        /// once to size the array and once to fill it, so it must yield the same sequence both
        /// times.
        /// </summary>
        internal async Task<eBayCard[]> GetEbayDataAsync(IEnumerable<Card> cards, SqlCeConnection sqlCnx)
        {
            eBayCard[] ebcs = new eBayCard[cards.Count()];
            int idxebc = 0;
            foreach (Card c in cards)
            {
                using (SqlCeCommand cmdSelect = new SqlCeCommand(
                        "Select Id, eBayId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, Title, TrId,  " +
                                                    "Site, Currency, Flag, Scheduled, Duration, ShippingConfig, ListingGroupId " +
                        "From Listings where CardId = @CardId", sqlCnx)) {
                    SqlCeParameter paramID = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier) { Value = c.guid };
                    cmdSelect.Parameters.Add(paramID);
                    // The result slot is filled before the query, so a card with no row still gets
                    // an entry.
                    ebcs[idxebc] = new eBayCard(c);
                    eBayCard ebc = ebcs[idxebc];

                    using (SqlCeDataReader reader = await cmdSelect.ExecuteReaderAsync() as SqlCeDataReader) {
                        if (reader.Read())
                        {
                            {
                                ebc.dbId = reader.GetInt32(0);
                                ebc._eB_Id = LittleDBHelp.StringOrNull(reader, 1);
                                ebc._eB_uuid = reader.GetGuid(2);
                                ebc._eB_Start = LittleDBHelp.DateDimeOrMinValue(reader, 3);
                                ebc._eB_End = LittleDBHelp.DateDimeOrMinValue(reader, 4);
                                ebc._eB_Fees = reader.GetDouble(5);
                                ebc.status = reader.GetString(6);
                                if (reader[7] != DBNull.Value)
                                {
                                    ebc._dtModif = reader.GetDateTime(7);
                                }
                                ebc._eB_Title = LittleDBHelp.StringOrNull(reader, 8);
                                if (reader[9] != DBNull.Value)
                                {
                                    ebc._eB_TrId = reader.GetString(9);
                                }
                                ebc._eB_OriSiteCode = ebc._eB_SiteCode = reader.GetInt32(10);
                                ebc._eB_Currency = reader.GetInt32(11);
                                ebc.Flag = (ListingFlag)reader.GetInt32(12);
                                ebc._ScheduledStart = LittleDBHelp.DateDimeOrMinValue(reader, 13);
                                ebc.Duration = reader.GetInt16(14);
                                ebc.ShippingConfig = LittleDBHelp.StringOrNull(reader, 15);
                                ebc.ListingGroupId = LittleDBHelp.GuidOrNull(reader, 16);
                            }
                        } else {
                            // No Listings row: the entry is marked "NOT", its uuid is set to the
                            // card's Guid, site and currency are set to -1, and dbId keeps its
                            // default.
                            ebc.status = "NOT";
                            ebc._eB_uuid = c.guid;
                            ebc._eB_SiteCode =
                                    ebc._eB_Currency = -1;
                        }
                    }
                    idxebc++;
                }
            }

            return ebcs;
        }

        /// <summary>
        /// Single-card form: wraps the card in a one-item list and returns index 0, so a missing
        /// row yields the "NOT" placeholder, never null.
        /// </summary>
        internal async Task<eBayCard> GetEbayDataAsync(Card c, SqlCeConnection sqlCnx)
        {
            List<Card> l = new List<Card>(1);
            l.Add(c);
            return (await GetEbayDataAsync(l, sqlCnx))[0];
        }

        /// <summary>
        /// Counts listings with status FIXED, AUCTION or SOON, so pending listings are included
        /// along with live ones.
        /// </summary>
        internal async Task<int> GetEbayCartsTotalBySoonFixedAuctionStatusAsync(SqlCeConnection sqlCnx)
        {

            int cnt = 0;
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    "SELECT count([Id]) as CntPending FROM [Listings]" +
                    " WHERE [Status] = 'FIXED' OR [Status] = 'AUCTION' OR [Status] = 'SOON'  ", sqlCnx)) {
                using (SqlCeDataReader reader = await cmdSelect.ExecuteReaderAsync() as SqlCeDataReader) {
                    if (reader.Read())
                    {
                        cnt = reader.GetInt32(0);
                    }
                }
            }

            return cnt;
        }

        /// <summary>
        /// Loads listings whose eBayId is in the list, using one parameter per id. Rows come back
        /// in database order, not list order, and ids with no row are simply absent from the
        /// result.
        /// </summary>
        internal async Task<List<eBayCard>> GetEbayDataFromEbayIDsListAsync(List<string> eBayIds, SqlCeConnection sqlCnx)
        {
            List<eBayCard> items = new List<eBayCard>();

            // Construct the WHERE IN string containing parameters
            string @in = "Select Id, CardId, eBayId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, Title, " +
                          "TrId, Site, Currency, Flag, Scheduled, Duration, ShippingConfig, ListingGroupId " +
                    "From Listings where eBayId IN ({0})";

            // Parameter names are derived from the position in the list; three ids give "@tag0,
            // @tag1, @tag2", which is placed inside the IN parentheses.
            var paramList = eBayIds.Select((s, i) => "@tag" + i.ToString()).ToArray();
            var idsCSV = string.Join(", ", paramList);


            using (SqlCeCommand cmdSelect = new SqlCeCommand(string.Format(@in, idsCSV), sqlCnx)) {
                for (int i = 0; i < paramList.Length; i++)
                {
                    // The ids line up with paramList by index, so the i-th id is bound to @tag{i}.
                    SqlCeParameter param0 = new SqlCeParameter(paramList[i], SqlDbType.NVarChar, 20) { Value = eBayIds[i] };
                    cmdSelect.Parameters.Add(param0);
                }

                using (SqlCeDataReader reader = await cmdSelect.ExecuteReaderAsync() as SqlCeDataReader) {
                    while (reader.Read())
                    {
                        eBayCard ebc = null;
                        {
                            var c = new Card(reader.GetGuid(1));
                            // eBayId is read without a NULL check because the row was matched on a
                            // listed eBayId.
                            ebc = new eBayCard(c, reader.GetString(2));
                            ebc.dbId = reader.GetInt32(0);
                            ebc._eB_uuid = reader.GetGuid(3);
                            ebc._eB_Start = LittleDBHelp.DateDimeOrMinValue(reader, 4);
                            ebc._eB_End = LittleDBHelp.DateDimeOrMinValue(reader, 5);
                            ebc._eB_Fees = reader.GetDouble(6);
                            ebc.status = reader.GetString(7);
                            if (reader[8] != DBNull.Value)
                            {
                                ebc._dtModif = reader.GetDateTime(8);
                            }
                            ebc._eB_Title = LittleDBHelp.StringOrNull(reader, 9);
                            if (reader[10] != DBNull.Value)
                            {
                                ebc._eB_TrId = reader.GetString(10);
                            }
                            ebc._eB_OriSiteCode = ebc._eB_SiteCode = reader.GetInt32(11);
                            ebc._eB_Currency = reader.GetInt32(12);
                            ebc.Flag = (ListingFlag)reader.GetInt32(13);
                            ebc._ScheduledStart = LittleDBHelp.DateDimeOrMinValue(reader, 14);
                            ebc.Duration = reader.GetInt16(15);
                            ebc.ShippingConfig = LittleDBHelp.StringOrNull(reader, 16);
                            ebc.ListingGroupId = LittleDBHelp.GuidOrNull(reader, 17);

                            items.Add(ebc);
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Finds one listing by its uuid passed as text; 36 characters is the length of a Guid in
        /// hyphenated form. This layout places eBayId at column 16 and ListingGroupId at 17, which
        /// differs from the other readers. Returns null when no row matches.
        /// </summary>
        internal async Task<eBayCard> GetEbayDataFromEbayUUIDAsync(string eBayUUID, SqlCeConnection sqlCnx)
        {
            eBayCard ebc = null;
            SqlCeParameter param0 = new SqlCeParameter("@eBayUUID", SqlDbType.NVarChar, 36) { Value = eBayUUID };
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    "Select Id, CardId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, Title, TrId, " +
                                                "Site, Currency, Flag, Scheduled, Duration, ShippingConfig, eBayId, ListingGroupId " +
                    "From Listings where eBayUUID = @eBayUUID", sqlCnx)) {
                cmdSelect.Parameters.Add(param0);

                using (SqlCeDataReader reader = await cmdSelect.ExecuteReaderAsync() as SqlCeDataReader) {
                    if (reader.Read())
                    {
                        var c = new Card(reader.GetGuid(1));
                        // eBayId can be NULL, for example on a listing not yet placed, so the card
                        // is built without an id in that case.
                        if (reader[16] != DBNull.Value)
                        {
                            ebc = new eBayCard(c, reader.GetString(16));
                        } else
                        {
                            ebc = new eBayCard(c);
                        }
                        ebc.dbId = reader.GetInt32(0);
                        ebc._eB_uuid = reader.GetGuid(2);
                        ebc._eB_Start = LittleDBHelp.DateDimeOrMinValue(reader, 3);
                        ebc._eB_End = LittleDBHelp.DateDimeOrMinValue(reader, 4);
                        ebc._eB_Fees = reader.GetDouble(5);
                        ebc.status = reader.GetString(6);
                        if (reader[7] != DBNull.Value)
                        {
                            ebc._dtModif = reader.GetDateTime(7);
                        }
                        ebc._eB_Title = LittleDBHelp.StringOrNull(reader, 8);
                        if (reader[9] != DBNull.Value)
                        {
                            ebc._eB_TrId = reader.GetString(9);
                        }
                        ebc._eB_OriSiteCode = ebc._eB_SiteCode = reader.GetInt32(10);
                        ebc._eB_Currency = reader.GetInt32(11);
                        ebc.Flag = (ListingFlag)reader.GetInt32(12);
                        ebc._ScheduledStart = LittleDBHelp.DateDimeOrMinValue(reader, 13);
                        ebc.Duration = reader.GetInt16(14);
                        ebc.ShippingConfig = LittleDBHelp.StringOrNull(reader, 15);
                        ebc.ListingGroupId = LittleDBHelp.GuidOrNull(reader, 17);
                    }
                }
            }

            return ebc;
        }

        /// <summary>
        /// Same column layout and mapping as the uuid lookup, filtered by CardId given as text;
        /// only the first row is used and null is returned when none matches.
        /// </summary>
        internal async Task<eBayCard> GetEbayDataFromCardIDAsync(string cardId, SqlCeConnection sqlCnx)
        {
            eBayCard ebc = null;
            SqlCeParameter param0 = new SqlCeParameter("@CardId", SqlDbType.NVarChar, 36) { Value = cardId };
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    "Select Id, CardId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, Title, TrId, " +
                                                "Site, Currency, Flag, Scheduled, Duration, ShippingConfig, eBayId, ListingGroupId " +
                    "From Listings where CardId = @CardId", sqlCnx)) {
                cmdSelect.Parameters.Add(param0);

                using (SqlCeDataReader reader = await cmdSelect.ExecuteReaderAsync() as SqlCeDataReader) {
                    if (reader.Read())
                    {
                        var c = new Card(reader.GetGuid(1));
                        if (reader[16] != DBNull.Value)
                        {
                            ebc = new eBayCard(c, reader.GetString(16));
                        } else
                        {
                            ebc = new eBayCard(c);
                        }
                        ebc.dbId = reader.GetInt32(0);
                        ebc._eB_uuid = reader.GetGuid(2);
                        ebc._eB_Start = LittleDBHelp.DateDimeOrMinValue(reader, 3);
                        ebc._eB_End = LittleDBHelp.DateDimeOrMinValue(reader, 4);
                        ebc._eB_Fees = reader.GetDouble(5);
                        ebc.status = reader.GetString(6);
                        if (reader[7] != DBNull.Value)
                        {
                            ebc._dtModif = reader.GetDateTime(7);
                        }
                        ebc._eB_Title = LittleDBHelp.StringOrNull(reader, 8);
                        if (reader[9] != DBNull.Value)
                        {
                            ebc._eB_TrId = reader.GetString(9);
                        }
                        ebc._eB_OriSiteCode = ebc._eB_SiteCode = reader.GetInt32(10);
                        ebc._eB_Currency = reader.GetInt32(11);
                        ebc.Flag = (ListingFlag)reader.GetInt32(12);
                        ebc._ScheduledStart = LittleDBHelp.DateDimeOrMinValue(reader, 13);
                        ebc.Duration = reader.GetInt16(14);
                        ebc.ShippingConfig = LittleDBHelp.StringOrNull(reader, 15);
                        ebc.ListingGroupId = LittleDBHelp.GuidOrNull(reader, 17);
                    }
                }
            }

            return ebc;
        }

        /// <summary>
        /// This layout has no eBayId column, so ListingGroupId sits at column 16 and the id comes
        /// from the argument instead.
        /// </summary>
        internal async Task<eBayCard> GetEbayDataFromEbayIDAsync(string eBayId, SqlCeConnection sqlCnx)
        {
            eBayCard ebc = null;
            SqlCeParameter param0 = new SqlCeParameter("@eBayId", SqlDbType.NVarChar, 20) { Value = eBayId };
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    "Select Id, CardId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, Title, TrId, " +
                                "Site, Currency, Flag, Scheduled, Duration, ShippingConfig, ListingGroupId " +
                    "From Listings where eBayId = @eBayId", sqlCnx)) {
                cmdSelect.Parameters.Add(param0);
                using (SqlCeDataReader reader = await cmdSelect.ExecuteReaderAsync() as SqlCeDataReader) {
                    if (reader.Read())
                    {
                        var c = new Card(reader.GetGuid(1));
                        ebc = new eBayCard(c, eBayId);
                        ebc.dbId = reader.GetInt32(0);
                        ebc._eB_uuid = reader.GetGuid(2);
                        ebc._eB_Start = LittleDBHelp.DateDimeOrMinValue(reader, 3);
                        ebc._eB_End = LittleDBHelp.DateDimeOrMinValue(reader, 4);
                        ebc._eB_Fees = reader.GetDouble(5);
                        ebc.status = reader.GetString(6);
                        if (reader[7] != DBNull.Value)
                        {
                            ebc._dtModif = reader.GetDateTime(7);
                        }
                        ebc._eB_Title = LittleDBHelp.StringOrNull(reader, 8);
                        if (reader[9] != DBNull.Value)
                        {
                            ebc._eB_TrId = reader.GetString(9);
                        }
                        ebc._eB_OriSiteCode = ebc._eB_SiteCode = reader.GetInt32(10);
                        ebc._eB_Currency = reader.GetInt32(11);
                        ebc.Flag = (ListingFlag)reader.GetInt32(12);
                        ebc._ScheduledStart = LittleDBHelp.DateDimeOrMinValue(reader, 13);
                        ebc.Duration = reader.GetInt16(14);
                        ebc.ShippingConfig = LittleDBHelp.StringOrNull(reader, 15);
                        ebc.ListingGroupId = LittleDBHelp.GuidOrNull(reader, 16);
                    }
                }
            }

            return ebc;
        }

        /// <summary>
        /// Finds live or pending listings with the same title. The stored TitleCrc32 narrows the
        /// rows, then a case-insensitive comparison confirms each one, since different titles can
        /// share a CRC. Returns null, not an empty array, when nothing matches; Title must not be
        /// null because it is upper-cased first.
        /// </summary>
        internal async Task<Guid[]> GetCardGuidWithSameTitleAsync(string Title, SqlCeConnection sqlCnx)
        {
            List<Guid> found = null;
            uint crc = Crc32.Compute(Title.ToUpperInvariant());
            SqlCeParameter paramCrc32 = new SqlCeParameter("@Crc32", SqlDbType.Int);
            // Same unchecked uint-to-int cast used when saving, so the value compares equal to the
            // stored Int column.
            paramCrc32.Value = (int)crc;
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    $"Select CardId, Title From Listings where TitleCrc32 = @Crc32 " +
                    $"AND Status in ('{eBayStatus.Fixed}','{eBayStatus.Auction}','{eBayStatus.Soon}')",
                    sqlCnx)) {
                cmdSelect.Parameters.Add(paramCrc32);
                using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                    while (reader.Read())
                    {
                        if (string.Compare(Title, reader.GetString(1), true) == 0)
                        {
                            if (found == null)
                            {
                                found = new List<Guid>();
                            }
                            found.Add(reader.GetGuid(0));
                        }
                    }
                }
            }

            return found?.ToArray();
        }

        /// <summary>
        /// Returns the cached title CRC set, rebuilding it from Fixed, Auction and Soon listings
        /// when refresh is true or on the first call. The same set object is cleared and refilled,
        /// never replaced.
        /// </summary>
        internal async Task<HashSet<uint>> GetActiveTitlesCrc32Async(bool refresh, SqlCeConnection sqlCnx)
        {
            if (_hsEbayTitlesCrc32 == null)
            {
                _hsEbayTitlesCrc32 = new HashSet<uint>();
                // First call: force a load so an empty new set is never returned as if it were
                // current.
                refresh = true;
            }

            if (refresh)
            {
                _hsEbayTitlesCrc32.Clear();

                using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    $"Select TitleCrc32 From Listings where " +
                    $"Status in ('{eBayStatus.Fixed}','{eBayStatus.Auction}','{eBayStatus.Soon}')",
                    sqlCnx)) {
                    using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                        while (reader.Read())
                        {
                            // The cast back to uint undoes the signed storage, so the set holds
                            // the same values eBayTitleCrc32 produced.
                            _hsEbayTitlesCrc32.Add((uint)reader.GetInt32(0));
                        }
                    }
                }
            }

            return _hsEbayTitlesCrc32;
        }

        /// <summary>
        /// Rebuilds Title and TitleCrc32 for listings modified within the last year, using title
        /// rules loaded from an ini file under the application data folder. Listings whose card is
        /// not found are skipped. Each row is updated in its own command without a transaction, so
        /// a failure part-way leaves earlier rows updated.
        /// </summary>
        internal async Task CreateeBayTitlesAsync(DBManager dbMan, SqlCeConnection sqlCnx)
        {
            var paramID = new SqlCeParameter("@Id", SqlDbType.Int);
            var paramT = new SqlCeParameter("@Title", SqlDbType.NVarChar, 80);
            var paramCRC = new SqlCeParameter("@Crc32", SqlDbType.Int, 80);
            // A null status means no status filter, so listings of every status in the range are
            // included.
            eBayCard[] arEBC = await GetEbayDataAsync(DateTime.UtcNow.AddYears(-1), DateTime.UtcNow, null, sqlCnx);
            IniWrapper iw = new IniWrapper("BelvonoEbay", Path.Combine(dbMan.Km.AppDataFolder, @"ebay\ebay.ini"));
            EBTitleManager EBTM = new EBTitleManager(iw);

            foreach (eBayCard ebc in arEBC)
            {
                Card c = dbMan.kdbCards.GetCardFromGuid(ebc.CardGuid, false);
                if (c != null)
                {
                    using (SqlCeCommand scc_u =
                            new SqlCeCommand($"UPDATE Listings SET [Title]=@Title, [TitleCrc32]=@Crc32 Where Id=@Id", sqlCnx)) {
                        scc_u.Parameters.Add(paramID);
                        scc_u.Parameters.Add(paramT);
                        scc_u.Parameters.Add(paramCRC);

                        string tit = EBTM.eBayTitle(c);
                        paramT.Value = tit;
                        // The CRC is cast the same way as in SaveEbayDataAsync, so lookups by CRC
                        // stay consistent with rows saved there.
                        paramCRC.Value = (int)EBTitleManager.eBayTitleCrc32(tit);
                        paramID.Value = ebc.dbId;
                        await scc_u.ExecuteNonQueryAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a ListingGroups row with status "NEW" and a local-time CreatedOn, inside trans;
        /// cnt is stored as given.
        /// </summary>
        internal async Task InsertListingGroupDataAsync(Guid listingGroupId, int cnt,
                                                                                   SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            var paramListingGroupId = new SqlCeParameter("@ListingGroupId", SqlDbType.UniqueIdentifier);
            var paramCnt = new SqlCeParameter("@Cnt", SqlDbType.Int);
            var paramStatus = new SqlCeParameter("@Status", SqlDbType.NVarChar, 3);
            var paramCreatedOn = new SqlCeParameter("@CreatedOn", SqlDbType.DateTime);

            paramListingGroupId.Value = listingGroupId;
            paramCnt.Value = cnt;
            paramStatus.Value = "NEW";
            paramCreatedOn.Value = DateTime.Now;

            using (SqlCeCommand scc_si =
                    new SqlCeCommand($"INSERT INTO [ListingGroups] "
                                        + $"([Id], [Cnt], [Status], [CreatedOn]) VALUES ( @ListingGroupId, @Cnt, @Status, @CreatedOn); "
                                        )) {
                scc_si.Connection = sqlCnx;
                scc_si.Transaction = trans;
                scc_si.Parameters.Clear();
                scc_si.Parameters.Add(paramListingGroupId);
                scc_si.Parameters.Add(paramCnt);
                scc_si.Parameters.Add(paramStatus);
                scc_si.Parameters.Add(paramCreatedOn);

                await scc_si.ExecuteNonQueryAsync();
                scc_si.Parameters.Clear();
            }
        }

        /// <summary>
        /// Loads one listing group by Id, or returns null when none exists.
        /// </summary>
        internal async Task<ListingGroup> GetEbayListingGroupDataByIDAsync(Guid listingGroupeBayId, SqlCeConnection sqlCnx)
        {
            ListingGroup cistingGroup = null;
            SqlCeParameter param0 = new SqlCeParameter("@ListingGroupid", SqlDbType.UniqueIdentifier) { Value = listingGroupeBayId };
            using (SqlCeCommand cmdSelect = new SqlCeCommand(
                    "Select [Id], [Cnt], [Status], [CreatedOn] From [ListingGroups] where Id = @ListingGroupid", sqlCnx)) {
                cmdSelect.Parameters.Add(param0);

                using (SqlCeDataReader reader = await cmdSelect.ExecuteReaderAsync() as SqlCeDataReader) {
                    if (reader.Read())
                    {
                        cistingGroup = new ListingGroup();
                        cistingGroup.Id = reader.GetGuid(0);
                        cistingGroup.Cnt = reader.GetInt32(1);
                        cistingGroup.Status = reader.GetString(2);
                        cistingGroup.CreatedOn = LittleDBHelp.DateDimeOrMinValue(reader, 3);
                    }
                }
            }

            return cistingGroup;
        }

        /// <summary>
        /// Sets Site to 1 on every Listings row, with no filter, and returns DBUpdater's result.
        /// </summary>
        public async Task<bool> AllListingsAreCanadaAsync(SqlCeConnection sqlCnx)
        {
            return await DBUpdater.ExecuteNonQueryAsync(
                $"UPDATE [Listings] SET [Site] = 1;",
                sqlCnx);
        }
        /// <summary>
        /// Renews expired Fixed listings with Duration -1: for each Listings row whose DtEnd is
        /// before now in UTC, it logs an Added row in local time and moves DtEnd 30 days past its
        /// old value. For example, a DtEnd two days in the past becomes 28 days ahead, while one 40
        /// days in the past is still 10 days in the past after one run and is extended again on the
        /// next. The select runs outside trans, the writes inside it.
        /// </summary>
        public async Task RenewGoodTillCancelledAsync(SqlCeTransaction trans, SqlCeConnection sqlCnx)
        {
            using (SqlCeCommand cmdInsert = new SqlCeCommand
                ("INSERT INTO [Added] ([Dt], [Card], [EbayID]) VALUES ( @Dt, @Card, @EbayID)", sqlCnx)) {
                using (SqlCeCommand cmdUpdate = new SqlCeCommand
                                    ($"UPDATE Listings SET [DtEnd]=@DtEnd Where Id=@Id", sqlCnx)) {
                    using (SqlCeCommand cmdSelect = new SqlCeCommand(
                        $"SELECT [Id], [CardId], [EbayID], [DtEnd] FROM [Listings] " +
                        $"WHERE [Status] = '{eBayStatus.Fixed}' AND [DtEnd] < @DtUtcNow AND [Duration] = -1",
                        sqlCnx)) {
                        SqlCeParameter paramDt = new SqlCeParameter("@DtUtcNow", SqlDbType.DateTime)
                        { Value = DateTime.UtcNow };
                        cmdSelect.Parameters.Add(paramDt);

                        using (System.Data.Common.DbDataReader reader = await cmdSelect.ExecuteReaderAsync()) {
                            // The insert and update parameters are created once and their values
                            // replaced for each row read.
                            SqlCeParameter paramDtAdded = new SqlCeParameter("@Dt", SqlDbType.DateTime);
                            cmdInsert.Parameters.Add(paramDtAdded);

                            SqlCeParameter paramCard = new SqlCeParameter("@Card", SqlDbType.UniqueIdentifier);
                            cmdInsert.Parameters.Add(paramCard);

                            SqlCeParameter paramEB = new SqlCeParameter("@EbayID", SqlDbType.NVarChar, 16);
                            cmdInsert.Parameters.Add(paramEB);

                            var paramID = new SqlCeParameter("@Id", SqlDbType.Int);
                            cmdUpdate.Parameters.Add(paramID);

                            var paramDtEnd = new SqlCeParameter("@DtEnd", SqlDbType.DateTime);
                            cmdUpdate.Parameters.Add(paramDtEnd);

                            while (reader.Read())
                            {
                                // Id is read as an int and widened to long for the Int parameter.
                                long id = (long)reader.GetInt32(0);
                                Guid cardId = reader.GetGuid(1);
                                // EbayID is read without a NULL check, so a matched row must have
                                // one.
                                string eBayId = reader.GetString(2);
                                DateTime dtEnd = reader.GetDateTime(3);
                                paramDtAdded.Value = DateTime.Now;
                                paramCard.Value = cardId;
                                paramEB.Value = eBayId;
                                cmdInsert.Transaction = trans;

                                // The insert runs synchronously while the update below is awaited;
                                // both run while the reader on the same connection stays open.
                                cmdInsert.ExecuteNonQuery();
                                paramID.Value = id;
                                // The new end is based on the stored DtEnd, not on the current
                                // time, so renewal periods follow on from each other.
                                paramDtEnd.Value = dtEnd.AddDays(30);
                                cmdUpdate.Transaction = trans;
                                await cmdUpdate.ExecuteNonQueryAsync();
                                log.Info("GTC Listing renewed " + eBayId);
                            }
                        }
                    }
                }
            }
        }
    }
}
