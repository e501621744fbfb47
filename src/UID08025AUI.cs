/*
 * Drives the UID08025A panel for one request. OnInit first wires the view (_UID08025AV) into the
 * base action, taking the database name, event args, view status and logon id from it. Process
 * then opens a writable StreamContext, shares it with the model (_UID08025AM) and runs
 * base.Process while it is open. The handlers (retrieve, default, update, add, delete and
 * user-defined) send the view's entity to the model. They commit only when the returned Exceptions
 * list is empty, then copy the entity and event status back into the view. Render finally reads
 * values out of the view and writes the HTML.
 */
using System;
using System.Web.UI;

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    public class UID08025AUI : BaseAction
    {
        /// <summary>
        /// Used as the tag in every ZZTrace call in this class.
        /// </summary>
        private const String ZFILE_NAME = "UID08025AC";
        
        private const String IXLELIN_EDITION = "MIN";
        
        /// <summary>
        /// Shared by OnRetrieve and OnUserDef for the life of this instance; Data entries written
        /// by one call are not cleared before a later call reuses the object.
        /// </summary>
        private XEventArgs _XEventArgs = new XEventArgs();
        private UID08025AM _UID08025AM = new UID08025AM();
        private Ixlelin.Framework.UI.WebLookup objWebLookup = new Ixlelin.Framework.UI.WebLookup();
        private Ixlelin.Framework.UI.WebOption objWebOption = new Ixlelin.Framework.UI.WebOption();
        private Ixlelin.Framework.UI.WebCellsPanel oWebWxfPanel = new Ixlelin.Framework.UI.WebCellsPanel();
        private ZZCaptions _Captions = new ZZCaptions();
        private UID08025AV _UID08025AV = new UID08025AV();
        
        public UID08025AUI()
        {
        }

        /// <summary>
        /// cDefined_Code picks how the search key is prepared. LOOKUP fills the lookup data and
        /// column, PICKUP takes TM_NO from the event options, and ACTIVETAB restores values saved
        /// earlier. Any other code, such as "NEXT" from OnDelete, goes straight to Retrieves with
        /// the entity as it stands.
        /// </summary>
        public override void OnRetrieve(String cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;

            // PICKUP and ACTIVETAB write TM_NO onto this object, which is then passed to Retrieves
            // as the search input.
            UID08025AE _UID08025AE = _UID08025AV.Entity;
            
            if (cDefined_Code == "LOOKUP") 
            {
                // Three cases: an empty option searches the TM_NO column, the ZZLOOKUP_ANY_COLUMN
                // marker searches the list of columns built below, and any other value is used
                // directly as the column name.
                if (_UID08025AV.ZZWebOption != "") 
                {
                    if (_UID08025AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN") 
                    {
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID08025AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID08025AV.ZZWebOption;
                        
                        // Saving lookup and column under the UID08025A panel lets the ACTIVETAB
                        // branch put them back into the view later.
                        _UID08025AV.ZZPanels["UID08025A", "lookup"] = _UID08025AV.ZZLookup;
                        _UID08025AV.ZZPanels["UID08025A", "column"] = _UID08025AV.ZZWebOption; 
                    }
                    else 
                    {
                        // Each append adds a leading ';', so the result is
                        // ";TMRHDTM.TM_NO;TMRHDTM.COMP_CODE;…;TMRHDTM.TM_ODTP_RMKS", nine columns
                        // with a separator before the first; TRANS_DATE is not among them.
                        String ZZValue = "";

                        ZZValue = ZZValue + ";TMRHDTM.TM_NO";
                        ZZValue = ZZValue + ";TMRHDTM.COMP_CODE";
                        ZZValue = ZZValue + ";TMRHDTM.ODTP_STATUS";
                        ZZValue = ZZValue + ";TMRHDTM.ODTP_CODE";
                        ZZValue = ZZValue + ";TMRHDTM.TRANS_CODE";
                        ZZValue = ZZValue + ";TMRHDTM.WH_CODE";
                        ZZValue = ZZValue + ";TMRHDTM.WH_REFX";
                        ZZValue = ZZValue + ";TMRHDTM.REFX_NO";
                        ZZValue = ZZValue + ";TMRHDTM.TM_ODTP_RMKS";
                        
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID08025AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = ZZValue;
                        
                        _UID08025AV.ZZPanels["UID08025A", "lookup"] = _UID08025AV.ZZLookup;
                        // The marker is stored rather than the expanded list, so restoring it on
                        // ACTIVETAB sends the next LOOKUP back through this branch to rebuild the
                        // list.
                        _UID08025AV.ZZPanels["UID08025A", "column"] = "ZZLOOKUP_ANY_COLUMN"; 
                    }
                }
                else 
                {
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID08025AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "TM_NO";
                    
                    _UID08025AV.ZZPanels["UID08025A", "lookup"] = _UID08025AV.ZZLookup;
                    // The stored column stays empty, so a later ACTIVETAB restores this branch.
                    _UID08025AV.ZZPanels["UID08025A", "column"] = _UID08025AV.ZZWebOption; 
                }
            }
            else if (cDefined_Code == "PICKUP") 
            {
                // ZZEventOpts is split into pairs on '|' and '=' with Base64 decoding switched on;
                // only the TM_NO pair is used here.
                Spliter oSpliter = new Spliter(_UID08025AV.ZZEventOpts); 
                oSpliter.Separator = '|';
                oSpliter.Separatorb = '=';
                oSpliter.DecodeBase64 = true;
                oSpliter.Split();
                _UID08025AE.TM_NO = oSpliter["TM_NO"];
            }
            else if (cDefined_Code == "ACTIVETAB") 
            {
                // Restores the lookup, column and stage that were saved in the panel store, then
                // the view status and the TM_NO key for this panel.
                _UID08025AV.ZZLookup = _UID08025AV.ZZPanels["UID08025A", "lookup"];
                _UID08025AV.ZZWebOption = _UID08025AV.ZZPanels["UID08025A", "column"];
                _UID08025AV.ZZEventStage = _UID08025AV.ZZPanels["UID08025A", "stage"];
                
                oWebWxfPanel.VIEW_STATUS = _UID08025AV.ZZPanels.getVContexts("UID08025A", "view_status");
                _UID08025AE.TM_NO = _UID08025AV.ZZPanels["UID08025A", "XTM_NO"];
            }
            
            ZZTrace.Debug ( ZFILE_NAME, "...123456...DATA_STATUS_CODE1 " );
            
            // Retrieves gets the event args and the prepared entity. The returned entity's
            // DATA_STATUS_CODE decides below whether the view takes it.
            UID08025AE oUID08025AE = _UID08025AM.Retrieves(_XEventArgs, _UID08025AE); 

            ZZTrace.Debug ( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oUID08025AE.DATA_STATUS_CODE );
            foreach (LogisticException e in oUID08025AE.Exceptions) 
            {
                ZZTrace.Debug ( ZFILE_NAME, "...123456...Exceptions " + e.Name + " - " + e.Logistic + " - " + e.Refx );
            }
            ZZTrace.Debug ( ZFILE_NAME, "...123456...Count " + oUID08025AE.Exceptions.Count );
            ZZTrace.Debug ( ZFILE_NAME, oUID08025AE.TM_NO );

            // In either case the view takes the result only when it is "Verified"; otherwise the
            // view keeps its previous entity and status, while the exceptions are still passed on.
            if (cDefined_Code == "LOOKUP") 
            {
                if (oUID08025AE.DATA_STATUS_CODE == "Verified") 
                {
                    _UID08025AV.Entity = oUID08025AE;
                    _UID08025AV.ZZVIEW_STATUS_CODE = _UID08025AV.ZZEventStatus;
                    _UID08025AV.ZZVIEW_STAGEU_CODE = _UID08025AV.ZZEventStage;
                }
            }
            else 
            {
                if (oUID08025AE.DATA_STATUS_CODE == "Verified") 
                {
                    _UID08025AV.Entity = oUID08025AE;
                    _UID08025AV.ZZVIEW_STATUS_CODE = _UID08025AV.ZZEventStatus;
                    _UID08025AV.ZZVIEW_STAGEU_CODE = _UID08025AV.ZZEventStage;
                }
            }

            // Runs whether or not the result was accepted, replacing the view's list with the list
            // returned by this retrieve.
            _UID08025AV.Exceptions = oUID08025AE.Exceptions;
        }
        
        public override void OnDefault()
        {
            // The model fills defaults into the view's entity; the same commit-then-copy pattern
            // as the other actions follows.
            UID08025AE oUID08025AE = _UID08025AM.Default(_UID08025AV.Entity); 
            
            if (oUID08025AE.Exceptions.Count == 0) 
            {
                // Commit runs before the view is updated. If it throws, the catch in Process rolls
                // back and records the error, and the view keeps its old entity.
                base.Trans.Commit();

                _UID08025AV.Entity = oUID08025AE;
                _UID08025AV.ZZVIEW_STATUS_CODE = _UID08025AV.ZZEventStatus;
                _UID08025AV.ZZVIEW_STAGEU_CODE = _UID08025AV.ZZEventStage;
            }
            _UID08025AV.Exceptions = oUID08025AE.Exceptions;
        }
        
        public override void OnUpdate()
        {
            // The update result is traced, then committed and shown only when the model reported
            // no exceptions.
            UID08025AE oUID08025AE = _UID08025AM.Update(_UID08025AV.Entity); 

            ZZTrace.Debug ( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oUID08025AE.DATA_STATUS_CODE );
            foreach (LogisticException e in oUID08025AE.Exceptions) 
            {
                ZZTrace.Debug ( ZFILE_NAME, "...123456...Exceptions " + e.Name + " - " + e.Logistic + " - " + e.Refx );
            }
            ZZTrace.Debug ( ZFILE_NAME, "...123456...Count " + oUID08025AE.Exceptions.Count );

            if (oUID08025AE.Exceptions.Count == 0) 
            {
                base.Trans.Commit();

                _UID08025AV.Entity = oUID08025AE;
                _UID08025AV.ZZVIEW_STATUS_CODE = _UID08025AV.ZZEventStatus;
                _UID08025AV.ZZVIEW_STAGEU_CODE = _UID08025AV.ZZEventStage;
            }
            _UID08025AV.Exceptions = oUID08025AE.Exceptions;
        }
        
        public override void OnAddNew()
        {
            // Same flow as OnUpdate, but for inserting the view's entity.
            UID08025AE oUID08025AE = _UID08025AM.AddNew(_UID08025AV.Entity); 

            ZZTrace.Debug ( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oUID08025AE.DATA_STATUS_CODE );
            foreach (LogisticException e in oUID08025AE.Exceptions) 
            {
                ZZTrace.Debug ( ZFILE_NAME, "...123456...Exceptions " + e.Name + " - " + e.Logistic + " - " + e.Refx );
            }
            ZZTrace.Debug ( ZFILE_NAME, "...123456...Count " + oUID08025AE.Exceptions.Count );

            if (oUID08025AE.Exceptions.Count == 0) 
            {
                base.Trans.Commit();

                _UID08025AV.Entity = oUID08025AE;
                _UID08025AV.ZZVIEW_STATUS_CODE = _UID08025AV.ZZEventStatus;
                _UID08025AV.ZZVIEW_STAGEU_CODE = _UID08025AV.ZZEventStage;
            }
            _UID08025AV.Exceptions = oUID08025AE.Exceptions;
        }

        public override void OnDelete()
        {
            // After a successful delete the view is reloaded through OnRetrieve.
            UID08025AE oUID08025AE = _UID08025AM.Delete(_UID08025AV.Entity); 
            
            if (oUID08025AE.Exceptions.Count == 0) 
            {
                base.Trans.Commit();

                OnRetrieve("NEXT");
                _UID08025AV.ZZVIEW_STATUS_CODE = _UID08025AV.ZZEventStatus;
                _UID08025AV.ZZVIEW_STAGEU_CODE = _UID08025AV.ZZEventStage;
            }
            _UID08025AV.Exceptions = oUID08025AE.Exceptions;
        }
        
        public override void OnUserDef(String cAction_Code, String cDefined_Code)
        {
            // The args carry the sub-code, the action, the current view status and the panel name,
            // so the model's UserDefine can tell which custom action to run.
            _XEventArgs.UDEF_CODE = cDefined_Code;
            _XEventArgs.Events = cAction_Code;
            _XEventArgs.STATUS_CODE = _UID08025AV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender = "UID08025A";
            
            UID08025AE oUID08025AE = _UID08025AM.UserDefine(_XEventArgs, _UID08025AV.Entity ); 

            // Like the other actions, a success commits what the custom action wrote.
            if (oUID08025AE.Exceptions.Count == 0) 
            {
                base.Trans.Commit();

                _UID08025AV.Entity = oUID08025AE;
                _UID08025AV.ZZVIEW_STATUS_CODE = _UID08025AV.ZZEventStatus;
                _UID08025AV.ZZVIEW_STAGEU_CODE = _UID08025AV.ZZEventStage;
                
                ZZTrace.Debug ( ZFILE_NAME, cAction_Code + "," + cDefined_Code );
            }
            _UID08025AV.Exceptions = oUID08025AE.Exceptions;
        }

        /// <summary>
        /// Opens the transaction, runs the handlers inside it and closes it. The database name
        /// comes from OnInit, so OnInit must run first.
        /// </summary>
        public override void Process()
        {
            try 
            {
                base.Trans = new StreamContext(base.DbName);
                base.Trans.Writeable = true;
                // The model shares this StreamContext, so whatever it writes is committed or
                // rolled back by the handlers and catches in this class.
                _UID08025AM.Trans = base.Trans;
                _UID08025AM.ZZLiveBlock = _UID08025AV.ZZLiveBlock;
                _UID08025AM.Initialize();
           
                base.Process();
                
                ZZTrace.Debug ( ZFILE_NAME, "Process" );  
            }
            #region catch (LogisticException e) 
            catch (LogisticException e) 
            {
                // A LogisticException is shown as is; any other exception becomes one generic
                // SystemError entry for the view. A rollback failure is logged here but ignored in
                // the second catch.
                _UID08025AV.Exceptions.Add(e);
                ZZTrace.Error ( ZFILE_NAME, e );
                try 
                {
                    base.Trans.RollBack();
                }
                catch (Exception _e_) 
                {
                    ZZTrace.Error ( ZFILE_NAME, _e_ );
                }
            }
            #endregion
            #region catch (Exception e) 
            catch (Exception e) 
            {
                _UID08025AV.Exceptions.Add(new LogisticException("UID08025A", "SystemError", ""));
                ZZTrace.Error ( ZFILE_NAME, e );
                try 
                {
                    base.Trans.RollBack();
                }
                catch (Exception) 
                {
                }
            }
            #endregion
            finally 
            {
                // Runs on every path, so the context is closed after a commit, a rollback or a
                // failed rollback alike.
                base.Trans.Close();
                ZZTrace.Debug ( ZFILE_NAME, "Finally" );
            } 
        }
        
        /// <summary>
        /// User Interface Initialize (First Execute)
        /// </summary>
        public override void OnInit(System.Web.HttpContext objHttpContext)
        {
            // The view is initialised first because the database name, event args, view status and
            // logon id below are all read from it.
            _UID08025AV.OnInit(objHttpContext);
            base.DbName = _UID08025AV.DbName;

            base.ZZEventArgs = _UID08025AV.ZZEventArgs;
            base.ZZVIEW_STATUS_CODE = _UID08025AV.ZZVIEW_STATUS_CODE;
            
            _UID08025AM.ZZLOGON_ID = _UID08025AV.ZZLOGON_ID;

            // Runs after the base action and model have been given their values from the view.
            _UID08025AV.setValue();
        }

        /// <summary>
        /// Render (Final Execute)
        /// </summary>
        public override void Render(HtmlTextWriter objTextWriter)
        {
            // Values are read from the view before it renders, so the output reflects the entity
            // and exceptions set by the handlers.
            _UID08025AV.getValue();
            _UID08025AV.Render(objTextWriter);
        }
    }
}
