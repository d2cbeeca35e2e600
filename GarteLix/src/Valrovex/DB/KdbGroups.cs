/*
 * Stores and reads card groups in the SQL Server Compact "Groups" table, and queries the
 * "GroupsCards" link table that ties cards to groups. Every method works on the one connection
 * taken from the DBManager. Inserts reuse a single parameterised command that is built on first
 * use and released by Dispose. Most reads and updates hold the DBManager's CardsDBLock, and they
 * log a SqlCeException instead of throwing it, returning an empty or default result. UpdateGroups
 * deletes a group once no link row in GroupsCards points to it any more.
 */
using Valrovex.PelritixLib;
using log4net;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Reflection;

namespace Valrovex.DB
{
	public class KdbGroups : IDisposable
	{
		const string TABLENAME = "Groups";

		/// <summary>
		/// Column positions in the Groups table. They match the order of dbFields, so FLD_x indexes
		/// dbFields directly.
		/// </summary>
		const int FLD_ID = 0;
		const int FLD_GUID = 1;
		const int FLD_DTCREATE = 2;
		const int FLD_DTMODIF = 3;
		const int FLD_TYPE = 4;
		const int FLD_STATUS = 5;
		const int FLD_DOCUMENTED = 6;
		const int FLD_FOWARDINFO = 7;
		const int FLD_DESCRIPTION = 8;
		const int FLD_YEAR = 9;
		const int FLD_MONTH = 10;
		const int FLD_DAY = 11;
		const int FLD_USERNOTES = 12;

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		SqlCeConnection _sqlCnx = null;
		DBManager _dbMan = null;
		/// <summary>
		/// Built by CreateInsertCommand on the first InsertGroup call, then reused for every insert
		/// until Dispose.
		/// </summary>
		SqlCeCommand _cmdInsertGroup = null;

		/// <summary>
		/// Column name, SQL type and a length value for each column, in FLD_* order;
		/// DBManager.CreateInsertCommand reads it to build the insert parameters.
		/// </summary>
		KdbFields[] dbFields = new KdbFields[]
		{
			new KdbFields("id", SqlDbType.Int,0),
			new KdbFields("Guid", SqlDbType.NChar, 36),
			new KdbFields("DtCreate", SqlDbType.DateTime, 0),
			new KdbFields("DtModif", SqlDbType.DateTime, 0),
			new KdbFields("Type", SqlDbType.NChar, 3),
			new KdbFields("Status", SqlDbType.NChar, 3),
			new KdbFields("Documented", SqlDbType.Int, 3),
			new KdbFields("FowardInfo", SqlDbType.NVarChar, 48),
			new KdbFields("Description", SqlDbType.NVarChar, 1048),
			new KdbFields("Year", SqlDbType.SmallInt, 0),
			new KdbFields("Month", SqlDbType.SmallInt, 0 ),
			new KdbFields("Day", SqlDbType.SmallInt, 0 ),
			new KdbFields("UserNotes", SqlDbType.NVarChar, 4000 )
		};

		/// <summary>
		/// Shares the manager's open connection rather than opening its own, so the manager must
		/// outlive this object.
		/// </summary>
		public KdbGroups(DBManager dbMan)
		{
			_dbMan = dbMan;
			_sqlCnx = dbMan.SqlCnx;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && _cmdInsertGroup != null)
			{
				_cmdInsertGroup.Dispose();
			}
		}


		/// <summary>
		/// Writes one Groups row and returns the scan day as an eight-digit yyyyMMdd string. The
		/// scan day fills Year, Month and Day, while DtCreate comes from the group itself.
		/// </summary>
		public string InsertGroup(GroupOfCards g, SqlCeTransaction trans, DateTime dtScanDay)
		{
			if (_cmdInsertGroup == null)
			{
				CreateInsertCommand();
			}

			// Parameter indexes are the FLD_* value minus one, because id is left out of the
			// insert. Index 0 is Guid and index 11 is UserNotes.
			_cmdInsertGroup.Parameters[0].Value = g.guid.ToString();
			_cmdInsertGroup.Parameters[1].Value = g.UtcDtCreate;
			// DtModif is stamped with the current UTC time, not a value taken from the group.
			_cmdInsertGroup.Parameters[2].Value = DateTime.UtcNow;
			_cmdInsertGroup.Parameters[3].Value = g.type;
			_cmdInsertGroup.Parameters[4].Value = g.status;
			_cmdInsertGroup.Parameters[5].Value = g.Documented;
			_cmdInsertGroup.Parameters[6].Value = g.fowardInfo;
			_cmdInsertGroup.Parameters[7].Value = g.Description;
			_cmdInsertGroup.Parameters[8].Value = dtScanDay.Year;
			_cmdInsertGroup.Parameters[9].Value = dtScanDay.Month;
			// FLD_MONTH is 10, which is the Day slot under the minus-one mapping, and FLD_DAY is
			// 11, the UserNotes slot, so a new group starts with no notes.
			_cmdInsertGroup.Parameters[FLD_MONTH].Value = dtScanDay.Day;
			_cmdInsertGroup.Parameters[FLD_DAY].Value = System.DBNull.Value;

			// The transaction is attached only when one is given, which lets this call join a
			// caller's larger batch of inserts.
			if (trans != null)
			{
				_cmdInsertGroup.Transaction = trans;
			}
			_cmdInsertGroup.ExecuteNonQuery();
			return dtScanDay.ToString("yyyyMMdd");
		}

