/*
 * Lists favourite report query schemes of type code 0001.0001 for the current employee or one
 * given by emid, and opens a chosen report in a new window. The grid pulls its rows through its
 * GetDataSource event, keyed by each row's ID. A hidden field carries the selected scheme ID; the
 * wizard and detail link buttons turn it into a URL and write a window.open or alert call into
 * ltscript, whose text is reset at the start of every load. When the request has rptSetting,
 * GetUrl passes the scheme content to SchemeUrl.SetReportSession and stores the report address in
 * _rptSettingUrl.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using HRWebUI.Report;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// 最常使用的报表列表
    /// </summary>

    public class OftenReportList : Kingdee.HR.Base.KDBasePage
    {
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        protected System.Web.UI.WebControls.LinkButton lbWizard;
        protected System.Web.UI.WebControls.Label CurrentLocal;
        /// <summary>
        /// Holds the scheme ID chosen on the client; both link-button handlers read it and return
        /// or throw when it is empty.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaId;
        protected System.Web.UI.WebControls.Literal ltscript;
        protected System.Web.UI.WebControls.LinkButton lbRadioChanged;
        /// <summary>
        /// Client screen size; DigitsOnly strips it to digits before it goes into the window
        /// features string.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden availHeight;
        protected System.Web.UI.HtmlControls.HtmlInputHidden availWidth;
        protected System.Web.UI.WebControls.LinkButton lbReportDetail;

        /// <summary>
        /// 初始化DataGrid
        /// </summary>
        private void InitialGrid()
        {
            // Column 0 keeps its header; columns 1 to 3 get localized captions, so the grid needs
            // at least four columns.
            dgItemList.Columns[1].HeaderText = HRResource.GetResource("报表查询方案名称", "009020034879");
            dgItemList.Columns[2].HeaderText = HRResource.GetResource("查询方案说明", "009020034880");
            dgItemList.Columns[3].HeaderText = HRResource.GetResource("方案提供者", "009020034881");
        }
        /// <summary>
        /// 取数据源

        /// </summary>
        private void dgItemList_GetDataSource(object sender, System.EventArgs e)
        {
            dgItemList.DataSource = GetDataSource();
            // Row keys come from the ID column of the scheme list.
            dgItemList.DataKeyField = "ID";
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            //设置资源文件在userControl中的位置
            PrepareResources(typeof(OftenReportList));

            ltscript.Text = "";

            //权限控制
            string schemaId = "";
            if (Request["schemaId"] != null && Request["schemaId"] != string.Empty)
            {
                schemaId = Request["schemaId"];
            }
            //查询报表的提供方法
            if (Request["rptSetting"] != null && Request["rptSetting"] != string.Empty)
            {
                // A missing or malformed schemaId leaves _rptSettingUrl null, because GetUrl
                // catches the error.
                _rptSettingUrl = GetUrl(schemaId);
            }


            //新增状态
            if (!Page.IsPostBack)
            {
                #region 系统自检

                // Any exception from the check sends the user to the error page and skips grid
                // binding.
                try
                {

                    LoginLib.CheckDog("cx");
                }
                catch (Exception exp)
                {

                    RedirectErrorPage(this, exp);
                    return; //退出
                }
                #endregion

                InitialGrid();
                dgItemList.DataBind();

            }
        }

        /// <summary>
        /// 查看报表详细资料

        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void click_lbReportDetail(object sender, System.EventArgs e)
        {
            if (hdSchemaId.Value == string.Empty || hdSchemaId.Value == null)
                return;
            try
            {
                Guid id = new Guid(hdSchemaId.Value);
                string ReportName = CategorySchemes.GetSchemeReportName(id);
                string url = "";

                // Example: an availHeight of "768px" becomes height=768 in the features string.
                string features = "left=0,top=0,height=" + DigitsOnly(availHeight.Value) + ",width=" + DigitsOnly(availWidth.Value) + ",center=yes,help=no,resizable=yes,status=no,scroll=yes";
                url = SchemeUrl.GetFilterUrl(ReportName);

                // An empty URL means the report has no filter page; the same alert is shown for
                // any exception, such as a non-Guid ID.
                if (url == null || url == "")
                {
                    ltscript.Text = "alert('" + HRResource.GetResource("此报表不支持自定义查询！", "009020034929") + "');";
                    return;
                }
                ltscript.Text = "window.open('" + url + "','_blank','" + features + "')";
            }
            catch
            {
                ltscript.Text = "alert('" + HRResource.GetResource("此报表不支持自定义查询！", "009020034929") + "');";
            }

        }

        /// <summary>
        /// 取数据源

        /// </summary>
        /// <returns></returns>
        protected System.Data.DataTable GetDataSource()
        {
            System.Data.DataTable dt;

            Employee emp;
            //获取用户
            if (Request["emid"] == null || Request["emid"] == string.Empty)
            {
                emp = WebUtils.CurrentEmployee;
            }
            else
            {
                emp = new Employee(new Guid(Request["emid"].ToString()));
            }

            //获取报表的类型编码为0001.0001      员工对公司在岗的员工排序，人数统计
            dt = CategorySchemes.GetFavSchemaListByEmployee(emp.userID, "0001.0001");
            return dt;
        }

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
            this.lbWizard.Click += new System.EventHandler(this.click_lbWizard);
            this.lbReportDetail.Click += new System.EventHandler(this.click_lbReportDetail);
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Joins the localized code and name labels with three tab characters between the two
        /// parts.
        /// </summary>
        protected string strCurrentLocal(Guid schemeid)
        {
            //增加资源
            return HRResource.GetResource("当前类别编码：", "009020034875")
                + CategorySchemes.GetSchemeTypeCode(schemeid) + "\t\t\t"
                + HRResource.GetResource("当前类别名称：", "009020034878")
                + CategorySchemes.GetSchemeTypeName(schemeid);
        }

        protected string _rptSettingUrl = "";
        /// <summary>
        /// 得到报表提示框的连接地址
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetUrl(string id)
        {
            // Any failure, including an ID that is not a Guid, returns null. The scheme named TGFX
            // is given the hidden field's ID rather than the schema's own Id.
            try
            {
                Guid gid = new Guid(id);
                if (id != null && id != "")
                {


                    FilterSchema fs = new FilterSchema(gid);

                    string _url = "";
                    string reportName = fs.ReportName;
                    //保存session

                    SchemeUrl.SetReportSession(fs.Content, reportName);
                    switch (reportName)
                    {
                        case "TGFX":
                            _url = SchemeUrl.GetReportUrl(reportName, hdSchemaId.Value);
                            break;
                        default:
                            _url = SchemeUrl.GetReportUrl(reportName, fs.Id.ToString());
                            break;
                    }//end switch.
                    return _url;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Keeps only characters that char.IsDigit accepts; null gives an empty string, so "768px"
        /// becomes "768".
        /// </summary>
        private static string DigitsOnly(string value)
        {
            if (value == null)
                return "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in value)
            {
                if (char.IsDigit(c))
                    sb.Append(c);
            }
            return sb.ToString();
        }

        private void click_lbWizard(object sender, System.EventArgs e)
        {

            // Unlike the detail handler, a missing selection throws instead of returning quietly.
            if (hdSchemaId.Value == string.Empty || hdSchemaId.Value == null)
                throw new Exception("the schemaId is null");

            string schemaId = hdSchemaId.Value;
            string url;
            string features;

            try
            {
                //检验id
                Guid id = new Guid(hdSchemaId.Value);

                url = GetUrl(schemaId);


                features = "left=0,top=0,height=" + DigitsOnly(availHeight.Value) + ",width=" + DigitsOnly(availWidth.Value) + ",center=yes,help=no,resizable=yes,status=no,scroll=yes";
                // A null or empty URL leaves ltscript empty, so no window opens.
                if (url == null || url == "")
                {
                    return;
                }

                ltscript.Text = "window.open('" + url + "','_blank','" + features + "')";

            }
            catch
            {

                //说明是原始报表
                string features1 = "width=800,height=600,status=no,toolbar=no,menubar=yes,location=no, scrollbars=yes, resizable=yes";
                string title = HRResource.GetResource("查看报表详细资料", "009020034889");
                // The ID is URL-encoded and any remaining apostrophe becomes %27 so the URL fits
                // inside the single-quoted window.open argument.
                string url1 = "../Report/StatAnalysisRptDetail.aspx?RptID=" + HttpUtility.UrlEncode(hdSchemaId.Value).Replace("'", "%27");
                ltscript.Text = "window.open('" + url1 + "','_blank','" + features1 + "')";
            }
        }
    }
}
