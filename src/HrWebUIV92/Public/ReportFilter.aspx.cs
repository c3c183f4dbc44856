/*
 * Drives a filter page where a user picks, edits and saves named filter schemes for the report or
 * query kind given by the "Type" request value, then submits the chosen conditions. On the first
 * request Page_Load checks Type, sets display flags and a range code, and then calls init_Scheme.
 * init_Scheme builds the scheme list markup, loads the report-definition XML, caches it in
 * Session["ReportFilterDocument"] and fills the condition, sort, project, advanced and statistic
 * sections from it. Button handlers read hidden fields posted by the client and build scheme
 * content through CreateSchemaContent, which needs that cached document. They persist the result
 * through FilterSchema and call init_Scheme again to redraw. Submitting stores the derived select,
 * where and order SQL under the lower-cased type and redirects to the "path" value only when it
 * resolves to the current host.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.Public
{
    /// <summary>
    /// Page state that must survive postbacks (flags, paths, range code, user id) lives in
    /// ViewState-backed properties, while the chosen scheme id travels in the hdSchemeID hidden
    /// field.
    /// </summary>
    public class ReportFilter : KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnPrev;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnSure;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btn_reinstall_1;
        /// <summary>
        /// Holds the current scheme id as Guid text. Empty means no scheme is chosen, and the save
        /// and delete handlers then show an alert instead. dosave treats the Guid.Empty text as
        /// "create a new scheme" rather than "update".
        /// </summary>
        protected HtmlInputHidden hdSchemeID;
        /// <summary>
        /// Text split on '$'. Its first three parts go to CreateSchema and UpdateSchema as the
        /// table arguments, so a value with fewer than three parts makes those handlers throw
        /// IndexOutOfRangeException.
        /// </summary>
        protected HtmlInputHidden constr;
        protected HtmlInputHidden sqlstr;
        /// <summary>
        /// hdSelect, hdSort, hdWhere, hdAdvance and hdStatMode carry URL-encoded markup posted by
        /// the client. CreateSchemaContent and on_Submit decode them with Server.UrlDecode before
        /// use.
        /// </summary>
        protected HtmlInputHidden hdSelect;
        protected HtmlInputHidden hdSort;
        protected HtmlInputHidden hdWhere;
        protected HtmlInputHidden hdAdvance;
        protected HtmlInputHidden hdStatMode;
        /// <summary>
        /// Name of the current scheme, used as the scheme name by the create and update calls.
        /// init_Scheme overwrites it whenever a scheme ends up marked as selected.
        /// </summary>
        protected HtmlInputHidden hdQueryName;
        protected HtmlInputHidden tabIndex;
        protected HtmlInputHidden schemename;
        protected LinkButton lbselectTable;
        protected LinkButton lbsubmit;
        protected LinkButton lbSaveScheme;
        protected LinkButton lbSchemeSelected;
        protected LinkButton lbSchemeDeleted;
        protected LinkButton lbSchemeNew;
        protected LinkButton lbtoexcel;
        protected LinkButton lbChangeName;
        protected LinkButton lbSaveAs;
        protected LinkButton lbSetDefault;
        protected Literal ltBuildCon;
        /// <summary>
        /// Receives the schitem elements built in init_Scheme, with the selected scheme always
        /// inserted first.
        /// </summary>
        protected Literal ltScheme;
        protected Literal ltCondition;
        protected Literal ltSort;
        protected Literal ltProject;
        /// <summary>
        /// Script text emitted to the client. Page_Load blanks it on every request, so an alert set
        /// by one handler is shown only once.
        /// </summary>
        protected Literal ltscript;
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected string onlydefault;
        /// <summary>
        /// Recomputed on every request from Report.IsAllowAssign for the current Type, so it never
        /// carries an old value between postbacks.
        /// </summary>
        public bool isallowassign;
        protected string _useraccount;
        protected CheckBox chkStraight;

        protected bool isReport
        {
            // A missing ViewState entry reads as false, so a request that never set the flag
            // behaves as "not a report".
            get { return ViewState["IsReport"] != null && (bool)ViewState["IsReport"]; }
            set { ViewState["IsReport"] = value; }
        }

        protected bool IsPopWindow
        {
            get { return ViewState["IsPopWindow"] != null && (bool)ViewState["IsPopWindow"]; }
            set { ViewState["IsPopWindow"] = value; }
        }

        protected string ReportUrl
        {
            // Empty string when unset. Init_HighLevel builds the value and appends query parts to
            // it.
            get
            {
                if (ViewState["ReportUrl"] != null)
                    return ViewState["ReportUrl"].ToString();
                else
                    return "";
            }
            set { ViewState["ReportUrl"] = value; }
        }

        protected string OnlyDefault
        {
            get
            {
                if (ViewState["OnlyDefault"] != null)
                    return ViewState["OnlyDefault"].ToString();
                else
                    return "";
            }
            set { ViewState["OnlyDefault"] = value; }
        }

        /// <summary>
        /// 菜单是否需要检查权限，即是否启用“权限控制”功能
        /// </summary>
        public bool IsNeedCheckPermission
        {
            // Read from the request on every access rather than from ViewState. A missing value
            // gives false, and so does an unparsable one, because bool.TryParse writes false on
            // failure: "True" gives true, "yes" gives false.
            get
            {
                bool isNeedCheck = false;
                string temp = base.Request["IsNeedCheckPermission"];

                if (string.IsNullOrEmpty(temp))
                {
                    isNeedCheck = false;
                }
                else
                {
                    bool.TryParse(temp, out isNeedCheck);
                }

                return isNeedCheck;
            }
        }

        protected string HighPath
        {
            // Falls back to ../Welcome.aspx both when the entry is missing and when it holds an
            // empty string. This keeps the advanced-filter link pointing somewhere when
            // Init_HighLevel returned early.
            get
            {
                if (ViewState["HighPath"] != null)
                    if (ViewState["HighPath"].ToString() == "")
                    {
                        return "../Welcome.aspx";
                    }
                    else
                        return ViewState["HighPath"].ToString();
                else
                    return "../Welcome.aspx";
            }
            set { ViewState["HighPath"] = value; }
        }

        protected string StatisticPath
        {
            // Unlike HighPath, only a missing entry falls back to ../Welcome.aspx; an empty string
            // stored here is returned as is.
            get
            {
                if (ViewState["StatisticPath"] != null)
                    return ViewState["StatisticPath"].ToString();
                else
                    return "../Welcome.aspx";
            }
            set { ViewState["StatisticPath"] = value; }
        }

        protected Guid UserId
        {
            // The current user's id is read once and then cached in ViewState. Later reads parse
            // it back from its text form, so postbacks reuse the id from the first request.
            get
            {
                if (ViewState["UserId"] != null)
                    return new Guid(ViewState["UserId"].ToString());
                else
                {
                    Guid tempID = WebUtils.CurrentUser.ID;
                    ViewState["UserId"] = tempID;
                    return tempID;
                }
            }
        }

        /// <summary>
        /// 获取页面展现的形式，normal表示还需要selbreadcrumb显示路径，而dialogbox表示弹出窗口
        /// </summary>
        protected string DisplayType
        {
            // Any non-empty DisplayType value, whatever its content, selects "dialogbox".
            get
            {
                if (Request["DisplayType"] != null &&
                    Request["DisplayType"] != string.Empty)
                {
                    return "dialogbox";
                }
                else
                {
                    return "normal";
                }
            }
        }

        /// <summary>
        /// 记录用户访问方式（个人中心、机构中心）
        /// </summary>
        protected string RangeCode
        {
            // Set once in Page_Load from the user type and kept in ViewState for postbacks. Empty
            // when no branch assigned it.
            get
            {
                if (ViewState["RangeCode"] != null)
                    return ViewState["RangeCode"].ToString();
                else
                    return "";
            }
            set { ViewState["RangeCode"] = value; }
        }

        /// <summary>
        /// 页面初始化，获取方案，并有相应转变。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, EventArgs e)
        {
            // Resources are prepared first because the banner text and exception message below use
            // HRResource lookups.
            PrepareResources(typeof(ReportFilter));
            #region log start
            // The id returned here is closed by LogEnd at the end of Page_Load. An exception
            // thrown in between, such as the missing-Type one, skips that call.
            int logID = SystemManager.K3Log.LogStart(this);
            _useraccount = System.Web.HttpContext.Current.User.Identity.Name;
            #endregion
            string type = "";
            #region Check Request Parameter
            // A missing or empty Type aborts the request. All later code reads Request["Type"]
            // without null checks and relies on this guard.
            if (Request["Type"] == null || Request["Type"] == string.Empty)
            {
                throw new Exception("Type " + HRResource.GetResource("参数不能为空值！", "009020035896"));
            }
            else
            {
                type = Request["Type"];
                string temprepname = "";
                #region 考勤工资报表使用条件过滤
                // The banner title depends on the type, and any type not listed gets the generic
                // query title.
                switch (type)
                {
                    case "PAIEmployeePropRpt":
                        temprepname = HRResource.GetResource("职员薪酬分析表查询", "009020035926");
                        break;
                    case "PAISalaryClassStatRpt":
                        temprepname = HRResource.GetResource("薪酬分类统计表查询", "009020035928"); //薪酬分类统计表查询
                        break;
                    case "PAIUnitGradeRpt":
                        temprepname = HRResource.GetResource("组织单元薪酬分析表查询", "009020035927"); //组织单元薪酬分析表查询
                        break;
                    case "PersinalCalcAttendQuery":
                        temprepname = HRResource.GetResource("考勤明细记录条件过滤", "009020035932"); //考勤明细记录
                        break;
                    default:
                        temprepname = HRResource.GetResource("条件查询", "009020035911");
                        break;
                }
                #endregion
                MyBanner1.text = temprepname;
            }
            ltscript.Text = "";
            #endregion
            // Reset on every request, so OnlyDefault never keeps a value from an earlier postback.
            OnlyDefault = "false";
            isallowassign = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.Report.IsAllowAssign(Request["Type"].ToString());
            #region Init Page
            // Setup runs only on the first request. Postbacks rely on ViewState for the flags, and
            // each button handler calls init_Scheme itself to redraw the scheme list.
            if (!IsPostBack)
            {
                #region 下次自动直接以该方案进入清单选项
                chkStraight.Text = HRResource.GetResource("下次直接以该方案进入清单", "009020035929"); //下次直接以该方案进入清单

                // The "enter the list directly next time" checkbox is shown only for the
                // usermanagefilter type, compared without regard to case.
                if (Request["Type"].ToLower() != "usermanagefilter")
                {
                    chkStraight.Visible = false;
                }
                #endregion
                #region 是否弹出窗口
                // A missing value means pop-up mode. Only "true" or "false" in any case is
                // accepted, and any other value leaves ViewState unset, so IsPopWindow then reads
                // as false.
                if (Request["IsPopWindow"] == null || Request["IsPopWindow"] == "")
                {
                    IsPopWindow = true;
                }
                else if (Request["IsPopWindow"].ToUpper() == "TRUE" || Request["IsPopWindow"].ToUpper() == "FALSE")
                {
                    IsPopWindow = Convert.ToBoolean(Request["IsPopWindow"]);
                }
                #endregion

                #region 是否报表
                User user = WebUtils.CurrentUser;
                UserTypeEnum userType = user.UserType;
                // The current user is read here because both the report flag and the range-code
                // switch below depend on the user type.
                if (Request["IsReport"] == null || Request["IsReport"] == "")
                {
                    isReport = false;
                }
                else if (Request["IsReport"].ToUpper() == "TRUE" || Request["IsReport"].ToUpper() == "FALSE")
                {
                    // Employees are forced out of report mode even when the request asks for it.
                    // Values other than true or false leave the flag unset, which reads as false.
                    isReport = Convert.ToBoolean(Request["IsReport"]);
                    //判断员工是否越权访问（前台越权）
                    if (isReport && userType == UserTypeEnum.Employee)
                    {
                        isReport = false;
                    }
                }
                #endregion

                #region 查询 报表权限控制设置

                // Managers and employees take the permission code of the menu id stored in
                // session, and keep an empty code when none is stored. Administrators get a code
                // from SysManager for their account. Every other user type gets "KD01".
                switch (userType)
                {
                    case UserTypeEnum.Manager:
                    case UserTypeEnum.Employee:

                        if (this.Session["CurrentSelectedMenuId"] != null)
                        {
                            RangeCode = WebUtils.GetPermissionCodeString(new Guid(this.Session["CurrentSelectedMenuId"].ToString()));
                        }
                        break;
                    case UserTypeEnum.Administrator://如果是管理员
                        RangeCode = SysManager.GetRangeCode(_useraccount);
                        break;
                    default:
                        RangeCode = "KD01";
                        break;
                }

                #endregion

                #region 考勤明细是否使用类型视图过滤
                // The session flag is set for two types and explicitly cleared for all others, so
                // a value left by an earlier page does not carry over to this type.
                switch (Request["Type"].ToLower())
                {
                    case "customempdetailinfo":
                    case "reservehumanbaseinfo":
                        Session["SetMultiTableSingletonValue"] = true;
                        break;
                    default:
                        Session["SetMultiTableSingletonValue"] = null;
                        break;
                }
                #endregion
                // For these two types the scheme is preselected from the SchemaId request value.
                // init_Scheme parses it with new Guid, so a malformed value throws FormatException
                // there.
                if (Request["Type"] == "SalaryPointGradeFilter")
                {
                    if (Request["SchemaId"] != null)
                    {
                        hdSchemeID.Value = Request["SchemaId"];
                    }
                }
                if (Request["Type"] == "DPACalc")
                {
                    if (Request["SchemaId"] != null)
                    {
                        hdSchemeID.Value = Request["SchemaId"];
                    }
                }
                init_Scheme();
            }
            #endregion
            #region Log End
            SystemManager.K3Log.LogEnd(logID, 0);
            #endregion
        }

        /// <summary>
        /// 初始化framebase2.ascx用户控制中的方案信息
        /// </summary>
        private void init_Scheme()
        {


            //从框架中获取上次选择的方案，以备管理员还原过滤方案时正确显示方案信息(left.aspx.cs会传当前值)

            Guid schemaid;
            // The checkbox can only be used when a scheme id is present; with no scheme it is
            // cleared and disabled, and the empty Guid matches no listed scheme.
            if (hdSchemeID.Value != "" && hdSchemeID.Value != null)
            {
                schemaid = new Guid(hdSchemeID.Value);
                chkStraight.Enabled = true;
            }
            else
            {
                schemaid = Guid.Empty;
                chkStraight.Checked = false;
                chkStraight.Enabled = false;
            }


            // A scheme id stored in Session["selectedSchema"] overrides the hidden field. The
            // value is used for one redraw only, because it is cleared at the end of this method.
            if (this.Session["selectedSchema"] != null && this.Session["selectedSchema"].ToString() != "")
            {
                schemaid = new Guid(this.Session["selectedSchema"].ToString());
            }
            #region 重新构建方案列表
            StringBuilder sb = new StringBuilder();
            // The loop walks the list backwards. The scheme matching schemaid becomes own; among
            // the remaining public common schemes the one with the lowest index ends up as spec;
            // all others are appended unselected. Example: list [A common, B, C] with schemaid = C
            // gives own = C, markup B, spec = A. The inserts below then yield C (selected), A, B.
            ArrayList list = FilterSchema.ListByUser(UserId, Request["Type"]);
            if (list.Count > 0)
            {
                FilterSchema spec = null;
                FilterSchema own = null;
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    FilterSchema sch = (FilterSchema)list[i];
                    if (schemaid == sch.Id)
                    {
                        own = sch;
                    }
                    else if (sch.SchemeType == FilterSchemeType.PublicCommonScheme)
                    {
                        spec = sch;
                    }
                    else
                    {
                        // Scheme names are attribute-encoded so that a quote in a name cannot end
                        // the title attribute early.
                        sb.Append("<schitem title=\"" + HttpUtility.HtmlAttributeEncode(sch.Name) + "\" eID=\"" + sch.Id + "\" isSelected=\"false\"/>");
                    }
                }
                if (own != null) //如果是由用户选择方案
                {
                    if (spec != null && own.Id != spec.Id)
                    {
                        sb.Insert(0, "<schitem title=\"" + HttpUtility.HtmlAttributeEncode(spec.Name) + "\" eID=\"" + spec.Id + "\" isSelected=\"false\"/>");
                    }
                    // The checkbox reflects whether the chosen scheme is a public personal scheme,
                    // which is how the "enter directly" option is recorded.
                    if (own.SchemeType == FilterSchemeType.PublicPersonScheme)
                    {
                        chkStraight.Checked = true;
                    }
                    else
                    {
                        chkStraight.Checked = false;
                    }

                    sb.Insert(0, "<schitem title=\"" + HttpUtility.HtmlAttributeEncode(own.Name) + "\" eID=\"" + own.Id + "\" isSelected=\"true\"/>");
                    hdQueryName.Value = own.Name;
                    hdSchemeID.Value = own.Id.ToString();
                }
                else if (spec != null)
                {

                    sb.Insert(0, "<schitem title=\"" + HttpUtility.HtmlAttributeEncode(spec.Name) + "\" eID=\"" + spec.Id + "\" isSelected=\"true\"/>");

                    hdQueryName.Value = spec.Name;
                    hdSchemeID.Value = spec.Id.ToString();
                }
            }
            #endregion
            schemename.Value = hdQueryName.Value;
            ltScheme.Text = sb.ToString();

            #region build xml for conditions,sort,project
             // The report-definition XML has three sources. CompetencyMatchReport picks one of two
             // fixed files; an "xmlpath" value loads that file; otherwise FilterXmlDoc builds the
             // document for the type, using the exam type when one is found.
             XmlDocument xmlDoc = null;

            if (Request["Type"] == "CompetencyMatchReport")
            {
                xmlDoc = new XmlDocument();
                // A session choice of "0" loads the default file and any other non-empty value the
                // alternative one. Without a session choice, the stored scheme decides.
                if (this.Session["SelectedShowCompetentcyMatchType"] != null && this.Session["SelectedShowCompetentcyMatchType"].ToString() != "")
                {
                    if (this.Session["SelectedShowCompetentcyMatchType"].ToString() == "0")
                    {
                        xmlDoc.Load(Server.MapPath("../XML/CompetencyMatchReport.xml"));
                    }
                    else
                    {
                        xmlDoc.Load(Server.MapPath("../XML/CompetencyMatchReportOther.xml"));
                    }
                }
                else if (schemaid != Guid.Empty)
                {
                    FilterSchema fs = new FilterSchema(schemaid);
                    string highLevels = fs.HighLevels;
                    // The third '~'-separated part of HighLevels chooses the file: "a~b~1" loads
                    // the alternative file, while "a~b~0", an empty third part or fewer than three
                    // parts load the default.
                    string[] obj_array = highLevels.Split('~');
                    if (obj_array.Length > 2 && obj_array[2] != "")
                    {
                        if (obj_array[2] == "0")
                        {
                            xmlDoc.Load(Server.MapPath("../XML/CompetencyMatchReport.xml"));
                        }
                        else
                        {
                            xmlDoc.Load(Server.MapPath("../XML/CompetencyMatchReportOther.xml"));
                        }
                    }
                    else
                    {
                        xmlDoc.Load(Server.MapPath("../XML/CompetencyMatchReport.xml"));
                    }
                }
                else
                {
                    xmlDoc.Load(Server.MapPath("../XML/CompetencyMatchReport.xml"));
                }
            }

            else if (Request["xmlpath"] != null && Request["xmlpath"]!="")
            {
                string filename = Server.MapPath(Request["xmlpath"]);
                xmlDoc = new XmlDocument();
                // With XmlResolver set to null, Load does not fetch external DTDs or entities
                // referenced by the file.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(filename);
            }
            else
            {
                string examType = getExamType();

                // Exam types "0" and "1" load a scoring-report document tied to a scheme. Any
                // other result, including the empty string returned on failure, uses the plain
                // document for the type.
                if (examType == "0" || examType=="1")//如果是绩效考核方案的时候，判断加载评分报表xml
                {
                    if (hdSchemeID.Value != null && hdSchemeID.Value != "")
                    {
                        // Unless ReLoadMain is set to something other than empty or "False", the
                        // hidden-field scheme id replaces a session-selected id for building the
                        // document.
                        if (Request["ReLoadMain"] == null || Request["ReLoadMain"] == "" || Request["ReLoadMain"] == "False")
                        {
                            schemaid = new Guid(hdSchemeID.Value);
                        }
                    }

                    FilterXmlDoc doc = new FilterXmlDoc(Convert.ToInt32(examType), schemaid);
                    xmlDoc = doc.GetXmlDoc(Request["Type"], _useraccount);
                }
                else
                {
                    FilterXmlDoc doc = new FilterXmlDoc();
                    xmlDoc = doc.GetXmlDoc(Request["Type"], _useraccount);
                }
            }
            // The document is cached in session because CreateSchemaContent needs its FromTable on
            // later postbacks, when this method may not have run.
            this.Session["ReportFilterDocument"] = xmlDoc;
            // Only the Report element whose currentInfo equals the current culture name is used.
            // If none matches, the node is null and Init_Conditions throws NullReferenceException.
            XmlNode xmlElement = xmlDoc.SelectSingleNode(@"descendant::Report[@currentInfo='" + HRResource.GetCultureInfo().Name + "']");
            Init_Conditions(xmlElement);
            Init_Sorts(xmlElement);
            Init_Projects(xmlElement);
            Init_HighLevel(xmlElement);
            // The session scheme is cleared only after all five Init_ calls. Those calls skip
            // appending saved scheme XML while it is set, so a session-chosen scheme shows just
            // the base markup on this redraw.
            Init_StatMode(xmlElement);
            //如果方案变化，清除无效的session方案信息
            if (this.Session["selectedSchema"] != null)
                this.Session["selectedSchema"] = null;
            #endregion
        }

        /// <summary>
        /// 获取考核方案的类型，绩效考核和效能考核xml评分报表不一样
        /// </summary>
        /// <returns></returns>
        private string getExamType()
        {
            // Takes the text after "?ExamType=" in the "path" value. Example:
            // "Score.aspx?ExamType=1" becomes "Score.aspx|1", which splits to "1". A missing path
            // or a missing marker throws inside the try and yields "". A trailing "&x=2" stays in
            // the result, so it then matches neither "0" nor "1".
            string examType = "";
            try
            {
                string strUrl = Request["path"].ToString();
                strUrl = strUrl.Replace("?ExamType=","|");

                string[] arrayUrl = strUrl.Split('|');
                examType = arrayUrl[1].Trim();
            }
            catch
            {
                examType = "";
            }

            // Every call also runs ClearCookie. init_Scheme can call this method twice per redraw,
            // once directly and once through Init_HighLevel.
            ClearCookie();
            return examType;
        }

        private void ClearCookie()
        {
            // Only clear=1 resets Session["ActualHighLevels"] to empty; any other value leaves it
            // alone.
            if (Request["clear"] != null && Request["clear"].ToString() == "1")
            {
                this.Session["ActualHighLevels"] = "";
            }
        }

        private TableRight _tableRightHelper;
        public TableRight TableRightHelper
        {
            get
            {
                // Created on first use and reused for the rest of the request. Without an
                // EmployeeID it is built for Guid.Empty, and a non-Guid EmployeeID makes the Guid
                // constructor throw.
                if (_tableRightHelper == null)
                {
                    if (!string.IsNullOrEmpty(EmployeeID))
                    {
                        _tableRightHelper = new TableRight(new Guid(EmployeeID));
                    }
                    else
                    {
                        _tableRightHelper = new TableRight(Guid.Empty);
                    }
                }
                return _tableRightHelper;
            }
        }

        private FieldRight _fieldRightHelper;
        public FieldRight FieldRightHelper
        {
            get
            {
                // Created lazily for the same employee id as TableRightHelper, so both checks in
                // IsAppend are made for one identity.
                if (_fieldRightHelper == null)
                {
                    if (!string.IsNullOrEmpty(EmployeeID))
                    {
                        _fieldRightHelper = new FieldRight(new Guid(EmployeeID));
                    }
                    else
                    {
                        _fieldRightHelper = new FieldRight(Guid.Empty);
                    }
                }
                return _fieldRightHelper;
            }
        }

        #region for conditions
        /// <summary>
        /// 
        /// </summary>
        /// <param name="xmlElement"></param>
        private void Init_Conditions(XmlNode xmlElement)
        {
            // The base markup comes from the Condition element. When a scheme is current and no
            // session override is pending, the scheme's saved conditions are appended after it.
            XmlNode element = xmlElement.SelectSingleNode(@"Condition");
            string html = element.InnerXml;
            if (hdSchemeID.Value != "" && hdSchemeID.Value != null &&
                this.Session["selectedSchema"] == null)
            {
                FilterSchema sch = new FilterSchema(new Guid(hdSchemeID.Value));
                // For the two attendance query types the scheme checks the system dictionary,
                // which is set before its condition XML is read.
                if (Request["Type"].ToString().Trim() == "PersinalCalcAttendQuery" || Request["Type"].ToString().Trim() == "ATSCollectQuery")
                {
                    sch.IsCheckSysDictionary = true;
                }
                //分析用户权限，组装过滤XML
                if (BaseInfo.IsNeedCheckEmployeeDataRight && IsNeedCheckPermission)
                {
                    StringBuilder strNodes = new StringBuilder();
                    XmlDocument tpdoc = new XmlDocument();
                    // The saved XML holds sibling elements with no single root, so it is wrapped
                    // in <root> to be parsed. A node without a table or field attribute throws
                    // NullReferenceException below.
                    tpdoc.LoadXml(@"<root>" + sch.ConditionsXML + "</root>");
                    string sysTableName;
                    string sysFieldname;
                    foreach (XmlNode node in tpdoc.DocumentElement.ChildNodes)
                    {
                        sysTableName = node.Attributes["table"].Value;
                        sysFieldname = node.Attributes["field"].Value;
                        if (IsAppend(sysTableName, sysFieldname))
                        {
                            strNodes.Append(node.OuterXml);
                        }
                    }
                    html += strNodes.ToString();
                }
                else
                {
                    html += sch.ConditionsXML;
                }
            }
            ltCondition.Text = html;
        }

        /// <summary>
        /// 是否需要拼接包括表的类别加字段的权限，先检查表类别的权限，在检查字段权限
        /// </summary>
        /// <param name="sysTableName">表名</param>
        /// <param name="sysFieldName">字段名</param>
        /// <returns></returns>
        private bool IsAppend(string sysTableName, string sysFieldName)
        {
            // The table's right type is checked first. Complete allows every field and None allows
            // none. For Part, a "table#field" key listed in IsNotNeedToCheckRight is allowed
            // without a field check; otherwise FieldRightHelper decides. Any other right type
            // returns false.
            TableRight.TableRightType tableRightType = TableRightHelper.GetRightType(sysTableName);
            switch (tableRightType)
            {
                case TableRight.TableRightType.Complete:
                    return true;
                case TableRight.TableRightType.None:
                    return false;
                case TableRight.TableRightType.Part:
                    String tmpKey = sysTableName + "#" + sysFieldName;
                    if (ReportXmlDoc.IsNotNeedToCheckRight.ContainsKey(tmpKey))
                    {
                        return true;
                    }
                    if (FieldRightHelper.HasRight(sysTableName, sysFieldName))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
            }
            return false;
        }
        #endregion

        #region for sorts
        /// <summary>
        /// 
        /// </summary>
        /// <param name="xmlElement"></param>
        private void Init_Sorts(XmlNode xmlElement)
        {
            // Same shape as Init_Conditions but for the Sort element and the scheme's SortsXML,
            // with the same permission filtering, written to ltSort.
            XmlNode element = xmlElement.SelectSingleNode(@"Sort");
            string html = element.InnerXml;
            if (hdSchemeID.Value != "" && hdSchemeID.Value != null &&
                this.Session["selectedSchema"] == null)
            {
                FilterSchema sch = new FilterSchema(new Guid(hdSchemeID.Value));
                if (Request["Type"].ToString().Trim() == "PersinalCalcAttendQuery" || Request["Type"].ToString().Trim() == "ATSCollectQuery")
                {
                    sch.IsCheckSysDictionary = true;
                }
                //分析用户权限，组装过滤XML
                if (BaseInfo.IsNeedCheckEmployeeDataRight && IsNeedCheckPermission)
                {
                    StringBuilder strNodes = new StringBuilder();
                    XmlDocument tpdoc = new XmlDocument();
                    tpdoc.LoadXml(@"<root>" + sch.SortsXML + "</root>");
                    string sysTableName;
                    string sysFieldname;
                    foreach (XmlNode node in tpdoc.DocumentElement.ChildNodes)
                    {
                        sysTableName = node.Attributes["table"].Value;
                        sysFieldname = node.Attributes["field"].Value;
                        if (IsAppend(sysTableName, sysFieldname))
                        {
                            strNodes.Append(node.OuterXml);
                        }
                    }
                    html += strNodes.ToString();
                }
                else
                {
                    html += sch.SortsXML;
                }
            }
            ltSort.Text = html;
        }
        #endregion

        #region for projects
        /// <summary>
        /// 
        /// </summary>
        /// <param name="xmlElement"></param>
        private void Init_Projects(XmlNode xmlElement)
        {
            string html = "";
            XmlNode element = xmlElement.SelectSingleNode(@"Project");
            // A Url child switches the project section to an iframe showing that address.
            // Otherwise the base and saved project markup is wrapped in the KDFilterProjects
            // element with the current culture name.
            XmlNode hl_url = element.SelectSingleNode("Url");
            if (hl_url == null)
            {
                html = "<?IMPORT NAMESPACE=\"KDCTL\" IMPLEMENTATION=\"../BehaviorLibrary/KDFilterProjects.htc\">\r\n\t\t\t\t\t\t\t\t" +
                                            "<KDCTL:KDFilterProjects id=\"KDFilterProjects\" cultureName='" +
                                            CultureName + "'>";
                html += element.InnerXml;
                // Saved projects are appended inside the wrapper before the closing tag is added,
                // so filtered nodes stay children of the KDFilterProjects element.
                if (hdSchemeID.Value != "" && hdSchemeID.Value != null &&
                this.Session["selectedSchema"] == null)
                {
                    FilterSchema sch = new FilterSchema(new Guid(hdSchemeID.Value));
                    if (Request["Type"].ToString().Trim() == "PersinalCalcAttendQuery" || Request["Type"].ToString().Trim() == "ATSCollectQuery")
                    {
                        sch.IsCheckSysDictionary = true;
                    }
                    //分析用户权限，组装过滤XML
                    if (BaseInfo.IsNeedCheckEmployeeDataRight && IsNeedCheckPermission)
                    {
                        StringBuilder strNodes = new StringBuilder();
                        XmlDocument tpdoc = new XmlDocument();
                        tpdoc.LoadXml(@"<root>" + sch.ProjectsXML + "</root>");
                        string sysTableName;
                        string sysFieldname;
                        foreach (XmlNode node in tpdoc.DocumentElement.ChildNodes)
                        {
                            sysTableName = node.Attributes["table"].Value;
                            sysFieldname = node.Attributes["field"].Value;
                            if (IsAppend(sysTableName, sysFieldname))
                            {
                                strNodes.Append(node.OuterXml);
                            }
                        }
                        html += strNodes.ToString();
                    }
                    else
                    {
                        html += sch.ProjectsXML;
                    }
                }
                html += "</KDCTL:KDFilterProjects>";
            }
            else
            {
                html = "<iframe id='KDFilterProjects' src='" + hl_url.InnerXml + "' name='frmProject' frameborder=0 width='100%' height='100%' ></iframe>";
            }
            ltProject.Text = html;
        }
        #endregion

        #region for highlevels
        /// <summary>
        /// 
        /// </summary>
        /// <param name="xmlElement"></param>
        private void Init_HighLevel(XmlNode xmlElement)
        {
            XmlNode element = xmlElement.SelectSingleNode(@"HighLevel");
            // Without a HighLevel element or any child, the method returns early and HighPath
            // keeps its fallback page.
            if (element == null || element.ChildNodes.Count == 0)
                return;
            string url = element.ChildNodes[0].InnerText;
            // "?" or "&" is chosen so the extra parameters join an address that may already carry
            // a query. Example: "Adv.aspx" with Type X and scheme S becomes
            // "Adv.aspx?Type=X&SchemaId=S&examType=&xmlpath=".
            if (url.IndexOf("?") < 0)
                url += "?";
            else
                url += "&";

            url = url + "Type=" + Request["Type"] + "&SchemaId=";

            // A "path" value replaces the stored ReportUrl. Without one, the earlier ViewState
            // value is extended with the type and scheme parameters.
            if (Request["path"] != null && Request["path"] != "")
                ReportUrl = Request["path"];
            if (ReportUrl.IndexOf("?") < 0)
                ReportUrl += "?";
            else
                ReportUrl += "&";

            ReportUrl = ReportUrl + "Type=" + Server.UrlEncode(Request["type"]);
            ReportUrl += "&SchemaId=";
            // The scheme id is added only when no session override is pending. Otherwise SchemaId
            // is left empty in both addresses.
            if (hdSchemeID.Value != "" && hdSchemeID.Value != null &&
                this.Session["selectedSchema"] == null)
            {
                url += hdSchemeID.Value;
                ReportUrl += hdSchemeID.Value;
            }
            if (Request["advance"] != null && Request["advance"] != "")
            {
                url = url + "&advance=" + Request["advance"];
            }
            url = url + "&examType=" + getExamType();
            HighPath = url + "&xmlpath=" + Request["xmlpath"];
        }
        #endregion

        #region for statistics
        /// <summary>
        /// 
        /// </summary>
        /// <param name="xmlElement"></param>
        private void Init_StatMode(XmlNode xmlElement)
        {
            XmlNode element = xmlElement.SelectSingleNode(@"StatisticMode");
            // Returns early when StatisticMode is missing, has no child, or holds only whitespace,
            // leaving StatisticPath as it was.
            if (element == null || element.ChildNodes.Count == 0)
                return;
            string url = element.ChildNodes[0].InnerText;
            if (url.Trim() == "")
                return;
            if (url.IndexOf("?") < 0)
                url += "?";
            else
                url += "&";

            // Built like the HighLevel address but without exam type or xmlpath. Example:
            // "Stat.aspx?m=1" becomes "Stat.aspx?m=1&Type=X&SchemaId=S".
            url = url + "Type=" + Request["Type"] + "&SchemaId=";
            if (hdSchemeID.Value != "" && hdSchemeID.Value != null &&
                this.Session["selectedSchema"] == null)
            {
                url += hdSchemeID.Value;
            }
            if (Request["advance"] != null && Request["advance"] != "")
            {
                url = url + "&advance=" + Request["advance"];
            }

            StatisticPath = url;
        }
        #endregion

        #region button events
        /// <summary>
        /// 设置缺省
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_SetDefault(object sender, EventArgs e)
        {
            // Marks the hidden-field scheme as the personal default for this user and type. The
            // scheme list is not redrawn afterwards.
            string queryType = Request["Type"];
            FilterSchema.SetAsPersonalDefault(hdSchemeID.Value, UserID, queryType);
        }

        /// <summary>
        /// 更改方案名称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_ChangeName(object sender, EventArgs e)
        {
            dosave();
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void dosave()
        {
            // Without a chosen scheme, only the alert is queued and nothing is saved.
            if (hdSchemeID.Value == "")
            {
                ltscript.Text = "alert('" + HRResource.GetResource("请选择方案! ", "009020035897") + "');"; //请选择方案!
                return;
            }
            string[] strTables = constr.Value.Split('$');
            XmlDocument document = CreateSchemaContent();
            // Any id other than the Guid.Empty text updates that scheme in place. The Guid.Empty
            // text instead creates a scheme with a fresh id, which is then written back to the
            // hidden field so the redraw selects it.
            if (hdSchemeID.Value != Guid.Empty.ToString())
            {
                FilterSchema.UpdateSchema(new Guid(hdSchemeID.Value),
                                          hdQueryName.Value,
                                          false, false, false,
                                          document.InnerXml,
                                          strTables[0], strTables[1], strTables[2], GetParseSQL());
            }
            else
            {
                string queryName = hdQueryName.Value;
                string queryType = Request["Type"];
                strTables = constr.Value.Split('$');
                Guid schemeID = Guid.NewGuid();
                document = CreateSchemaContent();
                FilterSchema.CreateSchema(schemeID, UserId,
                                          queryName, queryType, false, false, false,
                                          document.InnerXml,
                                          strTables[0], strTables[1], strTables[2],
                                          GetParseSQL());
                hdSchemeID.Value = schemeID.ToString();
            }
            // The redraw reloads the list and all sections from the stored scheme, so the page
            // shows what was actually saved.
            init_Scheme();
        }

        /// <summary>
        /// 另存为
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_SaveAs(object sender, EventArgs e)
        {
            string queryName = hdQueryName.Value;
            string queryType = Request["Type"];
            // A new scheme is created only when this user has no scheme of the same name for this
            // type. Otherwise nothing is saved, but the list is still redrawn.
            if (!FilterSchema.IsExistUserScheme(queryName, new Guid(UserID), queryType))
            {
                string[] strTables = constr.Value.Split('$');
                Guid schemeID = Guid.NewGuid();
                XmlDocument document = CreateSchemaContent();
                FilterSchema.CreateSchema(schemeID, UserId,
                                          queryName, queryType, false, false, false,
                                          document.InnerXml,
                                          strTables[0], strTables[1], strTables[2],
                                          GetParseSQL());
                hdSchemeID.Value = schemeID.ToString();
            }
            init_Scheme();
        }

        /// <summary>
        /// 提交查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void on_Submit(object sender, EventArgs e)
        {
            // Without a "path" value the submit does nothing. Otherwise the posted state is turned
            // into SQL parts and stored before redirecting.
            if (Request["path"] != null && Request["path"] != "")
            {
                string path = Request["path"];
                XmlDocument document = CreateSchemaContent();
                SchemaSession schemaSession = new SchemaSession();
                schemaSession.SchemaContent = document;
                // The select, where and order parts are derived from the built schema content,
                // while the advanced and statistic parts are taken directly from the decoded
                // hidden fields.
                schemaSession.SqlSelect = SchemaConvert.GetSqlSelect(document);
                schemaSession.SqlWhere = SchemaConvert.GetSqlWhere(document);
                schemaSession.SqlOrder = SchemaConvert.GetSqlOrder(document);
                schemaSession.SqlWhereAdvance = Server.UrlDecode(hdAdvance.Value);
                schemaSession.SqlStatistic = Server.UrlDecode(hdStatMode.Value);
                // Stored under the lower-cased type, so the target page has to read it back with
                // the same key.
                SchemaSessionFactory.Instance.SaveSchemaSession(Request["type"].ToLower(), schemaSession);
                if (IsLocalPath(path))
                {
                    // Passing false lets the page lifecycle finish instead of ending the response
                    // at this point.
                    Response.Redirect(path,false);
                }
            }
        }

        private bool IsLocalPath(string path)
        {
            Uri target;
            return Uri.TryCreate(Request.Url, path, out target)
                && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
                && string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 新建方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void on_Scheme_New(object sender, EventArgs e)
        {
            // Always creates a new scheme under the current name, without the duplicate-name check
            // that On_SaveAs makes.
            string queryName = hdQueryName.Value;
            string queryType = Request["Type"];
            string[] strTables = constr.Value.Split('$');
            Guid schemeID = Guid.NewGuid();
            XmlDocument document = CreateSchemaContent();
            FilterSchema.CreateSchema(schemeID, UserId,
                                      queryName, queryType, false, false, false,
                                      document.InnerXml,
                                      strTables[0], strTables[1], strTables[2],
                                      GetParseSQL());
            hdSchemeID.Value = schemeID.ToString();
            init_Scheme();
        }

        /// <summary>
        /// 删除方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void on_SchemeDelete(object sender, EventArgs e)
        {
            if (hdSchemeID.Value == "")
            {
                ltscript.Text = "alert('" + HRResource.GetResource("请选择方案! ", "009020035897") + "');"; //请选择方案!
                return;
            }

            // The hidden field is cleared after dropping the scheme, so the redraw falls back to
            // the public common scheme if one exists.
            FilterSchema.Drop(new Guid(hdSchemeID.Value));
            hdSchemeID.Value = "";
            init_Scheme();
        }

        /// <summary>
        /// 保存方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void on_SchemeSave(object sender, EventArgs e)
        {
            // Updates the current scheme in place. An empty id queues the alert instead of calling
            // UpdateSchema.
            if (hdSchemeID.Value == "")
            {
                ltscript.Text = "alert('" + HRResource.GetResource("请选择方案! ", "009020035897") + "');"; //请选择方案!
                return;
            }
            string[] strTables = constr.Value.Split('$');
            XmlDocument document = CreateSchemaContent();
            FilterSchema.UpdateSchema(new Guid(hdSchemeID.Value),
                                      hdQueryName.Value,
                                      false, false, false,
                                      document.InnerXml,
                                      strTables[0], strTables[1], strTables[2], GetParseSQL());
            init_Scheme();
        }

        /// <summary>
        /// 选择方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void on_Scheme_Selected(object sender, EventArgs e)
        {
            // Only redraws; the scheme used is whatever id the client posted in hdSchemeID or left
            // in Session["selectedSchema"].
            init_Scheme();
        }
        #endregion

        /// <summary>
        /// 创建方案内容
        /// </summary>
        /// <returns></returns>
        private XmlDocument CreateSchemaContent()
        {
            // The hidden fields are decoded here because the client posts them URL-encoded.
            string selectHTML = Server.UrlDecode(hdSelect.Value);
            string whereHTML = Server.UrlDecode(hdWhere.Value);
            string sortHTML = Server.UrlDecode(hdSort.Value);
            string whereAdvanceHTML = Server.UrlDecode(hdAdvance.Value);
            string statisticHTML = Server.UrlDecode(hdStatMode.Value);
            string fromTable = "";
            // The cached document is written by init_Scheme on the first request. If the session
            // has lost it, saving and submitting throw instead of building content without a
            // source table.
            if (this.Session["ReportFilterDocument"] == null)
            {
                throw new Exception("the ReportFilterDocument is null");
            }
            XmlDocument document = (XmlDocument)this.Session["ReportFilterDocument"];
            // The path takes FromTable from the first Report element, not from the culture-matched
            // one used by init_Scheme. A missing node leaves fromTable empty.
            XmlNode node = document.SelectSingleNode(@"./ReportList/Report/From/FromTable");
            if (node != null && node.NodeType == XmlNodeType.Element)
            {
                fromTable = node.InnerXml;
            }
            XmlDocument schema =
                SchemaFactory.Instance.CreateSchemaContent(selectHTML, fromTable, whereHTML, sortHTML, whereAdvanceHTML, statisticHTML, "", "");
            return schema;
        }

        private string GetParseSQL()
        {
            // Only the patypescheme type produces parsed SQL; every other type passes an empty
            // string to the create and update calls.
            string type = Request["Type"].ToLower();
            string sql = "";
            switch (type)
            {
                case "patypescheme":
                    PaTypeSchemeXml paTypeSchemeXml = new PaTypeSchemeXml();
                    sql = paTypeSchemeXml.GetSQLParsed();
                    break;
                default:
                    break;
            }
            return sql;
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit so that the Load handler and button handlers
        /// are wired before those events are raised.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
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
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            lbsubmit.Click += new EventHandler(on_Submit);
            lbSaveScheme.Click += new EventHandler(on_SchemeSave);
            lbSchemeSelected.Click += new EventHandler(on_Scheme_Selected);
            lbSchemeDeleted.Click += new EventHandler(on_SchemeDelete);
            lbSchemeNew.Click += new EventHandler(on_Scheme_New);
            lbChangeName.Click += new EventHandler(On_ChangeName);
            lbSaveAs.Click += new EventHandler(On_SaveAs);
            lbSetDefault.Click += new EventHandler(On_SetDefault);
            btnPrev.Text = HRResource.GetResource("上一步", "009020035924");
            btnSure.Text = HRResource.GetResource("确定", "009020033598");
            btn_reinstall_1.Text = HRResource.GetResource("重置", "009020033599");
        }
        #endregion
    }
}
