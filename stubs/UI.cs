// Replaces the framework's web controls (Ixlelin.Framework.UI) for this program: a plain HTML
// renderer with no script of its own. Buttons post the form with their event in the query string.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    internal static class Html
    {
        public static String E(String text)
        {
            return HttpUtility.HtmlEncode(text ?? "");
        }

        public static String Hidden(String name, String value)
        {
            return "<input type=\"hidden\" name=\"" + E(name) + "\" value=\"" + E(value) + "\">\n";
        }

        /// <summary>A submit button that posts the form with ZZEventArgs, ZZEventStatus and ZZEventOpts.</summary>
        public static String Button(String args, String status, String opts, String caption)
        {
            String query = "?ZZEventArgs=" + HttpUtility.UrlEncode(args);
            if (!String.IsNullOrEmpty(status)) { query += "&ZZEventStatus=" + HttpUtility.UrlEncode(status); }
            if (!String.IsNullOrEmpty(opts)) { query += "&ZZEventOpts=" + HttpUtility.UrlEncode(opts); }
            return "<button type=\"submit\" formaction=\"" + E(query) + "\">" + E(caption) + "</button>";
        }
    }

    /// <summary>A control of the form: editable when STATUS_CODE is empty or names the view status.</summary>
    public abstract class AComponent
    {
        public String Name = "";
        public String Text = "";
        public String Caption = "";
        public String STATUS_CODE = "";
        public String OnBlurEvents = "";
        public int Length;
        public int Height;
        public int Decimal_Point;
        public int COLSPAN = 1;
        public int ROWSPAN = 1;
        public int Index;
        public bool Compulsory;
        public bool NEW_LINE;
        public bool NEW_CELL;
        public bool LINE_REVEAL;

        internal bool Editable(String viewStatus)
        {
            return STATUS_CODE == "" || STATUS_CODE.Split(',').Contains(viewStatus);
        }

        protected String Attributes(bool editable)
        {
            return " name=\"" + Html.E(Name) + "\"" + (editable ? "" : " readonly") + (Length > 0 ? " maxlength=\"" + Length + "\"" : "")
                + (OnBlurEvents != "" ? " onblur=\"" + Html.E(OnBlurEvents) + "\"" : "");
        }

        internal virtual String Input(bool editable, StreamContext trans)
        {
            return "<input type=\"text\"" + Attributes(editable) + " value=\"" + Html.E(Text) + "\">";
        }
    }

    public class WebTextBox : AComponent
    {
        public WebBrowser Browser;
        public String UGET_CODE = "";

        /// <summary>An editable box with a Browser offers the values of its ACTIVE_FIELD as choices.</summary>
        internal override String Input(bool editable, StreamContext trans)
        {
            if (Browser == null || !editable || Browser.ACTIVE_FIELD.IndexOf('.') < 0) { return base.Input(editable, trans); }
            String[] field = Browser.ACTIVE_FIELD.Split('.');
            StringBuilder list = new StringBuilder("<datalist id=\"" + Html.E(Name) + "_List\">");
            foreach (object[] row in trans.Query("SELECT DISTINCT " + SQLText.Name(field[1]) + " FROM " + SQLText.Name(field[0]) + " ORDER BY 1", 0, null))
            {
                list.Append("<option value=\"" + Html.E(VContexts.Text(row[0])) + "\">");
            }
            return "<input type=\"text\" list=\"" + Html.E(Name) + "_List\"" + Attributes(true) + " value=\"" + Html.E(Text) + "\">" + list + "</datalist>";
        }
    }

    public class WebBrowser
    {
        public String UGET_CODE = "";
        public String Data_Viewer = "";
        /// <summary>TABLE.COLUMN whose values are offered.</summary>
        public String ACTIVE_FIELD = "";
    }

    public class WebDateBox : AComponent
    {
        public String Title = "";

        internal override String Input(bool editable, StreamContext trans)
        {
            return "<input type=\"date\"" + Attributes(editable) + " title=\"" + Html.E(Title) + "\" value=\"" + Html.E(Text) + "\">";
        }
    }

    public class WebMemoBox : AComponent
    {
        internal override String Input(bool editable, StreamContext trans)
        {
            return "<textarea" + Attributes(editable) + ">" + Html.E(Text) + "</textarea>";
        }
    }

    public class WebCheckBox : AComponent
    {
        internal override String Input(bool editable, StreamContext trans)
        {
            bool on = Text == "Y" || Text.ToUpperInvariant() == "TRUE";
            return "<input type=\"checkbox\"" + Attributes(editable) + " value=\"Y\"" + (on ? " checked" : "") + ">";
        }
    }

    public class WebFloatBox : AComponent
    {
        internal override String Input(bool editable, StreamContext trans)
        {
            return "<input type=\"number\" step=\"any\"" + Attributes(editable) + " value=\"" + Html.E(Text) + "\">";
        }
    }

    /// <summary>Display only.</summary>
    public class WebCaption : AComponent
    {
        internal override String Input(bool editable, StreamContext trans)
        {
            return "<span id=\"" + Html.E(Name) + "\">" + Html.E(Text) + "</span>";
        }
    }

    public class WebHideBox : AComponent
    {
    }

    public class XForm
    {
        internal List<AComponent> Objects = new List<AComponent>();
        private List<AComponent> _AuthObjects = new List<AComponent>();

        public String UID_CODE = "";
        public String DbName = "";
        public List<VContexts> Depends = new List<VContexts>();

        public void AddObject(AComponent control) { Objects.Add(control); }
        /// <summary>Shown after the fields, never read back.</summary>
        public void AuthObject(AComponent control) { _AuthObjects.Add(control); }
        public void AddXDepend(List<VContexts> depends) { Depends = depends; }

        /// <summary>The fields by Index, NEW_LINE starting a row, each captioned; compulsory ones marked.</summary>
        internal String Render(String viewStatus, StreamContext trans)
        {
            StringBuilder html = new StringBuilder("<table class=\"ZZForm\">\n");
            StringBuilder hidden = new StringBuilder();
            bool open = false;
            foreach (AComponent c in Objects.OrderBy(o => o.Index).Concat(_AuthObjects))
            {
                if (c.STATUS_CODE == "HIDDEN") { hidden.Append(Html.Hidden(c.Name, c.Text)); continue; }
                if (c.NEW_LINE || !open)
                {
                    html.Append(open ? "</tr>\n<tr>" : "<tr>");
                    open = true;
                }
                html.Append("<th" + (c.Compulsory ? " class=\"ZZCompulsory\">" + Html.E(c.Caption) + " *" : ">" + Html.E(c.Caption)) + "</th>");
                html.Append("<td colspan=\"" + (c.COLSPAN * 2 - 1) + "\">" + c.Input(c.Editable(viewStatus), trans) + "</td>");
            }
            return html.Append(open ? "</tr>\n</table>\n" : "</table>\n").Append(hidden).ToString();
        }
    }

    public class WebOption
    {
        internal List<KeyValuePair<String, String>> Options = new List<KeyValuePair<String, String>>();

        public String Name = "";
        public String Text = "";
        public String STATUS_CODE = "";
        public String VIEW_STATUS_CODE = "";
        public String VIEW_STAGEU_CODE = "";

        public void Add(String value, String caption)
        {
            Options.Add(new KeyValuePair<String, String>(value, caption));
        }

        /// <summary>A HIDDEN option posts its value, or the first option's, with no list shown.</summary>
        internal String Render()
        {
            if (STATUS_CODE == "HIDDEN") { return Html.Hidden(Name, Text != "" || Options.Count == 0 ? Text : Options[0].Key); }
            return "<select name=\"" + Html.E(Name) + "\">" + String.Concat(Options.Select(o => "<option value=\"" + Html.E(o.Key) + "\""
                + (o.Key == Text ? " selected" : "") + ">" + Html.E(o.Value) + "</option>")) + "</select>";
        }
    }

    /// <summary>The quick search: its text posts as Txt_Quick_Lookup, its find button RETRIEVE;LOOKUP.</summary>
    public class WebLookup
    {
        public String Text = "";
        public String UGET_CODE = "";
        public String DbName = "";
        public StreamContext Trans;
        public WebOption XWebOption;

        internal String Render()
        {
            return "<div class=\"ZZLookup\"><input type=\"text\" name=\"Txt_Quick_Lookup\" value=\"" + Html.E(Text) + "\">"
                + (XWebOption != null ? XWebOption.Render() : "") + Html.Button("RETRIEVE;LOOKUP", "", "", "Find") + "</div>\n";
        }
    }

    /// <summary>The grid: the rows of query USQL_CODE, each a button that picks its record.</summary>
    public class WebCellsPanel
    {
        private ZZSQLStatement _Statement = new ZZSQLStatement();
        private Wxf _Wxf = new Wxf();

        public String ZZMUKI_EDITION = "";
        public String Name = "";
        public String UID_CODE = "";
        public String USQL_CODE = "";
        public String STATUS_CODE = "";
        public String DbName = "";
        public String VIEW_STATUS_CODE = "";
        public String VIEW_STAGEU_CODE = "";
        public String ZZEventArgs = "";
        /// <summary>The PK_DATA of the row to mark.</summary>
        public String Pointer_Value = "";
        public bool IsRender;
        public bool WxfLook_Up;
        public int PageSize = 15;
        public StreamContext Trans;
        public VContexts VIEW_STATUS = new VContexts();

        public void OnInit(HttpContext context)
        {
        }

        public void AddXWhereClause(String kind, String columns, String text)
        {
            Statement().oZZQLite.AddXWhereClause(kind, columns, text);
        }

        private ZZSQLStatement Statement()
        {
            if (_Statement.Trans == null)
            {
                _Statement.Trans = Trans ?? new StreamContext(DbName);
                _Statement.UID_CODE = UID_CODE;
                _Statement.Restrict = PageSize;
                _Statement.Process(USQL_CODE);
            }
            return _Statement;
        }

        /// <summary>Runs the query with its where clauses; each row's PK_DATA as AM.Search makes it.</summary>
        public void Process()
        {
            if (!IsRender) { return; }
            ZZQLite QLite = Statement().oZZQLite;
            QLite.Make();
            QueryRows Rows = new QueryRows(_Statement.Trans);
            Rows.CommandText = QLite.SQLStatement;
            Rows.Open();
            ZZCOLUMN Column = new ZZCOLUMN();
            Column.Trans = _Statement.Trans;
            _Wxf.XDeclareStart();
            foreach (AttributeMapping m in QLite.AttributeMappings) { _Wxf.XDeclare(m); }
            for (; !Rows.EOF; Rows.MoveNext())
            {
                _Wxf.AddNew();
                List<String> keys = new List<String>();
                for (int i = 0; i < QLite.AttributeMappings.Count; i++)
                {
                    AttributeMapping m = QLite.AttributeMappings[i];
                    _Wxf[m.Name] = Rows[i];
                    Column.getDefault(m.TableName, m.ColumnName);
                    if (Column.PK_COLUMN_BIT) { keys.Add(ZZGeneral.Base64Encoder(m.ColumnName + "=" + Rows[i])); }
                }
                _Wxf.PK_DATA = String.Join("|", keys);
                _Wxf.Update();
            }
            Rows.Close();
        }

        internal String Render(ZZCaptions captions)
        {
            StringBuilder html = new StringBuilder("<table class=\"ZZGrid\">\n<tr>");
            foreach (AttributeMapping m in _Wxf.Columns) { html.Append("<th>" + Html.E(captions.Caption(UID_CODE, "lbl_" + m.ColumnName)) + "</th>"); }
            html.Append("</tr>\n");
            foreach (VContexts row in _Wxf.Rows)
            {
                html.Append(row["PK_DATA"] == Pointer_Value ? "<tr class=\"ZZPointer\">" : "<tr>");
                for (int i = 0; i < _Wxf.Columns.Count; i++)
                {
                    String text = row[_Wxf.Columns[i].Name];
                    html.Append("<td>" + (i == 0 ? Html.Button("RETRIEVE;PICKUP", "", row["PK_DATA"], text) : Html.E(text)) + "</td>");
                }
                html.Append("</tr>\n");
            }
            return html.Append("</table>\n").ToString();
        }
    }

    /// <summary>Toolbar buttons: rows of caption, ZZEventArgs and ZZEventStatus.</summary>
    public class WebBTNS
    {
        public List<VContexts> BTNS = new List<VContexts>();
    }

    /// <summary>The toolbar: the ZZBTNS rows of class TOOL.</summary>
    public class dbToolbar : ZZBTNS
    {
        public dbToolbar()
        {
            BTN_CLASS_CODE = "TOOL";
        }

        public WebBTNS XWebBTNS
        {
            get { return new WebBTNS { BTNS = BTNS }; }
        }
    }

    /// <summary>The panel store: values kept per UID and key, carried by the form as hidden fields.</summary>
    public class WebPanels
    {
        internal const String PREFIX = "ZZPNL$";
        private Dictionary<String, String> _Values = new Dictionary<String, String>();
        private Dictionary<String, VContexts> _Contexts = new Dictionary<String, VContexts>();

        public List<VContexts> Tabs = new List<VContexts>();

        public String this[String uid, String key]
        {
            get { String value; return _Values.TryGetValue(uid + "$" + key, out value) ? value : ""; }
            set { _Values[uid + "$" + key] = value ?? ""; }
        }

        public VContexts getVContexts(String uid, String key)
        {
            VContexts value;
            return _Contexts.TryGetValue(uid + "$" + key, out value) ? value : new VContexts();
        }

        public void setValue(String uid, String key, VContexts value)
        {
            _Contexts[uid + "$" + key] = value ?? new VContexts();
        }

        /// <summary>Takes a posted field PREFIX uid$key (a value) or PREFIX uid$key$name (one of named values).</summary>
        internal void Read(String field, String value)
        {
            String[] part = field.Substring(PREFIX.Length).Split('$');
            if (part.Length == 2) { this[part[0], part[1]] = value; }
            else if (part.Length == 3)
            {
                VContexts values = getVContexts(part[0], part[1]);
                values[part[2]] = value;
                setValue(part[0], part[1], values);
            }
        }

        internal String Render()
        {
            StringBuilder html = new StringBuilder();
            foreach (KeyValuePair<String, String> v in _Values) { html.Append(Html.Hidden(PREFIX + v.Key, v.Value)); }
            foreach (KeyValuePair<String, VContexts> c in _Contexts)
            {
                foreach (String name in c.Value.Keys) { html.Append(Html.Hidden(PREFIX + c.Key + "$" + name, c.Value[name])); }
            }
            return html.ToString();
        }
    }

    /// <summary>Makes the panel store with this UID's tabs from ZZTAB.</summary>
    public class dbTab
    {
        public String UID_CODE = "";
        public StreamContext Trans;
        public WebPanels Panels = new WebPanels();

        public void Create()
        {
            Panels = new WebPanels();
            Panels.Tabs = VContexts.Rows(Trans, new SQLText("SELECT TAB_UID, LABEL_ID FROM ZZTAB WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE));
        }
    }

    /// <summary>The page: tabs, toolbar, quick search, exceptions, form, grid and the hidden fields.</summary>
    public class Window
    {
        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup;
        private List<XForm> _Forms = new List<XForm>();
        private List<WebCellsPanel> _Grids = new List<WebCellsPanel>();
        private WebBTNS _Toolbar = new WebBTNS();

        public StreamContext Trans;
        public String ZZLiveBlock = "";
        public String LOGON_LANG = "";
        public String DbName = "";
        public String UID_CODE = "";
        public String Template = "";
        public String VIEW_STATUS_CODE = "";
        public String VIEW_STAGEU_CODE = "";
        public XStatus WindowsStatus = new XStatus();
        public List<LogisticException> Exceptions = new List<LogisticException>();

        public void AddPanels(WebPanels panels) { _Panels = panels; }
        public void AddLookUp(WebLookup lookup) { _Lookup = lookup; }
        public void AddWebForm(XForm form) { _Forms.Add(form); }
        public void AddWxfPanel(WebCellsPanel grid) { _Grids.Add(grid); }
        public void AddToolBar(WebBTNS toolbar) { _Toolbar = toolbar; }

        /// <summary>
        /// Gives each control, the lookup, its option and the panel store the value posted under its name;
        /// on DEFAULT (New) the controls start empty, so that AM.Default's values show.
        /// </summary>
        public void OnInit(HttpContext context)
        {
            HttpRequest request = context.Request;
            bool clear = (request["ZZEventArgs"] ?? "").Split(';')[0] == "DEFAULT";
            foreach (AComponent c in _Forms.SelectMany(f => f.Objects))
            {
                if (request[c.Name] != null && !clear) { c.Text = request[c.Name]; }
            }
            if (_Lookup != null)
            {
                _Lookup.Text = request["Txt_Quick_Lookup"] ?? "";
                if (_Lookup.XWebOption != null) { _Lookup.XWebOption.Text = request[_Lookup.XWebOption.Name] ?? ""; }
            }
            foreach (String field in request.QueryString.AllKeys.Concat(request.Form.AllKeys).Where(k => k != null && k.StartsWith(WebPanels.PREFIX)).Distinct())
            {
                _Panels.Read(field, request[field]);
            }
        }

        public void Render(HtmlTextWriter writer)
        {
            ZZCaptions captions = new ZZCaptions();
            captions.DbName = DbName;
            captions.LoadCaption();
            StringBuilder html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + Html.E(UID_CODE) + "</title></head>\n<body>\n");
            html.Append("<form method=\"post\" action=\"" + Html.E(UID_CODE) + ".aspx\">\n<div class=\"ZZTabs\">");
            foreach (VContexts tab in _Panels.Tabs)
            {
                String caption = captions.Caption(UID_CODE, tab["LABEL_ID"]);
                html.Append(tab["TAB_UID"] == UID_CODE ? Html.Button("RETRIEVE;ACTIVETAB", "", "", caption)
                    : "<a href=\"" + Html.E(tab["TAB_UID"] + ".aspx?ZZLiveBlock=" + HttpUtility.UrlEncode(ZZLiveBlock)) + "\">" + Html.E(caption) + "</a>");
            }
            html.Append("</div>\n<div class=\"ZZToolbar\">");
            foreach (VContexts b in _Toolbar.BTNS) { html.Append(Html.Button(b["EVENT_ARGS"], b["EVENT_STATUS"], "", b["CAPTION"])); }
            html.Append("</div>\n").Append(_Lookup != null ? _Lookup.Render() : "").Append("<ul class=\"ZZExceptions\">");
            foreach (LogisticException e in Exceptions) { html.Append("<li>" + Html.E(e.Name + " " + e.Logistic + " " + e.Refx) + "</li>"); }
            html.Append("</ul>\n");
            foreach (XForm f in _Forms) { html.Append(f.Render(VIEW_STATUS_CODE, Trans)); }
            foreach (WebCellsPanel g in _Grids) { html.Append(g.Render(captions)); }
            foreach (String name in WindowsStatus.Keys.Where(k => !k.StartsWith("ZZEvent") && k != "IsPostBack"))
            {
                html.Append(Html.Hidden(name, WindowsStatus[name]));
            }
            html.Append(Html.Hidden("IsPostBack", "Y")).Append(_Panels.Render()).Append("</form>\n</body></html>\n");
            writer.Write(html.ToString());
        }
    }
}
