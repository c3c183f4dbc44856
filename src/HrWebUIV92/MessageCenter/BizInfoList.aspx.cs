/*
 * Lists the workflow applications started by the current user in a sortable grid, with filters for
 * running, finished or all applications. Each request binds the grid, and binding raises
 * GetDataSource. KDGrid_GetDataSource then calls GetDatasource, which builds one T-SQL batch from
 * the radio buttons, the hidden filter value and the top-N box, and runs it with the user's ID.
 * The filter link button only turns the top-N text box on or off and rebinds. Column indexes 1 to
 * 8 must stay the same in InitialGrid and in the sort setup.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Runtime.CompilerServices;
using System.Resources;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.HR.Base;

namespace HrWebUIV92.MessageCenter
{
    public class BizInfoList : KDBasePage
    {
        /// <summary>
        /// The grid fetches its rows through the GetDataSource event each time DataBind is called,
        /// not through a data source set once.
        /// </summary>
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        /// <summary>
        /// These three radio buttons pick the state filter in GetDatasource; when none is checked,
        /// only running applications are listed.
        /// </summary>
        protected System.Web.UI.WebControls.RadioButton rbRuning;
        protected System.Web.UI.WebControls.RadioButton rbNotRuning;
        protected System.Web.UI.WebControls.RadioButton rbAll;
        /// <summary>
        /// Expected to hold a condition and an order clause separated by '$'; GetDatasource splits
        /// on that character.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
        /// <summary>
        /// When checked, the query is limited to TOP n rows and the order part of hdFilter is
        /// ignored, so the default creation-time order applies.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox chkFilter;
        protected System.Web.UI.HtmlControls.HtmlInputText txtFilter;
        protected System.Web.UI.WebControls.LinkButton lbnFilter;

        #region 页面加载
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(BizInfoList));
            // Texts, headers and grid settings are set only on the first request; the DataBind
            // below runs on postbacks too, so the rows follow the current filter choices.
            if (!base.IsPostBack)
            {
                rbRuning.Text = HRResource.GetResource("进行中申请", "009020036145");
                rbNotRuning.Text = HRResource.GetResource("已完成申请", "009020036146");
                rbAll.Text = HRResource.GetResource("所有申请", "009020036147");

                InitialGrid();
                dgItemList.AutoSort = true;
                // Registers itemProDefId against FProcessDefId, a field the final SELECT returns
                // for each row.
                dgItemList.RequireGenerateAttributes.Add("itemProDefId", "FProcessDefId");

            }
            dgItemList.DataBind();
        }
        #endregion
        #region 初始化表格
        /// <summary>
        /// Sets header texts by index for columns 1 to 8 and leaves column 0 as it is. These
        /// indexes must match the sort expressions set in KDGrid_GetDataSource.
        /// </summary>
        private void InitialGrid()
        {
            //业务类型
            dgItemList.Columns[1].HeaderText= HRResource.GetResource("业务类型", "009020036140");
            //流程名称		
            dgItemList.Columns[2].HeaderText= HRResource.GetResource("流程名称", "009020036130");
            //申请人			
            dgItemList.Columns[3].HeaderText= HRResource.GetResource("申请人", "009020036133");
            //申请时间		
            dgItemList.Columns[4].HeaderText= HRResource.GetResource("申请时间", "009020036132");
            //当前处理人	
            dgItemList.Columns[5].HeaderText= HRResource.GetResource("当前处理人", "009020036131");
            //完成时间		
            dgItemList.Columns[6].HeaderText= HRResource.GetResource("完成时间", "009020036148");
            //状态			
            dgItemList.Columns[7].HeaderText= HRResource.GetResource("状态", "009020033886");
            //申请人部门全称	
            dgItemList.Columns[8].HeaderText= HRResource.GetResource("申请人部门全称", "009020036141");
        }
        #endregion

        #region 表格控件的回调函数GetDataSource, 返回从数据库获取的数据源
        /// <summary>
        /// 		把取得的数据绑定到表格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KDGrid_GetDataSource(object sender, System.EventArgs e)
        {
            DataTable dt = GetDatasource();
            // Sort expressions are the column aliases of the final SELECT, and they are set only
            // when the query returned at least one row.
            if (dt != null && dt.Rows.Count > 0)
            {
                dgItemList.Columns[1].SortExpression = "FServiceName";
                dgItemList.Columns[2].SortExpression = "Name";
                dgItemList.Columns[3].SortExpression = "FInitiatorName";
                dgItemList.Columns[4].SortExpression = "CreatTime";
                dgItemList.Columns[5].SortExpression = "ProcessName";
                dgItemList.Columns[6].SortExpression = "FCompleteDateTime";
                dgItemList.Columns[7].SortExpression = "LastStatus";
                dgItemList.Columns[8].SortExpression = "FullName";
            }
            // A null table leaves the grid's DataSource unchanged. DataKeyField is set either way;
            // ID is the alias of a.FKey.
            if (dt != null)
            {
                try
                {
                    dgItemList.DataSource = dt;
                }
                catch
                {
                    throw new Exception("dgItemList_GetDataSource is error!");
                }
            }
            dgItemList.DataKeyField = "ID";
        }
        #endregion

        #region 表格控件的回调函数GetDataSource, 返回DataTable类型的数据源
        /// <summary>
        /// Builds a single SQL batch in four steps. It fills a temp table with the user's process
        /// instances and their open assignments, joins those assignment names into one string per
        /// instance, selects the display columns, and then drops the temp tables. It returns the
        /// resulting table.
        /// </summary>
        private DataTable GetDatasource()
        {
            // Defaults to running applications, newest first. rbNotRuning switches the filter to
            // every other state, and rbAll removes the state condition.
            string OrderStr = " ORDER BY FCreationTime DESC ";
            string tempwhere = " AND FState ='open.running' ";
            string tempfilter = " ";
            if (this.rbNotRuning.Checked)
            {
                tempwhere = " AND FState <> 'open.running'";
            }
            else if (this.rbAll.Checked)
            {
                tempwhere = "";
            }

            // Example: "FullName like '%Sales%'$CreatTime DESC" adds " AND (FullName like
            // '%Sales%')" and, unless chkFilter is checked, "ORDER BY CreatTime DESC". A part is
            // applied only when DbUtils.IsPlainCondition or IsPlainOrder accepts it; otherwise the
            // default stays.
            if (this.hdFilter.Value.Length > 0)
            {
                string[] strs = this.hdFilter.Value.Split('$');
                tempfilter = !DbUtils.IsPlainCondition(strs[0]) ? tempfilter : tempfilter + " AND (" + strs[0] + ")";
                if (!chkFilter.Checked)
                {
                    OrderStr = !DbUtils.IsPlainOrder(strs[1]) ? OrderStr : " ORDER BY " + strs[1];
                }
            }

            StringBuilder strSql = new StringBuilder();
            // The LEFT JOIN on open assignments (FStatus = 0) gives one temp row per instance and
            // assignment, or one row with a null name when there is none. The ? placeholder is
            // bound to the current user's ID. The UPDATE builds a running string per FKey: rows A
            // and B of one key become "A" and "A;B". This depends on rows of the same key being
            // updated one after another, which the clustered index on FKey is there to give. MAX
            // then keeps "A;B", because a prefix sorts before the longer string.
            strSql.Append(@"create table #TempRunObject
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
						WHERE HS.FTopClassID=40 AND a.FObjectType = N'WfProcess' " + tempwhere + @"
						AND a.FInitiatorId=? 
						AND c.FServiceID <> '5FBFC1CB-980B-4EEE-895F-EA403EB8EA51'
						AND c.FProcessId NOT IN						--一步流程不在“我的申请”中出现
							('1D01AB7B-A7CE-4C7E-909C-F72F3987660C',	--离退休一步流程
							'3A533EBB-AAB7-4246-A6C8-120A0FA2F434',		--工辞退一步流程
							'6D93CDFD-2847-4A24-A659-906D85D09EE8',		--返聘一步流程
							'78B8FC89-AA99-40DB-9136-B410CAEAA78A',		--在职转不在职
							'8412217E-BE71-4060-8CBA-3E7C3ECC54F3',		--员工异动一步流程
							'8422B345-52AF-4269-ADA9-60CABEBCAC4F',		--员工辞职一步流程
							'8EF57434-511E-45CB-8C4E-449D89520A00',		--职级变动内置流程
							'962925A7-6243-47DF-82A6-F2A0B82062E6',		--不在职转在职
							'98EB6E50-F6AF-4199-BEAE-EAEA989B29F7',		--借调调出
							'A0676B5B-69F3-44DF-BE8E-AF6409F14254',		--销假一步流程
							'A464FDA9-E10B-4622-8146-A6D3633EB7CE',		--借调调回
							'C6CC3A83-A5B2-4A1D-854C-3E7066E08E47',		--请假一步流程
							'DAD5B618-11E1-4723-A5E9-25CB81397A6C'		--转正一步流程
							)
                        Order By a.FKey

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
            // TOP is added only while chkFilter is checked. A blank box or non-integer text gives
            // TOP 20, and "50" gives TOP 50.
            if (chkFilter.Checked)
            {
                if (txtFilter.Value.Trim().Length == 0)
                {
                    strSql.Append(" TOP 20 ");
                }
                else
                {
                    int top;
                    strSql.Append(int.TryParse(this.txtFilter.Value.Trim(), out top) ? " TOP " + top : " TOP 20 ");
                }
            }
            // Joining on a.FResourceName = WF.ProcessName keeps only the temp row that holds the
            // full joined list, so each instance appears once. The CASE maps known FState codes to
            // localized labels, and any other state yields NULL. The initiator must have a user
            // and an employee record. The department is the unit of the primary position and is
            // NULL when there is none.
            strSql.Append(
                @" a.FKey AS ID,HS.NAME AS FServiceName,b.Name AS FInitiatorName,a.FCreationTime AS CreatTime,
						a.FProcessInstName AS Name,a.FCompleteDateTime,WF.ProcessName,
						CASE a.FState
						WHEN 'open.not_running.not_started' THEN '" + HRResource.GetResource("未启动", "009020036134") + @"'
						WHEN 'open.not_running.suspended' THEN '" + HRResource.GetResource("已挂起", "009020036135") + @"'
						WHEN 'open.running' THEN '" + HRResource.GetResource("运行中", "009020036136") + @"'
						WHEN 'closed.completed' THEN '" + HRResource.GetResource("完成", "009020036137") + @"'
						WHEN 'closed.aborted' THEN '" + HRResource.GetResource("已结束", "009020036138") + @"'
						WHEN 'closed.terminated' THEN '" + HRResource.GetResource("已终止", "009020036139") + @"'
						END AS LastStatus,a.FProcessDefId,OU.FullName
						FROM #TempResut WF						
						INNER JOIN #TempRunObject a ON a.FKey = WF.FKey AND a.FResourceName = WF.ProcessName
						INNER JOIN T_WF_defprocess c on c.FProcessID = a.FProcessDefId
						LEFT JOIN HRMS_Services HS on c.FServiceID = HS.ID
                        INNER JOIN HRMS_Users U ON U.ID = a.FInitiatorID
						INNER JOIN HM_Employees b on U.FEmpID = b.EM_ID
						LEFT JOIN Org_Position_Employee OPE ON b.EM_ID = OPE.EMID AND OPE.IsPrimary = 1
						LEFT JOIN Org_Position OP ON OPE.PositionID = OP.ID
						LEFT JOIN Org_Unit OU ON OP.UnitID = OU.ID
                        Where 1=1 " + tempfilter + "\r\n");
            // OrderStr is either the default creation-time order or the order part taken from
            // hdFilter.
            strSql.Append(OrderStr);
            // The temp tables are dropped at the end of the same batch that created them.
            strSql.Append(@"
                          drop table #TempRunObject
                          drop table #TempResut");
            DataTable dt = null;
            // The userid parameter fills the single ? placeholder, with a length of 36. The batch
            // runs under read-uncommitted isolation.
            DbUtils.RunSelectCommand(strSql.ToString(), Isolation.ReadUncommitted, out dt, DbUtils.MakeVarCharInParam("userid", base.ConnectionInfo.UserID, 36));
            return dt;
        }
        #endregion


        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit so that the Load and GetDataSource handlers
        /// are attached before the page loads.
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        { 
            this.dgItemList.GetDataSource += new System.EventHandler(this.KDGrid_GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);
            this.lbnFilter.Click += new System.EventHandler(this.lbnFilter_Click);
        }
        #endregion
        #region 查询筛选
        /// <summary>
        /// For any event argument other than "text", the top-N box is enabled only while chkFilter
        /// is checked. The grid is rebound in every case, so the new filter settings take effect at
        /// once.
        /// </summary>
        private void lbnFilter_Click(object sender, System.EventArgs e)
        {
            string str = this.Request.Form["__EVENTARGUMENT"].ToString().ToLower();
            if (str != "text")
            {
                if (this.chkFilter.Checked)
                {
                    txtFilter.Disabled = false;
                }
                else
                {
                    txtFilter.Disabled = true;
                }
            }
            this.dgItemList.DataBind();
        }
        #endregion
     }
}
