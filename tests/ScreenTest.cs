using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using Ixlelin.UserPanel;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID08025A.Tests
{
    /// <summary>
    /// Each test starts on erp_test reloaded from the two .sql files and drives the screen as the
    /// host does: the request's values in an HttpContext, UID08025AUI.ProcessRequest, the HTML back.
    /// </summary>
    public abstract class ScreenTest
    {
        // Outside a host, Mono's System.Web swaps in a configuration system that finds no
        // settings; the tests keep the one that reads App.config.
        private static readonly FieldInfo CONFIG = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly object APP_CONFIG = ConfigurationManager.AppSettings != null ? CONFIG.GetValue(null) : null;

        protected ScreenTest()
        {
            String root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "run.sh"))) { root = Path.GetDirectoryName(root.TrimEnd('/')); }
            Sql(File.ReadAllText(Path.Combine(root, "stubs/framework.sql")) + File.ReadAllText(Path.Combine(root, "src/UID08025A.sql")));
        }

        protected static object Sql(String sql, params object[] values)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(ConfigurationManager.AppSettings["ConnectionString"] + ";Database=erp_test"))
            {
                conn.Open();
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                for (int i = 0; i < values.Length; i++) { cmd.Parameters.AddWithValue("p" + i, values[i]); }
                return cmd.ExecuteScalar();
            }
        }

        protected static void Memo(String no, String refx = "R", String security = "HQ", String status = "Draft")
        {
            Sql("INSERT INTO TMRHDTM (TM_NO, COMP_CODE, ODTP_STATUS, ODTP_CODE, TRANS_CODE, TRANS_DATE, WH_CODE, WH_REFX, REFX_NO, ZSECURITY_CODE1) "
                + "VALUES (@p0, 'C01', @p3, 'TM', 'TRF', '2026-12-01', 'WH1', 'WH2', @p1, @p2)", no, refx, security, status);
        }

        /// <summary>A request to the screen; pairs of name and value, as a post or a link gives them.</summary>
        protected static String Open(params String[] pairs)
        {
            String query = pairs.Contains("ZZLiveBlock") ? "" : "ZZLiveBlock=DEMO";
            for (int i = 0; i < pairs.Length; i += 2) { query += "&" + pairs[i] + "=" + HttpUtility.UrlEncode(pairs[i + 1]); }
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new HttpRequest("", "http://127.0.0.1/UID08025A.aspx", query), new HttpResponse(output));
            HttpContext.Current = context;
            CONFIG.SetValue(null, APP_CONFIG);
            new UID08025AUI().ProcessRequest(context);
            return output.ToString();
        }

        /// <summary>The fields of a memo as the form posts them.</summary>
        protected static String[] Fields(String no, String refx = "R1", String comp = "C01", String date = "2026-12-14", params String[] more)
        {
            return new String[] { "IsPostBack", "Y", "Txt_TMRHDTM_TM_NO", no, "Txt_TMRHDTM_COMP_CODE", comp, "Txt_TMRHDTM_ODTP_CODE", "TM",
                "Txt_TMRHDTM_TRANS_CODE", "TRF", "Txt_TMRHDTM_TRANS_DATE", date, "Txt_TMRHDTM_WH_CODE", "WH1", "Txt_TMRHDTM_WH_REFX", "WH2",
                "Txt_TMRHDTM_REFX_NO", refx }.Concat(more).ToArray();
        }

        /// <summary>The value that the page shows in a control.</summary>
        protected static String Field(String html, String name)
        {
            return Regex.Match(html, "name=\"" + Regex.Escape(name) + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
        }

        protected static String Exceptions(String html)
        {
            return Regex.Match(html, "<ul class=\"ZZExceptions\">(.*?)</ul>").Groups[1].Value;
        }
    }
}
