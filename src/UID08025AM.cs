/*
 * Business logic for a document with a header row in TMRHDTM and detail rows in TMRDTLM, both
 * keyed by TM_NO. Initialize wires the base transaction and logon into the helper objects, and
 * every other method depends on that. AddNew and Update pass the entity through Verify, which
 * checks required fields and code lookups and refuses posted documents, before they write the
 * header. Retrieves moves through headers by TM_NO order, and Search fills a Wxf grid from query
 * QID08025A. UserDefine posts a document: it marks the header "C" and, for each detail row, calls
 * a decrease on the source warehouse and an increase on WH_REFX.
 */
namespace Ixlelin.UserPanel
{
	using System;
	using System.Web;
	using System.Collections.Generic;
	using Dot.StreamObject;
	using Ixlelin.Framework.Business;
	using Ixlelin.Framework.Util;
	using Ixlelin.Framework;
	using Ixlelin.Entity;
	using Ixlelin.UserDefine;

	/// <summary>
	/// Business logic component of UID08025A
	/// </summary>
	public class UID08025AM : BLogic
	{
		/// <summary>
		/// Used as the source name in ZZTrace output and as UID_CODE for the posting transactions
		/// in UserDefine.
		/// </summary>
		private	const	string ZFILE_NAME = "UID08025AM";
		private const string IXLELIN_EDITION = "MIN";

		/// <summary>
		/// Scratch query state shared by Verify, Update and Delete and overwritten by each lookup;
		/// Retrieves and UserDefine declare locals with these names that hide the fields.
		/// </summary>
		private CriteriaRetrieve objRetrieveEntity;
		private List<EntityObject> objEntityContainer;
		private Condition objCondition;

		/// <summary>
		/// Helpers that get their transaction, live block and logon from Initialize;
		/// _DataPermission also carries a TABLE_NAME that Verify changes as it goes.
		/// </summary>
		private ZZDefault objDefault = new ZZDefault();
		private ZZDataPermission _DataPermission = new ZZDataPermission();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		private ZZSetting _Setting = new ZZSetting();
		private XConvert _Convert = new XConvert();

		#region "BLogic Foundation"

		/// <summary>
		/// Sets the screen code that objDefault uses when Default looks up field defaults.
		/// </summary>
		public UID08025AM()
		{
			objDefault.UID_CODE = "UID08025A";
		}

		/// <summary>
		/// Must run after the base ZZLiveBlock, Trans and ZZLOGON_ID are set and before any other
		/// method, because the helpers read those values.
		/// </summary>
		public void Initialize()
		{
			objDefault.ZZLiveBlock	 = base.ZZLiveBlock;
			objDefault.Trans		 = base.Trans;
			objDefault.ZZLOGON_ID    = base.ZZLOGON_ID;

			_Convert.ZZLiveBlock	 = base.ZZLiveBlock;
			_Convert.Trans			 = base.Trans;

			_DataPermission.ZZLiveBlock		 = base.ZZLiveBlock;
			_DataPermission.Trans			 = base.Trans;
			_DataPermission.TABLE_NAME       = "TMRHDTM";
			_DataPermission.ZZLOGON_ID       = base.ZZLOGON_ID;
			// Loads the user's data access rights for the header table; AddNew calls this again
			// after Verify has moved TABLE_NAME to other tables.
			_DataPermission.DataAccessRight();

			_DocsPermission.ZZLiveBlock		 = base.ZZLiveBlock;
			_DocsPermission.Trans			 = base.Trans;

			_Setting.ZZLOGON_ID				 = base.ZZLOGON_ID;
			_Setting.Trans					 = base.Trans;
		}

		#endregion

		#region "Verify"

