/*
 * Checks posting a memo: a draft with lines becomes status C and writes one stock movement out of
 * WH_CODE and one into WH_REFX per line. Posting it again is refused, and a memo with no lines
 * stays Draft. Stock sums the quantities in TRANTBM for a warehouse and item.
 */
using System;
using Xunit;

namespace UID08025A.Tests
{
    public class PostTests : ScreenTest
    {
        private static String Post(String no)
        {
            return Open("IsPostBack", "Y", "ZZEventArgs", "USERDEF;POSTED;POST", "ZZEventStatus", "VIEW", "Txt_TMRHDTM_TM_NO", no);
        }

        private static object Stock(String wh, String item)
        {
            // Sql binds @p0 and @p1 from the values in order.
            return Sql("SELECT SUM(TRANS_QTY) FROM TRANTBM WHERE WH_CODE = @p0 AND ITEM_NO = @p1", wh, item);
        }

        [Fact]
        public void PostMarksTheMemoAndMovesEachLineFromWhCodeToWhRefx()
        {
            Memo("TM0000000001");
            // The two lines' out and in texts let the test check which movement row each text
            // reaches.
            Sql("INSERT INTO TMRDTLM (TM_NO, TM_DT, ITEM_NO, TRANS_QTY, TRANS_UDFX1, TRANS_UDFN1) VALUES "
                + "('TM0000000001', '1', 'A', 5, 'out-a', 'in-a'), ('TM0000000001', '2', 'B', 2, 'out-b', 'in-b')");
            Assert.Equal("", Exceptions(Post("TM0000000001")));
            Assert.Equal("C", Sql("SELECT ODTP_STATUS FROM TMRHDTM"));
            Assert.Equal(-5m, Stock("WH1", "A"));
            Assert.Equal(5m, Stock("WH2", "A"));
            Assert.Equal(-2m, Stock("WH1", "B"));
            Assert.Equal(2m, Stock("WH2", "B"));
            // For item A, the WH1 row takes TRANS_UDFX1's "out-a". The WH2 row carries
            // TRANS_UDFN1's "in-a", written into its own TRANS_UDFX1.
            Assert.Equal("WH1 out-a TM TM0000000001 1 ADMIN TRF,WH2 in-a TM TM0000000001 1 ADMIN TRF", Sql("SELECT string_agg(concat_ws(' ', WH_CODE, "
                + "TRANS_UDFX1, TRANS_TP_CODE, BAT_NO, BAT_DT, ZADD_USER, TRANS_CODE), ',' ORDER BY TRANS_ID) FROM TRANTBM WHERE ITEM_NO = 'A'"));
            Assert.Equal("<li>TM_NO Posted TM0000000001</li>", Exceptions(Post("TM0000000001")));
            // The second post is refused, and TRANTBM still holds four rows, two movements for
            // each of the two lines.
            Assert.Equal(4L, Sql("SELECT COUNT(*) FROM TRANTBM"));
        }

        [Fact]
        public void AMemoWithoutLinesStaysDraft()
        {
            Memo("TM0000000001");
            Assert.Equal("<li>TM_NO NotDetail TM0000000001</li>", Exceptions(Post("TM0000000001")));
            Assert.Equal("Draft", Sql("SELECT ODTP_STATUS FROM TMRHDTM"));
        }
    }
}
