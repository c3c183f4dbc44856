/*
 * Builds the employee self-service page. Each request collects non-built-in workflow services for
 * which the current employee has a process and adds one row to tbAtsFlowCel per attendance-flow
 * service with a process. It then fills DefaultTable through GenerateControls with human-assistant
 * workflow services, followed by the fixed entries from AddOthersService, numbering rows
 * continuously across both. On first load it also runs a license check keyed by the session's
 * UserGroupType, binds the custom list to the customService repeater, shows or hides sections by
 * whether the user has an owner, and picks the table CSS by portal login.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;



using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS;
using Kingdee.ERP.HRMS.SystemFrameworks;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Table = System.Web.UI.WebControls.Table;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Human;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;


namespace HrWebUIV92.MessageCenter
{
    public class EmployeeAssistant : Kingdee.HR.Base.KDBasePage
    {
        //控件声明
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected System.Web.UI.WebControls.Repeater customService;
        /// <summary>
        /// ShowIndex computes row numbers from this collection.
        /// </summary>
        protected ServiceCollection customServices;//自定义服务Service集合
        protected ServiceCollection atsFlowServices;//考勤流程Service集合
        protected HtmlGenericControl DepartmentConfirmText;
        protected HtmlGenericControl CheckSearchImage;
        protected HtmlGenericControl DepartmentConfirmImage;
        protected HtmlGenericControl RequirementApplicationImage;
        protected HtmlImage IMG1;
        protected HtmlGenericControl RequirementTempDeptImage;
        protected Table DefaultTable;
        protected Table tbAtsFlowCel;
        protected HtmlGenericControl HrPlanManage;
        /// <summary>
        /// Set at the start of Page_Load and later read by AddOthersService, so that method must
        /// not run before Page_Load assigns it.
        /// </summary>
        Employee curEmp = null; //当前员工对象

        //获取流程请求
        bool hasProcess(Service service)
        {
            // Tries the current employee first, then each part-time position in order, and returns
            // true on the first process found; it returns false when none is found.
            Process process = ServiceFactory.Instance.GetProcess(service, WebUtils.CurrentEmployee, true);
            if (process != null)
            {
                return true;
            }
            else
            {
                PositionCollection partPos = WebUtils.CurrentEmployee.PartTimePositions;
                if (partPos.Count > 0)
                {
                    for (int j = 0; j < partPos.Count; j++)
                    {
                        process = ServiceFactory.Instance.GetProcess(service, partPos[j]);
                        if (process != null)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }



        private void Page_Load(object sender, System.EventArgs e)
        {
            //添加对于多资源语言的支持
            base.PrepareResources(typeof(EmployeeAssistant));

            MyBanner1.text = HRResource.GetResource("员工自助服务", "009020036193");
            // The returned index is handed to LogEnd at the end of Page_Load.
            int logIndex = SystemManager.K3Log.LogStart(this); 
            this.curEmp = WebUtils.CurrentEmployee;

            
            this.customServices = ServiceFactory.Instance.GetCustomServiceList();//获取自定义Service集合

            // Rebuilt on every request but bound to the repeater only on first load.
            ArrayList list = new ArrayList();//获取自定义待办事项Service集合
            foreach (Service service in customServices)
            {
                // Only services whose IsUseWorkflow is 1 or 2 are considered; the same test is
                // used in every loop on this page.
                if (service.IsUseWorkflow == 1 || service.IsUseWorkflow == 2)
                {
                    // Built-in services are left out; only custom ones with an assigned process
                    // reach the repeater.
                    if (!service.IsBuildIn)//自定义Service
                    {
                        Guid guid = service.ID;
                        if (ProcessManage.ExistProcess(guid.ToString(), curEmp))//判断当前员工是否分配了该类型的流程
                        {
                            list.Add(service);
                        }
                    }
                }
            }

            // Unlike the custom list, attendance-flow services are not filtered by IsBuildIn.
            this.atsFlowServices = ServiceFactory.Instance.GetATSFlowServiceList();//获取考勤流程Service集合

            // The counter advances only when a row is added, so numbers stay consecutive. For
            // example, with three services where the middle one has no process, the rows are
            // numbered 1 and 2.
            int i_atsflow = 1;
            foreach (Service service in atsFlowServices)
            {
                if (service.IsUseWorkflow == 1 || service.IsUseWorkflow == 2)
                {
                    Guid guid = service.ID;
                    if (ProcessManage.ExistProcess(guid.ToString(), curEmp))//判断当前员工是否存在该流程
                    {
                        // Rows are created on every request, postbacks included, because rows
                        // added to a Table in code are not restored from view state.
                        TableRow row = new TableRow();

                        TableCell cell1 = new TableCell();
                        cell1.Attributes.Add("width", "8%");
                        cell1.Attributes.Add("class", "class2");
                        cell1.Text = i_atsflow.ToString();
                        row.Cells.Add(cell1);


                        TableCell cell2 = new TableCell();
                        cell2.Attributes.Add("width", "46%");
                        cell2.Attributes.Add("class", "class2");
                        Literal l1 = new Literal();
                        l1.Text = "<DIV align='left'>" + service.Name + "</DIV>";
                        cell2.Controls.Add(l1);
                        row.Cells.Add(cell2);

                        TableCell cell3 = new TableCell();
                        cell3.Attributes.Add("width", "46%");
                        cell3.Attributes.Add("class", "class2");
                        Literal l3 = new Literal();
                        // The link calls the client-side f_tranferTo with the service ID in double
                        // quotes; the template places the whole href in single quotes.
                        string url = "javascript:f_tranferTo(\"" + service.ID.ToString() + "\")";
                        l3.Text = string.Format("<DIV align='left'><img class='imgclass1' src='../images/tbtn_flowchart.gif'>&nbsp;<a href='{0}' class='style1'>" + HRResource.GetResource("申请", "009020036207") + "</a></DIV>", url);
                        cell3.Controls.Add(l3);
                        row.Cells.Add(cell3);


                        tbAtsFlowCel.Rows.Add(row);
                        i_atsflow++;
                    }
                }
            }


            if (!IsPostBack)
            {
                #region 登陆后添加许可验证位
                // "gr" is the fallback when the session holds no UserGroupType.
                string logintype = "gr";
                if (this.Session["UserGroupType"] != null)
                {
                    logintype = this.Session["UserGroupType"].ToString();
                }
                try
                {
                    SystemManager.LoginLib.CheckDog(logintype);
                }
                catch (Exception ex)
                {

                    // Returning after the redirect skips the repeater binding, the visibility and
                    // CSS setup, and GenerateControls.
                    KDBasePage.RedirectErrorPage(this, ex);
                    return;
                }
                #endregion

                customService.DataSource = list;
                customService.DataBind();

                Employee emp = curEmp;
                User user = emp.User;

                // A user with an Owner does not see HrPlanManage; a user without one does not see
                // DepartmentConfirmText.
                if (user.Owner != null)
                {
                    this.HrPlanManage.Visible = false;
                }
                else
                {
                    this.DepartmentConfirmText.Visible = false;
                }

                string classCss = null;
                // Both tables get the same class: portal_tbl3 for portal logins, hr_tbl3
                // otherwise.
                if (this.IsLoginFromPortal)
                {
                    classCss = "portal_tbl3";
                }
                else
                {
                    classCss = "hr_tbl3";
                }
                this.DefaultTable.Attributes.Add("class", classCss);
                this.tbAtsFlowCel.Attributes.Add("class", classCss);
            }

            // Runs on every request, after the first-load block, so DefaultTable is rebuilt each
            // time.
            GenerateControls(this.curEmp);
            SystemManager.K3Log.LogEnd(logIndex);
        }


        /// <summary>
        /// Adds one row per workflow-enabled human-assistant service that the employee has a
        /// process for, then passes the next row number to AddOthersService. For example, four
        /// workflow rows leave i at 5, so the fixed entries start at 5.
        /// </summary>
        private void GenerateControls(Employee emp)
        {
            ServiceCollection list = ServiceFactory.Instance.GetHumanAssistantServices();

            int i = 1;

            string serviceID;
            foreach (Service item in list)
            {
                serviceID = item.ID.ToString();
                // Two services with fixed IDs are skipped; ToUpper makes the comparison
                // independent of the GUID's letter case.
                if (serviceID.ToUpper() == "CBE42D56-7537-4704-BCB6-DC36B5B9FAAD")
                {
                    continue;
                }
                if (serviceID.ToUpper() == "4B472EDB-8AB3-4BFA-BA16-5CED7FAD41DA")
                {
                    continue;
                }

                if (item.IsUseWorkflow == 1 || item.IsUseWorkflow == 2)
                {
                    #region 新动态生成流程
                    if (ProcessManage.ExistProcess(serviceID, emp))
                    {
                        TableRow row = new TableRow();

                        //序号
                        TableCell cell1 = new TableCell();
                        cell1.Attributes.Add("width", "8%");
                        cell1.Attributes.Add("class", "class2");
                        cell1.Text = i.ToString();
                        row.Cells.Add(cell1);

                        //申请单名称
                        TableCell cell2 = new TableCell();
                        cell2.Attributes.Add("width", "46%");
                        cell2.Attributes.Add("class", "class2");
                        Literal l1 = new Literal();
                        l1.Text = "<DIV align='left'>" + item.Name + "</DIV>";
                        cell2.Controls.Add(l1);
                        row.Cells.Add(cell2);

                        TableCell cell3 = new TableCell();
                        // Column widths are 8% for the number, 46% for the name and 23% each for
                        // the apply and view links.
                        cell3.Attributes.Add("width", "23%");
                        cell3.Attributes.Add("class", "class2");
                        Literal l3 = new Literal();
                        string url = "javascript:selectProcessFromService(\"" + item.ID.ToString() + "\")";
                        l3.Text = string.Format("<DIV align='left'><img class='imgclass1' src='../images/tbtn_flowchart.gif'>&nbsp;<a href='{0}' class='style1'>" + HRResource.GetResource("申请", "009020036207") + "</a></DIV>", url);
                        cell3.Controls.Add(l3);
                        row.Cells.Add(cell3);

                        TableCell cell4 = new TableCell();
                        cell4.Attributes.Add("width", "23%");
                        cell4.Attributes.Add("class", "class2");
                        Literal l4 = new Literal();
                        // The view link calls f_selectProcessService with the same service ID that
                        // the apply link passes to selectProcessFromService.
                        url = "javascript:f_selectProcessService(\"" + item.ID.ToString() + "\")";
                        l4.Text = string.Format("<DIV align='left'><img class='imgclass1' src='../images/tbtn_descrydispose.gif'>&nbsp;<a href='{0}' class='style1'>" + HRResource.GetResource("查看", "009020036208") + "</a></DIV>", url);
                        cell4.Controls.Add(l4);
                        row.Cells.Add(cell4);
                        DefaultTable.Rows.Add(row);
                        i++;
                    }
                    #endregion

                }

            }
            AddOthersService(i);
        }

        /// <summary>
        /// 增加其它服务（非WorkFlow流程）
        /// </summary>
        /// <param name="i"></param>
        private void AddOthersService(int i)
        {
            // The three arrays are parallel and indexed by k. Entry 0 has an empty service ID, so
            // it skips the workflow check. Entries 1 and 2 are shown only when their service is
            // workflow-enabled and curEmp has a process for it.
            string[] arrayHeadName = new string[3];
            string[] arrayUrl = new string[3];
            string[] arrayServiceID = new string[3];
            arrayHeadName[0] = HRResource.GetResource("职位代理", "009020036200");
            arrayHeadName[1] = HRResource.GetResource("定薪审批申请", "009020036201");
            arrayHeadName[2] = HRResource.GetResource("调薪审批申请", "009020036202");
            arrayUrl[0] = "javascript:f_positionDeputySelf()";
            arrayUrl[1] = "javascript:f_startSalary(\"1\")";
            arrayUrl[2] = "javascript:f_startSalary(\"2\")";
            arrayServiceID[0] = "";
            arrayServiceID[1] = "BE2C4910-6C78-4094-9C2A-4EC4B502E755";
            arrayServiceID[2] = "289F8476-BE8A-4EB3-8D84-6C1EE86E2516";
            for (int k = 0; k < 3; k++)
            {

                if (arrayServiceID[k] != "")
                {
                    // Fetched by its fixed GUID; its IsUseWorkflow is read directly from the
                    // returned service.
                    Kingdee.ERP.HRMS.Human.Service service = ServiceFactory.Instance.GetService(new Guid(arrayServiceID[k]));
                    if (!(service.IsUseWorkflow == 1 || service.IsUseWorkflow == 2) || ProcessManage.ExistProcess(arrayServiceID[k], curEmp) == false)
                    {
                        continue;
                    }
                }

                #region 职位补充调查特殊处理
                // Entry 0 is shown only when the system profile setting IsPositionSupply is true.
                if (k == 0 && !BaseInfo.IsSystemProfileSetTrue("IsPositionSupply"))
                {
                    continue;
                }
                #endregion

                TableRow row = new TableRow();
                TableCell cell1 = new TableCell();
                cell1.Attributes.Add("width", "8%");
                cell1.Attributes.Add("align", "center");
                cell1.Attributes.Add("class", "class2");
                cell1.Text = i.ToString();
                row.Cells.Add(cell1);


                TableCell cell2 = new TableCell();
                cell2.Attributes.Add("width", "46%");
                cell2.Attributes.Add("class", "class2");
                Literal l1 = new Literal();
                l1.Text = "<DIV align='left'>" + arrayHeadName[k] + "</DIV>";
                cell2.Controls.Add(l1);
                row.Cells.Add(cell2);


                TableCell cell3 = new TableCell();
                cell3.Attributes.Add("width", "23%");
                cell3.Attributes.Add("class", "class2");
                Literal l3 = new Literal();
                string url = arrayUrl[k];
                l3.Text = string.Format("<DIV align='left'><img class='imgclass1' src='../images/tbtn_flowchart.gif'>&nbsp;<a href='{0}' class='style1'>" + HRResource.GetResource("申请", "009020036207") + "</a></DIV>", url);
                cell3.Controls.Add(l3);
                row.Cells.Add(cell3);


                // Left empty, because these entries have no view link.
                TableCell cell4 = new TableCell();
                cell4.Attributes.Add("width", "23%");
                cell4.Attributes.Add("class", "class2");
                row.Cells.Add(cell4);


                DefaultTable.Rows.Add(row);
                i++;

            }
        }







        #region "转换序号"
        /// <summary>
        /// Returns the 1-based position of obj within customServices as text, or an empty string
        /// when the collection is null or empty. The third service yields "3"; an object not in the
        /// collection gets IndexOf -1 and yields "0". A non-Service argument makes the cast throw.
        /// </summary>
        protected string ShowIndex(Object obj)
        {
            if (customServices == null || customServices.Count == 0)
            {
                return string.Empty;
            }
            int index = customServices.IndexOf((Kingdee.ERP.HRMS.Human.Service)obj);
            return (index + 1).ToString();
        }
        #endregion

        #region Web 窗体设计器生成的代码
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
