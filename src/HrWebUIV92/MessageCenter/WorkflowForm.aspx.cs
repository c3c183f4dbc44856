/*
 * Reads the query string of a workflow request and turns it into what the page markup uses:
 * argString, a URL-style parameter list, and StatusCode, a mode word such as Approve, View,
 * Create, Restart, Restart_Create or Transition. Page_Load attaches the page in one of three ways,
 * checked in this order: by process instance id, by service id, or by activity instance id.
 * SetProcessInstanceId, SetServiceID and SetActivityInstanceId each start argString afresh, so
 * each must run before any other parameter is appended. After the chosen branch, the shared
 * parameters (emid, PermissionID, isStarter, interviewid, ProxyID) are appended, unless the
 * activity instance is not found. VacationID and transferid are copied into session on every load,
 * or cleared when absent.
 */
using System;
using System.Web;

using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Human;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.SystemFrameworks;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
namespace HrWebUIV92.MessageCenter
{
	/// <summary>
	/// 工作流表单
	/// </summary>
	public class WorkflowForm : Kingdee.HR.Base.KDBasePage
	{
        /// <summary>
        /// Parameter list built as "name=value&amp;name=value". The first segment comes from a Set*
        /// method and has no leading '&amp;'; each later piece adds its own "&amp;". If no attach
        /// branch matches, this stays null and C# concatenation treats null as empty, so the result
        /// starts with '&amp;'.
        /// </summary>
        protected string argString;

        /// <summary>
        /// Chosen in Page_Load; stays null when no attach branch matches. It decides the isStarter
        /// flag near the end of Page_Load.
        /// </summary>
        protected string StatusCode;

        /// <summary>
        /// "1" when the message is handled, "0" when it is not, and empty when no msgid was passed.
        /// </summary>
        protected string TaskStatus = "";
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        /// <summary>
        /// JavaScript call text; set only when the activity instance lookup returns null.
        /// </summary>
        protected string message;

       private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(WorkflowForm));



            MyBanner1.text = HRResource.GetResource("工作流表单", "009020036589");
            // The serial returned here is passed to LogEnd at the end of the method.
            int serial = SystemManager.K3Log.LogStart(this);

            // Both session keys are written on every load, so a value left by an earlier request
            // is cleared when the parameter is absent.
            if (Request.QueryString["VacationID"] != null)
            {
                this.Session["VacationID"] = Request.QueryString["VacationID"];
            }
            else
            {
                this.Session["VacationID"] = null;
            }


            //调动单
            if (Request.QueryString["transferid"] != null)
            {
                this.Session["TransferOutID"] = Request.QueryString["transferid"];
            }
            else
            {
                this.Session["TransferOutID"] = null;
            }
            

