/*
 * Shows a headcount-by-category table for organizational units in an `HRPrint` ledger control.
 * Every load writes a JavaScript variable holding the current person user's default layout schema,
 * or an empty string, into a literal. On first load it checks the permission ranges and reads the
 * report conditions from the session schema chosen by the `Type` query value. It intersects the
 * chosen units with the permitted ranges and fetches counts at the chosen level. It then builds
 * the column layout from the schema's stat mode, copies those columns into a string table and
 * optionally removes the unit's own rows before binding. `InitLedgerStyle` must run before
 * `GetDisplayData`, because it sets the `fieldText` that lists the columns to copy.
 */
using System;
using System.Data;
using KDBusinessFacade = Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using System.Web.UI.WebControls;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// 人员信息统计 类定义文件
    /// </summary>
    public class EmpAmountStatByProc : KDBasePage
    {
        #region 属性定义
        /// <summary>
        /// Held in `ViewState` so the comma-joined range codes survive postbacks; it returns an
        /// empty string until first set.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return ViewState["RangesCode"].ToString();
                }
            }
            set { ViewState["RangesCode"] = value; }
        }
        #endregion

        #region 其它变量
        /// <summary>
        /// Filled only on first load; as a plain field it is not kept across postbacks.
        /// </summary>
        private string[] m_ranges;    //权限范围编码
        #endregion

        #region 页面控件
        protected System.Web.UI.WebControls.LinkButton lbnSelectRange;						//返回列表小按钮
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
        protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;
        protected Kingdee.ERP.HRMS.VALRINORWebControls.HRPrint myLedger;
        protected System.Web.UI.WebControls.Literal ltblob;
        #endregion

        #region 中英文对照
        //序号|组织单元|编制人数|现有人数|亏损(-)/剩余(+)|简称|部门负责人|部门分管领导|同级HRBP|经理|
        //序号|编码|名称|所在单位|所属组织类型|简称|所属地区|公司编码|公司名称|
        //序号|公司|部门|实际人数|统计人数|任职人数|兼职人数|兼职占组织单元人数|兼职不占组织单元人数|借调调出人数|借调调出占组织单元人数|借调调出不占组织单元人数|借调调入人数|借调调入占组织单元人数|借调调入不占组织单元人数|
        //序号|公司|部门|借调调入人数|借调调入占组织单元人数|借调调入不占组织单元人数|
        //序号|公司|部门|借调调出人数|借调调出占组织单元人数|借调调出不占组织单元人数|

        private string GetResHeadText()
        {
            return HRResource.GetResource("序号|公司|部门|实际人数|统计人数|任职人数|兼职人数|兼职占组织单元人数|兼职不占组织单元人数|借调调出人数|借调调出占组织单元人数|借调调出不占组织单元人数|借调调入人数|借调调入占组织单元人数|借调调入不占组织单元人数|", "009020034379");
        }
        #endregion

        #region 事件处理
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(EmpAmountStatByProc));
            #region 加载默认样式
            string user = WebUtils.GetCurrentUserName();
            User currentUser = KDBusinessFacade.UserSystem.User.GetUser(user);
            // Only person-type users have an owner employee whose ID keys the saved default
            // layout; other user types get an empty string.
            if (currentUser.UserType == UserTypeEnum.Person)
            {
            	string  ownerId = currentUser.Owner.ID.ToString();
	            LedgerSetup ls = new LedgerSetup();
	            string defaultSchema = ls.GetDefaultSchema(ownerId, typeof(EmpAmountStatByProc).ToString());
	            // `JavaScriptStringEncode` escapes the schema text so it can sit inside the
	            // double-quoted script literal; this runs on postbacks too.
	            ltblob.Text = " var blobString = \"" + System.Web.HttpUtility.JavaScriptStringEncode(defaultSchema) + "\";";
            }
            else
            {
            	ltblob.Text = " var blobString = \"\";";
            }
			#endregion
            if (!this.Page.IsPostBack)
            {
                #region 获取权限
                m_ranges = WebUtils.GetPermissionCode(new Guid("40B0A7A9-15F4-44F2-9E1D-4C2B34FC9E91"));

                // A null or empty range list shows an alert and calls `parent.f_close`;
                // `Response.End` then ends the response.
                if (m_ranges == null || m_ranges.Length == 0)
                {
                    string s = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034346") + "');parent.f_close();</script>";
                    Response.Write(s);
                    Response.End();
                    return;
                }
                #endregion

                #region 获取权限范围编码
                string ranges = string.Empty;
                foreach (string userRangeCode in m_ranges)
                {
                    if (ranges != string.Empty)
                    {
                        ranges += ",";
                    }
                    ranges += userRangeCode;
                }
                RangesCode = ranges;
                #endregion
                #region 根据前页面重新设置样式，并绑定DataGrid
                // The schema XML is read from the session under the key given by the `Type` query
                // value.
                XmlDocument xmlDoc = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);
                SchemaContentParser parser = new SchemaContentParser(xmlDoc, false);

                //折算类型~折算标准~折算人数~是否显示本单位人数
                string strAdvance = parser.Advance.InnerText;
                // The code splits on '|': index 0 holds the selected unit codes, 2 the statistic
                // level and 3 a flag where "1" means include the unit's own rows.
                string[] sAdvance = strAdvance.Split('|');

                //第二步。根据该条件，得到数据
                string unitC = Kingdee.ERP.HRMS.Common.FunctionUtils.getRangesIntesection(sAdvance[0], m_ranges);
                // An empty intersection is handled the same as having no permission at all.
                if (unitC == string.Empty)
                {
                    string s = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034346") + "');parent.f_close();</script>";
                    Response.Write(s);
                    Response.End();
                    return;
                }
                // `int.Parse` throws if this part is not an integer.
                int statLevel = int.Parse(sAdvance[2]);
                //统计级次为用户选择，否则为组织单元最大级次。
                DataTable dt = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetEmpAmoutInfoByProc(unitC, statLevel);
                // The stat mode is a '~'-separated string; `InitLedgerStyle` uses its parts 1 to
                // 4.
                string strStatMode = parser.StatMode.InnerText;

                //初始化表格样式。
                InitLedgerStyle(strStatMode);

                //判断是否包含本单位数
                bool isSelf = false;
                // If the condition has fewer than four parts, the index access throws and the
                // catch leaves `isSelf` false, so the unit's own rows are hidden.
                try
                {
                    if (sAdvance[3] == "1")
                    {
                        isSelf = true;
                    }
                }
                catch
                {
                    isSelf = false;
                }

                LedgerDataBind(GetDisplayData(dt, isSelf, fieldText));

            }
                #endregion
        }

        /// <summary>
        /// These four pipe-separated layout strings are set by `InitLedgerStyle` and read by
        /// `LedgerDataBind` and `GetDisplayData`.
        /// </summary>
        private string headText;
        private string itemWidthText;
        private string fieldText;
        private string itemAlignText;

        //根据前台传来的数据，得到相应的显示样式。
        private void InitLedgerStyle(string statMode)
        {
            // Parts 1 to 4 are appended after two fixed columns, the serial number and the unit
            // name; for parts "A|B", "F1|F2", "80|80" and "R|R" the fields become
            // "FSerial|FUnitName|F1|F2".
            string[] styles = statMode.Split('~');

            headText = HRResource.GetResource("序号|组织单元|", "009020034380") + styles[1];
            fieldText = "FSerial|FUnitName|" + styles[2];
            itemWidthText = "50|300|" + styles[3];
            itemAlignText = "C|L|" + styles[4];
        }

        private void LedgerDataBind(DataTable dt)
        {
            this.myLedger.DataSource = dt;
            this.myLedger.ShowOrder = false;
            this.myLedger.SetItemTextTrim = false;
            this.myLedger.Tag = HRResource.GetResource("组织现有人数分类统计表", "009020034347");
            this.myLedger.HeaderText = headText;
            this.myLedger.ItemWidthText = itemWidthText;
            this.myLedger.FieldText = fieldText;
            this.myLedger.ItemAlignText = itemAlignText;
            // Two fixed columns, matching the serial number and unit name columns that lead every
            // layout.
            this.myLedger.FixedCols = 2;
        }

        /// <summary>
        /// 根据前台传来的数据，得到相应的显示样式。
        /// </summary>
        /// <remarks>
        /// 2008-01-14 老单位本身不显示**。所以新变成在打印的时候显示数据，在这里吧**显示。而且对应职务显示-。
        /// </remarks>
        /// <param name="dt"></param>
        /// <param name="isShowSelfUnit"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        private DataTable GetDisplayData(DataTable dt, bool isShowSelfUnit, string items)
        {
            string strFName = "";
            int _count = 0;

            // Each name in `items` must be a column of `dt`, or the indexer below throws; only the
            // listed columns are copied, in the listed order.
            string[] itemSStr = items.Split('|');
            DataTable newTable = CreateEmptyDataTable(items);
            foreach (DataRow dr in dt.Rows)
            {
                DataRow newRow = newTable.NewRow();
                foreach (string itemStr in itemSStr)
                {
                    newRow[itemStr] = dr[itemStr];
                }
                newTable.Rows.Add(newRow);
            }

            if (isShowSelfUnit == false)
            {
                try
                {
                    // The loop runs backward because deleting a newly added row removes it from
                    // the collection, which would shift the rows not yet visited.
                    _count = newTable.Rows.Count - 1;  //从最后一行往前判断
                    for (int i = _count; i >= 0; i--)
                    {
                        // Column 1 is the unit name, and "**" in it marks the unit's own row.
                        strFName = Convert.ToString(newTable.Rows[i][1]);
                        //包含**的删除掉该行
                        if (strFName.IndexOf("**") > -1)
                        {
                            newTable.Rows[i].Delete();
                        }
                    }

                    // After deleting, the serials in column 0 are renumbered 1..n; for example,
                    // rows 1, 2, 3 with row 2 removed become 1, 2. An exception leaves the table
                    // as it stood at that point.
                    _count = newTable.Rows.Count;  //修改序号为连续值
                    for (int i = 0; i < _count; i++)
                    {
                        newTable.Rows[i][0] = i + 1;
                    }
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                }
            }
            return newTable;
        }

        /// <summary>
        /// Creates one column per pipe-separated name, all typed `String`, so the numeric serials
        /// written later are stored as text.
        /// </summary>
        private DataTable CreateEmptyDataTable(string items)
        {
            DataTable dt = new DataTable();
            string[] headItems = items.Split('|');
            DataColumn dc;
            foreach (string item in headItems)
            {
                dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                dc.ColumnName = item;
                dt.Columns.Add(dc);
            }

            return dt;
        }
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// `InitializeComponent` hooks `Page_Load` to `Load` before `base.OnInit` runs.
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
