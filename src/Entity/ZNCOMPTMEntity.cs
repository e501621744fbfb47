using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// A company of the master table, keyed by COMP_CODE.
    /// </summary>
    public class ZNCOMPTMEntity : EntityObject
    {
        [AttributeMapping (TableName="ZNCOMPTM", ColumnName="COMP_CODE")]
        public String COMP_CODE { get; set; } = "";
    }
}
