/*
 * Records stock movements in the TRANTBM ledger. ZXTRANTBM carries the fields of one movement, and
 * ZZTRANTBM adds its direction. The caller sets Trans and the fields, then calls
 * DecreaseTransaction or IncreaseTransaction. Each of these passes a sign to Write, which inserts
 * one row and multiplies only the two quantities by that sign.
 */
using System;

using Dot.StreamObject;

namespace Ixlelin.UserDefine
{
    /// <summary>
    /// The fields of one stock movement.
    /// </summary>
    public class ZXTRANTBM
    {
        /// <summary>
        /// Write runs its INSERT through this context, so the caller sets it before either call.
        /// </summary>
        public StreamContext Trans;
        /// <summary>
        /// Stored as ZADD_USER, beside ZADD_DATE, which Write takes from the local clock when the
        /// row is written.
        /// </summary>
        public String ZZLOGON_ID = "";
        public String UID_CODE = "";
        public String TRANS_TP_CODE = "";
        public String TRANS_CODE = "";
        /// <summary>
        /// Left at DateTime.MinValue unless the caller sets it; Write stores it as given.
        /// </summary>
        public DateTime TRANS_DATE;
        public String WH_CODE = "";
        public String BAT_NO = "";
        public String BAT_DT = "";
        public String ITEM_NO = "";
        /// <summary>
        /// Set it positive. The direction comes from the sign, so 5 is stored as -5 by a decrease
        /// and as 5 by an increase, while -5 would turn the direction around.
        /// </summary>
        public decimal TRANS_QTY;
        public decimal TRANS_QTY2;
        public String CCY_CODE = "";
        public decimal XCHG_RATE;
        public decimal UNIT_PRICE;
        public String REFX_NO = "";
        public String TRANS_UDFX1 = "";
        public String TRANS_UDFX2 = "";
        public String TRANS_UDFX3 = "";
        public String TRANS_UDFX4 = "";
        public String TRANS_UDFX5 = "";
        public String TRANS_UDFX6 = "";
    }

    /// <summary>
    /// The stock ledger TRANTBM: each call writes one row of the fields; stock on hand is the sum
    /// of TRANS_QTY by WH_CODE and ITEM_NO.
    /// </summary>
    public class ZZTRANTBM : ZXTRANTBM
    {
        public String ZZLiveBlock = "";

        /// <summary>Stock leaves WH_CODE: the quantities are written negative.</summary>
        public void DecreaseTransaction()
        {
            Write(-1);
        }

        /// <summary>Stock comes into WH_CODE.</summary>
        public void IncreaseTransaction()
        {
            Write(1);
        }

        private void Write(int sign)
        {
            QueryRows Rows = new QueryRows(Trans);
            // Only TRANS_QTY and TRANS_QTY2 take the sign. An outgoing 5 at a unit price of 2.00
            // stores -5 and 2.00, so price and exchange rate stay as set.
            Rows.CommandText = new SQLText("INSERT INTO TRANTBM (TRANS_CODE, TRANS_DATE, WH_CODE, UID_CODE, TRANS_TP_CODE, BAT_NO, BAT_DT, ITEM_NO, "
                + "TRANS_QTY, TRANS_QTY2, CCY_CODE, XCHG_RATE, UNIT_PRICE, REFX_NO, TRANS_UDFX1, TRANS_UDFX2, TRANS_UDFX3, TRANS_UDFX4, "
                + "TRANS_UDFX5, TRANS_UDFX6, ZADD_USER, ZADD_DATE) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, "
                + "@p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21)",
                TRANS_CODE, TRANS_DATE, WH_CODE, UID_CODE, TRANS_TP_CODE, BAT_NO, BAT_DT, ITEM_NO,
                sign * TRANS_QTY, sign * TRANS_QTY2, CCY_CODE, XCHG_RATE, UNIT_PRICE, REFX_NO, TRANS_UDFX1, TRANS_UDFX2, TRANS_UDFX3, TRANS_UDFX4,
                TRANS_UDFX5, TRANS_UDFX6, ZZLOGON_ID, DateTime.Now);
            Rows.Open();
            Rows.Close();
        }
    }
}
