/*
 * Keeps a Locations table of per-storage-box status counts in a SQL Server Compact database in
 * step with the Cards table. Counts for one location are rebuilt by reading every card status
 * stored at that SBLocation. The matching Locations row is then found by its five box-key columns
 * and updated, deleted when its total is zero, or inserted. ChangeOneCardStatus instead moves a
 * single count from one status column to another in place, and the read methods return one box's
 * counts or sums grouped by chosen key columns. The dbFields table and the FLD_ constants index
 * the same column list and drive parameter creation through DBManager; the read, insert and update
 * commands are built on first use and reused until Dispose.
 */
using log4net;
using Valrovex.PelritixLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Reflection;

namespace Valrovex.DB
{
    public class KdbLocations : IDisposable
    {

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string TABLENAME = "Locations";
        /// <summary>
        /// Connection taken from DBManager; it is shared with the manager and is not disposed by
        /// this class.
        /// </summary>
        private SqlCeConnection _sqlCnx;


        /// <summary>
        /// Only stores references; no command is prepared here, so construction touches no table.
        /// </summary>
        public KdbLocations(DBManager dbMan)
        {
            _dbMan = dbMan;
            _sqlCnx = dbMan.SqlCnx;
        }

        /// <summary>
        /// Prepared commands are created lazily on first use, then reused with new parameter values
        /// on every call; Dispose releases them.
        /// </summary>
        private SqlCeCommand _cmdInsertLocation = null;
        private SqlCeCommand _cmdUpdateLocation = null;
        private SqlCeCommand _cmdReadLocation = null;
        private DBManager _dbMan;
        /// <summary>
        /// Names of locations inserted since the last call to getNewLocationsThenClear.
        /// </summary>
        List<string> _newLocations = new List<string>();

        /// <summary>
        /// Column definitions of the Locations table (name, SQL type, optional size); the FLD_
        /// constants below are indexes into this array, so their order must match it.
        /// </summary>
        private KdbFields[] dbFields = new KdbFields[]
        { new KdbFields( "id", SqlDbType.Int),
            new KdbFields("SBCateg", SqlDbType.NVarChar, 4),
            new KdbFields("SBHeader", SqlDbType.NVarChar, 4),
            new KdbFields("SBBoxNo", SqlDbType.Int),
            new KdbFields("SBRowNo", SqlDbType.SmallInt),
            new KdbFields("SBLetter", SqlDbType.NVarChar, 1),
            new KdbFields("DtStat", SqlDbType.DateTime),
            new KdbFields("nDOC", SqlDbType.Int),
            new KdbFields("nASK", SqlDbType.Int),
            new KdbFields("nRDY", SqlDbType.Int),
            new KdbFields("nBUY", SqlDbType.Int),
            new KdbFields("nAUC", SqlDbType.Int),
            new KdbFields("nSLD", SqlDbType.Int),
            new KdbFields("nNOT", SqlDbType.Int),
            new KdbFields("nSHP", SqlDbType.Int),
            new KdbFields("nDEL", SqlDbType.Int),
            new KdbFields("nEBF", SqlDbType.Int),
            new KdbFields("nEBA", SqlDbType.Int),
        };

