/*
 * Builds and renders one record-entry web screen with a search list. OnInit sets the screen up. It
 * reads values from a request-bound status store and opens one StreamContext on the configured
 * database. It hands that context to every helper, lays out fixed and custom-defined fields on an
 * XForm, and registers the form, a quick-search lookup and a paged list panel with a Window.
 * setValue and getValue move field values between the controls and the entity in each direction.
 * Render uses the context, cells panel and window that OnInit configures, so OnInit must run
 * first; Render then builds the toolbar, applies the quick-search filter to the list panel and has
 * the Window write the HTML.
 */
using System;
using System.Web;
using System.Collections.Generic;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Dot.StreamObject;
using System.Web.UI;
using System.IO;

namespace Ixlelin.UserPanel {
    /// <summary>
    /// Every control, helper and the entity are created once per instance by field initialisers,
    /// and the methods below work on those same objects.
    /// </summary>
    public class UID08025AV {        

        /// <summary>
        /// Passed as the source name to the ZZTrace calls in OnInit and Render.
        /// </summary>
        private const string ZFILE_NAME = "UID08025AV";
        /// <summary>
        /// Public list that Render hands to the window just before it draws; nothing in this class
        /// adds to it, so any entries come from the caller.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();        
        /// <summary>
        /// Given to the cells panel's ZZMUKI_EDITION property in OnInit.
        /// </summary>
        const string IXLELIN_EDITION = "MIN";
        #region "Property Getter/Setter"
        /// <summary>
        /// The record that links the controls to the business layer: setValue fills it from the
        /// controls, getValue copies it back, and Render reads its DATA_STATUS_CODE and PK_DATA.
        /// </summary>
        private UID08025AE _UID08025AEntity = new UID08025AE();
        /// <summary>
        /// Replacing the instance takes effect on the next setValue, getValue or Render, since all
        /// three read the backing field.
        /// </summary>
        public UID08025AE Entity
        {
            get {
                return _UID08025AEntity;
            }
            set {
                _UID08025AEntity = value;
            }
        }


        private string _ATVT_CODE = "";
        /// <summary>
        /// Screen key used for captions, panels, permissions, options, dependencies and toolbars;
        /// OnInit assigns the same literal again.
        /// </summary>
        private string UID_CODE = "UID08025A";
        /// <summary>
        /// Reads and writes the lookup control's text, which Render uses as the search value for
        /// the list filter.
        /// </summary>
        public string ZZLookup
        {
            get {
                return _WebLookup.Text;
            }
            set {
                _WebLookup.Text = value;
            }
        }
        /// <summary>
        /// Reads and writes the option control's text, the selected column key that decides which
        /// filter form Render applies.
        /// </summary>
        public string ZZWebOption
        {
            get {
                return _WebOption.Text;
            }
            set {
                _WebOption.Text = value;
            }
        }

        /// <summary>
        /// OnInit replaces objWebPanels with the panels built by dbTab, so anything set through
        /// this property before OnInit is discarded.
        /// </summary>
        public WebPanels ZZPanels
        {
            get {
                return objWebPanels;
            }
            set {
                objWebPanels = value;
            }
        }

        /// <summary>
        /// OnInit overwrites this with ZZGeneral.DbName(), and every helper that takes a DbName
        /// gets this value.
        /// </summary>
        private string _DbName = "";
        public string DbName {
            get {
                return _DbName;
            }
            set {
                _DbName = value;
            }
        }

        /// <summary>
        /// Key into XLiveManagement for the logon id and language; OnInit also passes it to the
        /// converter and the window.
        /// </summary>
        private string _ZZLiveBlock = "";
        public string ZZLiveBlock {
            get {
                return _ZZLiveBlock;
            }
            set {
                _ZZLiveBlock = value;
            }
        }
        /// <summary>
        /// Filled from the live block in OnInit and used as the user for the SECURITY_CODE
        /// access-right check.
        /// </summary>
        private string _ZZLOGON_ID = "";
        public string ZZLOGON_ID {
            get {
                return _ZZLOGON_ID;
            }
            set {
                _ZZLOGON_ID = value;
            }
        }
        /// <summary>
        /// This property and the two ZZEvent properties after the view codes are copied from the
        /// status store in OnInit and are only stored here.
        /// </summary>
        private string _ZZEventOpts = "";
        public string ZZEventOpts {
            get {
                return _ZZEventOpts;
            }
            set {
                _ZZEventOpts = value;
            }
        }

        /// <summary>
        /// Round-trips through the status store: OnInit reads it, and Render writes it back and
        /// pushes it to the window and the cells panel.
        /// </summary>
        private string _ZZVIEW_STATUS_CODE = "";
        public string ZZVIEW_STATUS_CODE {
            get {
                return _ZZVIEW_STATUS_CODE;
            }
            set {
                _ZZVIEW_STATUS_CODE = value;
            }
        }

        /// <summary>
        /// Also read in OnInit and written back in Render; Render shows it in the stage caption and
        /// sends it to the panels store, the print buttons, the window and the cells panel.
        /// </summary>
        private string _ZZVIEW_STAGEU_CODE = "";
        public string ZZVIEW_STAGEU_CODE {
            get {
                return _ZZVIEW_STAGEU_CODE;
            }
            set {
                _ZZVIEW_STAGEU_CODE = value;
            }
        }

        private string _ZZEventStatus = "";
        public string ZZEventStatus {
            get {
                return _ZZEventStatus;
            }
            set {
                _ZZEventStatus = value;
            }
        }

        private string _ZZEventStage = "";
        public string ZZEventStage {
            get {
                return _ZZEventStage;
            }
            set {
                _ZZEventStage = value;
            }
        }

        /// <summary>
        /// Read from the status store in OnInit and forwarded to the cells panel in Render.
        /// </summary>
        private string _ZZEventArgs = "";
        public string ZZEventArgs {
            get {
                return _ZZEventArgs;
            }
            set {
                _ZZEventArgs = value;
            }
        }

        /// <summary>
        /// Taken from the status store first; OnInit falls back to the live block's LOGON_LANG when
        /// the status value is empty.
        /// </summary>
        private string _LOGON_LANG = "";
        public string LOGON_LANG {
            get
            {
                return _LOGON_LANG;
            }
            set
            {
                _LOGON_LANG = value;
            }
        }

        public string ATVT_CODE {
            get {
                return _ATVT_CODE;
            }
            set {
                _ATVT_CODE = value;
            }
        }

        /// <summary>
        /// Backed by _DATA_STATUS_CODE, which starts as "NONE"; Render passes the entity's
        /// DATA_STATUS_CODE to the toolbars, not this property.
        /// </summary>
        public string DATA_STATUS_CODE {
            get {
                return _DATA_STATUS_CODE;
            }
            set {
                _DATA_STATUS_CODE = value;
            }
        }
        
        #endregion

