/*
 * Popup page that lists the owners of a process named by the processId request value. On first
 * load, Page_Load passes that value to GetOwnerInfo. GetOwnerInfo fetches the owner list from the
 * service factory and builds one string: each owner's HTML-encoded name followed by a localized
 * suffix for its kind (employee, position, job or organizational unit). The result goes into
 * lblProcessInfo.
 */
using System;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;

namespace HrWebUIV92.MessageCenter
{
    public class ProcessOwnerInfo : KDBasePage
    {
        protected System.Web.UI.WebControls.Literal ltscript;
        protected KDErpButton btnClose;
        protected System.Web.UI.WebControls.Label lblProcessInfo;

        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(HrWebUIV92.MessageCenter.ProcessOwnerInfo),true);
            // 在此处放置用户代码以初始化页面

            if (!this.Page.IsPostBack)
            { 
                // A missing or malformed processId makes the Guid constructor in GetOwnerInfo
                // throw.
                lblProcessInfo.Text = GetOwnerInfo(Request["processId"]);
            }

        }
        private String GetOwnerInfo(string processId)
        {
            object[] ownerList;
            ownerList = Kingdee.ERP.HRMS.Human.ServiceFactory.Instance.GetProcessOwnerList(new Guid(processId));
            string sValue="";
            // Null entries are skipped and an empty list yields "". Entries are joined with no
            // separator, so an Employee A and then a Position B give A, the employee suffix, B,
            // the position suffix. Any other owner type throws.
            for (int i=0;i<ownerList.Length;i++)
            {
                if (ownerList[i]!=null)
                {
                    if (ownerList[i] is Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee)
                    {
                        sValue = sValue + HttpUtility.HtmlEncode(((Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee)ownerList[i]).Name) +  HRResource.GetResource("（员工）","009020036534");
                    }
                    else if (ownerList[i] is Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Position)
                    {
                        sValue = sValue + HttpUtility.HtmlEncode(((Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Position)ownerList[i]).Name)  + HRResource.GetResource("（职位）","009020036535");
                    }
                    else if (ownerList[i] is Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Job)
                    {
                        sValue = sValue + HttpUtility.HtmlEncode(((Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Job)ownerList[i]).Name) +  HRResource.GetResource("（职务）","009020036536");
                    }
                    else if (ownerList[i] is Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit)
                    {
                        sValue = sValue + HttpUtility.HtmlEncode(((Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit)ownerList[i]).Name) +  HRResource.GetResource("（组织单元）","009020036537");
                    }
                    else
                    {
                        throw new Exception("To be supplied");
                    }
                }
            }
            return sValue;
        }


         protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the Load handler and the close
			// button's localized text are set up first.
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
            this.btnClose.Text = HRResource.GetResource("关闭", "009020035947");   
        }
  
    }
}