        /// <summary>
        /// Index constants into dbFields; FLD_NDOC through FLD_NEBA (7 to 17) are the eleven
        /// per-status count columns that IsCountField scans.
        /// </summary>
        public const int FLD_ID = 0;
        public const int FLD_SBCATEG = 1;
        public const int FLD_SBHEADER = 2;
        public const int FLD_SBBOXNO = 3;
        public const int FLD_SBROWNO = 4;
        public const int FLD_SBLETTER = 5;
        public const int FLD_DTSTAT = 6;
        public const int FLD_NDOC = 7;
        public const int FLD_NASK = 8;
        public const int FLD_NRDY = 9;
        public const int FLD_NBUY = 10;
        public const int FLD_NAUC = 11;
        public const int FLD_NSLD = 12;
        public const int FLD_NNOT = 13;
        public const int FLD_NSHP = 14;
        public const int FLD_NDEL = 15;
        public const int FLD_NEBF = 16;
        public const int FLD_NEBA = 17;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the cached commands are disposed; the connection belongs to DBManager.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_cmdInsertLocation != null)
                {
                    _cmdInsertLocation.Dispose();
                }
                if (_cmdUpdateLocation != null)
                {
                    _cmdUpdateLocation.Dispose();
                }
                if (_cmdReadLocation != null)
                {
                    _cmdReadLocation.Dispose();
                }
            }
        }
        /// <summary>
        /// Analyse the cards and bild the database
        /// </summary>
        public void UpdateAllLocations(bool Clean, DelegateReportAction delegateReportAction)
        {

            // Only column 0 (SBLocation) is read; the count column is not used.
            string qry = "select SBLocation, count(SBPosition) from Cards group by SBLocation";
            List<string> locations = new List<string>();

            delegateReportAction("Getting all locations froms Cards... Please wait....");

            SqlCeCommand cmd = _dbMan.kdbCards.CreateQueryCards(qry, null);

            // A failed read is logged and the loop continues with whatever locations were
            // collected, possibly none.
            try {
                using (SqlCeDataReader locReader = cmd.ExecuteReader())
                {
                    while (locReader.Read())
                    {
                        locations.Add(locReader.GetString(0));
                    }
                    locReader.Dispose();
                }
            }
            catch(SqlCeException ex)
            {
                log.Error("ERREUR", ex);
            }
            delegateReportAction("Locations found " + locations.Count.ToString());
            if (Clean)
            {
                delegateReportAction("Removing old locations... Please wait....");
                DBUpdater.ExecuteNonQuery("DELETE FROM [Locations];", this._sqlCnx);
            }
            // One CardLocation is reused for every location; UpdateLocationStats resets its dbId
            // and counts each time, so no value carries over between iterations.
            CardLocation cloc = new CardLocation();
            for (int i = 0; i < locations.Count; i++)
            {
                string loc = locations[i];
                // The counter i is zero-based, so the first of five locations reports "( 0 of 5
                // )".
                delegateReportAction("Getting stats of location " + loc + "  ( " + i.ToString() + " of " + locations.Count.ToString() + " )");
                cloc.sb.SBLocation = loc;
                UpdateLocationStats(cloc, _dbMan.kdbCards);
            }
        }

        /// <summary>
        /// Same per-location rebuild as UpdateAllLocations, limited to the given names and using
        /// the supplied KdbCards.
        /// </summary>
        public void UpdateLocationsStats(List<string> sbLocations, KdbCards dbCards)
        {
            CardLocation cloc = new CardLocation();

            foreach (var loc in sbLocations)
            {
                cloc.sb.SBLocation = loc;
                UpdateLocationStats(cloc, dbCards);
            }
        }

        /// <summary>
        /// Recomputes one location's counts from Cards and writes them to Locations, all under
        /// CardsDBLock so the read-count-write sequence is not interleaved with other callers of
        /// that lock.
        /// </summary>
        public void UpdateLocationStats(CardLocation cloc, KdbCards dbCards)
        {
            lock (_dbMan.CardsDBLock)
            {
                // Must run before resetCounts and the write: it sets cloc.dbId, which decides
                // between update and insert below.
                _ReadCloc(cloc);
                cloc.resetCounts();

                string cardQry = "Select Status from Cards " +
                    " WHERE SBLocation=@SBLocation";

                int[] indexes = new int[] { KdbCards.FLD_SBLOCATION };
                SqlCeCommand cmdR = dbCards.CreateQueryCards(cardQry, indexes);

                cmdR.Parameters[0].Value = cloc.sb.SBLocation;

                try
                {
                    // The same thread already holds this lock, and C# lock is reentrant, so this
                    // inner lock does not block.
                    lock (_dbMan.CardsDBLock)
                    {
                        using (SqlCeDataReader readStats = cmdR.ExecuteReader())
                        {
                            while (readStats.Read())
                            {
                                // A null Status is passed on as an empty string.
                                cloc.AjustCounter(readStats[0] == DBNull.Value ? "" : readStats.GetString(0));
                            }
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("ERREUR", ex);
                }

                // dbId stays 0 when _ReadCloc found no matching row, so a new row is inserted;
                // otherwise the existing row is updated or deleted.
                if (cloc.dbId != 0)
                {
                    UpdateLocation(cloc);
                }
                else
                {
                    InsertLocation(cloc);
                }
            }
        }

        /// <summary>
        /// True only for the names of the eleven count columns, dbFields[7] to dbFields[17].
        /// </summary>
        private bool IsCountField(string fieldName)
        {
            for (int i = FLD_NDOC; i <= FLD_NEBA; i++)
            {
                if (dbFields[i].name == fieldName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Moves one card's count from the old status column to the new one for the row matching
        /// the box, without recounting Cards; for example, old "RDY" and new "SLD" run nRDY = nRDY
        /// - 1, nSLD = nSLD + 1.
        /// </summary>
        internal void ChangeOneCardStatus(StorageBox box, string oldStatus, string newStatus)
        {
            // Nothing changes when the status is unchanged.
            if (oldStatus == newStatus)
                return;

            string oldFldStat = "n" + oldStatus;
            string newFldStat = "n" + newStatus;
            // Column names are concatenated into the SQL text, so both must be known count
            // columns; any other status, including an empty one (giving just "n"), returns without
            // an update.
            if (!IsCountField(oldFldStat) || !IsCountField(newFldStat))
                return;
            try
            {
                // If no Locations row matches the five key values, the update affects no rows and
                // no row is created.
                using (SqlCeCommand cmdC = new SqlCeCommand("UPDATE Locations SET " + oldFldStat + " = " + oldFldStat + " - 1, " + newFldStat + " = " + newFldStat + " + 1 " +
                    "Where SBCateg=@SBCateg AND SBHeader=@SBHeader AND SBBoxNo=@SBBoxNo AND SBRowNo=@SBRowNo AND SBLetter=@SBLetter", _sqlCnx))
                {

                    SqlCeParameter fldCateg = new SqlCeParameter("@SBCateg", dbFields[FLD_SBCATEG].dbType, dbFields[FLD_SBCATEG].tsize);
                    fldCateg.Value = box.CategoryCode;
                    cmdC.Parameters.Add(fldCateg);

                    SqlCeParameter fldSBHeader = new SqlCeParameter("@SBHeader", dbFields[FLD_SBHEADER].dbType, dbFields[FLD_SBHEADER].tsize);
                    fldSBHeader.Value = box.Header;
                    cmdC.Parameters.Add(fldSBHeader);

                    SqlCeParameter paramBoxNo = new SqlCeParameter("@SBBoxNo", dbFields[FLD_SBBOXNO].dbType);
                    paramBoxNo.Value = box.no;
                    cmdC.Parameters.Add(paramBoxNo);

                    SqlCeParameter paramBoxRow = new SqlCeParameter("@SBRowNo", dbFields[FLD_SBROWNO].dbType);
                    paramBoxRow.Value = box.row;
                    cmdC.Parameters.Add(paramBoxRow);

                    SqlCeParameter paramSep = new SqlCeParameter("@SBLetter", dbFields[FLD_SBLETTER].dbType, dbFields[FLD_SBLETTER].tsize);
                    paramSep.Value = box.separator;
                    cmdC.Parameters.Add(paramSep);

                    cmdC.ExecuteNonQuery();
                }
            }
            catch(SqlCeException ex)
            {
                log.Error("ERREUR", ex);
            }
        }

        /// <summary>
        /// Looks up the Id of the Locations row whose five key columns match cloc.sb, leaving dbId
        /// at 0 when there is none.
        /// </summary>
        private void _ReadCloc(CardLocation cloc)
        {
            cloc.dbId = 0;

            if (_cmdReadLocation == null)
            {
                string queryReadLoc = "Select Id from Locations " +
                    "WHERE SBCateg=@SBCateg AND SBHeader=@SBHeader AND SBBoxNo=@SBBoxNo AND SBRowNo=@SBRowNo AND SBLetter=@SBLetter";

                int[] criIdx = new int[] { FLD_SBCATEG, FLD_SBHEADER, FLD_SBBOXNO, FLD_SBROWNO, FLD_SBLETTER };

                _cmdReadLocation = new SqlCeCommand(queryReadLoc, _sqlCnx);

                // Parameters are added in criIdx order, which the positional assignments 0 to 4
                // below rely on.
                DBManager.AddParameters(_cmdReadLocation, criIdx, dbFields);
            }
            try
            {
                _cmdReadLocation.Parameters[0].Value = cloc.sb.CategoryCode;
                _cmdReadLocation.Parameters[1].Value = cloc.sb.Header;
                _cmdReadLocation.Parameters[2].Value = cloc.sb.no;
                _cmdReadLocation.Parameters[3].Value = cloc.sb.row;
                _cmdReadLocation.Parameters[4].Value = cloc.sb.separator;

                SqlCeDataReader sqlReader = _cmdReadLocation.ExecuteReader();
                if (sqlReader.Read())
                {
                    // FLD_ID is 0, the only column selected here.
                    cloc.dbId = sqlReader.GetInt32(KdbLocations.FLD_ID);
                }
                sqlReader.Dispose();
            }
            catch(SqlCeException ex)
            {
                log.Error("ERREUR", ex);
            }
        }

        /// <summary>
        /// Writes a new Locations row stamped with the current UTC time and records its name in
        /// _newLocations.
        /// </summary>
        private void InsertLocation(CardLocation cloc)
        {
            if (_cmdInsertLocation == null)
            {
                CreateInsertCommand();
            }

            // id is not among the inserted fields, so each field's parameter sits one place before
            // its dbFields index, hence the FLD_ - 1 offset.
            _cmdInsertLocation.Parameters[FLD_SBCATEG - 1].Value = cloc.sb.CategoryCode;
            _cmdInsertLocation.Parameters[FLD_SBHEADER - 1].Value = cloc.sb.Header;
            _cmdInsertLocation.Parameters[FLD_SBBOXNO - 1].Value = cloc.sb.no;
            _cmdInsertLocation.Parameters[FLD_SBROWNO - 1].Value = cloc.sb.row;
            _cmdInsertLocation.Parameters[FLD_SBLETTER - 1].Value = cloc.sb.separator;

            _cmdInsertLocation.Parameters[FLD_DTSTAT - 1].Value = DateTime.UtcNow;
            _cmdInsertLocation.Parameters[FLD_NDOC - 1].Value = cloc.nDOC;
            _cmdInsertLocation.Parameters[FLD_NASK - 1].Value = cloc.nASK;
            _cmdInsertLocation.Parameters[FLD_NRDY - 1].Value = cloc.nRDY;
            _cmdInsertLocation.Parameters[FLD_NBUY - 1].Value = cloc.nBUY;
            _cmdInsertLocation.Parameters[FLD_NAUC - 1].Value = cloc.nAUC;
            _cmdInsertLocation.Parameters[FLD_NSLD - 1].Value = cloc.nSLD;
            _cmdInsertLocation.Parameters[FLD_NNOT - 1].Value = cloc.nNOT;
            // In CreateInsertCommand the list puts FLD_NDEL before FLD_NSHP, so position 13
            // (FLD_NSHP - 1) is the nDEL column and 14 is nSHP; these two assignments follow that
            // order.
            _cmdInsertLocation.Parameters[FLD_NSHP - 1].Value = cloc.nDEL;
            _cmdInsertLocation.Parameters[FLD_NDEL - 1].Value = cloc.nSHP;
            _cmdInsertLocation.Parameters[FLD_NEBF - 1].Value = cloc.nEBF;
            _cmdInsertLocation.Parameters[FLD_NEBA - 1].Value = cloc.nEBA;

            _cmdInsertLocation.ExecuteNonQuery();
            _newLocations.Add(cloc.sb.SBLocation);
        }

        /// <summary>
        /// Returns the locations inserted since the previous call and empties the list, so each
        /// name is reported once.
        /// </summary>
        public string[] getNewLocationsThenClear()
        {
            string[] newLocArray = _newLocations.ToArray();
            _newLocations.Clear();
            return newLocArray;
        }

        private void CreateInsertCommand()
        {
            // FLD_NDEL comes before FLD_NSHP here; InsertLocation's positional assignments depend
            // on this order.
            int[] fldIndexes = { FLD_SBCATEG, FLD_SBHEADER, FLD_SBBOXNO, FLD_SBROWNO, FLD_SBLETTER,
                FLD_DTSTAT,
                FLD_NDOC, FLD_NASK, FLD_NRDY, FLD_NBUY, FLD_NAUC, FLD_NSLD, FLD_NNOT, FLD_NDEL, FLD_NSHP, FLD_NEBF, FLD_NEBA
            } ;

            _cmdInsertLocation = DBManager.CreateInsertCommand(_sqlCnx, TABLENAME, fldIndexes, dbFields);
        }

        /// <summary>
        /// Writes recomputed counts to an existing row, or removes the row when all counts total
        /// zero.
        /// </summary>
        private void UpdateLocation(CardLocation cloc)
        {
            if (_cmdUpdateLocation == null)
            {
                CreateUpdateCommand();
            }

            try
            {
                // An empty location is deleted rather than kept with zero counts.
                if (cloc.getTotal() == 0)
                {
                    String delQry = "DELETE From Locations Where Id=@Id";
                    SqlCeCommand cmdDel = new SqlCeCommand(delQry, _sqlCnx);
                    // Index 0 is FLD_ID, giving the single @Id parameter.
                    DBManager.AddParameters(cmdDel, new int[] { 0 }, dbFields);
                    cmdDel.Parameters[0].Value = cloc.dbId;
                    cmdDel.ExecuteNonQuery();
                }
                else
                {
                    // Positions 0 to 11 follow fldIdxUpdate in CreateUpdateCommand (nDEL at 8
                    // before nSHP at 9), and position 12 is the Id criterion.
                    _cmdUpdateLocation.Parameters[0].Value = DateTime.UtcNow;
                    _cmdUpdateLocation.Parameters[1].Value = cloc.nDOC;
                    _cmdUpdateLocation.Parameters[2].Value = cloc.nASK;
                    _cmdUpdateLocation.Parameters[3].Value = cloc.nRDY;
                    _cmdUpdateLocation.Parameters[4].Value = cloc.nBUY;
                    _cmdUpdateLocation.Parameters[5].Value = cloc.nAUC;
                    _cmdUpdateLocation.Parameters[6].Value = cloc.nSLD;
                    _cmdUpdateLocation.Parameters[7].Value = cloc.nNOT;
                    _cmdUpdateLocation.Parameters[8].Value = cloc.nDEL;
                    _cmdUpdateLocation.Parameters[9].Value = cloc.nSHP;
                    _cmdUpdateLocation.Parameters[10].Value = cloc.nEBF;
                    _cmdUpdateLocation.Parameters[11].Value = cloc.nEBA;

                    _cmdUpdateLocation.Parameters[12].Value = cloc.dbId;

                    _cmdUpdateLocation.ExecuteNonQuery();
                }
            }
            catch (SqlCeException ex)
            {
                log.Error(ex);
            }
        }

        private void CreateUpdateCommand()
        {
            // The key columns are absent, so an update changes only the date and the eleven counts
            // of the row chosen by Id.
            int[] fldIdxUpdate = { FLD_DTSTAT,
                FLD_NDOC, FLD_NASK, FLD_NRDY, FLD_NBUY, FLD_NAUC, FLD_NSLD, FLD_NNOT, FLD_NDEL, FLD_NSHP, FLD_NEBF, FLD_NEBA
            };

            int[] fldIndexesCrit = { FLD_ID };

            String updateQry = " WHERE Id=@Id";

            _cmdUpdateLocation = DBManager.CreateUpdateCommand(_sqlCnx, TABLENAME, updateQry, fldIdxUpdate, fldIndexesCrit, dbFields);
        }

        /// <summary>
        /// Returns the stored counts for one box; when no row matches, or the read fails, the
        /// result is a new CardLocation with no values copied from sb.
        /// </summary>
        public CardLocation GetCardLocation(StorageBox sb)
        {
            CardLocation cloc = new CardLocation();

            string locQry = "select nDOC, nASK, nRDY, nBUY, nAUC, nSLD, nNOT, nDEL, nSHP, nEBF, nEBA" +
                 " from Locations WHERE SBCateg=@SBCateg And SBHeader=@SBHeader And SBBoxNo=@SBBoxNo And SBRowNo=@SBRowNo And SBLetter=@SBLetter";

            lock (_dbMan.CardsDBLock)
            {
                SqlCeCommand reader = new SqlCeCommand(locQry, _sqlCnx);
                DBManager.AddParameters(reader, new int[] { FLD_SBCATEG, FLD_SBHEADER, FLD_SBBOXNO, FLD_SBROWNO, FLD_SBLETTER }, dbFields);
                reader.Parameters[0].Value = sb.CategoryCode;
                reader.Parameters[1].Value = sb.Header;
                reader.Parameters[2].Value = sb.no;
                reader.Parameters[3].Value = sb.row;
                reader.Parameters[4].Value = sb.separator;
                try
                {

                    using (SqlCeDataReader readLocA = reader.ExecuteReader())
                    {
                        if (readLocA.Read())
                        {
                            cloc.sb.SBLocation = sb.SBLocation;
                            // Ordinals are relative to nDOC, the first selected column, so nDOC is
                            // 0 and nEBA is 10.
                            cloc.nDOC = readLocA.GetInt32(FLD_NDOC - FLD_NDOC);
                            cloc.nASK = readLocA.GetInt32(FLD_NASK - FLD_NDOC);
                            cloc.nRDY = readLocA.GetInt32(FLD_NRDY - FLD_NDOC);
                            cloc.nBUY = readLocA.GetInt32(FLD_NBUY - FLD_NDOC);
                            cloc.nAUC = readLocA.GetInt32(FLD_NAUC - FLD_NDOC);
                            cloc.nSLD = readLocA.GetInt32(FLD_NSLD - FLD_NDOC);
                            cloc.nNOT = readLocA.GetInt32(FLD_NNOT - FLD_NDOC);
                            // The select lists nDEL before nSHP, so FLD_NSHP - FLD_NDOC (7) is the
                            // nDEL column and FLD_NDEL - FLD_NDOC (8) is nSHP.
                            cloc.nDEL = readLocA.GetInt32(FLD_NSHP - FLD_NDOC);
                            cloc.nSHP = readLocA.GetInt32(FLD_NDEL - FLD_NDOC);
                            cloc.nEBF = readLocA.GetInt32(FLD_NEBF - FLD_NDOC);
                            cloc.nEBA = readLocA.GetInt32(FLD_NEBA - FLD_NDOC);
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("ERREUR", ex);
                }
            }
            return cloc;
        }

        /// <summary>
        /// Sums the eleven counts over Locations rows grouped and ordered by the idxFldGroup
        /// columns, optionally filtered by idxCrits with values taken from cloc; each result row
        /// becomes one CardLocation.
        /// </summary>
        public CardLocation[] GetLocationCounts(int[] idxFldGroup, int[] idxCrits, CardLocation cloc)
        {
            List<CardLocation> locCounts = new List<CardLocation>();

            string criteria = "";

            if (idxCrits != null)
            {
                for (int i = 0; i < idxCrits.Length; i++)
                {
                    // FLD_SBCATEG assigns the "Where" clause and the others append " And …", so
                    // idxCrits must start with FLD_SBCATEG: {FLD_SBCATEG, FLD_SBHEADER} gives
                    // "Where SBCateg=@SBCateg And SBHeader=@SBHeader".
                    switch (idxCrits[i])
                    {
                        case FLD_SBCATEG: criteria = "Where SBCateg=@SBCateg"; break;
                        case FLD_SBHEADER: criteria += " And SBHeader=@SBHeader"; break;
                        case FLD_SBBOXNO: criteria += " And SBBoxNo=@SBBoxNo"; break;
                        case FLD_SBROWNO: criteria += " And SBRowNo=@SBRowNo"; break;
                        default: break;
                    }
                }
            }

            String fldGroup = null;

            // Joins the group column names with commas: {FLD_SBCATEG, FLD_SBBOXNO} gives "SBCateg,
            // SBBoxNo". At least one index is needed for the query to have a select and group
            // list.
            for (int i = 0; i < idxFldGroup.Length; i++)
            {
                if (String.IsNullOrEmpty(fldGroup))
                {
                    fldGroup = dbFields[idxFldGroup[i]].name;
                }
                else
                {
                    fldGroup += ", " + dbFields[idxFldGroup[i]].name;
                }
            }

            
            SqlCeCommand qryLocations = new SqlCeCommand(
                "select " + fldGroup + ", sum(nDOC) as sDOC, sum(nASK) as sASK,  sum(nRDY) as sRDY, sum(nBUY) as sBUY, sum(nAUC) as sAUC, sum(nSLD) as sSLD, sum(nNOT) as sNOT, sum(nDEL) as sDEL, sum(nSHP) as sSHP, sum(nEBF) as sEBF, sum(nEBA) as sEBA" +
                "  from Locations " + criteria + " group by " + fldGroup + " order by " + fldGroup, _sqlCnx);

            // cloc is read only here, so it may be null only when idxCrits is null.
            if (idxCrits != null)
            {
                DBManager.AddParameters(qryLocations, idxCrits, dbFields);
                for (int i = 0; i < idxCrits.Length; i++)
                {
                    switch (idxCrits[i])
                    {
                        // Each parameter is matched by position i to idxCrits[i], the order in
                        // which AddParameters was given the indexes.
                        case FLD_SBCATEG: qryLocations.Parameters[i].Value = cloc.sb.CategoryCode; break;
                        case FLD_SBHEADER: qryLocations.Parameters[i].Value = cloc.sb.Header; break;
                        case FLD_SBBOXNO: qryLocations.Parameters[i].Value = cloc.sb.no; break;
                        case FLD_SBROWNO: qryLocations.Parameters[i].Value = cloc.sb.row; break;
                        default: break;
                    }
                }
            }
            lock (_dbMan.CardsDBLock)
            {
                try
                {

                    using (SqlCeDataReader readLocs = qryLocations.ExecuteReader())
                    {
                        while (readLocs.Read())
                        {
                            CardLocation locc = new CardLocation();
                            // Copies the filter location name into every result row when cloc is
                            // given.
                            if (cloc != null)
                            {
                                locc.sb.SBLocation = cloc.sb.SBLocation;
                            }
                            int idx = 0;
                            // Group columns occupy ordinals 0 to n-1 in idxFldGroup order; idx
                            // ends at n, where the sums begin.
                            for (; idx < idxFldGroup.Length; idx++)
                            {
                                switch(idxFldGroup[idx])
                                {
                                    case FLD_SBCATEG:locc.sb.CategoryCode = readLocs.GetString(idx);
                                        break;
                                    case FLD_SBHEADER: locc.sb.Header = readLocs.GetString(idx);
                                        break;
                                    case FLD_SBBOXNO: locc.sb.no = readLocs.GetInt32(idx);
                                        break;
                                    // SBRowNo is a SmallInt column, hence GetInt16.
                                    case FLD_SBROWNO:locc.sb.row = readLocs.GetInt16(idx);
                                        break;
                                    case FLD_SBLETTER: locc.sb.separator = readLocs.GetString(idx);
                                        break;
                                }
                            }

                            // The eleven sums follow the group columns in select order; with two
                            // group columns, sDOC is ordinal 2 and sEBA is 12.
                            locc.nDOC = readLocs.GetInt32(idx++);
                            locc.nASK = readLocs.GetInt32(idx++);
                            locc.nRDY = readLocs.GetInt32(idx++);
                            locc.nBUY = readLocs.GetInt32(idx++);
                            locc.nAUC = readLocs.GetInt32(idx++);
                            locc.nSLD = readLocs.GetInt32(idx++);
                            locc.nNOT = readLocs.GetInt32(idx++);
                            locc.nDEL = readLocs.GetInt32(idx++);
                            locc.nSHP = readLocs.GetInt32(idx++);
                            locc.nEBF = readLocs.GetInt32(idx++);
                            locc.nEBA = readLocs.GetInt32(idx++);

                            locCounts.Add(locc);
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    log.Error("ERREUR", ex);
                }
            }
            // Rows read before a logged failure are still returned; no matching rows give an empty
            // array.
            return locCounts.ToArray();
        }

    }

}
