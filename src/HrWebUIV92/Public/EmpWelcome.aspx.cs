/*
 * On the first request to the welcome page, clears a fixed set of session entries; postbacks leave
 * session untouched.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;

namespace HrWebUIV92.Public
{
    public class EmpWelcome : Kingdee.HR.Base.KDBasePage
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(EmpWelcome));
            //			单据跳转当前如果是新增界面没有编辑界面时，三种赋值界面的缓存数据要清空。
            if (!this.IsPostBack)
            {
                ClearSession();
            }
        }

        /// <summary>
        /// Clears twelve keys: the DT and Fields entries for SingleModify, BatchCopy and Multi,
        /// MultiTables, the paging keys FIRSTINDEX, LASTINDEX, PAGES and CURRENTPAGENUMBER, and
        /// BatchSql.
        /// </summary>
        private void ClearSession()
        {
            // Assigning null keeps each key in session, but later reads return null, just as they
            // would for a missing entry.
            Session["SingleModifyDT"] = null;
            Session["SingleModifyFields"] = null;
            Session["BatchCopyDT"] = null;
            Session["BatchCopyFields"] = null;
            Session["MultiDT"] = null;
            Session["MultiFields"] = null;
            Session["MultiTables"] = null;
            Session["FIRSTINDEX"] = null;
            Session["LASTINDEX"] = null;
            Session["PAGES"] = null;
            Session["CURRENTPAGENUMBER"] = null;
            Session["BatchSql"] = null;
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
