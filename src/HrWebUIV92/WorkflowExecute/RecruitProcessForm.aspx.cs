/*
 * Handles one interview step of an applicant's recruiting workflow. Page_Load rebuilds the process
 * and activity instances from the query string on every request, and the event handlers depend on
 * those fields being set. Saving records the score and comment, then drops the task message. It
 * then either moves the workflow forward, notifying the next step's participants with a link back
 * to this page, or closes the whole process and rejects the applicant. At an end activity, a save
 * instead enables three hiring-decision buttons, each of which sets the applicant's final status.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;
using Applicant = Kingdee.ERP.HRMS.BusinessFacade.RCSystem.Applicant;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks;

namespace HrWebUIV92.WorkflowExecute
{
	public class RecruitProcessForm : Kingdee.HR.Base.KDBasePage
	{
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		protected System.Web.UI.WebControls.LinkButton lbnTraceFlowInfo;
		protected System.Web.UI.WebControls.Label lbHire;
		protected System.Web.UI.WebControls.LinkButton lbnCanBeHire;
		protected System.Web.UI.WebControls.LinkButton lbnNotHire;
		protected System.Web.UI.WebControls.LinkButton lbnToOtherDept;
		protected System.Web.UI.WebControls.TextBox txtExamScore;
		protected System.Web.UI.WebControls.RadioButtonList rbnValue;
		protected System.Web.UI.WebControls.TextBox txtComment;
		protected System.Web.UI.WebControls.CheckBox ckContinue;
		protected System.Web.UI.WebControls.LinkButton lknSave;

		protected System.Web.UI.WebControls.Literal ltFinishedscript;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ApplicantId;

		protected System.Web.UI.WebControls.Literal ltscript;

		/// <summary>
		/// Taken from the IsFirstStep query parameter. When true, the exam score box stays editable
		/// and its value is saved. Otherwise InitPage shows the stored grade read-only.
		/// </summary>
		private bool __isFirstStep;
		private ProcessInstance __processInst;
		private ActivityInstance __activityInst;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			this.PrepareResources(typeof(RecruitProcessForm));
			this.MyBanner1.text = HRResource.GetResource("面试流程处理", "009020033981");

			ltscript.Text = "";

			// Request[] searches the query string, form, cookies and server variables in turn. The
			// Guid constructor throws if the value is missing or malformed.
			Guid id = new Guid(Request["ApplicantId"]);
			ApplicantId.Value = id.ToString();

			if(Request.QueryString["IsFirstStep"] != null)
			{
				// Lowercasing before bool.Parse accepts any casing of true or false. Any other
				// text throws a FormatException.
				__isFirstStep = bool.Parse(Request.QueryString["IsFirstStep"].ToLower());
			}
			else
			{
				__isFirstStep = false;
			}

			Guid processInstId = new Guid(Request.QueryString["ProcessInstanceId"]);
			Guid activityInstId = new Guid(Request.QueryString["ActivityInstanceId"]);
			__processInst = ProcessInstanceFactory.Instance.GetProcessInstance(processInstId);
			__activityInst = ActivityInstanceFactory.Instance.GetActivityInstance(activityInstId);
			// An already-transited task still loads the page. The emitted script alerts the user
			// and closes the window.
			if(__activityInst.IsTransited)
			{
				ltscript.Text = "<script>alert('" + HRResource.GetResource("该任务已经处理完毕！", "009020033994") + "');window.close();</script>;";
			}
			// The fields above are rebuilt on every request, but control setup happens only on the
			// first load; on postbacks the controls keep their values through view state.
			if(!IsPostBack)
			{
				InitPage();
			}
		}

		void InitPage()
		{
			Guid id = new Guid(Request.QueryString["ProcessInstanceId"]);
			if( !__isFirstStep )
			{
				// Later steps display the grade stored by the first step, so only the first step
				// can change it.
				string examGrade = InterView.GetExamGrade(id);
				txtExamScore.Text = examGrade;
				txtExamScore.ReadOnly = true;
			}
			// The decision buttons appear but stay disabled. lknSave_Click enables them once the
			// end activity has been saved.
			if(__activityInst.Definition.IsEndActivity)
			{
				this.lbnCanBeHire.Visible = true;
				this.lbnCanBeHire.Enabled = false;
				this.lbnNotHire.Visible = true;
				this.lbnNotHire.Enabled = false;
				this.lbnToOtherDept.Visible = true;
				this.lbnToOtherDept.Enabled = false;
			}
		}

		private void Save()
		{
			Guid processInstId = new Guid(Request.QueryString["ProcessInstanceId"]);
			if(__isFirstStep)
			{
				string examGrade = txtExamScore.Text;
				InterView.UpdateInterviewGrade(examGrade,  processInstId);
			}

			// Requires a selected radio option whose value is an integer.
			int resultValue = int.Parse(rbnValue.SelectedItem.Value);
			string comment = txtComment.Text;

			Guid interviewId = InterView.GetInterViewDataID(processInstId);
			Guid definitionId;
			int seq;

			Guid activityInstId = new Guid(Request.QueryString["ActivityInstanceId"]);
			__activityInst = ActivityInstanceFactory.Instance.GetActivityInstance(activityInstId);
			definitionId = __activityInst.DefinitionId;

			// The score's sequence is the zero-based position of the newest activity instance. For
			// example, three instances give seq 2.
			seq = __processInst.ActivityInstances.Count - 1;

			if(__activityInst.IsTransited)
			{
				String url = "../ErrHandle/ErrorInfo.aspx?ErrorText=";
				url += HttpContext.Current.Server.UrlEncode(HRResource.GetResource("对不起！您已经处理了该任务，不能再次处理。", "009020033756"));
				// Redirect with endResponse true stops the request, so the return below is not
				// reached.
				HttpContext.Current.Response.Redirect(url ,true);
				return;
			}
			
			Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(HttpContext.Current.User.Identity.Name);

			// The score is stored before the task message is dropped and before any workflow state
			// changes.
			InterView.CreateInterviewScore(interviewId,definitionId,user.ID,comment,resultValue,seq);

			Guid messageId = new Guid(Request.QueryString["MessageId"]);
			Message message = new Message(messageId);
			message.Drop();

            // When checked, the current step completes, and Trans moves it on only when its finish
            // mode is manual. When unchecked, the step and the whole process complete, and the
            // applicant is marked rejected with result code 2, the same as lbnNotHire_Click.
            if (ckContinue.Checked)
            {
                __activityInst.Complete();
                //面试流程只有一层，所以在流程中的最后一个任务是结束任务时，需要完成它
                if (__activityInst.Definition.FinishMode == AutomationMode.Manual)
                {
                    __activityInst.Trans();
                }
            }
            else
            {
                __activityInst.Complete();
                __processInst.Complete();

                Guid applicantId = new Guid(Request["ApplicantId"]);
                Applicant apt = new Applicant(applicantId);//申请人
             
                apt.UpdateStatus(ApplicantStatus.HireReject);//申请人-不录用

                InterView.UpdateInterviewResult(applicantId, 2);//面试结果
                
                InterViewFinish();
                return;
            }

			// An end activity has no following step to notify. lknSave_Click then switches the
			// page to the hiring-decision buttons.
			if(__activityInst.Definition.IsEndActivity)
			{
				return;
			}
            //激活下一个环节.
			ActivityInstanceCollection activityInstCol = __processInst.GetActiveActivityInstances();
			// Each active instance still in the Initial state has its work items cleared and is
			// activated first. Then the participants of every work item receive a task built by
			// MakeMessageBody.
			foreach(ActivityInstance nextActvitiyInst in activityInstCol)
			{
                Guid applicantId = new Guid(Request["ApplicantId"]);
                Applicant apt = new Applicant(applicantId);//申请人
                string messageTitle = HRResource.GetResource("请填写", "009020033996") + apt.Name + HRResource.GetResource("的面试结果！", "009020033997");
				string messageBody = MakeMessageBody(nextActvitiyInst);

                if(nextActvitiyInst.State == ActivityInstanceState.Initial)
                {
                    nextActvitiyInst.ClearWorkItem();
				    nextActvitiyInst.Active(); // 激活
				}

				for(int i = 0; i < nextActvitiyInst.WorkItems.Count; i ++)
				{
					WorkItem workItem = nextActvitiyInst.WorkItems[i];
					WorkflowUtils.SendTask(workItem.Participants, WebUtils.CurrentUser, messageTitle, messageBody);
				}
			}
		}

        private string MakeMessageBody(ActivityInstance activityInst)
        {
            // The body opens with a line break, followed by a centered heading and a link line.
            const string newLineFormatString = "<br>";
            string url;
            string messageBody = newLineFormatString;
            string sCompanyCode = Request["CompanyCode"];

            Guid applicantId = new Guid(Request["ApplicantId"]);
            Applicant apt = new Applicant(applicantId);//申请人

            // The link reopens this page for the given next activity, carrying its process and
            // activity ids together with the same applicant and company code. The company code is
            // URL-encoded, and the applicant name below is HTML-encoded before going into markup.
            url = "../WorkflowExecute/RecruitProcessForm.aspx";
            url += "?ProcessInstanceId=" + activityInst.ProcessInstance.Id.ToString();
            url += "&ActivityInstanceId=" + activityInst.Id.ToString();
            url += "&ApplicantId=" + applicantId.ToString();
            url += "&CompanyCode=" + HttpUtility.UrlEncode(sCompanyCode);
            url += "&MessageId=@@@ID";

            messageBody += "<h2 align=\"center\">"
                + HRResource.GetResource("请填写", "009020033996")
                + HttpUtility.HtmlEncode(apt.Name)
                + HRResource.GetResource("的面试结果", "009020033998")
                + "</h2>";
            messageBody += newLineFormatString
                + HRResource.GetResource("单击", "009020050295") + "<a href=\"" + url + "\" target=_self> <span class='LinkFont'>" + HRResource.GetResource("此处", "009020033770") + "</span> </a>"
                + HRResource.GetResource("填写面试结果", "009020034000");

            return messageBody;
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Event handlers are wired before base.OnInit runs, so they are attached before the Load
		/// event fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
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
			this.lbnTraceFlowInfo.Click += new System.EventHandler(this.lbnTraceFlowInfo_Click);
			this.lbnCanBeHire.Click += new System.EventHandler(this.lbnCanBeHire_Click);
			this.lbnNotHire.Click += new System.EventHandler(this.lbnNotHire_Click);
			this.lbnToOtherDept.Click += new System.EventHandler(this.lbnToOtherDept_Click);
			this.lknSave.Click += new System.EventHandler(this.lknSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void lbnTraceFlowInfo_Click(object sender, System.EventArgs e)
		{
            string sCompanyCode = Request["CompanyCode"];
            Guid applicantId = new Guid(Request["ApplicantId"]);
            // Opens the applicant's interview record in a new window. The company code is
            // URL-encoded into the link.
            string url = "../RecruitManage/InterViewExamineForHR.aspx?ItemsID="
                + applicantId.ToString()
                + "&CompanyCode="
                + HttpUtility.UrlEncode(sCompanyCode)
                + "&SelectedType=5&canBeBack=0";
            ltscript.Text = "window.open(\"" + url + "\");";
		}

		/// <summary>
		/// The three decision handlers share one pattern: set the applicant status, store the
		/// matching interview result code (1 here, 2 for reject, 3 for transfer), then show the
		/// finished alert.
		/// </summary>
		private void lbnCanBeHire_Click(object sender, System.EventArgs e)
		{
			Guid applicantId = new Guid(Request["ApplicantId"]);
			Applicant apt = new Applicant(applicantId);//申请人
			apt.UpdateStatus(ApplicantStatus.AbleHire);//申请人可以录用等待试用
			InterView.UpdateInterviewResult(applicantId,1);
			InterViewFinish();
		}

		private void lbnNotHire_Click(object sender, System.EventArgs e)
		{
			Guid applicantId = new Guid(Request["ApplicantId"]);
			Applicant apt = new Applicant(applicantId);//申请人
			apt.UpdateStatus(ApplicantStatus.HireReject);//申请人不录用
			InterView.UpdateInterviewResult(applicantId,2);
			InterViewFinish();
		}

		private void lbnToOtherDept_Click(object sender, System.EventArgs e)
		{
			Guid applicantId = new Guid(Request["ApplicantId"]);
			Applicant apt = new Applicant(applicantId);//申请人
			apt.UpdateStatus(ApplicantStatus.JobTranfer);//申请人转岗
			InterView.UpdateInterviewResult(applicantId,3);
			InterViewFinish();
		}

		private void lknSave_Click(object sender, System.EventArgs e)
		{
			// After an end-activity save, lknSave is disabled, so a repeated click skips Save and
			// only reapplies the button states below.
			if(lknSave.Enabled)
			{
				ltscript.Text = "";
				Save();
			}
			// For an end activity, the user stays on the page to pick a hiring decision. Any other
			// step redirects to the finish page.
			if(__activityInst.Definition.IsEndActivity)
			{
				this.ltFinishedscript.Text 
					= "<font color=red>" + HRResource.GetResource("面试流程处理完毕！", "009020033999") + "</font>";
				this.lknSave.Enabled = false;
				this.lbnCanBeHire.Enabled = true;
				this.lbnNotHire.Enabled = true;
				this.lbnToOtherDept.Enabled = true;
			}
			else
			{
				// Redirect with endResponse true ends the request here.
				Response.Redirect("RecruitProcessForm_Finish.aspx",true);
			}
		}

		private void InterViewFinish()
		{
			// Response.Write puts the alert script straight into the response, ahead of the
			// rendered page markup.
			string script = "<script>alert(\""
				+ HRResource.GetResource("处理完毕！", "009020034001")
				+ "\");</script>";
			Response.Write(script);
			// ltscript is reused to carry the window-closing script for the rendered page.
			this.ltscript.Text = "window.close();";
		}


	}
}
