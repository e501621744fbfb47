using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// A warehouse of the master table, keyed by WH_CODE.
    /// </summary>
    public class WHCDTBMEntity : EntityObject
    {
        [AttributeMapping (TableName="WHCDTBM", ColumnName="WH_CODE")]
        public String WH_CODE { get; set; } = "";
    }
}