        //Data Declaration 
        private WebPanels objWebPanels = new WebPanels();
        /// <summary>
        /// OnInit gives it the live block and Trans before any conversion runs in the form setup;
        /// setValue and getValue convert every editable field through it.
        /// </summary>
        private Ixlelin.Framework.Util.XConvert _Convert = new Ixlelin.Framework.Util.XConvert();
        /// <summary>
        /// Created in OnInit, so it is null until OnInit has run.
        /// </summary>
        private XForm oXForm;
        private XEventArgs objXEventArgs = new XEventArgs();
        /// <summary>
        /// Replaced by a new instance in OnInit, which then loads the captions before the first
        /// lookup.
        /// </summary>
        private Ixlelin.Framework.ZZCaptions _Captions = new Ixlelin.Framework.ZZCaptions();


        /// <summary>
        /// Gets Trans in OnInit and decides whether the security and audit captions are attached to
        /// the form.
        /// </summary>
        private Ixlelin.Framework.ZZDocsPermission _DocsPermission = new Ixlelin.Framework.ZZDocsPermission();


        /// <summary>
        /// Key/value store bound to the HttpContext in OnInit; its indexer returns strings, which
        /// the code compares with "".
        /// </summary>
        private XStatus _STATUS_DATA = new XStatus();
        private WebLookup _WebLookup = new WebLookup();
        private WebOption _WebOption = new WebOption();

        /// <summary>
        /// Container that receives the panels, lookup, form, list panel and toolbar, and writes all
        /// of them in Render.
        /// </summary>
        private Window oWindow = new Window();
        /// <summary>
        /// Replaced in Render by the button set built by dbToolbar.
        /// </summary>
        private WebBTNS objWebBTNS = new WebBTNS();
        /// <summary>
        /// One StreamContext is created per OnInit call and shared by every helper that has a Trans
        /// property.
        /// </summary>
        private StreamContext Trans;
        /// <summary>
        /// Paged list panel; OnInit configures it and Render filters and processes it.
        /// </summary>
        private WebCellsPanel _WebCellsPanel = new WebCellsPanel();

        /// <summary>
        /// Editable input controls, one per entity field; each control whose field has a pick list
        /// is paired with a WebBrowser declared right after it.
        /// </summary>
        private Ixlelin.Framework.UI.WebTextBox objTMRHDTM_TM_NO = new Ixlelin.Framework.UI.WebTextBox();
        private Ixlelin.Framework.UI.WebTextBox objTMRHDTM_COMP_CODE = new Ixlelin.Framework.UI.WebTextBox();
        private Ixlelin.Framework.UI.WebBrowser objTMRHDTM_COMP_CODEBrw = new Ixlelin.Framework.UI.WebBrowser();
        private Ixlelin.Framework.UI.WebTextBox objTMRHDTM_ODTP_STATUS = new Ixlelin.Framework.UI.WebTextBox();
        private Ixlelin.Framework.UI.WebTextBox objTMRHDTM_ODTP_CODE = new Ixlelin.Framework.UI.WebTextBox();
        private Ixlelin.Framework.UI.WebBrowser objTMRHDTM_ODTP_CODEBrw = new Ixlelin.Framework.UI.WebBrowser();
        private Ixlelin.Framework.UI.WebTextBox objTMRHDTM_TRANS_CODE = new Ixlelin.Framework.UI.WebTextBox();
        private Ixlelin.Framework.UI.WebBrowser objTMRHDTM_TRANS_CODEBrw = new Ixlelin.Framework.UI.WebBrowser();
        private Ixlelin.Framework.UI.WebDateBox objTMRHDTM_TRANS_DATE = new Ixlelin.Framework.UI.WebDateBox();
        private Ixlelin.Framework.UI.WebTextBox objTMRHDTM_WH_CODE = new Ixlelin.Framework.UI.WebTextBox();
        private Ixlelin.Framework.UI.WebBrowser objTMRHDTM_WH_CODEBrw = new Ixlelin.Framework.UI.WebBrowser();
        private Ixlelin.Framework.UI.WebTextBox objTMRHDTM_WH_REFX = new Ixlelin.Framework.UI.WebTextBox();
        private Ixlelin.Framework.UI.WebBrowser objTMRHDTM_WH_REFXBrw = new Ixlelin.Framework.UI.WebBrowser();
        private Ixlelin.Framework.UI.WebTextBox objTMRHDTM_REFX_NO = new Ixlelin.Framework.UI.WebTextBox();
        private Ixlelin.Framework.UI.WebMemoBox objTMRHDTM_TM_ODTP_RMKS = new Ixlelin.Framework.UI.WebMemoBox();
        /// <summary>
        /// Display-only captions for security and audit values; getValue fills their Text, but
        /// OnInit attaches them only when the access check passes.
        /// </summary>
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_USECURITY_CODE1 = new Ixlelin.Framework.UI.WebCaption();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_USECURITY_CODE2 = new Ixlelin.Framework.UI.WebCaption();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_USECURITY_CODE3 = new Ixlelin.Framework.UI.WebCaption();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_USECURITY_CODE4 = new Ixlelin.Framework.UI.WebCaption();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_USECURITY_CODE5 = new Ixlelin.Framework.UI.WebCaption();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_USECURITY_CODE6 = new Ixlelin.Framework.UI.WebCaption();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_UZADD_DATE = new Ixlelin.Framework.UI.WebCaption();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_UZADD_USER = new Ixlelin.Framework.UI.WebCaption();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_UZCHG_DATE = new Ixlelin.Framework.UI.WebCaption();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_UZCHG_USER = new Ixlelin.Framework.UI.WebCaption();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_USECURITY_RIGHT = new Ixlelin.Framework.UI.WebCaption();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_USTAGE_CODE = new Ixlelin.Framework.UI.WebCaption();
        /// <summary>
        /// Hidden box that OnInit always adds to the form.
        /// </summary>
        private Ixlelin.Framework.UI.WebHideBox objDATA_VFS_UXDIR_CODE = new Ixlelin.Framework.UI.WebHideBox();
        private Ixlelin.Framework.UI.WebCaption objTMRHDTM_XUID_CODE = new Ixlelin.Framework.UI.WebCaption();
        
