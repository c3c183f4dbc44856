/*
 * Renders a navigation page. Page_Load reads query options and looks up the signed-in user. It
 * then asks BuiltMenuString for a block of client-side JavaScript, which goes into the ltscript
 * literal. BuiltMenuString picks a localized name column and hands off to one of three builders:
 * employee, CC user or administrator. Each builder turns permission rows or fixed text into
 * addTitle, addSubTitle, addItem and addSubItem calls that grow a client variable named content.
 * Once the script exists, the page stops with an alert if the user has no rights or the database
 * is not in use; otherwise it saves a language code in ViewState on the first request.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.PowerSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.HR.Base;
using System.Web.Security;
using System.Text;
using System.Web.Configuration;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92 {
    public partial class NavMenuSubSys : KDBasePage {
        /// <summary>
        /// Set from the mainMenu query value, or "imgSubSys" when that value is missing or empty.
        /// </summary>
        protected String mainMenu;
        /// <summary>
        /// Set from the sysId query value, or 8 when that value is missing or empty.
        /// </summary>
        protected int m_sysId;
        /// <summary>
        /// Holds the generated menu script; Page_Load fills its Text before any of the early-exit
        /// checks run.
        /// </summary>
        protected Literal ltscript;
        /// <summary>
        /// The user looked up by the authenticated identity name; it is used for the user-type
        /// checks and passed to the menu builders.
        /// </summary>
        protected User _user;

        /// <summary>
        /// Runs on every request, first load and postback alike, so the menu script is rebuilt each
        /// time. The language code is the only thing done just once.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e) {
            //进入页面时加载资源
            base.PrepareResources(typeof(NavMenuSubSys));
            //开始记录页面入口日志
            int LogID = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogStart(this);


            // A present but empty mainMenu value counts as absent and gets the default.
            if (Request.QueryString["mainMenu"] != null && Request.QueryString["mainMenu"] != "") {
                mainMenu = Request.QueryString["mainMenu"];
            } else {
                mainMenu = "imgSubSys";
            }
            var strSysId = Request.QueryString["sysId"];
            if (strSysId != null && !strSysId.Equals("")) {
                // The parsed value is not range-checked.
                m_sysId = int.Parse(Request.QueryString["sysId"]);
            } else {
                m_sysId = 8;
            }
            // The GB2312 encoding is set before anything is written, so the alert text of both
            // early exits goes out in that encoding.
            Response.ContentEncoding = Encoding.GetEncoding("GB2312");
            // Mono names no charset unless Charset is set; the early alerts carry no meta tag.
            Response.Charset = Response.ContentEncoding.WebName;
            String userName = System.Web.HttpContext.Current.User.Identity.Name;
            _user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(userName);
            // IsEmpUser starts as true and is only ever cleared here, so any user type other than
            // Employee ends up false.
            if (_user.UserType != UserTypeEnum.Employee) {
                IsEmpUser = false;
            }
            var isHasRight = false;
            // The menu must be built first, because the permission query it runs also produces the
            // isHasRight flag checked next.
            ltscript.Text = BuiltMenuString(_user, out isHasRight);
            // Response.End stops the page, so a user with no rights never reaches the
            // database-in-use check or the language setup below.
            if (isHasRight == false) {
                Response.Write("<script language='JavaScript' src='js/MenuObj.js'>\r\n                    </script><script>alert('" + HRResource.GetResource("您没有被授予查看该公司数据的权限，请和该公司的系统管理员联系。", "009020033722") + "');</script>");
                Response.End();
            }
            // The HR-plan import is attempted only when the database is in use and the import flag
            // is not yet set; once set, later requests skip it.
            if (!BaseInfo.DBHasBeenUsed()) {
                Response.Write("<script language='JavaScript' src='js/MenuObj.js'></script>\r\n                        <script>alert('" + HRResource.GetResource("当前账套未启用,请在中间层账套管理里启用当前账套！", "009020033698") + "');</script>");
                Response.End();
            } else {
                if (!BaseInfo.HrPlanInfoHasImported()) {
                    BaseInfo.ImportDataForHrPlan();
                }
            }
            // On postbacks, ResLanguage comes back from ViewState instead of being read again from
            // Session.
            if (!Page.IsPostBack) {
                ResLanguage = GetResLanguage();
            }
            //记录日志出口
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(LogID, 0);

        }

        /// <summary>
        /// Picks the name column from the current culture. "zh-CHT" uses Name_CHT and "en" uses
        /// Name_EN; anything else, including "en-US" since the match is exact, uses "name". A
        /// current employee takes priority over the user type, so a CC user who also resolves to an
        /// employee gets the employee menu.
        /// </summary>
        protected string BuiltMenuString(User currentUser, out bool hasRight) {
            System.Globalization.CultureInfo culture = Kingdee.ERP.HRMS.Common.HRResource.GetCultureInfo();
            // Set to false first so the out parameter is assigned on every path; each builder then
            // overwrites it.
            hasRight = false;
            String strMenuName = "name";
            //权限中文名称字段

            if (culture.Name == "zh-CHT") {
                strMenuName = "Name_CHT";
            } else if (culture.Name == "en") {
                strMenuName = "Name_EN";
            }

            Employee emp = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee;
            if (emp != null) {
                return BuildMenuForEmployee(emp, strMenuName, currentUser, out hasRight);
            } else if (currentUser.UserType == UserTypeEnum.CCUser) {
                return BuildMenuForCCUser(strMenuName, currentUser, out hasRight);
            } else {
                return BuildMenuForAdministrator(strMenuName, out hasRight);
            }
        }

        /// <summary>
        /// Builds the employee menu from the employee's non-report permissions. Each treelevel-1
        /// row becomes an addTitle call, and BuildSecondLevelMenuForEmployee adds that row's
        /// children right after it. hasRight is true when the table has any row at all, even if no
        /// row is at treelevel 1.
        /// </summary>
        private string BuildMenuForEmployee(Employee emp, string menuNameField, User currentUser, out bool hasRight) {
            StringBuilder strbuilder = new StringBuilder();
            DataTable dt = emp.GetNoReportPermissions();
            bool loginToMyMessagePage = true;
            // Overwrites the true initial value with the system profile flag. When the flag is
            // false, the special top-level entry below may switch its default page to
            // ModuleChart.aspx.
            loginToMyMessagePage = BaseInfo.IsSystemProfileSetTrue("IsLoginToMyMessagePage");
            // Only treelevel-1 rows start a top-level entry; deeper rows are reached through
            // ParentId lookups in the helpers.
            DataRow[] rows = dt.Select("treelevel = 1");

            //根据员工找到对应的角色组 
            //如果员工在经理人组，则在"未登录用户"下面显示"经理人平台"
            //如何员工在CEO组，则在"未登录用户"下面显示"CEO平台"
            RightGroupClass groupType = RightGroup.GetEmployeeGroups(emp.ID);

            string desc = string.Empty;
            string menuId = string.Empty;
            hasRight = dt.Rows.Count > 0;
            // Resets the client content variable, so the emitted script always builds the menu
            // from empty.
            strbuilder.Append("content='';");
            string defLocation;
            string defURLId;
            foreach (DataRow dr in rows) {
                menuId = dr["ID"].ToString();
                desc = dr[menuNameField].ToString();
                // The ID is upper-cased before comparing, so it matches whatever the letter case
                // of the stored GUID. Only this row sets selectedSubMenu and the
                // hdDefaultURL/hdDefaultGuid pair.
                if (menuId.ToUpper() == "2EF0A5AC-D358-4902-A3B3-8B5D0D6C7E38") {

                    defLocation = "MessageCenter/MessageCenter.aspx?FirstLoad=true";
                    defURLId = "D0FBC9A6-6577-4E12-80D7-F0566F9FBF14";

                    // Checks whether the employee's permissions include the row with this ID;
                    // BuildSecondLevelMenuForEmployee gives that same row its fixed sub-items.
                    DataRow[] approvedMsg = dt.Select(string.Format("ID = '{0}'", "2d5ed1dd-13ec-4a99-937c-c73c0323e79c"));
                    int taskCounts = Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.Message.GetNotDealTaskMsgNums(currentUser.ID);
                    // The first branch wins when there are unhandled tasks or the row above is
                    // absent. Example: taskCounts 0 with the row present skips to the group-based
                    // branches, where a plain employee keeps the message-center default and the
                    // row's own name.
                    if (taskCounts > 0 || approvedMsg.Length == 0) {
                        // Within this branch, the title switches to the manager or CEO resource
                        // text when the group matches, and the ModuleChart type stays WDGZT.
                        if (groupType == RightGroupClass.SalaryManager) {
                            desc = HRResource.GetResource("经理人平台", "009020033660");
                        } else if (groupType == RightGroupClass.CEO) {
                            desc = HRResource.GetResource("CEO平台", "009020033700");
                        }
                        if (loginToMyMessagePage == false) {
                            defLocation = "ModuleChart.aspx?ModuleID=2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38"
                                + "&type=WDGZT";
                            defURLId = "2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38";
                        }
                    } else if (groupType == RightGroupClass.SalaryManager) {
                        desc = HRResource.GetResource("经理人平台", "009020033660");
                        if (loginToMyMessagePage == false) {
                            defLocation = "ModuleChart.aspx?ModuleID=2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38"
                                + "&type=JLRPT";
                            defURLId = "2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38";
                        }
                    } else if (groupType == RightGroupClass.CEO) {
                        desc = HRResource.GetResource("CEO平台", "009020033700");
                        if (loginToMyMessagePage == false) {
                            defLocation = "ModuleChart.aspx?ModuleID=2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38"
                               + "&type=CEO";
                            defURLId = "2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38";
                        }
                    }

                    // Writes the script with selectedSubMenu pointing at this entry's sortIndex,
                    // so the client marks it as selected and loads hdDefaultURL.
                    strbuilder.Append(
                        @"
								sortIndex=sortIndex+1;								
								selectedSubMenu = sortIndex;
								hdDefaultURL = '" + defLocation + @"';
								hdDefaultGuid = '" + defURLId + @"';
								content=content+addTitle(sortIndex,'");
                } else {
                    strbuilder.Append(@"
								sortIndex=sortIndex+1;
								content=content+addTitle(sortIndex,'");
                }
                // The name and ID are inserted between single quotes in the script, so they finish
                // the addTitle call started by the fragment above.
                strbuilder.Append(desc);
                strbuilder.Append("','");
                strbuilder.Append(menuId);
                strbuilder.Append("','');");
                // Called after addTitle, so the client always sees a title before the entries that
                // name its ID as their parent.
                BuildSecondLevelMenuForEmployee(dt, menuId, strbuilder, menuNameField, groupType);
            }

            return strbuilder.ToString();
        }
        private string BuildMenuForCCUser(string menuNameField, User currentUser, out bool hasRight) {
            StringBuilder strbuilder = new StringBuilder();
            DataTable dt = Right.GetCCUserNoReportPermissions(currentUser.ID);
            DataRow[] rows = dt.Select("treelevel = 1");
            // True when the table has any row, even if none is at treelevel 1.
            hasRight = dt.Rows.Count > 0;
            string menuName = string.Empty;
            string menuId = string.Empty;
            string parentMenuID = "";
            bool hasZPGL = false;
            bool hasZYGL = false;
            strbuilder.Append("content='';");
            foreach (DataRow dr in rows) {
                menuId = dr["ID"].ToString();
                // Saved before menuId may be swapped below, so the second-level lookup still uses
                // the row's own ID.
                parentMenuID = menuId;
                menuName = dr[menuNameField].ToString().Trim();
                if (menuId.ToUpper() == "2EF0A5AC-D358-4902-A3B3-8B5D0D6C7E38") {
                    menuName = HRResource.GetResource("经理人平台", "009020033660");
                    // Only the displayed title takes this replacement ID; the children are still
                    // found under the original ID kept in parentMenuID.
                    menuId = "8dea4f6f-e93e-45cf-95ef-fad9c872a68f";
                    hasZPGL = true;
                    // The @@JLRPT marker stands where the default-page assignment will go; it is
                    // resolved after the loop.
                    strbuilder.Append(
                        @"
							sortIndex=sortIndex+1;		
							@@JLRPT	
							content=content+addTitle(sortIndex,'");
                } else if (menuId.ToUpper() == "3D183818-B506-4B70-B468-344B07E0A728") {
                    hasZYGL = true;
                    // The @@CXBB marker works the same way as @@JLRPT, for the other special row.
                    strbuilder.Append(
                        @"
							sortIndex=sortIndex+1;				
							@@CXBB					
							content=content+addTitle(sortIndex,'");
                } else {
                    strbuilder.Append(@"
								sortIndex=sortIndex+1;
								content=content+addTitle(sortIndex,'");
                }
                strbuilder.Append(menuName);
                strbuilder.Append("','");
                strbuilder.Append(menuId);
                strbuilder.Append("','');");
                BuildSecondLevelMenuForCCUser(dt, parentMenuID, strbuilder, menuNameField);
            }
            string result = strbuilder.ToString();
            // The condition reduces to hasZPGL alone. Example: with both special rows present,
            // @@JLRPT gets the default-page assignment and @@CXBB is blanked. With only the other
            // row present, the reverse happens. With neither present, no marker exists and both
            // Replace calls change nothing.
            if ((hasZPGL && hasZYGL) || (hasZPGL && !hasZYGL)) {
                result = result.Replace("@@JLRPT", "selectedSubMenu = sortIndex; hdDefaultURL = 'ModuleChart.aspx?ModuleID=8dea4f6f-e93e-45cf-95ef-fad9c872a68f&type=JLRPT';");
                result = result.Replace("@@CXBB", "");
            } else {
                result = result.Replace("@@JLRPT", "");
                result = result.Replace("@@CXBB", "selectedSubMenu = sortIndex; hdDefaultURL = 'ModuleChart.aspx?ModuleID=3d183818-b506-4b70-b468-344b07e0a728&type=CXBB';");
            }
            return result;
        }
        /// <summary>
        /// Builds a fixed menu with no permission table. It starts with an initialization title
        /// whose items come from one of two permission groups, then adds one of two hard-coded
        /// setup sections chosen by user name. hasRight is always true on this path.
        /// </summary>
        private string BuildMenuForAdministrator(string menuNameField, out bool hasRight) {


            string userName = System.Web.HttpContext.Current.User.Identity.Name;
            hasRight = true;
            // A static script for the user named administrator. It has one addTitle under the ID
            // stsz, then sub-titles, items and sub-items whose last argument names their parent
            // ID.
            string menuForAdmin = string.Concat(
                            @"
							sortIndex=sortIndex+1;
							content=content+addTitle(sortIndex,'", HRResource.GetResource("系统设置", "009020033677"), @"','stsz','');
							content=content+addSubTitle(sortIndex,'", HRResource.GetResource("系统参数", "009020033678"), @"','xtcs','','stsz');
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("公共设置", "009020033710"), @"','ggsz','','xtcs');			
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("绩效管理", "009020033652"), @"','jxgl','','xtcs');			
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("组织规划", "009020033711"), @"','zzgh','','xtcs');			
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("职员管理", "009020033671"), @"','zygl','','xtcs');			
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("招聘管理", "009020033712"), @"','zpgl','','xtcs');			
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("考勤管理", "009020033656"), @"','kqgl','','xtcs');			
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("薪资参数", "009020033713"), @"','xzcs','','xtcs');	
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("薪资规则", "009020033718"), @"','xzgz','','xtcs');	
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("查询报表", "009020033720"), @"','bbtyfl','','xtcs');
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("我的工作台", "009020033723"), @"','workshop','','xtcs');
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("系统参数升级", "009020033719"), @"','xtcssj','','xtcs');
							content=content+addSubTitle(sortIndex,'", HRResource.GetResource("用户与权限", "009020033724"), @"','用户与权限','','stsz');
                                content=content+addSubItem(sortIndex,'", HRResource.GetResource("用户管理", "009020033679"), @"','yhgl','','用户与权限');	
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("功能操作权限", "009020033714"), @"','gnczqx','','用户与权限');	
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("数据操作权限", "009020033715"), @"','sjczqx','','用户与权限');	
							content=content+addSubTitle(sortIndex,'", HRResource.GetResource("工作流设置", "009020033680"), @"','工作流设置','','stsz');		
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("业务类型管理", "009020033716"), @"','ywlxgl','','工作流设置');	
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("工作流管理", "009020033717"), @"','gzlgl','','工作流设置');	
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("工作流审批代理", "009020058537"), @"','WfProxy','','工作流设置');
							content=content+addItem(sortIndex,'", HRResource.GetResource("数据备份", "009020033681"), @"','sjbf','','stsz');
							content=content+addItem(sortIndex,'", HRResource.GetResource("日志管理", "009020033682"), @"','rzgl','','stsz');
							content=content+addItem(sortIndex,'", HRResource.GetResource("自定义报表", "009020033683"), @"','zdybb','','stsz');
							content=content+addItem(sortIndex,'", HRResource.GetResource("自定义套打", "009020033684"), @"','zdytd','','stsz');
							content=content+addSubTitle(sortIndex,'", HRResource.GetResource("统计指标设置", "009020033701"), @"','HR统计指标设置','','stsz');
							content=content+addSubItem(sortIndex,'", HRResource.GetResource("指标项设置", "009020033702"), @"','zbxsz','','HR统计指标设置');			
							content=content+addSubItem(sortIndex,'", HRResource.GetResource("指标项分配方案", "009020033703"), @"','zbxfpfa','','HR统计指标设置');		
							content=content+addSubItem(sortIndex,'", HRResource.GetResource("指标项授权", "009020033704"), @"','zbxsq','','HR统计指标设置');						
							content=content+addItem(sortIndex,'", HRResource.GetResource("邮件报表设置", "009020033699"), @"','yjbbsz','','stsz');
							content=content+addItem(sortIndex,'", HRResource.GetResource("控制中心设置", "009020033721"), @"','cc','','stsz');
							");
            // The same kind of section for every other administrator. It has a shorter list: no
            // system parameters, data backup, statistics or mail report entries.
            string menuForHRAdmin = string.Concat(
                            @"
							sortIndex=sortIndex+1;
							content=content+addTitle(sortIndex,'", HRResource.GetResource("系统设置", "009020033677"), @"','stsz','');
							content=content+addSubTitle(sortIndex,'", HRResource.GetResource("用户与权限", "009020033724"), @"','用户与权限','','stsz');
                                content=content+addSubItem(sortIndex,'", HRResource.GetResource("用户管理", "009020033679"), @"','yhgl','','用户与权限');
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("功能操作权限", "009020033714"), @"','gnczqx','','用户与权限');	
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("数据操作权限", "009020033715"), @"','sjczqx','','用户与权限');
							content=content+addSubTitle(sortIndex,'", HRResource.GetResource("工作流设置", "009020033680"), @"','工作流设置','','stsz');		
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("业务类型管理", "009020033716"), @"','ywlxgl','','工作流设置');	
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("工作流管理", "009020033717"), @"','gzlgl','','工作流设置');	
								content=content+addSubItem(sortIndex,'", HRResource.GetResource("工作流审批代理", "009020058537"), @"','WfProxy','','工作流设置');
							//content=content+addItem(sortIndex,'", HRResource.GetResource("日志管理", "009020033682"), @"','日志管理','','stsz');
							content=content+addItem(sortIndex,'", HRResource.GetResource("自定义报表", "009020033683"), @"','zdybb','','stsz');
							content=content+addItem(sortIndex,'", HRResource.GetResource("自定义套打", "009020033684"), @"','zdytd','','stsz');
							content=content+addItem(sortIndex,'", HRResource.GetResource("控制中心设置", "009020033721"), @"','cc','','stsz');
							");

            // The title ID is a fixed string, and the init items below name it as their parent.
            string titleResource = HRResource.GetResource("初始化设置", "009020033676");
            StringBuilder strbuilder = new StringBuilder();
            strbuilder.Append(@"
									content='';
									sortIndex=sortIndex+1;
									content=content+addTitle(sortIndex,'" + titleResource + "','初始化设置','');");

            // Compared after ToLower, so any letter case of the name administrator takes this
            // branch.
            if (userName.ToLower() == "administrator") {
                DataTable administatorInitMenu = RightGroup.GetPermissions(new Guid("{B17AE4A3-132E-440D-AB57-24104CBB6615}"));
                foreach (DataRow dr in administatorInitMenu.Rows) {
                    // The cast needs treelevel to be stored as a boxed int. Rows at level 1 are
                    // skipped, so only the items under the title are emitted.
                    if ((int)dr["treelevel"] != 1) {
                        strbuilder.Append(@"
								content=content+addItem(sortIndex,'");
                        strbuilder.Append(dr[menuNameField].ToString());
                        strbuilder.Append("','");
                        strbuilder.Append(dr["id"].ToString());
                        strbuilder.Append(string.Format("','','{0}');", "初始化设置"));
                    }
                }
                strbuilder.Append(menuForAdmin);
            } else {
                DataTable hradminInitMenu = RightGroup.GetPermissions(new Guid("{371B2B86-53DE-41CA-B4AE-36D976EADDFC}"));
                foreach (DataRow dr in hradminInitMenu.Rows) {
                    // Besides skipping level-1 rows, this branch leaves out one specific ID and
                    // trims the names, unlike the administrator branch.
                    if ((int)dr["treelevel"] != 1 && dr["ID"].ToString().ToUpper() != "55B31ED1-7D0F-4C49-B2B8-49C709BB2F4A") {
                        strbuilder.Append(@"
								content=content+addItem(sortIndex,'");
                        strbuilder.Append(dr[menuNameField].ToString().Trim());
                        strbuilder.Append("','");
                        strbuilder.Append(dr["id"].ToString());
                        strbuilder.Append(string.Format("','','{0}');", "初始化设置"));
                    }
                }
                strbuilder.Append(menuForHRAdmin);
            }
            return strbuilder.ToString();
        }
        /// <summary>
        /// Emits the children of one top-level entry. A child that has its own children becomes
        /// addSubTitle, and BuildThirdLevelMenu lists its children as sub-items. A childless child
        /// becomes addItem, except one ID that gets a sub-title with four fixed sub-items.
        /// </summary>
        private void BuildSecondLevelMenuForEmployee(DataTable dt, string menuParentID, StringBuilder strbuilder, string menuNameField
            , RightGroupClass groupType) {
            //员工和管理员的二级菜单不一致，所以拆开两个方法

            DataRow[] rows = dt.Select("ParentId = '" + menuParentID + "'");
            string desc = string.Empty;
            foreach (DataRow dr in rows) {
                string id = dr["ID"].ToString();
                desc = dr[menuNameField].ToString();
                // This row's title switches to the resource text only for manager and CEO group
                // members; everyone else sees the column value.
                if (id.ToUpper() == "E052DD2B-964C-46F8-A855-A4EADBDEB000")//绩效管理
                {
                    if (groupType == RightGroupClass.SalaryManager
                        || groupType == RightGroupClass.CEO) {
                        desc = HRResource.GetResource("绩效管理", "009020033652");
                    }
                }
                // Each child triggers another Select on the whole table, so the cost grows with
                // the number of children times the table size.
                DataRow[] r = dt.Select("ParentId = '" + id + "'");
                if (r != null && r.Length > 0) {

                    strbuilder.Append(@"
								content=content+addSubTitle(sortIndex,'");
                    strbuilder.Append(desc);
                    strbuilder.Append("','");
                    strbuilder.Append(id);
                    strbuilder.Append(string.Format("','','{0}');", menuParentID));
                    BuildThirdLevelMenu(r, strbuilder, menuNameField);
                } else {
                    // This childless row still gets a sub-title, with four sub-items whose IDs are
                    // the literals HRIndex, MyGroup, CommonReport and CommonFunction and whose
                    // parent is this row's ID.
                    if (id.ToUpper() == "2D5ED1DD-13EC-4A99-937C-C73C0323E79C")//统计表
                    {
                        strbuilder.Append(@"				
								content=content+addSubTitle(sortIndex,'");
                        strbuilder.Append(desc);
                        strbuilder.Append("','");
                        strbuilder.Append(id);
                        strbuilder.Append(string.Format("','','{0}');", menuParentID));
                        strbuilder.Append(@"
								content=content+addSubItem(sortIndex,'");
                        strbuilder.Append(HRResource.GetResource("HR统计指标", "009020033705"));
                        strbuilder.Append("','");
                        strbuilder.Append("HRIndex");
                        strbuilder.Append(string.Format("','','{0}');", id));
                        strbuilder.Append(@"
								content=content+addSubItem(sortIndex,'");
                        strbuilder.Append(HRResource.GetResource("我的团队", "009020033706"));
                        strbuilder.Append("','");
                        strbuilder.Append("MyGroup");
                        strbuilder.Append(string.Format("','','{0}');", id));
                        strbuilder.Append(@"
								content=content+addSubItem(sortIndex,'");
                        strbuilder.Append(HRResource.GetResource("常用报表", "009020033707"));
                        strbuilder.Append("','");
                        strbuilder.Append("CommonReport");
                        strbuilder.Append(string.Format("','','{0}');", id));
                        strbuilder.Append(@"
								content=content+addSubItem(sortIndex,'");
                        strbuilder.Append(HRResource.GetResource("常用功能", "009020033708"));
                        strbuilder.Append("','");
                        strbuilder.Append("CommonFunction");
                        strbuilder.Append(string.Format("','','{0}');", id));
                    } else {
                        strbuilder.Append(@"
								content=content+addItem(sortIndex,'");

                        strbuilder.Append(desc);
                        strbuilder.Append("','");
                        strbuilder.Append(id);
                        strbuilder.Append(string.Format("','','{0}');", menuParentID));
                    }
                }

            }
        }
        /// <summary>
        /// Writes each given row as addSubItem, with the row's own parentid as the parent argument.
        /// It does not look further down, so rows below the third level are never emitted.
        /// </summary>
        private void BuildThirdLevelMenu(DataRow[] rows, StringBuilder strbuilder, string menuNameField) {
            foreach (DataRow dr in rows) {
                strbuilder.Append(@"
								content=content+addSubItem(sortIndex,'");
                strbuilder.Append(dr[menuNameField].ToString());
                strbuilder.Append("','");
                strbuilder.Append(dr["ID"].ToString());
                strbuilder.Append(string.Format("','','{0}');", dr["parentid"].ToString()));
            }
        }
        /// <summary>
        /// Does the same as the employee helper but with no group-based renaming and no special
        /// row, so a childless child is always a plain addItem.
        /// </summary>
        private void BuildSecondLevelMenuForCCUser(DataTable dt, string menuParentID, StringBuilder strbuilder, string menuNameField) {
            DataRow[] rows = dt.Select("ParentId = '" + menuParentID + "'");
            string desc = string.Empty;
            foreach (DataRow dr in rows) {
                string id = dr["ID"].ToString();
                desc = dr[menuNameField].ToString();
                DataRow[] r = dt.Select("ParentId = '" + id + "'");
                if (r != null && r.Length > 0) {

                    strbuilder.Append(@"
								content=content+addSubTitle(sortIndex,'");
                    strbuilder.Append(desc);
                    strbuilder.Append("','");
                    strbuilder.Append(id);
                    strbuilder.Append(string.Format("','','{0}');", menuParentID));
                    BuildThirdLevelMenu(r, strbuilder, menuNameField);
                } else {
                    strbuilder.Append(@"
							content=content+addItem(sortIndex,'");
                    strbuilder.Append(desc);
                    strbuilder.Append("','");
                    strbuilder.Append(id);
                    strbuilder.Append(string.Format("','','{0}');", menuParentID));
                }
            }
        }
        /// <summary>
        /// Starts true and is cleared in Page_Load for any user that is not an employee.
        /// </summary>
        protected bool IsEmpUser = true;

        /// <summary>
        /// Kept in ViewState so the value set on the first request survives postbacks; it reads as
        /// an empty string until it is set.
        /// </summary>
        protected string ResLanguage {
            get {
                if (ViewState["ResLanguage"] == null) {
                    return string.Empty;
                }
                return ViewState["ResLanguage"].ToString();
            }
            set {
                ViewState["ResLanguage"] = value;
            }
        }

        /// <summary>
        /// Maps the session language to a short code. "zh-cht" gives cht and "en" gives en. A
        /// missing value or anything else, "en-us" included, gives chs. The value is lower-cased
        /// first, so "ZH-CHT" also gives cht.
        /// </summary>
        private string GetResLanguage() {
            if (Session["CurrentLanguage"] == null) {
                return "chs";
            }
            string myLocal = Session["CurrentLanguage"].ToString().ToLower();
            switch (myLocal) {
                case "zh-cht":
                    return "cht";
                case "en":
                    return "en";
                default:
                    return "chs";
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Calls InitializeComponent before base.OnInit, so the Load handler is wired before the
        /// page's load phase begins.
        /// </summary>
        override protected void OnInit(EventArgs e) {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            Response.Cache.SetNoStore();
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

    }
}
