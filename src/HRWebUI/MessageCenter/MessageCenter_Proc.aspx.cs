/*
 * Lists workflow process instances that have an assignment for the current user's employee record
 * but were started by someone else, and shows counters for tasks, proxy tasks, messages and the
 * user's own running processes. Page_Load sets the localized texts, fills the four counter strings
 * and binds dgItemList on every request. Binding raises KDGrid_GetDataSource, which calls
 * GetDatasource to build one SQL batch from the radio buttons, the hdFilter value and the optional
 * row limit. lbnFilter_Click enables or disables the limit box, then binds the grid again.
 */
namespace HRWebUI.MessageCenter
{
    using System;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Kingdee.Web.UI.WebControls;
    using Kingdee.ERP.HRMS.BusinessFacade;
    using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
    using Kingdee.ERP.HRMS.Data;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.Erp.Base.Workflow.Client;

    public class MessageCenter_Proc : Kingdee.HR.Base.KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        protected System.Web.UI.WebControls.RadioButton rbRuning;
        protected System.Web.UI.WebControls.RadioButton rbNotRuning;
        protected System.Web.UI.WebControls.RadioButton rbAll;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;

        /// <summary>
        /// Counters kept as strings; a value supplied in the query string is used unchanged on the
        /// first request, otherwise it is computed in Page_Load.
        /// </summary>
        public string undealtask;
        public string unreadmsg;
        public string undealProxyTask;
        public string runningprocess;
        /// <summary>
        /// When checked, the grid shows at most the number of rows typed in txtFilter (20 by
        /// default), and the hdFilter sort order is ignored.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox chkFilter;
        protected System.Web.UI.HtmlControls.HtmlInputText txtFilter;
        protected System.Web.UI.WebControls.LinkButton lbnFilter;

