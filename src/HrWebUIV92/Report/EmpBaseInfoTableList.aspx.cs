/*
 * Renders a grid of links for the employee named by the EmployeeID query value, and each link
 * opens a detail page or report through client-side script. Page_Load first styles the detailInfo
 * table and copies the employee's first interview record into the applicant fields. It then calls
 * IniEmpInformationList, which must run first because it adds the header row that IniDetailList's
 * first link is appended to. IniDetailList decides which employee tables to list from the
 * EmpDataRight system parameter and the current user's admin and user types, then lays out the
 * table links and the report links on a four-column grid. GetClientMethod and GetTitle map a
 * report's TableID to its script call and its caption.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Table = System.Web.UI.WebControls.Table;

using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.RCSystem;
using BFCommon = Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;


namespace HrWebUIV92.Report
{
    /// <summary>
    /// Code-behind page derived from KDPoxyPage. The UserName and ProxyID values used in the link
    /// URLs below are read from that base class.
    /// </summary>
    public class EmpBaseInfoTableList : KDPoxyPage
    {

    
        /// <summary>
        /// Output table. IniEmpInformationList gives it one header row of three fixed links, and
        /// IniDetailList then appends further cells and rows after that header row.
        /// </summary>
        protected Table detailInfo;
        /// <summary>
        /// Hidden input that IniDetailList resets to an empty value on every load.
        /// </summary>
        protected HtmlInputHidden selfInfoList;

        /// <summary>
        /// Employee ID read from the query string. It stays empty when EmployeeID is absent, and it
        /// is embedded in every link URL built on this page.
        /// </summary>
        protected string m_emid = "";
        /// <summary>
        /// Applicant type from the first interview row found for the employee. It keeps its default
        /// when Page_Load finds no row.
        /// </summary>
        protected string ApplicantType;
        /// <summary>
        /// Parsed from the interview row only when that column is non-empty, so it stays Guid.Empty
        /// otherwise.
        /// </summary>
        protected Guid interViewID;
        /// <summary>
        /// Position from the interview row, parsed only when that column is non-empty and otherwise
        /// left as Guid.Empty.
        /// </summary>
        protected Guid ApplicantPosID;
        /// <summary>
        /// True only when the interview lookup in Page_Load returns at least one row.
        /// </summary>
        protected bool IsExistRecord;

        /// <summary>
        /// 是否有基本信息表权限
        /// </summary>
        protected bool IsHasRightOfEmpBaseInfo;
        /// <summary>
        /// 是否有任职信息表权限
        /// </summary>
        protected bool IsHasRightOfEmpWorkInfo;

        /// <summary>
        /// Runs on every request. It sets the table layout and loads the interview fields, then
        /// fills the table in a fixed order: the header row first, then the detail links.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(EmpBaseInfoTableList));
            //
            // 表格必要属性设置
            //
            detailInfo.HorizontalAlign = HorizontalAlign.Center;
            // Full width with collapsed borders and no padding or spacing, so the link cells sit
            // flush in one grid.
            detailInfo.Style.Add("WIDTH", "100%");
            detailInfo.Style.Add("BORDER-COLLAPSE", "collapse");
            detailInfo.CellPadding = 0;
            detailInfo.CellSpacing = 0;
            detailInfo.CssClass = "content";

            // 第一次进来有参数
            if (base.Request["EmployeeID"] != null && base.Request["EmployeeID"] != "")
            {
                // Overwritten only for a non-empty value, so a missing or empty EmployeeID leaves
                // m_emid at its empty default.
                m_emid = base.Request["EmployeeID"];
            }

            DataTable Dt = new DataTable();
            // The Guid constructor parses m_emid without a prior check, so the request must carry
            // EmployeeID in a form Guid accepts before anything else on the page is built.
            Dt = Kingdee.ERP.HRMS.BusinessFacade.RCSystem.Applicant.GetInterViewInfo(new Guid(m_emid));
            if (Dt != null && Dt.Rows.Count > 0)
            {
                // Only the first returned row is read, and any further rows are ignored.
                ApplicantType = Dt.Rows[0]["ApplicantType"].ToString();//应聘人类型
                // An empty interviewID or PositionID is not parsed, which leaves the matching
                // field at Guid.Empty instead of throwing.
                if (Dt.Rows[0]["interviewID"].ToString() != string.Empty)
                    interViewID = new Guid(Dt.Rows[0]["interviewID"].ToString());//面试ID号码
                if (Dt.Rows[0]["PositionID"].ToString() != string.Empty)
                    ApplicantPosID = new Guid(Dt.Rows[0]["PositionID"].ToString());//面试职位
                IsExistRecord = true;
            }


            // 添加员工常用查询信息列表
            this.IniEmpInformationList();

            // Must run after IniEmpInformationList. Its first link is added to
            // detailInfo.Rows[Rows.Count - 1], and that index exists only once the header row has
            // been added.
            this.IniDetailList();
        }


        /// <summary>
        /// 初始化员工信息查询列表
        /// </summary>
        private void IniEmpInformationList()
        {
            // Builds the single header row with links to the base info sheet, the work info sheet
            // and the critical events view. IniDetailList later appends its first link, if it adds
            // any, as a fourth cell of this row.
            TableRow tr = new TableRow();

            HtmlAnchor tempAnchor = new HtmlAnchor();
            tr = new TableRow();
            // 添加基本信息Cell
            tempAnchor = new HtmlAnchor();
            TableCell tc001 = new TableCell();
            tc001.ForeColor = Color.DarkBlue;
            tc001.Style.Add("WIDTH", "137px");
            tc001.Style.Add("CURSOR", "hand");
            tc001.Style.Add("TEXT-DECORATION", "underline");
            // The anchor calls the client function showDetailInfo with two arguments: a relative
            // page URL carrying the employee ID, ProxyID and read-only flags, and a localized
            // window title. The visible link text comes from a separate resource key.
            tempAnchor.Attributes.Add("onclick", string.Format("showDetailInfo('report/EmployeeBaseInfo.aspx?EmployeeID={0}&InputFile=true&IsFromEmpBaseInfo=True&Enable=false&ProxyID={1}','{2}')", this.m_emid, this.ProxyID, HRResource.GetResource("基本信息", "009020034382")));
            tempAnchor.InnerText = HRResource.GetResource("基本信息表", "009020034385");
            tc001.Controls.Add(tempAnchor);
            tr.Cells.Add(tc001);

            // 添加任职信息Cell
            tempAnchor = new HtmlAnchor();
            TableCell tc002 = new TableCell();
            tc002.ForeColor = Color.DarkBlue;
            // Header cells are 137, 138 and 136 px wide. Every cell added later in IniDetailList
            // uses 136 px.
            tc002.Style.Add("WIDTH", "138px");
            tc002.Style.Add("CURSOR", "hand");
            tc002.Style.Add("TEXT-DECORATION", "underline");
            tempAnchor.Attributes.Add("onclick", string.Format("showDetailInfo('report/EmployeeWorkInfo.aspx?EmployeeID={0}&InputFile=true&IsFromEmpBaseInfo=True&Enable=false&ProxyID={1}','{2}')", this.m_emid, this.ProxyID, HRResource.GetResource("任职信息", "009020034405")));
            tempAnchor.InnerText = HRResource.GetResource("任职信息表", "009020034386");
            tc002.Controls.Add(tempAnchor);
            tr.Cells.Add(tc002);

            // 添加员工关键事件Cell
            HtmlAnchor tempAnchor2 = new HtmlAnchor();
            TableCell tc003 = new TableCell();
            tc003.ForeColor = Color.DarkBlue;
            tc003.Style.Add("WIDTH", "136px");
            tc003.Style.Add("CURSOR", "hand");
            tc003.Style.Add("TEXT-DECORATION", "underline");
            // This link calls a page-level script function directly instead of showDetailInfo, so
            // no URL or employee ID is built for it here.
            tempAnchor2.Attributes.Add("onclick", "ShowEmpCriticalIncident();");
            tempAnchor2.InnerText = HRResource.GetResource("员工关键事件", "009020034499");
            tc003.Controls.Add(tempAnchor2);
            tr.Cells.Add(tc003);


            // Added before IniDetailList runs, so Rows.Count - 1 points to this row on the first
            // append.
            this.detailInfo.Rows.Add(tr);

        }


        /// <summary>
        /// 初始化明细表信息
        /// </summary>
        private void IniDetailList()
        {
            // Reset on every load.
            this.selfInfoList.Value = "";
            DataTable Dt = new DataTable();
            Dt.Columns.Add(new DataColumn("text", typeof(string)));
            Dt.Columns.Add(new DataColumn("value", typeof(string)));
            TableRow tr = new TableRow();
            TableCell cell;

            // i counts the cells already in the open row during the first pass. k = 1 reserves one
            // slot, the fourth cell of the header row, for the first table that gets listed.
            int i = 0;
            int k = 1;
            string userName = this.UserName;
            // 当前用户
            BFCommon.User tUser = BFCommon.User.GetUser(userName);
            TableFactory tableFactory = new TableFactory();
            System.Data.DataTable Dt11;
            //判断是否进行表访问权限控制
            #region
            bool isUserRight = false;
            // Table-level access control applies only when EmpDataRight's FValue equals "1" after
            // lower-casing and trimming. A null result or a missing parameter row leaves
            // isUserRight false.
            DataTable dt = BaseInfo.GetSysParamValue("EmpDataRight");//系统参数表(EmpDataRight)是否进行表访问权限设置
            if (dt != null && dt.Rows.Count > 0)
            {
                isUserRight = dt.Rows[0]["FValue"].ToString().ToLower().Trim() == "1" ? true : false;
            }
            // Only a Normal admin type whose user type is not Employee gets the owner's permitted
            // tables. Every other user, and every user when isUserRight is false, gets the
            // administrator table list. The same test is repeated before the second pass, so both
            // passes follow the same rule.
            if (isUserRight && BFCommon.SysManager.GetAdminType(userName) == BFCommon.AdminTypeEnum.Normal && tUser.UserType != BFCommon.UserTypeEnum.Employee)
            {
                Dt11 = tableFactory.GetRightTables(tUser.Owner.ID);
            }
            else
            {
                Dt11 = tableFactory.GetAdministratorRightTables();
            }
            #endregion

            // A null or empty table list skips the first pass entirely, leaving k at 1 and i at 0.
            if (Dt11 != null && Dt11.Rows.Count > 0)
            {
                for (int kk = 0; kk < Dt11.Rows.Count; kk++)
                {
                    DataRow dr = Dt11.Rows[kk];
                    string tableName = dr["Name"].ToString();//报表名称
                    string sys_table_name = dr["sys_table_name"].ToString().Trim();
                    string tableId = dr["tableID"].ToString();//id号码
                    string RightType = string.Empty;
                    // For a null database value the DataRow indexer returns DBNull rather than
                    // null, and DBNull's ToString is empty, so such a row fails the RightType
                    // check below.
                    if (dr["RightType"] != null)
                    {
                        RightType = dr["RightType"].ToString();
                    }
                    // tableID must parse as a Guid, or the loop throws here before the row is
                    // filtered.
                    Guid nTableId = new Guid(tableId);
                    // Rows whose RightType is empty or "0" are not listed and do not set the
                    // permission flags.
                    if (RightType != string.Empty && RightType != "0")//存在数据且都有查看权限
                    {
                        // The two flags are set before the skip below, so the permission is
                        // recorded even though these tables get no link in this loop.
                        if (sys_table_name.Trim() == "HM_Employees")
                        {
                            this.IsHasRightOfEmpBaseInfo = true;//存在基本信息表查看权限
                        }
                        if (sys_table_name.Trim() == "HM_Em_WorkInfo")
                        {
                            this.IsHasRightOfEmpWorkInfo = true;//存在任职信息表查看权限
                        }
                        if (sys_table_name.Trim() == "HM_EmployeesAddInfo" || sys_table_name.Trim() == "HM_Employees" || sys_table_name.Trim() == "HM_Em_WorkInfo" ||
                            sys_table_name.Trim() == "HM_Em_WorkAddInfo" || sys_table_name.Trim() == "HM_EM_Attendance_Records" ||
                            sys_table_name.Trim() == "HM_EM_Speciality_Employee" || sys_table_name.Trim() == "HM_EM_PositionHistory")
                        {
                            // These seven tables never get a link in this loop. The base info
                            // table and the work info table already have links in the header row.
                            continue;
                        }

                        // Default target is the generic multi-record viewer for this TableID, with
                        // the table name used both as the banner text and as the window title.
                        string functionUrl = "showDetailInfo('SysSetting/EmployeeTableInfoMultiViewer.aspx?EmployeeID=" + m_emid + "&TableID=" + tableId + "&InputFile=true&DisplayAll=True&DisplayCheckBox=false&Enable=false&BannerTitle=" + tableName + "&ProxyID=" + this.ProxyID + "','" + tableName + "');";

                        // Three tables are sent to their own pages instead, each with a fixed
                        // TableID and a localized caption that replaces the table name as the link
                        // text.
                        if (sys_table_name.Trim() == "HM_EM_Contracts")
                        {
                            tableName = HRResource.GetResource("职员合同", "009020034391");
                            functionUrl = "showDetailInfo('HumanManage/ContractManage.aspx?EmployeeID=" + this.m_emid + "&TableID=95526CA7-4FDB-4584-9138-BC7715938274&DisplayAll=True&Enable=false&BannerTitle=" + HRResource.GetResource("职员合同", "009020034391") + "&ProxyID=" + this.ProxyID + "','" + HRResource.GetResource("职员合同", "009020034391") + "');";
                        }
                        else if (sys_table_name.Trim() == "HM_EM_Annex")
                        {
                            tableName = HRResource.GetResource("职员附件", "009020034398");
                            functionUrl = "showDetailInfo('SysSetting/EmployeeTableInfoMultiViewer.aspx?EmployeeID=" + this.m_emid + "&TableID=ABDBF650-145C-40E6-A683-E62359185E0A&InputFile=true&DisplayAll=True&Enable=false&BannerTitle=" + HRResource.GetResource("职员附件", "009020034398") + "','" + HRResource.GetResource("职员附件", "009020034398") + "');";
                        }
                        else if (sys_table_name.Trim() == "HR_CMP_EmployeeCompetency")//能力素质
                        {
                            tableName = HRResource.GetResource("职员能力素质", "009020034400");
                            functionUrl = "showDetailInfo('HumanManage/EmployeeCompetencyList.aspx?Mode=employee&EmployeeID=" + this.m_emid + "&TableID=9362F665-2E14-4904-8665-6DDA7528B898&DisplayAll=True&Enable=false&BannerTitle=" + HRResource.GetResource("职员能力素质", "009020034400") + "','" + HRResource.GetResource("职员能力素质", "009020034400") + "');";
                        }

                        // The first listed table fills the last existing row, which is the header
                        // row, and uses up k. Every later table goes through the four-column
                        // switch.
                        if (k > 0)
                        {
                            // 添加Cell
                            HtmlAnchor tempAnchor = new HtmlAnchor();
                            TableCell tc = new TableCell();
                            tc.ForeColor = Color.DarkBlue;
                            tc.Style.Add("WIDTH", "136px");
                            tc.Style.Add("CURSOR", "hand");
                            tc.Style.Add("TEXT-DECORATION", "underline");
                            tempAnchor.Attributes.Add("onclick", functionUrl);
                            tempAnchor.InnerText = tableName;
                            tc.Controls.Add(tempAnchor);
                            //添加到表格最后一行的末尾
                            detailInfo.Rows[detailInfo.Rows.Count - 1].Cells.Add(tc);
                            k--;
                        }
                        else
                        {
                            // Four cells per row: case 0 opens a new row, cases 1 and 2 extend it,
                            // and case 3 adds the row and resets i to 0 so the next table opens a
                            // new row.
                            switch (i)
                            {
                                case 0:
                                    tr = new TableRow();
                                    // 添加Cell
                                    HtmlAnchor tempAnchor0 = new HtmlAnchor();
                                    cell = new TableCell();
                                    cell.ForeColor = Color.DarkBlue;
                                    cell.Style.Add("WIDTH", "136px");
                                    cell.Style.Add("CURSOR", "hand");
                                    cell.Style.Add("TEXT-DECORATION", "underline");
                                    tempAnchor0.Attributes.Add("onclick", functionUrl);
                                    tempAnchor0.InnerText = tableName;
                                    cell.Controls.Add(tempAnchor0);
                                    tr.Cells.Add(cell);
                                    i++;
                                    break;
                                case 1:
                                    // 添加Cell
                                    HtmlAnchor tempAnchor1 = new HtmlAnchor();
                                    cell = new TableCell();
                                    cell.ForeColor = Color.DarkBlue;
                                    cell.Style.Add("WIDTH", "136px");
                                    cell.Style.Add("CURSOR", "hand");
                                    cell.Style.Add("TEXT-DECORATION", "underline");
                                    tempAnchor1.Attributes.Add("onclick", functionUrl);
                                    tempAnchor1.InnerText = tableName;
                                    cell.Controls.Add(tempAnchor1);
                                    tr.Cells.Add(cell);
                                    i++;
                                    break;
                                case 2:
                                    // 添加Cell
                                    HtmlAnchor tempAnchor2 = new HtmlAnchor();
                                    cell = new TableCell();
                                    cell.ForeColor = Color.DarkBlue;
                                    cell.Style.Add("WIDTH", "136px");
                                    cell.Style.Add("CURSOR", "hand");
                                    cell.Style.Add("TEXT-DECORATION", "underline");
                                    tempAnchor2.Attributes.Add("onclick", functionUrl);
                                    tempAnchor2.InnerText = tableName;
                                    cell.Controls.Add(tempAnchor2);
                                    tr.Cells.Add(cell);
                                    i++;
                                    break;
                                case 3:
                                    // 添加Cell
                                    HtmlAnchor tempAnchor3 = new HtmlAnchor();
                                    cell = new TableCell();
                                    cell.ForeColor = Color.DarkBlue;
                                    cell.Style.Add("WIDTH", "136px");
                                    cell.Style.Add("CURSOR", "hand");
                                    cell.Style.Add("TEXT-DECORATION", "underline");
                                    tempAnchor3.Attributes.Add("onclick", functionUrl);
                                    tempAnchor3.InnerText = tableName;
                                    cell.Controls.Add(tempAnchor3);
                                    tr.Cells.Add(cell);
                                    // The row is complete at four cells. Adding it here with i
                                    // reset to 0 skips the add below.
                                    this.detailInfo.Rows.Add(tr);
                                    i = 0;
                                    break;
                            }
                            // While the row is still open, so i is non-zero, it is added to the
                            // table after each cell. This way a final row holding one to three
                            // cells still appears.
                            if (i != 0)
                            {
                                this.detailInfo.Rows.Add(tr);
                            }
                        }
                    }
                }
            }
            // J is the number of cells to append to the table's last row before new rows start.
            // For example, with i = 1 the last row holds one cell and J = 3 brings it to four.
            // When k is still 1 because no table passed the filters, J = 1 instead, which fills
            // the header row's fourth cell.
            int J = 4 - i;
            if (k > 0)
            {
                J = k;
            }
            // m counts cells in the open row for the second pass, starting from zero, while J
            // covers the slots left in the last row.
            int m = 0;


            // Same test as the first pass. Restricted users get only the reports they are
            // permitted, and the method returns before the unconditional list further down.
            if (isUserRight && BFCommon.SysManager.GetAdminType(userName) == BFCommon.AdminTypeEnum.Normal && tUser.UserType != BFCommon.UserTypeEnum.Employee)
            {
                Dt11 = tableFactory.GetAlterateRightTables(tUser.Owner.ID);
                // With no permitted rows the method returns here, so no report links are added at
                // all.
                if (Dt11 == null || Dt11.Rows.Count <= 0)
                {
                    return;
                }

                for (int kk = 0; kk < Dt11.Rows.Count; kk++)
                {
                    DataRow dr = Dt11.Rows[kk];
                    // Only "0" is skipped here. Unlike the first pass, an empty RightType still
                    // produces a link.
                    if (dr["RightType"].ToString() == "0")
                    {
                        continue;
                    }

                    string tableId = dr["TableID"].ToString();//id号码
                    // A TableID that GetClientMethod and GetTitle do not recognise gives an empty
                    // onclick and an empty caption, but a cell is still added.
                    string functionUrl = this.GetClientMethod(tableId);
                    string tableName = this.GetTitle(tableId);


                    // The first J links go onto the end of the current last row. After that, links
                    // fill new rows of four, counted by m.
                    if (J > 0)
                    {
                        // 添加Cell
                        HtmlAnchor tempAnchor = new HtmlAnchor();
                        TableCell tc = new TableCell();
                        tc.ForeColor = Color.DarkBlue;
                        tc.Style.Add("WIDTH", "136px");
                        tc.Style.Add("CURSOR", "hand");
                        tc.Style.Add("TEXT-DECORATION", "underline");
                        tempAnchor.Attributes.Add("onclick", functionUrl);
                        tempAnchor.InnerText = tableName;
                        tc.Controls.Add(tempAnchor);
                        //添加到表格最后一行的末尾
                        detailInfo.Rows[detailInfo.Rows.Count - 1].Cells.Add(tc);
                        J--;
                    }
                    else
                    {
                        // Same four-column layout as the first pass, counted by m instead of i.
                        switch (m)
                        {
                            case 0:
                                tr = new TableRow();
                                // 添加Cell
                                HtmlAnchor tempAnchor0 = new HtmlAnchor();
                                cell = new TableCell();
                                cell.ForeColor = Color.DarkBlue;
                                cell.Style.Add("WIDTH", "136px");
                                cell.Style.Add("CURSOR", "hand");
                                cell.Style.Add("TEXT-DECORATION", "underline");
                                tempAnchor0.Attributes.Add("onclick", functionUrl);
                                tempAnchor0.InnerText = tableName;
                                cell.Controls.Add(tempAnchor0);
                                tr.Cells.Add(cell);
                                m++;
                                break;
                            case 1:
                                // 添加Cell
                                HtmlAnchor tempAnchor1 = new HtmlAnchor();
                                cell = new TableCell();
                                cell.ForeColor = Color.DarkBlue;
                                cell.Style.Add("WIDTH", "136px");
                                cell.Style.Add("CURSOR", "hand");
                                cell.Style.Add("TEXT-DECORATION", "underline");
                                tempAnchor1.Attributes.Add("onclick", functionUrl);
                                tempAnchor1.InnerText = tableName;
                                cell.Controls.Add(tempAnchor1);
                                tr.Cells.Add(cell);
                                m++;
                                break;
                            case 2:
                                // 添加Cell
                                HtmlAnchor tempAnchor2 = new HtmlAnchor();
                                cell = new TableCell();
                                cell.ForeColor = Color.DarkBlue;
                                cell.Style.Add("WIDTH", "136px");
                                cell.Style.Add("CURSOR", "hand");
                                cell.Style.Add("TEXT-DECORATION", "underline");
                                tempAnchor2.Attributes.Add("onclick", functionUrl);
                                tempAnchor2.InnerText = tableName;
                                cell.Controls.Add(tempAnchor2);
                                tr.Cells.Add(cell);
                                m++;
                                break;
                            case 3:
                                // 添加Cell
                                HtmlAnchor tempAnchor3 = new HtmlAnchor();
                                cell = new TableCell();
                                cell.ForeColor = Color.DarkBlue;
                                cell.Style.Add("WIDTH", "136px");
                                cell.Style.Add("CURSOR", "hand");
                                cell.Style.Add("TEXT-DECORATION", "underline");
                                tempAnchor3.Attributes.Add("onclick", functionUrl);
                                tempAnchor3.InnerText = tableName;
                                cell.Controls.Add(tempAnchor3);
                                tr.Cells.Add(cell);
                                this.detailInfo.Rows.Add(tr);
                                m = 0;
                                break;
                        }
                        // A row holding one to three cells is added after each cell so it still
                        // shows. Case 3 has already added the full row and reset m.
                        if (m != 0)
                        {
                            this.detailInfo.Rows.Add(tr);
                        }
                    }

                }
                // Restricted users stop here and never reach the fixed report list.
                return;

            }

            // All other users get all seven fixed report links. The order, script calls and
            // captions are the same pairs that GetClientMethod and GetTitle return for the
            // matching TableIDs, so a change to one place needs the same change in the others.
            for (int ii = 0; ii < 7; ii++)
            {
                string functionUrl = "";
                string ReportName = "";
                switch (ii)
                {
                    case 0:
                        functionUrl = "ShowEmpTrainingHistoryInfo();";
                        ReportName = HRResource.GetResource("培训历史", "009020034497");
                        break;
                    case 1:
                        functionUrl = "ShowEmpWorkInfo();";
                        ReportName = HRResource.GetResource("本公司任职历史", "009020034500");
                        break;
                    case 2:
                        functionUrl = "ShowEmpEvaluationHistoryInfo();";
                        ReportName = HRResource.GetResource("绩效评估历史", "009020034498");
                        break;
                    case 3:
                        functionUrl = "ShowEmpINSAccountBaseInfo();";
                        ReportName = HRResource.GetResource("社保账户基本信息表", "009020034504");
                        break;
                    case 4:
                        functionUrl = "ShowEmpINSAccountInfo();";
                        ReportName = HRResource.GetResource("社保账户信息表", "009020034505");
                        break;
                    case 5:
                        functionUrl = "ShowEmpInterView();";
                        ReportName = HRResource.GetResource("应聘时简历", "009020034506");
                        break;
                    case 6:
                        functionUrl = "ShowEmpHireInfo();";
                        ReportName = HRResource.GetResource("笔试面试录用评价表", "009020034507");
                        break;
                }


                // Uses the same J and m left from the first pass, so these links continue the grid
                // where the table links stopped.
                if (J > 0)
                {
                    // 添加Cell
                    HtmlAnchor tempAnchor = new HtmlAnchor();
                    TableCell tc = new TableCell();
                    tc.ForeColor = Color.DarkBlue;
                    tc.Style.Add("WIDTH", "136px");
                    tc.Style.Add("CURSOR", "hand");
                    tc.Style.Add("TEXT-DECORATION", "underline");
                    tempAnchor.Attributes.Add("onclick", functionUrl);
                    tempAnchor.InnerText = ReportName;
                    tc.Controls.Add(tempAnchor);
                    //添加到表格最后一行的末尾
                    detailInfo.Rows[detailInfo.Rows.Count - 1].Cells.Add(tc);
                    J--;
                }
                else
                {
                    // Same four-column layout: case 0 opens a row, and case 3 adds it and resets
                    // m.
                    switch (m)
                    {
                        case 0:
                            tr = new TableRow();
                            // 添加Cell
                            HtmlAnchor tempAnchor0 = new HtmlAnchor();
                            cell = new TableCell();
                            cell.ForeColor = Color.DarkBlue;
                            cell.Style.Add("WIDTH", "136px");
                            cell.Style.Add("CURSOR", "hand");
                            cell.Style.Add("TEXT-DECORATION", "underline");
                            tempAnchor0.Attributes.Add("onclick", functionUrl);
                            tempAnchor0.InnerText = ReportName;
                            cell.Controls.Add(tempAnchor0);
                            tr.Cells.Add(cell);
                            m++;
                            break;
                        case 1:
                            // 添加Cell
                            HtmlAnchor tempAnchor1 = new HtmlAnchor();
                            cell = new TableCell();
                            cell.ForeColor = Color.DarkBlue;
                            cell.Style.Add("WIDTH", "136px");
                            cell.Style.Add("CURSOR", "hand");
                            cell.Style.Add("TEXT-DECORATION", "underline");
                            tempAnchor1.Attributes.Add("onclick", functionUrl);
                            tempAnchor1.InnerText = ReportName;
                            cell.Controls.Add(tempAnchor1);
                            tr.Cells.Add(cell);
                            m++;
                            break;
                        case 2:
                            // 添加Cell
                            HtmlAnchor tempAnchor2 = new HtmlAnchor();
                            cell = new TableCell();
                            cell.ForeColor = Color.DarkBlue;
                            cell.Style.Add("WIDTH", "136px");
                            cell.Style.Add("CURSOR", "hand");
                            cell.Style.Add("TEXT-DECORATION", "underline");
                            tempAnchor2.Attributes.Add("onclick", functionUrl);
                            tempAnchor2.InnerText = ReportName;
                            cell.Controls.Add(tempAnchor2);
                            tr.Cells.Add(cell);
                            m++;
                            break;
                        case 3:
                            // 添加Cell
                            HtmlAnchor tempAnchor3 = new HtmlAnchor();
                            cell = new TableCell();
                            cell.ForeColor = Color.DarkBlue;
                            cell.Style.Add("WIDTH", "136px");
                            cell.Style.Add("CURSOR", "hand");
                            cell.Style.Add("TEXT-DECORATION", "underline");
                            tempAnchor3.Attributes.Add("onclick", functionUrl);
                            tempAnchor3.InnerText = ReportName;
                            cell.Controls.Add(tempAnchor3);
                            tr.Cells.Add(cell);
                            this.detailInfo.Rows.Add(tr);
                            m = 0;
                            break;
                    }
                    // A partly filled row is added after each of its cells so the final short row
                    // is rendered.
                    if (m != 0)
                    {
                        this.detailInfo.Rows.Add(tr);
                    }
                }

            }



        }

        /// <summary>
        /// Maps a TableID to the client script call that opens its report. The ID is upper-cased
        /// first, so lower-case GUID text matches the upper-case case labels. Any other ID returns
        /// an empty string. Its cases must stay paired with GetTitle and with the fixed list in
        /// IniDetailList.
        /// </summary>
        private string GetClientMethod(string tableId)
        {
            string methodName = "";
            // ToUpper makes the match case-insensitive. The method has no null check, so tableId
            // must be non-null.
            switch (tableId.ToUpper())
            {
                case "693130A7-1605-4AB0-A564-235A5DA75223":
                    methodName = "ShowEmpTrainingHistoryInfo();";
                    break;
                case "DE2090CE-1024-4876-A70E-5E78B79B882F":
                    methodName = "ShowEmpWorkInfo();";
                    break;
                case "DD3538C6-2895-4589-BD80-004000E1AB6D":
                    methodName = "ShowEmpEvaluationHistoryInfo();";
                    break;
                case "53FF67B3-8749-48B4-8828-11D2357E078A":
                    methodName = "ShowEmpINSAccountBaseInfo();";
                    break;
                case "94FFD886-0349-464A-A06E-88C09FDF8671":
                    methodName = "ShowEmpINSAccountInfo();";
                    break;
                case "C295298B-B877-4946-9FBE-D1DB3DD24EF6":
                    methodName = "ShowEmpInterView();";
                    break;
                case "CA52B95D-41B3-482E-8BE1-E0F9D8C4DF98":
                    methodName = "ShowEmpHireInfo();";
                    break;
            }
            return methodName;
        }
        /// <summary>
        /// Returns the localized caption for the same seven TableIDs as GetClientMethod, compared
        /// the same upper-cased way. Any other ID returns an empty string.
        /// </summary>
        private string GetTitle(string tableId)
        {
            string title = "";
            switch (tableId.ToUpper())
            {
                case "693130A7-1605-4AB0-A564-235A5DA75223":
                    title = HRResource.GetResource("培训历史", "009020034497");
                    break;
                case "DE2090CE-1024-4876-A70E-5E78B79B882F":
                    title = HRResource.GetResource("本公司任职历史", "009020034500");
                    break;
                case "DD3538C6-2895-4589-BD80-004000E1AB6D":
                    title = HRResource.GetResource("绩效评估历史", "009020034498");
                    break;
                case "53FF67B3-8749-48B4-8828-11D2357E078A":
                    title = HRResource.GetResource("社保账户基本信息表", "009020034504");
                    break;
                case "94FFD886-0349-464A-A06E-88C09FDF8671":
                    title = HRResource.GetResource("社保账户信息表", "009020034505");
                    break;
                case "C295298B-B877-4946-9FBE-D1DB3DD24EF6":
                    title = HRResource.GetResource("应聘时简历", "009020034506");
                    break;
                case "CA52B95D-41B3-482E-8BE1-E0F9D8C4DF98":
                    title = HRResource.GetResource("笔试面试录用评价表", "009020034507");
                    break;
            }
            return title;
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load to the Load event before base.OnInit runs, so the
        /// handler is in place before the page's Load event fires.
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
        }
        #endregion
    }
}