        /// <summary>
        /// Collects each control that OnInit builds from the ZZCDF rows, alongside adding it to the
        /// form.
        /// </summary>
        private List<AComponent> _ZZCDFElect = new List<AComponent>();
        private string _DATA_STATUS_CODE = "NONE";
        /// <summary>
        /// Copies the text of each editable control into the matching entity field, converting
        /// TRANS_DATE to a date and every other field to a string. The security and audit captions
        /// are not read back, so the entity keeps whatever values it already had for them.
        /// </summary>
        public void setValue()
        {
            _UID08025AEntity.TM_NO = _Convert.ToString(this.objTMRHDTM_TM_NO.Text);
            //Setting for Last Search
            if (_STATUS_DATA["IsPostBack"] == "")
            {
                // Only on the first load, when the status store's IsPostBack value is empty: a
                // non-empty request value lnk_TMRHDTM_TM_NO replaces the text box value. For
                // example, a first request carrying lnk_TMRHDTM_TM_NO=A7 sets TM_NO to A7 whatever
                // the box holds; on a postback the box value stays.
                if (ZZGeneral.XRequest("lnk_TMRHDTM_TM_NO") != "")
                {
                    _UID08025AEntity.TM_NO = ZZGeneral.XRequest("lnk_TMRHDTM_TM_NO");
                }
            }
_UID08025AEntity.COMP_CODE = _Convert.ToString(this.objTMRHDTM_COMP_CODE.Text);
            _UID08025AEntity.ODTP_STATUS = _Convert.ToString(this.objTMRHDTM_ODTP_STATUS.Text);
            _UID08025AEntity.ODTP_CODE = _Convert.ToString(this.objTMRHDTM_ODTP_CODE.Text);
            _UID08025AEntity.TRANS_CODE = _Convert.ToString(this.objTMRHDTM_TRANS_CODE.Text);
            // The only field converted with ToDateTime; how empty text converts is up to XConvert.
            _UID08025AEntity.TRANS_DATE = _Convert.ToDateTime(this.objTMRHDTM_TRANS_DATE.Text);
            _UID08025AEntity.WH_CODE = _Convert.ToString(this.objTMRHDTM_WH_CODE.Text);
            _UID08025AEntity.WH_REFX = _Convert.ToString(this.objTMRHDTM_WH_REFX.Text);
            _UID08025AEntity.REFX_NO = _Convert.ToString(this.objTMRHDTM_REFX_NO.Text);
            _UID08025AEntity.TM_ODTP_RMKS = _Convert.ToString(this.objTMRHDTM_TM_ODTP_RMKS.Text);
        }
        
        /// <summary>
        /// Writes the entity back to the controls: the editable fields go through
        /// _Convert.ToString, while the security and audit captions take the entity values
        /// directly.
        /// </summary>
        public void getValue()
        {
            // Stores TM_NO in the panels store under this screen's XTM_NO key before the text box
            // is filled.
            objWebPanels[UID_CODE, "XTM_NO"] = _Convert.ToString(this._UID08025AEntity.TM_NO);
            this.objTMRHDTM_TM_NO.Text = _Convert.ToString(this._UID08025AEntity.TM_NO);
            this.objTMRHDTM_COMP_CODE.Text = _Convert.ToString(this._UID08025AEntity.COMP_CODE);
            this.objTMRHDTM_ODTP_STATUS.Text = _Convert.ToString(this._UID08025AEntity.ODTP_STATUS);
            this.objTMRHDTM_ODTP_CODE.Text = _Convert.ToString(this._UID08025AEntity.ODTP_CODE);
            this.objTMRHDTM_TRANS_CODE.Text = _Convert.ToString(this._UID08025AEntity.TRANS_CODE);
            // The date is turned back into text by XConvert, so the displayed format is whatever
            // it produces.
            this.objTMRHDTM_TRANS_DATE.Text = _Convert.ToString(this._UID08025AEntity.TRANS_DATE);
            this.objTMRHDTM_WH_CODE.Text = _Convert.ToString(this._UID08025AEntity.WH_CODE);
            this.objTMRHDTM_WH_REFX.Text = _Convert.ToString(this._UID08025AEntity.WH_REFX);
            this.objTMRHDTM_REFX_NO.Text = _Convert.ToString(this._UID08025AEntity.REFX_NO);
            this.objTMRHDTM_TM_ODTP_RMKS.Text = _Convert.ToString(this._UID08025AEntity.TM_ODTP_RMKS);
            this.objTMRHDTM_USECURITY_CODE1.Text = this._UID08025AEntity.USECURITY_CODE1;
            this.objTMRHDTM_USECURITY_CODE2.Text = this._UID08025AEntity.USECURITY_CODE2;
            this.objTMRHDTM_USECURITY_CODE3.Text = this._UID08025AEntity.USECURITY_CODE3;
            this.objTMRHDTM_USECURITY_CODE4.Text = this._UID08025AEntity.USECURITY_CODE4;
            this.objTMRHDTM_USECURITY_CODE5.Text = this._UID08025AEntity.USECURITY_CODE5;
            this.objTMRHDTM_USECURITY_CODE6.Text = this._UID08025AEntity.USECURITY_CODE6;
            // USECURITY_RIGHT is the only caption value that needs ToString, since the others are
            // assigned as they are.
            this.objTMRHDTM_USECURITY_RIGHT.Text = this._UID08025AEntity.USECURITY_RIGHT.ToString();
            this.objTMRHDTM_UZADD_DATE.Text = this._UID08025AEntity.UZADD_DATE;
            this.objTMRHDTM_UZADD_USER.Text = this._UID08025AEntity.UZADD_USER;
            this.objTMRHDTM_UZCHG_DATE.Text = this._UID08025AEntity.UZCHG_DATE;
            this.objTMRHDTM_UZCHG_USER.Text = this._UID08025AEntity.UZCHG_USER;
        }
              


        /// <summary>
        /// Builds the whole screen. The order matters: the status store comes first, then Trans and
        /// the live block, and every helper that needs Trans is configured after it exists. The
        /// window's own OnInit runs last, once all components have been added to it.
        /// </summary>
        public void OnInit(HttpContext objHttpContext)
        {
            // Reassigns the screen key so every helper below uses the same value.
            UID_CODE = "UID08025A";
            DbName = ZZGeneral.DbName();
            // The status store must be bound to the HttpContext before any of the reads and writes
            // below.
            _STATUS_DATA.OnInit(objHttpContext);
            _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
            // The same query code is given to the cells panel as USQL_CODE further down.
            _STATUS_DATA["ZZUSQL_CODE"] = "QID08025A";

            // Copies the request-level event and view values into the properties; missing keys
            // come back as the store's default.
            this.ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
            this.ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            this.LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            this.ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            this.ZZEventStage = _STATUS_DATA["ZZEventStage"];
            this.ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
            this.ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            this.ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

            // Created from the DbName just read, and passed unchanged to every later helper.
            Trans = new StreamContext(DbName);
            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + this.ZZLiveBlock);

            // Shared singleton; its DbName is set before the live block is indexed.
            Ixlelin.Framework.XLiveManagement objLiveManagement = Ixlelin.Framework.XLiveManagement.getInstance();
            objLiveManagement.DbName = DbName;
            // Example: if the status store's LOGON_LANG is "", the language comes from the same
            // live block that supplied LOGON_ID.
            ZZLOGON_ID = objLiveManagement[this.ZZLiveBlock].getValue("LOGON_ID");
            if (LOGON_LANG == "")
            {
                LOGON_LANG = objLiveManagement[this.ZZLiveBlock].getValue("LOGON_LANG");
            }
            //Define XConvert
            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = Trans;

            
            
            this._Captions = new Ixlelin.Framework.ZZCaptions();
            this._Captions.DbName = DbName;
            _DocsPermission.Trans = Trans;

            // dbTab needs UID_CODE and Trans set before Create builds the panels.
            dbTab objdbTab = new dbTab();
            objdbTab.UID_CODE = UID_CODE;
            objdbTab.Trans = Trans;
            objdbTab.Create();

            // Replaces the field's initial panels object, so the window and later reads all share
            // the panels dbTab built.
            this.objWebPanels = objdbTab.Panels;
            oWindow.AddPanels(objWebPanels);

