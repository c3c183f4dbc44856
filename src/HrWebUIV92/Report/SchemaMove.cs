/*
 * Lets the owner of a saved filter schema hand it to another employee. Page_Load requires a
 * schemaId query parameter, takes the owner as the connection's user and checks ownership with
 * IsMyScheme. It stores the result in ismyscheme, and the confirm handler reads that field before
 * calling FilterSchema.Move with the employee id from the hidden field. All feedback reaches the
 * browser as script text placed in the ltscript literal.
 */
using System;
using System.Xml.Schema;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// SchemaMove 的摘要说明。
	/// </summary>
    public class SchemaMove : Kingdee.HR.Base.KDBasePage
	{   
        /// <summary>
        /// 取消按钮
        /// </summary>
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btn_cancel_1;
        /// <summary>
        /// 确定按钮
        /// </summary>
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;    
        /// <summary>
        ///  员工编码
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdEmployeeId;
        /// <summary>
        /// 请选择员工
        /// </summary>
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvEmployee;
        /// <summary>
        /// 员工名称
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtEmployeeName;

        /// <summary>
        /// 关闭窗口脚本
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;

        public bool ismyscheme;
        public string schemaId;
        public string ownerId;
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(SchemaMove));
            if ((this.Request["schemaId"] == null) || (this.Request["schemaId"] == string.Empty))
            {
                // Without a schema id there is nothing to check, so the request fails with an
                // exception.
                throw new Exception("schemaId is null");
            }
            schemaId = this.Request["schemaId"];
            // web客户端传来的参数ownerId为当前登录的用户ID
            if ((this.Request["ownerId"] == null) || (this.Request["ownerId"] == string.Empty))
            {
                ownerId = this.ConnectionInfo.UserID;
            }
            else
            {
                ownerId = this.ConnectionInfo.UserID;
            } 
            
            // This runs on every request, including postbacks, and Load precedes control click
            // events, so imgBtnSure_Click sees this result; new Guid throws if either id is not
            // GUID text.
            ismyscheme = CategorySchemes.IsMyScheme(new Guid(schemaId), new Guid(ownerId));
            if (!ismyscheme)
            {
                // For a non-owner the script alerts, closes the window and sets pageReturnValue to
                // false, and the return skips the remaining setup.
                ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("你不是此方案的维护者，没有权限进行此方案转移！", "009020034972") + "');window.close();pageReturnValue = false;";
                return;
            }
            if (!IsPostBack)
            {                
                rfvEmployee.ErrorMessage = Kingdee.ERP.HRMS.Common.HRResource.GetResource("请选择员工", "009020034970");
                ltscript.Text = "";

            }
            
            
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.imgBtnSure.Click += new System.EventHandler(this.imgBtnSure_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            this.btn_cancel_1.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
            this.imgBtnSure.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
		}
		#endregion



        private void imgBtnSure_Click(object sender, EventArgs e)
        {
            if (!ismyscheme)
            {
                return;
            }
            // The hidden field carries the chosen employee's id; an empty value means none was
            // picked.
            if ((hdEmployeeId.Value == null) || (hdEmployeeId.Value == string.Empty))
            {
                ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("请选择员工", "009020034970") + "');";   
                return;
            }
            try
            {
                // Any failure here, including an id that is not GUID text, shows the same prompt
                // and leaves the window open.
                FilterSchema.Move(new Guid(schemaId), new Guid(hdEmployeeId.Value));
            }
            catch
            {
                ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("请选择员工", "009020034970") + "');";
                return;
            }
            // On success the script sets pageReturnValue to true, shows a confirmation and closes
            // the window.
            ltscript.Text = "pageReturnValue=true;alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("操作成功！", "009020034971") + "');window.close();";
        }
	}
}
