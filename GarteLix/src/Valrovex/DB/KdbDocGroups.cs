/*
 * Stores and reads document group records in a SQL Server Compact database, in either the
 * DocGroups table or, when the documenter or documentalist flag is set, a table whose name gets a
 * "D" prefix (DDocGroups). Each public method takes the DBManager's CardsDBLock, runs one
 * parameterized command on the shared connection, and turns a row into a DocGroups or WebDocGroup
 * object, or the reverse. The FLD_ constants index both the dbFields schema array and reader
 * column ordinals, so the SELECT lists must keep that column order. A SqlCeException is logged and
 * swallowed, and the method then returns a default such as null, false or a partial list.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Valrovex.CommLib;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;

using Valrovex.PelritixLib;

namespace Valrovex.DB
{
	/// <summary>
	/// Data-access wrapper for one DBManager; it holds no resources of its own, so disposing it
	/// does not close the connection taken from the manager.
	/// </summary>
	public class KdbDocGroups : System.IDisposable
	{
		readonly static log4net.ILog log =
			log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		const string TABLENAME = "DocGroups";

		/// <summary>
		/// Column positions shared by dbFields and by the readers; FLD_ID through FLD_CNTPRODUCTS
		/// match the order of the SELECT lists below, and FLD_LSTCARDS through FLD_SELLERNAME match
		/// the extra columns that GetDocGroup appends.
		/// </summary>
		const int FLD_ID = (0);
		const int FLD_DTCREATE = (1);
		const int FLD_DTTRANS = (2);
		const int FLD_DTLOCK = (3);
		const int FLD_DTDONE = (4);
		const int FLD_DESCRIPTION = (5);
		const int FLD_FORWARDINFO = (6);
		const int FLD_TYPE = (7);
		const int FLD_STATUS = (8);
		const int FLD_CNTCARDS = (9);
		const int FLD_CNTPRODUCTS = (10);
		const int FLD_LSTCARDS = (11);
		const int FLD_DOCCNT = (12);
		const int FLD_SELLERID = (13);
		const int FLD_SELLERNAME = (14);

		/// <summary>
		/// Captured from the manager at construction; SaveDocGroup reassigns it from _dbMan.SqlCnx,
		/// so every later call on this instance uses that connection.
		/// </summary>
		private SqlCeConnection _sqlCnx;

		DBManager _dbMan;

		/// <summary>
		/// Each entry gives the column name, SQL type and size (0 where the type has no length),
		/// and its position must equal the matching FLD_ constant because CreateInsertCommand is
		/// handed indices into this array.
		/// </summary>
		KdbFields[] dbFields = new KdbFields[]	//	List of fields : Also performs creation order
		{
			new KdbFields("Id",				                SqlDbType .UniqueIdentifier	,      0), // FLD_ID
			new KdbFields("DtCreate",				        SqlDbType .DateTime			,      0), // FLD_DTCREATE
			new KdbFields("DtTrans",				        SqlDbType .DateTime			,      0), // FLD_DTTRANS
			new KdbFields("DtLock",				            SqlDbType .DateTime			,      0), // FLD_DTLOCK
			new KdbFields("DtDone",				            SqlDbType .DateTime			,      0), // FLD_DTDONE
			new KdbFields("Description",			        SqlDbType .NVarChar			,   1048), // FLD_DESCRIPTION
			new KdbFields("ForwardInfo",			        SqlDbType .NVarChar			,     48), // FLD_FORWARDINFO
			new KdbFields("Type",     			            SqlDbType .NVarChar			,     16), // FLD_TYPE
			new KdbFields("Status",     			        SqlDbType .NVarChar			,     16), // FLD_STATUS
			new KdbFields("NbCards",			            SqlDbType .Int 				,      0), // FLD_CNTCARDS
			new KdbFields("NbProducts",			            SqlDbType .Int 				,      0), // FLD_CNTPRODUCTS
			new KdbFields("LstCards",			            SqlDbType .NText			,      0), // FLD_LSTCARDS
			new KdbFields("DocCnt",			                SqlDbType .Int 				,      0), // FLD_DOCCNT
			new KdbFields("SellerId",			            SqlDbType .UniqueIdentifier	,      0), // FLD_SELLERID
			new KdbFields("SellerName",			            SqlDbType .NVarChar			,    128), // FLD_SELLERNAME
		};

		public KdbDocGroups ( DBManager dbMan)
		{
		    _dbMan  = dbMan;
			_sqlCnx = dbMan.SqlCnx;
		}

		public void Dispose ()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Empty because the instance owns nothing that needs releasing.
		/// </summary>
		protected virtual void Dispose(bool disposing) { }



		/// <summary>
		/// Inserts a new group row; IsDocumenter picks the D-prefixed table and adds the seller
		/// columns. Dates other than DtCreate and the DocCnt column are left out of the insert.
		/// </summary>
		public void CreateNewDocGroup(DocGroups Dg, bool IsDocumenter)
		{
			int[]	fld;
			if (IsDocumenter)
			{
				// Indices into dbFields; the insert command's parameters follow this order, so
				// parameter 0 is Id, parameter 8 is LstCards, and parameters 9 and 10 are SellerId
				// and SellerName.
				fld = new int[]
				{
					FLD_ID,
					FLD_DTCREATE,
					FLD_DESCRIPTION,
					FLD_FORWARDINFO,
					FLD_TYPE,
					FLD_STATUS,
					FLD_CNTCARDS,
					FLD_CNTPRODUCTS,
					FLD_LSTCARDS,
					FLD_SELLERID,
					FLD_SELLERNAME,
				};
			}
			else
			{
				// Same list without the seller columns, so only parameters 0 to 8 exist and
				// indices 9 and 10 must not be touched on this path.
				fld = new int[]
				{
					FLD_ID,
					FLD_DTCREATE,
					FLD_DESCRIPTION,
					FLD_FORWARDINFO,
					FLD_TYPE,
					FLD_STATUS,
					FLD_CNTCARDS,
					FLD_CNTPRODUCTS,
					FLD_LSTCARDS
				};
			}

			// Every method here takes this same lock object from the manager, so these calls are
			// serialized with any other code that locks CardsDBLock.
			lock (_dbMan.CardsDBLock)
			{
				try {            	
					using (SqlCeCommand cmd = DBManager.CreateInsertCommand(_sqlCnx, (IsDocumenter?"D":"") + TABLENAME, fld, dbFields)) {
            		    cmd.Parameters[0].Value = Dg.Id;
            		    cmd.Parameters[1].Value = Dg.DtCreate;
            		    cmd.Parameters[2].Value = Dg.Description;
            		    // An empty ForwardInfo is stored as NULL rather than as an empty string.
            		    cmd.Parameters[3].Value = DBManager.DBNullIfEmpty(Dg.ForwardInfo);
            		    cmd.Parameters[4].Value = Dg.Type;
            		    cmd.Parameters[5].Value = Dg.Status;
            		    cmd.Parameters[6].Value = Dg.NbCards;
            		    cmd.Parameters[7].Value = Dg.NbProducts;
            		    // Card ids are flattened to one comma-separated text value; the readers
            		    // split it back on commas.
            		    cmd.Parameters[8].Value = Dg.CSVCardsIds();
            		    if (IsDocumenter)
						{
            		    	cmd.Parameters[9].Value = Dg.SellerId;
            		    	// A null seller name must become DBNull.Value explicitly, because a
            		    	// parameter whose value is left null is not treated as a database
            		    	// NULL.
            		    	if (Dg.SellerName != null)
            		    	    cmd.Parameters[10].Value = Dg.SellerName;
            		    	else
            		    	    cmd.Parameters[10].Value = DBNull.Value;
						}
						cmd.ExecuteNonQuery();
					}
				}
				catch (SqlCeException err)
				{
					// Only SqlCeException is caught; the insert is then lost silently apart from
					// the log entry, and the caller gets no indication.
					log.Error("CreateNewDocGroup", err);
				}
			}
		}
		/// <summary>
		/// Inserts a WebDocGroup into DDocGroups with explicit named parameters instead of the
		/// dbFields helper. DtTrans is stamped with the current UTC time, and the seller columns
		/// are not written.
		/// </summary>
		public bool SaveDocGroup(WebDocGroup wdg)
		{
			bool	bRet = false;
			lock (_dbMan.CardsDBLock)
			{
				try {          
					// Re-reads the manager's connection before beginning the transaction, and this
					// also replaces the field used by the other methods.
					_sqlCnx = _dbMan.SqlCnx;
					using (_sqlCnx.BeginTransaction())
					{
						using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [DDocGroups] ([Id], [DtCreate], [DtTrans], [Description], [ForwardInfo], [Type], [Status], [NbCards], [NbProducts], [LstCards]) VALUES ( @Id, @DtCreate, @DtTrans, @Description, @ForwardInfo, @GType, @Status, @NbCards, @NbProducts, @LstCards);", _sqlCnx))
						{
							cmd.Parameters.Add(LittleDBHelp.CreateParameter("@Id",			SqlDbType.UniqueIdentifier	,0					,wdg.Id			));
							cmd.Parameters.Add(LittleDBHelp.CreateParameter("@DtCreate",	SqlDbType.DateTime			,0					,wdg.CreatedOn.DateTime		));
							cmd.Parameters.Add(LittleDBHelp.CreateParameter("@DtTrans",		SqlDbType.DateTime			,0					,DateTime.UtcNow	));
							cmd.Parameters.Add(LittleDBHelp.CreateParameter("@Description",	SqlDbType.NVarChar	   ,1048					,wdg.Description	));
							cmd.Parameters.Add(LittleDBHelp.CreateParameter("@ForwardInfo",	SqlDbType.NVarChar	   ,  48					,wdg.ForwardInfo	));
							cmd.Parameters.Add(LittleDBHelp.CreateParameter("@GType",		SqlDbType.NVarChar	   ,  16					,wdg.Type			));
            		    	cmd.Parameters.Add(LittleDBHelp.CreateParameter("@Status",		SqlDbType.NVarChar	   ,  16					,wdg.Status			));
							cmd.Parameters.Add(LittleDBHelp.CreateParameter("@NbCards",		SqlDbType.Int			,0					,wdg.TotalCards		));
							cmd.Parameters.Add(LittleDBHelp.CreateParameter("@NbProducts",	SqlDbType.Int			,0					,wdg.TotalProducts	));
							cmd.Parameters.Add(LittleDBHelp.CreateParameter("@LstCards",	SqlDbType.NText			,0					,wdg.CSVCardsIds()	));
							cmd.ExecuteNonQuery();
							// Set only after ExecuteNonQuery returns, so false means a
							// SqlCeException was logged. Other exception types are not caught and
							// propagate to the caller.
							bRet = true;
						}
					}
				}
				catch (SqlCeException err)
				{
					log.Error("SaveDocGroup", err);
				}
			}
			return bRet;
		}
		/// <summary>
		/// Returns all groups of one Type from the plain DocGroups table, without card lists or
		/// seller data. If a SqlCeException occurs mid-read, the rows read so far are still
		/// returned.
		/// </summary>
		public DocGroups[] GetDocGroups(string Type)
        {
            List<DocGroups>	_DocGroups = new List<DocGroups>();
			
			lock (_dbMan.CardsDBLock)
			{
				try {
					// Column order here must match FLD_ID through FLD_CNTPRODUCTS, because the
					// reader below uses those constants as ordinals.
					using (SqlCeCommand cmd = new SqlCeCommand("select Id, DtCreate, DtTrans, DtLock, DtDone, Description, ForwardInfo, [Type], Status, NbCards, NbProducts From DocGroups Where [Type]=@GType", _sqlCnx))
					{
						var	pType = new SqlCeParameter("@GType", SqlDbType.NVarChar,16);
						cmd.Parameters.Add(pType);
						cmd.Parameters[0].Value = Type;
						
						using (SqlCeDataReader rdr = cmd.ExecuteReader())
						{
							while (rdr.Read())
							{
								DocGroups	dg = new DocGroups(rdr.GetGuid(FLD_ID));
									dg.DtCreate 		= rdr.GetDateTime(FLD_DTCREATE);
									// DBNull.ToString() yields an empty string, so a NULL date
									// maps to DateTime.MinValue and a NULL text column maps to "".
									// A stored empty string also takes the "" branch.
									dg.DtTrans  		= (rdr[FLD_DTTRANS].ToString()     == "") ? DateTime.MinValue : rdr.GetDateTime(FLD_DTTRANS);
									dg.DtLock   		= (rdr[FLD_DTLOCK].ToString()      == "") ? DateTime.MinValue : rdr.GetDateTime(FLD_DTLOCK);
									dg.DtDone   		= (rdr[FLD_DTDONE].ToString()      == "") ? DateTime.MinValue : rdr.GetDateTime(FLD_DTDONE);
									dg.Description		= (rdr[FLD_DESCRIPTION].ToString() == "") ? ""		  : rdr.GetString(FLD_DESCRIPTION);
									dg.ForwardInfo		= (rdr[FLD_FORWARDINFO].ToString() == "") ? ""		  : rdr.GetString(FLD_FORWARDINFO);
									dg.Type     		= (rdr[FLD_TYPE].ToString()        == "") ? ""		  : rdr.GetString(FLD_TYPE);
									dg.Status   		= (rdr[FLD_STATUS].ToString()      == "") ? ""		  : rdr.GetString(FLD_STATUS);
									// The count columns are read with no NULL check, so these two
									// columns must hold a value in every row.
									dg.NbCards  		= rdr.GetInt32 (FLD_CNTCARDS);
									dg.NbProducts		= rdr.GetInt32 (FLD_CNTPRODUCTS);
								_DocGroups.Add(dg);
							}
						}
					}
				}
				catch (SqlCeException err)
				{
					log.Error("GetDocGroups", err);
				}
			}
			return _DocGroups.ToArray();
		}

		/// <summary>
		/// Same mapping as GetDocGroups, filtered on DtCreate with both bounds inclusive and sorted
		/// by creation date. For example, dtFrom 00:00 and dtTo 23:59:59 of one day return all of
		/// that day's groups up to that second.
		/// </summary>
		public DocGroups[] GetDocGroupsDate(DateTime dtFrom, DateTime dtTo)
        {
            List<DocGroups>	_DocGroups = new List<DocGroups>();
			
			lock (_dbMan.CardsDBLock)
			{
				try {
					using (SqlCeCommand cmd = new SqlCeCommand("select Id, DtCreate, DtTrans, DtLock, DtDone, Description, ForwardInfo, [Type], Status, NbCards, NbProducts From DocGroups Where DtCreate>=@DtFrom and DtCreate<=@DtTo Order By DtCreate", _sqlCnx))
					{
						var	pDtFrom = new SqlCeParameter("@DtFrom", SqlDbType.DateTime);
						cmd.Parameters.Add(pDtFrom);
						cmd.Parameters[0].Value = dtFrom;
						var	pDtTo = new SqlCeParameter("@DtTo", SqlDbType.DateTime);
						cmd.Parameters.Add(pDtTo);
						cmd.Parameters[1].Value = dtTo;
						
						using (SqlCeDataReader rdr = cmd.ExecuteReader())
						{
							while (rdr.Read())
							{
								DocGroups	dg = new DocGroups(rdr.GetGuid(FLD_ID));
									dg.DtCreate 		= rdr.GetDateTime(FLD_DTCREATE);
									dg.DtTrans  		= (rdr[FLD_DTTRANS].ToString()     == "") ? DateTime.MinValue : rdr.GetDateTime(FLD_DTTRANS);
									dg.DtLock   		= (rdr[FLD_DTLOCK].ToString()      == "") ? DateTime.MinValue : rdr.GetDateTime(FLD_DTLOCK);
									dg.DtDone   		= (rdr[FLD_DTDONE].ToString()      == "") ? DateTime.MinValue : rdr.GetDateTime(FLD_DTDONE);
									dg.Description		= (rdr[FLD_DESCRIPTION].ToString() == "") ? ""		  : rdr.GetString(FLD_DESCRIPTION);
									dg.ForwardInfo		= (rdr[FLD_FORWARDINFO].ToString() == "") ? ""		  : rdr.GetString(FLD_FORWARDINFO);
									dg.Type     		= (rdr[FLD_TYPE].ToString()        == "") ? ""		  : rdr.GetString(FLD_TYPE);
									dg.Status   		= (rdr[FLD_STATUS].ToString()      == "") ? ""		  : rdr.GetString(FLD_STATUS);
									dg.NbCards  		= rdr.GetInt32 (FLD_CNTCARDS);
									dg.NbProducts		= rdr.GetInt32 (FLD_CNTPRODUCTS);
								_DocGroups.Add(dg);
							}
						}
					}
				}
				catch (SqlCeException err)
				{
					// Logged under the GetDocGroups tag, so log entries from both queries share
					// one label.
					log.Error("GetDocGroups", err);
				}
			}
			return _DocGroups.ToArray();
		}
		/// <summary>
		/// Loads one group by Id, including its card list, and with IsDocumenter also DocCnt and
		/// the seller columns from the D-prefixed table. Returns null when no row matches or a
		/// SqlCeException is logged.
		/// </summary>
		public DocGroups GetDocGroup(Guid Id, bool IsDocumenter)
		{
			DocGroups	dg = null;
			
			lock (_dbMan.CardsDBLock)
			{
				try {
					// The documenter columns are appended after LstCards, so they land at ordinals
					// 12 to 14, which are FLD_DOCCNT, FLD_SELLERID and FLD_SELLERNAME.
					using (SqlCeCommand cmd = new SqlCeCommand("select Id, DtCreate, DtTrans, DtLock, DtDone, Description, ForwardInfo, [Type], Status, NbCards, NbProducts, LstCards " + (IsDocumenter?", DocCnt, SellerId, SellerName":"") + " From " + (IsDocumenter?"D":"") + "DocGroups Where Id=@Id",_sqlCnx))
					{
						var	pId = new SqlCeParameter("@Id", SqlDbType.UniqueIdentifier);
						cmd.Parameters.Add(pId);
						cmd.Parameters[0].Value = Id;
						
						using (SqlCeDataReader rdr = cmd.ExecuteReader())
						{
							if (rdr.Read())
							{
								dg = new DocGroups(rdr.GetGuid(FLD_ID));
								dg.DtCreate 		= rdr.GetDateTime(FLD_DTCREATE);
								dg.DtTrans  		= (rdr[FLD_DTTRANS].ToString()     == "") ? DateTime.MinValue : rdr.GetDateTime(FLD_DTTRANS);
								dg.DtLock   		= (rdr[FLD_DTLOCK].ToString()      == "") ? DateTime.MinValue : rdr.GetDateTime(FLD_DTLOCK);
								dg.DtDone   		= (rdr[FLD_DTDONE].ToString()      == "") ? DateTime.MinValue : rdr.GetDateTime(FLD_DTDONE);
								dg.Description		= (rdr[FLD_DESCRIPTION].ToString() == "") ? ""		  : rdr.GetString(FLD_DESCRIPTION);
								dg.ForwardInfo		= (rdr[FLD_FORWARDINFO].ToString() == "") ? ""		  : rdr.GetString(FLD_FORWARDINFO);
								dg.Type     		= (rdr[FLD_TYPE].ToString()        == "") ? ""		  : rdr.GetString(FLD_TYPE);
								dg.Status   		= (rdr[FLD_STATUS].ToString()      == "") ? ""		  : rdr.GetString(FLD_STATUS);
								dg.NbCards  		= rdr.GetInt32 (FLD_CNTCARDS);
								dg.NbProducts		= rdr.GetInt32 (FLD_CNTPRODUCTS);
								string	cardids = (rdr[FLD_LSTCARDS].ToString()     == "") ? ""	: rdr.GetString(FLD_LSTCARDS);
								// RemoveEmptyEntries drops empty pieces, so "a,,b," gives
								// ["a","b"] and a NULL or empty LstCards gives an empty list
								// rather than a list holding one empty string.
								string[]	clst = cardids.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
								dg.CardIds = new List<string>(); 
								dg.CardIds.AddRange(clst);
								if (IsDocumenter)
								{
									dg._DocCnt     		= rdr.GetInt32 (FLD_DOCCNT);
									// SellerId and SellerName are assigned only when the column is
									// non-NULL, so otherwise the DocGroups object keeps whatever
									// values its constructor set.
									if (rdr[FLD_SELLERID].ToString() != "")
										dg.SellerId = rdr.GetGuid(FLD_SELLERID);
									if (rdr[FLD_SELLERNAME].ToString() != "")
										dg.SellerName = rdr.GetString(FLD_SELLERNAME);
								}
							}
						}
					}
				}
				catch (SqlCeException err)
				{
					log.Error("GetDocGroup", err);
				}
			}
			return dg;
		}
		/// <summary>
		/// Builds a WebDocGroup for one group id, with card ids parsed into Guids. CreatedOn is not
		/// filled in, even though DtCreate is selected.
		/// </summary>
		public WebDocGroup ReadDocGroup(Guid DocGroupId, bool IsDocumentalist)
		{
			WebDocGroup	wdg = null;
			
			lock (_dbMan.CardsDBLock)
			{
				try {
					// This column order differs from the FLD_ layout (LstCards is at 5 and the
					// counts at 6 and 7), which is why the reads below use literal ordinals.
					using (SqlCeCommand cmd = new SqlCeCommand("select  DtCreate, Description, ForwardInfo, [Type], Status, LstCards, NbCards, NbProducts From " + (IsDocumentalist?"D":"") + "DocGroups Where Id=@Id",_sqlCnx))
					{
						var	pId = new SqlCeParameter("@Id", SqlDbType.UniqueIdentifier);
						cmd.Parameters.Add(pId);
						cmd.Parameters[0].Value = DocGroupId;
						
						using (SqlCeDataReader rdr = cmd.ExecuteReader())
						{
							if (rdr.Read())
							{
								wdg = new WebDocGroup();
								wdg.Id				= DocGroupId;
								// Description, Type, Status and LstCards are read with no NULL
								// check, unlike ForwardInfo, so a NULL in any of them makes
								// GetString throw.
								wdg.Description 	= rdr.GetString(1);
								wdg.ForwardInfo 	= rdr[2].ToString() == "" ? "" : rdr.GetString(2);
								wdg.Type		 	= rdr.GetString(3);
								wdg.Status		 	= rdr.GetString(4);
								wdg.TotalCards	 	= rdr.GetInt32 (6);
								wdg.TotalProducts 	= rdr.GetInt32 (7);
								string	cardids     = rdr.GetString(5);
								string[]	clst = cardids.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
								wdg.CardIds = new Guid[clst.Length];
								for (int i=0; i<clst.Length; i++)
								{
									// A piece that is not a valid Guid makes the Guid constructor
									// throw a FormatException, which the SqlCeException handler
									// does not catch, so it reaches the caller.
									wdg.CardIds[i] = new Guid(clst[i]);
								}
							}
						}
					}
				}
				catch (SqlCeException err)
				{
					log.Error("ReadDocGroup", err);
				}
			}
			return wdg;
		}
		/// <summary>
		/// Writes dg.Status and, depending on the new status, one extra column. The passed object's
		/// date is updated before the command runs, so it keeps the new timestamp even if the
		/// update fails.
		/// </summary>
		public void UpdateGroupStatus(DocGroups dg, bool IsDocumenter)
		{
			lock (_dbMan.CardsDBLock)
			{
				try {
					using (_sqlCnx.BeginTransaction())
					{
						string	DtFld = "";
						SqlCeParameter	pDtLock = null;
						SqlCeParameter	pDtDone = null;
						// Lock and Done each stamp their own date column with the current UTC
						// time. Any other status that is not the Images + "0" case updates only
						// Status.
						if (dg.Status == DocGroupStatus.Lock)
						{
							dg.DtLock = DateTime.UtcNow;
							DtFld = ", [DtLock]=@DtLock";
							pDtLock = new SqlCeParameter("@DtLock", SqlDbType.DateTime);
							pDtLock.Value = dg.DtLock;
							
						}
						else if (dg.Status == DocGroupStatus.Done)
						{
							dg.DtDone = DateTime.UtcNow;
							DtFld = ", [DtDone]=@DtDone";
							pDtDone = new SqlCeParameter("@DtDone", SqlDbType.DateTime);
							pDtDone.Value = dg.DtDone;
						}
						else if (dg.Status == DocGroupStatus.Images + "0")
						{
							// For a status equal to DocGroupStatus.Images followed by "0", the
							// group's Type is also set to the literal 'IMG'; no parameter is
							// needed because the value is fixed.
							DtFld = ", [Type]='IMG'";
						}
						using (SqlCeCommand cmd = new SqlCeCommand("UPDATE " + (IsDocumenter?"D":"") + "DocGroups SET [Status]=@Status" + DtFld + " Where Id=@Id", _sqlCnx))
						{
							var	sp = new SqlCeParameter("@Status", SqlDbType.NVarChar,16);
							sp.Value = dg.Status;
							cmd.Parameters.Add(sp);
							// Only the date parameter that matches the SET clause built above is
							// added, so the command text and the parameter set stay consistent.
							if (pDtLock != null) cmd.Parameters.Add(pDtLock);
							if (pDtDone != null) cmd.Parameters.Add(pDtDone);
							var	pId = new SqlCeParameter("@Id", SqlDbType.UniqueIdentifier);
							pId.Value = dg.Id;
							cmd.Parameters.Add(pId);
							cmd.ExecuteNonQuery();
						}
					}
				}
				catch (SqlCeException err)
				{
					log.Error("UpdateGroupStatus", err);
				}
			}
		}
		/// <summary>
		/// Sets DocCnt on the DDocGroups table only, since the plain DocGroups table has no such
		/// column in the insert path. An unknown id updates no rows and raises no error.
		/// </summary>
		public void UpdateDocCnt(Guid GrpId, int DocCnt)
		{
			lock (_dbMan.CardsDBLock)
			{
				try {
					using (_sqlCnx.BeginTransaction())
					{
						using (SqlCeCommand cmd = new SqlCeCommand("UPDATE DDocGroups SET [DocCnt]=@DocCnt Where Id=@Id", _sqlCnx))
						{
							var	pLstCardIds = new SqlCeParameter("@DocCnt", SqlDbType.Int);
							pLstCardIds.Value = DocCnt;
							cmd.Parameters.Add(pLstCardIds);
							var	pGrpId = new SqlCeParameter("@Id", SqlDbType.UniqueIdentifier);
							pGrpId.Value = GrpId;
							cmd.Parameters.Add(pGrpId);
							cmd.ExecuteNonQuery();
						}
					}
				}
				catch (SqlCeException err)
				{
					log.Error("UpdateDocCnt", err);
				}
			}
		}
		/// <summary>
		/// Rewrites Status, Description and the comma-separated card list for one group. It differs
		/// from UpdateGroupCards only in also replacing Description, and it returns false only when
		/// a SqlCeException was logged.
		/// </summary>
		public bool RepairGroupCards(WebDocGroup wdg, bool IsDocumenter)
		{
			bool	bRet = false;
			lock (_dbMan.CardsDBLock)
			{
				try {
					using (_sqlCnx.BeginTransaction())
					{
						using (SqlCeCommand cmd = new SqlCeCommand("UPDATE " + (IsDocumenter?"D":"") + "DocGroups SET [Status]=@Status, [Description]=@Description, [LstCards]=@LstCards Where Id=@Id", _sqlCnx))
						{
							var	pStatus = new SqlCeParameter("@Status", SqlDbType.NVarChar, 16);
							pStatus.Value = wdg.Status;
							cmd.Parameters.Add(pStatus);
							
							var	pDescription = new SqlCeParameter("@Description", SqlDbType.NVarChar, 1048);
							pDescription.Value = wdg.Description;
							cmd.Parameters.Add(pDescription);
							
							// The whole card list is replaced, not merged: the stored value
							// becomes exactly wdg.CSVCardsIds().
							var	pLstCardIds = new SqlCeParameter("@LstCards", SqlDbType.NText);
							pLstCardIds.Value = wdg.CSVCardsIds();
							cmd.Parameters.Add(pLstCardIds);
							
							var	pGrpId = new SqlCeParameter("@Id", SqlDbType.UniqueIdentifier);
							pGrpId.Value = wdg.Id;
							cmd.Parameters.Add(pGrpId);
							cmd.ExecuteNonQuery();
							bRet = true;
						}
					}
				}
				catch (SqlCeException err)
				{
					log.Error("RepairGroupCards", err);
				}
			}
			return bRet;
		}
		/// <summary>
		/// Replaces Status and the card list while leaving Description untouched. The result is
		/// true even when no row has that Id, because the affected-row count is not checked.
		/// </summary>
		public bool UpdateGroupCards(WebDocGroup wdg, bool IsDocumenter)
		{
			bool	bRet = false;
			lock (_dbMan.CardsDBLock)
			{
				try {
					using (_sqlCnx.BeginTransaction())
					{
						using (SqlCeCommand cmd = new SqlCeCommand("UPDATE " + (IsDocumenter?"D":"") + "DocGroups SET [Status]=@Status, [LstCards]=@LstCards Where Id=@Id", _sqlCnx))
						{
							var	pStatus = new SqlCeParameter("@Status", SqlDbType.NVarChar, 16);
							pStatus.Value = wdg.Status;
							cmd.Parameters.Add(pStatus);
							
							var	pLstCardIds = new SqlCeParameter("@LstCards", SqlDbType.NText);
							pLstCardIds.Value = wdg.CSVCardsIds();
							cmd.Parameters.Add(pLstCardIds);
							
							var	pGrpId = new SqlCeParameter("@Id", SqlDbType.UniqueIdentifier);
							pGrpId.Value = wdg.Id;
							cmd.Parameters.Add(pGrpId);
							cmd.ExecuteNonQuery();
							bRet = true;
						}
					}
				}
				catch (SqlCeException err)
				{
					log.Error("UpdateGroupCards", err);
				}
			}
			return bRet;
		}
		

		/// <summary>
		/// Deletes the group row by Id from the chosen table. A missing id deletes nothing and is
		/// not reported.
		/// </summary>
		public void DeleteDocGroup(Guid GrpGuid, bool IsDocumenter)
		{
			lock (_dbMan.CardsDBLock)
			{
				try {
					using (SqlCeCommand cmd = new SqlCeCommand("Delete from " + (IsDocumenter?"D":"") + "DocGroups where Id=@Id", _sqlCnx)) {
					    var pGroupId = new SqlCeParameter("@Id", SqlDbType.UniqueIdentifier);
					    pGroupId.Value = GrpGuid;
					    cmd.Parameters.Add(pGroupId);
					    cmd.ExecuteNonQuery();
					}
				} catch (SqlCeException err) {
            	    log.Error("DeleteDocGroup", err);
				}
			}
		}
	}
}
