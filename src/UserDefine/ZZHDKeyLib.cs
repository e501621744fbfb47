using System;

using Dot.StreamObject;

namespace Ixlelin.UserDefine
{
    /// <summary>
    /// Document numbers: Process takes the next number of (COMP_CODE, ODTP_CODE, ODTP_CLASS_CODE)
    /// from ZZHDKEY, a missing row starting at 1, and gives ORD_NO = ODTP_CODE + the number,
    /// zero-padded to 12 characters in all. It runs in the caller's transaction, so a rollback
    /// gives the number back.
    /// </summary>
    public class ZZHDKeyLib
    {
        public StreamContext Trans;
        public String COMP_CODE = "";
        public String ODTP_CODE = "";
        public String ODTP_CLASS_CODE = "";
        public String ORD_NO = "";

        public void Process()
        {
            QueryRows Rows = new QueryRows(Trans);
            Rows.CommandText = new SQLText("INSERT INTO ZZHDKEY (COMP_CODE, ODTP_CODE, ODTP_CLASS_CODE, LAST_NO) VALUES (@p0, @p1, @p2, 1) "
                + "ON CONFLICT (COMP_CODE, ODTP_CODE, ODTP_CLASS_CODE) DO UPDATE SET LAST_NO = ZZHDKEY.LAST_NO + 1 RETURNING LAST_NO",
                COMP_CODE, ODTP_CODE, ODTP_CLASS_CODE);
            Rows.Open();
            ORD_NO = ODTP_CODE + Convert.ToString(Rows[0]).PadLeft(12 - ODTP_CODE.Length, '0');
            Rows.Close();
        }
    }
}
