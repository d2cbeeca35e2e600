/*
 * Holds the CREATE and ALTER statements for four SQL Server Compact database files as string
 * arrays, plus a routine that runs one array against a new file. CreateIfMissing reads the file
 * name from the connection string's data source. Only when that file is absent does it create it
 * and execute the chosen array's statements in order on one connection. Each ALTER that adds a
 * primary key and each CREATE INDEX comes after the CREATE TABLE it refers to, so the array order
 * must be kept when statements are added.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using log4net;

namespace Valrovex.DB
{
    /// <summary>
    /// The base tables of the cards, comm, eBay and search databases: the schema that DBUpdater
    /// upgrades from. Cards and comm files start at version 7 (GetDBVersion seeds that when the
    /// Version table is missing); the eBay file starts with an empty Version table, i.e. version 0.
    /// </summary>
    public static class DBSchema
    {
        /// <summary>
        /// Used only for the warning written when a file has to be created.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Four tables: Cards, Groups, GroupsCards and Locations, each with an identity Id as
        /// primary key. Guid is unique on Cards and on Groups. GroupsCards links a group to a card
        /// by their Guid text rather than by Id, and is indexed on GuidGroup only, so lookups by
        /// card scan the table. This array has no Version table; the class comment covers how the
        /// version is found.
        /// </summary>
        public static readonly string[] Cards =
        {
            "CREATE TABLE [Cards] ([Id] int IDENTITY (1,1) NOT NULL, [Guid] nchar(36) NOT NULL, [DtCreate] datetime NOT NULL, [DtModif] datetime NOT NULL, [SBPosition] smallint NOT NULL, [Showcase] nvarchar(256) NULL, [ImageFolder] nvarchar(32) NOT NULL, [Deleted] bit DEFAULT 0 NOT NULL, [Sold] bit DEFAULT 0 NOT NULL, [Category] nvarchar(64) NULL, [Quality] nvarchar(1) NULL, [Year] smallint NOT NULL, [Product] nvarchar(128) NULL, [Serie] nvarchar(128) NULL, [Description] nvarchar(256) NULL, [CardNumber] nvarchar(32) NULL, [Rookie] bit NOT NULL, [HandSigned] bit NOT NULL, [Memorabilia] nvarchar(128) NULL, [SerialNumbered] nvarchar(16) NULL, [Special] nvarchar(128) NULL, [SubTitle] nvarchar(80) NULL, [RotRecto] smallint DEFAULT 0 NOT NULL, [RotVerso] smallint DEFAULT 0 NOT NULL, [Status] nchar(3) NULL, [BuyNow] float DEFAULT 0 NOT NULL, [Auction] float DEFAULT 0 NOT NULL, [Suggested] float DEFAULT 0 NOT NULL, [Grade] float DEFAULT 0 NOT NULL, [Grader] nvarchar(24) NULL, [SBLocation] nvarchar(36) NULL, [Dimensions] nvarchar(16) NULL, [ShpCode] smallint NULL);",
            "ALTER TABLE [Cards] ADD CONSTRAINT [PK_Cards] PRIMARY KEY ([Id]);",
            "CREATE UNIQUE INDEX [idxGuid] ON [Cards] ([Guid] ASC);",
            "CREATE TABLE [Groups] ([Id] int IDENTITY (1,1) NOT NULL, [Guid] nchar(36) NOT NULL, [DtCreate] datetime NOT NULL, [DtModif] datetime NOT NULL, [Type] nchar(3) NULL, [Status] nchar(3) NULL, [Documented] int DEFAULT 0 NOT NULL, [FowardInfo] nvarchar(48) NULL, [Description] nvarchar(1048) NULL, [Year] smallint NOT NULL, [Month] smallint NOT NULL, [Day] smallint NOT NULL);",
            "ALTER TABLE [Groups] ADD CONSTRAINT [PK_Groups] PRIMARY KEY ([Id]);",
            "CREATE UNIQUE INDEX [idxGuid] ON [Groups] ([Guid] ASC);",
            "CREATE TABLE [GroupsCards] ([Id] int IDENTITY (1,1) NOT NULL, [GuidGroup] nchar(36) NOT NULL, [GuidCard] nchar(36) NOT NULL);",
            "ALTER TABLE [GroupsCards] ADD CONSTRAINT [PK_GroupsCards] PRIMARY KEY ([Id]);",
            "CREATE INDEX [idxGuidGroup] ON [GroupsCards] ([GuidGroup] ASC);",
            "CREATE TABLE [Locations] ([Id] int IDENTITY (1,1) NOT NULL, [SBCateg] nvarchar(4) NULL, [SBHeader] nvarchar(4) NULL, [SBBoxNo] int NOT NULL, [SBRowNo] smallint NOT NULL, [SBLetter] nvarchar(1) NULL, [DtStat] datetime NULL, [nDOC] int DEFAULT 0 NOT NULL, [nASK] int DEFAULT 0 NOT NULL, [nRDY] int DEFAULT 0 NOT NULL, [nBUY] int DEFAULT 0 NOT NULL, [nAUC] int DEFAULT 0 NOT NULL, [nSLD] int DEFAULT 0 NOT NULL, [nNOT] int DEFAULT 0 NOT NULL, [nSHP] int DEFAULT 0 NOT NULL, [nDEL] int DEFAULT 0 NOT NULL);",
            "ALTER TABLE [Locations] ADD CONSTRAINT [PK_Locations] PRIMARY KEY ([Id]);",
            "CREATE INDEX [idxLocation] ON [Locations] ([SBCateg] ASC,[SBHeader] ASC,[SBBoxNo] ASC,[SBRowNo] ASC);"
        };

        /// <summary>
        /// OutComm and ServMsg use identity keys, while ImageUploaded is keyed by the Guid itself,
        /// so inserting the same guid twice fails on the primary key. The Read and Archive flags of
        /// ServMsg default to 0 when an insert leaves them out.
        /// </summary>
        public static readonly string[] Comm =
        {
            "CREATE TABLE [OutComm] ([Id] int IDENTITY (1,1) NOT NULL, [Guid] uniqueidentifier NOT NULL, [DtTrans] datetime NOT NULL);",
            "ALTER TABLE [OutComm] ADD CONSTRAINT [PK_OutComm] PRIMARY KEY ([Id]);",
            "CREATE TABLE [ImageUploaded] ([Guid] uniqueidentifier NOT NULL);",
            "ALTER TABLE [ImageUploaded] ADD CONSTRAINT [PK_ImageUploaded] PRIMARY KEY ([Guid]);",
            "CREATE TABLE [ServMsg] ([Id] int IDENTITY (1,1) NOT NULL, [DtTrans] datetime NOT NULL, [Type] nvarchar(4) NULL, [Title] nvarchar(256) NULL, [Details] ntext NULL, [Read] bit DEFAULT 0 NOT NULL, [Archive] bit DEFAULT 0 NOT NULL);",
            "ALTER TABLE [ServMsg] ADD CONSTRAINT [PK_ServMsg] PRIMARY KEY ([Id]);"
        };

        /// <summary>
        /// Unlike the other arrays, this one creates the Version table. Listings is indexed on
        /// CardId and on DtStart. Operations is keyed by CardGuid, so it can hold at most one row
        /// per card. Buyers is keyed by a uniqueidentifier Id.
        /// </summary>
        public static readonly string[] eBay =
        {
            "CREATE TABLE [Version] ([Id] int IDENTITY (1,1) NOT NULL, [Genre] nvarchar(100) NOT NULL, [Valeur] nvarchar(100) NOT NULL);",
            "ALTER TABLE [Version] ADD CONSTRAINT [PK_Version] PRIMARY KEY ([Id]);",
            "CREATE TABLE [Listings] ([Id] int IDENTITY (1,1) NOT NULL, [CardId] uniqueidentifier NOT NULL, [eBayId] nvarchar(20) NULL, [eBayUUID] uniqueidentifier NULL, [DtStart] datetime NULL, [DtEnd] datetime NULL, [Fees] float DEFAULT 0 NOT NULL, [Status] nvarchar(16) NOT NULL, [DtModif] datetime NULL);",
            "ALTER TABLE [Listings] ADD CONSTRAINT [PK_Listings] PRIMARY KEY ([Id]);",
            "CREATE INDEX [idxCardId] ON [Listings] ([CardId] ASC);",
            "CREATE INDEX [idxDtStart] ON [Listings] ([DtStart] ASC);",
            "CREATE TABLE [Operations] ([CardGuid] uniqueidentifier NOT NULL, [Task] nvarchar(8) NOT NULL, [Ticks] bigint NOT NULL);",
            "ALTER TABLE [Operations] ADD CONSTRAINT [PK_Operations] PRIMARY KEY ([CardGuid]);",
            "CREATE TABLE [Buyers] ([Id] uniqueidentifier NOT NULL, [UserID] nvarchar(96) NOT NULL);",
            "ALTER TABLE [Buyers] ADD CONSTRAINT [PK_Buyers] PRIMARY KEY ([Id]);"
        };

        /// <summary>
        /// Phrases.Id is not an identity column, so the inserting code must supply each id.
        /// Mots.Mot is nchar(10), a fixed-width type, so shorter words are stored padded with
        /// spaces to ten characters. The two indexes on Mots serve lookups by word and by phrase
        /// id.
        /// </summary>
        public static readonly string[] Search =
        {
            "CREATE TABLE [Phrases] ([Id] int NOT NULL, [Phrase] nvarchar(4000) NULL);",
            "ALTER TABLE [Phrases] ADD CONSTRAINT [PK_Phrases] PRIMARY KEY ([Id]);",
            "CREATE TABLE [Mots] ([Mot] nchar(10) NOT NULL, [ID_Phrase] int NOT NULL);",
            "CREATE INDEX [idxMot] ON [Mots] ([Mot] ASC);",
            "CREATE INDEX [idxPhrase] ON [Mots] ([ID_Phrase] ASC);"
        };

        /// <summary>
        /// Creates the database file with the given tables when it does not exist yet; an
        /// existing file is left as it is.
        /// </summary>
        public static void CreateIfMissing(string connectionString, string[] schema)
        {
            // This connection is needed here only so DataSource can be read from the connection
            // string before any file exists; it is opened only after the file has been created.
            using (SqlCeConnection cnx = new SqlCeConnection(connectionString))
            {
                // The tables of an existing file are not inspected here; only the file's presence
                // decides whether anything is created.
                if (File.Exists(cnx.DataSource))
                    return;
                log.Warn("Creating database " + cnx.DataSource);
                // CreateDatabase builds the empty file with the settings given in the connection
                // string, such as its password and maximum size.
                SqlCeEngine engine = new SqlCeEngine(connectionString);
                engine.CreateDatabase();
                // Opening must follow CreateDatabase: the file does not exist before that call.
                cnx.Open();
                // If a statement throws, the exception leaves this method with the file already
                // created and holding only the tables made so far. A later call then returns at
                // the existence check.
                foreach (string sql in schema)
                {
                    using (SqlCeCommand cmd = new SqlCeCommand(sql, cnx))
                    {
                        // SQL Server Compact runs one statement per command, so each schema entry
                        // is a separate command.
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
