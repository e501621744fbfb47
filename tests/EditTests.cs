/*
 * Checks adding, changing, deleting and posting memos through the screen, and what each of them
 * leaves in the database. Post sends an action with status VIEW, followed either by the caller's
 * fields or by the default Fields for a number. Each test then reads the exception list, the
 * fields shown, and SQL counts or concatenated columns to confirm what was stored or refused.
 */
using System;
using System.Linq;
using Xunit;

namespace UID08025A.Tests
{
    public class EditTests : ScreenTest
    {
        private static String Post(String args, String no, params String[] fields)
        {
            // When no fields are passed, Fields(no) supplies reference R1, company C01 and date
            // 2026-12-14. Callers that do pass fields must include the memo number themselves.
            return Open(new[] { "ZZEventArgs", args, "ZZEventStatus", "VIEW" }.Concat(fields.Length > 0 ? fields : Fields(no)).ToArray());
        }

        [Fact]
        public void NewFillsTheEmptyFieldsWithDefaultsAndOpensThemForInput()
        {
            // The ZZDEFAULT rows give this screen a default reference DEF and a default
            // transaction date.
            Sql("INSERT INTO ZZDEFAULT VALUES ('UID08025A', 'REFX_NO', 'DEF'), ('UID08025A', 'TRANS_DATE', '2026-01-31')");
            // The posted values are not kept. Company C02 comes back as C01, reference and date
            // take the defaults, the number and warehouse come back empty, and the remarks
            // textarea is empty.
            String html = Open(Fields("TM0000000007", "OLD-REF", "C02", "2026-12-01", "Txt_TMRHDTM_TM_ODTP_RMKS", "shown memo",
                "ZZEventArgs", "DEFAULT", "ZZEventStatus", "ADDNEW"));
            Assert.Equal("", Exceptions(html));
            Assert.Equal("", Field(html, "Txt_TMRHDTM_TM_NO"));
            Assert.Equal("C01", Field(html, "Txt_TMRHDTM_COMP_CODE"));
            Assert.Equal("TRF", Field(html, "Txt_TMRHDTM_TRANS_CODE"));
            Assert.Equal("DEF", Field(html, "Txt_TMRHDTM_REFX_NO"));
            Assert.Equal("2026-01-31", Field(html, "Txt_TMRHDTM_TRANS_DATE"));
            Assert.Equal("", Field(html, "Txt_TMRHDTM_WH_CODE"));
            Assert.Matches("name=\"Txt_TMRHDTM_TM_ODTP_RMKS\"[^>]*></textarea>", html);
            Assert.Equal("ADDNEW", Field(html, "ZZVIEW_STATUS_CODE"));
            // In ADDNEW the company field is open for input rather than readonly.
            Assert.DoesNotContain("name=\"Txt_TMRHDTM_COMP_CODE\" readonly", html);
        }

        [Fact]
        public void AddNumbersStoresAndShowsEachMemo()
        {
            // The first add on an empty table is numbered TM0000000001, starts as Draft and names
            // ADMIN as its adder.
            String html = Post("ADDNEW", "");
            Assert.Equal("", Exceptions(html));
            Assert.Equal("TM0000000001", Field(html, "Txt_TMRHDTM_TM_NO"));
            Assert.Equal("Draft", Field(html, "Txt_TMRHDTM_ODTP_STATUS"));
            Assert.Contains("<span id=\"Txt_TMRHDTM_UZADD_USER\">ADMIN</span>", html);
            Assert.Equal("TM0000000002", Field(Post("ADDNEW", "TM0000000001"), "Txt_TMRHDTM_TM_NO"));
            // The stored row also carries security code HQ and right 50 next to the posted
            // reference and date, and ZADD_DATE is set.
            Assert.Equal("Draft|ADMIN|HQ|50|R1|2026-12-14", Sql("SELECT ODTP_STATUS || '|' || ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT "
                + "|| '|' || REFX_NO || '|' || TRANS_DATE FROM TMRHDTM WHERE TM_NO = 'TM0000000002' AND ZADD_DATE IS NOT NULL"));
        }

        [Fact]
        public void AddRefusesMissingFieldsAndUnknownCodesAndStoresNothing()
        {
            // Only a bad date is posted. Each of the seven required fields, the date among them,
            // is reported as DataMiss.
            String html = Post("ADDNEW", "", "Txt_TMRHDTM_TRANS_DATE", "not a date");
            foreach (String name in new[] { "COMP_CODE", "ODTP_CODE", "TRANS_CODE", "TRANS_DATE", "WH_CODE", "WH_REFX", "REFX_NO" })
            {
                Assert.Contains("<li>" + name + " DataMiss </li>", Exceptions(html));
            }
            // An unknown company C99 and a target warehouse swapped to WH9 are each reported as
            // DataNotFd with the offending value.
            html = Post("ADDNEW", "", Fields("", "R1", "C99").Select(v => v == "WH2" ? "WH9" : v).ToArray());
            Assert.Equal("<li>COMP_CODE DataNotFd C99</li><li>WH_REFX DataNotFd WH9</li>", Exceptions(html));
            // The reference R1234567890AB is expected to end in a general SystemError rather than
            // a field message.
            Assert.Equal("<li>UID08025A SystemError </li>", Exceptions(Post("ADDNEW", "", Fields("", "R1234567890AB"))));
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM TMRHDTM"));
            // After all three refused adds, neither TMRHDTM nor ZZHDKEY holds a row.
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM ZZHDKEY"));
        }