            this.oWindow.Trans = Trans;
            this.oWindow.ZZLiveBlock = ZZLiveBlock;
            this.oWindow.LOGON_LANG = this.LOGON_LANG;

            ZZSetting objZZSetting = new ZZSetting();
            objZZSetting.Trans = Trans;

            // Captions are loaded here, before the first Caption lookup below.
            _Captions.LoadCaption();
            //Setting for Lookup
            this._WebOption.Name = "Txt_Quick_Field";
            this._WebOption.STATUS_CODE = "VIEW";
            this._WebOption.VIEW_STATUS_CODE = "VIEW";
            // When the ZZLOOKUP_ANY_COLUMN setting (read with "YES" as its second argument) is
            // true, an extra ZZLOOKUP_ANY_COLUMN entry is added first, and STATUS_CODE and
            // VIEW_STAGEU_CODE switch to HIDDEN. Render treats that key as a search over every
            // listed column.
            bool isZZLOOKUP_ANY_COLUMN = objZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (isZZLOOKUP_ANY_COLUMN == true)
            {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }
            // One option per searchable column, keyed as table.column; Render passes the key
            // straight to the filter. TRANS_DATE has no entry. This list must match the
            // zzALL_COLUMN list built in Render.
            _WebOption.Add("TMRHDTM.TM_NO", _Captions.Caption(UID_CODE, "lbl_TM_NO"));
            _WebOption.Add("TMRHDTM.COMP_CODE", _Captions.Caption(UID_CODE, "lbl_COMP_CODE"));
            _WebOption.Add("TMRHDTM.ODTP_STATUS", _Captions.Caption(UID_CODE, "lbl_ODTP_STATUS"));
            _WebOption.Add("TMRHDTM.ODTP_CODE", _Captions.Caption(UID_CODE, "lbl_ODTP_CODE"));
            _WebOption.Add("TMRHDTM.TRANS_CODE", _Captions.Caption(UID_CODE, "lbl_TRANS_CODE"));
            _WebOption.Add("TMRHDTM.WH_CODE", _Captions.Caption(UID_CODE, "lbl_WH_CODE"));
            _WebOption.Add("TMRHDTM.WH_REFX", _Captions.Caption(UID_CODE, "lbl_WH_REFX"));
            _WebOption.Add("TMRHDTM.REFX_NO", _Captions.Caption(UID_CODE, "lbl_REFX_NO"));
            _WebOption.Add("TMRHDTM.TM_ODTP_RMKS", _Captions.Caption(UID_CODE, "lbl_TM_ODTP_RMKS"));

            // The lookup works from the option list built above and is then registered with the
            // window.
            this._WebLookup.UGET_CODE = "QDD08025A";
            this._WebLookup.Trans = Trans;
            this._WebLookup.DbName = DbName;
            this._WebLookup.XWebOption = _WebOption;
            oWindow.AddLookUp(_WebLookup);


            
            
            //Load_Option
            XOption objXOptions = new XOption();
            objXOptions.UID_CODE = this.UID_CODE;
            objXOptions.Trans = Trans;

            // Dependencies are gathered here but processed only after all controls are on the
            // form.
            XDepend objXDepends = new XDepend();
            objXDepends.UID_CODE = this.UID_CODE;
            objXDepends.Trans = Trans;

            // The custom-defined field rows are processed after the fixed fields, so their
            // controls join the form after them.
            ZZCDF objZZCDF = new ZZCDF();
            objZZCDF.UID_CODE = this.UID_CODE;
            objZZCDF.Trans = Trans;

            oXForm = new XForm();
            oXForm.UID_CODE = "UID08025A";
            this.oXForm.DbName = DbName;
            // Each field block sets the same properties in the same order and then adds the
            // control to the form; Name is the control name that OnBlurEvents strings refer to.
            this.objTMRHDTM_TM_NO.Name = "Txt_TMRHDTM_TM_NO";
            this.objTMRHDTM_TM_NO.OnBlurEvents = "";
            this.objTMRHDTM_TM_NO.Length = 12;
            this.objTMRHDTM_TM_NO.Height = 0;
            this.objTMRHDTM_TM_NO.Decimal_Point = 0;
            this.objTMRHDTM_TM_NO.STATUS_CODE = "";
            this.objTMRHDTM_TM_NO.Compulsory = false;
            this.objTMRHDTM_TM_NO.Caption = this._Captions.Caption(UID_CODE, "lbl_TM_NO");
            this.objTMRHDTM_TM_NO.COLSPAN = 1;
            this.objTMRHDTM_TM_NO.ROWSPAN = 1;
            // Fixed-field Index values step by 1000, from 102000 for TM_NO to 111000 for the
            // remarks; the hidden box uses 102002 and the custom fields take their ORDINAL.
            this.objTMRHDTM_TM_NO.Index = 102000;
            // NEW_LINE is true for TM_NO, ODTP_CODE, WH_CODE and the remarks, so the fixed fields
            // are grouped as three, three, three and one.
            this.objTMRHDTM_TM_NO.NEW_LINE = true;
            this.objTMRHDTM_TM_NO.NEW_CELL = true;
            this.objTMRHDTM_TM_NO.LINE_REVEAL = false;
            
            this.oXForm.AddObject(objTMRHDTM_TM_NO);
            this.objTMRHDTM_COMP_CODE.Name = "Txt_TMRHDTM_COMP_CODE";
            this.objTMRHDTM_COMP_CODE.OnBlurEvents = "";
            this.objTMRHDTM_COMP_CODE.Length = 8;
            this.objTMRHDTM_COMP_CODE.Height = 0;
            this.objTMRHDTM_COMP_CODE.Decimal_Point = 0;
            // COMP_CODE and ODTP_CODE carry "ADDNEW" alone, while the later compulsory fields
            // carry "ADDNEW,UPDATE"; TM_NO and ODTP_STATUS carry an empty code.
            this.objTMRHDTM_COMP_CODE.STATUS_CODE = "ADDNEW";
            this.objTMRHDTM_COMP_CODE.Compulsory = true;
            this.objTMRHDTM_COMP_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_COMP_CODE");
            this.objTMRHDTM_COMP_CODE.COLSPAN = 1;
            this.objTMRHDTM_COMP_CODE.ROWSPAN = 1;
            this.objTMRHDTM_COMP_CODE.Index = 103000;
            this.objTMRHDTM_COMP_CODE.NEW_LINE = false;
            this.objTMRHDTM_COMP_CODE.NEW_CELL = true;
            this.objTMRHDTM_COMP_CODE.LINE_REVEAL = false;
            
