/*
 * Stores and reads AI price estimates for cards in the AICartData table of a SQL Server Compact
 * database, using the connection and lock that belong to the parent AIDataDB. The insert and
 * update commands are built on first use through DBManager helpers and then kept, so later calls
 * only set their parameter values. CreateAIDataModel builds an AIData from the JSON held in a web
 * card's Other field, and the lookup methods copy a stored row's confidence and prices onto Card
 * objects and set AiDocumented. The FLD_ constants index the dbFields descriptors, the cached
 * reader ordinals and the insert parameters, so these orders must stay aligned. Each data method
 * logs a SqlCeException instead of rethrowing it.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Linq;
using System.Reflection;

using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.PelritixLib;

using PelritixLib;

namespace Valrovex.AI
{
    /// <summary>
    /// AIDATA - Database manager
    /// </summary>
    public class KdbAIData : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Only the commands built through DBManager use this constant; the SQL in
        /// GetAIDataByCardGuid and CardCount names the table directly, so a rename must change both
        /// places.
        /// </summary>
        private const string TABLENAME = "AICartData";
        /// <summary>
        /// Column ordinals taken from the first reader by GetTableOrdinals, indexed by FLD_ value,
        /// and reused for every later read of this table.
        /// </summary>
        private int[] _tableOrdinals;

        /// <summary>
        /// Each value is a position in dbFields and in _tableOrdinals; for example FLD_PRICELOW = 4
        /// selects dbFields[4], the PriceLow Float column.
        /// </summary>
        public const int FLD_ID = 0x00000000;
        public const int FLD_CARDGUID = 0x00000001;
        public const int FLD_STATUS = 0x00000002;
        public const int FLD_CONFIDENCELEVEL = 0x00000003;
        public const int FLD_PRICELOW = 0x00000004;
        public const int FLD_PRICEMED = 0x00000005;
        public const int FLD_PRICEHIGH = 0x00000006;
        public const int FLD_EXTRA = 0x00000007;
        public const int FLD_TIMESTAMP = 0x00000008;

        // Parent DB Manager
        private AIDataDB _dbMan;
        /// <summary>
        /// The parent's connection, read once in the constructor; Dispose does not close it.
        /// </summary>
        private SqlCeConnection _sqlCnx;

        /// <summary>
        /// Both commands are null until first use and are then reused for each call.
        /// </summary>
        private SqlCeCommand _cmdInsertAIData;
        private SqlCeCommand _cmdUpdateAIData;

        /// <summary>
        /// Column name, SQL type and size for each column; the array order must match the FLD_
        /// values, since both are used as the same index.
        /// </summary>
        private readonly KdbFields[] dbFields =
        {
            new KdbFields("Id", System.Data.SqlDbType.NChar, 0),     // 0x0
            new KdbFields("CardGuid", System.Data.SqlDbType.NChar, 36),     // 0x1
            new KdbFields("Status", System.Data.SqlDbType.NVarChar, 16),     // 0x2
            new KdbFields("ConfidenceLevel", System.Data.SqlDbType.Int, 0),     // 0x3
            new KdbFields("PriceLow", System.Data.SqlDbType.Float, 0),    // 0x4
            new KdbFields("PriceMed", System.Data.SqlDbType.Float, 0),    // 0x5
            new KdbFields("PriceHigh", System.Data.SqlDbType.Float, 0),   // 0x6
            new KdbFields("Extra", System.Data.SqlDbType.NVarChar, 4000),   // 0x7
            new KdbFields("Timestamp", System.Data.SqlDbType.DateTime, 0)       // 0x8
        };

        public KdbAIData(AIDataDB dbMan)
        {
            _dbMan = dbMan;
            // SqlCnx is read only here, so this instance keeps the connection the parent held at
            // construction time.
            _sqlCnx = dbMan.SqlCnx;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // http://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx
        protected virtual void Dispose(bool disposing)
        {
            // Only the cached commands are released; the connection belongs to the parent
            // AIDataDB.
            if (disposing)
            {
                if (_cmdInsertAIData != null)
                    _cmdInsertAIData.Dispose();
                if (_cmdUpdateAIData != null)
                    _cmdUpdateAIData.Dispose();
            }
        }

        /// <summary>
        /// Adds a new row for a card; unlike the other data methods it does not take AIDataDBLock.
        /// </summary>
        public int InsertAIData(AIData aiData, SqlCeTransaction trans)
        {
            int nRowsModified = 0;

            if (_cmdInsertAIData == null)
                CreateInsertCommand();
            try
            {
                // A fresh Id is generated for each insert, so inserting twice for one card gives
                // two rows with the same CardGuid.
                _cmdInsertAIData.Parameters[FLD_ID].Value = Guid.NewGuid().ToString();
                _cmdInsertAIData.Parameters[FLD_CARDGUID].Value = aiData.CardGuid.ToString();
                _cmdInsertAIData.Parameters[FLD_STATUS].Value = aiData.Status;
                _cmdInsertAIData.Parameters[FLD_CONFIDENCELEVEL].Value = aiData.ConfidenceLevel;
                // Null prices are written as database nulls through DBNullIfEmptyOrNull.
                _cmdInsertAIData.Parameters[FLD_PRICELOW].Value = DBManager.DBNullIfEmptyOrNull(aiData.PriceLow);
                _cmdInsertAIData.Parameters[FLD_PRICEMED].Value = DBManager.DBNullIfEmptyOrNull(aiData.PriceMed);
                _cmdInsertAIData.Parameters[FLD_PRICEHIGH].Value = DBManager.DBNullIfEmptyOrNull(aiData.PriceHigh);
                // Extra is passed as given here, while the update path turns an empty Extra into a
                // database null.
                _cmdInsertAIData.Parameters[FLD_EXTRA].Value = aiData.Extra;
                // The stored timestamp is the UTC time of the insert; aiData.Timestamp is not
                // used.
                _cmdInsertAIData.Parameters[FLD_TIMESTAMP].Value = DateTime.UtcNow;

                // Binds the shared command to the caller's transaction for this execution.
                _cmdInsertAIData.Transaction = trans;
                // exec the insert cmd
                _cmdInsertAIData.ExecuteNonQuery();
            }
            catch (SqlCeException excSql)
            {
                // Errors are logged and not rethrown, so the caller gets no exception when the
                // insert fails.
                log.Error("InsertAIData ", excSql);
            }
            catch (Exception exc)
            {
                log.Error("ERREUR", exc);
            }
            return nRowsModified;
        }

        private void CreateInsertCommand()
        {
            // Parameters are created in this order, which equals the FLD_ values 0 to 8, so
            // Parameters[FLD_x] in InsertAIData reaches the matching column.
            int[] fldInsert =
            {
                FLD_ID,
                FLD_CARDGUID,
                FLD_STATUS,
                FLD_CONFIDENCELEVEL,
                FLD_PRICELOW,
                FLD_PRICEMED,
                FLD_PRICEHIGH,
                FLD_EXTRA,
                FLD_TIMESTAMP
            };

            _cmdInsertAIData = DBManager.CreateInsertCommand(_sqlCnx, TABLENAME, fldInsert, dbFields);
        }

        /// <summary>
        /// Returns null when webCard is null, its Other text is empty, or deserialization yields
        /// null; the new AIData gets Id and Timestamp from aiData when one is given.
        /// </summary>
        public AIData CreateAIDataModel(WebCard webCard, Card card, AIData aiData)
        {
            AIData _aidData = null;
            if (webCard != null && !string.IsNullOrEmpty(webCard.Other))
            {
                log.Info(string.Format("webCard::Other values: {0}", webCard.Other));
                // Newtonsoft throws on malformed JSON, and this method does not catch it, so a bad
                // Other string reaches the caller.
                var dfo = JsonConvert.DeserializeObject<AIDataPrice>(webCard.Other);

                if (dfo != null)
                {
                    // card is used without a null check, so callers must pass a card whenever
                    // Other holds data.
                    log.Info(string.Format("webCard::Other DeserializeObject:: card.guid:{0}, confidence:{1}, value_high:{2}, value_med: {3}, value_low: {4}", card.guid, dfo.confidence, dfo.value_high, dfo.value_med, dfo.value_low));

                    _aidData = new AIData
                    {
                        CardGuid = card.guid,
                        ConfidenceLevel = dfo.confidence,
                        Extra = string.Empty,
                        PriceHigh = dfo.value_high,
                        PriceMed = dfo.value_med,
                        PriceLow = dfo.value_low,
                        Status = string.Empty,
                    };

                    // Keeping the existing Id and Timestamp lets the new model stand for the same
                    // stored row.
                    if (aiData != null)
                    {
                        _aidData.Id = aiData.Id;
                        _aidData.Timestamp = aiData.Timestamp;
                    }
                }
                else
                {
                    log.Info("DeserializeObject return null value");
                }

            }
            else
            {
                log.Info(string.Format("webCard.Other values null value"));
            }

            return _aidData;
        }

        /// <summary>
        /// Overwrites the row matching aiData.CardGuid; it does not insert when no row exists.
        /// </summary>
        public void UpdateAIData(AIData aiData, SqlCeTransaction trans)
        {
            // Shares the parent's lock with GetAIDataByCardGuid and CardCount, so these do not run
            // at the same time on one AIDataDB.
            lock (_dbMan.AIDataDBLock)
            {
                if (_cmdUpdateAIData == null)
                    CreateUpdateCommand();
                try
                {
                    log.Info($"CardGuid: {aiData.CardGuid.ToString()}");
                    log.Info($"PriceLow: {(aiData.PriceLow.HasValue?aiData.PriceLow.ToString():string.Empty)}");
                    log.Info($"PriceMed: {(aiData.PriceMed.HasValue ? aiData.PriceMed.ToString() : string.Empty)}");
                    log.Info($"PriceHigh: {(aiData.PriceHigh.HasValue ? aiData.PriceHigh.ToString() : string.Empty)}");


                    // Indices follow the fldUpdate order, which is one less than each FLD_ value
                    // because Id is absent; PriceLow is FLD 4 but parameter 3.
                    _cmdUpdateAIData.Parameters[0].Value = aiData.CardGuid.ToString();
                    // An empty Status or Extra is stored as a database null, while a null price is
                    // likewise written as null.
                    _cmdUpdateAIData.Parameters[1].Value = DBManager.DBNullIfEmpty(aiData.Status);
                    _cmdUpdateAIData.Parameters[2].Value = aiData.ConfidenceLevel;
                    _cmdUpdateAIData.Parameters[3].Value = DBManager.DBNullIfEmptyOrNull(aiData.PriceLow);
                    _cmdUpdateAIData.Parameters[4].Value = DBManager.DBNullIfEmptyOrNull(aiData.PriceMed);
                    _cmdUpdateAIData.Parameters[5].Value = DBManager.DBNullIfEmptyOrNull(aiData.PriceHigh);
                    _cmdUpdateAIData.Parameters[6].Value = DBManager.DBNullIfEmpty(aiData.Extra);
                    _cmdUpdateAIData.Parameters[7].Value = DateTime.UtcNow;
                    _cmdUpdateAIData.Transaction = trans;
                    // exec the update cmd
                    if (_cmdUpdateAIData.ExecuteNonQuery() != 1)
                        // should never happend
                        log.Error($"Databasse Update BUG: {aiData.CardGuid.ToString()} not found");
                }
                catch (SqlCeException sqlexsc)
                {
                    // Database might be locked, try again later
                    log.Error("UpdateCardInfos", sqlexsc);
                    // Returning here leaves the lock block, which releases the lock.
                    return;
                }
                catch (Exception exc)
                {
                    log.Error("ERREUR", exc);
                }
            }
        }

        private void CreateUpdateCommand()
        {
            // Ordre des parametres d'update de la carte
            int[] fldUpdate =
            {
                FLD_CARDGUID,
                FLD_STATUS,
                FLD_CONFIDENCELEVEL,
                FLD_PRICELOW,
                FLD_PRICEMED,
                FLD_PRICEHIGH,
                FLD_EXTRA,
                FLD_TIMESTAMP
            };
            // Clause where ( >= UNE espace !)
            string WHERE = " WHERE CardGuid = @CardGuid";

            // No Id is in the update list, so the row's Id and any other unlisted column keep
            // their stored values.
            _cmdUpdateAIData = DBManager.CreateUpdateCommand(_sqlCnx, TABLENAME, WHERE, fldUpdate, null, dbFields);
        }

        /// <summary>
        /// Returns null when no row matches the GUID or when the query fails.
        /// </summary>
        public AIData GetAIDataByCardGuid(Guid guid)
        {
            AIData aiData = null;

            lock (_dbMan.AIDataDBLock)
            {
                try
                {
                    string SEARCHQUERY = @"select * from AICartData where CardGuid = @CardGuid";
                    using (var cmd = new SqlCeCommand(SEARCHQUERY, _sqlCnx))
                    {
                        // Size 36 fits the standard hyphenated GUID string produced by
                        // Guid.ToString().
                        SqlCeParameter p0 = new SqlCeParameter("@CardGuid", System.Data.SqlDbType.NChar, 36);
                        cmd.Parameters.Add(p0);
                        cmd.Parameters[0].Value = guid.ToString();
                        using (SqlCeDataReader rsAIData = cmd.ExecuteReader())
                        {
                            // Only the first row returned is read, even if several rows share this
                            // CardGuid.
                            if (rsAIData.Read())
                            {
                                aiData = GetAIDataFromAllFieldsReader(rsAIData);
                            }
                            rsAIData.Dispose();
                        }
                    }

                }
                catch (SqlCeException excSql)
                {
                    log.Error("ERREUR", excSql);
                }
                catch (Exception exc)
                {
                    log.Error("ERREUR", exc);
                }
                return aiData;
            }
        }

        /// <summary>
        /// Returns -1 when the query raises a SqlCeException or returns no row.
        /// </summary>
        public int CardCount()
        {
            int cardCount = -1;

            lock (_dbMan.AIDataDBLock)
            {
                try
                {
                    using (var cmd = new SqlCeCommand("select count(1) from AICartData", _sqlCnx))
                    {
                        using (SqlCeDataReader dr = cmd.ExecuteReader())
                        {
                            // count(1) yields one row with the number of rows in the table.
                            if (dr.Read())
                                cardCount = dr.GetInt32(0);
                        }
                    }
                    return cardCount;
                }
                catch (SqlCeException excSql)
                {
                    log.Error("CardCount", excSql);
                    return cardCount;
                }
            }
        }

        /// <summary>
        /// Maps one row into an AIData; a null Status or Extra becomes an empty string and a null
        /// price becomes null.
        /// </summary>
        private AIData GetAIDataFromAllFieldsReader(SqlCeDataReader reader)
        {
            // Ordinals are looked up only on the first call, which assumes every later reader has
            // the same columns as select * on this table.
            if (_tableOrdinals == null)
                DBManager.GetTableOrdinals(reader, dbFields, ref _tableOrdinals);

            // Id, CardGuid, ConfidenceLevel and Timestamp are read without null checks, so a null
            // there throws and the caller's catch logs it.
            AIData aiData = new AIData
            {
                Id = Guid.Parse(reader.GetString(_tableOrdinals[FLD_ID])),
                CardGuid = Guid.Parse(reader.GetString(_tableOrdinals[FLD_CARDGUID])),
                ConfidenceLevel = reader.GetInt32(_tableOrdinals[FLD_CONFIDENCELEVEL]),
                PriceHigh = reader.IsDBNull(_tableOrdinals[FLD_PRICEHIGH]) ? (double?)null : reader.GetDouble(_tableOrdinals[FLD_PRICEHIGH]),
                PriceMed = reader.IsDBNull(_tableOrdinals[FLD_PRICEMED]) ? (double?)null : reader.GetDouble(_tableOrdinals[FLD_PRICEMED]),
                PriceLow = reader.IsDBNull(_tableOrdinals[FLD_PRICELOW]) ? (double?)null : reader.GetDouble(_tableOrdinals[FLD_PRICELOW]),
                Status = reader.IsDBNull(_tableOrdinals[FLD_STATUS]) ? string.Empty : reader.GetString(_tableOrdinals[FLD_STATUS]),
                Extra = reader.IsDBNull(_tableOrdinals[FLD_EXTRA]) ? string.Empty : reader.GetString(_tableOrdinals[FLD_EXTRA]),
                Timestamp = reader.GetDateTime(_tableOrdinals[FLD_TIMESTAMP])
            };

            return aiData;
        }

        /// <summary>
        /// Create a SqlCe command for querying cards with selected fields
        /// </summary>
        /// 
        /// <param name="select">
        /// Ex: !KdbCard._kdbCardFields.NAME
        /// Ex: !KdbCard._kdbCardFields.WHOLE_RECORD
        /// </param>
        /// 
        /// <param name="criteriaFields">
        /// Ex: new int[] { !KdbCard._kdbCardFields.NAME }
        /// Ex: null
        /// </param>
        public SqlCeCommand CreateQueryCards(string select, int[] criteriaFields)
        {
            // The caller owns the returned command and must dispose it; no lock is taken here.
            SqlCeCommand cmd = new SqlCeCommand(select, _sqlCnx);

            // Ajout des paramétres à la requete
            if (criteriaFields != null)
                DBManager.AddParameters(cmd, criteriaFields, dbFields);

            return cmd;
        }

        /// <summary>
        /// Each card in the list is changed in place; an empty or null list is left as is.
        /// </summary>
        public void SetAIDataAndSKUToExistingCards(ref List<Card> cards)
        {
            if (cards != null && cards.Any())
            {
                for (int i = 0; i < cards.Count; i++)
                {
                    // Each card costs one query, and the lock is taken and released per card.
                    var aid = GetAIDataByCardGuid(cards[i].guid);
                    if (aid != null)
                    {
                        cards[i].ConfidenceLevel = aid.ConfidenceLevel;
                        cards[i].PriceLow = aid.PriceLow;
                        cards[i].PriceMed = aid.PriceMed;
                        cards[i].PriceHigh = aid.PriceHigh;
                        cards[i].AiDocumented = true;
                    }
                    else
                    {
                        // Cards with no stored row keep their existing price fields and are only
                        // flagged as undocumented.
                        cards[i].AiDocumented = false;
                    }
                }
            }
        }

        /// <summary>
        /// Single-card form of SetAIDataAndSKUToExistingCards; a null card is ignored.
        /// </summary>
        public void SetAIDataToExistingCard(ref Card card)
        {
            if (card != null)
            {
                var aid = GetAIDataByCardGuid(card.guid);
                if (aid != null)
                {
                    card.ConfidenceLevel = aid.ConfidenceLevel;
                    card.PriceLow = aid.PriceLow;
                    card.PriceMed = aid.PriceMed;
                    card.PriceHigh = aid.PriceHigh;
                    card.AiDocumented = true;
                }
                else
                {
                    // The card's prices are left unchanged when no AI row exists.
                    card.AiDocumented = false;
                }
            }
        }
    }
}
