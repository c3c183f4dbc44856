/*
 * Sets up the page state that the markup reads. On load it reads the plan lock status from
 * BaseInfo, picks a system id from the query string, and for any account other than administrator
 * copies password-expiry details from the session User object. IsExistedJlrRightCCUser checks the
 * session's Permissions table for one fixed right id. Any exception during loading is absorbed, so
 * fields set after the failing step keep their defaults.
 */
namespace HrWebUIV92 {
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Kingdee.HR.Base;
    using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

    /// <summary>
    /// Login 的摘要说明。
    /// </summary>
    public class _Default : KDBasePage {
        /// <summary>
        /// Taken from the sysId query value, or 8 when that value is missing or empty.
        /// </summary>
        protected int m_sysId;
        protected string m_planStatus;
        private User user;
        private string currentAccount;
        protected string UserPWDDeadStatus;
        protected int PwdExpiredDays;

        private void Page_Load(object sender, System.EventArgs e) {
            // 在此处放置用户代码以初始化页面
            PrepareResources(typeof(_Default));

            try {
                //是否锁定人力计划
                m_planStatus = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.HrPlanLockStatus;
                string id = Request.QueryString["sysId"];

                // A non-numeric sysId makes int.Parse throw into the catch, so m_sysId stays 0 and
                // the session-based fields are never set.
                if (id != null && id != "") {
                    m_sysId = int.Parse(Request.QueryString["sysId"]);
                } else {
                    m_sysId = 8;
                }

                // A missing UserNameForK3 session entry is null, so ToString throws and the catch
                // skips the remaining steps.
                currentAccount = this.Session.Contents["UserNameForK3"].ToString();
                user = (User)this.Session.Contents["User"];

                // The comparison ignores case through ToLower; for administrator,
                // UserPWDDeadStatus stays null and PwdExpiredDays stays 0.
                if (currentAccount.ToLower() != "administrator") {
                    UserPWDDeadStatus = user.PWDDeadStatus.ToString().ToUpper();
                    PwdExpiredDays = user.PWDExpiredDays;
                }
            } catch {
            }
        }

        /// <summary>
        /// 是否存在有资料录入员（CC用户）相关权限
        /// </summary>
        /// <returns>true 存在  false不存在</returns>
        protected bool IsExistedJlrRightCCUser() {
            DataRow[] dr = new DataRow[] { };
            DataTable dt = (DataTable)System.Web.HttpContext.Current.Session.Contents["Permissions"];

            // With no Permissions table in the session, the method returns false.
            if (dt != null) {
                // Produces a DataTable.Select filter of the form RightID = 'guid', with the Guid
                // in its default hyphenated lowercase text.
                string rightFilter = "RightID = '" + new Guid("2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38") + "'";

                dr = dt.Select(rightFilter);
                if (dr.Length > 0) {
                    return true;
                }
            }
            return false;
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(System.EventArgs e) {
            //
            // CODEGEN: 此调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