		/// <summary>
		/// Field errors are added to _Entity.Exceptions so that all problems come back at once,
		/// while the document check at the end throws and ends the call.
		/// </summary>
		public UID08025AE Verify(UID08025AE _Entity)
		{
			// TM_NO must not be null, because it is trimmed before any other check.
			_Entity.TM_NO = _Entity.TM_NO.Trim();
			
			// Each missing required field adds its own DataMiss entry, and checking goes on, so a
			// blank form returns seven entries.
			if ( Util.IsNullOrEmpty(_Entity.COMP_CODE) ) { _Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataMiss", "")); }
			if ( Util.IsNullOrEmpty(_Entity.ODTP_CODE) ) { _Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataMiss", "")); }
			if ( Util.IsNullOrEmpty(_Entity.TRANS_CODE) ) { _Entity.Exceptions.Add(new LogisticException("TRANS_CODE", "DataMiss", "")); }
			if ( Util.IsNullOrEmpty(_Entity.TRANS_DATE) ) { _Entity.Exceptions.Add(new LogisticException("TRANS_DATE", "DataMiss", "")); }
			if ( Util.IsNullOrEmpty(_Entity.WH_CODE) ) { _Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataMiss", "")); }
			if ( Util.IsNullOrEmpty(_Entity.WH_REFX) ) { _Entity.Exceptions.Add(new LogisticException("WH_REFX", "DataMiss", "")); }
			if ( Util.IsNullOrEmpty(_Entity.REFX_NO) ) { _Entity.Exceptions.Add(new LogisticException("REFX_NO", "DataMiss", "")); }
			/// New Lookup
			if ( !Util.IsNullOrEmpty(_Entity.COMP_CODE) )
			{
				// The same lookup pattern repeats below for each code: fetch one master row under
				// the data-permission condition for that table; add DataNotFd if no row comes back
				// or the row is not Verified; otherwise replace the entered code with the stored
				// one.
				objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCOMPTMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("COMP_CODE", _Entity.COMP_CODE);
				// TABLE_NAME stays set to the last table checked after Verify returns, which is
				// WHCDTBM when WH_REFX is filled in.
				_DataPermission.TABLE_NAME = "ZNCOMPTM";
				_DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				
				if ( objEntityContainer.Count == 0 )
				{
					_Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd", _Entity.COMP_CODE));
				}
				else
				{
					ZNCOMPTMEntity cEntity = (ZNCOMPTMEntity)objEntityContainer[0];
					if ( cEntity.Verified ) 
					{
						_Entity.COMP_CODE = cEntity.COMP_CODE;
						
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd", _Entity.COMP_CODE));
					}
				}
			}
			if ( !Util.IsNullOrEmpty(_Entity.ODTP_CODE) )
			{
				objRetrieveEntity = new CriteriaRetrieve(typeof(ZUODTPTMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("ODTP_CODE", _Entity.ODTP_CODE);
				_DataPermission.TABLE_NAME = "ZUODTPTM";
				_DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				
				if ( objEntityContainer.Count == 0 )
				{
					_Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataNotFd", _Entity.ODTP_CODE));
				}
				else
				{
					ZUODTPTMEntity cEntity = (ZUODTPTMEntity)objEntityContainer[0];
					if ( cEntity.Verified ) 
					{
						_Entity.ODTP_CODE = cEntity.ODTP_CODE;
						
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataNotFd", _Entity.ODTP_CODE));
					}
				}
			}
			if ( !Util.IsNullOrEmpty(_Entity.TRANS_CODE) )
			{
				objRetrieveEntity = new CriteriaRetrieve(typeof(TRANCDMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("TRANS_CODE", _Entity.TRANS_CODE);
				_DataPermission.TABLE_NAME = "TRANCDM";
				_DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				
				if ( objEntityContainer.Count == 0 )
				{
					_Entity.Exceptions.Add(new LogisticException("TRANS_CODE", "DataNotFd", _Entity.TRANS_CODE));
				}
				else
				{
					TRANCDMEntity cEntity = (TRANCDMEntity)objEntityContainer[0];
					if ( cEntity.Verified ) 
					{
						_Entity.TRANS_CODE = cEntity.TRANS_CODE;
						
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("TRANS_CODE", "DataNotFd", _Entity.TRANS_CODE));
					}
				}
			}
			if ( !Util.IsNullOrEmpty(_Entity.WH_CODE) )
			{
				objRetrieveEntity = new CriteriaRetrieve(typeof(WHCDTBMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("WH_CODE", _Entity.WH_CODE);
				_DataPermission.TABLE_NAME = "WHCDTBM";
				_DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				
				if ( objEntityContainer.Count == 0 )
				{
					_Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataNotFd", _Entity.WH_CODE));
				}
				else
				{
					WHCDTBMEntity cEntity = (WHCDTBMEntity)objEntityContainer[0];
					if ( cEntity.Verified ) 
					{
						_Entity.WH_CODE = cEntity.WH_CODE;
						
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataNotFd", _Entity.WH_CODE));
					}
				}
			}
			// WH_REFX is checked against the same warehouse table as WH_CODE, and the stored
			// WH_CODE of the row found is written back into WH_REFX.
			if ( !Util.IsNullOrEmpty(_Entity.WH_REFX) )
			{
				objRetrieveEntity = new CriteriaRetrieve(typeof(WHCDTBMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("WH_CODE", _Entity.WH_REFX);
				_DataPermission.TABLE_NAME = "WHCDTBM";
				_DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				
				if ( objEntityContainer.Count == 0 )
				{
					_Entity.Exceptions.Add(new LogisticException("WH_REFX", "DataNotFd", _Entity.WH_REFX));
				}
				else
				{
					WHCDTBMEntity cEntity = (WHCDTBMEntity)objEntityContainer[0];
					if ( cEntity.Verified ) 
					{
						_Entity.WH_REFX = cEntity.WH_CODE;
						
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("WH_REFX", "DataNotFd", _Entity.WH_REFX));
					}
				}
			}

			/// Check Document
			if ( _Entity.ATVT_CODE != "ADDNEW" )
			{
				// For any activity but ADDNEW the header must already exist and must not have
				// ODTP_STATUS "C"; both failures throw instead of adding to Exceptions.
				CriteriaRetrieve objRetrieveParent = new CriteriaRetrieve(typeof(TMRHDTMEntity));
				objCondition = objRetrieveParent.NewCondition();
				objCondition.Equals("TM_NO", _Entity.TM_NO);
				EntityObject cEO = Trans.RetrieveEntity(objRetrieveParent);
				if ( cEO != null ) 
				{ 
					TMRHDTMEntity cTMEO = (TMRHDTMEntity)cEO; 
					if ( cTMEO.ODTP_STATUS == "C" )
					{
						throw new LogisticException("TM_NO", "Posted", _Entity.TM_NO); 
					}
				}
				else
				{
					throw new LogisticException("TM_NO", "DataNotFd", _Entity.TM_NO); 
				}
			}


			return _Entity;
		}

		/// <summary>
		/// Returns a new list in input order, with each entity verified on its own; a throw from
		/// any item ends the whole call.
		/// </summary>
		public List<UID08025AE> Verify(List<UID08025AE> _Entitys)
		{
			List<UID08025AE> rEntitys = new List<UID08025AE>();
			foreach(UID08025AE cEntity in _Entitys)
			{ 
				rEntitys.Add(Verify(cEntity));
			}
			return rEntitys;
		}

		#endregion

		#region "Default"

		/// <summary>
		/// Each field is replaced by whatever objDefault.getDefault returns for that field name and
		/// the current value, using the screen code set in the constructor.
		/// </summary>
		public UID08025AE Default(UID08025AE _Entity)
		{
			_Entity.TM_NO = objDefault.getDefault("TM_NO", _Entity.TM_NO);
			_Entity.COMP_CODE = objDefault.getDefault("COMP_CODE", _Entity.COMP_CODE);
			_Entity.ODTP_STATUS = objDefault.getDefault("ODTP_STATUS", _Entity.ODTP_STATUS);
			_Entity.ODTP_CODE = objDefault.getDefault("ODTP_CODE", _Entity.ODTP_CODE);
			_Entity.TRANS_CODE = objDefault.getDefault("TRANS_CODE", _Entity.TRANS_CODE);
			_Entity.TRANS_DATE = objDefault.getDefault("TRANS_DATE", _Entity.TRANS_DATE);
			_Entity.WH_CODE = objDefault.getDefault("WH_CODE", _Entity.WH_CODE);
			_Entity.WH_REFX = objDefault.getDefault("WH_REFX", _Entity.WH_REFX);
			_Entity.REFX_NO = objDefault.getDefault("REFX_NO", _Entity.REFX_NO);
			_Entity.TM_ODTP_RMKS = objDefault.getDefault("TM_ODTP_RMKS", _Entity.TM_ODTP_RMKS);
			return _Entity;
		}

		/// <summary>
		/// Builds a new list holding each input entity after Default, in the same order.
		/// </summary>
		public List<UID08025AE> Default(List<UID08025AE> _Entitys)
		{
			List<UID08025AE> rEntitys = new List<UID08025AE>();
			foreach(UID08025AE cEntity in _Entitys) 
			{ 
				rEntitys.Add(Default(cEntity));
			}
			return rEntitys;
		}

		#endregion
		
		#region "Save/Retrieve"

		/// <summary>
		/// Needs the ACCESS right; without it one NotAccessRight entry is added and no query runs.
		/// </summary>
		public UID08025AE Search(XEventArgs objEventArgs, UID08025AE _Entity)
		{
			if ( !_DocsPermission.AccessRight("UID08025A", base.ZZLOGON_ID, "ACCESS") ) { _Entity.Exceptions.Add(new LogisticException("UID08025A", "NotAccessRight", "")); return _Entity; }

			ZZSQLStatement Statement = new ZZSQLStatement();
			Statement.Trans = base.Trans;
			Statement.UID_CODE = "UID08025A";
			Statement.ZZLiveBlock = base.ZZLiveBlock;
			// The statement is limited to one more row than the reader keeps: for Top 50, Restrict
			// is 51 and Rows.Top is 50.
			Statement.Restrict = objEventArgs.Top + 1;
			Statement.Process("QID08025A");
			ZZQLite QLite = Statement.oZZQLite;

			// Up to three filters come from the event data as pairs T1/V1, T2/V2 and T3/V3, each
			// added through AddXWhereClause.
			QLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
			QLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
			QLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
			QLite.Make();
			QueryRows Rows = new QueryRows(base.Trans);
			Rows.CommandText = QLite.SQLStatement;
			Rows.Top = objEventArgs.Top;
			Rows.Open();

			Wxf pWxf = new Wxf();
			pWxf.XDeclareStart();
			foreach(AttributeMapping pAttr in QLite.AttributeMappings) { pWxf.XDeclare(pAttr); }
			pWxf.XDeclareFinal();

			ZZCOLUMN ZZCOLUMN = new ZZCOLUMN();
			ZZCOLUMN.Trans = base.Trans;
			while (!Rows.EOF)
			{
				string PK_DATA = "";
				pWxf.AddNew();
				int I = 0;
				foreach(AttributeMapping pAttr in QLite.AttributeMappings)
				{
					object pValue = Rows[I];
					pWxf[pAttr.Name] = pValue;

					// ZZCOLUMN is reused for every column; getDefault is called with the column's
					// table and name before PK_COLUMN_BIT is read.
					ZZCOLUMN.getDefault(pAttr.TableName, pAttr.ColumnName);

					if (ZZCOLUMN.PK_COLUMN_BIT)
					{
						// Each primary-key column adds a Base64 of "COLUMN=value", joined with
						// "|". With two key columns, PK_DATA is enc("A=1") + "|" + enc("B=2"), in
						// mapping order.
						if (PK_DATA != "") { PK_DATA += "|"; }
						PK_DATA += ZZGeneral.Base64Encoder(pAttr.ColumnName + "=" + pValue);
					}
					++I;
				}
				pWxf.PK_DATA = PK_DATA;
				pWxf.Update();
				Rows.MoveNext();
			}
			Rows.Close();
			_Entity.Wxf = pWxf;
			return _Entity;
		}

		/// <summary>
		/// Navigation and lookup over headers, driven by UDEF_CODE; only the first row returned is
		/// copied into the entity.
		/// </summary>
		public UID08025AE Retrieves(XEventArgs objEventArgs, UID08025AE _Entity)
		{
			if ( !_DocsPermission.AccessRight("UID08025A", base.ZZLOGON_ID, "ACCESS") ) { _Entity.Exceptions.Add(new LogisticException("UID08025A", "NotAccessRight", "")); return _Entity; }

			/// Retrieve	
			CriteriaRetrieve  objRetrieveEntity = new CriteriaRetrieve(typeof(TMRHDTMEntity));
			objRetrieveEntity.Top = objEventArgs.Top;
			objCondition = objRetrieveEntity.NewCondition();

			// The ZZOrderByAsc setting, with "YES" as its default, sets the sort direction; every
			// mode below orders by TM_NO in that direction or its reverse.
			bool pOrderBy = _Setting.getBoolean("ZZOrderByAsc", "YES"); 
			switch (objEventArgs.UDEF_CODE)
			{
				case "FIRST": objRetrieveEntity.OrderBy("TM_NO", pOrderBy);
					break;
				// LAST reverses the sort, so the first row is the final record.
				case "LAST": objRetrieveEntity.OrderBy("TM_NO", !pOrderBy);
					break;
				case "NEXT":
					// NEXT starts after P_DATA when it is set, otherwise after TM_NO. Ascending
					// uses greater-than, and descending uses less-than.
					if (_Entity.P_DATA == "") { if (pOrderBy) { objCondition.GreaterThan("TM_NO", _Entity.TM_NO); } else { objCondition.LessThan("TM_NO", _Entity.TM_NO); } }
					else {	if (pOrderBy) { objCondition.GreaterThan("TM_NO", _Entity.P_DATA); } else { objCondition.LessThan("TM_NO", _Entity.P_DATA); } }
					objRetrieveEntity.OrderBy("TM_NO", pOrderBy);
					break;
				case "PREV": if (pOrderBy)
					{
						// PREV filters to keys before the current one and reverses the sort, so
						// the nearest earlier key comes first: ascending with TM_NO "T005" fetches
						// TM_NO < "T005" in descending order, giving "T004".
						objCondition.LessThan("TM_NO", _Entity.TM_NO);
					}
					else { objCondition.GreaterThan("TM_NO", _Entity.TM_NO); } objRetrieveEntity.OrderBy("TM_NO", !pOrderBy);
					break;
				case "CANCEL": objRetrieveEntity.OrderBy("TM_NO", pOrderBy);
					break;

				/// New LOOKUP for Form Builder
				case "LOOKUP" :
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
					string cLOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
					string cLOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];
					// A ";" is appended before the split, so "TM_NO;REFX_NO" becomes ["TM_NO",
					// "REFX_NO", ""] and the loop also visits the empty last name.
					cLOOKUP_COLUMN_NAME = cLOOKUP_COLUMN_NAME + ";" ;	
					string [] cLOOKUP_COLUMN_NAMEs = cLOOKUP_COLUMN_NAME.Split(';');

					for ( int i = 0 ; i < cLOOKUP_COLUMN_NAMEs.Length ; i++ ) 
					{
						
						string tmpColumn = cLOOKUP_COLUMN_NAMEs[i] ;
						// When the event data has more than one entry, each column's expression
						// goes into its own nested condition from NewCondition; otherwise it is
						// added straight to objCondition.
						if (objEventArgs.Data.Count > 1) 
						{
							Condition cConditionOR = objCondition.NewCondition() ;
							cConditionOR.Expression(tmpColumn, cLOOKUP_DATA) ;
						} 
						else 
						{
							objCondition.Expression(tmpColumn, cLOOKUP_DATA) ;
						}
					}
					objRetrieveEntity.OrderBy("TM_NO", pOrderBy);
					break;
				/// Activation Only
				case "ACTIVETAB":
					// A blank TM_NO adds no filter, so the first accessible record in sort order
					// is returned.
					if (_Entity.TM_NO != "") { objCondition.Equals("TM_NO", _Entity.TM_NO); }
					objRetrieveEntity.OrderBy("TM_NO", pOrderBy);
					break;
				default:
					if (_Entity.TM_NO != "") { objCondition.Equals("TM_NO", _Entity.TM_NO); }
					objRetrieveEntity.OrderBy("TM_NO", pOrderBy);
					break;
			}
			/// < Data Permission >
			_DataPermission.AccessCondition(objCondition);
			// The access condition added just before this line applies in every mode, so records
			// the user may not see are skipped by navigation as well.
			List<TMRHDTMEntity> cTMRHDTMEntitys = Trans.RetrieveEntitys<TMRHDTMEntity>(objRetrieveEntity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...[" + cTMRHDTMEntitys.Count);
			
			/// Error Handling
			if ((cTMRHDTMEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "NEXT"))
			{
				// An empty result gives DataEOF for NEXT, DataBOF for PREV and DataBlank for FIRST
				// or LAST. LOOKUP and ACTIVETAB return the entity unchanged with no error.
				_Entity.Exceptions.Add(new LogisticException("TM_NO", "DataEOF", "DataEOF")); return _Entity;
			}
			else if ((cTMRHDTMEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "PREV"))
			{
				_Entity.Exceptions.Add(new LogisticException("TM_NO", "DataBOF", "DataBOF")); return _Entity;
			}
			else if ((cTMRHDTMEntitys.Count == 0) && ((objEventArgs.UDEF_CODE == "FIRST") || (objEventArgs.UDEF_CODE == "LAST")))
			{
				_Entity.Exceptions.Add(new LogisticException("TM_NO", "DataBlank",  "DataBlank")); return _Entity;
			}
			else if ((cTMRHDTMEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "LOOKUP")) 
			{
				// Blank for Lookup
			}
			else if ((cTMRHDTMEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "ACTIVETAB")) 
			{
				// Blank for Activation
			}
			else if (cTMRHDTMEntitys.Count == 0) 
			{
				// For CANCEL with no record, the entity is still marked Verified; other modes
				// leave it as it was.
				if (objEventArgs.UDEF_CODE == "CANCEL") 
				{
					_Entity.DATA_STATUS_CODE = "Verified";
					
				}
				
			}
			else
			{
				TMRHDTMEntity cEntity = cTMRHDTMEntitys[0]; 
				// Sets the ZZTrace.IXLELIN_DEBUG_LOG flag to true each time a record is found.
				ZZTrace.IXLELIN_DEBUG_LOG = true;

				// Normal Operation encountered.
				_Entity.TM_NO = cEntity.TM_NO;
				_Entity.COMP_CODE = cEntity.COMP_CODE;
				_Entity.ODTP_STATUS = cEntity.ODTP_STATUS;
				_Entity.ODTP_CODE = cEntity.ODTP_CODE;
				_Entity.TRANS_CODE = cEntity.TRANS_CODE;
				_Entity.TRANS_DATE = cEntity.TRANS_DATE;
				_Entity.WH_CODE = cEntity.WH_CODE;
				_Entity.WH_REFX = cEntity.WH_REFX;
				_Entity.REFX_NO = cEntity.REFX_NO;
				_Entity.TM_ODTP_RMKS = cEntity.TM_ODTP_RMKS;
				// Audit dates are turned into strings through _Convert; users and security codes
				// are copied as they are.
				_Entity.UZADD_DATE = _Convert.ToDateTimeString(cEntity.ZADD_DATE);
				_Entity.UZADD_USER = cEntity.ZADD_USER;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString(cEntity.ZCHG_DATE);
				_Entity.UZCHG_USER = cEntity.ZCHG_USER;
				_Entity.USECURITY_CODE1 = cEntity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = cEntity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = cEntity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4 = cEntity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5 = cEntity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6 = cEntity.ZSECURITY_CODE6;
				_Entity.DATA_STATUS_CODE = "Verified";
				
			}
			return _Entity;
		}

		/// <summary>
		/// Needs the ADDNEW right. ATVT_CODE is set first so that Verify skips the
		/// existing-document check, and any Verify error returns before a key is created.
		/// </summary>
		public UID08025AE AddNew(UID08025AE _Entity)
		{
			if ( !_DocsPermission.AccessRight("UID08025A", base.ZZLOGON_ID, "ADDNEW") ) { _Entity.Exceptions.Add(new LogisticException("UID08025A", "NotAddnewRight", "")); return _Entity; }

			_Entity.ATVT_CODE = "ADDNEW";
			_Entity = Verify(_Entity);
			if ( _Entity.Exceptions.Count  > 0) {  return _Entity ;}

			TMRHDTMEntity cEntity = new TMRHDTMEntity();
			ZZHDKeyLib HDKeyLib = new ZZHDKeyLib();
			HDKeyLib.Trans = this.Trans;
			HDKeyLib.COMP_CODE = _Entity.COMP_CODE;
			HDKeyLib.ODTP_CODE = _Entity.ODTP_CODE; 
			HDKeyLib.ODTP_CLASS_CODE = "TM";
			// ZZHDKeyLib produces ORD_NO from COMP_CODE, ODTP_CODE and class "TM", and that value
			// replaces any TM_NO the caller sent.
			HDKeyLib.Process();
			_Entity.TM_NO = HDKeyLib.ORD_NO;
			cEntity.TM_NO = _Entity.TM_NO;
			// Loads into cEntity by its TM_NO; Verified means a header with that number already
			// exists, which returns DataExist without saving.
			Trans.RetrieveEntity(cEntity); 
			if (cEntity.Verified)
			{
				_Entity.Exceptions.Add(new LogisticException("TM_NO", "DataExist", _Entity.TM_NO)); return _Entity;
			}
			cEntity.ZADD_DATE = DateTime.Now;
			cEntity.ZADD_USER = ZZLOGON_ID;

			/// <Data Permission>
			_DataPermission.TABLE_NAME = "TMRHDTM";
			// TABLE_NAME is set back to the header table because Verify left it on a lookup table,
			// and DataAccessRight refreshes ACCESS_AUTH, which supplies the security codes and
			// right below.
			_DataPermission.DataAccessRight();			
			cEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			cEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			cEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			cEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			cEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			cEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			cEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
			_Entity.UZADD_DATE = _Convert.ToDateTimeString(cEntity.ZADD_DATE);
			_Entity.UZADD_USER = cEntity.ZADD_USER;
			// No change date or user is set on a new header, so these fields show whatever the new
			// entity holds by default.
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(cEntity.ZCHG_DATE);
			_Entity.UZCHG_USER = cEntity.ZCHG_USER;
			_Entity.USECURITY_CODE1 = cEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = cEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = cEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = cEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = cEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = cEntity.ZSECURITY_CODE6;
			/// </Data Permission>			

			cEntity.TM_NO = _Entity.TM_NO;
			cEntity.COMP_CODE = _Entity.COMP_CODE;
			cEntity.ODTP_STATUS = _Entity.ODTP_STATUS;
			cEntity.ODTP_CODE = _Entity.ODTP_CODE;
			cEntity.TRANS_CODE = _Entity.TRANS_CODE;
			cEntity.TRANS_DATE = _Entity.TRANS_DATE;
			cEntity.WH_CODE = _Entity.WH_CODE;
			cEntity.WH_REFX = _Entity.WH_REFX;
			cEntity.REFX_NO = _Entity.REFX_NO;
			// The ODTP_STATUS copied above is replaced with "Draft" just below, before the save,
			// so a new header always starts as Draft.
			cEntity.TM_ODTP_RMKS = _Entity.TM_ODTP_RMKS;


			/// UID Docs STATUS
			_Entity.ODTP_STATUS = "Draft"; cEntity.ODTP_STATUS = _Entity.ODTP_STATUS;
			/// UID Docs STATUS
		
			Trans.SaveChanges(cEntity); 
			_Entity.DATA_STATUS_CODE = "Verified";
			return _Entity;
		}

		public UID08025AE Update(UID08025AE _Entity)
		{
			// Needs the UPDATE right. ATVT_CODE is then set to UPDATE, so the document check below
			// always runs and throws for a missing or posted header.
			if ( !_DocsPermission.AccessRight("UID08025A", base.ZZLOGON_ID, "UPDATE") ) { _Entity.Exceptions.Add(new LogisticException("UID08025A", "NotUpdateRight", "")); return _Entity; }

			_Entity.ATVT_CODE = "UPDATE";
			/// Check Document
			if ( _Entity.ATVT_CODE != "ADDNEW" )
			{
				CriteriaRetrieve objRetrieveParent = new CriteriaRetrieve(typeof(TMRHDTMEntity));
				objCondition = objRetrieveParent.NewCondition();
				objCondition.Equals("TM_NO", _Entity.TM_NO);
				EntityObject cEO = Trans.RetrieveEntity(objRetrieveParent);
				if ( cEO != null ) 
				{ 
					TMRHDTMEntity cTMEO = (TMRHDTMEntity)cEO; 
					if ( cTMEO.ODTP_STATUS == "C" )
					{
						throw new LogisticException("TM_NO", "Posted", _Entity.TM_NO); 
					}
				}
				else
				{
					throw new LogisticException("TM_NO", "DataNotFd", _Entity.TM_NO); 
				}
			}
			if ( _Entity.TM_NO == "" ) 
			{ 
				_Entity.Exceptions.Add(new LogisticException("TM_NO", "DataMiss", "")); 
			}
			// Verify repeats the code lookups and the document check, and any entry in Exceptions,
			// including a blank TM_NO, stops before the save.
			_Entity = Verify(_Entity);
			if ( _Entity.Exceptions.Count  > 0) { return _Entity ;}
			/// <Data Permission>
			objRetrieveEntity = new CriteriaRetrieve(typeof(TMRHDTMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("TM_NO", _Entity.TM_NO);				
			// UpdateCondition narrows the fetch to rows the user may update, so a header outside
			// that scope comes back as DataNotFd.
			_DataPermission.UpdateCondition(objCondition);
			EntityObject cEO_1 = Trans.RetrieveEntity(objRetrieveEntity);
			if (cEO_1 != null)
			{
				TMRHDTMEntity cEntity = (TMRHDTMEntity)cEO_1;
				if (cEntity.Verified)
				{
					// Only the change date and user are refreshed; the add audit and security
					// codes keep their stored values.
					cEntity.ZCHG_DATE = DateTime.Now;
					cEntity.ZCHG_USER = ZZLOGON_ID;

					cEntity.TM_NO = _Entity.TM_NO;
					cEntity.COMP_CODE = _Entity.COMP_CODE;
					// ODTP_STATUS is taken from the caller here, while AddNew forces Draft.
					cEntity.ODTP_STATUS = _Entity.ODTP_STATUS;
					cEntity.ODTP_CODE = _Entity.ODTP_CODE;
					cEntity.TRANS_CODE = _Entity.TRANS_CODE;
					cEntity.TRANS_DATE = _Entity.TRANS_DATE;
					cEntity.WH_CODE = _Entity.WH_CODE;
					cEntity.WH_REFX = _Entity.WH_REFX;
					cEntity.REFX_NO = _Entity.REFX_NO;
					cEntity.TM_ODTP_RMKS = _Entity.TM_ODTP_RMKS;

					
					// The save comes before the audit fields are copied back, so the response
					// shows what was written.
					Trans.SaveChanges(cEntity);
					_Entity.UZADD_DATE = _Convert.ToDateTimeString(cEntity.ZADD_DATE);
					_Entity.UZADD_USER = cEntity.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString(cEntity.ZCHG_DATE);
					_Entity.UZCHG_USER = cEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1 = cEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = cEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = cEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = cEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = cEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = cEntity.ZSECURITY_CODE6;
					/// </Data Permission>
					_Entity.DATA_STATUS_CODE = "Verified";
					
				}
				else 
				{
					_Entity.Exceptions.Add(new LogisticException("TM_NO", "DataNotFd", ""));

				}
			}
			else 
			{
				_Entity.Exceptions.Add(new LogisticException("TM_NO", "DataNotFd", ""));

			}
			return _Entity;
		}

		public UID08025AE Delete(UID08025AE _Entity)
		{
			// Needs the DELETE right; a blank TM_NO returns DataMiss before any lookup, and a
			// missing or posted header throws.
			if ( !_DocsPermission.AccessRight("UID08025A", base.ZZLOGON_ID, "DELETE") ) { _Entity.Exceptions.Add(new LogisticException("UID08025A", "NotDeleteRight", "")); return _Entity; }
			_Entity.ATVT_CODE = "DELETE";

			if (_Entity.TM_NO == "")
			{
				_Entity.Exceptions.Add(new LogisticException("TM_NO", "DataMiss", ""));
				return _Entity;
			}
			/// Check Document
			if ( _Entity.ATVT_CODE != "ADDNEW" )
			{
				CriteriaRetrieve objRetrieveParent = new CriteriaRetrieve(typeof(TMRHDTMEntity));
				objCondition = objRetrieveParent.NewCondition();
				objCondition.Equals("TM_NO", _Entity.TM_NO);
				EntityObject cEO = Trans.RetrieveEntity(objRetrieveParent);
				if ( cEO != null ) 
				{ 
					TMRHDTMEntity cTMEO = (TMRHDTMEntity)cEO; 
					if ( cTMEO.ODTP_STATUS == "C" )
					{
						throw new LogisticException("TM_NO", "Posted", _Entity.TM_NO); 
					}
				}
				else
				{
					throw new LogisticException("TM_NO", "DataNotFd", _Entity.TM_NO); 
				}
			}
				
			/// <Data Permission>
			objRetrieveEntity = new CriteriaRetrieve(typeof(TMRHDTMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("TM_NO", _Entity.TM_NO);
			// DeleteCondition limits the fetch to rows the user may delete; a header outside that
			// scope adds DataNotFd.
			_DataPermission.DeleteCondition(objCondition);				
			EntityObject cEO_1 = Trans.RetrieveEntity(objRetrieveEntity);
			if (cEO_1 != null) 	
			{
				if (cEO_1.Verified)
				{
					// The header is deleted first, then every detail row with the same TM_NO, all
					// through the same Trans.
					Trans.DeleteEntity(cEO_1);
						/// Initial Header & Detail
						CriteriaRetrieve objRetrieveParent_2 = new CriteriaRetrieve(typeof(TMRDTLMEntity));
						objCondition = objRetrieveParent_2.NewCondition();
						objCondition.Equals("TM_NO", _Entity.TM_NO);
				
						List<EntityObject> cEOs_2 = Trans.RetrieveEntitys(objRetrieveParent_2);
						for (int i = 0; i < cEOs_2.Count; i++)
						{
							TMRDTLMEntity cEntity_2 = (TMRDTLMEntity)cEOs_2[i];
							Trans.DeleteEntity(cEntity_2);
						}
						/// Initial Header & Detail
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("TM_NO", "DataNotFd", ""));
					return _Entity;
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("TM_NO", "DataNotFd", ""));
			}
			return _Entity;
		}
		
		/// <UserDefine>
		
		public UID08025AE UserDefine(XEventArgs cMethod, UID08025AE _Entity)
		{
			// Posts a document and needs the UPDATE right. A blank TM_NO or a missing header
			// throws, and a header already marked "C" throws Posted, so a document can be posted
			// only once.
			if ( !_DocsPermission.AccessRight("UID08025A", base.ZZLOGON_ID, "UPDATE") ) { _Entity.Exceptions.Add(new LogisticException("UID08025A", "NotUpdateRight", "")); return _Entity; }

			if (_Entity.TM_NO == "") 
			{
				throw new LogisticException("TM_NO", "DataMiss", ""); 
			} 

			CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(TMRHDTMEntity));
			objRetrieveEntity.Top = 1;
			Condition objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("TM_NO", _Entity.TM_NO);
			List<EntityObject> objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
			if (objEntityContainer == null || objEntityContainer.Count == 0) 
			{
				throw new LogisticException("TM_NO", "DataNotFd", _Entity.TM_NO); 
			} 

			TMRHDTMEntity cTMRHDTMEntity = (TMRHDTMEntity)objEntityContainer[0];
			if ( cTMRHDTMEntity.ODTP_STATUS == "C" ) 
			{
				throw new LogisticException("TM_NO", "Posted", _Entity.TM_NO);
			}
			// The header is saved with "C" before the detail rows are read, so a later NotDetail
			// or DataNotFd throw comes after this save.
			cTMRHDTMEntity.ODTP_STATUS = "C" ;
			Trans.SaveChanges(cTMRHDTMEntity ); 


			CriteriaRetrieve objRetrieveEntity_2 = new CriteriaRetrieve(typeof(TMRDTLMEntity));
			objCondition = objRetrieveEntity_2.NewCondition();
			objCondition.Equals("TM_NO", _Entity.TM_NO);
			List<EntityObject> objEntityContainer_2 = Trans.RetrieveEntitys(objRetrieveEntity_2);
			
			ZZTrace.Debug(ZFILE_NAME, "UID08025A_POSTED.....11");
			if (objEntityContainer_2.Count == 0 ) 
			{
				// A header with no detail rows throws NotDetail.
				throw new LogisticException("TM_NO", "NotDetail", _Entity.TM_NO);
			}

			for (int i = 0; i < objEntityContainer_2.Count; i++)
			{
				TMRDTLMEntity cTMRDTLMEntity = (TMRDTLMEntity)objEntityContainer_2[i];
				ZZTrace.Debug(ZFILE_NAME, "UID08025A_POSTED.....2");
				ZZTrace.Debug(ZFILE_NAME, cTMRDTLMEntity.TM_DT);

				// Get Transaction info
				CriteriaRetrieve objRetrieveEntity_3 = new CriteriaRetrieve(typeof(TRANCDMEntity));
				// The header's TRANS_CODE is looked up again for each detail row, and a missing
				// code throws DataNotFd.
				objCondition = objRetrieveEntity_3.NewCondition();
				objCondition.Equals("TRANS_CODE", cTMRHDTMEntity.TRANS_CODE);
				EntityObject objEO_3 = Trans.RetrieveEntity(objRetrieveEntity_3); 
				TRANCDMEntity cTRANCDMEntity;
				if (objEO_3 != null )
				{
					cTRANCDMEntity = (TRANCDMEntity)objEO_3;
				}
				else
				{
					throw new LogisticException("TRANS_CODE", "DataNotFd", cTMRHDTMEntity.TRANS_CODE);
				}

				// Initial Variables
				ZZTRANTBM XZZTRANTBM = new ZZTRANTBM();
				// One ZZTRANTBM is built for each detail row. It takes the code, date and
				// warehouse from the header and the quantities, price, currency and user fields
				// from the row; BAT_DT and BAT_NO come from the row's TM_DT and TM_NO.
				XZZTRANTBM.TRANS_CODE	 = cTMRHDTMEntity.TRANS_CODE;
				XZZTRANTBM.TRANS_DATE	 = cTMRHDTMEntity.TRANS_DATE;
				XZZTRANTBM.WH_CODE		 = cTMRHDTMEntity.WH_CODE;
				XZZTRANTBM.ZZLOGON_ID	 = ZZLOGON_ID;
				XZZTRANTBM.ZZLiveBlock					 = ZZLiveBlock;
				XZZTRANTBM.UID_CODE		 = ZFILE_NAME;
				XZZTRANTBM.TRANS_TP_CODE	 = "TM";
				XZZTRANTBM.Trans			 = Trans;
				XZZTRANTBM.BAT_DT		 = cTMRDTLMEntity.TM_DT;
				XZZTRANTBM.BAT_NO		 = cTMRDTLMEntity.TM_NO;
				XZZTRANTBM.TRANS_QTY		 = cTMRDTLMEntity.TRANS_QTY;
				XZZTRANTBM.TRANS_QTY2	 = cTMRDTLMEntity.TRANS_QTY2;
				XZZTRANTBM.CCY_CODE		 = cTMRDTLMEntity.CCY_CODE;
				XZZTRANTBM.XCHG_RATE		 = cTMRDTLMEntity.XCHG_RATE;
				XZZTRANTBM.UNIT_PRICE	 = cTMRDTLMEntity.UNIT_PRICE;
				XZZTRANTBM.REFX_NO		 = cTMRDTLMEntity.REFX_NO;
				XZZTRANTBM.TRANS_UDFX1	 = cTMRDTLMEntity.TRANS_UDFX1;
				XZZTRANTBM.TRANS_UDFX2	 = cTMRDTLMEntity.TRANS_UDFX2;
				XZZTRANTBM.TRANS_UDFX3	 = cTMRDTLMEntity.TRANS_UDFX3;
				XZZTRANTBM.TRANS_UDFX4	 = cTMRDTLMEntity.TRANS_UDFX4;
				XZZTRANTBM.TRANS_UDFX5	 = cTMRDTLMEntity.TRANS_UDFX5;
				XZZTRANTBM.TRANS_UDFX6	 = cTMRDTLMEntity.TRANS_UDFX6;
				XZZTRANTBM.ITEM_NO		 = cTMRDTLMEntity.ITEM_NO;

				ZZTrace.Debug(ZFILE_NAME, "UID08025A_POSTED.....A");
				
				// DecreaseTransaction runs against the header WH_CODE first. For a row with
				// TRANS_QTY 10, WH_CODE "A" and WH_REFX "B", it runs with 10 at "A".
				XZZTRANTBM.DecreaseTransaction();

				// Before IncreaseTransaction, only TRANS_UDFX1, which now takes TRANS_UDFN1, and
				// WH_CODE, which now takes WH_REFX, change; every other field keeps its value, so
				// the example above then increases 10 at "B".
				XZZTRANTBM.TRANS_UDFX1	 = cTMRDTLMEntity.TRANS_UDFN1;
				XZZTRANTBM.WH_CODE		 = cTMRHDTMEntity.WH_REFX;
				XZZTRANTBM.IncreaseTransaction();
				ZZTrace.Debug(ZFILE_NAME, "UID08025A_POSTED.....B");

				ZZTrace.Debug(ZFILE_NAME, "UID08025A_POSTED.....B");

			
			}
			ZZTrace.Debug(ZFILE_NAME, "UID08025A_POSTED.....");
			// The entity comes back as it was passed in; the "C" status is set only on the stored
			// header.
			return _Entity;
			
		}
		/// </UserDefine>
		#endregion
	}
}