            this.oXForm.AddObject(objTMRHDTM_COMP_CODE);
            // Attaches the pick-list browser; its UGET_CODE and ACTIVE_FIELD pick the source list
            // and the column returned.
            this.objTMRHDTM_COMP_CODE.Browser = this.objTMRHDTM_COMP_CODEBrw;
            this.objTMRHDTM_COMP_CODEBrw.UGET_CODE = "COMP_CODE";
            this.objTMRHDTM_COMP_CODEBrw.Data_Viewer = "";
            this.objTMRHDTM_COMP_CODEBrw.ACTIVE_FIELD = "ZNCOMPTM.COMP_CODE";
            // Replaces the empty OnBlurEvents set above with a RefreshData call built from the
            // same UGET_CODE and this control's Name, so renaming the control means changing this
            // string too.
            this.objTMRHDTM_COMP_CODE.OnBlurEvents = "RefreshData('COMP_CODE','XREF','Txt_TMRHDTM_COMP_CODE');";
            this.objTMRHDTM_COMP_CODE.UGET_CODE = "COMP_CODE";
            this.objTMRHDTM_ODTP_STATUS.Name = "Txt_TMRHDTM_ODTP_STATUS";
            this.objTMRHDTM_ODTP_STATUS.OnBlurEvents = "";
            this.objTMRHDTM_ODTP_STATUS.Length = 8;
            this.objTMRHDTM_ODTP_STATUS.Height = 0;
            this.objTMRHDTM_ODTP_STATUS.Decimal_Point = 0;
            this.objTMRHDTM_ODTP_STATUS.STATUS_CODE = "";
            this.objTMRHDTM_ODTP_STATUS.Compulsory = false;
            this.objTMRHDTM_ODTP_STATUS.Caption = this._Captions.Caption(UID_CODE, "lbl_ODTP_STATUS");
            this.objTMRHDTM_ODTP_STATUS.COLSPAN = 1;
            this.objTMRHDTM_ODTP_STATUS.ROWSPAN = 1;
            this.objTMRHDTM_ODTP_STATUS.Index = 104000;
            this.objTMRHDTM_ODTP_STATUS.NEW_LINE = false;
            this.objTMRHDTM_ODTP_STATUS.NEW_CELL = true;
            this.objTMRHDTM_ODTP_STATUS.LINE_REVEAL = false;
            
            this.oXForm.AddObject(objTMRHDTM_ODTP_STATUS);
            this.objTMRHDTM_ODTP_CODE.Name = "Txt_TMRHDTM_ODTP_CODE";
            this.objTMRHDTM_ODTP_CODE.OnBlurEvents = "";
            this.objTMRHDTM_ODTP_CODE.Length = 8;
            this.objTMRHDTM_ODTP_CODE.Height = 0;
            this.objTMRHDTM_ODTP_CODE.Decimal_Point = 0;
            this.objTMRHDTM_ODTP_CODE.STATUS_CODE = "ADDNEW";
            this.objTMRHDTM_ODTP_CODE.Compulsory = true;
            this.objTMRHDTM_ODTP_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_ODTP_CODE");
            this.objTMRHDTM_ODTP_CODE.COLSPAN = 1;
            this.objTMRHDTM_ODTP_CODE.ROWSPAN = 1;
            this.objTMRHDTM_ODTP_CODE.Index = 105000;
            this.objTMRHDTM_ODTP_CODE.NEW_LINE = true;
            this.objTMRHDTM_ODTP_CODE.NEW_CELL = true;
            this.objTMRHDTM_ODTP_CODE.LINE_REVEAL = false;
            
            this.oXForm.AddObject(objTMRHDTM_ODTP_CODE);
            this.objTMRHDTM_ODTP_CODE.Browser = this.objTMRHDTM_ODTP_CODEBrw;
            // ODTP_CODE reads its pick list through BXD20090A and returns ZUODTPTM.ODTP_CODE.
            this.objTMRHDTM_ODTP_CODEBrw.UGET_CODE = "BXD20090A";
            this.objTMRHDTM_ODTP_CODEBrw.Data_Viewer = "";
            this.objTMRHDTM_ODTP_CODEBrw.ACTIVE_FIELD = "ZUODTPTM.ODTP_CODE";
            this.objTMRHDTM_ODTP_CODE.OnBlurEvents = "RefreshData('BXD20090A','XREF','Txt_TMRHDTM_ODTP_CODE');";
            this.objTMRHDTM_ODTP_CODE.UGET_CODE = "BXD20090A";
            this.objTMRHDTM_TRANS_CODE.Name = "Txt_TMRHDTM_TRANS_CODE";
            this.objTMRHDTM_TRANS_CODE.OnBlurEvents = "";
            this.objTMRHDTM_TRANS_CODE.Length = 8;
            this.objTMRHDTM_TRANS_CODE.Height = 0;
            this.objTMRHDTM_TRANS_CODE.Decimal_Point = 0;
            this.objTMRHDTM_TRANS_CODE.STATUS_CODE = "ADDNEW,UPDATE";
            this.objTMRHDTM_TRANS_CODE.Compulsory = true;
            this.objTMRHDTM_TRANS_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_TRANS_CODE");
            this.objTMRHDTM_TRANS_CODE.COLSPAN = 1;
            this.objTMRHDTM_TRANS_CODE.ROWSPAN = 1;
            this.objTMRHDTM_TRANS_CODE.Index = 106000;
            this.objTMRHDTM_TRANS_CODE.NEW_LINE = false;
            this.objTMRHDTM_TRANS_CODE.NEW_CELL = true;
            this.objTMRHDTM_TRANS_CODE.LINE_REVEAL = false;
            
            this.oXForm.AddObject(objTMRHDTM_TRANS_CODE);
            this.objTMRHDTM_TRANS_CODE.Browser = this.objTMRHDTM_TRANS_CODEBrw;
            // TRANS_CODE uses BXD20092A, with the same code in the blur handler below.
            this.objTMRHDTM_TRANS_CODEBrw.UGET_CODE = "BXD20092A";
            this.objTMRHDTM_TRANS_CODEBrw.Data_Viewer = "";
            this.objTMRHDTM_TRANS_CODEBrw.ACTIVE_FIELD = "TRANCDM.TRANS_CODE";
            this.objTMRHDTM_TRANS_CODE.OnBlurEvents = "RefreshData('BXD20092A','XREF','Txt_TMRHDTM_TRANS_CODE');";
            this.objTMRHDTM_TRANS_CODE.UGET_CODE = "BXD20092A";
            this.objTMRHDTM_TRANS_DATE.Name = "Txt_TMRHDTM_TRANS_DATE";
            this.objTMRHDTM_TRANS_DATE.OnBlurEvents = "";
            this.objTMRHDTM_TRANS_DATE.Length = 0;
            this.objTMRHDTM_TRANS_DATE.Height = 0;
            this.objTMRHDTM_TRANS_DATE.Decimal_Point = 0;
            this.objTMRHDTM_TRANS_DATE.STATUS_CODE = "ADDNEW,UPDATE";
            this.objTMRHDTM_TRANS_DATE.Compulsory = true;
            this.objTMRHDTM_TRANS_DATE.Caption = this._Captions.Caption(UID_CODE, "lbl_TRANS_DATE");
            this.objTMRHDTM_TRANS_DATE.COLSPAN = 1;
            this.objTMRHDTM_TRANS_DATE.ROWSPAN = 1;
            this.objTMRHDTM_TRANS_DATE.Index = 107000;
            this.objTMRHDTM_TRANS_DATE.NEW_LINE = false;
            this.objTMRHDTM_TRANS_DATE.NEW_CELL = true;
            this.objTMRHDTM_TRANS_DATE.LINE_REVEAL = false;
            // The date box's Title caption is looked up without the screen key, unlike the field
            // captions.
            this.objTMRHDTM_TRANS_DATE.Title = _Captions.Caption("lbl_Date_Column_Title");
            
