/*
 * Holds one row of the TMRHDTM table for the UID08025A panel. The properties marked with
 * AttributeMapping tie values to that table's columns. The remaining members carry per-request
 * state that is not mapped to it: the Exceptions list, the status and activity codes, the security
 * and audit strings, and the Wxf object. The only computed member is PK_DATA, which packs TM_NO
 * into an encoded key. UID08025AUI reads DATA_STATUS_CODE and Exceptions on the returned entity to
 * decide whether to accept a model result.
 */
using System;
using System.Collections.Generic; 

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;


namespace Ixlelin.UserPanel
{
    public class UID08025AE : EntityObject
    {
        /// <summary>
        /// String fields start as "" rather than null, so a fresh entity returns empty strings from
        /// every string property until a caller assigns something else.
        /// </summary>
        private String _TM_NO = "";
        private String _COMP_CODE = "";
        private String _ODTP_STATUS = "";
        private String _ODTP_CODE = "";
        private String _TRANS_CODE = "";
        /// <summary>
        /// TRANS_DATE has no initializer and is not nullable, so until it is set it holds
        /// default(DateTime), and an unset date cannot be told apart from that value.
        /// </summary>
        private DateTime _TRANS_DATE;
        private String _WH_CODE = "";
        private String _WH_REFX = "";
        private String _REFX_NO = "";
        private String _TM_ODTP_RMKS = "";

        /// <summary>
        /// AttributeMapping pairs each property with a TMRHDTM column of the same name; members
        /// declared without this attribute are not tied to a column by it.
        /// </summary>
        [AttributeMapping (TableName="TMRHDTM", ColumnName="TM_NO")] 
        public String TM_NO 
        {
            set { _TM_NO = value; }
            get { return _TM_NO; }
        }
        
        [AttributeMapping (TableName="TMRHDTM", ColumnName="COMP_CODE")] 
        public String COMP_CODE 
        {
            set { _COMP_CODE = value; }
            get { return _COMP_CODE; }
        }

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ODTP_STATUS")] 
        public String ODTP_STATUS 
        {
            set { _ODTP_STATUS = value; }
            get { return _ODTP_STATUS; }
        }

        [AttributeMapping (TableName="TMRHDTM", ColumnName="ODTP_CODE")] 
        public String ODTP_CODE 
        {
            set { _ODTP_CODE = value; }
            get { return _ODTP_CODE; }
        }

        [AttributeMapping (TableName="TMRHDTM", ColumnName="TRANS_CODE")] 
        public String TRANS_CODE 
        {
            set { _TRANS_CODE = value; }
            get { return _TRANS_CODE; }
        }

        [AttributeMapping (TableName="TMRHDTM", ColumnName="TRANS_DATE")] 
        public DateTime TRANS_DATE
        {
            get { return _TRANS_DATE; }
            set { _TRANS_DATE = value; }
        }

        [AttributeMapping (TableName="TMRHDTM", ColumnName="WH_CODE")] 
        public String WH_CODE 
        {
            set { _WH_CODE = value; }
            get { return _WH_CODE; }
        }

        [AttributeMapping (TableName="TMRHDTM", ColumnName="WH_REFX")] 
        public String WH_REFX 
        {
            set { _WH_REFX = value; }
            get { return _WH_REFX; }
        }

        [AttributeMapping (TableName="TMRHDTM", ColumnName="REFX_NO")] 
        public String REFX_NO 
        {
            set { _REFX_NO = value; }
            get { return _REFX_NO; }
        }

        [AttributeMapping (TableName="TMRHDTM", ColumnName="TM_ODTP_RMKS")] 
        public String TM_ODTP_RMKS 
        {
            set { _TM_ODTP_RMKS = value; }
            get { return _TM_ODTP_RMKS; }
        }

        /// <summary>
        /// The list starts empty on every new entity; the UI actions commit only when its Count is
        /// 0 after a model call, and they always hand this list to the view.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        
        private String _DATA_ATVT_CODE = "";

