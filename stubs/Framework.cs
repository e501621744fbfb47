// Replaces the framework's services (Ixlelin.Framework) for this program: settings, captions,
// rights, sessions, stored queries and the rows of the screen's parts, read from the tables of
// stubs/framework.sql.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
    /// <summary>One row of named values.</summary>
    public class VContexts
    {
        private Dictionary<String, String> _Values = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase);

        public String this[String name]
        {
            get { return getValue(name); }
            set { _Values[name] = value ?? ""; }
        }

        public int Count
        {
            get { return _Values.Count; }
        }

        public IEnumerable<String> Keys
        {
            get { return _Values.Keys; }
        }

        public String getValue(String name)
        {
            String value;
            return _Values.TryGetValue(name, out value) ? value : "";
        }

        public int getInteger(String name)
        {
            int value;
            int.TryParse(getValue(name), out value);
            return value;
        }

        public bool getBoolean(String name)
        {
            String value = getValue(name).ToUpperInvariant();
            return value == "TRUE" || value == "YES";
        }

        internal static String Text(object value)
        {
            if (value == null || value == DBNull.Value) { return ""; }
            if (value is DateTime) { return new XConvert().ToString((DateTime)value); }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The rows of a query, each as named values.</summary>
        internal static List<VContexts> Rows(StreamContext trans, SQLText sql)
        {
            List<String> names = new List<String>();
            List<VContexts> rows = new List<VContexts>();
            foreach (object[] row in trans.Query(sql, 0, names))
            {
                VContexts values = new VContexts();
                for (int i = 0; i < names.Count; i++) { values[names[i]] = Text(row[i]); }
                rows.Add(values);
            }
            return rows;
        }
    }

    public class LogisticException : Exception
    {
        public String Name;
        public String Logistic;
        public String Refx;

        public LogisticException(String name, String logistic, String refx) : base(name + " " + logistic + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }
    }

    public class XEventArgs
    {
        public String UDEF_CODE = "";
        public String Events = "";
        public String STATUS_CODE = "";
        public String Sender = "";
        public int Top = 10;
        public VContexts Data = new VContexts();
    }

    public class ZZCaptions
    {
        private Dictionary<String, String> _Captions = new Dictionary<String, String>();

        public String DbName = "";

        public void LoadCaption()
        {
            foreach (VContexts row in VContexts.Rows(new StreamContext(DbName), "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
            {
                _Captions[row["UID_CODE"] + "|" + row["LABEL_ID"]] = row["CAPTION"];
            }
        }

        /// <summary>The caption of that UID, else of UID "", else the label itself.</summary>
        public String Caption(String uid, String label)
        {
            String caption;
            if (_Captions.TryGetValue(uid + "|" + label, out caption) || _Captions.TryGetValue("|" + label, out caption)) { return caption; }
            return label;
        }

        public String Caption(String label)
        {
            return Caption("", label);
        }
    }

    public class ZZSetting
    {
        public String ZZLOGON_ID = "";
        public StreamContext Trans;

        /// <summary>The setting's value, else the default; "YES" is true.</summary>
        public bool getBoolean(String code, String defaultValue)
        {
            VContexts row = VContexts.Rows(Trans, new SQLText("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", code)).FirstOrDefault();
            return (row != null ? row["SETTING_VALUE"] : defaultValue).ToUpperInvariant() == "YES";
        }
    }

    public class ZZDefault
    {
        public String UID_CODE = "";
        public String ZZLiveBlock = "";
        public String ZZLOGON_ID = "";
        public StreamContext Trans;

        /// <summary>An empty value takes the ZZDEFAULT row of UID_CODE and the column, if there is one.</summary>
        public String getDefault(String column, String value)
        {
            if (!String.IsNullOrEmpty(value)) { return value; }
            VContexts row = VContexts.Rows(Trans, new SQLText("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column)).FirstOrDefault();
            return row != null ? row["DEFAULT_VALUE"] : value;
        }

        public DateTime getDefault(String column, DateTime value)
        {
            return value != DateTime.MinValue ? value : new XConvert().ToDateTime(getDefault(column, ""));
        }
    }

    public class ZZDocsPermission
    {
        public String ZZLiveBlock = "";
        public StreamContext Trans;

        /// <summary>True when a ZZRIGHT row grants the logon that right on the UID.</summary>
        public bool AccessRight(String uid, String logon, String right)
        {
            return VContexts.Rows(Trans, new SQLText("SELECT 1 FROM ZZRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", uid, logon, right)).Count > 0;
        }
    }

    public class ZZDataPermission
    {
        public String ZZLiveBlock = "";
        public String ZZLOGON_ID = "";
        public String TABLE_NAME = "";
        public StreamContext Trans;
        /// <summary>The logon's ZZDATAPM row for TABLE_NAME, empty when there is none.</summary>
        public VContexts ACCESS_AUTH = new VContexts();

        public void DataAccessRight()
        {
            ACCESS_AUTH = VContexts.Rows(Trans, new SQLText("SELECT SECURITY_CODE1, SECURITY_CODE2, SECURITY_CODE3, SECURITY_CODE4, SECURITY_CODE5, SECURITY_CODE6, "
                + "SECURITY_RIGHT FROM ZZDATAPM WHERE TABLE_NAME = @p0 AND LOGON_ID = @p1", TABLE_NAME, ZZLOGON_ID)).FirstOrDefault() ?? new VContexts();
        }

        public void AccessCondition(Condition condition) { Restrict(condition); }
        public void UpdateCondition(Condition condition) { Restrict(condition); }
        public void DeleteCondition(Condition condition) { Restrict(condition); }

        /// <summary>Each security code that the logon's row sets must match; no row, no restriction.</summary>
        private void Restrict(Condition condition)
        {
            DataAccessRight();
            for (int i = 1; i <= 6; i++)
            {
                String code = ACCESS_AUTH.getValue("SECURITY_CODE" + i);
                if (code != "") { condition.Equals("ZSECURITY_CODE" + i, code); }
            }
        }
    }

    /// <summary>
    /// Stand-in for sign-in: the program has no logon screen; the rows of ZZLIVE are the signed-in
    /// sessions, each named by its live block.
    /// </summary>
    public class XLiveManagement
    {
        public String DbName = "";

        public static XLiveManagement getInstance()
        {
            return new XLiveManagement();
        }

        /// <summary>LOGON_ID and LOGON_LANG of the block; empty for an unknown block.</summary>
        public VContexts this[String block]
        {
            get
            {
                return VContexts.Rows(new StreamContext(DbName), new SQLText("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK = @p0", block)).FirstOrDefault() ?? new VContexts();
            }
        }
    }

    public class ZZSQLStatement
    {
        public StreamContext Trans;
        public String UID_CODE = "";
        public String ZZLiveBlock = "";
        /// <summary>Rows at most (LIMIT), 0 = all.</summary>
        public int Restrict = 0;
        public ZZQLite oZZQLite = new ZZQLite();

        /// <summary>Reads the query's columns from ZZUSQL.</summary>
        public void Process(String usqlCode)
        {
            oZZQLite = new ZZQLite();
            oZZQLite.Restrict = Restrict;
            foreach (VContexts row in VContexts.Rows(Trans, new SQLText("SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL", usqlCode)))
            {
                oZZQLite.AttributeMappings.Add(new AttributeMapping { TableName = row["TABLE_NAME"], ColumnName = row["COLUMN_NAME"] });
            }
        }
    }

    public class ZZQLite
    {
        private List<Condition> _Clauses = new List<Condition>();

        public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
        public int Restrict = 0;
        public SQLText SQLStatement = "";

        /// <summary>
        /// The columns contain the text; kind "ZZLOOKUP_ANY_COLUMN" takes a ';' list and matches any
        /// of them. Empty text adds nothing, and only columns of the query count.
        /// </summary>
        public void AddXWhereClause(String kind, String columns, String text)
        {
            if (String.IsNullOrEmpty(text) || String.IsNullOrEmpty(columns)) { return; }
            String[] names = kind == "ZZLOOKUP_ANY_COLUMN" ? columns.Split(';') : new String[] { columns };
            List<AttributeMapping> found = AttributeMappings.Where(m => names.Any(n => String.Equals(n, m.Name, StringComparison.OrdinalIgnoreCase)
                || String.Equals(n, m.ColumnName, StringComparison.OrdinalIgnoreCase))).ToList();
            if (found.Count == 0) { return; }
            Condition clause = new Condition();
            foreach (AttributeMapping m in found) { clause.NewCondition().Expression(m.Name, text); }
            _Clauses.Add(clause);
        }

        /// <summary>Writes SQLStatement: the columns, the clauses ANDed, ordered by the first column.</summary>
        public void Make()
        {
            SQLText sql = new SQLText("");
            String where = String.Join(" AND ", _Clauses.Select(c => c.Where(sql)));
            sql.Text = "SELECT " + String.Join(", ", AttributeMappings.Select(m => SQLText.Name(m.Name)))
                + " FROM " + String.Join(", ", AttributeMappings.Select(m => SQLText.Name(m.TableName)).Distinct())
                + (where != "" ? " WHERE " + where : "")
                + (AttributeMappings.Count > 0 ? " ORDER BY 1" : "")
                + (Restrict > 0 ? " LIMIT " + Restrict : "");
            SQLStatement = sql;
        }
    }

    /// <summary>The rows of a query as the grid and AM.Search hold them.</summary>
    public class Wxf
    {
        private VContexts _Row = new VContexts();

        public List<AttributeMapping> Columns = new List<AttributeMapping>();
        public List<VContexts> Rows = new List<VContexts>();

        public void XDeclareStart()
        {
            Columns.Clear();
            Rows.Clear();
        }

        public void XDeclare(AttributeMapping mapping)
        {
            Columns.Add(mapping);
        }

        public void XDeclareFinal()
        {
        }

        public void AddNew()
        {
            _Row = new VContexts();
        }

        public object this[String name]
        {
            get { return _Row[name]; }
            set { _Row[name] = VContexts.Text(value); }
        }

        public String PK_DATA
        {
            get { return _Row["PK_DATA"]; }
            set { _Row["PK_DATA"] = value; }
        }

        public void Update()
        {
            Rows.Add(_Row);
        }
    }

    public class ZZCOLUMN
    {
        public StreamContext Trans;
        public bool PK_COLUMN_BIT = false;

        /// <summary>PK_COLUMN_BIT tells if the column is in its table's primary key.</summary>
        public void getDefault(String table, String column)
        {
            PK_COLUMN_BIT = Trans.PrimaryKey(table).Contains(column.ToUpperInvariant());
        }
    }

    /// <summary>The screen's status values of one request; "" for anything unset.</summary>
    public class XStatus
    {
        private static readonly String[] NAMES = { "ZZLiveBlock", "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts",
            "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "LOGON_LANG", "IsPostBack" };
        private VContexts _Values = new VContexts();

        public void OnInit(HttpContext context)
        {
            foreach (String name in NAMES) { _Values[name] = context.Request[name]; }
        }

        public String this[String name]
        {
            get { return _Values[name]; }
            set { _Values[name] = value; }
        }

        public IEnumerable<String> Keys
        {
            get { return _Values.Keys; }
        }
    }

    public class XOption
    {
        public String UID_CODE = "";
        public StreamContext Trans;
    }

    public class XDepend
    {
        public String UID_CODE = "";
        public StreamContext Trans;
        public List<VContexts> Depends = new List<VContexts>();

        public void Process()
        {
            Depends = VContexts.Rows(Trans, new SQLText("SELECT COLUMN_NAME, DEPEND_COLUMN FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE));
        }
    }

    public class ZZCDF
    {
        public String UID_CODE = "";
        public StreamContext Trans;
        public List<VContexts> ZZCDFS = new List<VContexts>();

        /// <summary>Reads the UID's custom fields by ORDINAL.</summary>
        public void Process()
        {
            ZZCDFS = VContexts.Rows(Trans, new SQLText("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE));
        }
    }

    /// <summary>Buttons: rows of ZZBTNS of each code in BTNS_CODE and of BTN_CLASS_CODE.</summary>
    public class ZZBTNS
    {
        public String BTNS_CODE = "";
        public String UID_CODE = "";
        public String BTN_CLASS_CODE = "";
        public String VIEW_STAGEU_CODE = "";
        public String DATA_STATUS_CODE = "";
        public StreamContext Trans;
        public List<VContexts> BTNS = new List<VContexts>();

        /// <summary>Keeps the rows whose DATA_STATUS_CODE is empty or the record's.</summary>
        public void Process()
        {
            String[] codes = BTNS_CODE.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            BTNS = VContexts.Rows(Trans, new SQLText("SELECT CAPTION, EVENT_ARGS, EVENT_STATUS FROM ZZBTNS WHERE BTNS_CODE = ANY(@p0) AND BTN_CLASS_CODE = @p1 "
                + "AND COALESCE(DATA_STATUS_CODE, '') IN ('', @p2) ORDER BY array_position(@p0, BTNS_CODE::text), ORDINAL", codes, BTN_CLASS_CODE, DATA_STATUS_CODE));
        }
    }
}