            this.oXForm.AddObject(objTMRHDTM_TRANS_DATE);
            this.objTMRHDTM_WH_CODE.Name = "Txt_TMRHDTM_WH_CODE";
            this.objTMRHDTM_WH_CODE.OnBlurEvents = "";
            this.objTMRHDTM_WH_CODE.Length = 8;
            this.objTMRHDTM_WH_CODE.Height = 0;
            this.objTMRHDTM_WH_CODE.Decimal_Point = 0;
            this.objTMRHDTM_WH_CODE.STATUS_CODE = "ADDNEW,UPDATE";
            this.objTMRHDTM_WH_CODE.Compulsory = true;
            this.objTMRHDTM_WH_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_WH_CODE");
            this.objTMRHDTM_WH_CODE.COLSPAN = 1;
            this.objTMRHDTM_WH_CODE.ROWSPAN = 1;
            this.objTMRHDTM_WH_CODE.Index = 108000;
            this.objTMRHDTM_WH_CODE.NEW_LINE = true;
            this.objTMRHDTM_WH_CODE.NEW_CELL = true;
            this.objTMRHDTM_WH_CODE.LINE_REVEAL = false;
            
            this.oXForm.AddObject(objTMRHDTM_WH_CODE);
            this.objTMRHDTM_WH_CODE.Browser = this.objTMRHDTM_WH_CODEBrw;
            this.objTMRHDTM_WH_CODEBrw.UGET_CODE = "WH_CODE";
            this.objTMRHDTM_WH_CODEBrw.Data_Viewer = "";
            this.objTMRHDTM_WH_CODEBrw.ACTIVE_FIELD = "WHCDTBM.WH_CODE";
            this.objTMRHDTM_WH_CODE.OnBlurEvents = "RefreshData('WH_CODE','XREF','Txt_TMRHDTM_WH_CODE');";
            this.objTMRHDTM_WH_CODE.UGET_CODE = "WH_CODE";
            this.objTMRHDTM_WH_REFX.Name = "Txt_TMRHDTM_WH_REFX";
            this.objTMRHDTM_WH_REFX.OnBlurEvents = "";
            this.objTMRHDTM_WH_REFX.Length = 8;
            this.objTMRHDTM_WH_REFX.Height = 0;
            this.objTMRHDTM_WH_REFX.Decimal_Point = 0;
            this.objTMRHDTM_WH_REFX.STATUS_CODE = "ADDNEW,UPDATE";
            this.objTMRHDTM_WH_REFX.Compulsory = true;
            this.objTMRHDTM_WH_REFX.Caption = this._Captions.Caption(UID_CODE, "lbl_WH_REFX");
            this.objTMRHDTM_WH_REFX.COLSPAN = 1;
            this.objTMRHDTM_WH_REFX.ROWSPAN = 1;
            this.objTMRHDTM_WH_REFX.Index = 109000;
            this.objTMRHDTM_WH_REFX.NEW_LINE = false;
            this.objTMRHDTM_WH_REFX.NEW_CELL = true;
            this.objTMRHDTM_WH_REFX.LINE_REVEAL = false;
            
            this.oXForm.AddObject(objTMRHDTM_WH_REFX);
            this.objTMRHDTM_WH_REFX.Browser = this.objTMRHDTM_WH_REFXBrw;
            // WH_REFX reuses the WH_CODE list and active field, so both warehouse fields pick from
            // the same source through separate browser objects.
            this.objTMRHDTM_WH_REFXBrw.UGET_CODE = "WH_CODE";
            this.objTMRHDTM_WH_REFXBrw.Data_Viewer = "";
            this.objTMRHDTM_WH_REFXBrw.ACTIVE_FIELD = "WHCDTBM.WH_CODE";
            this.objTMRHDTM_WH_REFX.OnBlurEvents = "RefreshData('WH_CODE','XREF','Txt_TMRHDTM_WH_REFX');";
            this.objTMRHDTM_WH_REFX.UGET_CODE = "WH_CODE";
            this.objTMRHDTM_REFX_NO.Name = "Txt_TMRHDTM_REFX_NO";
            this.objTMRHDTM_REFX_NO.OnBlurEvents = "";
            this.objTMRHDTM_REFX_NO.Length = 12;
            this.objTMRHDTM_REFX_NO.Height = 0;
            this.objTMRHDTM_REFX_NO.Decimal_Point = 0;
            this.objTMRHDTM_REFX_NO.STATUS_CODE = "ADDNEW,UPDATE";
            this.objTMRHDTM_REFX_NO.Compulsory = true;
            this.objTMRHDTM_REFX_NO.Caption = this._Captions.Caption(UID_CODE, "lbl_REFX_NO");
            this.objTMRHDTM_REFX_NO.COLSPAN = 1;
            this.objTMRHDTM_REFX_NO.ROWSPAN = 1;
            this.objTMRHDTM_REFX_NO.Index = 110000;
            this.objTMRHDTM_REFX_NO.NEW_LINE = false;
            this.objTMRHDTM_REFX_NO.NEW_CELL = true;
            this.objTMRHDTM_REFX_NO.LINE_REVEAL = false;
            
            this.oXForm.AddObject(objTMRHDTM_REFX_NO);
            this.objTMRHDTM_TM_ODTP_RMKS.Name = "Txt_TMRHDTM_TM_ODTP_RMKS";
            this.objTMRHDTM_TM_ODTP_RMKS.OnBlurEvents = "";
            this.objTMRHDTM_TM_ODTP_RMKS.Length = 60;
            this.objTMRHDTM_TM_ODTP_RMKS.Height = 0;
            this.objTMRHDTM_TM_ODTP_RMKS.Decimal_Point = 0;
            this.objTMRHDTM_TM_ODTP_RMKS.STATUS_CODE = "ADDNEW,UPDATE";
            this.objTMRHDTM_TM_ODTP_RMKS.Compulsory = false;
            this.objTMRHDTM_TM_ODTP_RMKS.Caption = this._Captions.Caption(UID_CODE, "lbl_TM_ODTP_RMKS");
            // The remarks box spans four columns and starts its own group, with a length of 60.
            this.objTMRHDTM_TM_ODTP_RMKS.COLSPAN = 4;
            this.objTMRHDTM_TM_ODTP_RMKS.ROWSPAN = 1;
            this.objTMRHDTM_TM_ODTP_RMKS.Index = 111000;
            this.objTMRHDTM_TM_ODTP_RMKS.NEW_LINE = true;
            this.objTMRHDTM_TM_ODTP_RMKS.NEW_CELL = true;
            this.objTMRHDTM_TM_ODTP_RMKS.LINE_REVEAL = false;
            