            // ProcessInstanceId wins over ServiceID and ActivityInstanceId when several are
            // present.
            if( Request.QueryString["ProcessInstanceId"] != null ) 
            {
                //根据实例ID挂接
                SetProcessInstanceId(Request.QueryString["ProcessInstanceId"]);
                string msgidstring = Request["msgid"];
                if(msgidstring != null)
                {
                    // The mere presence of isdeal, whatever its value, marks the task done without
                    // loading the message. Otherwise the message is loaded by Guid, and a msgid
                    // that is not a Guid makes the Guid constructor throw FormatException.
                    if(Request["isdeal"] != null)
                    {
                        TaskStatus = "1";
                        argString += "&isdeal=1";
                    }
                    else
                    {
                        Message msgEntity = new Message(new Guid(msgidstring));
                        TaskStatus = msgEntity.IsDeal ? "1" : "0";
                    }

                    argString += "&msgid=" + HttpUtility.UrlEncode(msgidstring);// 工作流打包用
                }
                //审批记录需要的
                
                string asid = Request["assignmentId"];
                if(asid != null)
                {
                    argString = argString + "&assignmentId=" + HttpUtility.UrlEncode(asid);
                    
                }

                string processid = Request["wfprocessid"];
                if (processid != null)
                    argString = argString + "&wfprocessid=" + HttpUtility.UrlEncode(processid);
                
                //增加工作流流程打包                                
                string bizObjectId = Request["BizObjId"];

                if (bizObjectId != null) 
                {
                    argString = argString + "&BizObjId=" + HttpUtility.UrlEncode(bizObjectId);
                }

                // Any wfflag value appends "&wfflag=edit" and gives Restart; the Mode parameter is
                // then ignored.
                string wfflag = Request["wfflag"];
                //wfflag =="edit，代表管理类中的流程重启,限制打包时的按钮权限
                if(wfflag != null)
                {
                    argString += "&wfflag=edit";
                    StatusCode = "Restart";
                }
                else if (Request.QueryString["Mode"] != null)//分两种情况开发,打回去和打包的时候传过来
                {
                    // "restart" and "restart_sure" are compared case-sensitively, but "create"
                    // ignores case. Any other value gives View with Mode=read.
                    string strModel = Request.QueryString["Mode"];
                    if (strModel == "restart")
                    {
                        // Restart only if the current user is among the actors of the start
                        // activity, else View; both cases pass Mode=read.
                        if (IsValidReStart(Request.QueryString["ProcessInstanceId"]))
                            StatusCode = "Restart";
                        else
                            StatusCode = "View";
                        
                        argString += "&Mode=read";
                    }
                    else if (strModel == "restart_sure")
                    {
                        StatusCode = "Restart_Create";
                        argString += "&Mode=restart";// 工作流打包用,不然又会在tabfrmview/paxfrmview.aspx.cs确定如何种形式
                    }else if (strModel.ToLower() == "create")
                    {
                        // Create appends no Mode parameter.
                        StatusCode = "Create"; //工作流重启
                    }else
                    {
                    
                    StatusCode = "View";
                    argString += "&Mode=read";
                    }
                }else
                {
                    // Neither wfflag nor Mode present, so the page opens for approval.
                    StatusCode = "Approve";
                }


                // viewbill overrides whatever StatusCode was chosen above, and so also yields
                // isStarter=false. Example: Mode=restart_sure&viewbill=1 ends with StatusCode View
                // and isStarter=false, though argString still holds &Mode=restart.
                if (Request["viewbill"] != null) // 工作流打包时过来查看(在con.cs里面配置的相关页面为tabfrmview/paxfrmview.aspx)
                //而此时activtyinstance.state不是activityinstancestate.Open状态，在处理时，state是正确的，但
                //根据activtyinstance.state返回的状态不正确，根据返回的状态，会导致tabfrmview/paxfrmview.aspx转到代理页面
                //进而导致转向的tabfrmview/paxfrmview.aspx无法启动工作流，所以增加一个参数viewbill说明是在打包
                //这个时候可以无条件转到tabfrmview/paxfrmview.aspx
                {
                    argString += "&viewbill=1";
                    StatusCode = "View"; 
                }

                // In this branch ServiceID, ProcessID and PositionID are only passed along; in the
                // ServiceID branch they come through SetServiceID instead.
                if (Request["ServiceID"] != null)
                {
                    argString = argString + "&ServiceID=" + HttpUtility.UrlEncode(Request["ServiceID"]);
                }

                if (Request["ProcessID"] != null)
                {
                    argString = argString + "&ProcessID=" + HttpUtility.UrlEncode(Request["ProcessID"]);
                }
                if (Request["PositionID"] != null)
                {
                    argString = argString + "&PositionID=" + HttpUtility.UrlEncode(Request["PositionID"]);
                }
            }
            else if( Request.QueryString["ServiceID"] != null )  //根据服务类型挂接
            {
                // Reached only when ProcessInstanceId is absent.
                SetServiceID(Request.QueryString["ServiceID"], Request.QueryString["ProcessID"]);

                StatusCode = "Create";
            }
            else if( Request.QueryString["ActivityInstanceId"] != null ) //根据活动节点实例ID挂接
            {
                // A malformed id makes the Guid constructor throw. When the instance is found,
                // StatusCode becomes Transition if the activity is Open and View otherwise.
                Guid activityInstanceId = new Guid(Request.QueryString["ActivityInstanceId"]);

                ActivityInstance activityInstance = ActivityInstanceFactory.Instance.GetActivityInstance(activityInstanceId);
                // The unit is not found, so this sets the error script and returns, leaving
                // StatusCode null and skipping the remaining appends and the LogEnd call.
                if (activityInstance==null)
                {
                    message = "f_ShowErrorMessage('" + HRResource.GetResource("该流程的业务数据不存在!可能已经被删除! ", "009020036595") + "');";
                    return;
                }
                //活动节点id挂接，传递url参数
                SetActivityInstanceId(activityInstance);

                //获取WorkflowService挂接点
                ServiceFactory.Instance.GetService(activityInstance.ProcessInstance.Definition);
                
                //如在登录注册节点上重启邮件，显示打开，第二次审批，显示同意按钮
                if (activityInstance.State != ActivityInstanceState.Open)
                    StatusCode = "View";
                else
                    StatusCode = "Transition";
            }
            
