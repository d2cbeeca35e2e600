/*
 * Adds link rows to the "GroupsCards" table, each row tying one card guid to one group guid. It
 * shares the DBManager's connection. The insert command is built on the first call, reused
 * afterwards, and released by Dispose.
 */
using Valrovex.PelritixLib;
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace Valrovex.DB
{
	public class KdbGroupsCards : IDisposable
	{
		const string TABLENAME = "GroupsCards";

		const int FLD_ID = 0;
		const int FLD_GUIDGROUP = 1;
		const int FLD_GUIDCARD = 2;

		SqlCeConnection _sqlCnx = null;
		SqlCeCommand _cmdInsertGroupsCards = null;
		DBManager _dbMan = null;
		/// <summary>
		/// Column name, SQL type and a length value per column, in FLD_* order, used to build the
		/// insert command's parameters.
		/// </summary>
		KdbFields[] dbFields = new KdbFields[]
		{
			new KdbFields("id", SqlDbType.Int,0),
			new KdbFields("GuidGroup", SqlDbType.NChar, 36),
			new KdbFields("GuidCard", SqlDbType.NChar, 36)
		};

		public KdbGroupsCards(DBManager dbMan)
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
			if (disposing && _cmdInsertGroupsCards != null)
			{
				_cmdInsertGroupsCards.Dispose();
			}
		}


		private void CreateInsertCommand()
		{
			int[] flds = new int[]{FLD_GUIDGROUP , FLD_GUIDCARD };
			_cmdInsertGroupsCards = DBManager.CreateInsertCommand(_sqlCnx, TABLENAME, flds, dbFields);
		}

		public void InsertGroupCard(Card c)
		{
			if (_cmdInsertGroupsCards == null)
			{
				CreateInsertCommand();
			}

			// Parameter 0 is GuidGroup and parameter 1 is GuidCard, following the flds order in
			// CreateInsertCommand. Both are stored as GUID strings.
			_cmdInsertGroupsCards.Parameters[0].Value = c.groupGuid.ToString();
			_cmdInsertGroupsCards.Parameters[1].Value = c.guid.ToString();

			_cmdInsertGroupsCards.ExecuteNonQuery();
		}
	}
}