        #region Web 窗体设计器生成的代码

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the GetDataSource, Load and Click
        /// handlers are attached before any of those events can fire.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dgItemList.GetDataSource += new System.EventHandler(this.KDGrid_GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);
            this.lbnFilter.Click += new System.EventHandler(this.lbnFilter_Click);

        }

        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(MessageCenter_Proc));
            //初始化banner
            MyBanner1.text = HRResource.GetResource("任务消息中心", "009020036225");//任务消息中心

            // Labels and column headers are assigned only on the first request; postbacks do not
            // reassign them.
            if (!this.IsPostBack)
            {
                rbRuning.Text = HRResource.GetResource("运行中流程", "009020036247");//运行中流程
                rbNotRuning.Text = HRResource.GetResource("已结束流程", "009020036248");//已结束流程
                rbAll.Text = HRResource.GetResource("所有流程", "009020036249");//所有流程
                InitialGrid();
                this.dgItemList.AutoSort = true;
                // The attribute reads the FProcessDefId column, so GetDatasource must keep
                // a.FProcessDefId in its final SELECT.
                this.dgItemList.RequireGenerateAttributes.Add("itemProDefId", "FProcessDefId");
            }
            // Throws FormatException if ConnectionInfo.UserID is not a GUID string.
            Guid currentUserID = new Guid(ConnectionInfo.UserID);
            string task_temp_var = Request["task"];
            string msg_temp_var = Request["msg"];
            string proc_temp_var = Request["proc"];
            string proxytask_temp_var = Request["proxyTask"];

            // Example: a first GET with ?proxyTask=3 shows "3" without querying; a postback, or a
            // request without the parameter, asks Message for the count instead. This count is
            // keyed on the current employee's ID, the next two on the user ID.
            this.undealProxyTask = proxytask_temp_var != null && !IsPostBack ? proxytask_temp_var : Message.GetProxyTaskNums(Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee.ID, 0).ToString();
            this.undealtask = task_temp_var != null && !this.IsPostBack ?
                task_temp_var : Message.GetTaskNums(currentUserID, 0).ToString();
            this.unreadmsg = msg_temp_var != null && !this.IsPostBack ?
                msg_temp_var : Message.GetMessageNums(currentUserID, 0, LoginSystemEnum.All).ToString();
            if (proc_temp_var != null && !this.IsPostBack)
            {
                this.runningprocess = proc_temp_var;
            }
            else
            {
                WfClientManager manager = new WfClientManager();
                // Counts instances in state open.running whose initiator is the current user.
                this.runningprocess = manager.Client.GetProcessInstancesListCountByFilter("FState ='open.running' and FInitiatorId='" + ConnectionInfo.UserID + "'").ToString();
            }
            // Load runs before click handlers, so a filter click binds here and again in
            // lbnFilter_Click.
            dgItemList.DataBind();
        }

        /// <summary>
        /// Indices 1 to 8 must match the columns that get sort expressions in KDGrid_GetDataSource;
        /// column 0 is left unchanged.
        /// </summary>
        private void InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("业务类型", "009020036140");//业务类型
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("流程名称", "009020036130");//流程名称
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("申请人", "009020036246");//申请人
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("申请时间", "009020036132");//申请时间
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("当前处理人", "009020036131");//当前处理人
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("完成时间", "009020036148");//完成时间
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("状态", "009020033886");//状态
            this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("申请人部门全称", "009020036141");//申请人部门全称
        }

        /// <summary>
        /// Sort expressions are set only when rows exist; each names a column alias from
        /// GetDatasource's final SELECT, so renaming an alias there breaks sorting here.
        /// </summary>
        private void KDGrid_GetDataSource(object sender, System.EventArgs e)
        {
            DataTable datasource = GetDatasource();

            if (datasource != null && datasource.Rows.Count > 0)
            {
                this.dgItemList.Columns[1].SortExpression = "FServiceName";
                this.dgItemList.Columns[2].SortExpression = "Name";
                this.dgItemList.Columns[3].SortExpression = "FInitiatorName";
                this.dgItemList.Columns[4].SortExpression = "CreatTime";
                this.dgItemList.Columns[5].SortExpression = "ProcessName";
                this.dgItemList.Columns[6].SortExpression = "FCompleteDateTime";
                this.dgItemList.Columns[7].SortExpression = "LastStatus";
                this.dgItemList.Columns[8].SortExpression = "FullName";
            }


            if (datasource != null)
            {
                try
                {
                    dgItemList.DataSource = datasource;
                }
                catch
                {
                    throw new Exception("dgItemList_GetDataSource is error!");
                }
            }

            // ID is the alias of a.FKey, the process instance key.
            dgItemList.DataKeyField = "ID";
        }

        private DataTable GetDatasource()
        {
            string sqlOrder = " ORDER BY FCreationTime DESC ";
            string sqlStatus = " AND FState ='open.running' ";
            string sqlExt = " ";
            // rbNotRuning selects every state except open.running, rbAll drops the state
            // condition, and any other case keeps running instances only.
            if (rbNotRuning.Checked)
            {
                sqlStatus = " AND FState <> 'open.running'";
            }
            else if (rbAll.Checked)
            {
                sqlStatus = "";
            }

            // hdFilter holds "condition$order". The condition is added only if
            // DbUtils.IsPlainCondition accepts it, and it lands in the final WHERE, so it must use
            // that query's table aliases (a, HS, b, OU and so on). A '$' must be present whenever
            // chkFilter is unchecked, because the second item is read then.
            if (this.hdFilter.Value != "")
            {
                string[] filterItems = this.hdFilter.Value.Split('$');
                sqlExt = !DbUtils.IsPlainCondition(filterItems[0]) ? sqlExt :
                    sqlExt + " AND (" + filterItems[0] + ")";
                // With the row limit on, the order stays FCreationTime DESC, so TOP n yields the
                // newest n instances.
                if (!this.chkFilter.Checked)
                {
                    sqlOrder = !DbUtils.IsPlainOrder(filterItems[1]) ?
                        sqlOrder : " ORDER BY " + filterItems[1];
                }
            }

            StringBuilder builder = new StringBuilder();
            // #TempRunObject gets one row per pair of instance and open assignment (FStatus = 0).
            // The LEFT JOIN keeps instances that have no open assignment, with a NULL name. The
            // UPDATE carries @FID and @FProcessName from row to row in the order set by the
            // clustered index on FKey. Rows of one instance are therefore joined with ';': names A
            // then B become "A", then "A;B". Each value extends the previous one as a prefix, so
            // MAX returns the full list, and the final join on FResourceName = ProcessName keeps
            // exactly that row per instance.
            builder.Append(@"create table #TempRunObject
                        (
	                        fkey               varchar(36),
                            FResourceName      nvarchar(2000),
                            FProcessInstName   nvarchar(200),
                            FCreationTime      datetime,
                            FCompleteDateTime  datetime,
                            FState             nvarchar(100),
                            FProcessDefId      varchar(36),
                            FInitiatorID       varchar(36)
                        )
                        insert into #TempRunObject
                        SELECT a.FKey,WF.FResourceName,a.FProcessInstName,a.FCreationTime,a.FCompleteDateTime,a.FState,a.FProcessDefId,FInitiatorID
						FROM T_WF_RunObject a 
						INNER JOIN T_WF_defprocess c ON c.FProcessID = a.FProcessDefId
						INNER JOIN HRMS_Services HS on c.FServiceID = HS.ID
						LEFT JOIN T_WF_RunAssignment WF ON a.FKey = WF.FProcessInstID AND WF.FStatus = 0						
						WHERE HS.FTopClassID=40 AND a.FObjectType = N'WfProcess' " + sqlStatus + @"
						AND a.FInitiatorId <> ? 
						AND c.FServiceID <> '5FBFC1CB-980B-4EEE-895F-EA403EB8EA51'
						AND a.FKey IN (
							SELECT WFA.FProcessInstID FROM T_WF_RunAssignment WFA 
							INNER JOIN HRMS_USERs HM ON WFA.FResourceID = HM.FEmpID 
							WHERE HM.ID = ?)

                        Create Clustered index idx_TempRunObject ON #TempRunObject(FKey)

						DECLARE @FID uniqueidentifier, @FProcessName nvarchar(2000)
						
                        UPDATE #TempRunObject
						SET
						@FProcessName = 
						(
							CASE 
							WHEN @FID = FKey
							THEN @FProcessName + ';' + ISNULL(FResourceName, '')
							ELSE ISNULL(FResourceName, '')
							END
						),
						@FID = FKey,
						FResourceName = @FProcessName 

                        SELECT FKey,MAX(TempResult.FResourceName) AS ProcessName 
                        INTO #TempResut                         
                        FROM #TempRunObject TempResult GROUP BY FKey

						SELECT ");
            // A blank box or a value that is not an integer gives TOP 20; "50" gives TOP 50.
            if (this.chkFilter.Checked)
            {
                if (this.txtFilter.Value.Trim().Length == 0)
                {
                    builder.Append(" TOP 20 ");
                }
                else
                {
                    int topCount;
                    if (!int.TryParse(this.txtFilter.Value.Trim(), out topCount))
                    {
                        topCount = 20;
                    }
                    builder.Append(" TOP " + topCount);
                }
            }
            // Status texts are localized and embedded as literals; states not listed give a NULL
            // LastStatus.
            builder.Append(@" a.FKey AS ID,HS.NAME AS FServiceName,b.Name AS FInitiatorName,a.FCreationTime AS CreatTime,
						a.FProcessInstName AS Name,a.FCompleteDateTime,WF.ProcessName,
						CASE a.FState
						WHEN 'open.not_running.not_started' THEN '"+ HRResource.GetResource("未启动", "009020036134") +@"'
						WHEN 'open.not_running.suspended' THEN '"+ HRResource.GetResource("已挂起", "009020036135") +@"'
						WHEN 'open.running' THEN '"+ HRResource.GetResource("运行中", "009020036136") +@"'
						WHEN 'closed.completed' THEN '"+ HRResource.GetResource("完成", "009020036137") +@"'
						WHEN 'closed.aborted' THEN '"+ HRResource.GetResource("已结束", "009020036138") +@"'
						WHEN 'closed.terminated' THEN '"+ HRResource.GetResource("已终止", "009020036139") +@"'
						END AS LastStatus,a.FProcessDefId,OU.FullName
						FROM #TempResut WF						
						INNER JOIN #TempRunObject a ON a.FKey = WF.FKey AND a.FResourceName=WF.ProcessName
						INNER JOIN T_WF_defprocess c on c.FProcessID = a.FProcessDefId
						LEFT JOIN HRMS_Services HS on c.FServiceID = HS.ID
                        INNER JOIN HRMS_Users U ON U.ID=a.FInitiatorID
						INNER JOIN HM_Employees b on U.FEmpID = b.EM_ID
						LEFT JOIN Org_Position_Employee OPE ON b.EM_ID = OPE.EMID AND OPE.IsPrimary = 1
						LEFT JOIN Org_Position OP ON OPE.PositionID = OP.ID
						LEFT JOIN Org_Unit OU ON OP.UnitID = OU.ID
                        Where 1=1 " + sqlExt);
            // The temporary tables are dropped at the end of the same batch, after the result set
            // has been selected.
            builder.Append(sqlOrder);

            //删除临时表
            builder.Append(@"
                          drop table #TempRunObject
                          drop table #TempResut");

            string sql = builder.ToString();
            DataTable dt;
            // Both parameters carry the same user ID and bind to the two ? markers by position.
            // The first excludes instances the user started; the second finds the user's
            // assignments. ReadUncommitted lets the reads proceed without waiting on locks, at the
            // cost of possibly seeing uncommitted rows.
            DbUtils.RunSelectCommand(sql, Isolation.ReadUncommitted, out dt,
                DbUtils.MakeVarCharInParam("userid", ConnectionInfo.UserID, 36),
                DbUtils.MakeVarCharInParam("userid", ConnectionInfo.UserID, 36));

            return dt;
        }


        /// <summary>
        /// ToString throws if the postback carries no __EVENTARGUMENT field. Any argument other
        /// than "text" (compared case-insensitively) makes the text box follow the checkbox; "text"
        /// leaves it as it is.
        /// </summary>
        private void lbnFilter_Click(object sender, System.EventArgs e)
        {
            string eventArg = Request.Form["__EVENTARGUMENT"].ToString().ToLower();

            if (eventArg != "text")
            {
                if (chkFilter.Checked)
                {
                    txtFilter.Disabled = false;
                }
                else
                {
                    txtFilter.Disabled = true;
                }
            }
            // Binds again so that GetDatasource reads the updated checkbox and limit values in
            // this response.
            this.dgItemList.DataBind();
        }
    }
}
