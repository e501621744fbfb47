/*
 * Maps one row of table TMRDTLM onto settable properties for the data layer. Each property carries
 * an AttributeMapping that names TMRDTLM and the column spelled exactly as the property itself.
 * String properties start as "" and decimal ones as 0, so a freshly made instance holds no null
 * text.
 */
using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// One detail line of a transfer memo, keyed by TM_NO and TM_DT.
    /// </summary>
    public class TMRDTLMEntity : EntityObject
    {
        [AttributeMapping (TableName="TMRDTLM", ColumnName="TM_NO")]
        public String TM_NO { get; set; } = "";

        /// <summary>
        /// TM_DT is typed String, not DateTime like the header's dates, so it holds whatever text
        /// the column holds.
        /// </summary>
        [AttributeMapping (TableName="TMRDTLM", ColumnName="TM_DT")]
        public String TM_DT { get; set; } = "";

        [AttributeMapping (TableName="TMRDTLM", ColumnName="ITEM_NO")]
        public String ITEM_NO { get; set; } = "";

        /// <summary>
        /// The quantities, rate and price are non-nullable decimals, so on a new instance each one
        /// is 0 rather than absent.
        /// </summary>
        [AttributeMapping (TableName="TMRDTLM", ColumnName="TRANS_QTY")]
        public decimal TRANS_QTY { get; set; }

        [AttributeMapping (TableName="TMRDTLM", ColumnName="TRANS_QTY2")]
        public decimal TRANS_QTY2 { get; set; }

        [AttributeMapping (TableName="TMRDTLM", ColumnName="CCY_CODE")]
        public String CCY_CODE { get; set; } = "";

        [AttributeMapping (TableName="TMRDTLM", ColumnName="XCHG_RATE")]
        public decimal XCHG_RATE { get; set; }

        [AttributeMapping (TableName="TMRDTLM", ColumnName="UNIT_PRICE")]
        public decimal UNIT_PRICE { get; set; }

        /// <summary>
        /// TMRHDTMEntity has its own REFX_NO property, and nothing in either class keeps the two
        /// equal.
        /// </summary>
        [AttributeMapping (TableName="TMRDTLM", ColumnName="REFX_NO")]
        public String REFX_NO { get; set; } = "";

        [AttributeMapping (TableName="TMRDTLM", ColumnName="TRANS_UDFX1")]
        public String TRANS_UDFX1 { get; set; } = "";

        [AttributeMapping (TableName="TMRDTLM", ColumnName="TRANS_UDFX2")]
        public String TRANS_UDFX2 { get; set; } = "";

        [AttributeMapping (TableName="TMRDTLM", ColumnName="TRANS_UDFX3")]
        public String TRANS_UDFX3 { get; set; } = "";

        [AttributeMapping (TableName="TMRDTLM", ColumnName="TRANS_UDFX4")]
        public String TRANS_UDFX4 { get; set; } = "";

        [AttributeMapping (TableName="TMRDTLM", ColumnName="TRANS_UDFX5")]
        public String TRANS_UDFX5 { get; set; } = "";

        [AttributeMapping (TableName="TMRDTLM", ColumnName="TRANS_UDFX6")]
        public String TRANS_UDFX6 { get; set; } = "";

        [AttributeMapping (TableName="TMRDTLM", ColumnName="TRANS_UDFN1")]
        public String TRANS_UDFN1 { get; set; } = "";
    }
}
