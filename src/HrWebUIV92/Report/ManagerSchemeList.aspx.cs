/// 功能说明：界面类，用于查询方案列表的管理
/// 创建日期： 2005-09-01
/// 班行化步骤：这个类中不能加入复杂的业务逻辑
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using HRWebUI.Report;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// ManagerSchemeList 的摘要说明。
	/// </summary>
	public class ManagerSchemeList : KDBasePage
	{
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
		protected System.Web.UI.WebControls.LinkButton lbWizard;
		protected System.Web.UI.WebControls.LinkButton lbReportDetail;
		protected System.Web.UI.WebControls.Label CurrentLocal;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaId;
		protected System.Web.UI.WebControls.Literal ltscript;
		protected System.Web.UI.WebControls.LinkButton lbRadioChanged;
		protected System.Web.UI.HtmlControls.HtmlInputHidden availHeight;
		protected System.Web.UI.HtmlControls.HtmlInputHidden availWidth;
		protected string emid;

		#region "Page Definition"
		
		#region "Property"
        public string  parentId;//类别id
        public string  ownerId;//方案拥有者
        public  string isFav;
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Calls InitializeComponent before base.OnInit so the Load and click handlers are attached
		/// before the page raises those events.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		#region 初始化DataGrid的列头
        /// <summary>
        /// Sets the headers of grid columns 1 to 3 from resources; column 0 keeps its header as
        /// declared, so reordering the grid columns would mislabel them.
        /// </summary>
        private void  InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("报表查询方案名称", "009020034879");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("查询方案说明", "009020034880");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("方案提供者", "009020034881");
        }
		#endregion

		#region 进行DataGrid 的数据绑定    
        /// <summary>
        /// Runs when the KDGrid asks for data, including on DataBind in Page_Load.
        /// </summary>
        private void dgItemList_GetDataSource(object sender, System.EventArgs e)
        {
            dgItemList.DataSource = this.GetDataSource();
            // GetDataSource must return a table with an ID column, since rows are keyed on it.
            this.dgItemList.DataKeyField = "ID";
        }
		#endregion
		
		#endregion

		#region Web 窗体设计器生成的代码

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

		private void Page_Load(object sender, System.EventArgs e)
		{            

            this.PrepareResources(typeof(ManagerSchemeList));
            // Clears the script literal on every request so a script set by an earlier postback
            // does not run again.
            this.ltscript.Text = "";

			// With no parentid or an empty one, the page falls back to a fixed category GUID.
			if(Request["parentid"]==null||Request["parentid"]==string.Empty)
			{
				//赋与缺省值，以后可修改
				this.parentId = "BDC25650-8BDE-1698-BA8C-169888169888";
			}
			else
			{
				this.parentId = Request["parentid"]; 
			}

			// Headers, the location text and the first bind happen only on the first request;
			// postbacks rely on the grid's own state.
			if(!IsPostBack)
			{
				InitialGrid(); 
				// new Guid throws FormatException if parentid is not a GUID string, which fails
				// the page load.
				this.CurrentLocal.Text = this.strCurrentLocal(new Guid(this.parentId));
				this.dgItemList.DataBind();
			}
		}
		/// <summary>
		/// 获取数据
		/// </summary>

		protected DataTable GetDataSource()
		{
            // Lists the schemes under the current category parentId, which Page_Load has already
            // set.
            DataTable dt = CategorySchemes.GetSchemaListByEmployee(new Guid(this.parentId));
			return dt;
		}

		protected  string schemaName;
		protected  string parentCode;
     

		#region 按钮事件
        /// <summary>
        /// 显示当前环境
        /// </summary>
        /// <param name="schemeid"></param>
        /// <returns></returns>
        protected string strCurrentLocal(Guid schemeid)
        {

            // Builds the location text as the category code and category name of the given id,
            // separated by three tab characters.
            return HRResource.GetResource("当前类别编码：", "009020034875") + CategorySchemes.GetSchemeTypeCode(schemeid) + "\t\t\t" + HRResource.GetResource("当前类别名称：", "009020034878") + CategorySchemes.GetSchemeTypeName(schemeid);

        }
        #endregion

        #region 查看报表详细资料
        /// <summary>
        /// Opens the filter page of the scheme whose id is in hdSchemaId; with no id it does
        /// nothing.
        /// </summary>
        private void click_lbReportDetail(object sender, System.EventArgs e)
        {
            if (this.hdSchemaId.Value == String.Empty)
            {
                return;
            }
            if (this.hdSchemaId.Value == null)
            {
                return;
            }

            // A non-GUID value in hdSchemaId throws here, because this handler has no catch.
            Guid schemaid = new Guid(this.hdSchemaId.Value);            
            string reportName = CategorySchemes.GetSchemeReportName(schemaid);
            string reportUrl = SchemeUrl.GetFilterUrl(reportName);
            // Window features use the size posted back in the availHeight and availWidth hidden
            // fields.
            string str = "left=0,top=0,height=" + availHeight.Value + ",width=" + availWidth.Value + ",center=yes,help=no,resizable=yes,status=no,scroll=yes";
            if (reportUrl == null || reportUrl == "")
            {
                ltscript.Text = "alert('" + HRResource.GetResource("此报表暂时不支持详细条件查询！", "009020034890") + "');";
                return;
            }
            // URLs holding the {PaClsTypeID} placeholder go to the page script
            // RepClsIDAndOpenWindow instead of being opened directly.
            if (reportUrl.IndexOf("{PaClsTypeID}") > -1)
            {
                ltscript.Text = "RepClsIDAndOpenWindow('" + JsEncode(reportUrl) + "');";
                return;
            }
            ltscript.Text = "window.open('" + JsEncode(reportUrl) + "','_blank','" + JsEncode(str) + "')";
        }
        #region 查看当前用户下所有详细资料
        /// <summary>
        /// 得到url。
        /// </summary>
        /// <param name="id">方案ID。</param>
        /// <returns>url 错误url=null。</returns>
        public string GetUrl(string id)
        {
            // Returns null for every failure: a null or non-GUID id makes new Guid throw, and the
            // catch turns that into null.
            try
            {
                Guid iid = new Guid(id);
                if (id != null && id != "")
                {
                    FilterSchema f = new FilterSchema(iid);
                    string url = "";
                    string reportName = f.ReportName;
                    //加上当前选中的报表名称选中报表的方案 在用于分析统计报表条件保存
                    SchemeUrl.SetReportSession(f.Content, reportName);
                    switch (reportName)
                    {
                        // For TGFX the URL carries the raw hdSchemaId value; other reports use the
                        // loaded scheme's Id.
                        case "TGFX":
                            url = SchemeUrl.GetReportUrl(reportName, hdSchemaId.Value);
                            break;
                        default:
                            url = SchemeUrl.GetReportUrl(reportName, f.Id.ToString());
                            break;
                    }
                    return url;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Opens the report data of the selected scheme, and throws when no id is selected.
        /// </summary>
        private void click_lbWizard(object sender, System.EventArgs e)
        {
            //选择固定报表
            if (this.hdSchemaId.Value == String.Empty)
            {
                throw (new Exception("the schemaId is null"));
            }
            if (this.hdSchemaId.Value == null)
            {
                throw (new Exception("the schemaId is null"));
            }
            string id = this.hdSchemaId.Value;
            try
            {
                Guid iid = new Guid(this.hdSchemaId.Value);
                // GetUrl swallows its own errors and returns null, so a bad id ends in the alert
                // below and not in the catch.
                string reportUrl = GetUrl(id);
                string str = "left=0,top=0,height=" + availHeight.Value + ",width=" + availWidth.Value + ",center=yes,help=no,resizable=yes,status=no,scroll=yes";
                if (reportUrl == null || reportUrl == "")
                {
                    ltscript.Text = "alert('" + HRResource.GetResource("此报表暂时不支持直接查询报表数据！", "009020034892") + "');";
                    return;
                }
                if (reportUrl.IndexOf("{PaClsTypeID}") > -1)
                {
                    ltscript.Text = "RepClsIDAndOpenWindow('" + JsEncode(reportUrl) + "');";
                    return;
                }
                ltscript.Text = "window.open('" + JsEncode(reportUrl) + "','_blank','" + JsEncode(str) + "')";


            }
            catch
            {
                // Any exception in the try block opens StatAnalysisRptDetail.aspx for the id in a
                // fixed 800 by 600 window; the id is URL-encoded.
                string url = "../Report/StatAnalysisRptDetail.aspx?RptID=" + HttpUtility.UrlEncode(this.hdSchemaId.Value);
                string str = "width=800,height=600,status=no,toolbar=no,menubar=yes,location=no, scrollbars=yes, resizable=yes";
                string strtitle = HRResource.GetResource("查看报表详细资料", "009020034889");
                ltscript.Text = "window.open('" + JsEncode(url) + "','_blank','" + JsEncode(str) + "')";
            }
        }

        private static string JsEncode(string value)
        {
            // Null encodes to an empty string, so callers can pass a missing value without
            // checking it first.
            if (value == null)
            {
                return string.Empty;
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
            foreach (char c in value)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')
                    || c == ',' || c == '=' || c == '.' || c == '/' || c == '?' || c == '&'
                    || c == '-' || c == '_' || c == ':' || c == '{' || c == '}' || c == ' ' || c == '%')
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
            }
            return sb.ToString();
        }

	#endregion
	#endregion
}
}
