/*
 * Brings three SQL Server Compact databases (cards, comm and eBay) up to their current schema by
 * running numbered migration steps in ascending order, each ending by writing its number into the
 * Version table's 'DB' row. GetDBVersion reads that row and creates the Version table, seeded at
 * '7', when it is missing. Each Update*Database chain takes the starting version and runs every
 * step numbered above it. Every statement goes through ExecuteNonQuery, which logs and swallows
 * SqlCeException, so a failing statement does not stop a step or the chain.
 */
using log4net;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Valrovex.DB
{
    public static class DBUpdater
    {
        /// <summary>
        /// Logger named after DBUpdater, the type whose static initializer runs this call.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Target version of the cards chain; UpdateCardsDatabase also uses it as the threshold for
        /// its final step, 22.
        /// </summary>
        public const int CARD_DB_VER = 22;
        /// <summary>
        /// Besides naming the comm target, this constant is the threshold for step 10 in the cards
        /// and eBay chains, so changing its value changes which steps those chains run.
        /// </summary>
        public const int COMM_DB_VER = 10;
        /// <summary>
        /// Also the threshold for step 13 in the cards chain, so its value governs that step as
        /// well as the eBay target.
        /// </summary>
        public const int EBAY_DB_VER = 13;
        /// <summary>
        /// The checks are independent ifs, not else-ifs, so every step above StartVersion runs in
        /// ascending order; for example, StartVersion 15 runs steps 16, 17, 18, 20, 21 and 22. The
        /// order matters because later steps use objects made by earlier ones: step 11 indexes
        /// Orders from step 10, and step 13 drops DCards columns made in step 8.
        /// </summary>
        public static void UpdateCardsDatabase(int StartVersion, SqlCeConnection SqlCnx)
        {
            log.Warn("About to update database. Actual version is " + StartVersion.ToString());
            if (StartVersion < 8)
                UpdateCardsToVersion8(SqlCnx);
            if (StartVersion < 9)
                UpdateCardsToVersion9(SqlCnx);
            if (StartVersion < COMM_DB_VER)
                UpdateCardsToVersion10(SqlCnx);
            if (StartVersion < 11)
                UpdateCardsToVersion11(SqlCnx);
            if (StartVersion < 12)
                UpdateCardsToVersion12(SqlCnx);
            if (StartVersion < EBAY_DB_VER)
                UpdateCardsToVersion13(SqlCnx);
            if (StartVersion < 14)
                UpdateCardsToVersion14(SqlCnx);
            if (StartVersion < 15)
                UpdateCardsToVersion15(SqlCnx);
            if (StartVersion < 16)
                UpdateCardsToVersion16(SqlCnx);
            if (StartVersion < 17)
                UpdateCardsToVersion17(SqlCnx);
            if (StartVersion < 18)
                UpdateCardsToVersion18(SqlCnx);
            // No step 19 exists, so a database at 18 or 19 continues with step 20.
            if (StartVersion < 20)
                UpdateCardsToVersion20(SqlCnx);
            if (StartVersion < 21)
                UpdateCardsToVersion21(SqlCnx);
            if (StartVersion < CARD_DB_VER)
                UpdateCardsToVersion22(SqlCnx);
        }
        /// <summary>
        /// StartVersion 7, the value a freshly seeded Version table holds, runs all three comm
        /// steps; 10 or above runs none.
        /// </summary>
        public static void UpdateCommDatabase(int StartVersion, SqlCeConnection SqlCnx)
        {
            if (StartVersion < 8)
                UpdateCommToVersion8(SqlCnx);
            if (StartVersion < 9)
                UpdateCommToVersion9(SqlCnx);
            if (StartVersion < COMM_DB_VER)
                UpdateCommToVersion10(SqlCnx);
        }
        /// <summary>
        /// The eBay chain covers steps 2 through 13, so a StartVersion of 0 or 1 runs all twelve
        /// steps.
        /// </summary>
        public static void UpdateeBayDatabase(int StartVersion, SqlCeConnection SqlCnx)
        {
            if (StartVersion < 2)
                UpdateeBayToVersion2(SqlCnx);
            if (StartVersion < 3)
                UpdateeBayToVersion3(SqlCnx);
            if (StartVersion < 4)
                UpdateeBayToVersion4(SqlCnx);
            if (StartVersion < 5)
                UpdateeBayToVersion5(SqlCnx);
            if (StartVersion < 6)
                UpdateeBayToVersion6(SqlCnx);
            if (StartVersion < 7)
                UpdateeBayToVersion7(SqlCnx);
            if (StartVersion < 8)
                UpdateeBayToVersion8(SqlCnx);
            if (StartVersion < 9)
                UpdateeBayToVersion9(SqlCnx);
            if (StartVersion < COMM_DB_VER)
                UpdateeBayToVersion10(SqlCnx);
            if (StartVersion < 11)
                UpdateeBayToVersion11(SqlCnx);
            if (StartVersion < 12)
                UpdateeBayToVersion12(SqlCnx);
            if (StartVersion < EBAY_DB_VER)
                UpdateeBayToVersion13(SqlCnx);
        }
        /// <summary>
        /// Returns the Valeur of the 'DB' row as a string, or an empty string when no such row
        /// exists or a SqlCeException occurs; other exceptions propagate.
        /// </summary>
        public static string GetDBVersion(SqlCeConnection SqlCnx)
        {
            string retVal = "";

            try
            {
                // A database without a Version table gets one seeded with 'DB' = '7', so it
                // reports version 7 and not an empty string.
                if (!DoTableExists("Version", SqlCnx))
                {
                    ExecuteNonQuery("CREATE TABLE [Version] ([Id] int IDENTITY (1,1) NOT NULL, [Genre] nvarchar(100) NOT NULL, [Valeur] nvarchar(100) NOT NULL);", SqlCnx);
                    ExecuteNonQuery("ALTER TABLE [Version] ADD CONSTRAINT [PK_Version] PRIMARY KEY ([Id]);", SqlCnx);
                    ExecuteNonQuery("INSERT INTO [Version] ([Genre], [Valeur]) VALUES ( 'DB', '7');", SqlCnx);
                }
                using (SqlCeCommand cmd = new SqlCeCommand("select Genre, Valeur From Version where Genre = 'DB'", SqlCnx))
                {
                    using (SqlCeDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first 'DB' row returned is read; eBay step 6 reduces that table
                        // to one such row.
                        if (dr.Read())
                            retVal = dr.GetString(1);
                    }
                }
            }

            catch (SqlCeException ex)
            {
                log.Error("Select Error", ex);
            }

            return retVal;
        }
        #region Update Cards
        /// <summary>
        /// The three tables are created only when DoTableExists reports them missing, so rerunning
        /// this step on a database that already has them leaves them untouched.
        /// </summary>
        private static void UpdateCardsToVersion8(SqlCeConnection SqlCnx)
        {
            if(!DoTableExists("DCards", SqlCnx))
            {
                log.Warn("Creating table DCards");
                ExecuteNonQuery("CREATE TABLE [DCards] ([Id] int IDENTITY (1,1) NOT NULL, [Guid] nchar(36) NOT NULL, [DtCreate] datetime NOT NULL, [DtModif]datetime NOT NULL, [SBPosition] smallint NOT NULL, [Showcase] nvarchar(256) NULL, [ImageFolder] nvarchar(32) NOT NULL, [Deleted] bit NOT NULL, [Sold] bit NOT NULL, [Category] nvarchar(64) NOT NULL, [Quality] nvarchar(1) NULL, [Year] smallint NOT NULL, [Product] nvarchar(128) NULL, [Serie] nvarchar(128) NULL, [Description] nvarchar(256) NULL, [CardNumber] nvarchar(32) NULL, [Rookie] bit NOT NULL, [HandSigned] bit NOT NULL, [Memorabilia] nvarchar(128) NULL, [SerialNumbered] nvarchar(16) NULL, [Special] nvarchar(128) NULL, [SubTitle] nvarchar(80) NULL, [RotRecto] smallint DEFAULT 0 NOT NULL, [RotVerso] smallint DEFAULT 0 NOT NULL, [Status] nchar(3) NULL, [BuyNow] float DEFAULT 0 NOT NULL, [Auction] float DEFAULT 0 NOT NULL, [Suggested] float DEFAULT 0 NOT NULL, [Grade] float DEFAULT 0 NOT NULL, [Grader] nvarchar(24) NULL, [SBLocation] nvarchar(36) NULL, [Dimensions] nvarchar(16) NULL, [ShpCode] smallint NULL);", SqlCnx);
                ExecuteNonQuery("ALTER TABLE [DCards] ADD CONSTRAINT [PK_DCards] PRIMARY KEY ([Id]);", SqlCnx);
                ExecuteNonQuery("CREATE UNIQUE INDEX [idxGuid] ON [DCards] ([Guid] ASC);", SqlCnx);

            }
            if (!DoTableExists("DocGroups", SqlCnx))
            {
                log.Warn("Creating table DocGroups");
                ExecuteNonQuery("CREATE TABLE [DocGroups] ([Id] uniqueidentifier NOT NULL, [DtCreate] datetime NOT NULL, [DtTrans] datetime NULL, [DtLock] datetime NULL, [DtDone] datetime NULL, [Description] nvarchar(1048) NULL, [ForwardInfo] nvarchar(48) NULL, [Type] nvarchar(16) NULL, [Status] nvarchar(16) NULL, [NbCards] int NOT NULL, [NbProducts] int NOT NULL, [LstCards] ntext NOT NULL, [DocCnt] int DEFAULT 0 NOT NULL);", SqlCnx);
                ExecuteNonQuery("ALTER TABLE [DocGroups] ADD CONSTRAINT [PK_DocGroups] PRIMARY KEY ([Id]);", SqlCnx);
            }
            if (!DoTableExists("DDocGroups", SqlCnx))
            {
                log.Warn("Creating table DDocGroups");
                ExecuteNonQuery("CREATE TABLE [DDocGroups] ([Id] uniqueidentifier NOT NULL, [DtCreate] datetime NOT NULL, [DtTrans] datetime NULL, [DtLock] datetime NULL, [DtDone] datetime NULL, [Description] nvarchar(1048) NULL, [ForwardInfo] nvarchar(48) NULL, [Type] nvarchar(16) NULL, [Status] nvarchar(16) NULL, [NbCards] int NOT NULL, [NbProducts] int NOT NULL, [LstCards] ntext NOT NULL, [DocCnt] int DEFAULT 0 NOT NULL);", SqlCnx);
                ExecuteNonQuery("ALTER TABLE [DDocGroups] ADD CONSTRAINT [PK_DDocGroups] PRIMARY KEY ([Id]);", SqlCnx);
            }

            log.Warn("Adding Groups.UserBotes if needed.");
            // Groups gets no existence check; if UserNotes is already there, the ALTER raises a
            // SqlCeException that ExecuteNonQuery logs and swallows, and the step goes on.
            ExecuteNonQuery("ALTER TABLE [Groups] ADD [UserNotes] nvarchar(4000) NULL ;", SqlCnx);



            // The version is written even when earlier statements in the step failed, because
            // their return values are ignored; the same holds for every step below.
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '8' WHERE [Genre]='DB';", SqlCnx);

        }
        private static void UpdateCardsToVersion9(SqlCeConnection SqlCnx)
        {
            // DDocGroups is the table created in step 8, so this step needs step 8 to have run
            // first.
            ExecuteNonQuery("ALTER TABLE [DDocGroups] ADD [SellerId] uniqueidentifier NULL ;", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [DDocGroups] ADD [SellerName] nvarchar(128) NULL ;", SqlCnx);

            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '9' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion10(SqlCeConnection SqlCnx)
        {
            log.Warn("Creating table Orders");
            // Unlike step 8, there is no existence check here: if Orders already exists, the
            // CREATE fails, is logged, and the version is still set to 10.
            ExecuteNonQuery("CREATE TABLE [Orders] ([orderId] uniqueidentifier NOT NULL, [invoiceNumber] nvarchar(64) NULL, [orderDate] datetime NOT NULL, [shippingDate] datetime NULL, [buyerAccountId] uniqueidentifier NOT NULL, [buyerUsername] nvarchar(96) NULL, [buyerFullName] nvarchar(96) NULL, [addressLine1] nvarchar(256) NULL, [addressLine2] nvarchar(256) NULL, [city] nvarchar(96) NULL, [state] nvarchar(96) NULL, [postalCode] nvarchar(64) NULL, [countryCode] nvarchar(64) NULL, [subTotal] float NOT NULL, [shippingCost] float NOT NULL, [totalAmount] float NOT NULL, [isShipped] bit NOT NULL, [isPayPal] bit NOT NULL, [isPaid] bit NOT NULL, [isCancelled] bit NOT NULL, [LstCards] ntext NOT NULL, [NbCards] int DEFAULT 0 NOT NULL, [ExtRef] nvarchar(64) NULL, [History] ntext NULL);", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [Orders] ADD CONSTRAINT [PK_Orders] PRIMARY KEY ([orderId]);", SqlCnx);

            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '10' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion11(SqlCeConnection SqlCnx)
        {
            log.Warn("Creating table Notes");
            ExecuteNonQuery("CREATE TABLE [Notes] ( [Id] int IDENTITY (1,1) NOT NULL, [Owner] uniqueidentifier NOT NULL, [Note] nvarchar(4000) NULL);", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [Notes] ADD CONSTRAINT [PK_Notes] PRIMARY KEY ([Id]);", SqlCnx);
            ExecuteNonQuery("CREATE INDEX idxOwner ON Notes (Owner);", SqlCnx);
            // These two indexes cover columns of the Orders table from step 10.
            ExecuteNonQuery("CREATE INDEX idxDate ON Orders (orderDate);", SqlCnx);
            ExecuteNonQuery("CREATE INDEX idxBuyer ON Orders (buyerAccountId);", SqlCnx);
            ExecuteNonQuery("CREATE INDEX idxDate ON DocGroups (DtCreate);", SqlCnx);
            // Removes the History column that step 10 created with Orders.
            ExecuteNonQuery("ALTER TABLE [Orders] DROP COLUMN [History];", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '11' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion12(SqlCeConnection SqlCnx)
        {
            log.Warn("Removing unused fields");
            // Cards is not created by any step shown; this step only drops its Deleted and Sold
            // columns.
            ExecuteNonQuery("ALTER TABLE [Cards] DROP COLUMN [Deleted];", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [Cards] DROP COLUMN [Sold];", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '12' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion13(SqlCeConnection SqlCnx)
        {
            log.Warn("Removing unused fields part II");
            // The same two columns are dropped from DCards, where step 8 created them.
            ExecuteNonQuery("ALTER TABLE [DCards] DROP COLUMN [Deleted];", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [DCards] DROP COLUMN [Sold];", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '13' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion14(SqlCeConnection SqlCnx)
        {
            log.Warn("Adding indexes");
            // Indexes the Cards location column and the card reference in GroupsCards; both tables
            // must already exist.
            ExecuteNonQuery("CREATE INDEX [idxSBLocation] ON [Cards] ([SBLocation] ASC);", SqlCnx);
            ExecuteNonQuery("CREATE INDEX [idxGuidCard] ON [GroupsCards] ([GuidCard] ASC);", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '14' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion15(SqlCeConnection SqlCnx)
        {
            ExecuteNonQuery("ALTER TABLE [Orders] ADD [RateFast] tinyint DEFAULT 0;", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [Orders] ADD [RateEase] tinyint DEFAULT 0;", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '15' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion16(SqlCeConnection SqlCnx)
        {
            // The nvarchar(8) column holds the default 'VALROVEX', which is exactly 8 characters.
            // A longer default would not fit.
            ExecuteNonQuery("ALTER TABLE [Orders] ADD [Origin] nvarchar(8) NULL DEFAULT 'VALROVEX';", SqlCnx);
            // A NOT NULL column added to a table that has rows needs a default, and 0 fills the
            // rows already there.
            ExecuteNonQuery("ALTER TABLE [Locations] ADD [nEBF] int NOT NULL DEFAULT 0;", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '16' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion17(SqlCeConnection SqlCnx)
        {
            // Both card tables get the same column with the same default of 1, so rows in either
            // table start with the same value.
            ExecuteNonQuery("ALTER TABLE [Cards] Add [CardsInPhoto] smallint NOT NULL DEFAULT 1;", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [DCards] Add [CardsInPhoto] smallint NOT NULL DEFAULT 1;", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '17' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion18(SqlCeConnection SqlCnx)
        {
            ExecuteNonQuery("ALTER TABLE [Locations] Add [nEBA] int NOT NULL DEFAULT 0;", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '18' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion20(SqlCeConnection SqlCnx)
        {
            // The index covering SBCateg and SBHeader is dropped before those columns are altered,
            // then rebuilt under the same name with the same column order.
            ExecuteNonQuery("DROP INDEX [Locations].[idxLocation];", SqlCnx);
            // Shrinking to nvarchar(4) fails if any existing value is longer; the error is logged
            // and the version still moves to 20.
            ExecuteNonQuery("ALTER TABLE [Locations] ALTER COLUMN [SBCateg] nvarchar(4) NOT NULL;", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [Locations] ALTER COLUMN [SBHeader] nvarchar(4) NOT NULL;", SqlCnx);
            ExecuteNonQuery("CREATE INDEX [idxLocation] ON [Locations] ([SBCateg] ASC,[SBHeader] ASC,[SBBoxNo] ASC,[SBRowNo] ASC);", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '20' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion21(SqlCeConnection SqlCnx)
        {
            // Nullable, so existing Cards rows need no default value.
            ExecuteNonQuery("ALTER TABLE [Cards] Add [CSKU] NVARCHAR(20) NULL;", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '21' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCardsToVersion22(SqlCeConnection SqlCnx)
        {
            // Nullable float, so existing rows need no default.
            ExecuteNonQuery("ALTER TABLE [Cards] Add [SoldPrice] float NULL;", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '22' WHERE [Genre]='DB';", SqlCnx);
        }
        #endregion
        #region Update Comm
        /// <summary>
        /// As in cards step 8, the new tables are guarded by DoTableExists, while the OutComm
        /// column below is not.
        /// </summary>
        private static void UpdateCommToVersion8(SqlCeConnection SqlCnx)
        {
            if (!DoTableExists("InComm", SqlCnx))
            {
                log.Warn("Creating table InComm");
                ExecuteNonQuery("CREATE TABLE [InComm] ([Id] int IDENTITY (1,1) NOT NULL, [Guid] uniqueidentifier NOT NULL, [DtTrans] datetime NOT NULL, [Genre] nchar(2) NOT NULL);", SqlCnx);
                ExecuteNonQuery("ALTER TABLE [InComm] ADD CONSTRAINT [PK_InComm] PRIMARY KEY ([Id]);", SqlCnx);
            }
            if (!DoTableExists("Notifications", SqlCnx))
            {
                log.Warn("Creating table Notifications");
                ExecuteNonQuery("CREATE TABLE [Notifications] ([Id] nvarchar(96) NOT NULL, [TypeN] nvarchar(32) NOT NULL, [DtN] datetime NOT NULL, [Ressource] nvarchar(1024) NOT NULL, [ResGuid] uniqueidentifier NOT NULL);", SqlCnx);
                ExecuteNonQuery("ALTER TABLE [Notifications] ADD CONSTRAINT [PK_Notifications] PRIMARY KEY ([Id]);", SqlCnx);
            }

            // NOT NULL with a default of 'CA', so rows already in OutComm get that value.
            ExecuteNonQuery("ALTER TABLE [OutComm] ADD [Genre] nchar(2) DEFAULT 'CA' NOT NULL ;", SqlCnx);





            // The comm database keeps its version in a Version table with the same Genre/Valeur
            // layout as the cards database.
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '8' WHERE [Genre]='DB';", SqlCnx);

        }
        private static void UpdateCommToVersion9(SqlCeConnection SqlCnx)
        {
            if (!DoTableExists("Activities", SqlCnx))
            {
                log.Warn("Creating table Activities");
                // Created only if absent, so a database that already has Activities just has its
                // version advanced.
                ExecuteNonQuery("CREATE TABLE [Activities] ([Id] int IDENTITY (1,1) NOT NULL, [DtAct] datetime NOT NULL, [LogKey] nvarchar(32) NOT NULL, [LogVal] nvarchar(64) NOT NULL, [Details] nvarchar(1024) NULL);", SqlCnx);
                ExecuteNonQuery("ALTER TABLE [Activities] ADD CONSTRAINT [PK_Activities] PRIMARY KEY ([Id]);", SqlCnx);
            }

            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '9' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateCommToVersion10(SqlCeConnection SqlCnx)
        {
            log.Warn("Creating table SpecialTasks");
            // No existence check; an existing SpecialTasks table makes these statements fail and
            // get logged.
            ExecuteNonQuery("CREATE TABLE [SpecialTasks] ([Id] int IDENTITY (1,1) NOT NULL, [Guid] uniqueidentifier NOT NULL, [DtTrans] datetime NOT NULL, [Genre] nvarchar(2) NULL, [Details] nvarchar(1024) NULL);", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [SpecialTasks] ADD CONSTRAINT [PK_SpecialTasks] PRIMARY KEY ([Id]);", SqlCnx);
            ExecuteNonQuery("CREATE INDEX [idxDtTrans] ON [SpecialTasks] ([DtTrans] ASC);", SqlCnx);

            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '10' WHERE [Genre]='DB';", SqlCnx);
        }
        #endregion
        #region Update eBay
        private static void UpdateeBayToVersion2(SqlCeConnection SqlCnx)
        {

            // Title is nvarchar(80); TitleCrc32 is indexed below.
            ExecuteNonQuery("ALTER TABLE [Listings] ADD [Title] nvarchar(80) NULL;", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [Listings] ADD [TitleCrc32] int;", SqlCnx);
            ExecuteNonQuery("CREATE INDEX [idxTCrc32] ON [Listings] ([TitleCrc32] ASC);", SqlCnx);
            ExecuteNonQuery("CREATE INDEX [idxStatus] ON [Listings] ([Status] ASC);", SqlCnx);
            // If idxDtStart does not exist, the DROP fails, is logged, and the step continues.
            ExecuteNonQuery("DROP INDEX [Listings].[idxDtStart];", SqlCnx);
            ExecuteNonQuery("CREATE INDEX [idxDtModif] ON [Listings] ([DtModif] ASC);", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [Listings] ADD [Special] nvarchar(16) NULL;", SqlCnx);

            // The INSERT adds a 'DB' row, then the UPDATE sets every 'DB' row, including any that
            // was already there, to '2'.
            ExecuteNonQuery("INSERT INTO [Version] ([Genre], [Valeur]) VALUES ( 'DB', '2');", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '2' WHERE [Genre]='DB';", SqlCnx);
        }
        /// <summary>
        /// Creates Added with an identity key and a date index, then adds columns to Listings and
        /// Operations.
        /// </summary>
        private static void UpdateeBayToVersion3(SqlCeConnection SqlCnx)
        {
            ExecuteNonQuery("CREATE TABLE [Added] ([Id] int IDENTITY (1,1) NOT NULL, [Dt] datetime NOT NULL, [Card] uniqueidentifier NOT NULL, [EbayID] nvarchar(10) NOT NULL);", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [Added] ADD CONSTRAINT [PK_Added] PRIMARY KEY ([Id]);", SqlCnx);
            ExecuteNonQuery("CREATE INDEX [idxDt] ON [Added] ([Dt] ASC);", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [Listings] ADD [TrId] nvarchar(19) NULL;", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [Operations] ADD [Details] nvarchar(2046) NULL;", SqlCnx);

            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '3' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateeBayToVersion4(SqlCeConnection SqlCnx)
        {

            // Both columns are nullable with defaults; 125 is used as given.
            ExecuteNonQuery("ALTER TABLE [Listings] ADD [Site] int DEFAULT 0;", SqlCnx);
            ExecuteNonQuery("ALTER TABLE [Listings] ADD [Currency] int DEFAULT 125;", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '4' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateeBayToVersion5(SqlCeConnection SqlCnx)
        {

            ExecuteNonQuery("ALTER TABLE [Listings] ADD [Flag] int DEFAULT 0;", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '5' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateeBayToVersion6(SqlCeConnection SqlCnx)
        {

            // Unlike the other steps, this deletes every 'DB' row and inserts one, leaving exactly
            // one 'DB' row with '6'.
            ExecuteNonQuery("DELETE FROM [Version] WHERE [Genre]='DB';", SqlCnx);
            ExecuteNonQuery("INSERT INTO [Version] ([Genre], [Valeur]) VALUES ( 'DB', '6');", SqlCnx);
        }
        private static void UpdateeBayToVersion7(SqlCeConnection SqlCnx)
        {
            ExecuteNonQuery("ALTER TABLE [Listings] ADD [Scheduled] datetime NULL;", SqlCnx);

            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '7' WHERE [Genre]='DB';", SqlCnx);

        }
        private static void UpdateeBayToVersion8(SqlCeConnection SqlCnx)
        {
            // Widens EbayID from the nvarchar(10) set in step 3 to nvarchar(16).
            ExecuteNonQuery("alter table [Added] alter column [EbayID] nvarchar(16);", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '8' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateeBayToVersion9(SqlCeConnection SqlCnx)
        {
            // NOT NULL with a default of 0, so existing listings get duration 0.
            ExecuteNonQuery("ALTER TABLE [Listings] ADD [Duration] smallint DEFAULT 0 NOT NULL ;", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '9' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateeBayToVersion10(SqlCeConnection SqlCnx)
        {
            // LMS Operations
            ExecuteNonQuery("CREATE TABLE [LMSOperations] ([TaskId] nvarchar(100) NOT NULL, [CardGuid] uniqueidentifier NOT NULL, [Attempts] int NULL, [CreatedOn] datetime NOT NULL) ; ", SqlCnx);

            // LMSOperations above is created without an existence check or a primary key
            // constraint.
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '10' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateeBayToVersion11(SqlCeConnection SqlCnx)
        {
            // Nullable nvarchar(4000), so existing listings are left as NULL.
            ExecuteNonQuery("ALTER TABLE [Listings] ADD [ShippingConfig] nvarchar(4000) NULL ;", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '11' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateeBayToVersion12(SqlCeConnection SqlCnx)
        {
            
            // Overwrites the 'GETORDERS' row's Valeur with a fixed timestamp; if there is no such
            // row, nothing changes.
            ExecuteNonQuery("UPDATE [Version] SET Valeur='2023-10-22T01:01:01' WHERE [Genre]='GETORDERS' ;", SqlCnx);
            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '12' WHERE [Genre]='DB';", SqlCnx);
        }
        private static void UpdateeBayToVersion13(SqlCeConnection SqlCnx)
        {
            // Group Listings
            ExecuteNonQuery("ALTER TABLE [Listings] ADD [ListingGroupId] uniqueidentifier NULL ;", SqlCnx);
            // The Listings column above is added before this table is created; both statements run
            // unconditionally.
            ExecuteNonQuery("CREATE TABLE [ListingGroups] ([Id] uniqueidentifier NOT NULL, [Cnt] int NOT NULL, [Status] nvarchar(3) NULL, [CreatedOn] datetime NOT NULL ) ; ", SqlCnx);

            ExecuteNonQuery("UPDATE [Version] SET [Valeur] = '13' WHERE [Genre]='DB';", SqlCnx);
        }
        #endregion

        #region Common
        /// <summary>
        /// Returns true when the statement runs and false when a SqlCeException is raised; that
        /// exception is only logged. Any other exception is logged and rethrown, so only SQL CE
        /// errors are tolerated during migrations.
        /// </summary>
        public static bool ExecuteNonQuery(string SqlCmd, SqlCeConnection SqlCnx)
        {
            bool retVal = false;
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand(SqlCmd, SqlCnx))
                {
                    cmd.ExecuteNonQuery();
                    retVal = true;
                    
                }
            }

            catch (SqlCeException ex)
            {
                log.Error("ExecuteNonQuery " + SqlCmd, ex);

            }
            catch (Exception Ex)
            {
                log.Error("ExecuteNonQuery " + SqlCmd, Ex);
                throw;
            }
            return retVal;
        }
        /// <summary>
        /// Works like ExecuteNonQuery but awaits the command: true on success, false after a logged
        /// SqlCeException, and any other exception is rethrown.
        /// </summary>
        public static async Task<bool> ExecuteNonQueryAsync(string SqlCmd, SqlCeConnection SqlCnx)
        {
            bool success = false;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand(SqlCmd, SqlCnx))
                {
                    await cmd.ExecuteNonQueryAsync();
                    success = true;
                    // Returning from inside the using disposes the command only after the awaited
                    // execution has completed.
                    return success;
                }
            }
            catch (SqlCeException ex)
            {
                log.Error("ExecuteNonQuery " + SqlCmd, ex);
            }
            catch (Exception ex)
            {
                log.Error("ExecuteNonQuery " + SqlCmd, ex);
                throw;
            }
            return success;
        }
        /// <summary>
        /// Checks INFORMATION_SCHEMA.TABLES for a table with the given name.
        /// </summary>
        static bool DoTableExists(string TableName, SqlCeConnection SqlCnx)
        {
            bool retVal = false;
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName", SqlCnx))
                {
                    // The name is passed as a parameter of up to 64 characters and is not spliced
                    // into the SQL text.
                    var param = new SqlCeParameter("@TableName", System.Data.SqlDbType.NVarChar, 64) { Value = TableName };

                    cmd.Parameters.Add(param);

                    using (SqlCeDataReader dr = cmd.ExecuteReader())
                    {
                        // Any matching row counts as existing; the row's contents are not read.
                        if (dr.Read())
                            retVal = true;
                    }
                }
            }
            catch (SqlCeException ex)
            {
                // On a SqlCeException this returns false, so a guarded step in cards or comm step
                // 8 then tries the CREATE, and if the table exists that CREATE also fails and is
                // logged.
                log.Error("DoTableExists", ex);

            }
            return retVal;
        }
        #endregion
    }
}
