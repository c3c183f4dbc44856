/*
 * Shows the current user's self-defined functions, each with its name, code and URL, as fetched
 * from MyK3FunctionFactory. Page_Load reads the Index parameter and the system version into fields
 * the markup can use, then fills the server table tblUserDef. GetUserSelfDefinedFunction fetches
 * the same list again and returns it as raw HTML table rows for the markup to embed.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.Public
{
    /// <summary>
    /// 功能安排
    /// </summary>
    public class MyK3ShortcutAdd : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// 0 when Index is missing or empty; a non-numeric value makes int.Parse throw
        /// FormatException.
        /// </summary>
        protected int m_index;
        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(MyK3ShortcutAdd));
            if (Request.QueryString["Index"] == "" || Request.QueryString["Index"] == null)
                m_index = 0;
            else
                m_index = int.Parse(Request.QueryString["Index"]);
            // The database setting's version converted to an int for the markup.
            version = (int)HRMSRuntime.DbSetting.K3Version;
            // Runs on every load, postbacks included, adding one table row per function.
            GetUserDef();
        }
        protected Table tblUserDef;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnCancel;
        /// <summary>
        /// 获取用户自定义功能
        /// </summary>
        protected void GetUserDef()
        {
            Guid userid = new Guid();
            userid = WebUtils.CurrentUser.ID;
            DataTable dt = new DataTable();
            // The new DataTable above is replaced by the factory's result.
            dt = Kingdee.ERP.HRMS.BusinessFacade.Library.MyK3FunctionFactory.Instance.GetUserSelfDefinedFunctionList(userid);
            TableRow tr;
            TableCell tc;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                tr = new TableRow();
                tc = new TableCell();
                // Each row gets three cells in the order FName, FCode, FUrl. ToString turns a
                // DBNull into an empty string, and the text is placed as it is.
                tc.Text = dr["FName"].ToString();
                tr.Cells.Add(tc);
                tc = new TableCell();
                tc.Text = dr["FCode"].ToString();
                tr.Cells.Add(tc);
                tc = new TableCell();
                tc.Text = dr["FUrl"].ToString();
                tr.Cells.Add(tc);
                tblUserDef.Rows.Add(tr);
            }
        }
        /// <summary>
        /// 显示用户自定义功能
        /// </summary>
        /// <returns></returns>
        protected string GetUserSelfDefinedFunction()
        {
            Guid userid = new Guid();
            userid = WebUtils.CurrentUser.ID;
            DataTable dt = new DataTable();
            dt = Kingdee.ERP.HRMS.BusinessFacade.Library.MyK3FunctionFactory.Instance.GetUserSelfDefinedFunctionList(userid);
            // Rows are appended by string concatenation; an empty list returns "".
            string str = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // Values are inserted into the HTML as they are, with no encoding.
                str += "<tr><td>" + dr["FName"].ToString() + "</td><td>" + dr["FCode"].ToString() + "</td><td>" + dr["FUrl"].ToString() + "</td></tr>";
            }
            return str;
        }
        protected int version;
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent wires Page_Load and sets the localized button captions before
        /// base.OnInit runs.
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
            this.imgBtnSure.Text =  HRResource.GetResource("确定", "009020034896");
            this.imgBtnCancel.Text = HRResource.GetResource("取消", "009020033877");

        }
        #endregion
    }
}
