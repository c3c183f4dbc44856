/*
 * Sets the title of the framebase banner from the framebasename request value by mapping known
 * keys to localized resource strings. An unknown or empty key leaves the title unchanged. A
 * separate treeviewname value is stored in view state on first load, so it survives postbacks;
 * when it equals "objectivesearch", it replaces the title set by the switch.
 */
using System;
using System.Web;

using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;


namespace HrWebUIV92.Public
{
	/// <summary>
	///功能模块导航页面
	/// </summary>
	public class FrameToolbar : Kingdee.HR.Base.KDBasePage
	{
		protected HRMSUIV92.UserControls.framebase MyFrame1;

		/// <summary>
		/// 设置获取一个标识符用于标识是否为绩效目标查询条件
		/// </summary>
        protected string TreeviewName
        {
            // Returns "" when the view-state entry is missing or empty, so callers never see null.
            get
            {
                if (ViewState["treeviewname"] != null && ViewState["treeviewname"].ToString() != "")
                {
                    return ViewState["treeviewname"].ToString();
                }
                return "";
            }
            set
            {
                ViewState["treeviewname"] = value;
            }
        }

		private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(FrameToolbar));

				// Request[] also looks beyond the query string, into form fields, cookies and
				// server variables.
				if( (Request["framebasename"]!=null) && (Request["framebasename"]!="") )
				{
					string framebasename = Request["framebasename"]; 
					// Keys are compared case-sensitively. employee, reserved and reservedCEO all
					// get the same employee-maintenance title.
					switch(framebasename)
					{
						case "job":
							MyFrame1.text=HRResource.GetResource("职务体系","009020035640");
							break;
						case "orgunit":
							MyFrame1.text=HRResource.GetResource("组织架构","009020035626");
							break;
						case "position":
                            MyFrame1.text = HRResource.GetResource("职位体系", "009020035627");
                            // The red planning marker is added only when the plan status is
                            // exactly "1". The title attribute gets the same words without the
                            // font tag.
                            if (BaseInfo.GetPlanEnableStatus() == "1")
                            {
                                MyFrame1.text += "<font color=red>" + HRResource.GetResource("（规划中）", "009020035639") + "</font>";
                                MyFrame1.title = HRResource.GetResource("职位体系", "009020035627") + HRResource.GetResource("（规划中）", "009020035639");
                            }
							break;
						case "employee":
							MyFrame1.text=HRResource.GetResource("职员维护","009020035638");
							break;
						case "employeelist":  
							MyFrame1.text=HRResource.GetResource("职员列表","009020035632");
							break; 
						case "employeehistory":
							MyFrame1.text=HRResource.GetResource("职员变更记录","009020035641");
							break;
						case "positionhistory":
							MyFrame1.text=HRResource.GetResource("职位变更记录","009020035719");
							break;
                        case "orgunithistory":
							MyFrame1.text=HRResource.GetResource("组织单元变更记录","009020035720");
							break;
						case "competency":
							MyFrame1.text=HRResource.GetResource("职位素质要求","009020035628");
							break;
						case "managerschemelist": 
							MyFrame1.text=HRResource.GetResource("查询方案分配","009020035636");
							break;
						case "employeeInfoView":
							MyFrame1.text=HRResource.GetResource("职员信息查询","009020035642");
							break;
						case "myschemelist":
							MyFrame1.text=HRResource.GetResource("我的报表","009020035637");
							break;
						case "customprevise":   
							MyFrame1.text=HRResource.GetResource("自定义预警","009020035717");
							break;
						case "SLsalaryStandard":   
							MyFrame1.text=HRResource.GetResource("薪点标准","009020035718");
							break;
						case "reserved":
							MyFrame1.text=HRResource.GetResource("职员维护","009020035638");
							break;
						case "reservedCEO":
							MyFrame1.text=HRResource.GetResource("职员维护","009020035638");
							break;
						//业务对象维护
						case "ObjMantain":
							MyFrame1.text = HRResource.GetResource("业务对象维护","009020035721");	
							break;
					}
				}
			
				//支持绩效目标查询
				if(!Page.IsPostBack &&  Request["treeviewname"] != null && Request["treeviewname"].Length >0)
				{
					TreeviewName = Request["treeviewname"].Trim().ToLower(); 
				}   
				//修改mfframe标题
				if(TreeviewName == "objectivesearch")
				{
					MyFrame1.text=HRResource.GetResource("绩效目标查询","009020035716");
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