		private void CreateInsertCommand()
		{
			// Every column except id, in table order. This order fixes the parameter indexes that
			// InsertGroup uses.
			int[] flds = new int[]{FLD_GUID , FLD_DTCREATE ,FLD_DTMODIF , FLD_TYPE , FLD_STATUS ,
							FLD_DOCUMENTED ,FLD_FOWARDINFO ,FLD_DESCRIPTION ,FLD_YEAR ,FLD_MONTH,FLD_DAY,FLD_USERNOTES };
			_cmdInsertGroup = DBManager.CreateInsertCommand(_sqlCnx, TABLENAME, flds, dbFields);
		}

		/// <summary>
		/// Returns null when no row has this guid or when the query fails.
		/// </summary>
		public GroupOfCards ReadGroup(string guid)
		{
			GroupOfCards group = null;
			lock (_dbMan.CardsDBLock)
			{
				try
				{
					string query = "Select * From Groups Where Guid=@Guid";
					using (SqlCeCommand cmd = new SqlCeCommand(query, _sqlCnx))
					{
						SqlCeParameter param = new SqlCeParameter("@Guid", SqlDbType.NChar, 36);
						cmd.Parameters.Add(param);
						cmd.Parameters[0].Value = guid;

						using (SqlCeDataReader rdr = cmd.ExecuteReader())
						{
							if (rdr.Read())
							{
								group = new GroupOfCards();
								// The guid comes from the argument, not the column. A string that
								// is not a GUID makes Guid.Parse throw a FormatException, which
								// the SqlCeException handler does not catch.
								group.guid = Guid.Parse(guid);
								group.type = rdr.GetString(rdr.GetOrdinal("Type"));
								group.status = rdr.GetString(rdr.GetOrdinal("Status"));
								group.fowardInfo = rdr.GetString(rdr.GetOrdinal("FowardInfo"));
								group.Description = rdr.GetString(rdr.GetOrdinal("Description"));
								int fldUserNotes = rdr.GetOrdinal("UserNotes");
								// UserNotes may be NULL in the table, for example after an insert,
								// so it maps to null instead of calling GetString.
								group.UserNotes = rdr[fldUserNotes] == DBNull.Value ? null : rdr.GetString(fldUserNotes);
								group.year = rdr.GetInt16(rdr.GetOrdinal("Year"));
								group.month = rdr.GetInt16(rdr.GetOrdinal("Month"));
								group.day = rdr.GetInt16(rdr.GetOrdinal("Day"));
							}
						}
					}
				}
				catch (SqlCeException e)
				{
					log.Error("Read Group Error", e);
					// Drops any partly filled group so that callers never receive half-read data.
					group = null;
				}
			}
			return group;
		}

		// Lecture des guids des groupes crées à une certaine date
		public Guid[] GetGroupsGuidsFromDate(DateTime dt)
		{
			List<Guid> lstGuids = new List<Guid>();

			lock (_dbMan.CardsDBLock)
			{
				try
				{
					// A half-open window [dt, dt+1 day) on DtCreate. With dt at midnight it covers
					// that calendar day; with dt at noon it covers noon to noon the next day.
					string query = "Select Guid From Groups Where DtCreate>=@dt And DtCreate<@dtNext";
					using (SqlCeCommand cmd = new SqlCeCommand(query, _sqlCnx))
					{
						SqlCeParameter param = new SqlCeParameter("@dt", SqlDbType.DateTime);
						param.Value = dt;
						cmd.Parameters.Add(param);
						SqlCeParameter param2 = new SqlCeParameter("@dtNext", SqlDbType.DateTime);
						param2.Value = dt.AddDays(1);
						cmd.Parameters.Add(param2);

						using (SqlCeDataReader rdr = cmd.ExecuteReader())
						{
							while (rdr.Read())
							{
								lstGuids.Add(new Guid(rdr.GetString(0)));
							}
						}
					}
				}
				catch (SqlCeException e)
				{
					log.Error("GetGroupsGuidsFromDate Error", e);
				}

			}
			// An empty array means either no match or a logged query error.
			return lstGuids.ToArray();
		}

