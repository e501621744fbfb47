using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// A transaction code of the master table, keyed by TRANS_CODE.
    /// </summary>
    public class TRANCDMEntity : EntityObject
    {
        [AttributeMapping (TableName="TRANCDM", ColumnName="TRANS_CODE")]
        public String TRANS_CODE { get; set; } = "";
    }
}