        [Fact]
        public void ANumberInUseRollsBackAndIsNotUsedUp()
        {
            Memo("TM0000000001");
            // Memo 1 already exists, so the new add clashes on that number. ZZHDKEY staying empty
            // shows the number was not used up.
            Assert.Equal("<li>TM_NO DataExist TM0000000001</li>", Exceptions(Post("ADDNEW", "")));
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM ZZHDKEY"));
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM TMRHDTM"));
        }

        [Fact]
        public void ChangeStoresTheFieldsWithTheChanger()
        {
            Memo("TM0000000001");
            String html = Post("UPDATE", "", Fields("TM0000000001", "NEW-REF"));
            Assert.Equal("", Exceptions(html));
            Assert.Contains("<span id=\"Txt_TMRHDTM_UZCHG_USER\">ADMIN</span>", html);
            Assert.Equal("NEW-REF|ADMIN", Sql("SELECT REFX_NO || '|' || ZCHG_USER FROM TMRHDTM WHERE ZCHG_DATE IS NOT NULL"));
            // Changing a memo that does not exist reports DataNotFd with its number.
            Assert.Equal("<li>TM_NO DataNotFd TM0000000009</li>", Exceptions(Post("UPDATE", "TM0000000009")));
        }

        [Fact]
        public void APostedMemoCanBeNeitherChangedNorDeleted()
        {
            // A memo whose status is C counts as posted; both the change and the delete are
            // refused and the reference stays OLD.
            Memo("TM0000000001", "OLD", "HQ", "C");
            Assert.Equal("<li>TM_NO Posted TM0000000001</li>", Exceptions(Post("UPDATE", "TM0000000001")));
            Assert.Equal("<li>TM_NO Posted TM0000000001</li>", Exceptions(Post("DELETE", "TM0000000001")));
            Assert.Equal("OLD", Sql("SELECT REFX_NO FROM TMRHDTM"));
        }

        [Fact]
        public void DeleteRemovesTheMemoAndItsLinesAndShowsTheNext()
        {
            Memo("TM0000000001");
            Memo("TM0000000002");
            // Memo 1 gets two lines, which must vanish with it when it is deleted.
            Sql("INSERT INTO TMRDTLM (TM_NO, TM_DT, ITEM_NO) VALUES ('TM0000000001', '1', 'A'), ('TM0000000001', '2', 'B')");
            String html = Post("DELETE", "TM0000000001");
            Assert.Equal("", Exceptions(html));
            Assert.Equal("TM0000000002", Field(html, "Txt_TMRHDTM_TM_NO"));
            Assert.Equal("TM0000000002|0", Sql("SELECT string_agg(TM_NO, ',') || '|' || (SELECT COUNT(*) FROM TMRDTLM) FROM TMRHDTM"));
            // Deleting the only memo left reports DataEOF, yet the count below shows the row is
            // gone.
            Assert.Equal("<li>TM_NO DataEOF DataEOF</li>", Exceptions(Post("DELETE", "TM0000000002")));
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM TMRHDTM"));
        }

        [Fact]
        public void ALogonWithoutTheRightChangesNothing()
        {
            Memo("TM0000000001");
            Sql("INSERT INTO TMRDTLM (TM_NO, TM_DT, ITEM_NO, TRANS_QTY) VALUES ('TM0000000001', '1', 'A', 5)");
            // CLERK holds only the ACCESS right on this screen. Passing ZZLiveBlock makes Open
            // leave out its DEMO logon.
            Sql("INSERT INTO ZZLIVE VALUES ('CLERK', 'CLERK', 'EN'); INSERT INTO ZZRIGHT VALUES ('UID08025A', 'CLERK', 'ACCESS')");
            String[] clerk = { "ZZLiveBlock", "CLERK" };
            Assert.Equal("<li>UID08025A NotAddnewRight </li>", Exceptions(Post("ADDNEW", "", clerk.Concat(Fields("")).ToArray())));
            Assert.Equal("<li>UID08025A NotUpdateRight </li>", Exceptions(Post("UPDATE", "", clerk.Concat(Fields("TM0000000001", "NEW")).ToArray())));
            Assert.Equal("<li>UID08025A NotDeleteRight </li>", Exceptions(Post("DELETE", "", clerk.Concat(Fields("TM0000000001")).ToArray())));
            // Posting is refused with the update right's message.
            Assert.Equal("<li>UID08025A NotUpdateRight </li>", Exceptions(Post("USERDEF;POSTED;POST", "", clerk.Concat(Fields("TM0000000001")).ToArray())));
            // Afterwards the memo keeps reference R and status Draft, and TRANTBM stays empty.
            Assert.Equal("TM0000000001|R|Draft|0", Sql("SELECT string_agg(TM_NO || '|' || REFX_NO || '|' || ODTP_STATUS, ',') || '|' || (SELECT COUNT(*) FROM TRANTBM) FROM TMRHDTM"));
        }
    }
}
