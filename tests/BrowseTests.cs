/*
 * Drives the memo screen's browsing paths and checks what page comes back. The paths are stepping
 * between memos, reversing their order, the messages at either end of the list, quick search,
 * picking a row or link, restoring a search from the panel store, hiding memos of another security
 * code, and calling the model's Search directly. ScreenTest's constructor reloads erp_test first,
 * and this class's constructor then inserts three memos. The helpers turn a few values into a
 * request through Open and read the answer back with Field, Grid or Exceptions.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace UID08025A.Tests
{
    public class BrowseTests : ScreenTest
    {
        public BrowseTests()
        {
            // Every test starts from exactly these three memos, because the base constructor has
            // just reloaded the database. XBBX is the only reference that contains "bb", which the
            // quick-search tests rely on.
            Memo("TM0000000001", "A-1");
            Memo("TM0000000002", "XBBX");
            Memo("TM0000000003", "C-3");
        }

        /// <summary>
        /// Posts RETRIEVE with the given move while the page shows memo number shown, and returns
        /// the number of the memo the page lands on.
        /// </summary>
        private static String Go(String code, String shown)
        {
            return Field(Open("IsPostBack", "Y", "ZZEventArgs", "RETRIEVE;" + code, "Txt_TMRHDTM_TM_NO", shown), "Txt_TMRHDTM_TM_NO");
        }

        /// <summary>
        /// Searches from memo 1 with the given text; any extra name/value pairs, such as the chosen
        /// field, are appended after it.
        /// </summary>
        private static String Lookup(String text, params String[] more)
        {
            return Open(new String[] { "IsPostBack", "Y", "ZZEventArgs", "RETRIEVE;LOOKUP", "Txt_TMRHDTM_TM_NO", "TM0000000001", "Txt_Quick_Lookup", text }.Concat(more).ToArray());
        }

        /// <summary>Changes the tab, posting the panel store of the page.</summary>
        private static String Tab(String html)
        {
            // Collects every ZZPNL$ hidden input as a flat name, value list. The values are
            // HTML-decoded because Open URL-encodes raw text, so an entity like &amp; would
            // otherwise be sent literally.
            String[] store = Regex.Matches(html, "name=\"(ZZPNL\\$[^\"]*)\" value=\"([^\"]*)\"").Cast<Match>()
                .SelectMany(m => new[] { m.Groups[1].Value, HttpUtility.HtmlDecode(m.Groups[2].Value) }).ToArray();
            // The post carries no Txt_ fields at all, so whatever memo and search the page then
            // shows can only come from the panel store.
            return Open(new[] { "IsPostBack", "Y", "ZZEventArgs", "RETRIEVE;ACTIVETAB" }.Concat(store).ToArray());
        }

        private static String[] Grid(String html)
        {
            // Returns the label of each PICKUP button, which is the memo number of each result row
            // in grid order. The pattern matches &amp; because that is how the HTML writes the
            // link.
            return Regex.Matches(html, "PICKUP&amp;ZZEventOpts=[^\"]*\">([^<]*)</button>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void FirstNextLastPrevAndCancelFollowTheMemoNumber()
        {
            // FIRST ignores the shown number. LAST from memo 1 jumps to memo 3, and CANCEL from
            // memo 3 is expected to land back on memo 1.
            Assert.Equal("TM0000000001", Go("FIRST", ""));
            Assert.Equal("TM0000000002", Go("NEXT", "TM0000000001"));
            Assert.Equal("TM0000000003", Go("LAST", "TM0000000001"));
            Assert.Equal("TM0000000002", Go("PREV", "TM0000000003"));
            Assert.Equal("TM0000000001", Go("CANCEL", "TM0000000003"));
        }

        [Fact]
        public void OrderByAscNoTurnsTheOrderRound()
        {
            // With ZZOrderByAsc set to NO the list runs backwards: FIRST gives memo 3, NEXT from 3
            // gives 2, and LAST gives 1.
            Sql("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
            Assert.Equal("TM0000000003", Go("FIRST", ""));
            Assert.Equal("TM0000000002", Go("NEXT", "TM0000000003"));
            Assert.Equal("TM0000000001", Go("LAST", ""));
        }

        [Fact]
        public void TheEndsOfTheListKeepTheMemoAndSaySo()
        {
            // The reference C-3 is posted alongside the number, so the test can check that both
            // fields survive the failed move.
            String html = Open("IsPostBack", "Y", "ZZEventArgs", "RETRIEVE;NEXT", "Txt_TMRHDTM_TM_NO", "TM0000000003", "Txt_TMRHDTM_REFX_NO", "C-3");
            // Each message item reads field name, code, then value; at the end of the list the
            // value slot repeats the code.
            Assert.Equal("<li>TM_NO DataEOF DataEOF</li>", Exceptions(html));
            Assert.Equal("TM0000000003", Field(html, "Txt_TMRHDTM_TM_NO"));
            Assert.Equal("C-3", Field(html, "Txt_TMRHDTM_REFX_NO"));
            Assert.Equal("<li>TM_NO DataBOF DataBOF</li>", Exceptions(Open("IsPostBack", "Y", "ZZEventArgs", "RETRIEVE;PREV", "Txt_TMRHDTM_TM_NO", "TM0000000001")));
            Sql("DELETE FROM TMRHDTM");
            // Once TMRHDTM is empty, LAST reports DataBlank rather than EOF or BOF.
            Assert.Equal("<li>TM_NO DataBlank DataBlank</li>", Exceptions(Open("IsPostBack", "Y", "ZZEventArgs", "RETRIEVE;LAST")));
        }

        [Fact]
        public void QuickSearchMatchesAnyColumnByDefault()
        {
            // Memo 3's remarks now contain "bbq". The mixed-case "bB" must then match memo 2 by
            // its reference and memo 3 by its remarks, so the match ignores case.
            Sql("UPDATE TMRHDTM SET TM_ODTP_RMKS = 'bbq' WHERE TM_NO = 'TM0000000003'");
            // A plain first open carries the any-column choice as a hidden field.
            Assert.Contains("<input type=\"hidden\" name=\"Txt_Quick_Field\" value=\"ZZLOOKUP_ANY_COLUMN\">", Open());
            String html = Lookup("bB", "Txt_Quick_Field", "ZZLOOKUP_ANY_COLUMN");
            Assert.Equal("TM0000000002", Field(html, "Txt_TMRHDTM_TM_NO"));
            Assert.Equal(new[] { "TM0000000002", "TM0000000003" }, Grid(html));
        }

        [Fact]
        public void QuickSearchInOneChosenColumn()
        {
            // Memo 2's remarks now read C-3, so a search limited to the reference must leave memo
            // 2 out. The lowercase "c-3" still finds C-3.
            Sql("INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO'); UPDATE TMRHDTM SET TM_ODTP_RMKS = 'C-3' WHERE TM_NO = 'TM0000000002'");
            String html = Lookup("c-3", "Txt_Quick_Field", "TMRHDTM.REFX_NO");
            Assert.Contains("<option value=\"TMRHDTM.REFX_NO\" selected>Reference</option>", html);
            Assert.Equal("TM0000000003", Field(html, "Txt_TMRHDTM_TM_NO"));
            Assert.Equal(new[] { "TM0000000003" }, Grid(html));
            // With any-column off and no field posted, the partial number "0000000002" still finds
            // memo 2.
            Assert.Equal("TM0000000002", Field(Lookup("0000000002"), "Txt_TMRHDTM_TM_NO"));
        }

        [Fact]
        public void QuickSearchWithNoMatchKeepsTheMemo()
        {
            // With no match the page stays on memo 1, the memo Lookup posts as shown, and the grid
            // is empty.
            String html = Lookup("nothing", "Txt_Quick_Field", "ZZLOOKUP_ANY_COLUMN");
            Assert.Equal("TM0000000001", Field(html, "Txt_TMRHDTM_TM_NO"));
            Assert.Empty(Grid(html));
        }

        [Fact]
        public void PickingARowOrALinkShowsThatMemo()
        {
            // A row key is the Base64 of "TM_NO=" plus the number. The grid button carries it
            // URL-encoded, with the semicolon written as %3b.
            String pk = ZZGeneral.Base64Encoder("TM_NO=TM0000000002");
            String html = Open("IsPostBack", "Y", "ZZEventArgs", "RETRIEVE;PICKUP", "ZZEventOpts", pk, "Txt_TMRHDTM_TM_NO", "TM0000000001");
            Assert.Equal("TM0000000002", Field(html, "Txt_TMRHDTM_TM_NO"));
            Assert.Contains("<tr class=\"ZZPointer\"><td><button type=\"submit\" formaction=\"?ZZEventArgs=RETRIEVE%3bPICKUP&amp;ZZEventOpts="
                + HttpUtility.UrlEncode(pk) + "\">TM0000000002</button>", html);
            // A lnk_ value alone, without IsPostBack, opens that memo directly.
            Assert.Equal("TM0000000003", Field(Open("lnk_TMRHDTM_TM_NO", "TM0000000003"), "Txt_TMRHDTM_TM_NO"));
        }

        [Fact]
        public void TheTabBringsBackTheSearchFromThePanelStore()
        {
            Sql("INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO')");
            // Searching the reference for "bb" and then switching tab must restore memo 2, the
            // search text and the selected field.
            String html = Tab(Lookup("bb", "Txt_Quick_Field", "TMRHDTM.REFX_NO"));
            Assert.Equal("TM0000000002", Field(html, "Txt_TMRHDTM_TM_NO"));
            Assert.Equal("bb", Field(html, "Txt_Quick_Lookup"));
            Assert.Contains("<option value=\"TMRHDTM.REFX_NO\" selected>", html);
            Sql("DELETE FROM ZZSETTING");
            // Settings are cleared, so no field choice is posted here. The quick field the
            // restored page carries is posted back below and must still find memo 3.
            html = Tab(Lookup("0000000003"));
            Assert.Equal("TM0000000003", Field(Lookup("0000000003", "Txt_Quick_Field", Field(html, "Txt_Quick_Field")), "Txt_TMRHDTM_TM_NO"));
        }

        [Fact]
        public void AMemoOfAnotherSecurityCodeIsNeverShown()
        {
            // Marking memo 1 with security code BRANCH hides it from the DEMO logon that Open
            // adds. The first open lands on memo 2, and a direct link to memo 1 shows an empty
            // reference.
            Sql("UPDATE TMRHDTM SET ZSECURITY_CODE1 = 'BRANCH' WHERE TM_NO = 'TM0000000001'");
            Assert.Equal("TM0000000002", Field(Open(), "Txt_TMRHDTM_TM_NO"));
            Assert.Equal("", Field(Open("lnk_TMRHDTM_TM_NO", "TM0000000001"), "Txt_TMRHDTM_REFX_NO"));
            // Once ZZDATAPM is emptied, memo 1 is shown again.
            Sql("DELETE FROM ZZDATAPM");
            Assert.Equal("TM0000000001", Field(Open(), "Txt_TMRHDTM_TM_NO"));
        }

        [Fact]
        public void SearchHoldsTheMatchingRowsWithTheirKeys()
        {
            // Adds twelve memos, TM0000000004 to TM0000000015, whose references ZZ4 to ZZ15 all
            // contain "zz".
            for (int i = 4; i <= 15; i++) { Memo("TM00000000" + i.ToString("00"), "ZZ" + i); }
            UID08025AM model = new UID08025AM();
            model.Trans = new StreamContext("erp_test");
            model.ZZLOGON_ID = "ADMIN";
            // The model is built by hand with the test database and the ADMIN logon, and
            // Initialize runs before Search.
            model.Initialize();
            XEventArgs args = new XEventArgs();
            // T1 names the column to search and V1 the text; only memo 2's reference holds "bb".
            args.Data["T1"] = "TMRHDTM.REFX_NO";
            args.Data["V1"] = "bb";
            Wxf rows = model.Search(args, new UID08025AE()).Wxf;
            Assert.Equal("TM0000000002", rows.Rows.Single()["TMRHDTM.TM_NO"]);
            // PK_DATA holds the same Base64 key that the grid's PICKUP buttons post.
            Assert.Equal(ZZGeneral.Base64Encoder("TM_NO=TM0000000002"), rows.Rows.Single()["PK_DATA"]);
            args.Data["V1"] = "zz";
            // Twelve references match "zz", yet the test expects ten rows back.
            Assert.Equal(10, model.Search(args, new UID08025AE()).Wxf.Rows.Count);
        }
    }
}