            this.oXForm.AddObject(objTMRHDTM_TM_ODTP_RMKS);

            // Process must run before ZZCDFS is read. Each row becomes one control chosen by
            // CDF_TP_CODE: D makes a date box, L a check box, N a float box, and any other value a
            // text box. Example: a row with CDF_CODE X1 and type N gives a WebFloatBox named
            // Txt_CDF_X1.
            objZZCDF.Process();
            foreach (VContexts oVContext_ZZCDF in objZZCDF.ZZCDFS)
            {
                AComponent objcontrol;
                if (oVContext_ZZCDF.getValue("CDF_TP_CODE") == "D")
                {
                    objcontrol = new WebDateBox();
                }
                else if (oVContext_ZZCDF.getValue("CDF_TP_CODE") == "L")
                {
                    objcontrol = new WebCheckBox();
                }
                else if (oVContext_ZZCDF.getValue("CDF_TP_CODE") == "N")
                {
                    objcontrol = new WebFloatBox();
                }
                else
                {
                    objcontrol = new WebTextBox();
                }
                objcontrol.Name = "Txt_CDF_" + oVContext_ZZCDF.getValue("CDF_CODE");
                // Length and decimal places come from the row; Height is fixed at 1, while the
                // fixed fields use 0.
                objcontrol.Length = oVContext_ZZCDF.getInteger("CDF_LENGTH");
                objcontrol.Height = 1;
                objcontrol.Decimal_Point = oVContext_ZZCDF.getInteger("DECIMAL_POINT");
                objcontrol.STATUS_CODE = oVContext_ZZCDF.getValue("STATUS_CODE");
                // A row whose COLUMN_NULLABLE is false gives a compulsory control.
                objcontrol.Compulsory = !(oVContext_ZZCDF.getBoolean("COLUMN_NULLABLE"));
                // A non-empty LABEL_ID is looked up as a caption for this screen; otherwise the
                // row's CDF_NAME01 text is shown as it is.
                if(oVContext_ZZCDF.getValue("LABEL_ID") != "") {
                    objcontrol.Caption = _Captions.Caption(UID_CODE, oVContext_ZZCDF.getValue("LABEL_ID"));
                } else {
                    objcontrol.Caption = oVContext_ZZCDF.getValue("CDF_NAME01");
                }                
                objcontrol.COLSPAN = 1;
                objcontrol.ROWSPAN = 1;
                objcontrol.Index = oVContext_ZZCDF.getInteger("ORDINAL");
                objcontrol.NEW_LINE = true;
                objcontrol.NEW_CELL = true;
                objcontrol.LINE_REVEAL = false;
                _ZZCDFElect.Add(objcontrol);
                oXForm.AddObject(objcontrol);
            }


            // Only when the user has the SECURITY_CODE right are the security, stage and audit
            // captions attached, through AuthObject rather than AddObject. Without it they never
            // join the form, though getValue still assigns their Text.
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE") == true)
            {
                // NEW_LINE starts a new line at captions 1, 3 and 5, the security right, and each
                // audit date, so they sit in pairs.
                this.objTMRHDTM_USECURITY_CODE1.NEW_LINE = true;
                this.objTMRHDTM_USECURITY_CODE1.Name = "Txt_TMRHDTM_USECURITY_CODE1";
                this.objTMRHDTM_USECURITY_CODE1.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                
                this.oXForm.AuthObject(objTMRHDTM_USECURITY_CODE1);
                this.objTMRHDTM_USECURITY_CODE2.Name = "Txt_TMRHDTM_USECURITY_CODE2";
                this.objTMRHDTM_USECURITY_CODE2.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                
                this.oXForm.AuthObject(objTMRHDTM_USECURITY_CODE2);
                this.objTMRHDTM_USECURITY_CODE3.NEW_LINE = true;
                this.objTMRHDTM_USECURITY_CODE3.Name = "Txt_TMRHDTM_USECURITY_CODE3";
                this.objTMRHDTM_USECURITY_CODE3.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                
                this.oXForm.AuthObject(objTMRHDTM_USECURITY_CODE3);
                this.objTMRHDTM_USECURITY_CODE4.Name = "Txt_TMRHDTM_USECURITY_CODE4";
                this.objTMRHDTM_USECURITY_CODE4.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                
                this.oXForm.AuthObject(objTMRHDTM_USECURITY_CODE4);
                this.objTMRHDTM_USECURITY_CODE5.NEW_LINE = true;
                this.objTMRHDTM_USECURITY_CODE5.Name = "Txt_TMRHDTM_USECURITY_CODE5";
                this.objTMRHDTM_USECURITY_CODE5.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                
                this.oXForm.AuthObject(objTMRHDTM_USECURITY_CODE5);
                this.objTMRHDTM_USECURITY_CODE6.Name = "Txt_TMRHDTM_USECURITY_CODE6";
                this.objTMRHDTM_USECURITY_CODE6.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                
                this.oXForm.AuthObject(objTMRHDTM_USECURITY_CODE6);
                this.objTMRHDTM_USECURITY_RIGHT.NEW_LINE = true;
                this.objTMRHDTM_USECURITY_RIGHT.Name = "Txt_TMRHDTM_USECURITY_RIGHT";
                this.objTMRHDTM_USECURITY_RIGHT.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                
                this.oXForm.AuthObject(objTMRHDTM_USECURITY_RIGHT);
                this.objTMRHDTM_USTAGE_CODE.NEW_LINE = false;
                this.objTMRHDTM_USTAGE_CODE.Name = "Txt_TMRHDTM_USTAGE_CODE";
                this.objTMRHDTM_USTAGE_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                
                this.oXForm.AuthObject(objTMRHDTM_USTAGE_CODE);
                this.objTMRHDTM_UZADD_DATE.NEW_LINE = true;
                this.objTMRHDTM_UZADD_DATE.Name = "Txt_TMRHDTM_UZADD_DATE";
                this.objTMRHDTM_UZADD_DATE.Caption = this._Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                
                this.oXForm.AuthObject(objTMRHDTM_UZADD_DATE);
                this.objTMRHDTM_UZADD_USER.Name = "Txt_TMRHDTM_UZADD_USER";
                this.objTMRHDTM_UZADD_USER.Caption = this._Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                
                this.oXForm.AuthObject(objTMRHDTM_UZADD_USER);
                this.objTMRHDTM_UZCHG_DATE.NEW_LINE = true;
                this.objTMRHDTM_UZCHG_DATE.Name = "Txt_TMRHDTM_UZCHG_DATE";
                this.objTMRHDTM_UZCHG_DATE.Caption = this._Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                
                this.oXForm.AuthObject(objTMRHDTM_UZCHG_DATE);
                this.objTMRHDTM_UZCHG_USER.Name = "Txt_TMRHDTM_UZCHG_USER";
                this.objTMRHDTM_UZCHG_USER.Caption = this._Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                
                this.oXForm.AuthObject(objTMRHDTM_UZCHG_USER);
            }

