// Replaces the framework's business base classes (Ixlelin.Framework.Business) for this program.
using System;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
    public class BLogic
    {
        public StreamContext Trans;
        public String ZZLiveBlock = "";
        public String ZZLOGON_ID = "";
    }

    /// <summary>
    /// A screen's action: each request runs OnInit, Process (one handler chosen by ZZEventArgs)
    /// and Render.
    /// </summary>
    public abstract class BaseAction : IHttpHandler
    {
        public StreamContext Trans;
        public String DbName = "";
        public String ZZEventArgs = "";
        public String ZZVIEW_STATUS_CODE = "";

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            OnInit(context);
            Process();
            HtmlTextWriter writer = new HtmlTextWriter(context.Response.Output);
            Render(writer);
            writer.Flush();
        }

        public virtual void OnInit(HttpContext context) { }
        public virtual void Render(HtmlTextWriter writer) { }
        public virtual void OnRetrieve(String cDefined_Code) { }
        public virtual void OnDefault() { }
        public virtual void OnAddNew() { }
        public virtual void OnUpdate() { }
        public virtual void OnDelete() { }
        public virtual void OnUserDef(String cAction_Code, String cDefined_Code) { }

        /// <summary>Dispatches "EVENT;CODE..." to its handler; nothing posted is a first load.</summary>
        public virtual void Process()
        {
            String[] args = (ZZEventArgs ?? "").Split(';');
            switch (args[0])
            {
                case "": OnRetrieve(""); break;
                case "RETRIEVE": OnRetrieve(args.Length > 1 ? args[1] : ""); break;
                case "DEFAULT": OnDefault(); break;
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                case "USERDEF": OnUserDef(args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : ""); break;
            }
        }
    }
}