		// Lecture des UserNotes d'un groupe
		public string ReadUserNotes(string guid)
		{
			string userNotes = null;
			lock (_dbMan.CardsDBLock)
			{
				try
				{
					string query = "Select UserNotes From Groups Where Guid=@Guid";
					using (SqlCeCommand cmd = new SqlCeCommand(query, _sqlCnx))
					{
						SqlCeParameter param = new SqlCeParameter("@Guid", SqlDbType.NChar, 36);
						cmd.Parameters.Add(param);
						cmd.Parameters[0].Value = guid;

						using (SqlCeDataReader rdr = cmd.ExecuteReader())
						{
							if (rdr.Read())
							{
								// Null covers three cases: no matching group, a NULL column, or a
								// failed query.
								userNotes = rdr[0] == DBNull.Value ? null : rdr.GetString(0);
							}
						}
					}
				}
				catch (SqlCeException e)
				{
					log.Error("Read Group UserNotes Error", e);
				}
			}
			return userNotes;
		}

		/// <summary>
		/// Updating a guid that matches no row changes nothing and reports nothing.
		/// </summary>
		public void SaveUserNotes(string guid, string note)
		{
			lock (_dbMan.CardsDBLock)
			{
				try
				{
					string query = "UPDATE Groups SET UserNotes=@UserNotes Where Guid=@Guid";
					using (SqlCeCommand cmd = new SqlCeCommand(query, _sqlCnx))
					{
						SqlCeParameter param = new SqlCeParameter("@Guid", SqlDbType.NChar, 36);
						cmd.Parameters.Add(param);
						cmd.Parameters[0].Value = guid;
						SqlCeParameter param2 = new SqlCeParameter("@UserNotes", SqlDbType.NVarChar);
						// A null note becomes DBNull, which clears the stored notes.
						if (note == null)
						{
							param2.Value = System.DBNull.Value;
						}
						else
						{
							param2.Value = note;
						}
						cmd.Parameters.Add(param2);

						cmd.ExecuteNonQuery();
					}
				}
				catch (SqlCeException e)
				{
					log.Error("SaveUserNotes Error", e);
				}
			}
		}

		/// <summary>
		/// Returns one entry per scan day that has groups, with its group count, newest day first.
		/// An error yields what was read so far.
		/// </summary>
		public GroupYearMonthDay[] GetYearMonthDayGroups()
		{
			List<GroupYearMonthDay> year_month_day_list = new List<GroupYearMonthDay>();
			string query = @"SELECT Year, Month, Day, Count(*) as cnt
	FROM Groups
	GROUP BY  Year, Month, Day
	ORDER BY  Year desc, Month desc, Day desc";

			lock (_dbMan.CardsDBLock)
			{
				using (SqlCeCommand cmd = new SqlCeCommand(query, _sqlCnx))
				{
					try
					{
						using (SqlCeDataReader rdr = cmd.ExecuteReader())
						{

							while (rdr.Read())
							{
								GroupYearMonthDay ymd = new GroupYearMonthDay();
								// GetInt16 requires Year, Month and Day to be smallint columns,
								// matching dbFields.
								ymd.year = rdr.GetInt16(0);
								ymd.month = rdr.GetInt16(1);
								ymd.day = rdr.GetInt16(2);
								ymd.cnt = rdr.GetInt32(3);
								year_month_day_list.Add(ymd);
							}
						}
					}
					catch (SqlCeException e)
					{
						log.Error("ERREUR", e);
					}
				}
			}

			return year_month_day_list.ToArray();
		}