            //邮件工作流打包转挂接用
            if( Request["submit"]!=null )
            {
                // emid is passed only when submit is also present.
                string emailid = null;
                emailid = Request["emid"];
                if ( emailid != null )
                {
                    argString = argString + "&emid=" +HttpUtility.UrlEncode(emailid);
                }
            }
            //权限ID
            if (Request["PermissionID"] != null)
            {
                argString = argString + "&PermissionID=" + HttpUtility.UrlEncode(Request["PermissionID"]);
            }

            
            // isStarter is true for Restart_Create, Restart and Create; any other value, including
            // null, gives false.
            if (StatusCode == "Restart_Create" || StatusCode == "Restart" || StatusCode == "Create")
                argString += "&isStarter=true";
            else
                argString += "&isStarter=false";
            if (Request["interviewid"] != null)
            {
                argString += "&interviewid=" + HttpUtility.UrlEncode(Request["interviewid"]);
            }
            // Unlike the other parameters, an empty ProxyID is skipped.
            if (!String.IsNullOrEmpty(Request["ProxyID"]))
            {
                argString += "&ProxyID=" + HttpUtility.UrlEncode(Request["ProxyID"]);
            }
           
            SystemManager.K3Log.LogEnd(serial,0);
        }

        /// <summary>
        /// Parses the id, loads the process instance and returns whether the current user is among
        /// the actors of its start activity.
        /// </summary>
        private bool IsValidReStart(string ProcessInstanceId)
        {
            Guid processInstanceId = new Guid(ProcessInstanceId);

            ProcessInstance processInstance = ProcessInstanceFactory.Instance.GetProcessInstance(processInstanceId);
            return processInstance.StartActivityInstance.Actors.Contains(WebUtils.CurrentUser);
        }

        /// <summary>
        /// 处理流程实例的挂接
        /// </summary>
        /// <param name="ProcessInstanceId"></param>
        private void SetProcessInstanceId(string ProcessInstanceId)
        {
            
            // Overwrites argString; Page_Load calls this first in its branch, so nothing appended
            // earlier is lost.
            argString = "ProcessInstanceId=" + HttpUtility.UrlEncode(ProcessInstanceId);
        }

        /// <summary>
        /// 设置活动节点
        /// </summary>
        /// <param name="activityInstance"></param>
        //根据活动节点实例挂接，填充url参数
        private void SetActivityInstanceId(ActivityInstance activityInstance)
        {
            // The activity id is appended without URL encoding; it is the Guid's string form.
            argString = "ActivityInstanceId=" + activityInstance.Id;

            if (Request.QueryString["ProcessInstanceId"] != null)
            {
                argString += "&ProcessInstanceId=" + HttpUtility.UrlEncode(Request.QueryString["ProcessInstanceId"]);
            }
            //节点不是打开状态时，页面只读
            if (activityInstance.State != ActivityInstanceState.Open)
                argString += "&Mode=read";

            // Forwards msgid from the query string only.
            if (Request.QueryString["msgid"] != null)
            {
                argString += "&msgid=" + HttpUtility.UrlEncode(Request.QueryString["msgid"]);
            }
        }

        /// <summary>
        /// 处理服务类型挂接
        /// </summary>
        /// <param name="serviceId"></param>
        /// <param name="processId"></param>
        //根据服务类型挂接，填充url参数
        //支持同一业务对象，多流程的情况
        private void SetServiceID(string serviceId, string processId)
        {
            
            // Overwrites argString with the service id as the first segment.
            argString = "ServiceID=" + HttpUtility.UrlEncode(serviceId);

            // Null or empty ProcessID and PositionID are left out.
            if (processId != null && processId != string.Empty)
            {
                argString += "&ProcessID=" + HttpUtility.UrlEncode(processId);
            }

            //职位系统创建职员后，点击启动员工入职流程，需要传过来的参数
            string positionId = Request.QueryString["PositionID"];
            if (positionId != null && positionId != string.Empty)
            {
                argString += "&PositionID="+HttpUtility.UrlEncode(positionId);
            }
        }
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent wires Page_Load to Load before base.OnInit runs.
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
