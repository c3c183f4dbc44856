/*
 * Hosts two organisational info controls and decides on each request which of them receive a
 * data-source handler. When the "EmpDataRight" system parameter is "1" and the user is a
 * non-administrator who is not a part-time user, the user's rows from the right tables decide:
 * only a table with RightType "1" or "2" gets its handler attached. In every other case both
 * controls get their handlers. Each handler passes the page's user name and a fixed table ID to
 * the control that raised it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;

namespace HrWebUIV92.Report {
    /// <summary>
    /// 员工基本资料
    /// </summary>
    public class EmployeeBaseInfo : KDPoxyPage {
        protected OrganizationalSingletonInfoControl EmployeeBase;
        protected OrganizationalSingletonInfoControl SingletonInfo;
        private void Page_Load(object sender, System.EventArgs e) {

            base.PrepareResources(typeof(EmployeeBaseInfo));
            
            bool isOn = false;
            // A missing parameter or one with no rows leaves the check off, which attaches both
            // handlers.
            DataTable dt = BaseInfo.GetSysParamValue("EmpDataRight");
            if (dt != null && dt.Rows.Count > 0) {
                isOn = (dt.Rows[0]["FValue"].ToString().ToLower().Trim() == "1" ? true : false);
            }

            string userName = this.UserName;
            User curUser = User.GetUser(userName);

                // Data-right filtering applies only when all three conditions hold; administrators
                // and part-time users always get both controls wired.
                if (isOn && SysManager.GetAdminType(userName) == KDAdminType.unAdmin && curUser.UserType != UserTypeEnum.PartTimeUser) {
                    DataTable dtControl = new DataTable();
                    TableFactory tableFactory = new TableFactory();
                    // The rows come from the current user's owning employee, one per table with
                    // its right type.
                    dtControl = tableFactory.GetRightTables(curUser.Owner.ID);
                    if (dtControl != null) {
                        for (int i = 0; i < dtControl.Rows.Count; i++) {
                            DataRow dr = dtControl.Rows[i];
                            // RightType "0" adds nothing, and only "1" or "2" wires a control, so
                            // a table without such a row leaves its control without a data source.
                            if (dr["RightType"].ToString() == "0")
                                continue;
                            string tableID = dr["TableID"].ToString();
                            // The table IDs are compared upper-cased and trimmed against the same
                            // IDs the handlers below assign, which pairs each right row with its
                            // control.
                            if (tableID.ToUpper().Trim() == "F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F") {
                                if (dr["RightType"].ToString() == "1" || dr["RightType"].ToString() == "2")
                                    EmployeeBase.DoDataSourceChange += new EventHandler(DoDataSourceChange);
                            } else if (tableID.ToUpper().Trim() == "66BB2DD9-05EA-4E0D-9592-11FC78D99F77") {
                                if (dr["RightType"].ToString() == "1" || dr["RightType"].ToString() == "2")
                                    SingletonInfo.DoDataSourceChange += new EventHandler(DoDataSourceChange_Atta);
                            }
                        }
                        return;
                    }
                } else {
                    // With data rights off, both controls always receive their data source.
                    EmployeeBase.DoDataSourceChange += new EventHandler(DoDataSourceChange);
                    SingletonInfo.DoDataSourceChange += new EventHandler(DoDataSourceChange_Atta);
                }
        }

        /// <summary>
        /// The sender is cast to the info control, so this handler is meant only for that control's
        /// DoDataSourceChange event.
        /// </summary>
        private void DoDataSourceChange(object sender, System.EventArgs e) {
            OrganizationalSingletonInfoControl ctl = (OrganizationalSingletonInfoControl)sender;
            ctl.UserName = this.UserName;
            ctl.TableID = new Guid("F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F");
        }

        private void DoDataSourceChange_Atta(object sender, EventArgs e) {
            OrganizationalSingletonInfoControl dgItemList = (OrganizationalSingletonInfoControl)sender;
            dgItemList.UserName = this.UserName;
            dgItemList.TableID = new Guid("66BB2DD9-05EA-4E0D-9592-11FC78D99F77");
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e) {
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
        private void InitializeComponent() {
            this.ID = "EmployeeBase";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
