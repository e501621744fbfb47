/*
 * Maps one row of table TMRHDTM onto settable properties, each marked with an AttributeMapping
 * that names TMRHDTM and the column spelled exactly as the property itself. Text properties start
 * as "". The three DateTime properties start at DateTime.MinValue and ZSECURITY_RIGHT starts at 0,
 * because these value types have no initializer.
 */
using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// One transfer memo header, keyed by TM_NO.
    /// </summary>
    public class TMRHDTMEntity : EntityObject
    {
        /// <summary>
        /// This has the same name and text type as TMRDTLMEntity.TM_NO, but neither class links the
        /// two, so the code that fills them must keep them equal.
        /// </summary>
        [AttributeMapping (TableName="TMRHDTM", ColumnName="TM_NO")]
        public String TM_NO { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="COMP_CODE")]
        public String COMP_CODE { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ODTP_STATUS")]
        public String ODTP_STATUS { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ODTP_CODE")]
        public String ODTP_CODE { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="TRANS_CODE")]
        public String TRANS_CODE { get; set; } = "";

        /// <summary>
        /// Not nullable: an unset TRANS_DATE stays DateTime.MinValue, so code that must tell "no
        /// date" apart has to test for that value.
        /// </summary>
        [AttributeMapping (TableName="TMRHDTM", ColumnName="TRANS_DATE")]
        public DateTime TRANS_DATE { get; set; }

        [AttributeMapping (TableName="TMRHDTM", ColumnName="WH_CODE")]
        public String WH_CODE { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="WH_REFX")]
        public String WH_REFX { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="REFX_NO")]
        public String REFX_NO { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="TM_ODTP_RMKS")]
        public String TM_ODTP_RMKS { get; set; } = "";

        /// <summary>
        /// Nothing in this class sets the ZADD and ZCHG dates or users, so they stay MinValue and
        /// "" until the caller fills them.
        /// </summary>
        [AttributeMapping (TableName="TMRHDTM", ColumnName="ZADD_DATE")]
        public DateTime ZADD_DATE { get; set; }

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ZADD_USER")]
        public String ZADD_USER { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ZCHG_DATE")]
        public DateTime ZCHG_DATE { get; set; }

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ZCHG_USER")]
        public String ZCHG_USER { get; set; } = "";

        /// <summary>
        /// These are six separate properties numbered 1 to 6, each with its own mapping, so adding
        /// a code means adding a property and its attribute.
        /// </summary>
        [AttributeMapping (TableName="TMRHDTM", ColumnName="ZSECURITY_CODE1")]
        public String ZSECURITY_CODE1 { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ZSECURITY_CODE2")]
        public String ZSECURITY_CODE2 { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ZSECURITY_CODE3")]
        public String ZSECURITY_CODE3 { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ZSECURITY_CODE4")]
        public String ZSECURITY_CODE4 { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ZSECURITY_CODE5")]
        public String ZSECURITY_CODE5 { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ZSECURITY_CODE6")]
        public String ZSECURITY_CODE6 { get; set; } = "";

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT { get; set; }
    }
}
