/*
 * Writes one error entry to an event log each time the page loads, using values passed in the
 * request. The log is chosen by EventLogName if given, else by EventLogID, else a default log
 * named by a localized resource. The message and source come from request parameters, and the user
 * is the current authenticated identity name. Handlers are attached in the constructor through
 * Page.Init, so Page_Init must run before Load for Page_Load to be hooked up.
 */
namespace HRWebUI.ErrHandle
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem;
    using Kingdee.ERP.HRMS.Common;

    public class ErrorLog : Kingdee.HR.Base.KDBasePage
    {
        public ErrorLog()
        {
            this.Page.Init += new System.EventHandler(this.Page_Init);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(ErrorLog));
            EventLog eventLog;
            if(Request.Params["EventLogName"] != null)
            {
                string eventLogName = Request.Params["EventLogName"];
                eventLog = EventLog.GetEventLog(eventLogName);
            }
            else if(Request.Params["EventLogID"] != null)
            {
                // new Guid throws on a value that is not a valid GUID, so a malformed EventLogID
                // ends the request before anything is written.
                Guid eventLogID = new Guid(Request.Params["EventLogID"]);
                eventLog = EventLog.GetEventLog(eventLogID);
            }
            else
            {
                eventLog = EventLog.GetEventLog(HRResource.GetResource("审核出错", "009020036627"));
            }
            string message = Request.Params["ErrorMessage"];
            string source = Request.Params["Source"];
            string user = HttpContext.Current.User.Identity.Name;
            // ErrorMessage and Source are read as given and may be null when absent from the
            // request.
            eventLog.WriteEntry(message, source,EventLogEntryType.Error, user);
        }

        #region Web 窗体设计器生成的代码
        private void Page_Init(object sender, System.EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
