/*
 * Reads and writes card rows in the SQL Server Compact tables Cards and DCards, turning them into
 * Card objects and back through the column table dbFields, which the FLD_ constants index. Insert
 * and update commands are built once on first use and kept in fields. Each call then refills their
 * parameters by position, so every index used must match the order of the field list that built
 * the command. Every row read goes through GetCardFromAllFieldsReader, which caches column
 * ordinals from the first reader it sees. Many calls hold the shared DBManager CardsDBLock.
 * Updates also record card ids, refresh the free-text index and may write an outgoing record
 * through CommDBManager.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Data.SqlServerCe;
using log4net;
using Valrovex.PelritixLib;
using Valrovex.CommLib;
using Valrovex.FTS;

namespace Valrovex.DB
{
    /// <summary>
    /// Owns the cached commands declared below and disposes them. The connection comes from
    /// DBManager and is not closed or disposed here.
    /// </summary>
    public class KdbCards : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Documenter paths put "D" in front of this name to target the DCards table instead of
        /// Cards, so both tables are described by the same dbFields entries.
        /// </summary>
        private const string TABLENAME = "Cards";

        //champs DB cards
        public const int FLD_ID = 0;
        /// <summary>
        /// Each FLD_ value is an index into dbFields and into _tableOrdinals, so it must equal the
        /// position of the matching entry in dbFields. FLD_ID (0) is also written as a literal 0 in
        /// the id criteria of the update commands.
        /// </summary>
        public const int FLD_GUID = 1;
        public const int FLD_DTCREATE = 2;
        public const int FLD_DTMODIF = 3;
        public const int FLD_SBPOSITION = 4;

        public const int FLD_IMAGEFOLDER = 5;

        public const int FLD_CATEGORY = 6;
        public const int FLD_QUALITY = 7;
        public const int FLD_YEAR = 8;
        public const int FLD_PRODUCT = 9;
        public const int FLD_SERIE = 10;
        public const int FLD_DESCRIPTION = 11;
        public const int FLD_DIMENSIONS = 12;
        public const int FLD_CARDNUMBER = 13;
        public const int FLD_ROOKIE = 14;
        public const int FLD_HANDSIGNED = 15;
        public const int FLD_MEMORABILIA = 16;
        public const int FLD_SERIALNUMBERED = 17;
        public const int FLD_SPECIAL = 18;
        public const int FLD_SUBTITLE = 19;
        public const int FLD_ROTRECTO = 20;
        public const int FLD_ROTVERSO = 21;
        public const int FLD_STATUS = 22;
        public const int FLD_BUYNOW = 23;
        public const int FLD_AUCTION = 24;
        public const int FLD_SUGGESTED = 25;
        public const int FLD_GRADE = 26;
        public const int FLD_GRADER = 27;
        public const int FLD_SBLOCATION = 28;
        public const int FLD_SHPCODE = 29;
        public const int FLD_CARDSINPHOTO = 30;
        public const int FLD_TEAM = 31;
        public const int FLD_CSKU = 32;
        public const int FLD_SOLDPRICE = 33;
        /// <summary>
        /// Equals the number of entries in dbFields, which run from index 0 to 33.
        /// </summary>
        public const int FLD__FLD_CNT = 34;

        /// <summary>
        /// Supplies the connection, the shared CardsDBLock, GetIdentity after inserts and
        /// kdbLocations for status counters.
        /// </summary>
        private DBManager _dbMan;

        /// <summary>
        /// Copied once from the DBManager in the constructor. Every command here, cached or built
        /// per call, runs on this one connection.
        /// </summary>
        private SqlCeConnection _sqlCnx;

        /// <summary>
        /// These commands stay null until the first call that needs them. That call builds them
        /// under CardsDBLock, later calls reuse them with new parameter values, and Dispose
        /// releases whichever ones were created.
        /// </summary>
        private SqlCeCommand _cmdInsertCard = null;
        private SqlCeCommand _cmdWebInsertDocumenter = null;
        private SqlCeCommand _cmdWebInsertUser = null;
        private SqlCeCommand _cmdUpdateCard = null;
        private SqlCeCommand _cmdDocUpdateCard = null;
        private SqlCeCommand _cmdWebUpdateCard = null;

        /// <summary>
        /// Maps each FLD_ index to the column ordinal in a reader. It is filled from the first
        /// reader passed to GetCardFromAllFieldsReader and then reused for every later reader.
        /// </summary>
        private int[] _tableOrdinals;


        /// <summary>
        /// Collects the dbId of cards passed to UpdateCardInfos and to non-GarteLix
        /// UpdateCardFromWeb. Nothing stops the same id from being added twice, so a card updated
        /// twice appears twice until ResetListOfModifiedIds clears the list.
        /// </summary>
        private List<int> _modifiedCardIds = new List<int>();

        /// <summary>
        /// Each entry gives the column name, its SQL type and a size, which is 0 for fixed-size
        /// types. The Guid column is NChar 36, the length of Guid.ToString() in its default form.
        /// Status is NChar 3 and holds three-letter codes such as "BUY" or "EBF".
        /// </summary>
        private KdbFields[] dbFields = new KdbFields[]
        {
            new KdbFields("id", SqlDbType.Int, 0),
            new KdbFields("Guid", SqlDbType.NChar, 36),
            new KdbFields("DtCreate", SqlDbType.DateTime, 0),
            new KdbFields("DtModif", SqlDbType.DateTime, 0),
            new KdbFields("SBPosition", SqlDbType.SmallInt, 0),
            new KdbFields("ImageFolder", SqlDbType.NVarChar, 32),
            new KdbFields("Category", SqlDbType.NVarChar, 64),
            new KdbFields("Quality", SqlDbType.NVarChar, 1),
            new KdbFields("Year", SqlDbType.SmallInt, 0),
            new KdbFields("Product", SqlDbType.NVarChar, 128),
            new KdbFields("Serie",SqlDbType.NVarChar, 128),
            new KdbFields("Description", SqlDbType.NVarChar, 256),
            new KdbFields("Dimensions", SqlDbType.NVarChar, 16),
            new KdbFields("CardNumber", SqlDbType.NVarChar, 32),
            new KdbFields("Rookie", SqlDbType.Bit, 0),
            new KdbFields("HandSigned", SqlDbType.Bit, 0),
            new KdbFields("Memorabilia", SqlDbType.NVarChar, 128),
            new KdbFields("SerialNumbered", SqlDbType.NVarChar, 16),
            new KdbFields("Special", SqlDbType.NVarChar, 128),
            new KdbFields("SubTitle", SqlDbType.NVarChar, 80),
            new KdbFields("RotRecto", SqlDbType.SmallInt, 0),
            new KdbFields("RotVerso", SqlDbType.SmallInt, 0),
            new KdbFields("Status", SqlDbType.NChar, 3),
            new KdbFields("BuyNow", SqlDbType.Float, 0),
            new KdbFields("Auction", SqlDbType.Float, 0),
            new KdbFields("Suggested", SqlDbType.Float, 0),
            new KdbFields("Grade", SqlDbType.Float, 0),
            new KdbFields("Grader", SqlDbType.NVarChar, 24),
            new KdbFields("SBLocation", SqlDbType.NVarChar, 36),
            new KdbFields("ShpCode", SqlDbType.SmallInt, 0),
            new KdbFields("CardsInPhoto", SqlDbType.SmallInt, 0),
            new KdbFields("Showcase", SqlDbType.NVarChar, 256),
            new KdbFields("CSKU", SqlDbType.NVarChar, 20),
            new KdbFields("SoldPrice", SqlDbType.Float, 0)
        };

        /// <summary>
        /// InsertCard skips indexing when this is null, but the update methods call it without a
        /// null check.
        /// </summary>
        private CardSearch _cardSearchFreeText;
        /// <summary>
        /// UpdateCardInfos checks this for null before writing an outgoing record, so it can be
        /// left out.
        /// </summary>
        private CommDBManager _commDbMan;
        /// <summary>
        /// Passed with each row's ImageFolder value to Card.RectoVersoFiles when a card is read.
        /// </summary>
        private string _rootImgFolder;

        /// <summary>
        /// Takes only references; no command is built and nothing touches the database until the
        /// first query or write.
        /// </summary>
        public KdbCards(DBManager dbMan, CardSearch cs, CommDBManager commDbMan, string rootImageFolder)
        {
            _dbMan = dbMan;
            this._sqlCnx = dbMan.SqlCnx;
            this._cardSearchFreeText = cs;
            this._commDbMan = commDbMan;
            _rootImgFolder = rootImageFolder;
        }

        /// <summary>
        /// Releases the cached commands through Dispose(bool), then stops finalization, because the
        /// class has no finalizer work left to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path frees resources: when disposing is false nothing happens, since
        /// the commands are managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_cmdInsertCard != null)
                    _cmdInsertCard.Dispose();
                if (_cmdWebInsertDocumenter != null)
                    _cmdWebInsertDocumenter.Dispose();
                if (_cmdWebInsertUser != null)
                    _cmdWebInsertUser.Dispose();
                if (_cmdUpdateCard != null)
                    _cmdUpdateCard.Dispose();
                if (_cmdDocUpdateCard != null)
                    _cmdDocUpdateCard.Dispose();
                if (_cmdWebUpdateCard != null)
                    _cmdWebUpdateCard.Dispose();
            }
        }

        /// <summary>
        /// Returns a copy, so the caller can keep the array after ResetListOfModifiedIds clears the
        /// list.
        /// </summary>
        public int[] GetIdsOfModifiedCards()
        {
            return _modifiedCardIds.ToArray();
        }

        /// <summary>
        /// Callers typically read the ids with GetIdsOfModifiedCards first; clearing before reading
        /// loses them.
        /// </summary>
        public void ResetListOfModifiedIds()
        {
            _modifiedCardIds.Clear();
        }

        #region ----- INSERT -----

        /// <summary>
        /// Returns the new identity value, or 0 when the insert itself fails, because exceptions
        /// are logged and swallowed. If the failure comes after GetIdentity, for example in
        /// UpdatePhrase, the row already exists and its real id is still returned.
        /// </summary>
        public int InsertCard(Card c, string imageSubFolder, SqlCeTransaction trans = null)
        {
            int id = 0;
            // The lock covers building the command, the insert and GetIdentity. This keeps another
            // thread from inserting between the insert and the identity read, which would return
            // the wrong id.
            lock (_dbMan.CardsDBLock)
            {
            // Built lazily inside the lock, so only one thread creates the shared command.
            if (_cmdInsertCard == null)
                CreateInsertCommand();
            try
            {
                //champs
                _cmdInsertCard.Parameters[0].Value = c.guid.ToString();          // Guid
                // Both creation and modification timestamps get UtcNow, so a new row starts with
                // DtCreate and DtModif at nearly the same instant.
                _cmdInsertCard.Parameters[1].Value = DateTime.UtcNow;           // DTCreate
                _cmdInsertCard.Parameters[2].Value = DateTime.UtcNow;            // DtModif
                _cmdInsertCard.Parameters[3].Value = c.storeBox.position;  // SBPosition
                _cmdInsertCard.Parameters[4].Value = imageSubFolder;      // ImageFolder
                _cmdInsertCard.Parameters[5].Value = c.PriceBuyNow;            // BuyNow
                _cmdInsertCard.Parameters[6].Value = c.SaleStatus;             // Status
                _cmdInsertCard.Parameters[7].Value = DBManager.DBNullIfEmpty(c.category);
                _cmdInsertCard.Parameters[8].Value = DBManager.DBNullIfEmpty(c.quality);
                _cmdInsertCard.Parameters[9].Value = c.year;
                _cmdInsertCard.Parameters[10].Value = DBManager.DBNullIfEmpty(c.product);
                _cmdInsertCard.Parameters[11].Value = DBManager.DBNullIfEmpty(c.serie);
                _cmdInsertCard.Parameters[12].Value = DBManager.DBNullIfEmpty(c.description);
                _cmdInsertCard.Parameters[13].Value = DBManager.DBNullIfEmpty(c.Dimensions);
                _cmdInsertCard.Parameters[14].Value = DBManager.DBNullIfEmpty(c.cardNumber);
                _cmdInsertCard.Parameters[15].Value = c.rookie ? 1 : 0;
                _cmdInsertCard.Parameters[16].Value = c.handSigned ? 1 : 0;
                _cmdInsertCard.Parameters[17].Value = DBManager.DBNullIfEmpty(c.memorabilia);
                _cmdInsertCard.Parameters[18].Value = DBManager.DBNullIfEmpty(c.serialNumbered);
                _cmdInsertCard.Parameters[19].Value = DBManager.DBNullIfEmpty(c.special);
                _cmdInsertCard.Parameters[20].Value = DBManager.DBNullIfEmpty(c.subTitle);
                // Indexes 25 and 26 are RotRecto and RotVerso, the 26th and 27th entries of
                // insertFields, even though they are filled before 21 to 24. A missing recto or
                // verso side stores rotation 0.
                _cmdInsertCard.Parameters[25].Value = c.recto == null ? 0 : (short)c.recto.rotation;
                _cmdInsertCard.Parameters[26].Value = c.verso == null ? 0 : (short)c.verso.rotation;
                _cmdInsertCard.Parameters[21].Value = DBManager.DBNullIfEmpty(c.storeBox.SBLocation);
                _cmdInsertCard.Parameters[22].Value = c.Shipping;
                _cmdInsertCard.Parameters[23].Value = c.CardsInPhoto;
                _cmdInsertCard.Parameters[24].Value = DBManager.DBNullIfEmpty(c.Team);
                _cmdInsertCard.Parameters[27].Value = DBManager.DBNullIfEmpty(c.CSKU);
                _cmdInsertCard.Parameters[28].Value = DBManager.DBNullIfEmptyOrNull(c.SoldPrice);

                // The transaction is set on each call because the command is shared. A null trans
                // makes the insert run outside any transaction.
                _cmdInsertCard.Transaction = trans;
                _cmdInsertCard.ExecuteNonQuery();

                // The identity is read with the same transaction as the insert, so it sees the row
                // just written.
                id = _dbMan.GetIdentity(trans);

                //FTS
                if (_cardSearchFreeText != null)
                {
                    // The search index is keyed by the new database id, so this step must come
                    // after GetIdentity.
                    _cardSearchFreeText.UpdatePhrase(id, c.FreeTextSearch());
                }

            }
            catch (SqlCeException ex)
            {
                // Database errors and any other exception are only logged. The caller learns of a
                // failure only through a return value of 0.
                log.Error("InsertCard", ex);
            }
            catch (Exception ex)
            {
                log.Error("InsertCard", ex);
            }
            }
            return id;
        }
        
        /// <summary>
        /// The order of this array fixes the parameter positions that InsertCard fills. Reordering
        /// it without changing the indexes in InsertCard would write values into the wrong columns.
        /// </summary>
        private void CreateInsertCommand()
        {
            int[] insertFields =
            {
                FLD_GUID,
                FLD_DTCREATE,
                FLD_DTMODIF,
                FLD_SBPOSITION,
                FLD_IMAGEFOLDER,
                FLD_BUYNOW,
                FLD_STATUS,
                FLD_CATEGORY,
                FLD_QUALITY,
                FLD_YEAR,
                FLD_PRODUCT,
                FLD_SERIE,
                FLD_DESCRIPTION,
                FLD_DIMENSIONS,
                FLD_CARDNUMBER,
                FLD_ROOKIE,
                FLD_HANDSIGNED,
                FLD_MEMORABILIA,
                FLD_SERIALNUMBERED,
                FLD_SPECIAL,
                FLD_SUBTITLE,
                FLD_SBLOCATION,
                FLD_SHPCODE,
                FLD_CARDSINPHOTO,
                FLD_TEAM,
                FLD_ROTRECTO,
                FLD_ROTVERSO,
                FLD_CSKU,
                FLD_SOLDPRICE
            };

            _cmdInsertCard = DBManager.CreateInsertCommand(_sqlCnx, TABLENAME, insertFields, dbFields);
        }

        /// <summary>
        /// Adds a card received from the web catalogue under the given CardId, into DCards when
        /// IsDocumenter is true and into Cards otherwise. Each table has its own cached command
        /// because the field lists differ. Returns true on success and also for one specific
        /// database error code.
        /// </summary>
        public bool InsertWebCard(Guid CardId, WebCard wc, bool IsDocumenter, SqlCeTransaction trans)
        {
            bool Result = false;
            lock (_dbMan.CardsDBLock)
            {
                SqlCeCommand Insert = null;
                // The choice of command follows the target table: the documenter command has 28
                // parameters, the user command 29, ending in Status.
                if (IsDocumenter)
                {
                    if (_cmdWebInsertDocumenter == null)
                        _cmdWebInsertDocumenter = CreateWebInsertCommand(true);
                    Insert = _cmdWebInsertDocumenter;
                }
                else
                {
                    if (_cmdWebInsertUser == null)
                        _cmdWebInsertUser = CreateWebInsertCommand(false);
                    Insert = _cmdWebInsertUser;
                }
                try
                {
                    //champs
                    Insert.Parameters[0].Value = CardId.ToString();          // Guid
                    Insert.Parameters[1].Value = DateTime.UtcNow;            // DTCreate
                    Insert.Parameters[2].Value = DateTime.UtcNow;             // DtModif
                    // Web cards get fixed values for position, image folder and storage location.
                    // Their real storage data is not carried in WebCard.
                    Insert.Parameters[3].Value = 0;                    // SBPosition
                    Insert.Parameters[4].Value = "XXXX\\XXXX";      // ImageFolder
                    Insert.Parameters[5].Value = wc.RotRecto;            // RotRecto
                    Insert.Parameters[6].Value = wc.RotVerso;            // RotVerso
                    Insert.Parameters[7].Value = DBManager.DBNullIfEmpty(wc.Category);
                    Insert.Parameters[8].Value = DBManager.DBNullIfEmpty(wc.Quality);
                    Insert.Parameters[9].Value = wc.Year;
                    Insert.Parameters[10].Value = DBManager.DBNullIfEmpty(wc.Product);
                    Insert.Parameters[11].Value = DBManager.DBNullIfEmpty(wc.Serie);
                    Insert.Parameters[12].Value = DBManager.DBNullIfEmpty(wc.Description);
                    Insert.Parameters[13].Value = DBManager.DBNullIfEmpty(wc.Dimensions);
                    Insert.Parameters[14].Value = DBManager.DBNullIfEmpty(wc.CardNumber);
                    Insert.Parameters[15].Value = wc.Rookie ? 1 : 0;
                    Insert.Parameters[16].Value = wc.HandSigned ? 1 : 0;
                    Insert.Parameters[17].Value = DBManager.DBNullIfEmpty(wc.Memorabilia);
                    Insert.Parameters[18].Value = DBManager.DBNullIfEmpty(wc.SerialNumber);
                    Insert.Parameters[19].Value = DBManager.DBNullIfEmpty(wc.Special);
                    Insert.Parameters[20].Value = DBManager.DBNullIfEmpty(wc.Subtitle);
                    Insert.Parameters[21].Value = "OT-X-1-1-X";
                    // The shipping code column holds a number, so the card type text from the web
                    // is turned into a code through CardShipping.CodeFromEnText.
                    Insert.Parameters[22].Value = CardShipping.CodeFromEnText(wc.CardType);
                    Insert.Parameters[23].Value = wc.Grade;
                    Insert.Parameters[24].Value = DBManager.DBNullIfEmpty(wc.Grader);
                    // The price columns are declared Float in dbFields, so the values are cast to
                    // double before assignment.
                    Insert.Parameters[25].Value = (double)wc.BuyNow;
                    Insert.Parameters[26].Value = (double)wc.Auction;
                    Insert.Parameters[27].Value = DBManager.DBNullIfEmpty(wc.Team);
                    // Only the user table command has a 29th parameter for Status. Setting index
                    // 28 on the documenter command would go past its 28 parameters.
                    if (!IsDocumenter)
                    {
                        Insert.Parameters[28].Value = wc.Status;
                    }

                    // Set on every call because the cached command is shared between transactions.
                    Insert.Transaction = trans;
                    Insert.ExecuteNonQuery();
                    Result = true;
                }
                catch (SqlCeException ex)
                {
                    log.Error("InsertWebCard code: " + ex.NativeError.ToString() + "  card: " + CardId.ToString(), ex);
                    // Native error 25016 is still logged but reported as success, so callers carry
                    // on as if the row had been inserted.
                    if (ex.NativeError == 25016)
                        Result = true;
                }
            }
            return Result;
        }

        /// <summary>
        /// Création du SQL insert pour le Cards du catalogue web
        /// </summary>
        private SqlCeCommand CreateWebInsertCommand(bool IsDocumenter)
        {
            // The two lists are identical except for the trailing FLD_STATUS, which only the user
            // table receives. Parameter positions in InsertWebCard follow this order.
            int[] insertFields;
            if (IsDocumenter)
            {
                insertFields = new int[]
                {
                    FLD_GUID,
                    FLD_DTCREATE,
                    FLD_DTMODIF,
                    FLD_SBPOSITION,
                    FLD_IMAGEFOLDER,
                    FLD_ROTRECTO,
                    FLD_ROTVERSO,
                    FLD_CATEGORY,
                    FLD_QUALITY,
                    FLD_YEAR,
                    FLD_PRODUCT,
                    FLD_SERIE,
                    FLD_DESCRIPTION,
                    FLD_DIMENSIONS,
                    FLD_CARDNUMBER,
                    FLD_ROOKIE,
                    FLD_HANDSIGNED,
                    FLD_MEMORABILIA,
                    FLD_SERIALNUMBERED,
                    FLD_SPECIAL,
                    FLD_SUBTITLE,
                    FLD_SBLOCATION,
                    FLD_SHPCODE,
                    FLD_GRADE,
                    FLD_GRADER,
                    FLD_BUYNOW,
                    FLD_AUCTION,
                    FLD_TEAM
            };
            }
            else
            {
                insertFields = new int[]
                {
                    FLD_GUID,
                    FLD_DTCREATE,
                    FLD_DTMODIF,
                    FLD_SBPOSITION,
                    FLD_IMAGEFOLDER,
                    FLD_ROTRECTO,
                    FLD_ROTVERSO,
                    FLD_CATEGORY,
                    FLD_QUALITY,
                    FLD_YEAR,
                    FLD_PRODUCT,
                    FLD_SERIE,
                    FLD_DESCRIPTION,
                    FLD_DIMENSIONS,
                    FLD_CARDNUMBER,
                    FLD_ROOKIE,
                    FLD_HANDSIGNED,
                    FLD_MEMORABILIA,
                    FLD_SERIALNUMBERED,
                    FLD_SPECIAL,
                    FLD_SUBTITLE,
                    FLD_SBLOCATION,
                    FLD_SHPCODE,
                    FLD_GRADE,
                    FLD_GRADER,
                    FLD_BUYNOW,
                    FLD_AUCTION,
                    FLD_TEAM,
                    FLD_STATUS
            };
            }

            // "D" + "Cards" gives DCards for documenter inserts, while both lists take their
            // column names and types from the same dbFields.
            return DBManager.CreateInsertCommand(_sqlCnx, (IsDocumenter ? "D" : "") + TABLENAME, insertFields, dbFields);
        }
        #endregion

        #region ----- UPDATE -----
        /// <summary>
        /// Writes a subset of fields into DCards for the row whose Id equals c.dbId. It does not
        /// record the id, refresh the search index or touch location counters. c.recto and c.verso
        /// must be non-null, since their rotations are read directly.
        /// </summary>
        public void UpdateDocumenterCard(Card c, SqlCeTransaction trans)
        {
            lock (_dbMan.CardsDBLock)
            {
                if (_cmdDocUpdateCard == null)
                    CreateDocUpdateCommand();
                try
                {
                    //champs
                    _cmdDocUpdateCard.Parameters[0].Value = DateTime.UtcNow;                     // DtModif
                    _cmdDocUpdateCard.Parameters[1].Value = c.year;        //year
                    _cmdDocUpdateCard.Parameters[2].Value = DBManager.DBNullIfEmpty(c.product);     // product
                    _cmdDocUpdateCard.Parameters[3].Value = DBManager.DBNullIfEmpty(c.serie);       // serie
                    _cmdDocUpdateCard.Parameters[4].Value = DBManager.DBNullIfEmpty(c.description); //Description
                    _cmdDocUpdateCard.Parameters[5].Value = DBManager.DBNullIfEmpty(c.cardNumber); //CardNumber
                    _cmdDocUpdateCard.Parameters[6].Value = DBManager.DBNullIfEmpty(c.SaleStatus); //Status
                    _cmdDocUpdateCard.Parameters[7].Value = (short)c.recto.rotation; //RotRecto
                    _cmdDocUpdateCard.Parameters[8].Value = (short)c.verso.rotation; //RotVerso
                    _cmdDocUpdateCard.Parameters[9].Value = DBManager.DBNullIfEmpty(c.Team);      // Team
                    // The id criterion comes after the ten update fields, so it takes index 10.
                    _cmdDocUpdateCard.Parameters[10].Value = c.dbId;                    // id primary key

                    _cmdDocUpdateCard.Transaction = trans;
                    _cmdDocUpdateCard.ExecuteNonQuery();
                    // The modified flag is cleared only when ExecuteNonQuery did not throw. A
                    // logged SqlCeException leaves it set.
                    c.modified = false;
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdateDocumenterCard", ex);
                }
            }
        }     
        
        /// <summary>
        /// Parameters 0 to 9 follow this list and parameter 10 is the id criterion. The command
        /// targets DCards directly rather than TABLENAME.
        /// </summary>
        private void CreateDocUpdateCommand()
        {
            int[] updateFields =
            {
                FLD_DTMODIF,
                FLD_YEAR,
                FLD_PRODUCT,
                FLD_SERIE,
                FLD_DESCRIPTION,
                FLD_CARDNUMBER,
                FLD_STATUS,
                FLD_ROTRECTO,
                FLD_ROTVERSO,
                FLD_TEAM
            };
            // Index 0 is FLD_ID, so the generated parameter pairs with @Id in the WHERE clause.
            int[] criteriaFields = new int[] { 0 };
            string extraClause = " WHERE Id=@Id";

            _cmdDocUpdateCard = DBManager.CreateUpdateCommand(_sqlCnx, "DCards", extraClause, updateFields, criteriaFields, dbFields);
        }

        /// <summary>
        /// Rewrites the editable fields of the Cards row with Id c.dbId, keeps location counters in
        /// step with a status change, records the id and optionally reindexes it. Returns true when
        /// the old or new status is one that CommDBManager must hear about. commTrans is separate
        /// from trans because the outgoing record is written through CommDBManager, not this
        /// connection.
        /// </summary>
        public bool UpdateCardInfos(Card c, bool UpdFTS, SqlCeTransaction trans = null, SqlCeTransaction commTrans = null)
        {
            bool Result = false;
            lock (_dbMan.CardsDBLock)
            {
                if (_cmdUpdateCard == null)
                    CreateUpdateCommand();
                try
                {
                    //champs
                    _cmdUpdateCard.Parameters[0].Value = DateTime.UtcNow;                     // DtModif
                    // Category is passed as is, unlike the neighbouring text fields, which go
                    // through DBNullIfEmpty.
                    _cmdUpdateCard.Parameters[1].Value = c.category;                                // category
                    _cmdUpdateCard.Parameters[2].Value = DBManager.DBNullIfEmpty(c.quality);        //quality
                    _cmdUpdateCard.Parameters[3].Value = c.year;                                    //year
                    _cmdUpdateCard.Parameters[4].Value = DBManager.DBNullIfEmpty(c.product);        // product
                    _cmdUpdateCard.Parameters[5].Value = DBManager.DBNullIfEmpty(c.serie);          // serie
                    _cmdUpdateCard.Parameters[6].Value = DBManager.DBNullIfEmpty(c.description);    //Description
                    _cmdUpdateCard.Parameters[7].Value = DBManager.DBNullIfEmpty(c.cardNumber);     //CardNumber
                    _cmdUpdateCard.Parameters[8].Value = c.rookie ? 1 : 0;                          //Rookie
                    _cmdUpdateCard.Parameters[9].Value = c.handSigned ? 1 : 0;                      //HandSigned
                    _cmdUpdateCard.Parameters[10].Value = DBManager.DBNullIfEmpty(c.memorabilia);   //memorabilia
                    _cmdUpdateCard.Parameters[11].Value = DBManager.DBNullIfEmpty(c.serialNumbered);//serialNumbered
                    _cmdUpdateCard.Parameters[12].Value = DBManager.DBNullIfEmpty(c.special);       //special
                    _cmdUpdateCard.Parameters[13].Value = DBManager.DBNullIfEmpty(c.subTitle);      //SubTitle
                    // recto and verso must be non-null here, because their rotation is read
                    // without a check.
                    _cmdUpdateCard.Parameters[14].Value = (short)c.recto.rotation;                  //RotRecto
                    _cmdUpdateCard.Parameters[15].Value = (short)c.verso.rotation;                  //RotVerso
                    _cmdUpdateCard.Parameters[16].Value = DBManager.DBNullIfEmpty(c.SaleStatus);    // Status
                    _cmdUpdateCard.Parameters[17].Value = c.PriceBuyNow;                            // buynow
                    _cmdUpdateCard.Parameters[18].Value = c.PriceAuction;                           // auction
                    _cmdUpdateCard.Parameters[19].Value = c.PriceSuggested;                         // suggested
                    _cmdUpdateCard.Parameters[20].Value = c.Grade;                                  // Grade
                    _cmdUpdateCard.Parameters[21].Value = DBManager.DBNullIfEmpty(c.Grader);        // Grader
                    _cmdUpdateCard.Parameters[22].Value = c.Shipping;                               // ShpCode
                    _cmdUpdateCard.Parameters[23].Value = c.CardsInPhoto;                           // CardsInPhoto
                    _cmdUpdateCard.Parameters[24].Value = DBManager.DBNullIfEmpty(c.Team);          // Team
                    _cmdUpdateCard.Parameters[25].Value = DBManager.DBNullIfEmpty(c.CSKU);          // CSKU
                    _cmdUpdateCard.Parameters[26].Value = DBManager.DBNullIfEmptyOrNull(c.SoldPrice);          // SoldPrice
                    // The id criterion follows the 27 update fields at index 27.
                    _cmdUpdateCard.Parameters[27].Value = c.dbId;                   // id primary key

                    _cmdUpdateCard.Transaction = trans;
                    int nbUpd = _cmdUpdateCard.ExecuteNonQuery();
                    // A row count other than 1 is only logged. Execution continues and c.modified
                    // is still cleared on the next line.
                    if (nbUpd != 1)
                    {
                        log.Error("Databasse Update BUG " + c.Title() + " not found");
                    }
                    c.modified = false;

                    //Position log
                    if (c.ActualSaleStatus != c.SaleStatus)
                    {
                        _dbMan.kdbLocations.ChangeOneCardStatus(c.storeBox, c.ActualSaleStatus, c.SaleStatus);
                    }

                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdateCardInfos", ex);
                }
            }

            // Runs after the lock is released and even when the update threw, so an id can be
            // listed although its row was not changed.
            _modifiedCardIds.Add(c.dbId);

            //update required for freetext search if Not in batch
            if (UpdFTS)
            {
                _cardSearchFreeText.UpdatePhrase(c.dbId, c.FreeTextSearch());
            }

            //update ncomm
            if ((c.SaleStatus == "BUY") || (c.SaleStatus == "ASK") || CardStatuses.IsEBay(c.SaleStatus) || (c.SaleStatus == "SHP") || (c.SaleStatus == "AUC")
                || (c.ActualSaleStatus == "BUY") || (c.ActualSaleStatus == "ASK") || CardStatuses.IsEBay(c.ActualSaleStatus) || (c.ActualSaleStatus == "SHP") || (c.ActualSaleStatus == "AUC")
            )
            {
                Result = true;
                if (_commDbMan != null)
                {
                    // The outgoing record is keyed by the card's Guid, not its database id.
                    _commDbMan.SaveOutComm(c.guid, "UC", commTrans);
                }
            }

            return Result;
        }      

        /// <summary>
        /// Guid, DtCreate, SBPosition, ImageFolder, Dimensions and SBLocation are absent from this
        /// list, so UpdateCardInfos never changes them. Location changes go through
        /// UpdateCardLocation.
        /// </summary>
        private void CreateUpdateCommand()
        {
            int[] updateFields =
            {
                FLD_DTMODIF,
                FLD_CATEGORY,
                FLD_QUALITY,
                FLD_YEAR,
                FLD_PRODUCT,
                FLD_SERIE,
                FLD_DESCRIPTION,
                FLD_CARDNUMBER,
                FLD_ROOKIE,
                FLD_HANDSIGNED,
                FLD_MEMORABILIA,
                FLD_SERIALNUMBERED,
                FLD_SPECIAL,
                FLD_SUBTITLE,
                FLD_ROTRECTO,
                FLD_ROTVERSO,
                FLD_STATUS,
                FLD_BUYNOW,
                FLD_AUCTION,
                FLD_SUGGESTED,
                FLD_GRADE,
                FLD_GRADER,
                FLD_SHPCODE,
                FLD_CARDSINPHOTO,
                FLD_TEAM,
                FLD_CSKU,
                FLD_SOLDPRICE
            };
            int[] criteriaFields = new int[] { 0 };
            string extraClause = " WHERE Id=@Id";

            _cmdUpdateCard = DBManager.CreateUpdateCommand(_sqlCnx, TABLENAME, extraClause, updateFields, criteriaFields, dbFields);
        }

        /// <summary>
        /// Web updates leave SubTitle, BuyNow, Auction, Grade, Grader, ShpCode, CardsInPhoto, CSKU,
        /// SoldPrice and the location untouched, and do not clear c.modified. When isGarleLix is
        /// true, the index is updated through UpdatePhraseRealTime and the id is not recorded.
        /// </summary>
        public void UpdateCardFromWeb(Card c, bool isGarleLix, SqlCeTransaction trans)
        {
            // The cached web command is used by id and shares CardsDBLock with the other writers.
            // Its parameter positions follow CreateWebUpdateCommand: 18 fields, then the id at
            // index 18.
            lock (_dbMan.CardsDBLock)
            {
                if (_cmdWebUpdateCard == null)
                    CreateWebUpdateCommand();
                try
                {
                    //champs
                    _cmdWebUpdateCard.Parameters[0].Value = DateTime.UtcNow;     // DtModif
                    _cmdWebUpdateCard.Parameters[1].Value = c.category;
                    _cmdWebUpdateCard.Parameters[2].Value = DBManager.DBNullIfEmpty(c.quality);
                    _cmdWebUpdateCard.Parameters[3].Value = c.year;
                    _cmdWebUpdateCard.Parameters[4].Value = DBManager.DBNullIfEmpty(c.product);
                    _cmdWebUpdateCard.Parameters[5].Value = DBManager.DBNullIfEmpty(c.serie);
                    _cmdWebUpdateCard.Parameters[6].Value = DBManager.DBNullIfEmpty(c.description);
                    _cmdWebUpdateCard.Parameters[7].Value = DBManager.DBNullIfEmpty(c.cardNumber);
                    _cmdWebUpdateCard.Parameters[8].Value = c.rookie ? 1 : 0;
                    _cmdWebUpdateCard.Parameters[9].Value = c.handSigned ? 1 : 0;
                    _cmdWebUpdateCard.Parameters[10].Value = DBManager.DBNullIfEmpty(c.memorabilia);
                    _cmdWebUpdateCard.Parameters[11].Value = DBManager.DBNullIfEmpty(c.serialNumbered);
                    _cmdWebUpdateCard.Parameters[12].Value = DBManager.DBNullIfEmpty(c.special);
                    _cmdWebUpdateCard.Parameters[13].Value = (short)c.recto.rotation;   // RotRecto
                    _cmdWebUpdateCard.Parameters[14].Value = (short)c.verso.rotation;   // RotVerso
                    _cmdWebUpdateCard.Parameters[15].Value = DBManager.DBNullIfEmpty(c.SaleStatus);     // Status
                    _cmdWebUpdateCard.Parameters[16].Value = c.PriceSuggested;                          // PriceSuggested
                    _cmdWebUpdateCard.Parameters[17].Value = DBManager.DBNullIfEmpty(c.Team);           // Team
                    _cmdWebUpdateCard.Parameters[18].Value = c.dbId;                    // id primary key

                    _cmdWebUpdateCard.Transaction = trans;
                    int NbUpd = _cmdWebUpdateCard.ExecuteNonQuery();
                    // A row count other than 1 is logged without the card title and does not stop
                    // the index update below.
                    if (NbUpd != 1)
                    {
                        log.Error("Databasse Update BUG _cmdWebUpdateCard");
                    }

                    //Position log
                    if (c.ActualSaleStatus != c.SaleStatus)
                    {
                        _dbMan.kdbLocations.ChangeOneCardStatus(c.storeBox, c.ActualSaleStatus, c.SaleStatus);
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdateCardFromWeb", ex);
                }
            }

            //update required for freetext search  //remplace freetext
            if (isGarleLix)
            {
                // This path reindexes through UpdatePhraseRealTime and does not add the id to
                // _modifiedCardIds.
                _cardSearchFreeText.UpdatePhraseRealTime(c.dbId, c.FreeTextSearch());
            }
            else
            {
                // The id is recorded first, then the card is reindexed through the regular
                // UpdatePhrase.
                _modifiedCardIds.Add(c.dbId);
                _cardSearchFreeText.UpdatePhrase(c.dbId, c.FreeTextSearch());
            }

        }

        /// <summary>
        /// Changes only the Status column of the row found by Guid, then moves one card from
        /// OldStatus to NewStatus in the counts for box. Both steps run under one lock. OldStatus
        /// comes from the caller and is not read from the row.
        /// </summary>
        public void UpdateCardStatus(Guid CardId, string NewStatus, StorageBox box, string OldStatus, SqlCeTransaction trans)
        {
            lock (_dbMan.CardsDBLock)
            {
                UpdateCardStatus(CardId, NewStatus, trans);
                // Runs even if the private update logged a failure, since that method swallows
                // SqlCeException.
                _dbMan.kdbLocations.ChangeOneCardStatus(box, OldStatus, NewStatus);
            }
        }

        /// <summary>
        /// Builds a fresh command on each call instead of caching one, and disposes it at the end
        /// of the using block.
        /// </summary>
        private void UpdateCardStatus(Guid CardId, string Status, SqlCeTransaction trans)
        {
            int[] updateFields =
            {
                FLD_STATUS,
            };
            int[] criteriaFields =
            {
                FLD_GUID
            };
            string extraClause = " WHERE Guid=@Guid";

            // The update field comes first and the Guid criterion second, so Status is parameter 0
            // and the Guid string is parameter 1.
            using (SqlCeCommand cmdUpdateCard = DBManager.CreateUpdateCommand(_sqlCnx, TABLENAME, extraClause, updateFields, criteriaFields, dbFields))
            {
                try
                {
                    //champs
                    cmdUpdateCard.Parameters[0].Value = Status;             // Status
                                                                            // Criteria
                    cmdUpdateCard.Parameters[1].Value = CardId.ToString();  // Guid

                    cmdUpdateCard.Transaction = trans;
                    cmdUpdateCard.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdateCardStatus", ex);
                }
            }
        }

        /// <summary>
        /// Moves the row with this Guid to a new storage location and position. It builds and
        /// disposes its own command on each call and leaves status counters and DtModif unchanged.
        /// </summary>
        public void UpdateCardLocation(Guid CardId, string SbLocation, int SbPosition, SqlCeTransaction trans)
        {
            int[] updateFields =
            {
                FLD_SBLOCATION,
                FLD_SBPOSITION
            };
            int[] criteriaFields =
            {
                FLD_GUID
            };
            string extraClause = " WHERE Guid=@Guid";

            // The parameter order is SBLocation at 0, SBPosition at 1 and the Guid criterion at 2,
            // following updateFields and then criteriaFields.
            using (SqlCeCommand cmdUpdateCard = DBManager.CreateUpdateCommand(_sqlCnx, TABLENAME, extraClause, updateFields, criteriaFields, dbFields))
            {
                try
                {
                    //champs
                    cmdUpdateCard.Parameters[0].Value = SbLocation;             // SbLocation
                    cmdUpdateCard.Parameters[1].Value = SbPosition;             // SbPosition
                                                                                // Criteria
                    cmdUpdateCard.Parameters[2].Value = CardId.ToString();      // Guid

                    cmdUpdateCard.Transaction = trans;
                    cmdUpdateCard.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdateCardLocation", ex);
                }
            }
        }

        /// <summary>
        /// Stores a sold price for the row with this Guid. The float is converted to a nullable
        /// float before it goes through DBNullIfEmptyOrNull, the same helper used for
        /// Card.SoldPrice.
        /// </summary>
        public void UpdateCardSoldPrice(Guid cardId, float soldPrice, SqlCeTransaction trans)
        {
            int[] updateFields =
            {
                FLD_SOLDPRICE
            };
            int[] criteriaFields =
            {
                FLD_GUID
            };
            string extraClause = " WHERE Guid=@Guid";

            // Parameter 0 is SoldPrice and parameter 1 the Guid criterion.
            using (SqlCeCommand cmdUpdateCard = DBManager.CreateUpdateCommand(_sqlCnx, TABLENAME, extraClause, updateFields, criteriaFields, dbFields))
            {
                try
                {
                    //champs
                    cmdUpdateCard.Parameters[0].Value = DBManager.DBNullIfEmptyOrNull((float?)soldPrice);          // SoldPrice
                                                                                // Criteria
                    cmdUpdateCard.Parameters[1].Value = cardId.ToString();      // Guid

                    cmdUpdateCard.Transaction = trans;
                    cmdUpdateCard.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    log.Error("UpdateCardSoldPrice", ex);
                }
            }
        }

        /// <summary>
        /// Leaves out SubTitle, the prices other than Suggested, Grade, Grader, ShpCode,
        /// CardsInPhoto, CSKU, SoldPrice and all storage fields. UpdateCardFromWeb fills positions
        /// 0 to 17 in this order and the id at 18.
        /// </summary>
        private void CreateWebUpdateCommand()
        {
            int[] updateFields =
            {
                FLD_DTMODIF,
                FLD_CATEGORY,
                FLD_QUALITY,
                FLD_YEAR,
                FLD_PRODUCT,
                FLD_SERIE,
                FLD_DESCRIPTION,
                FLD_CARDNUMBER,
                FLD_ROOKIE,
                FLD_HANDSIGNED,
                FLD_MEMORABILIA,
                FLD_SERIALNUMBERED,
                FLD_SPECIAL,
                FLD_ROTRECTO,
                FLD_ROTVERSO,
                FLD_STATUS,
                FLD_SUGGESTED,
                FLD_TEAM
            };
            int[] criteriaFields = new int[] { 0 };
            string extraClause = " WHERE Id=@Id";

            _cmdWebUpdateCard = DBManager.CreateUpdateCommand(_sqlCnx, TABLENAME, extraClause, updateFields, criteriaFields, dbFields);
        }
#endregion

        /// <summary>
        /// Reads every card linked to the group through GroupsCards. A null groupGuid is sent as an
        /// empty string instead of DBNull.
        /// </summary>
        public void GetCardsFromGroup(string groupGuid, ref List<Card> cards)
        {
            SqlCeCommand cmd = new SqlCeCommand("SELECT c.* FROM Cards c INNER JOIN GroupsCards gc ON gc.GuidCard = c.Guid WHERE gc.GuidGroup = @GuidGroup;", _sqlCnx);
            cmd.Parameters.Add("@GuidGroup", SqlDbType.NVarChar).Value = groupGuid ?? string.Empty;
            GetCardsFromCommand(cmd, ref cards);
        }

        /// <summary>
        /// The location must match exactly, and results come back in storage position order, which
        /// also fixes the Index each card receives.
        /// </summary>
        public void GetCardsFromLocation(string sbLocation, ref List<Card> cards)
        {
            SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM Cards WHERE SBLocation = @SBLocation ORDER BY SBPosition;", _sqlCnx);
            cmd.Parameters.Add("@SBLocation", SqlDbType.NVarChar).Value = sbLocation;
            GetCardsFromCommand(cmd, ref cards);
        }

        /// <summary>
        /// Both the location and the status filter use SQL comparison. A status of "EB" becomes the
        /// pattern "EB%", which matches every three-letter status starting with EB, such as "EBF"
        /// or "EBA". Any other status must match exactly.
        /// </summary>
        public void GetCardsFromLocation(string sbLocation, ref List<Card> cards, string Status)
        {
            string sql;
            if (Status == "EB")
            {
                Status += "%";
                sql = "SELECT * FROM Cards WHERE SBLocation Like @SBLocation and Status Like @Status ORDER BY SBPosition;";
            }
            else
            {
                sql = "SELECT * FROM Cards WHERE SBLocation Like @SBLocation and Status=@Status ORDER BY SBPosition;";
            }
            SqlCeCommand cmd = new SqlCeCommand(sql, _sqlCnx);
            cmd.Parameters.Add("@SBLocation", SqlDbType.NVarChar).Value = sbLocation;
            // NChar of length 3 is enough for both a full status code and the two letters plus
            // "%".
            cmd.Parameters.Add("@Status", SqlDbType.NChar, 3).Value = Status;
            GetCardsFromCommand(cmd, ref cards);
        }

        /// <summary>
        /// Builds a location prefix and reads every card whose SBLocation starts with it. Empty or
        /// zero parts are skipped. For CategoryCode "BB", Header "A", no 3, row 0 and no separator,
        /// the pattern is "BB-A-3-%".
        /// </summary>
        public void GetCardsFromStorageBox(StorageBox sb, ref List<Card> cards)
        {
            String sbLocation = sb.CategoryCode + "-" + sb.Header + "-";
            if (sb.no > 0)
                sbLocation += sb.no.ToString() + "-";
            if (sb.row > 0)
                sbLocation += sb.row.ToString() + "-";
            if (!String.IsNullOrEmpty(sb.separator))
                sbLocation += sb.separator;

            string sql = "SELECT * FROM Cards WHERE SBLocation Like @SBLocation";

            SqlCeCommand cmd;
            // Only the command creation is locked here; GetCardsFromCommand takes the same lock
            // again while executing.
            lock (_dbMan.CardsDBLock)
            {
                cmd = new SqlCeCommand(sql, _sqlCnx);
                cmd.Parameters.Add("@SBLocation", SqlDbType.NVarChar).Value = sbLocation + "%";
            }
            GetCardsFromCommand(cmd, ref cards);
        }
        /// <summary>
        /// Empties the caller's list, runs the command and adds one Card per row, numbering Index
        /// from 0 in reader order. On a SqlCeException the list keeps the cards read before the
        /// error.
        /// </summary>
        public void GetCardsFromCommand(SqlCeCommand command, ref List<Card> cards)
        {
            cards.Clear();
            int Index = 0;
            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    SqlCeDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        Card c = GetCardFromAllFieldsReader(reader);

                        c.Index = Index++;
                        cards.Add(c);
                    }
                    reader.Dispose();
                }
                catch (SqlCeException ex)
                {
                    log.Error("ERREUR", ex);
                }
            }
        }

        /// <summary>
        /// Returns the first row whose Guid equals cardGuid, read from DCards when IsDocumenter is
        /// true, or null when none matches or the query fails. Both tables go through the same
        /// cached ordinals, so their column layout must match.
        /// </summary>
        public Card GetCardFromGuid(string cardGuid, bool IsDocumenter = false)
        {
            Card c = null;
            string tableName = (IsDocumenter ? "D" : "") + TABLENAME;

            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    int[] criteria = new int[1] { FLD_GUID };
                    // The criterion array makes CreateQueryCards add a parameter typed like the
                    // Guid column, which is then filled with the string.
                    SqlCeCommand cmd = CreateQueryCards("select * from " + tableName + " where Guid=@Guid", criteria);
                    cmd.Parameters[0].Value = cardGuid;
                    SqlCeDataReader reader = cmd.ExecuteReader();

                    if (reader.Read())
                    {
                        c = GetCardFromAllFieldsReader(reader);
                    }
                    reader.Dispose();
                }
                catch (SqlCeException ex)
                {
                    log.Error("ERREUR", ex);
                }
            }

            return c;
        }


        /// <summary>
        /// Unlike GetCardFromGuid, this matches any Guid that contains cardGuid as a substring and
        /// returns only the first row found, so a partial string can pick an arbitrary matching
        /// card.
        /// </summary>
        public Card GetCardFromGuid2(string cardGuid, bool IsDocumenter)
        {
            Card c = null;
            string tableName = (IsDocumenter ? "D" : "") + TABLENAME;
            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM " + tableName + " WHERE Guid LIKE @Guid", _sqlCnx))
                    {
                        cmd.Parameters.AddWithValue("@Guid", "%" + cardGuid + "%");
                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                c = GetCardFromAllFieldsReader(reader);
                            }
                            reader.Dispose();
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("ERREUR", ex);
                }
            }

            return c;
        }

        /// <summary>
        /// Reads the Cards row with this primary key, or returns null when it is absent or the
        /// query fails.
        /// </summary>
        public Card GetCardFromId(int cardId)
        {
            Card c = null;

            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    int[] criteriaFields = new int[1] { FLD_ID };
                    SqlCeCommand cmd = CreateQueryCards("select * from Cards where Id=@Id", criteriaFields);

                    cmd.Parameters[0].Value = cardId;
                    SqlCeDataReader reader = cmd.ExecuteReader();

                    if (reader.Read())
                    {
                        c = GetCardFromAllFieldsReader(reader);
                    }
                    reader.Dispose();
                }
                catch (SqlCeException ex)
                {
                    log.Error("ERREUR", ex);
                }
            }

            return c;
        }

        /// <summary>
        /// Reads every card whose Status is EBF, EBA, RDY or NOT into a new list. Unlike
        /// GetCardsFromCommand, it leaves Card.Index unset. Returns an empty or partial list on a
        /// logged database error.
        /// </summary>
        public List<Card> GetActiveEbayCards()
        {
            List<Card> cards = new List<Card>();

            SqlCeParameter ParmEnd = new SqlCeParameter("@DtEnd", SqlDbType.DateTime);
            ParmEnd.Value = DateTime.UtcNow;

            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand command = new SqlCeCommand("select * from Cards where Status in ('EBF','EBA','RDY', 'NOT') ", _sqlCnx))
                    {
                        command.Parameters.Add(ParmEnd);
                        using (SqlCeDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                Card c = GetCardFromAllFieldsReader(reader);
                                cards.Add(c);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("ERREUR", ex);
                }
            }

            return cards;
        }

        /// <summary>
        /// Counts rows with an exact Status match. Returns 0 both when none match and when the
        /// query fails.
        /// </summary>
        public int countCardsByStatus(String status)
        {
            int count = 0;

            SqlCeParameter ParmStatus = new SqlCeParameter("@status", System.Data.SqlDbType.NVarChar, 50);
            ParmStatus.Value = status;

            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand command = new SqlCeCommand("SELECT COUNT(*) FROM Cards WHERE Status = @status", _sqlCnx))
                    {
                        command.Parameters.Add(ParmStatus);
                        count = (int)command.ExecuteScalar();
                    }

                }
                catch (SqlCeException ex)
                {
                    log.Error("ERROR", ex);
                }
            }

            return count;
        }

        /// <summary>
        /// Builds one Card from the current row of a reader that returns every Cards column. Text
        /// columns that can be NULL become null. Category, Year, Rookie, HandSigned, the rotations,
        /// the prices, Grade, SBPosition, CardsInPhoto and DtModif are read without a DBNull check,
        /// so those columns must hold values.
        /// </summary>
        private Card GetCardFromAllFieldsReader(SqlCeDataReader reader)
        {
            // The ordinals are taken only from the first reader and cached for the lifetime of the
            // object. Every later query passed here must therefore return the columns at the same
            // positions.
            if (_tableOrdinals == null)
                DBManager.GetTableOrdinals(reader, dbFields, ref _tableOrdinals);
            Card c = new Card(reader.GetInt32(_tableOrdinals[FLD_ID]))
            {
                guid = Guid.Parse(reader.GetString(_tableOrdinals[FLD_GUID])),       //guid
            };
            c.RectoVersoFiles(_rootImgFolder, reader.GetString(_tableOrdinals[FLD_IMAGEFOLDER]));
            c.category = reader.GetString(_tableOrdinals[FLD_CATEGORY]);
            c.quality = reader[_tableOrdinals[FLD_QUALITY]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_QUALITY]);
            c.year = reader.GetInt16(_tableOrdinals[FLD_YEAR]);                                      //year
            c.product = reader[_tableOrdinals[FLD_PRODUCT]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_PRODUCT]);
            c.serie = reader[_tableOrdinals[FLD_SERIE]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_SERIE]);
            c.description = reader[_tableOrdinals[FLD_DESCRIPTION]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_DESCRIPTION]);
            c.Dimensions = reader[_tableOrdinals[FLD_DIMENSIONS]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_DIMENSIONS]);
            c.cardNumber = reader[_tableOrdinals[FLD_CARDNUMBER]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_CARDNUMBER]);
            c.rookie = reader.GetBoolean(_tableOrdinals[FLD_ROOKIE]);                                    //rookie  b
            c.handSigned = reader.GetBoolean(_tableOrdinals[FLD_HANDSIGNED]);                                      //hansigned  b
            c.kdbMemorabilia = reader[_tableOrdinals[FLD_MEMORABILIA]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_MEMORABILIA]);
            c.serialNumbered = reader[_tableOrdinals[FLD_SERIALNUMBERED]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_SERIALNUMBERED]);
            c.special = reader[_tableOrdinals[FLD_SPECIAL]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_SPECIAL]);
            c.subTitle = reader[_tableOrdinals[FLD_SUBTITLE]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_SUBTITLE]);
            c.recto.originalRotation = reader.GetInt16(_tableOrdinals[FLD_ROTRECTO]);
            c.verso.originalRotation = reader.GetInt16(_tableOrdinals[FLD_ROTVERSO]);
            // Both status fields get the stored value, so a later change to SaleStatus can be
            // detected by comparing it with ActualSaleStatus in the update methods.
            c.SaleStatus = c.ActualSaleStatus = reader[_tableOrdinals[FLD_STATUS]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_STATUS]);
            c.PriceBuyNow = reader.GetDouble(_tableOrdinals[FLD_BUYNOW]);
            c.PriceAuction = reader.GetDouble(_tableOrdinals[FLD_AUCTION]);
            c.PriceSuggested = reader.GetDouble(_tableOrdinals[FLD_SUGGESTED]);
            c.kdbGrade = reader.GetDouble(_tableOrdinals[FLD_GRADE]);
            c.kdbGrader = reader[_tableOrdinals[FLD_GRADER]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_GRADER]);
            //StorageBox
            c.storeBox = new StorageBox();
            c.storeBox.SBLocation = reader[_tableOrdinals[FLD_SBLOCATION]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_SBLOCATION]);
            c.storeBox.position = reader.GetInt16(_tableOrdinals[FLD_SBPOSITION]);
            // A NULL shipping code or sold price becomes 0 instead of failing the read.
            c.Shipping = (reader[_tableOrdinals[FLD_SHPCODE]] != DBNull.Value ? reader.GetInt16(_tableOrdinals[FLD_SHPCODE]) : 0);
            c.CardsInPhoto = reader.GetInt16(_tableOrdinals[FLD_CARDSINPHOTO]);
            c.Team = reader[_tableOrdinals[FLD_TEAM]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_TEAM]);
            c.CSKU = reader[_tableOrdinals[FLD_CSKU]] == DBNull.Value ? null : reader.GetString(_tableOrdinals[FLD_CSKU]);
            c.SoldPrice = reader[_tableOrdinals[FLD_SOLDPRICE]] == DBNull.Value ? 0d : reader.GetDouble(_tableOrdinals[FLD_SOLDPRICE]);
            //DtModif
            c.DtModif = reader.GetDateTime(_tableOrdinals[FLD_DTMODIF]);
            return c;
        }

        /// <summary>
        /// Creates a command on the shared connection and adds a parameter for each criterion
        /// index, typed from dbFields. The caller fills the values by position and owns the
        /// command.
        /// </summary>
        public SqlCeCommand CreateQueryCards(string select, int[] criteriaFields)
        {
            SqlCeCommand cmd = new SqlCeCommand(select, _sqlCnx);
            if (criteriaFields != null)
            {
                DBManager.AddParameters(cmd, criteriaFields, dbFields);
            }
            return cmd;
        }

        /// <summary>
        /// select card ids from where selection and select
        /// </summary>
        public int[] SelectCards(string query, bool appendSelect = true)
        {
            // Returns the ids of matching cards. When appendSelect is true, query is only a
            // condition: "Year=1990" runs as "Select Id from Cards WHERE Year=1990". When false,
            // query is run as is and its first column must be an Int32 id. The text is run without
            // parameters.
            List<int> cards = new List<int>();

            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    string query1 = query;
                    if (appendSelect)
                    {
                        query1 = "Select Id from Cards WHERE " + query1;
                    }

                    using (SqlCeCommand cmd = new SqlCeCommand(query1, _sqlCnx))
                    {
                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                cards.Add(reader.GetInt32(0));
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("SelectCards", ex);
                }
            }

            // On a logged SqlCeException the ids read before the failure are still returned.
            return cards.ToArray();
        }

        /// <summary>
        /// Runs a command the caller built and collects the first column of each row as an Int32.
        /// Any exception is logged and the ids read so far are returned.
        /// </summary>
        public int[] SelectCards(SqlCeCommand select)
        {
            List<int> cards = new List<int>();

            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeDataReader reader = select.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            cards.Add(reader.GetInt32(0));
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("SelectCards", ex);
                }
                catch (Exception ex)
                {
                    log.Error("SelectCards", ex);
                }
            }

            return cards.ToArray();
        }


        #region Dispatching
        /// <summary>
        /// Reads at most one row, so the cost does not grow with the table size. Returns false both
        /// for an empty table and on a logged error.
        /// </summary>
        public bool CardsExists()
        {
            bool Ret = false;
            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("Select top 1 1 from Cards", _sqlCnx))
                    {
                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                Ret = true;
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("CardsExists", ex);
                }
            }
            return Ret;
        }

        /// <summary>
        /// Returns -1 on a logged failure, so callers can tell an error apart from an empty table,
        /// which gives 0.
        /// </summary>
        public int CardCount()
        {
            int Ret = -1;
            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("select count(1) from Cards", _sqlCnx))
                    {
                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                Ret = reader.GetInt32(0);
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("CardCount", ex);
                }
            }
            return Ret;
        }

        /// <summary>
        /// Delete one card in DCards table
        /// </summary>
        public void DeleteDocCard(string CardGuid, SqlCeTransaction trans)
        {
            // Removes the DCards row with this Guid inside the given transaction. Deleting a Guid
            // that does not exist affects no row and raises no error.
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("Delete from DCards where Guid=@Guid", _sqlCnx))
                {
                    //parameters
                    SqlCeParameter ParmId = new SqlCeParameter("@Guid", SqlDbType.NChar, 36);
                    ParmId.Value = CardGuid;
                    cmd.Parameters.Add(ParmId);
                    cmd.Transaction = trans;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlCeException ex)
            {
                log.Error("DeleteDocCard", ex);
            }
        }

        /// <summary>
        /// Same as DeleteDocCard but on Cards. Status counters in kdbLocations and the search index
        /// are not updated here.
        /// </summary>
        public void DeleteVendorCard(string CardGuid, SqlCeTransaction trans)
        {
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("Delete from Cards where Guid=@Guid", _sqlCnx))
                {
                    //parameters
                    SqlCeParameter ParmId = new SqlCeParameter("@Guid", SqlDbType.NChar, 36);
                    ParmId.Value = CardGuid;
                    cmd.Transaction = trans;
                    cmd.Parameters.Add(ParmId);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlCeException ex)
            {
                log.Error("DeleteVendorCard", ex);
            }
        }

        #endregion

        /// <summary>
        /// Stops at the first row with this exact category. Returns false when there is none or
        /// when the query fails.
        /// </summary>
        public bool CategoryIsUsed(string category)
        {
            bool Ret = false;
            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("SELECT Top(1) [Id] FROM [Cards] Where [Category] = @Categ;", _sqlCnx))
                    {
                        //Param
                        SqlCeParameter prmCateg = new SqlCeParameter("@Categ", SqlDbType.NVarChar, 64);
                        prmCateg.Value = category;
                        cmd.Parameters.Add(prmCateg);

                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                                Ret = true;
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("CategoryIsUsed", ex);
                }
            }
            return Ret;
        }
        /// <summary>
        /// Lists each distinct Category value once, skipping NULL. On a logged error it returns the
        /// values read so far.
        /// </summary>
        public string[] GetAllCategories()
        {
            List<string> lstCategs = new List<string>();
            lock (_dbMan.CardsDBLock)
            {
                try
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("SELECT Distinct [Category] FROM [Cards];", _sqlCnx))
                    {
                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (reader[0] != DBNull.Value)
                                    lstCategs.Add(reader.GetString(0));
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("GetAllCategories", ex);
                }
            }
            return lstCategs.ToArray();
        }
    }
}
