using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// An order type of the master table, keyed by ODTP_CODE.
    /// </summary>
    public class ZUODTPTMEntity : EntityObject
    {
        [AttributeMapping (TableName="ZUODTPTM", ColumnName="ODTP_CODE")]
        public String ODTP_CODE { get; set; } = "";
    }
}
