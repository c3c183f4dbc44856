/*
 * Starts an interview workflow for one applicant when the page loads, then emits script that
 * returns true to the opener and closes the window. CreateProcessInstance reads the request values
 * and picks a recruiting process by level. It records an interview entry and completes the start
 * activity as the current user. It then binds each chosen interviewer to a numbered process
 * variable, transitions, and messages the participants of every active activity's work items.
 * MakeMessageBody and UpdateInterviewStatus read the same request values again.
 */
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;
using Applicant = Kingdee.ERP.HRMS.BusinessFacade.RCSystem.Applicant;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace HrWebUIV92.WorkflowExecute
{
    /// <summary>
    /// 创建招聘"面试"流程(发起面试申请)
    /// </summary>
    public class RecruitProcessStart : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// Receives the closing script from Foo; stays empty if CreateProcessInstance throws,
        /// because Foo then never runs.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;

        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Resources are prepared before any HRResource lookups used while building messages
            // and errors.
            PrepareResources(typeof(RecruitProcessStart));
            CreateProcessInstance();

            Foo();
        }

        /// <summary>
        /// 创建流程演绎
        /// </summary>
        private void CreateProcessInstance()
        {
            string interviewPlace = Request["InterviewPlace"];
            string companyCode = Request["CompanyCode"];
            // int.Parse throws when Level is missing or not numeric; the value selects the process
            // definition.
            int level = int.Parse(Request.QueryString["Level"]);
            WorkflowEnactmentServiceProvider workflowEnactmentService = new WorkflowEnactmentServiceProvider();
            Process process = workflowEnactmentService.GetRecruitProcess(level);
            WorkflowExecuteServiceProvider workflowExecuteService = new WorkflowExecuteServiceProvider();
            ProcessInstance pi = workflowExecuteService.CreateProcessInstance(process);
            //初始化流程演绎
            pi.Initiate();
            var vars = pi.VariantInstances;
            // Every comma-separated entry must parse as a Guid at the Employee constructor below.
            // For example, "a,b" yields two interviewers, while an empty entry throws a
            // FormatException.
            string[] empIDs = Request["InterviewPersonIds"].Split(',');
            User currUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(HttpContext.Current.User.Identity.Name);

            //根据申请人ID和发起人记录生成一条"面试管理"记录
            Guid applicantId = new Guid(Request["ApplicantId"]);
            Guid procInstId = pi.Id;
            // The interview record links applicant, initiator and the new instance id, and is
            // written before the process starts.
            InterView.CreateInterviewInitData(applicantId, currUser.ID, procInstId);

            // The start activity goes through create, Init, Active, adding the current user as
            // actor, and Complete, in that order, before any interviewer variables are set.
            pi.Start(false);
            ActivityInstance startAi = pi.CreateStartActivityInstance();
            startAi.Init();
            startAi.Active();
            startAi.AddActor(WebUtils.CurrentUser);
            startAi.Complete();

            //设置面试登记的状态
            UpdateInterviewStatus(applicantId);

            // Interviewers follow request order.
            for (int i = 0; i < empIDs.Length; i++)
            {
                Employee emp = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee(new Guid(empIDs[i]));
                //设置与"transition"相应的同名 ProcessInstanceValue 的值
                VariantInstance processInstanceVar = WorkflowWebUtils.GetRcruitProcessVariantInstance(pi, i + 1);
                if (processInstanceVar == null)
                    throw new Exception(HRResource.GetResource("无法获取流程变量实例。 i is ", "009020034003") + i.ToString());
                processInstanceVar.SetValue(emp);

            }
            // Trans runs only after every interviewer variable has been assigned.
            startAi.Trans();

            // Walks the activities left active by the transition, building one subject and body
            // per activity.
            foreach (ActivityInstance aInst in pi.GetActiveActivityInstances())
            {
                //给"面试人"发送任务进行活动以准备接收
                Applicant applicant = new Applicant(applicantId);
                string msgSubject = HRResource.GetResource("请填写", "009020033996") + HttpUtility.HtmlEncode(applicant.Name) + HRResource.GetResource("的面试结果！", "009020033997");
                string msgBody = MakeMessageBody(aInst);
                // Only activities still in the Initialized state are activated; ones already
                // active are left as they are.
                if (aInst.State == ActivityInstanceState.Initialized)
                {
                    aInst.Active();
                }

                for (int wiNum = 0; wiNum < aInst.WorkItems.Count; wiNum++)
                {
                    WorkItem workItem = aInst.WorkItems[wiNum];
                    // Sends one task per work item to its participants, with the current user as
                    // sender.
                    WorkflowUtils.SendTask(workItem.Participants, WebUtils.CurrentUser, msgSubject, msgBody);
                }
               
            }
        }

        /// <summary>
        /// 生成消息体
        /// </summary>
        /// <param name="activityInst"></param>
        /// <returns></returns>
        private string MakeMessageBody(ActivityInstance activityInst)
        {
            Guid applicantId;
            string CompanyCode = Request["CompanyCode"];
            applicantId = new Guid(Request["ApplicantId"]);
            Applicant applicant = new Applicant(applicantId);

            // The link opens the result form for this instance and activity, with IsFirstStep set
            // to true. CompanyCode is URL-encoded, and MessageId carries the literal @@@ID token.
            string strHref = "../WorkflowExecute/RecruitProcessForm.aspx";
            strHref += "?ProcessInstanceId=" + activityInst.ProcessInstance.Id.ToString();
            strHref = strHref + "&ActivityInstanceId=" + activityInst.Id.ToString();
            strHref = strHref + "&IsFirstStep=" + "true";
            strHref = strHref + "&ApplicantId=" + applicantId.ToString();
            strHref = strHref + "&CompanyCode=" + HttpUtility.UrlEncode(CompanyCode);
            strHref += "&MessageId=@@@ID";

            string str = "<br>";
            // The applicant name is HTML-encoded before it goes into the heading, matching the
            // subject line.
            str += "<h2 align='center'>" + HRResource.GetResource("请填写", "009020033996") + HttpUtility.HtmlEncode(applicant.Name) + HRResource.GetResource("的面试结果", "009020033998") + "</h2>";
            str += "<br>";
            str += HRResource.GetResource("单击", "009020033769");
            str += "<a href=\"" + strHref + "\" target=_self> <span class='LinkFont'>";
            str += HRResource.GetResource("此处", "009020033770") + "</span> </a>";
            str += HRResource.GetResource("填写面试结果", "009020034000");
            return str;
        }

        /// <summary>
        /// 设置返回值并关闭窗口
        /// </summary>
        private void Foo()
        {
            ltscript.Text = "rtnValue = true; window.close();";
        }

        /// <summary>
        /// 更新面试状态
        /// </summary>
        private void UpdateInterviewStatus(Guid applicantId)
        {
            Guid applicantID = new Guid(Request["ApplicantId"]);

            // Finds the interview registered for this applicant and sets its ConfirmStatus to 6 on
            // a freshly loaded instance.
            Guid interviewID = InterView.GetInterView(applicantID);

            InterView interview = new InterView(interviewID);

            interview.ConfirmStatus = 6;


        }

        #region Web Form Designer generated code
        /// <summary>
        /// OnInit
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so Page_Load is attached before the
            // Load event fires.
            base.OnInit(e);
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
