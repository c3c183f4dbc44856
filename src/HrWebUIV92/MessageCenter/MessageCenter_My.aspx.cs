/*
 * Fills four public strings with counts for the current user: pending tasks, pending proxy tasks,
 * unread messages and running workflow processes the user started. Each of the first three can be
 * given in the query string instead, which skips its lookup. The counts are computed only on the
 * first request, so on a postback the strings stay null.
 */
namespace HrWebUIV92.MessageCenter
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using Kingdee.HR.Base;
    using HRMSUIV92.UserControls;
    using HRMSUIV92;
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
    using Kingdee.ERP.HRMS.WebUI;
    using Kingdee.Erp.Base.Workflow.Client;
using Kingdee.ERP.HRMS.Common;
    public class MessageCenter_My : KDBasePage
    {
        protected framebase MyBanner1;


        /// <summary>
        /// Set only in Page_Load's first-request branch.
        /// </summary>
        public string undealtask;
        public string undealProxyTask;
        public string unreadmsg;
        public string runningprocess;
        protected Guid m_processInsID;
        protected string returnStep;

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(MessageCenter_My));
                               
            MyBanner1.text = HRResource.GetResource("任务消息中心", "009020036225"); 
            
            if (!IsPostBack)
            {
                // The Guid constructor throws if ConnectionInfo.UserID is not a Guid string.
                Guid userID = new Guid(ConnectionInfo.UserID);
                string t = Request["task"];
                string m = Request["msg"];
                string p = Request["proxyTask"];


                // A supplied value is shown as given, so ?task=5 yields 5 with no count query;
                // otherwise the count is fetched with AckType.Default.
                undealtask = t != null ? t : Message.GetTaskNums(userID, (int)AckType.Default).ToString();
                // Proxy tasks are counted for the current employee's ID, not the user ID.
                undealProxyTask = p != null ? p : Message.GetProxyTaskNums(Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee.ID, (int)AckType.Default).ToString();
                unreadmsg = m != null ? m : Message.GetMessageNums(userID, (int)AckType.Default, LoginSystemEnum.HRMS).ToString();

                WfClientManager clientManage = new WfClientManager();

                // The filter selects process instances in state open.running whose initiator is
                // the current user.
                runningprocess = clientManage.Client.GetProcessInstancesListCountByFilter
                    ("FState ='open.running' and FInitiatorId='" + ConnectionInfo.UserID+"'").ToString();
            }
        }

      
    }
}