        /// <summary>
        /// Starts as "Unproven"; OnRetrieve in the UI accepts a returned entity only when this
        /// reads "Verified", so a result nobody marks stays rejected.
        /// </summary>
        private String _DATA_STATUS_CODE = "Unproven";
        public String DATA_STATUS_CODE 
        {
            set { _DATA_STATUS_CODE = value; }
            get { return _DATA_STATUS_CODE; }
        }
        public String DATA_ATVT_CODE 
        {
            set { _DATA_ATVT_CODE = value; }
            get { return _DATA_ATVT_CODE; }
        }

        private String _ATVT_CODE = "";
        public String ATVT_CODE 
        {
            set { _ATVT_CODE = value; }
            get { return _ATVT_CODE; }
        }

        private String _P_DATA = "";
        public String P_DATA
        {
            set { _P_DATA = value; }
            get { return _P_DATA; }
        }

        /// <summary>
        /// A new Wxf is created for each entity, and the setter lets a caller swap in another
        /// instance.
        /// </summary>
        private Wxf _Wxf = new Wxf();
        public Wxf Wxf 
        {
            set { _Wxf = value; }
            get { return _Wxf; }
        }
        
        /// <summary>
        /// Builds the encoded key on every read from the current TM_NO, e.g. TM_NO "A1" passes
        /// "TM_NO=A1" to the encoder and an empty TM_NO passes "TM_NO=". The "TM_NO" key matches
        /// the one the PICKUP branch of OnRetrieve reads after splitting on '=' with Base64
        /// decoding.
        /// </summary>
        public String PK_DATA 
        {
            get 
            {
                return ZZGeneral.Base64Encoder( "TM_NO=" + TM_NO );
            }
        }

        /// <summary>
        /// The six security code strings start empty and nothing in this class reads them.
        /// </summary>
        private String _USECURITY_CODE1 = "";
        public String USECURITY_CODE1
        {
            set { _USECURITY_CODE1 = value; }
            get { return _USECURITY_CODE1; }
        }

        private String _USECURITY_CODE2 = "";
        public String USECURITY_CODE2
        {
            set { _USECURITY_CODE2 = value; }
            get { return _USECURITY_CODE2; }
        }

        private String _USECURITY_CODE3 = "";
        public String USECURITY_CODE3
        {
            set { _USECURITY_CODE3 = value; }
            get { return _USECURITY_CODE3; }
        }

        private String _USECURITY_CODE4 = "";
        public String USECURITY_CODE4
        {
            set { _USECURITY_CODE4 = value; }
            get { return _USECURITY_CODE4; }
        }

        private String _USECURITY_CODE5 = "";
        public String USECURITY_CODE5
        {
            set { _USECURITY_CODE5 = value; }
            get { return _USECURITY_CODE5; }
        }

        private String _USECURITY_CODE6 = "";
        public String USECURITY_CODE6
        {
            set { _USECURITY_CODE6 = value; }
            get { return _USECURITY_CODE6; }
        }

        /// <summary>
        /// Starts at 50; this class only stores the value and never reads it.
        /// </summary>
        private int _USECURITY_RIGHT = 50;
        public int USECURITY_RIGHT
        {
            set { _USECURITY_RIGHT = value; }
            get { return _USECURITY_RIGHT; }
        }

        /// <summary>
        /// The add and change audit values are stored as plain strings, so this class enforces no
        /// date or user format on them.
        /// </summary>
        private String _UZADD_DATE = "";
        public String UZADD_DATE
        {
            set { _UZADD_DATE = value; }
            get { return _UZADD_DATE; }
        }

        private String _UZADD_USER = "";
        public String UZADD_USER
        {
            set { _UZADD_USER = value; }
            get { return _UZADD_USER; }
        }

        private String _UZCHG_DATE = "";
        public String UZCHG_DATE
        {
            set { _UZCHG_DATE = value; }
            get { return _UZCHG_DATE; }
        }

        private String _UZCHG_USER = "";
        public String UZCHG_USER
        {
            set { _UZCHG_USER = value; }
            get { return _UZCHG_USER; }
        }
    }
}