            // Added for every user, marked HIDDEN, at Index 102002.
            this.objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            this.objDATA_VFS_UXDIR_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            this.objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            this.objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            this.objDATA_VFS_UXDIR_CODE.Index = 102002;
            this.objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            
            this.oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            // The screen-id caption is attached whether or not the access check above passed, with
            // its text fixed to the screen code.
            this.objTMRHDTM_XUID_CODE.NEW_LINE = true;
            this.objTMRHDTM_XUID_CODE.Name = "Txt_TMRHDTM_XUID_CODE";
            this.objTMRHDTM_XUID_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            this.objTMRHDTM_XUID_CODE.Text = "UID08025A";
            
            this.oXForm.AuthObject(objTMRHDTM_XUID_CODE);
            _Captions.Caption(UID_CODE, "lbl_XUID_CODE");

            // Dependencies are added once every fixed, custom and permission-based control is on
            // the form.
            objXDepends.Process();
            oXForm.AddXDepend(objXDepends.Depends);

            oWindow.AddWebForm(oXForm);

            //WebCellsPanel
            this._WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            _WebCellsPanel.USQL_CODE = "QID08025A";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            _WebCellsPanel.PageSize = 15;
            _WebCellsPanel.OnInit(objHttpContext);
            _WebCellsPanel.WxfLook_Up = true;
            
            // The list panel is registered with the window only when it has a query code.
            if (_WebCellsPanel.USQL_CODE != "") {
                oWindow.AddWxfPanel(_WebCellsPanel);
            }

            this.oWindow.DbName = DbName;
            // The window is set up last, after it has received the panels, lookup, form and list
            // panel.
            oWindow.OnInit(objHttpContext);
        }


        /// <summary>
        /// Render builds the toolbar, writes the view codes back, filters and processes the list
        /// panel, then has the window write the HTML.
        /// </summary>
        public void Render(HtmlTextWriter objTextWriter)
        {
            // The list panel's view status and the current stage are written to the panels store
            // for this screen.
            objWebPanels.setValue(UID_CODE, "view_status", this._WebCellsPanel.VIEW_STATUS);
            objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;
            // The BASIC_POST button set, built for the entity's data status, becomes objWebBTNS,
            // and that is the set added to the window below.
            dbToolbar objdbToolbar = new dbToolbar();
            objdbToolbar.BTNS_CODE = "BASIC_POST;";
            objdbToolbar.UID_CODE = this.UID_CODE;
            objdbToolbar.Trans = Trans;
            objdbToolbar.DATA_STATUS_CODE = this._UID08025AEntity.DATA_STATUS_CODE;
            objdbToolbar.Process();
            objWebBTNS = objdbToolbar.XWebBTNS;

            // The codes in BTNS_CODE are separated by ';' and processed under the FUNS class with
            // the entity's data status.
            ZZBTNS objFUNS = new ZZBTNS();
            objFUNS.BTNS_CODE = "UID08025A_FUNS;Basic_VFS";
            objFUNS.UID_CODE = this.UID_CODE;
            objFUNS.BTN_CLASS_CODE = "FUNS";
            objFUNS.Trans = Trans;
            objFUNS.DATA_STATUS_CODE = this._UID08025AEntity.DATA_STATUS_CODE;
            objFUNS.Process();
            if (objFUNS.BTNS != null)
            {
            }            

            // Print buttons are built under the PRINT class and, unlike the other sets, also
            // receive the current stage code.
            ZZBTNS objXBTN_PRINTS = new ZZBTNS();
            objXBTN_PRINTS.BTNS_CODE = "ADVANCE;UID08025A";
            objXBTN_PRINTS.UID_CODE = this.UID_CODE;
            objXBTN_PRINTS.BTN_CLASS_CODE = "PRINT";
            objXBTN_PRINTS.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            objXBTN_PRINTS.Trans = Trans;
            objXBTN_PRINTS.DATA_STATUS_CODE = this._UID08025AEntity.DATA_STATUS_CODE;
            objXBTN_PRINTS.Process();
            if (objXBTN_PRINTS.BTNS != null)
            {
            }

            this.oWindow.AddToolBar(objWebBTNS);

            // The stage caption shows the current stage, whether or not OnInit attached it to the
            // form.
            this.objTMRHDTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;

            // The view codes go back into the status store, the same source OnInit reads them
            // from.
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
            this.oWindow.VIEW_STATUS_CODE = this.ZZVIEW_STATUS_CODE;
            this.oWindow.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.Trans = Trans;
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = ZZEventArgs;
            // The entity's PK_DATA is handed to the list panel as its pointer value.
            _WebCellsPanel.Pointer_Value = _UID08025AEntity.PK_DATA;
            if (_WebCellsPanel.USQL_CODE != "")
            {
                // The filter applies only when both the selected option and the search text are
                // non-empty.
                if (_WebOption.Text != "" && _WebLookup.Text != "")
                {
                    // Builds ";TMRHDTM.TM_NO;TMRHDTM.COMP_CODE;…" with a leading ';' before each
                    // column, matching the option keys added in OnInit.
                    string zzALL_COLUMN = "";
zzALL_COLUMN += ";TMRHDTM.TM_NO";
zzALL_COLUMN += ";TMRHDTM.COMP_CODE";
zzALL_COLUMN += ";TMRHDTM.ODTP_STATUS";
zzALL_COLUMN += ";TMRHDTM.ODTP_CODE";
zzALL_COLUMN += ";TMRHDTM.TRANS_CODE";
zzALL_COLUMN += ";TMRHDTM.WH_CODE";
zzALL_COLUMN += ";TMRHDTM.WH_REFX";
zzALL_COLUMN += ";TMRHDTM.REFX_NO";
zzALL_COLUMN += ";TMRHDTM.TM_ODTP_RMKS";

                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + this._WebOption.Text);
                    // There are three filter forms. Option text that already contains ';' is
                    // passed as a column list under the ZZLOOKUP_ANY_COLUMN mode. Exactly
                    // ZZLOOKUP_ANY_COLUMN is swapped for the full column list. Anything else is
                    // one column with an empty mode; for example, TMRHDTM.WH_CODE with search text
                    // A1 becomes AddXWhereClause("", "TMRHDTM.WH_CODE", "A1").
                    if (this._WebOption.Text.IndexOf(";") >= 0)
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", this._WebOption.Text, this._WebLookup.Text);
                    }
                    else if (this._WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", zzALL_COLUMN, this._WebLookup.Text);
                    }
                    else
                    {
                        _WebCellsPanel.AddXWhereClause("", this._WebOption.Text, this._WebLookup.Text);
                    }
                }
            }
            // The panel is processed only after the filter, view codes, event arguments and
            // pointer value are set.
            this._WebCellsPanel.Process();
            // The window receives the status store, screen key, an empty template, Trans and the
            // exception list before it writes the page.
            this.oWindow.WindowsStatus = _STATUS_DATA;
            this.oWindow.UID_CODE = UID_CODE;
            this.oWindow.Template = "";
            this.oWindow.Trans = Trans;
            this.oWindow.Exceptions = Exceptions;
            this.oWindow.Render(objTextWriter);
        }
    }
}
