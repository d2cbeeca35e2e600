/*
 * Keeps one SQL Server Compact connection per instance for the listing records, the per-card task
 * queues, listing groups, buyers, the log of added listings and key/value sync state, and maps
 * rows to and from eBayCard and the other row types. OpenDatabase must succeed first: it prepares
 * the schema, opens the connection and may migrate old files, and CloseDatabase ends that
 * lifetime. Each Listings reader fills an eBayCard from the same set of columns, and SaveEbayData
 * writes them back, choosing between insert and update by dbId inside one transaction. Tasks move
 * through the Operations table: UpsertEbayTask queues or replaces a task, GetEbayTasks reads them
 * with their Ticks, and TaskIsDone removes one only if its Ticks still match. Most failures are
 * logged and turned into a default result, and several of them also raise the shared DBError flag.
 */
using Valrovex.CommLib;
using Valrovex.PelritixLib;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Valrovex.DB
{
    /// <summary>
    /// Local store for marketplace listings, pending tasks, listing groups, buyers, added-listing
    /// counts and sync timestamps, all on one SQL Server Compact connection. Public methods take
    /// EbayDBLock before touching the database, except SaveAddCardStatus, SaveDateTimeFromVersion,
    /// AllListingsAreCanada and the transaction helpers.
    /// </summary>
    public class eBayDB
    {
        /// <summary>
        /// Logger for this class. Most catch blocks here write to it and then return a default
        /// value instead of rethrowing, so the log is often the only trace of a database failure.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Built once in the constructor and then used by OpenDatabase, Compact and the schema
        /// step. It holds the password, so any logging goes through RemovePasswordFromLogMessage.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// Null until OpenDatabase creates it, and null again after CloseDatabase. Every query
        /// method uses it directly, so OpenDatabase must have succeeded before any of them is
        /// called.
        /// </summary>
        private SqlCeConnection _sqlCnx;

        /// <summary>
        /// Raised by several count, read and write failures. Nothing in this class sets it back to
        /// false, so once it is raised it stays raised for the life of the instance.
        /// </summary>
        private bool _DBError;

        /// <summary>
        /// Only the value 2 triggers work, in DoSpecialUpdate, which rebuilds every stored title
        /// and checksum from the card data.
        /// </summary>
        public int SpecialUpdate;

        /// <summary>
        /// Exposes the live connection. Code that runs commands on it directly should take
        /// EbayDBLock first, as the methods of this class do.
        /// </summary>
        public SqlCeConnection SqlCnx
        {
            get { return _sqlCnx; }
        }

        /// <summary>
        /// The transaction is opened without taking EbayDBLock, so the caller must keep other
        /// threads off the connection until EndTransaction commits it.
        /// </summary>
        public SqlCeTransaction GetTransaction()
        {
            // The transaction can be passed to UpsertEbayTask or UpsertLMSEbayOperationsTask, so
            // several upserts are committed together by a single EndTransaction call.
            return _sqlCnx.BeginTransaction();
        }
        public void EndTransaction(SqlCeTransaction trans)
        {
            // CommitMode.Immediate flushes the changes to the file before it returns. The
            // transaction is not disposed here, so the caller still owns that step.
            trans.Commit(CommitMode.Immediate);
        }

        /// <summary>
        /// Read-only view of the sticky error flag raised by the failure paths below.
        /// </summary>
        public bool DBError { get { return _DBError; } }

        /// <summary>
        /// Shared monitor for every command on _sqlCnx. A SqlCeConnection is not thread safe, so
        /// any new query method should take this lock as well.
        /// </summary>
        public object EbayDBLock = new object();

        /// <summary>
        /// Cache of title checksums for active listings. It is filled lazily by
        /// GetActiveTitlesCrc32 and only refreshed on request, so it can lag behind later saves.
        /// </summary>
        private HashSet<uint> _hsEbayTitlesCrc32;
        /// <summary>
        /// These two commands are built once and reused by SaveEbayData. Their parameter lists are
        /// cleared and rebuilt on each row because the parameter objects are local to each call.
        /// </summary>
        private SqlCeCommand _scc_si;
        private SqlCeCommand _scc_su;

        /// <summary>
        /// Only the connection string is built here. Nothing touches the file until OpenDatabase
        /// runs, and Compact reuses the same string.
        /// </summary>
        public eBayDB(string dbFilePath, string password)
        {
            // The password is put into the connection string verbatim.
            // RemovePasswordFromLogMessage drops that segment before the string is logged.
            _connectionString = string.Format(
                @"DataSource=""{0}"";Max Database Size=4000;Password='{1}'",
                dbFilePath,
                password);
        }

        /// <summary>
        /// Returns false on any open or upgrade failure instead of throwing. The upgrade step runs
        /// only when verifyDBversion is true.
        /// </summary>
        public bool OpenDatabase(bool verifyDBversion, ValrovexMain km)
        {
            // Both catch blocks log and fall through to return false. By then _sqlCnx may already
            // hold the new connection, so CloseDatabase can still be called afterwards to release
            // it.
            try
            {
                // Called with the connection string and the eBay schema before the connection
                // object exists, so whatever it prepares is in place before Open runs.
                DBSchema.CreateIfMissing(_connectionString, DBSchema.eBay);
                _sqlCnx = new SqlCeConnection(_connectionString);
                // Subscribed before Open, so informational messages raised while the connection
                // opens also reach the log.
                _sqlCnx.InfoMessage += _sqlCnx_InfoMessage;
                // A new connection always starts Closed, so this check matters only if the
                // construction is changed to reuse a connection.
                if (_sqlCnx.State == ConnectionState.Closed)
                {
                    _sqlCnx.Open();
                }
                if (verifyDBversion)
                {
                    // Runs only after Open has succeeded, because the version check and any
                    // migration need the open connection.
                    UpdateDBIfRequired(km);
                }
                return true;
            }
            catch (SqlCeException ex)
            {
                // The password segment is stripped from the connection string before it goes into
                // the log message.
                log.Error($"Open DB {RemovePasswordFromLogMessage(_connectionString)}", ex);
            }
            catch (Exception ex)
            {
                log.Error($"Open DB {RemovePasswordFromLogMessage(_connectionString)}", ex);
            }
            return false;
        }

        /// <summary>
        /// Drops every ';' segment that contains "Password". For example, "DataSource="x";Max
        /// Database Size=4000;Password='p'" logs as "DataSource="x";Max Database Size=4000". A
        /// password that itself contains ';' would leave a fragment behind. A null or empty input
        /// yields an empty string.
        /// </summary>
        private string RemovePasswordFromLogMessage(string connectionString)
        {
            string filteredConnectionString = string.Empty;
            if (!string.IsNullOrEmpty(connectionString))
            {
                // The match is case sensitive. It works here because the constructor always writes
                // the key as "Password".
                List<string> connectionStrings = connectionString.Split(';').Where(p => !p.Contains("Password")).ToList();

                filteredConnectionString = string.Join(";", connectionStrings);

            }

            return filteredConnectionString;
        }
        public void CloseDatabase()
        {
            // Because of the null check, CloseDatabase does nothing when it is called twice or
            // before OpenDatabase. Afterwards _sqlCnx is null, so any query needs a new
            // OpenDatabase call first.
            if (_sqlCnx != null)
            {
                _sqlCnx.Close();
                _sqlCnx.Dispose();
                _sqlCnx = null;
            }
        }

        /// <summary>
        /// SqlCeEngine.Compact needs exclusive access to the file, so call this only while the
        /// connection is closed.
        /// </summary>
        public void Compact()
        {
            // Compact(null) rebuilds the database file in place under the same connection string,
            // which reclaims space left behind by deleted rows such as finished Operations
            // entries.
            SqlCeEngine sce = new SqlCeEngine(_connectionString);
            sce.Compact(null);
        }

        private void _sqlCnx_InfoMessage(object sender, SqlCeInfoMessageEventArgs e)
        {
            // The event arguments object itself is logged, so the text that appears is whatever
            // its ToString gives.
            log.Info(e);
        }

        /// <summary>
        /// Only the connection is disposed. The cached _scc_si and _scc_su commands are left as
        /// they are.
        /// </summary>
        public void Dispose()
        {
            // Unlike CloseDatabase, this does not close the connection first and does not set
            // _sqlCnx to null.
            Dispose(true);
        }

        /// <summary>
        /// The disposing flag follows the usual pattern: managed resources are released only when
        /// it is true, and here the connection is the only one.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_sqlCnx != null)
                {
                    _sqlCnx.Dispose();
                }
            }
        }

        /// <summary>
        /// Schemas older than version 13 are migrated while the service is stopped, so the service
        /// does not use the file during migration. If the update throws, the service is not
        /// restarted; OpenDatabase catches the exception and returns false.
        /// </summary>
        private void UpdateDBIfRequired(ValrovexMain km)
        {
            // The stored version text is turned into an int and compared with 13. For example, a
            // file at version 12 is migrated, while a file at 13 or above is left alone.
            int dbVersion = Util.Parse(DBUpdater.GetDBVersion(_sqlCnx));

            if (dbVersion < 13)
            {
                SvcUtil.StopService();
                // Receives the version read above, together with the already open connection the
                // migration works through.
                DBUpdater.UpdateeBayDatabase(dbVersion, _sqlCnx);
                SvcUtil.StartService();
            }
        }


        public void DoSpecialUpdate(DBManager dbMan)
        {
            // Both conditions are needed. A null DBManager skips the rebuild without any message,
            // because CreateeBayTitles needs it for the card lookup and the ini path.
            if (SpecialUpdate == 2
                && dbMan != null)
            {
                CreateeBayTitles(dbMan);
            }
        }

        /// <summary>
        /// Recomputes Title and TitleCrc32 for listings modified in the last year. A failure on one
        /// row is logged and the loop moves on to the next row.
        /// </summary>
        private void CreateeBayTitles(DBManager dbMan)
        {
            // One command with three parameters is prepared and reused for every row. Only the
            // parameter values change inside the loop.
            SqlCeCommand scc = new SqlCeCommand("UPDATE Listings SET [Title]=@Title, [TitleCrc32]=@Crc32 Where Id=@Id", _sqlCnx);
            SqlCeParameter sceId = new SqlCeParameter("@Id", SqlDbType.Int);
            SqlCeParameter sce = new SqlCeParameter("@Title", SqlDbType.NVarChar, 80);  //https://developer.ebay.com/DevZone/post/Listing_01_010_Title.html
            // The size 80 has no effect on an Int parameter.
            SqlCeParameter sceCrc32 = new SqlCeParameter("@Crc32", SqlDbType.Int, 80);
            scc.Parameters.Add(sceId);
            scc.Parameters.Add(sce);
            scc.Parameters.Add(sceCrc32);

            // This read takes EbayDBLock on its own, before the update loop locks it again, so
            // rows changed between the two steps are not reread.
            eBayCard[] ebcs = GetEbayData(DateTime.UtcNow.AddYears(-1), DateTime.UtcNow, null);

            // The title manager is configured from ebay\ebay.ini under the application data folder
            // of the DBManager's main object.
            IniWrapper ebIni = new IniWrapper("BelvonoEbay", Path.Combine(dbMan.Km.AppDataFolder, @"ebay\ebay.ini"));
            EBTitleManager ebTM = new EBTitleManager(ebIni);

            lock (EbayDBLock)
            {
                foreach (eBayCard ebf in ebcs)
                {
                    try
                    {
                        // Cards that are no longer in the local catalog come back null and are
                        // skipped, so their stored Title and TitleCrc32 stay as they were.
                        Card oCard = dbMan.kdbCards.GetCardFromGuid(ebf.CardGuid, false);
                        if (oCard != null)
                        {
                            string title = ebTM.eBayTitle(oCard);
                            uint titlecrc = EBTitleManager.eBayTitleCrc32(title);
                            sce.Value = title;
                            // The unchecked cast stores the uint checksum in a signed INT column.
                            // For example, 0xFFFFFFFF is stored as -1, and the reads cast it back
                            // with (uint).
                            sceCrc32.Value = (int)titlecrc;
                            sceId.Value = ebf.dbId;
                            // The command has no transaction, so each row is written on its own.
                            // If the loop stops partway, the rows already done stay updated.
                            scc.ExecuteNonQuery();
                        }
                    }
                    catch (SqlCeException ex)
                    {
                        log.Error("CreateeBayTitles", ex);
                    }
                    catch (Exception ex)
                    {
                        log.Error("CreateeBayTitles", ex);
                    }
                }
            }
            // Disposed only after the loop and the lock have ended, because the same command
            // object is reused for every row.
            scc.Dispose();
        }

        /// <summary>
        /// Returns the cached set itself, not a copy. A refresh clears it before the lock is taken,
        /// so a reader on another thread may see it empty or partly filled. On a database error the
        /// set stays empty or partial.
        /// </summary>
        public HashSet<uint> GetActiveTitlesCrc32(bool refresh)
        {
            if (_hsEbayTitlesCrc32 == null)
            {
                _hsEbayTitlesCrc32 = new HashSet<uint>();
                // The first call always loads, whatever refresh was passed.
                refresh = true;
            }

            if (refresh)
            {
                _hsEbayTitlesCrc32.Clear();

                lock (EbayDBLock)
                {
                    try
                    {
                        // The three status values come from the eBayStatus constants, so the SQL
                        // text is fixed. SOON counts here even though eBayStatus.IsEbayActive does
                        // not treat it as live.
                        using (SqlCeCommand scc = new SqlCeCommand(string.Format(
                                "Select TitleCrc32 From Listings where Status in ('{0}','{1}','{2}')",
                                eBayStatus.FIXED,
                                eBayStatus.AUCTION,
                                eBayStatus.SOON),
                                SqlCnx))
                        {
                            using (SqlCeDataReader reader = scc.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // The (uint) cast undoes the signed store that the save paths
                                    // perform. For example, a stored -1 reads back as 4294967295,
                                    // and that is the value callers compare against.
                                    _hsEbayTitlesCrc32.Add((uint)reader.GetInt32(0));
                                }
                            }
                        }
                    }
                    catch (SqlCeException ex)
                    {
                        log.Error("GetActiveTitlesCrc32", ex);
                    }
                }
            }
            return _hsEbayTitlesCrc32;
        }

        /// <summary>
        /// Finds cards whose active listing has the same title, ignoring case. The checksum is
        /// computed over the upper-case title so that it narrows the rows through the index, and
        /// the compare on the stored title then removes checksum collisions. Returns null, not an
        /// empty array, when nothing matches.
        /// </summary>
        public Guid[] GetCardGuidWithSameTitle(string Title)
        {
            // Stays null until the first real match. That is why the method can return null
            // instead of an empty array.
            List<Guid> lstGuids = null;

            // For example, "Red Card" and "RED CARD" both become "RED CARD" here, so they produce
            // the same checksum and hit the same index rows.
            string upperTitle = Title.ToUpperInvariant();
            // This assumes TitleCrc32 was stored from an upper-case title, as
            // EBTitleManager.eBayTitleCrc32 is expected to do. If the two differ, nothing will
            // match.
            uint titlecrc = Crc32.Compute(upperTitle);
            SqlCeParameter sceCrc32 = new SqlCeParameter("@Crc32", SqlDbType.Int);
            // The unchecked cast gives the same signed form that SaveEbayData and CreateeBayTitles
            // store, so the equality test in SQL can match.
            sceCrc32.Value = (int)titlecrc;

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand(string.Format(
                            "Select CardId, Title From Listings where TitleCrc32 = @Crc32 AND Status in ('{0}','{1}','{2}')",
                            eBayStatus.FIXED,
                            eBayStatus.AUCTION,
                            eBayStatus.SOON),
                            SqlCnx))
                    {
                        scc.Parameters.Add(sceCrc32);
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // string.Compare with ignoreCase true uses the current culture. It
                                // drops rows that share a checksum but differ in text, and keeps
                                // rows that differ only in case.
                                if (string.Compare(Title, reader.GetString(1), true) == 0)
                                {
                                    if (lstGuids == null)
                                    {
                                        lstGuids = new List<Guid>();
                                    }
                                    lstGuids.Add(reader.GetGuid(0));
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    // The error is logged under the label "GetActiveTitlesCrc32", so search for
                    // that text when tracing failures from this method.
                    log.Error("GetActiveTitlesCrc32", ex);
                }
            }

            return lstGuids != null ? lstGuids.ToArray() : null;
        }

        /// <summary>
        /// Inserts a new group with status "NEW" and a local-time CreatedOn. Exceptions are not
        /// caught here, so a duplicate Id reaches the caller.
        /// </summary>
        public void InsertListingGroupData(Guid listingGroupId, int cnt)
        {
            // The transaction is committed only after the insert succeeds. If the insert throws,
            // disposing the transaction rolls it back before the exception leaves the method.
            lock (EbayDBLock)
            {
                using (SqlCeTransaction trans = _sqlCnx.BeginTransaction())
                {
                    SqlCeParameter paramListingGroupValue = new SqlCeParameter("@ListingGroupId", SqlDbType.UniqueIdentifier);
                    paramListingGroupValue.Value = listingGroupId;

                    SqlCeParameter paramCntValue = new SqlCeParameter("@Cnt", SqlDbType.Int);
                    paramCntValue.Value = cnt;

                    // The size is 3, which is exactly the length of "NEW".
                    SqlCeParameter paramStatus = new SqlCeParameter("@Status", SqlDbType.NVarChar, 3);
                    paramStatus.Value = "NEW";

                    SqlCeParameter paramCreatedOn = new SqlCeParameter("@CreatedOn", SqlDbType.DateTime);
                    // Local time is used here, while Listings.DtModif is written in UTC, so the
                    // two kinds of timestamp should not be compared directly.
                    paramCreatedOn.Value = DateTime.Now;

                    using (SqlCeCommand cmd = new SqlCeCommand(@"INSERT INTO [ListingGroups] ([Id], [Cnt], [Status], [CreatedOn]) VALUES ( @ListingGroupId, @Cnt, @Status, @CreatedOn); "))
                    {
                        cmd.Connection = _sqlCnx;
                        cmd.Transaction = trans;
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(paramListingGroupValue);
                        cmd.Parameters.Add(paramCntValue);
                        cmd.Parameters.Add(paramStatus);
                        cmd.Parameters.Add(paramCreatedOn);
                        cmd.ExecuteNonQuery();
                        cmd.Parameters.Clear();
                        trans.Commit(CommitMode.Immediate);
                    }
                }
            }
        }


        /// <summary>
        /// Returns the first matching row only, or null when there is none or on a database error.
        /// Both site fields are set from the stored Site value.
        /// </summary>
        public eBayCard GetEbayDataFromEbayID(string eBayId)
        {
            eBayCard ebf = null;
            // eBayId is bound as text of at most 20 characters, the same size SaveEbayData uses
            // for that column.
            SqlCeParameter sceParam = new SqlCeParameter("@eBayId", SqlDbType.NVarChar, 20);
            sceParam.Value = eBayId;

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand("Select Id, CardId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, "
                        + "Title, TrId, Site, Currency, Flag, Scheduled, Duration, ShippingConfig, ListingGroupId From Listings where eBayId = @eBayId", SqlCnx))
                    {
                        scc.Parameters.Add(sceParam);
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // The two-argument constructor guesses FIXED, AUCTION or ERROR
                                // from this bare Card, but the stored Status replaces that guess a
                                // few lines below.
                                ebf = new eBayCard(new Card(reader.GetGuid(1)), eBayId);
                                ebf.dbId = reader.GetInt32(0);
                                ebf._eB_uuid = reader.GetGuid(2);
                                // Nullable dates are read through DateDimeOrMinValue. eBayCard
                                // treats DateTime.MinValue as "not set", the same value its
                                // constructors start with.
                                ebf._eB_Start = reader.DateDimeOrMinValue(3);
                                ebf._eB_End = reader.DateDimeOrMinValue(4);
                                // Fees is read without a DBNull check, so the column is expected
                                // to hold a value on every row.
                                ebf._eB_Fees = reader.GetDouble(5);
                                ebf.status = reader.GetString(6);
                                // DtModif is checked against DBNull explicitly. When it is NULL,
                                // the MinValue set by the constructor stays in place.
                                if (reader[7] != DBNull.Value)
                                {
                                    ebf._dtModif = reader.GetDateTime(7);
                                }
                                ebf._eB_Title = reader.StringOrNull(8);
                                if (reader[9] != DBNull.Value)
                                {
                                    ebf._eB_TrId = reader.GetString(9);
                                }
                                // _eB_OriSiteCode keeps the site as loaded, so later code can
                                // detect when _eB_SiteCode has been changed.
                                ebf._eB_OriSiteCode = ebf._eB_SiteCode = reader.GetInt32(10);
                                ebf._eB_Currency = reader.GetInt32(11);
                                // An enum cast does not check the value, so an unknown flag number
                                // is kept as a ListingFlag with no named member.
                                ebf.Flag = (ListingFlag)reader.GetInt32(12);
                                ebf._ScheduledStart = reader.DateDimeOrMinValue(13);
                                // Duration is a smallint column, so it is read as Int16. The value
                                // -1 marks good-till-cancelled listings, which are handled by
                                // RenewGoodTillCancelled and are left out of GetExpiredItems.
                                ebf.Duration = reader.GetInt16(14);
                                ebf.ShippingConfig = reader.StringOrNull(15);
                                // A row without a listing group gives a null ListingGroupId
                                // instead of Guid.Empty.
                                ebf.ListingGroupId = reader.GuidOrNull(16);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetEbayData", ex);
                }
            }

            return ebf;
        }

        /// <summary>
        /// Counts only FIXED and AUCTION listings. SOON listings are left out, unlike in
        /// GetEbayCartsTotalBySoonFixedAuctionStatus.
        /// </summary>
        public int ListingCntTotal()
        {
            // Starts at zero, so a database error and an empty table look the same to the caller.
            // Unlike the pending-task count, this path does not raise DBError.
            int cnt = 0;
            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("SELECT count([Id]) as CntAdded FROM [Listings] WHERE Status in ('FIXED', 'AUCTION')", SqlCnx))
                    {
                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                cnt = reader.GetInt32(0);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetEbayData", ex);
                }
            }

            return cnt;
        }

        public ListingGroup GetEbayListingGroupDataByID(Guid listingGroupeBayId)
        {
            ListingGroup lg = null;

            lock (EbayDBLock)
            {
                try
                {
                    // The parameter is created inside the try, so any failure while building it
                    // would reach the SqlCeException handler only if it is of that type.
                    SqlCeParameter sceParam = new SqlCeParameter("@ListingGroupid", SqlDbType.UniqueIdentifier);
                    sceParam.Value = listingGroupeBayId;

                    using (SqlCeCommand scc = new SqlCeCommand(@"Select [Id], [Cnt], [Status], [CreatedOn] From [ListingGroups] where Id = @ListingGroupid", SqlCnx))
                    {
                        scc.Parameters.Add(sceParam);
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // The group object is created only when a row exists, so callers
                                // must handle a null result for an unknown Id.
                                lg = new ListingGroup();
                                lg.Id = reader.GetGuid(0);//Id
                                lg.Cnt = reader.GetInt32(1);//Cnt
                                lg.Status = reader.GetString(2);//Status
                                // CreatedOn was written in local time by InsertListingGroupData
                                // and is read back unchanged.
                                lg.CreatedOn = reader.DateDimeOrMinValue(3);//CreatedOn
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetEbayData", ex);
                }
            }

            return lg;
        }

        /// <summary>
        /// cardId is bound as text to a uniqueidentifier column and relies on the engine's
        /// conversion. Returns the first match or null.
        /// </summary>
        public eBayCard GetEbayDataFromCardID(string cardId)
        {
            eBayCard ebf = null;
            // The size 36 is the length of a Guid in its hyphenated text form, for example
            // 8-4-4-4-12 hex digits plus four hyphens.
            SqlCeParameter sceParam = new SqlCeParameter("@CardId", SqlDbType.NVarChar, 36);
            sceParam.Value = cardId;

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand("Select Id, CardId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, "
                        + "Title, TrId, Site, Currency, Flag, Scheduled, Duration, ShippingConfig, eBayId, ListingGroupId From Listings where CardId = @CardId", SqlCnx))
                    {
                        scc.Parameters.Add(sceParam);
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // Only the guid is known here, so the Card holds no catalog data
                                // and CardStatus and similar properties give defaults.
                                Card card = new Card(reader.GetGuid(1));

                                // eBayId may be NULL for a listing that has not been posted yet.
                                // In that case the eBayCard is built without an id.
                                if (reader[16] != DBNull.Value)
                                {
                                    ebf = new eBayCard(card, reader.GetString(16));
                                }
                                else
                                {
                                    ebf = new eBayCard(card);
                                }

                                ebf.dbId = reader.GetInt32(0);
                                ebf._eB_uuid = reader.GetGuid(2);
                                ebf._eB_Start = reader.DateDimeOrMinValue(3);
                                ebf._eB_End = reader.DateDimeOrMinValue(4);
                                ebf._eB_Fees = reader.GetDouble(5);
                                ebf.status = reader.GetString(6);
                                if (reader[7] != DBNull.Value)
                                {
                                    ebf._dtModif = reader.GetDateTime(7);
                                }
                                ebf._eB_Title = reader.StringOrNull(8);
                                if (reader[9] != DBNull.Value)
                                {
                                    ebf._eB_TrId = reader.GetString(9);
                                }
                                // Both site fields get the stored value, which may include the
                                // SITECHANGED marker of 1000. eBSiteCode strips it when read.
                                ebf._eB_OriSiteCode = ebf._eB_SiteCode = reader.GetInt32(10);
                                ebf._eB_Currency = reader.GetInt32(11);
                                ebf.Flag = (ListingFlag)reader.GetInt32(12);
                                ebf._ScheduledStart = reader.DateDimeOrMinValue(13);
                                ebf.Duration = reader.GetInt16(14);
                                ebf.ShippingConfig = reader.StringOrNull(15);
                                // In this select, eBayId sits at column 16, which pushes
                                // ListingGroupId to 17, unlike in GetEbayDataFromEbayID.
                                ebf.ListingGroupId = reader.GuidOrNull(17);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetEbayData", ex);
                }
            }

            return ebf;
        }

        public eBayCard GetEbayDataFromEbayUUID(string eBayUUID)
        {
            eBayCard ebf = null;
            // The uuid arrives as text and is bound as a 36-character string, in the same way as
            // the card id lookup above.
            SqlCeParameter sceParam = new SqlCeParameter("@eBayUUID", SqlDbType.NVarChar, 36);
            sceParam.Value = eBayUUID;

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand("Select Id, CardId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, " +
                        "Title, TrId, Site, Currency, Flag, Scheduled, Duration, ShippingConfig, eBayId, ListingGroupId From Listings where eBayUUID = @eBayUUID", SqlCnx))
                    {
                        scc.Parameters.Add(sceParam);
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                Card card = new Card(reader.GetGuid(1));

                                // The same NULL handling as the card id lookup: a listing without
                                // an item id is built with the one-argument constructor and keeps
                                // status NOT until the stored status is read.
                                if (reader[16] != DBNull.Value)
                                {
                                    ebf = new eBayCard(card, reader.GetString(16));
                                }
                                else
                                {
                                    ebf = new eBayCard(card);
                                }

                                ebf.dbId = reader.GetInt32(0);
                                ebf._eB_uuid = reader.GetGuid(2);
                                ebf._eB_Start = reader.DateDimeOrMinValue(3);
                                ebf._eB_End = reader.DateDimeOrMinValue(4);
                                ebf._eB_Fees = reader.GetDouble(5);
                                ebf.status = reader.GetString(6);
                                if (reader[7] != DBNull.Value)
                                {
                                    ebf._dtModif = reader.GetDateTime(7);
                                }
                                ebf._eB_Title = reader.StringOrNull(8);
                                if (reader[9] != DBNull.Value)
                                {
                                    ebf._eB_TrId = reader.GetString(9);
                                }
                                ebf._eB_OriSiteCode = ebf._eB_SiteCode = reader.GetInt32(10);
                                ebf._eB_Currency = reader.GetInt32(11);
                                ebf.Flag = (ListingFlag)reader.GetInt32(12);
                                ebf._ScheduledStart = reader.DateDimeOrMinValue(13);
                                ebf.Duration = reader.GetInt16(14);
                                ebf.ShippingConfig = reader.StringOrNull(15);
                                // The column order matches GetEbayDataFromCardID, so
                                // ListingGroupId is again read from column 17.
                                ebf.ListingGroupId = reader.GuidOrNull(17);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetEbayData", ex);
                }
            }

            return ebf;
        }

        public List<eBayCard> GetEbayDataFromEbayIDsList(List<string> eBayIds)
        {
            // Rows come back in the order the engine returns them, not in the order of eBayIds.
            // Ids with no row are simply missing from the result.
            List<eBayCard> ebayCards = new List<eBayCard>();

            lock (EbayDBLock)
            {
                try
                {

                    string selectQuery = "Select Id, CardId, eBayId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, "
                                         + "Title, TrId, Site, Currency, Flag, Scheduled, Duration, ShippingConfig, ListingGroupId From Listings where eBayId IN ({0})";

                    // One named parameter is made for each id. For example, ["A","B","C"] gives
                    // "@tag0, @tag1, @tag2". An empty input gives an IN clause with nothing in it.
                    string[] paramTags = eBayIds.Select((s, i) => "@tag" + i.ToString()).ToArray();

                    string inClause = string.Join(", ", paramTags);

                    // Only the generated parameter names are put into the SQL text. The ids
                    // themselves are bound as values.
                    using (SqlCeCommand selectCmd = new SqlCeCommand(string.Format(selectQuery, inClause), SqlCnx))
                    {
                        for (int i = 0; i < paramTags.Length; i++)
                        {
                            // Each id is bound as text of up to 20 characters, matching the other
                            // eBayId parameters.
                            SqlCeParameter ebayIDParam = new SqlCeParameter(paramTags[i], SqlDbType.NVarChar, 20);
                            ebayIDParam.Value = eBayIds[i];
                            selectCmd.Parameters.Add(ebayIDParam);
                        }

                        using (SqlCeDataReader reader = selectCmd.ExecuteReader())
                        {


                            while (reader.Read())
                            {
                                Card card = new Card(reader.GetGuid(1));
                                // GetString throws on a NULL eBayId, but rows matched by eBayId IN
                                // (…) are never NULL.
                                eBayCard ebf = new eBayCard(card, reader.GetString(2));
                                ebf.dbId = reader.GetInt32(0);
                                ebf._eB_uuid = reader.GetGuid(3);
                                ebf._eB_Start = reader.DateDimeOrMinValue(4);
                                ebf._eB_End = reader.DateDimeOrMinValue(5);
                                ebf._eB_Fees = reader.GetDouble(6);
                                ebf.status = reader.GetString(7);
                                if (reader[8] != DBNull.Value)
                                {
                                    ebf._dtModif = reader.GetDateTime(8);
                                }
                                ebf._eB_Title = reader.StringOrNull(9);
                                if (reader[10] != DBNull.Value)
                                {
                                    ebf._eB_TrId = reader.GetString(10);
                                }
                                ebf._eB_OriSiteCode = ebf._eB_SiteCode = reader.GetInt32(11);
                                ebf._eB_Currency = reader.GetInt32(12);
                                ebf.Flag = (ListingFlag)reader.GetInt32(13);
                                ebf._ScheduledStart = reader.DateDimeOrMinValue(14);
                                ebf.Duration = reader.GetInt16(15);
                                ebf.ShippingConfig = reader.StringOrNull(16);
                                ebf.ListingGroupId = reader.GuidOrNull(17);
                                ebayCards.Add(ebf);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetEbayData", ex);
                }
            }

            return ebayCards;
        }

        public int GetEbayCartsTotalBySoonFixedAuctionStatus()
        {
            int cnt = 0;
            lock (EbayDBLock)
            {
                try
                {
                    // Counts every SOON row whatever its age.
                    // eBayStatus.IsEbaySoonFixedAuctionStatus instead drops SOON cards last
                    // changed seven or more days ago, so the two counts can differ.
                    using (SqlCeCommand scc = new SqlCeCommand("SELECT count([Id]) as CntPending FROM [Listings] WHERE [Status] = 'FIXED' OR [Status] = 'AUCTION' OR [Status] = 'SOON'  ", SqlCnx))
                    {
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                cnt = reader.GetInt32(0);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("CountPendingAddTask", ex);
                    // A failure raises DBError and the method returns 0. The return sits inside
                    // the lock, which is released as the method returns.
                    _DBError = true;
                }
                return cnt;
            }
        }

        /// <summary>
        /// Convenience wrapper for one card. Element 0 is always present, because the array is
        /// sized to the input.
        /// </summary>
        public eBayCard GetEbayData(Card c)
        {
            // A null card throws out of this method, because only SqlCeException is caught below.
            List<Card> list = new List<Card>(1);
            list.Add(c);
            return GetEbayData(list)[0];
        }

        /// <summary>
        /// The result lines up with the input by index. A card with no row comes back with status
        /// "NOT", its own guid as the uuid, and site and currency set to -1. If a database error
        /// occurs partway, the remaining slots stay null.
        /// </summary>
        public eBayCard[] GetEbayData(IEnumerable<Card> cards)
        {
            // Count() enumerates cards once here and foreach enumerates it again, so a lazy
            // sequence must give the same items both times.
            eBayCard[] ebarr = new eBayCard[cards.Count()];
            int idx = 0;

            // One parameter is attached once and its value is changed for each card, so the same
            // command runs once per input card.
            SqlCeParameter sceGuid = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier);

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand("Select Id, eBayId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, "
                        + "Title, TrId,  Site, Currency, Flag, Scheduled, Duration, ShippingConfig, ListingGroupId From Listings where CardId = @CardId", SqlCnx))
                    {
                        scc.Parameters.Add(sceGuid);
                        foreach (var card in cards)
                        {
                            // The eBayCard is created before the query, so a card with no row
                            // still gets a filled slot with the constructor defaults.
                            ebarr[idx] = new eBayCard(card);
                            eBayCard ebf = ebarr[idx];

                            sceGuid.Value = card.guid;
                            using (SqlCeDataReader reader = scc.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    ebf.dbId = reader.GetInt32(0);
                                    // eBayId may be NULL for a listing that has not been posted
                                    // yet, so it is read through StringOrNull.
                                    ebf._eB_Id = reader.StringOrNull(1);
                                    ebf._eB_uuid = reader.GetGuid(2);
                                    ebf._eB_Start = reader.DateDimeOrMinValue(3);
                                    ebf._eB_End = reader.DateDimeOrMinValue(4);
                                    ebf._eB_Fees = reader.GetDouble(5);
                                    ebf.status = reader.GetString(6);
                                    if (reader[7] != DBNull.Value)
                                    {
                                        ebf._dtModif = reader.GetDateTime(7);
                                    }
                                    ebf._eB_Title = reader.StringOrNull(8);
                                    if (reader[9] != DBNull.Value)
                                    {
                                        ebf._eB_TrId = reader.GetString(9);
                                    }
                                    ebf._eB_OriSiteCode = ebf._eB_SiteCode = reader.GetInt32(10);
                                    ebf._eB_Currency = reader.GetInt32(11);
                                    ebf.Flag = (ListingFlag)reader.GetInt32(12);
                                    ebf._ScheduledStart = reader.DateDimeOrMinValue(13);
                                    ebf.Duration = reader.GetInt16(14);
                                    ebf.ShippingConfig = reader.StringOrNull(15);
                                    ebf.ListingGroupId = reader.GuidOrNull(16);
                                }
                                else
                                {
                                    // This replaces the stored row. The card's own guid becomes
                                    // the uuid, so a later insert through SaveEbayData carries
                                    // that guid in eBayUUID.
                                    ebf.status = "NOT";
                                    ebf._eB_uuid = card.guid;
                                    // With -1 stored here, eBSiteCode gives -1 % 1000, which is -1
                                    // in C# because the remainder takes the sign of the dividend.
                                    ebf._eB_SiteCode = -1;
                                    ebf._eB_Currency = -1;
                                }
                            }
                            // The index only moves after a card has been handled, which keeps each
                            // result slot lined up with its input card.
                            idx++;
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetEbayData", ex);
                }
            }

            return ebarr;
        }

        /// <summary>
        /// Reads listings modified between utcFrom and utcTo, both ends included, newest first. A
        /// null or empty status means any status.
        /// </summary>
        public eBayCard[] GetEbayData(DateTime utcFrom, DateTime utcTo, string status)
        {
            List<eBayCard> ebfList = new List<eBayCard>();

            SqlCeParameter sceFrom = new SqlCeParameter("@DtFrom", SqlDbType.DateTime);
            sceFrom.Value = utcFrom;
            SqlCeParameter sceTo = new SqlCeParameter("@DtTo", SqlDbType.DateTime);
            sceTo.Value = utcTo;

            string sql = "Select Id, CardId, eBayId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, "
                + "Title, TrId, Site, Currency, Flag, Scheduled, Duration, ShippingConfig, ListingGroupId From Listings where DtModif >= @DtFrom and DtModif <= @DtTo";
            // The parameter is always created, but it is added to the command only when a status
            // filter is given. Otherwise the SQL has no @Status.
            SqlCeParameter sceStatus = new SqlCeParameter("@Status", SqlDbType.NVarChar, 10);  //for now max 6
            if (!string.IsNullOrEmpty(status))
            {
                sql += " and Status=@Status";
                sceStatus.Value = status;
            }
            // The newest changes come first. Rows with the same DtModif, such as one batch from
            // SaveEbayData, have no further ordering.
            sql += " order by DtModif DESC";

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand(sql, SqlCnx))
                    {
                        scc.Parameters.Add(sceFrom);
                        scc.Parameters.Add(sceTo);
                        if (!string.IsNullOrEmpty(status))
                        {
                            scc.Parameters.Add(sceStatus);
                        }

                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // The one-argument constructor is used, so eBayId is filled from
                                // the row instead of being passed in.
                                eBayCard ebf = new eBayCard(new Card(reader.GetGuid(1)));
                                ebf.dbId = reader.GetInt32(0);
                                ebf._eB_Id = reader.StringOrNull(2);
                                ebf._eB_uuid = reader.GetGuid(3);
                                ebf._eB_Start = reader.DateDimeOrMinValue(4);
                                ebf._eB_End = reader.DateDimeOrMinValue(5);
                                ebf._eB_Fees = reader.GetDouble(6);
                                ebf.status = reader.GetString(7);
                                if (reader[8] != DBNull.Value)
                                {
                                    ebf._dtModif = reader.GetDateTime(8);
                                }
                                ebf._eB_Title = reader.StringOrNull(9);
                                if (reader[10] != DBNull.Value)
                                {
                                    ebf._eB_TrId = reader.GetString(10);
                                }
                                ebf._eB_OriSiteCode = ebf._eB_SiteCode = reader.GetInt32(11);
                                ebf._eB_Currency = reader.GetInt32(12);
                                ebf.Flag = (ListingFlag)reader.GetInt32(13);
                                ebf._ScheduledStart = reader.DateDimeOrMinValue(14);
                                ebf.Duration = reader.GetInt16(15);
                                ebf.ShippingConfig = reader.StringOrNull(16);
                                ebf.ListingGroupId = reader.GuidOrNull(17);

                                ebfList.Add(ebf);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetEbayData", ex);
                }
                catch (Exception ex)
                {
                    log.Error("GetEbayData", ex);
                }
            }

            return ebfList.ToArray();
        }

        /// <summary>
        /// Extended search. filterModDate picks whether DtModif or DtEnd is filtered and sorted on.
        /// Site -1 means all sites. Duration 0 means any duration. Each title fragment adds another
        /// AND LIKE '%fragment%'.
        /// </summary>
        public eBayCard[] GetEbayDataMore(DateTime utcFrom, DateTime utcTo, string status, int Site, int Duration, bool filterModDate, bool sortDate, string[] title)
        {
            List<eBayCard> ebfList = new List<eBayCard>();

            // The command is filled in step by step together with the SQL text, so each added
            // condition and its parameter stay paired.
            SqlCeCommand scc = new SqlCeCommand();

            SqlCeParameter sceFrom = new SqlCeParameter("@DtFrom", SqlDbType.DateTime);
            sceFrom.Value = utcFrom;
            SqlCeParameter sceTo = new SqlCeParameter("@DtTo", SqlDbType.DateTime);
            sceTo.Value = utcTo;
            scc.Parameters.Add(sceFrom);
            scc.Parameters.Add(sceTo);

            // For example, filterModDate false, status "FIXED", Site 77, Duration 0, sortDate true
            // and title {"gold","1999"} give "... where DtEnd >= @DtFrom and DtEnd <= @DtTo and
            // Status=@Status and (Site=@Site or Site=@SiteK) and Title LIKE @t0 and Title LIKE @t1
            // order by DtEnd DESC", with @SiteK set to 1077.
            string dateFilter = filterModDate ? "DtModif" : "DtEnd";
            string sql = "Select Id, CardId, eBayId, eBayUUID, DtStart, DtEnd, Fees, Status, DtModif, "
                + "Title, TrId, Site, Currency, Flag, Scheduled, Duration, ShippingConfig, ListingGroupId " +
                " From Listings where " + dateFilter + " >= @DtFrom and " + dateFilter + " <= @DtTo";
            if (!string.IsNullOrEmpty(status))
            {
                SqlCeParameter sceStatus = new SqlCeParameter("@Status", SqlDbType.NVarChar, 10);  //for now max 6
                sql += " and Status=@Status";
                sceStatus.Value = status;
                scc.Parameters.Add(sceStatus);
            }

            if (Site != -1)  //ALLEBAY
            {
                sql += " and (Site=@Site or Site=@SiteK)";

                SqlCeParameter sceSite = new SqlCeParameter("@Site", SqlDbType.Int);
                sceSite.Value = Site;
                scc.Parameters.Add(sceSite);

                SqlCeParameter sceSiteK = new SqlCeParameter("@SiteK", SqlDbType.Int);
                // A listing whose site was changed is stored as its site code plus SITECHANGED, so
                // both forms are matched.
                sceSiteK.Value = Site + eBayCard.SITECHANGED;
                scc.Parameters.Add(sceSiteK);
            }



            // Because 0 means "any", listings stored with Duration 0 cannot be selected on their
            // own. Good-till-cancelled listings can be picked with -1.
            if (Duration != 0)
            {
                SqlCeParameter sceDuration = new SqlCeParameter("@Duration", SqlDbType.SmallInt);
                sql += " and Duration=@Duration";
                sceDuration.Value = (short)Duration;
                scc.Parameters.Add(sceDuration);
            }

            if (title != null)
            {
                for (int i = 0; i < title.Length; i++)
                {
                    string name = "@t" + i.ToString();
                    // No size is given here, unlike the other text parameters. Each fragment is
                    // wrapped in % on both sides, so it matches anywhere in the title.
                    SqlCeParameter sceTitle = new SqlCeParameter(name, SqlDbType.NVarChar);
                    sql += " and Title LIKE " + name;
                    // The % and _ characters inside a fragment act as LIKE wildcards, because they
                    // are not escaped.
                    sceTitle.Value = "%" + title[i] + "%";
                    scc.Parameters.Add(sceTitle);
                }
            }

            // Only fixed column names are concatenated into the SQL. All user values go through
            // parameters.
            sql += " order by " + (sortDate ? dateFilter + " DESC" : "eBayId ASC");

            lock (EbayDBLock)
            {
                try
                {
                    // The SQL text and the connection are assigned only inside the lock, because
                    // _sqlCnx can be replaced by a close and reopen.
                    scc.CommandText = sql;
                    scc.Connection = SqlCnx;
                    using (SqlCeDataReader reader = scc.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            eBayCard ebf = new eBayCard(new Card(reader.GetGuid(1)));
                            ebf.dbId = reader.GetInt32(0);
                            ebf._eB_Id = reader.StringOrNull(2);
                            ebf._eB_uuid = reader.GetGuid(3);
                            ebf._eB_Start = reader.DateDimeOrMinValue(4);
                            ebf._eB_End = reader.DateDimeOrMinValue(5);
                            ebf._eB_Fees = reader.GetDouble(6);
                            ebf.status = reader.GetString(7);
                            if (reader[8] != DBNull.Value)
                            {
                                ebf._dtModif = reader.GetDateTime(8);
                            }
                            ebf._eB_Title = reader.StringOrNull(9);
                            if (reader[10] != DBNull.Value)
                            {
                                ebf._eB_TrId = reader.GetString(10);
                            }
                            ebf._eB_OriSiteCode = ebf._eB_SiteCode = reader.GetInt32(11);
                            ebf._eB_Currency = reader.GetInt32(12);
                            ebf.Flag = (ListingFlag)reader.GetInt32(13);
                            ebf._ScheduledStart = reader.DateDimeOrMinValue(14);
                            ebf.Duration = reader.GetInt16(15);
                            ebf.ShippingConfig = reader.StringOrNull(16);
                            ebf.ListingGroupId = reader.GuidOrNull(17);
                            ebfList.Add(ebf);
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetEbayData", ex);
                }
                catch (Exception ex)
                {
                    log.Error("GetEbayData", ex);
                }
            }

            // Disposed outside the lock after the reader has closed. Both catch blocks let
            // execution reach this point.
            scc.Dispose();

            return ebfList.ToArray();
        }

        /// <summary>
        /// Updates each card's status in place from the database. Cards with no row keep their
        /// current status.
        /// </summary>
        public void UpdateStatuses(List<eBayCard> ebfStatus)
        {
            // Only Status is read, so every other field of each eBayCard stays as it was, and a
            // card whose status changes is updated in place in the caller's list.
            SqlCeParameter sceGuid = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier);

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand("Select Status From Listings where CardId = @CardId", SqlCnx))
                    {
                        scc.Parameters.Add(sceGuid);
                        foreach (eBayCard ebf in ebfStatus)
                        {
                            // A card whose card property is null throws here. That exception
                            // leaves the method, because only SqlCeException is caught.
                            sceGuid.Value = ebf.card.guid;
                            using (SqlCeDataReader reader = scc.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    ebf.status = reader.GetString(0);
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdateStatuses", ex);
                }
            }
        }

        /// <summary>
        /// Writes each eBayCard. A dbId of 0 inserts a new Listings row, and any other value
        /// updates the row with that Id. Every row gets the same DtModif and the ListingGroupId
        /// from paramListingGroupValue, which replaces the card's own ListingGroupId. A failing row
        /// is logged and skipped, and the transaction is still committed, so the other rows are
        /// kept. The new row's Id is not read back into dbId, so saving the same object again
        /// inserts another row.
        /// </summary>
        public void SaveEbayData(IEnumerable<eBayCard> ebcs, bool NotToSoon, EBTitleManager EBTM, Guid? paramListingGroupValue)
        {
            SqlCeParameter sceId = new SqlCeParameter("@Id", SqlDbType.Int);

            SqlCeParameter sceGuid = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier);

            // The item id is bound as text of up to 20 characters, the same size used by the
            // readers.
            SqlCeParameter sceEbId = new SqlCeParameter("@eBayId", SqlDbType.NVarChar, 20);  //many

            SqlCeParameter sceuuid = new SqlCeParameter("@uuid", SqlDbType.UniqueIdentifier);
            SqlCeParameter sceDtStart = new SqlCeParameter("@DtStart", SqlDbType.DateTime);
            SqlCeParameter sceDtEnd = new SqlCeParameter("@DtEnd", SqlDbType.DateTime);
            SqlCeParameter sceFees = new SqlCeParameter("@Fees", SqlDbType.Float);
            // The size here is 400, while the readers size the same column as 10.
            SqlCeParameter sceStatus = new SqlCeParameter("@Status", SqlDbType.NVarChar, 400);  //for now max 6
            SqlCeParameter sceDtModif = new SqlCeParameter("@DtModif", SqlDbType.DateTime);
            // All rows in a batch share one DtModif timestamp, taken before the lock is acquired.
            sceDtModif.Value = DateTime.UtcNow;
            SqlCeParameter sceTitle = new SqlCeParameter("@Title", SqlDbType.NVarChar, 80);  //https://developer.ebay.com/DevZone/post/Listing_01_010_Title.html
            SqlCeParameter sceCrc32 = new SqlCeParameter("@Crc32", SqlDbType.Int);
            // TrId is written only by the update path. New rows leave it NULL.
            SqlCeParameter sceLogLine = new SqlCeParameter("@TrId", SqlDbType.NVarChar, 19);  //13 ready for ten years
            SqlCeParameter sceSiteCode = new SqlCeParameter("@Site", SqlDbType.Int);
            SqlCeParameter sceCurrency = new SqlCeParameter("@Currency", SqlDbType.Int);
            SqlCeParameter sceFlag = new SqlCeParameter("@Flag", SqlDbType.Int);
            SqlCeParameter sceScheduled = new SqlCeParameter("@Scheduled", SqlDbType.DateTime);
            SqlCeParameter sceDuration = new SqlCeParameter("@Duration", SqlDbType.SmallInt);
            SqlCeParameter sceShippingConfig = new SqlCeParameter("@ShippingConfig", SqlDbType.NVarChar, 4000);
            SqlCeParameter sceListingGroup = new SqlCeParameter("@ListingGroup", SqlDbType.UniqueIdentifier);

            // The parameters are built before the lock. Only the database work and the use of the
            // cached commands happen while it is held.
            lock (EbayDBLock)
            {
                using (SqlCeTransaction trans = _sqlCnx.BeginTransaction())
                {
                    foreach (eBayCard ebf in ebcs)
                    {
                        // With NotToSoon false, every card is written. With true, FIXED and
                        // AUCTION cards are skipped and the rest are stored as SOON. For example,
                        // a NOT card becomes SOON, while a FIXED card is left untouched.
                        if (NotToSoon == false || (NotToSoon == true && eBayStatus.IsEbayActive(ebf.status) == false))
                        {
                            try
                            {
                                // A null item id is stored as NULL instead of an empty string.
                                sceEbId.Value = ebf._eB_Id.StringOrDBNull();
                                sceDtStart.Value = ebf._eB_Start.DateTimeOrDBNull();
                                sceDtEnd.Value = ebf._eB_End.DateTimeOrDBNull();
                                sceFees.Value = ebf._eB_Fees;
                                sceStatus.Value = NotToSoon ? eBayStatus.SOON : ebf.status;
                                sceuuid.Value = ebf._eB_uuid;
                                string title;
                                // Cards without a description are not in the local catalog, so the
                                // title last stored for the listing is used instead.
                                if (ebf.card != null && !string.IsNullOrEmpty(ebf.card.description))
                                {
                                    title = EBTM.eBayTitle(ebf.card);
                                }
                                else
                                {
                                    // existingCardTitle gives an empty string when no title is
                                    // known, so the title and its checksum are never null here.
                                    title = ebf.existingCardTitle; //non existing card
                                }

                                // The checksum is stored next to the title. Its signed form, made
                                // by the (int) cast below, is what GetActiveTitlesCrc32 and
                                // GetCardGuidWithSameTitle read back.
                                uint titlecrc = EBTitleManager.eBayTitleCrc32(title);
                                sceTitle.Value = title;
                                sceCrc32.Value = (int)titlecrc;
                                // The raw site code is written, including any SITECHANGED marker,
                                // which GetEbayDataMore matches with its @SiteK parameter.
                                sceSiteCode.Value = ebf._eB_SiteCode;
                                sceCurrency.Value = ebf._eB_Currency;
                                sceFlag.Value = ebf.Flag;
                                sceScheduled.Value = ebf._ScheduledStart.DateTimeOrDBNull();
                                // Duration must fit in a smallint, from -32768 to 32767. The cast
                                // is unchecked, so for example 40000 would be stored as -25536.
                                sceDuration.Value = (short)ebf.Duration;
                                sceShippingConfig.Value = ebf.ShippingConfig.StringOrDBNull();
                                // This value goes on every row in the batch, and a null argument
                                // clears the group on all of them.
                                sceListingGroup.Value = paramListingGroupValue.GuidOrDBNull();

                                if (ebf.dbId == 0)
                                {
                                    // The insert command is built on first use and then kept for
                                    // the life of this object.
                                    if (_scc_si == null)
                                    {
                                        _scc_si = new SqlCeCommand(@"INSERT INTO [Listings] ([CardId], [eBayId], [eBayUUID], [DtStart], [DtEnd], [Fees], [Status], [DtModif], [Title], [TitleCrc32], [Site], [Currency], [Flag], [Scheduled], [Duration], [ShippingConfig], [ListingGroupId]) VALUES ( @CardId, @eBayId, @uuid, @DtStart, @DtEnd, @Fees, @Status, @DtModif, @Title, @Crc32, @Site, @Currency, @Flag, @Scheduled, @Duration, @ShippingConfig, @ListingGroup);");
                                    }
                                    // The connection is set again on every use, because a close
                                    // and reopen replaces _sqlCnx while the cached command still
                                    // points at the old one.
                                    _scc_si.Connection = SqlCnx;
                                    // Each call opens its own transaction, so the cached command
                                    // has to be bound to the current one before it runs.
                                    _scc_si.Transaction = trans;
                                    _scc_si.Parameters.Clear();

                                    _scc_si.Parameters.Add(sceGuid);
                                    _scc_si.Parameters.Add(sceEbId);
                                    _scc_si.Parameters.Add(sceuuid);
                                    _scc_si.Parameters.Add(sceDtStart);
                                    _scc_si.Parameters.Add(sceDtEnd);
                                    _scc_si.Parameters.Add(sceFees);
                                    _scc_si.Parameters.Add(sceStatus);
                                    _scc_si.Parameters.Add(sceDtModif);
                                    _scc_si.Parameters.Add(sceTitle);
                                    _scc_si.Parameters.Add(sceCrc32);
                                    _scc_si.Parameters.Add(sceSiteCode);
                                    _scc_si.Parameters.Add(sceCurrency);
                                    _scc_si.Parameters.Add(sceFlag);
                                    _scc_si.Parameters.Add(sceScheduled);
                                    _scc_si.Parameters.Add(sceDuration);
                                    _scc_si.Parameters.Add(sceShippingConfig);
                                    _scc_si.Parameters.Add(sceListingGroup);

                                    // CardId is set only for inserts. The update path matches on
                                    // Id and never changes CardId.
                                    sceGuid.Value = ebf.card.guid;
                                    _scc_si.ExecuteNonQuery();
                                    // Detaching after the run leaves the cached command holding no
                                    // parameters until the next row adds them again.
                                    _scc_si.Parameters.Clear();
                                }
                                else
                                {
                                    // The update command is cached in the same way as the insert
                                    // command, but it has its own field because its SQL and
                                    // parameter set differ.
                                    if (_scc_su == null)
                                    {
                                        _scc_su = new SqlCeCommand(@"UPDATE Listings SET [eBayId]=@eBayId, [eBayUUID]=@uuid, [DtStart]=@DtStart, [DtEnd]=@DtEnd, [Fees]=@Fees, [Status]=@Status, [DtModif]=@DtModif, [Title]=@Title, [TitleCrc32]=@Crc32, [TrId]=@TrId, [Site]=@Site, [Currency]=@Currency, [Flag]=@Flag, [Scheduled]=@Scheduled, [Duration]=@Duration, [ShippingConfig]=@ShippingConfig, [ListingGroupId]=@ListingGroup Where Id=@Id");
                                    }

                                    _scc_su.Connection = SqlCnx;
                                    _scc_su.Transaction = trans;
                                    _scc_su.Parameters.Clear();
                                    _scc_su.Parameters.Add(sceEbId);
                                    _scc_su.Parameters.Add(sceuuid);
                                    _scc_su.Parameters.Add(sceDtStart);
                                    _scc_su.Parameters.Add(sceDtEnd);
                                    _scc_su.Parameters.Add(sceFees);
                                    _scc_su.Parameters.Add(sceStatus);
                                    _scc_su.Parameters.Add(sceDtModif);
                                    _scc_su.Parameters.Add(sceId);
                                    _scc_su.Parameters.Add(sceTitle);
                                    _scc_su.Parameters.Add(sceCrc32);
                                    _scc_su.Parameters.Add(sceSiteCode);
                                    _scc_su.Parameters.Add(sceCurrency);
                                    _scc_su.Parameters.Add(sceFlag);
                                    _scc_su.Parameters.Add(sceScheduled);
                                    _scc_su.Parameters.Add(sceDuration);
                                    _scc_su.Parameters.Add(sceShippingConfig);
                                    _scc_su.Parameters.Add(sceListingGroup);
                                    // An empty or null TrId is stored as NULL. For example, "" and
                                    // null both end up as NULL in the column.
                                    if (string.IsNullOrEmpty(ebf._eB_TrId))
                                    {
                                        sceLogLine.Value = DBNull.Value;
                                    }
                                    else
                                    {
                                        sceLogLine.Value = ebf._eB_TrId;
                                    }
                                    _scc_su.Parameters.Add(sceLogLine);

                                    // The Id is set last, right before the run. It picks the row,
                                    // and CardId is left untouched.
                                    sceId.Value = ebf.dbId;
                                    _scc_su.ExecuteNonQuery();
                                    _scc_su.Parameters.Clear();
                                }
                            }
                            catch (SqlCeException ex)
                            {
                                log.Error("SaveEbayData", ex);
                            }
                            catch (Exception ex)
                            {
                                log.Error("SaveEbayData", ex);
                            }
                        }
                    }
                    // The commit runs even if some rows failed and were skipped, so one bad card
                    // does not block the others in the batch.
                    trans.Commit(CommitMode.Immediate);
                }
            }
        }

        /// <summary>
        /// Lists FIXED or AUCTION listings whose end is before utcExpiry, with status already set
        /// to EXPIRED in memory. Listings with a negative duration (good-till-cancelled, -1) are
        /// left out, because RenewGoodTillCancelled extends those.
        /// </summary>
        public eBayCard[] GetExpiredItems(DateTime utcExpiry)
        {
            // Only eight columns are read. Site, Currency, Flag, Title and the other fields keep
            // their defaults (0, null or MinValue), so saving these objects through SaveEbayData
            // would write those defaults back.
            List<eBayCard> ebfList = new List<eBayCard>();

            SqlCeParameter sceParam = new SqlCeParameter("@DtEnd", SqlDbType.DateTime);
            sceParam.Value = utcExpiry;

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand("Select Id, CardId, eBayId, eBayUUID, DtStart, DtEnd, Fees, DtModif "
                        + "From Listings where Status in ('FIXED','AUCTION') and DtEnd < @DtEnd and Duration >= 0", SqlCnx))
                    {
                        scc.Parameters.Add(sceParam);
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                eBayCard ebf = new eBayCard(new Card(reader.GetGuid(1)));
                                ebf.dbId = reader.GetInt32(0);
                                if (reader[2] != DBNull.Value)
                                {
                                    ebf._eB_Id = reader.GetString(2);
                                }
                                ebf._eB_uuid = reader.GetGuid(3);
                                if (reader[4] != DBNull.Value)
                                {
                                    ebf._eB_Start = reader.GetDateTime(4);
                                }
                                if (reader[5] != DBNull.Value)
                                {
                                    ebf._eB_End = reader.GetDateTime(5);
                                }
                                ebf._eB_Fees = reader.GetDouble(6);
                                // The status is changed in memory only. The stored rows change
                                // when UpdateExpiredStatus(utcExpiry) runs with the same cut-off.
                                ebf.status = eBayStatus.EXPIRED;
                                if (reader[7] != DBNull.Value)
                                {
                                    ebf._dtModif = reader.GetDateTime(7);
                                }
                                ebfList.Add(ebf);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetExpiredItems", ex);
                }
                catch (Exception ex)
                {
                    log.Error("GetExpiredItems", ex);
                }
            }

            return ebfList.ToArray();
        }

        /// <summary>
        /// Database counterpart of GetExpiredItems, using the same filter, so the two must be kept
        /// in step.
        /// </summary>
        public void UpdateExpiredStatus(DateTime utcExpiry)
        {
            SqlCeParameter sceParam = new SqlCeParameter("@DtEnd", SqlDbType.DateTime);
            sceParam.Value = utcExpiry;
            SqlCeParameter sceModif = new SqlCeParameter("@DtModif", SqlDbType.DateTime);
            // The timestamp is taken before the lock, and every row updated by this call gets the
            // same DtModif.
            sceModif.Value = DateTime.UtcNow;

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeTransaction trans = _sqlCnx.BeginTransaction())
                    {
                        // The status values are put into the text from the eBayStatus constants.
                        // Only the dates are bound as parameters.
                        using (SqlCeCommand scc = new SqlCeCommand(string.Format(
                            "UPDATE Listings SET [Status]='{0}', [DtModif]=@DtModif where Status in ('{1}','{2}') and DtEnd < @DtEnd and Duration >= 0",
                            eBayStatus.EXPIRED, eBayStatus.FIXED, eBayStatus.AUCTION), SqlCnx))
                        {
                            scc.Transaction = trans;
                            scc.Parameters.Add(sceParam);
                            scc.Parameters.Add(sceModif);
                            scc.ExecuteNonQuery();
                        }
                        // Commits the single bulk update. If the update throws, the using block
                        // disposes the uncommitted transaction.
                        trans.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdateExpiredStatus", ex);
                }
                catch (Exception ex)
                {
                    log.Error("UpdateExpiredStatus", ex);
                }
            }
        }

        /// <summary>
        /// A null status is stored as an empty string. DtModif is not touched.
        /// </summary>
        public void UpdateExpiredStatus(int id, string status)
        {
            SqlCeParameter sceParam = new SqlCeParameter("@Id", SqlDbType.Int);
            sceParam.Value = id;
            SqlCeParameter sceStatus = new SqlCeParameter("@Status", SqlDbType.NVarChar, 400);
            // The size is 400, the same as in SaveEbayData, larger than any status value in
            // eBayStatus.
            sceStatus.Value = status ?? string.Empty;

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeTransaction trans = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand scc = new SqlCeCommand(
                            " UPDATE Listings SET [Status]=@Status where Id=@Id ", SqlCnx))
                        {
                            scc.Transaction = trans;
                            scc.Parameters.Add(sceStatus);
                            scc.Parameters.Add(sceParam);
                            scc.ExecuteNonQuery();
                        }
                        trans.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdateExpiredStatus", ex);
                }
                catch (Exception ex)
                {
                    log.Error("UpdateExpiredStatus", ex);
                }
            }
        }

        public void UpdateEbayId(Guid cardId, string eBayId)
        {
            SqlCeParameter sceGuid = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier);
            sceGuid.Value = cardId;

            // No size is given, and eBayId is written to every Listings row that has this CardId.
            SqlCeParameter sceEbId = new SqlCeParameter("@eBayId", SqlDbType.NVarChar);
            sceEbId.Value = eBayId;

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeTransaction trans = _sqlCnx.BeginTransaction())
                    {
                        // string.Format has no arguments here, so the text is used exactly as
                        // written.
                        using (SqlCeCommand scc = new SqlCeCommand(string.Format(
                            "UPDATE Listings SET [eBayId]=@eBayId where CardId=@CardId "), SqlCnx))
                        {
                            scc.Transaction = trans;
                            scc.Parameters.Add(sceEbId);
                            scc.Parameters.Add(sceGuid);
                            scc.ExecuteNonQuery();
                        }
                        trans.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    // Errors from this method are logged under the label "UpdateExpiredStatus".
                    log.Error("UpdateExpiredStatus", ex);
                }
                catch (Exception ex)
                {
                    log.Error("UpdateExpiredStatus", ex);
                }
            }
        }

        public void UpdateEbayUUID(Guid cardId, string uuid)
        {
            SqlCeParameter sceGuid = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier);
            sceGuid.Value = cardId;

            SqlCeParameter sceUUID = new SqlCeParameter("@uuid", SqlDbType.UniqueIdentifier);
            // The uuid arrives as text and is converted when the command runs. A malformed value
            // fails there and is logged by one of the catch blocks.
            sceUUID.Value = uuid;

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeTransaction trans = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand scc = new SqlCeCommand(string.Format(
                            "UPDATE Listings SET [eBayUUID]=@uuid where CardId=@CardId "), SqlCnx))
                        {
                            scc.Transaction = trans;
                            scc.Parameters.Add(sceUUID);
                            scc.Parameters.Add(sceGuid);
                            scc.ExecuteNonQuery();
                        }
                        trans.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdateExpiredStatus", ex);
                }
                catch (Exception ex)
                {
                    log.Error("UpdateExpiredStatus", ex);
                }
            }
        }

        /// <summary>
        /// Returns -1 on a database error, so callers can tell a failure apart from an empty queue.
        /// </summary>
        public int CountWaitOperations()
        {
            int cnt = -1;

            lock (EbayDBLock)
            {
                try
                {
                    // Count(CardGuid) counts rows whose CardGuid is not NULL. Since UpsertEbayTask
                    // keeps one row per card, this is the number of cards with a queued task.
                    using (SqlCeCommand cmd = new SqlCeCommand(
                        "SELECT Count(CardGuid) FROM Operations ",
                        SqlCnx))
                    {
                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                cnt = reader.GetInt32(0);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("CountWaitOperations", ex);
                }
            }

            return cnt;
        }

        /// <summary>
        /// Sets the DBError flag on failure and returns 0.
        /// </summary>
        public int CountPendingAddTask()
        {
            int cnt = 0;
            lock (EbayDBLock)
            {
                try
                {
                    // This counts SOON rows in Listings, not rows in the Operations queue that
                    // CountWaitOperations reads.
                    using (SqlCeCommand scc = new SqlCeCommand("SELECT count([Id]) as CntPending FROM [Listings] WHERE [Status] = 'SOON'  ", SqlCnx))
                    {
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                cnt = reader.GetInt32(0);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("CountPendingAddTask", ex);
                    _DBError = true;
                }
            }

            return cnt;
        }

        public void UpsertEbayTask(eBayTask ebt, SqlCeTransaction trans)
        {
            // resId is used as the card guid and eBayTaskDef as the task code. The Ticks held on
            // ebt is not used, so a fresh one is stamped.
            UpsertEbayTask(ebt.resId, ebt.eBayTaskDef, ebt.Details, trans);
        }

        /// <summary>
        /// Keeps at most one pending task per card. An existing row is overwritten with the new
        /// task, details and Ticks. When trans is null, a local transaction is opened and committed
        /// here. Otherwise the caller owns the commit.
        /// </summary>
        public void UpsertEbayTask(Guid CardGuid, string ebTask, string details, SqlCeTransaction trans = null)
        {
            // The log line is written before the write is attempted, so it also appears when the
            // write later fails.
            log.Info("Ebay Task Added " + ebTask + ":" + CardGuid.ToString());

            bool maketrans = trans == null;
            SqlCeCommand cmdIns = null;
            SqlCeCommand cmdUpd = null;

            SqlCeParameter sceGuid = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier);
            sceGuid.Value = CardGuid;
            // Task codes are limited to 8 characters.
            SqlCeParameter sceTask = new SqlCeParameter("@Task", SqlDbType.NVarChar, 8);
            sceTask.Value = ebTask;
            SqlCeParameter sceTicks = new SqlCeParameter("@Ticks", SqlDbType.BigInt);
            // Ticks works as the task's version. TaskIsDone deletes only on a matching Ticks, so a
            // task replaced while it was running stays queued.
            sceTicks.Value = DateTime.Now.Ticks;
            SqlCeParameter sceDetail = new SqlCeParameter("@Details", SqlDbType.NVarChar, 2046);  //max is 4000
            // Empty details are stored as NULL. GetEbayTasks reads them back through StringOrNull,
            // so "" comes back as null.
            if (string.IsNullOrEmpty(details))
            {
                sceDetail.Value = DBNull.Value;
            }
            else
            {
                sceDetail.Value = details;
            }

            lock (EbayDBLock)
            {
                try
                {
                    if (maketrans)
                    {
                        trans = _sqlCnx.BeginTransaction();
                    }

                    bool found = false;
                    // This select does not join the transaction. That is allowed in SQL CE, but a
                    // row inserted by a caller's uncommitted transaction on another command may
                    // not be seen.
                    using (SqlCeCommand scc = new SqlCeCommand(
                        "Select CardGuid From [Operations] where CardGuid = @CardId", SqlCnx))
                    {
                        scc.Parameters.Add(sceGuid);
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                found = true;
                            }
                        }
                    }

                    // An existing row is updated in place and a missing one is inserted. Either
                    // way the card ends up with exactly one row holding the new task.
                    if (found)
                    {
                        using (cmdUpd = new SqlCeCommand(@"UPDATE [Operations] SET [Task]=@Task, [Ticks]=@Ticks, [Details]=@Details Where [CardGuid]=@CardId", SqlCnx))
                        {
                            cmdUpd.Transaction = trans;
                            cmdUpd.Parameters.Add(sceGuid);
                            cmdUpd.Parameters.Add(sceTask);
                            cmdUpd.Parameters.Add(sceTicks);
                            cmdUpd.Parameters.Add(sceDetail);
                            cmdUpd.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        using (cmdIns = new SqlCeCommand(@"INSERT INTO [Operations] ([CardGuid], [Task], [Ticks], [Details]) VALUES ( @CardId, @Task, @Ticks, @Details);",
                            SqlCnx))
                        {
                            cmdIns.Transaction = trans;
                            cmdIns.Parameters.Add(sceGuid);
                            cmdIns.Parameters.Add(sceTask);
                            cmdIns.Parameters.Add(sceTicks);
                            cmdIns.Parameters.Add(sceDetail);
                            cmdIns.ExecuteNonQuery();
                        }
                    }

                    // A transaction passed in by the caller is neither committed nor disposed
                    // here. That stays with the caller, for example through EndTransaction.
                    if (maketrans)
                    {
                        trans.Commit(CommitMode.Immediate);
                        trans.Dispose();
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpsertEbayTask", ex);
                }
            }
        }
        /// <summary>
        /// The first call inserts the row with Attempts 1. Each later call for the same card only
        /// increments Attempts and keeps the original TaskId and CreatedOn.
        /// </summary>
        public void UpsertLMSEbayOperationsTask(string taskId, Guid cardGuid, SqlCeTransaction trans)
        {
            // Unlike UpsertEbayTask, this overload has no default for trans. Passing null still
            // makes it open and commit its own transaction.
            log.Info("LMS eBay Task Added. taskId:" + taskId + ": carGuid" + cardGuid.ToString());

            bool maketrans = trans == null;
            SqlCeCommand cmdIns = null;
            SqlCeCommand cmdUpd = null;

            SqlCeParameter sceTaskId = new SqlCeParameter("@TaskId", SqlDbType.NVarChar, 100);
            sceTaskId.Value = taskId;
            SqlCeParameter sceGuid = new SqlCeParameter("@CardGuid", SqlDbType.UniqueIdentifier);
            sceGuid.Value = cardGuid;
            SqlCeParameter sceCreated = new SqlCeParameter("@CreatedOn", SqlDbType.DateTime);
            // Local time is used for CreatedOn. It is written only on the first insert for a card
            // and kept on later calls.
            sceCreated.Value = DateTime.Now;
            SqlCeParameter sceAttempts = new SqlCeParameter("@Attempts", SqlDbType.Int);
            sceAttempts.Value = 1;


            lock (EbayDBLock)
            {
                try
                {
                    if (maketrans)
                    {
                        trans = _sqlCnx.BeginTransaction();
                    }

                    bool found = false;
                    int attempts = 1;
                    using (SqlCeCommand scc = new SqlCeCommand(
                        "Select Attempts From [LMSOperations] where CardGuid = @CardGuid", SqlCnx))
                    {
                        scc.Parameters.Add(sceGuid);
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // The stored count is read so it can be incremented. For example,
                                // a row holding 3 is rewritten as 4.
                                attempts = reader.GetInt32(0);
                                found = true;
                            }
                        }
                    }

                    if (found)
                    {
                        using (cmdUpd = new SqlCeCommand(@"UPDATE [LMSOperations] SET [Attempts]=@Attempts Where [CardGuid]=@CardGuid", SqlCnx))
                        {
                            // The new value replaces the default of 1 set earlier, so only inserts
                            // store 1.
                            sceAttempts.Value = attempts + 1;
                            cmdUpd.Transaction = trans;
                            cmdUpd.Parameters.Add(sceGuid);
                            cmdUpd.Parameters.Add(sceAttempts);
                            cmdUpd.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // TaskId is stored only on insert. A later call with a different taskId
                        // for the same card keeps the first one.
                        using (cmdIns = new SqlCeCommand(@"INSERT INTO [LMSOperations] ([TaskId], [CardGuid], [Attempts], [CreatedOn]) VALUES ( @TaskId, @CardGuid, @Attempts, @CreatedOn);",
                            SqlCnx))
                        {
                            cmdIns.Transaction = trans;
                            cmdIns.Parameters.Add(sceGuid);
                            cmdIns.Parameters.Add(sceTaskId);
                            cmdIns.Parameters.Add(sceAttempts);
                            cmdIns.Parameters.Add(sceCreated);
                            cmdIns.ExecuteNonQuery();
                        }
                    }

                    if (maketrans)
                    {
                        trans.Commit(CommitMode.Immediate);
                        trans.Dispose();
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpsertEbayTask", ex);
                }
            }
        }

        public eBayTask[] GetEbayTasks()
        {
            List<eBayTask> ebtList = new List<eBayTask>();

            lock (EbayDBLock)
            {
                try
                {
                    // Ordered by Task text in descending order, so the processing order depends on
                    // how the task codes sort.
                    using (SqlCeCommand scc = new SqlCeCommand("Select CardGuid, Task, Ticks, Details From Operations Order by Task Desc", SqlCnx))
                    {
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Details may be null here when the task was saved with empty
                                // details.
                                eBayTask ebt = new eBayTask(reader.GetGuid(0), reader.GetString(1), reader.StringOrNull(3));
                                // Ticks is copied back onto the task, so TaskIsDone can check that
                                // the row has not been replaced since it was read.
                                ebt.Ticks = reader.GetInt64(2);
                                ebtList.Add(ebt);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetEbayTasks", ex);
                }
            }

            return ebtList.ToArray();
        }

        public List<LMSEbayOperation> GetLMSEbayOperationsTask()
        {
            List<LMSEbayOperation> lmsEbayOps = new List<LMSEbayOperation>();

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand(
                        "Select [TaskId], [CardGuid], [Attempts], [CreatedOn] From [LMSOperations] ", SqlCnx))
                    {
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                LMSEbayOperation lmsEbayOp = new LMSEbayOperation();
                                lmsEbayOp.TaskId = reader.GetString(0);
                                lmsEbayOp.CardGuid = reader.GetGuid(1);
                                lmsEbayOp.Attempts = reader.GetInt32(2);
                                // CreatedOn is read without a DBNull check, which matches the
                                // insert path, since it always writes it.
                                lmsEbayOp.CreatedOn = reader.GetDateTime(3);
                                lmsEbayOps.Add(lmsEbayOp);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetEbayTasks", ex);
                }
            }

            return lmsEbayOps;
        }

        /// <summary>
        /// Deletes the row only while Ticks still matches, so a newer upsert for the same card
        /// survives.
        /// </summary>
        public void TaskIsDone(eBayTask ebt)
        {
            // For example, a task is read with Ticks 100 and then upserted again with Ticks 200
            // while it runs. TaskIsDone with 100 then deletes nothing, and the Ticks 200 task
            // stays queued.
            log.Info("Ebay Task Done " + ebt.eBayTaskDef + ":" + ebt.resId.ToString());

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeTransaction trans = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand scc = new SqlCeCommand(
                            "Delete From Operations where CardGuid=@CardId and Ticks=@Ticks", SqlCnx))
                        {
                            SqlCeParameter sceGuid = new SqlCeParameter("@CardId", SqlDbType.UniqueIdentifier);
                            sceGuid.Value = ebt.resId;
                            scc.Parameters.Add(sceGuid);
                            SqlCeParameter sceTicks = new SqlCeParameter("@Ticks", SqlDbType.BigInt);
                            sceTicks.Value = ebt.Ticks;
                            scc.Parameters.Add(sceTicks);
                            scc.Transaction = trans;

                            scc.ExecuteNonQuery();
                        }
                        trans.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("TaskIsDone", ex);
                }
            }
        }

        public void LMSTaskIsDone(Guid cardGuid)
        {
            // The log text says taskId, but the value printed is the card guid.
            log.Info("LMS Ebay Task Done taskId: " + cardGuid.ToString());
            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeTransaction trans = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand scc = new SqlCeCommand(
                            "Delete From [LMSOperations] where CardGuid=@CardGuid ", SqlCnx))
                        {
                            SqlCeParameter sceGuid = new SqlCeParameter("@CardGuid", SqlDbType.UniqueIdentifier);
                            sceGuid.Value = cardGuid;
                            scc.Parameters.Add(sceGuid);
                            scc.Transaction = trans;

                            scc.ExecuteNonQuery();
                        }
                        trans.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("TaskIsDone", ex);
                }
            }
        }

        /// <summary>
        /// Returns "INACTIVE" when there is no row, and creates the row. Returns "STOPPED" on a
        /// database error.
        /// </summary>
        public string ReadAddCardStatus()
        {
            // The default covers the missing-row case. The catch block replaces it with "STOPPED"
            // so callers can tell an error apart.
            string strEngineHandshake = "INACTIVE";
            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand(@"select Genre, Valeur From Version where Genre = 'ADDCARD'", SqlCnx))
                    {
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                strEngineHandshake = reader.GetString(1);
                            }
                            else
                            {
                                // The row is inserted while the reader is still open on the same
                                // connection. The result of the insert is not checked.
                                DBUpdater.ExecuteNonQuery("INSERT INTO [Version] ([Genre], [Valeur]) VALUES ( 'ADDCARD', 'INACTIVE');", SqlCnx);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("ReadCommStatus", ex);
                    strEngineHandshake = "STOPPED";
                }
            }

            return strEngineHandshake;
        }

        /// <summary>
        /// Runs without EbayDBLock. If the ADDCARD row does not exist yet, nothing is updated and
        /// true is still returned.
        /// </summary>
        public bool SaveAddCardStatus(string addCardstatus)
        {
            // Runs without EbayDBLock, so it should not overlap other commands on the connection
            // from another thread.
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand(
                    "UPDATE [Version] SET [Valeur] = @Valeur WHERE [Genre]='ADDCARD';",
                    _sqlCnx))
                {
                    SqlCeParameter sceValeur = new SqlCeParameter("@Valeur", SqlDbType.NVarChar);
                    // A null status is stored as an empty string. ReadAddCardStatus would then
                    // return "" instead of "INACTIVE".
                    sceValeur.Value = addCardstatus ?? string.Empty;
                    cmd.Parameters.Add(sceValeur);
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (SqlCeException ex)
            {
                log.Error("SaveAddCardStatus", ex);
            }
            catch (Exception ex)
            {
                log.Error("SaveAddCardStatus", ex);
            }
            return false;
        }

        public DateTime ReadLastGTCRenew()
        {
            // "GTCRenew" is the Version row key that holds the time of the last
            // good-till-cancelled renewal.
            return ReadDateTimeFromVersion("GTCRenew");
        }

        public bool SaveLastGTCRenewUtc(DateTime utcLastRenew)
        {
            return SaveDateTimeFromVersion("GTCRenew", utcLastRenew);
        }

        public DateTime ReadLastGetOrdersUtc()
        {
            // "GETORDERS" is the Version row key for the time of the last orders download. The
            // first read seeds it two days back.
            return ReadDateTimeFromVersion("GETORDERS");
        }

        public bool SaveLastGetOrdersUtc(DateTime utcLastGetOrders)
        {
            return SaveDateTimeFromVersion("GETORDERS", utcLastGetOrders);
        }

        /// <summary>
        /// Values are stored as sortable "s" text, for example "2020-01-31T08:00:00". On first use
        /// the value is seeded two days back. On an error it returns five minutes ahead and flags
        /// DBError.
        /// </summary>
        private DateTime ReadDateTimeFromVersion(string Genre)
        {
            DateTime utdDate = new DateTime();

            lock (EbayDBLock)
            {
                try
                {
                    // Genre is placed into the SQL text directly. The callers in this class pass
                    // only the fixed keys "GTCRenew" and "GETORDERS".
                    using (SqlCeCommand scc = new SqlCeCommand("select Genre, Valeur From Version where Genre = '" + Genre + "'", SqlCnx))
                    {
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // A stored value not in "s" form throws FormatException out of
                                // this method, since only SqlCeException is caught. The parsed
                                // value has DateTimeKind Unspecified.
                                utdDate = DateTime.ParseExact(reader.GetString(1), "s",
                                System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // not good but we are here only once.
                                log.Warn("ReadDateTimeFromVersion first use " + Genre);
                                // For example, a first read at 10 March 12:00 UTC returns 8 March
                                // 12:00 and stores "…-03-08T12:00:00".
                                utdDate = DateTime.UtcNow.AddDays(-2);
                                DBUpdater.ExecuteNonQuery("INSERT INTO [Version] ([Genre], [Valeur]) VALUES ( '" + Genre + "', '" + utdDate.ToString("s") +  "');", SqlCnx);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("ReadDateTimeFromVersion " + Genre, ex);
                    _DBError = true;
                    // The fallback lies five minutes in the future, which callers comparing
                    // against now can see.
                    utdDate = DateTime.UtcNow.AddMinutes(5);
                }
            }

            return utdDate;
        }

        private bool SaveDateTimeFromVersion(string Genre, DateTime utdDate)
        {
            // The "s" format drops fractions of a second. For example, 08:00:00.750 is saved as
            // 08:00:00. There is no lock, so this runs outside EbayDBLock.
            bool ok = DBUpdater.ExecuteNonQuery(
                "UPDATE [Version] SET [Valeur] = '" + utdDate.ToString("s") +  "' WHERE [Genre]='" + Genre + "';",
                _sqlCnx);

            if (!ok)
            {
                _DBError = true;
            }

            return ok;
        }


        /// <summary>
        /// Returns the stored buyer Id, or registers a new random Id for an unknown UserID. If the
        /// insert fails, the new Guid is still returned, even though it was not saved.
        /// </summary>
        public Guid GetBuyerFromEbayUserId(string UserID)
        {
            // A new Guid is created up front. It is replaced when the user is found and stored
            // when the user is new.
            Guid buyerAccountId = Guid.NewGuid();

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand("select Id From Buyers where UserID = @UserID", SqlCnx))
                    {
                        // UserID is bound as text of up to 96 characters, in both the select and
                        // the insert.
                        SqlCeParameter sceGuid = new SqlCeParameter("@UserID", SqlDbType.NVarChar, 96);
                        sceGuid.Value = UserID;
                        scc.Parameters.Add(sceGuid);

                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                buyerAccountId = reader.GetGuid(0);
                            }
                            else
                            {
                                // The insert runs while the reader is still open, without a
                                // transaction, so it is committed on its own.
                                using (SqlCeCommand cmdIns = new SqlCeCommand(@"INSERT INTO [Buyers] ([Id], [UserID]) VALUES ( @buyerAccountId, @UserID)",
                                    SqlCnx))
                                {
                                    SqlCeParameter sceUserID = new SqlCeParameter("@UserID", SqlDbType.NVarChar, 96);
                                    sceUserID.Value = UserID;
                                    cmdIns.Parameters.Add(sceUserID);

                                    SqlCeParameter sceGuidGuest = new SqlCeParameter("@buyerAccountId", SqlDbType.UniqueIdentifier);
                                    sceGuidGuest.Value = buyerAccountId;
                                    cmdIns.Parameters.Add(sceGuidGuest);

                                    cmdIns.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetBuyerFromEbayUserId", ex);
                    _DBError = true;
                }
            }

            return buyerAccountId;
        }

        public void ListingAdd(Guid card, string eBayID)
        {
            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand cmdIns = new SqlCeCommand(@"INSERT INTO [Added] ([Dt], [Card], [EbayID]) VALUES ( @Dt, @Card, @EbayID)",
                        SqlCnx))
                    {
                        SqlCeParameter sceDt = new SqlCeParameter("@Dt", SqlDbType.DateTime);
                        // Dt is local time, which matches the local cut-offs in
                        // CountAddedLastMonth and ListingCntSinceDate.
                        sceDt.Value = DateTime.Now;
                        cmdIns.Parameters.Add(sceDt);

                        SqlCeParameter sceCard = new SqlCeParameter("@Card", SqlDbType.UniqueIdentifier);
                        sceCard.Value = card;
                        cmdIns.Parameters.Add(sceCard);

                        // The item id is limited to 16 characters in the Added table, shorter than
                        // the 20 used for Listings.
                        SqlCeParameter sceEbayID = new SqlCeParameter("@EbayID", SqlDbType.NVarChar, 16);
                        sceEbayID.Value = eBayID;
                        cmdIns.Parameters.Add(sceEbayID);

                        cmdIns.ExecuteNonQuery();
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("ListingAdd", ex);
                    _DBError = true;
                }
            }
        }

        public Guid FindAddedCardFromEBItemId(string eBayID)
        {
            // Guid.Empty is returned when no row matches or on a database error, so callers cannot
            // tell these apart.
            Guid guid = Guid.Empty;

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand(@"SELECT [Card] FROM [Added] WHERE [EbayID]=@EbayID", SqlCnx))
                    {
                        SqlCeParameter sceEbayID = new SqlCeParameter("@EbayID", SqlDbType.NVarChar, 16);
                        sceEbayID.Value = eBayID;
                        scc.Parameters.Add(sceEbayID);
                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            // Only the first matching row is used, even if the same item id was
                            // logged more than once, for example by repeated renewals.
                            if (reader.Read())
                            {
                                guid = reader.GetGuid(0);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("FindAddedCardFromEBItemId", ex);
                }
            }

            return guid;
        }

        /// <summary>
        /// Groups the Added rows since one month ago plus a day by their yyyymmdd text (style 112),
        /// and parses each key back into a date. For example, "20240305" becomes 5 March 2024.
        /// </summary>
        public AddedByDate[] CountAddedLastMonth()
        {
            List<AddedByDate> addedList = new List<AddedByDate>();

            lock (EbayDBLock)
            {
                try
                {
                    using (SqlCeCommand scc = new SqlCeCommand(
                        @"SELECT CONVERT(nvarchar(8), [Dt], 112) ,Count([Id]) FROM [Added]  Where [dt] > @DtMin " +
                        @" Group by CONVERT(nvarchar(8), [Dt], 112)", SqlCnx))
                    {
                        SqlCeParameter sceLastMonth = new SqlCeParameter("@DtMin", SqlDbType.DateTime);
                        // This uses local time, matching the DateTime.Now value that ListingAdd
                        // writes into Dt.
                        sceLastMonth.Value = DateTime.Now.Date.AddMonths(-1).AddDays(1d);
                        scc.Parameters.Add(sceLastMonth);

                        using (SqlCeDataReader reader = scc.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                AddedByDate abydt = new AddedByDate();
                                string ds = reader.GetString(0);
                                // The key is split into positions 0–3, 4–5 and 6–7, giving year,
                                // month and day.
                                abydt.dt = new DateTime(Util.Parse(ds.Substring(0, 4)), Util.Parse(ds.Substring(4, 2)), Util.Parse(ds.Substring(6, 2)));
                                abydt.cnt = reader.GetInt32(1);
                                addedList.Add(abydt);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("FindAddedCardFromEBItemId", ex);
                }
            }

            return addedList.ToArray();
        }

        public int ListingCntLastMonth()
        {
            // Same cut-off as CountAddedLastMonth. For example, run on 15 March it counts rows
            // after 16 February 00:00 local time.
            DateTime dt = DateTime.Now.Date.AddMonths(-1);
            return ListingCntSinceDate(dt.AddDays(1d));
        }

        public int ListingCntSinceDate(DateTime dt)
        {
            int cnt = 0;
            lock (EbayDBLock)
            {
                try
                {
                    // The comparison is strict, so a row stamped exactly at the cut-off is not
                    // counted.
                    using (SqlCeCommand cmd = new SqlCeCommand(
                        "SELECT count([Id]) as CntAdded FROM [Added] WHERE [Dt] > @DaysAgo",
                        SqlCnx))
                    {
                        SqlCeParameter sceParam = new SqlCeParameter("@DaysAgo", SqlDbType.DateTime);
                        sceParam.Value = dt;
                        cmd.Parameters.Add(sceParam);

                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                cnt = reader.GetInt32(0);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("ListingCntSinceDate", ex);
                    _DBError = true;
                }
            }

            return cnt;
        }

        /// <summary>
        /// Sets Site to 1 on every listing, whatever its status.
        /// </summary>
        public bool AllListingsAreCanada()
        {
            // Runs without EbayDBLock and returns whatever DBUpdater.ExecuteNonQuery reports.
            return DBUpdater.ExecuteNonQuery("UPDATE [Listings] SET [Site] = 1;", _sqlCnx);
        }

        /// <summary>
        /// Extends each expired FIXED good-till-cancelled listing (Duration -1) by 30 days from its
        /// previous end, and logs the renewal in Added, so renewals are counted like new listings.
        /// If an end is more than 30 days past, the listing stays expired and is renewed again on
        /// the next run.
        /// </summary>
        public void RenewGoodTillCancelled()
        {
            // For example, a FIXED listing with Duration -1 that ended 1 March, checked on 5
            // March, gets a new end of 31 March and one more Added row.
            lock (EbayDBLock)
            {
                try
                {
                    // All inserts and end-date updates share this transaction, so any failure
                    // leaves the database as it was before the call.
                    using (SqlCeTransaction trans = _sqlCnx.BeginTransaction())
                    {
                        using (SqlCeCommand cmdIns = new SqlCeCommand(
                            @"INSERT INTO [Added] ([Dt], [Card], [EbayID]) VALUES ( @Dt, @Card, @EbayID)",
                            SqlCnx))
                        {
                            SqlCeParameter sceDt = new SqlCeParameter("@Dt", SqlDbType.DateTime);
                            // The insert and update commands are prepared once. Only their
                            // parameter values change for each selected row.
                            cmdIns.Parameters.Add(sceDt);
                            SqlCeParameter sceCard = new SqlCeParameter("@Card", SqlDbType.UniqueIdentifier);
                            cmdIns.Parameters.Add(sceCard);
                            SqlCeParameter sceEbayID = new SqlCeParameter("@EbayID", SqlDbType.NVarChar, 16);
                            cmdIns.Parameters.Add(sceEbayID);

                            using (SqlCeCommand cmdUpd = new SqlCeCommand(
                                @"UPDATE Listings SET [DtEnd]=@DtEnd Where Id=@Id", SqlCnx))
                            {
                                SqlCeParameter sceId = new SqlCeParameter("@Id", SqlDbType.Int);
                                cmdUpd.Parameters.Add(sceId);
                                SqlCeParameter sceDB = new SqlCeParameter("@DtEnd", SqlDbType.DateTime);
                                cmdUpd.Parameters.Add(sceDB);

                                using (SqlCeCommand cmdSel = new SqlCeCommand(
                                    "SELECT [Id], [CardId], [EbayID], [DtEnd] FROM [Listings] " +
                                     "WHERE [Status] = 'FIXED' AND [DtEnd] < @DtUtcNow AND [Duration] = -1", SqlCnx))
                                {
                                    SqlCeParameter sceParam = new SqlCeParameter("@DtUtcNow", SqlDbType.DateTime);
                                    // The cut-off is compared with DtEnd, which is stored in UTC,
                                    // so UtcNow is used here.
                                    sceParam.Value = DateTime.UtcNow;
                                    cmdSel.Parameters.Add(sceParam);
                                    using (SqlCeDataReader reader = cmdSel.ExecuteReader())
                                    {
                                        while (reader.Read())
                                        {
                                            int Id = reader.GetInt32(0);
                                            Guid gd = reader.GetGuid(1);
                                            // GetString throws on a NULL EbayID. That aborts the
                                            // whole batch without committing.
                                            string strEbayID = reader.GetString(2);
                                            DateTime dtEnd = reader.GetDateTime(3);

                                            // The Added row is stamped in local time, like
                                            // ListingAdd, so the monthly counts include renewals.
                                            sceDt.Value = DateTime.Now;
                                            sceCard.Value = gd;
                                            sceEbayID.Value = strEbayID;
                                            cmdIns.Transaction = trans;
                                            cmdIns.ExecuteNonQuery();

                                            sceId.Value = Id;
                                            // The new end is 30 days after the old end, not after
                                            // now, so the renewal cycle keeps its original rhythm.
                                            sceDB.Value = dtEnd.AddDays(30);
                                            cmdUpd.Transaction = trans;
                                            cmdUpd.ExecuteNonQuery();

                                            log.Info("GTC Listing renewed " + strEbayID);
                                        }
                                    }
                                }
                            }
                        }
                        // Committed only after every selected listing has been processed. An
                        // exception before this point skips the commit.
                        trans.Commit(CommitMode.Immediate);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("RenewGoodTillCancelled", ex);
                    // Failures raise DBError in addition to being logged, like the count methods
                    // above.
                    _DBError = true;
                }
            }
        }
    }
}
