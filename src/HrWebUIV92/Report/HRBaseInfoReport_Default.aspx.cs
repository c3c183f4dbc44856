/*
 * Sets the banner text of the staff basic information report page. On a first load whose Type
 * value is present and is not empbaseinforpt (compared in lower case), it copies unit code, unit
 * name, type and unit id from the query string into the session under DirectParams4BaseInfo.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report
{
    public class HRBaseInfoReport_Default : Kingdee.HR.Base.KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase MyBanner1;

        private void Page_Load(object sender, EventArgs e)
        {
            ///注入多语言资源
            PrepareResources(typeof(HRBaseInfoReport_Default));
            this.MyBanner1.text = HRResource.GetResource("职员基本情况统计表","009020034805");
            if (!this.Page.IsPostBack && Request["Type"] != null && Request["Type"].ToLower() != "empbaseinforpt")
            {
                string code = Request.QueryString["UnitCode"];
                string name = Request.QueryString["UnitName"];
                string type = Request.QueryString["Type"];
                string id = Request.QueryString["UnitID"];
                // The list order is code, name, type, id, and readers of the session entry depend
                // on these positions. Missing query values are stored as null.
                ArrayList directParams = new ArrayList();
                directParams.Add(code);
                directParams.Add(name);
                directParams.Add(type);
                directParams.Add(id);
                this.Session["DirectParams4BaseInfo"] = directParams;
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
