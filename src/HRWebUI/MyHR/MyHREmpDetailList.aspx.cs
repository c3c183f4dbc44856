/*
 * Shows one employee's detail row above a grid of rows built from query results, all as HTML
 * links. Page_Load reads EmployeeID from the query string and stores it in Condition as
 * "EM_ID=<guid>" plus a newline. It then fills _myInfoHTML through GetMyInfo and binds kdGrid,
 * whose GetDataSource handler passes the same Condition to GetDatasource. Each name, unit and
 * position cell links to the client-side f_OpenDetail, with any part-time entries appended. The
 * plan and objective cells call f_OpenPlan and f_OpenOpp with the employee ID. Condition must be
 * assigned before either query runs, because both paths read it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.BusinessFacade.MyHR;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.MyHR
{
    public class MyHREmpDetailList :Kingdee.HR.Base.KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        protected Kingdee.Web.UI.WebControls.KDGrid kdGrid;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
        protected System.Web.UI.WebControls.LinkButton lbQuery;
        /// <summary>
        /// Query filter shared by GetMyInfo and the grid's data handler; it is rebuilt in every
        /// Page_Load before the grid is bound.
        /// </summary>
        protected string Condition;
        protected string Flag;

        /// <summary>
        /// Raised by the grid when it needs rows; it rebuilds the table from Condition on each
        /// call, and EM_ID is set as the key field.
        /// </summary>
        private void kdGrid_GetDataSource(object sender, EventArgs e)
        {
            kdGrid.DataSource = GetDatasource(Condition);
            kdGrid.DataKeyField = "EM_ID";
        }

        private void Page_Load(object sender, EventArgs e)
        {
             PrepareResources(typeof(MyHREmpDetailList));

            InitialGrid();

            Guid employeeID;
            // The TryParse result is ignored, so an unparsable or missing value still leads on to
            // building a condition.
            Guid.TryParse(Request.QueryString["EmployeeID"], out employeeID);
            Condition = "EM_ID=" + employeeID.ToString() + "\n";
            // The return value is not used here; the HTML fragment reaches the page through the
            // _myInfoHTML field that GetMyInfo assigns.
            GetMyInfo();

            kdGrid.DataBind();

            if (!IsPostBack)
            {
                InitialGrid();
            }
        }

        /// <summary>
        /// Sets localized captions on columns 1 to 5, so the grid must define at least six columns;
        /// column 0 is left as declared.
        /// </summary>
        private void InitialGrid()
        {
            kdGrid.Columns[1].HeaderText =
                HRResource.GetResource("职员姓名", "009020033837");
            kdGrid.Columns[2].HeaderText =
                HRResource.GetResource("组织单元", "009020035959");
            kdGrid.Columns[3].HeaderText =
                HRResource.GetResource("职位", "009020033846");
            kdGrid.Columns[4].HeaderText =
                HRResource.GetResource("计划", "009020036017");
            kdGrid.Columns[5].HeaderText =
                HRResource.GetResource("绩效考核目标", "009020036020");
        }

        /// <summary>
        /// Builds an eight-column table of strings from the primary rows, looking up each person's
        /// part-time entries in a second result set. If the primary query returns null, a table
        /// with no columns is returned instead.
        /// </summary>
        protected System.Data.DataTable GetDatasource(string condition)
        {
            Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam myteam = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
            DataTable juniordt = myteam.GetMyJuniorPrimary(condition);
            // Part-time rows for every employee matched by the condition; GetAttachFiles filters
            // them per employee with DataTable.Select.
            DataTable juniordtaPartTimePos = myteam.GetMyJuniorPartTimePos(condition);
            if (juniordt != null)
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("EM_ID");
                dt.Columns.Add("PosID");
                dt.Columns.Add("UnitID");
                dt.Columns.Add("EmpName");
                dt.Columns.Add("UnitName");
                dt.Columns.Add("PosName");
                dt.Columns.Add("Plan");
                dt.Columns.Add("Opp");
                
                foreach (DataRow row in juniordt.Rows)
                {                    
                    // Values are positional and must follow the column order above: three IDs,
                    // then the name, unit and position cells, then the plan and objective links.
                    dt.Rows.Add(
                        row["Em_ID"],
                        row["PosID"], 
                        row["UnitID"],
                        GetAttachFiles(row["EM_ID"].ToString(), row["EM_ID"].ToString(), row["EmpName"].ToString(), juniordtaPartTimePos, "EM_ID", "EmpName"),
                        GetAttachFiles(row["EM_ID"].ToString(), row["UnitID"].ToString(), row["UnitName"].ToString(), juniordtaPartTimePos, "UnitID", "UnitName"),
                        GetAttachFiles(row["EM_ID"].ToString(), row["PosID"].ToString(), row["PosName"].ToString(), juniordtaPartTimePos ,"PosID", "PosName"),
                        "\n<a style=\"COLOR: Navy;cursor:hand; TEXT-DECORATION: underline\"  onclick=\"javascript:f_OpenPlan('" + row["EM_ID"].ToString() + "')\">"
                        + HRResource.GetResource("上期计划完成情况和本期计划","009020036012") + "</a>", 
                        "\n<a style=\"COLOR: Navy;cursor:hand; TEXT-DECORATION: underline\"  onclick=\"javascript:f_OpenOpp('" + row["EM_ID"].ToString() + "')\">"
                        + HRResource.GetResource("当前考核周期的考核目标", "009020036013") + "</a>");
                }
                return dt;
            }
            else
                return new DataTable();
        }

        /// <summary>
        /// Builds one cell: a link for the primary value plus, for unit and position cells, one
        /// localized-prefix link per part-time row of emId. The flag tells f_OpenDetail what kind
        /// of item the link is: 0 for the employee, 1 for a unit, 2 for a position. For example, if
        /// an employee has two part-time rows, the unit cell gets three links and the name cell
        /// gets only one.
        /// </summary>
        private string GetAttachFiles(string emId, string id, string Name, DataTable dt ,  string idFld, string nameFld)
        {
            // 单位职位职员的打开方式不一样

            string attFile = "";
            int flag = 0;
            if (idFld == "PosID")
            {
                flag = 2;
            }
            else if (idFld == "UnitID")
            {
                flag = 1;
            }
            // The filter quotes emId as a string literal. The selection runs for every column, but
            // its rows are only used when flag is nonzero.
            DataRow[] emidArr = dt.Select("EM_ID='" + emId + "'");
            // Only the display name is HTML-encoded; the id goes into the script argument as
            // given.
            attFile += "<a style=\"COLOR: Navy;cursor:hand; TEXT-DECORATION: underline\" onclick=\"javascript:f_OpenDetail(" +
              flag.ToString() + ",\'" + id + "\')\">" + HttpUtility.HtmlEncode(Name) + "</a>&nbsp;";
            if (flag != 0)
            {               
                foreach (DataRow dr in emidArr)
                {
                    attFile += HRResource.GetResource("兼", "009020036014")
                        + "<a style=\"COLOR: Navy;cursor:hand; TEXT-DECORATION: underline\" onclick=\"javascript:f_OpenDetail(" +
                         flag.ToString() + ",\'" + dr[idFld].ToString() + "\')\">" + HttpUtility.HtmlEncode(dr[nameFld].ToString()) + "</a>&nbsp;";
                }               
            }           
            return attFile;
        }

        /// <summary>
        /// Same link building as GetAttachFiles, but every row of dt is appended without filtering
        /// by employee, so dt must already hold only the rows wanted.
        /// </summary>
        private string GetMyInfoAttachFiles(string id, string Name, DataTable dt, string idFld, string nameFld)
        {
            // 单位职位职员的打开方式不一样

            string attFile = "";
            int flag = 0;
            if (idFld == "PosID")
            {
                flag = 2;
            }
            else if (idFld == "UnitID")
            {
                flag = 1;
            }
            attFile += "<a style=\"COLOR: Navy;cursor:hand; TEXT-DECORATION: underline\" onclick=\"javascript:f_OpenDetail(" +
              flag.ToString() + ",\'" + id + "\')\">" + HttpUtility.HtmlEncode(Name) + "</a>&nbsp;";
            if (flag != 0)
            {
                foreach (DataRow dr in dt.Rows)
                {                    
                    attFile += HRResource.GetResource("兼", "009020036014")
                        + "<a style=\"COLOR: Navy;cursor:hand; TEXT-DECORATION: underline\" onclick=\"javascript:f_OpenDetail(" +
                         flag.ToString() + ",\'" + dr[idFld].ToString() + "\')\">" + HttpUtility.HtmlEncode(dr[nameFld].ToString()) + "</a>&nbsp;";
                }
            }
            return attFile;
        }

        /// <summary>
        /// Table-cell fragment for the current employee; protected so the page markup can read it
        /// after GetMyInfo runs.
        /// </summary>
        protected string _myInfoHTML = "";
        
        /// <summary>
        /// Reads only row 0 of the primary result, so the query must return at least one row or the
        /// indexing throws. It fills a five-cell template in this order: name, unit, position, plan
        /// link, objective link.
        /// </summary>
        private string GetMyInfo()
        {
            Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam myteam = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
            DataTable mydt = myteam.GetMyInfoPrimary(Condition);
            DataTable mydtPartTimePos = myteam.GetMyInfoPartTimePos(Condition);
            string strUnit = "";
            string strPosition = "";
            string strPlan = "<a style=\"COLOR: Navy;cursor:hand; TEXT-DECORATION: underline\"  onclick=\"javascript:f_OpenPlan('" 
                + mydt.Rows[0]["EM_ID"].ToString() + "')\">" + HRResource.GetResource("上期计划完成情况和本期计划", "009020036012") + "</a>";            
            string strOpp = "<a style=\"COLOR: Navy;cursor:hand; TEXT-DECORATION: underline\"  onclick=\"javascript:f_OpenOpp('" 
                + mydt.Rows[0]["EM_ID"].ToString() + "')\">" + HRResource.GetResource("当前考核周期的考核目标", "009020036013") + "</a>";
            _myInfoHTML = "<td width=100px>{0}</td><td width=170px>{1}</td><td width=170px>{2}</td><td width=175px>{3}</td><td width=150px>{4}</td>";
            strUnit += GetMyInfoAttachFiles(mydt.Rows[0]["UnitID"].ToString(), mydt.Rows[0]["UnitName"].ToString(), mydtPartTimePos, 
                "UnitID", "UnitName");
            strPosition += GetMyInfoAttachFiles(mydt.Rows[0]["PosID"].ToString(), mydt.Rows[0]["PosName"].ToString(), mydtPartTimePos, 
                "PosID", "PosName");

            _myInfoHTML = string.Format(_myInfoHTML, GetMyInfoAttachFiles(mydt.Rows[0]["EM_ID"].ToString(), mydt.Rows[0]["EmpName"].ToString(),
                mydtPartTimePos, "EM_ID", "EmpName"),
                strUnit, strPosition, strPlan, strOpp);
            return _myInfoHTML;
        }

        /// <summary>
        /// Rebinds the grid with the Condition built in this request's Page_Load.
        /// </summary>
        private void lbQuery_Click(object sender, EventArgs e)
        {
            kdGrid.DataBind();
        }
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Wires the Load, click and grid handlers and sets the localized button captions before
        /// the base initialization runs.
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
            this.Load += new System.EventHandler(this.Page_Load);
            this.lbQuery.Click += new System.EventHandler(this.lbQuery_Click);
            kdGrid.GetDataSource += new EventHandler(kdGrid_GetDataSource);
            this.imgBtn1.Text = HRResource.GetResource("确定", "009020033598");
            this.imgBtn2.Text = HRResource.GetResource("取消", "009020033877");

        }
        #endregion
    }
}