		/// <summary>
		/// Returns Guid.Empty when the card has no link row, when the stored value does not parse,
		/// or when the query fails.
		/// </summary>
		public Guid GetGroupGuidFromCardGuid(string GuidCard)
		{
			Guid retVal = Guid.Empty;

			string query = "Select GuidGroup From GroupsCards Where GuidCard=@GuidCard";
			try
			{
				SqlCeCommand cmd = new SqlCeCommand(query, _sqlCnx);
				cmd.Parameters.Add("@GuidCard", SqlDbType.NChar, 36).Value = GuidCard;
				using (SqlCeDataReader rdr = cmd.ExecuteReader())
				{
					if (rdr.Read())
					{
						// If several link rows exist, only the first one the reader returns is
						// used.
						Guid.TryParse(rdr.GetString(0), out retVal);
					}
				}
			}
			catch (SqlCeException e)
			{
				log.Error("GetGroupGuidFromCardGuid", e);
			}
			return retVal;
		}

		/// <summary>
		/// Deletes every link row for the card. The group row itself stays, and UpdateGroups
		/// removes it once it is empty.
		/// </summary>
		public void RemoveCardFromGroup(string GuidCard)
		{
			string query = "Delete From GroupsCards Where GuidCard=@GuidCard";
			try
			{
				SqlCeCommand cmd = new SqlCeCommand(query, _sqlCnx);
				cmd.Parameters.Add("@GuidCard", SqlDbType.NChar, 36).Value = GuidCard;
				cmd.ExecuteNonQuery();
			}
			catch (SqlCeException e)
			{
				log.Error("RemoveCardFromGroup", e);
			}
		}

		/// <summary>
		/// Counts card statuses across the group and records image details of one card. A group
		/// with no cards returns an untouched GroupStatus.
		/// </summary>
		public GroupStatus GetCardsGroupStatus(string groupGuid)
		{
			GroupStatus grpStatus = new GroupStatus();

			bool firstLoop = true;

			string query = @"select c.Status, c.Guid, c.ImageFolder, c.RotRecto FROM Cards c INNER JOIN GroupsCards gc ON gc.GuidCard = c.Guid WHERE gc.GuidGroup=@GuidGroup;";
			lock (_dbMan.CardsDBLock)
			{
				try
				{
					SqlCeCommand cmd = new SqlCeCommand(query, _sqlCnx);
					cmd.Parameters.Add("@GuidGroup", SqlDbType.NChar, 36).Value = groupGuid;
					using (SqlCeDataReader rdr = cmd.ExecuteReader())
					{
						while (rdr.Read())
						{
							// A NULL status is passed on as null so the counter can still count
							// it.
							string sts = rdr[0] == DBNull.Value ? null : rdr.GetString(0);
							grpStatus.cloc.AjustCounter(sts);
							// The query has no ORDER BY, so the "first" card is whichever row the
							// reader returns first.
							if (firstLoop)
							{
								firstLoop = false;
								grpStatus.FirstImgGuid = rdr.GetString(1);
								grpStatus.FirstImgSubFolder = rdr.GetString(2);
								grpStatus.FirstImgRotRecto = rdr.GetInt16(3);
							}
						}
					}
					cmd.Dispose();
				}
				catch (SqlCeException e)
				{
					log.Error("GetCardsGroupStatus", e);
				}
			}
			return grpStatus;
		}

		/// <summary>
		/// Vérifie quels groupes sont orphelins, les détruits s'ils ne contiennent plus de cartes
		/// </summary>
		/// <param name="groups">Liste des groupes associés aux cartes supprimées</param>
		public void UpdateGroups(List<Guid> groups)
		{
			// The lock is held for the whole list, so no other locked reader sees a group between
			// its check and its deletion.
			lock (_dbMan.CardsDBLock)
			{
				foreach (Guid guidGroup in groups)
				{
					try
					{
						bool foundRow = false;
						// Only tests whether any link row exists; "top 1 1" avoids reading actual
						// data.
						using (SqlCeCommand cmd = new SqlCeCommand("Select top 1 1 from GroupsCards Where GuidGroup=@GuidGroup", _sqlCnx))
						{
							cmd.Parameters.Add("@GuidGroup", SqlDbType.NChar, 36).Value = guidGroup.ToString();
							using (SqlCeDataReader rdr = cmd.ExecuteReader())
							{
								if (rdr.Read())
								{
									foundRow = true;
								}
							}
						}
						if (!foundRow)
						{
							using (SqlCeCommand cmd = new SqlCeCommand("Delete from Groups where Guid=@Guid", _sqlCnx))
							{
								cmd.Parameters.Add("@Guid", SqlDbType.NChar, 36).Value = guidGroup.ToString();
								cmd.ExecuteNonQuery();
							}
						}
					}
					catch (SqlCeException e)
					{
						// A failure on one group is logged and the loop moves on to the remaining
						// groups.
						log.Error("UpdateGroups", e);
					}
				}
			}
		}
	}
}
