/*
 * Answers small client-side requests: Page_Load reads the "source" request value, hands it to one
 * private helper, and writes that helper's string as the entire response body before ending the
 * response. Helpers read query, form or posted XML values together with Session state. Several of
 * them store values in Session (F7 conditions and project XML, report filter schemas, the current
 * menu, the system key), so their effect lasts into later requests of the same session. Results
 * are plain strings such as "true"/"false", "1"/"0", a message or a delimited list. Sources that
 * match no case produce an empty body.
 */
#region

using System;
using System.Data;
using System.Web;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.BusinessFacade.FlowChart;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.Library;
using Kingdee.ERP.HRMS.BusinessFacade.PowerSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.ERP.HRMS.WebUI;
using ReportSystem = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;

#endregion

namespace HRWebUI.Public
{
    /// <summary>
    /// Nothing is kept in instance fields between requests; all state that must outlive one request
    /// goes through Session or the business facade calls.
    /// </summary>
    public class ClientGetData : Kingdee.HR.Base.KDBasePage
    {
        #region Override Methods -- OnInit,InitializeComponent

        /// <summary>
        /// InitializeComponent attaches Page_Load before the base class runs its own
        /// initialization, so the handler is in place well before the Load event is raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Page_Load is the page's only event handler; without this subscription no request would
        /// be answered and the page would render its markup instead.
        /// </summary>
        private void InitializeComponent()
        {
            Load += new EventHandler(Page_Load);
        }

        #endregion

        #region 页面初始化
        private void Page_Load(object sender, EventArgs e)
        {
            PrepareResources(typeof(ClientGetData));
            // Starting from an empty string means helpers that return nothing (SaveMenuId,
            // SetF7ConditionSource, SetStraightSchema), and any unknown or missing source, still
            // write an empty body rather than null.
            string returnStr = string.Empty;
            // The id returned here is handed back to LogEnd after the switch so that both log
            // calls refer to the same request.
            int logId = K3Log.LogStart(this);
            // Request[...] searches query string, form, cookies and server variables in turn.
            // Matching is exact and case-sensitive, so "clear" and "BuildReportFilter" must be
            // sent with exactly this casing; a null source matches no case.
            switch (Request["source"])
            {
                // 客户端操作
                case "clear":
                    returnStr = ClearWorkstation();
                    break;
                case "setpaworkstation":
                    returnStr = SetPaWorkstation();
                    break;
                case "schema":
                    string schemaid = Request["schemaid"];
                    string userid = Request["userid"];
                    // The boolean result is sent as the literal text "true" or "false", which is
                    // what the client script compares against.
                    if (ReportSystem.FilterSchema.CanBeDelete(schemaid, userid))
                    {
                        returnStr = "true";
                    }
                    else
                    {
                        returnStr = "false";
                    }
                    break;
                case "hasreciver":
                    string schemeid = Request["schemeid"];
                    // Same "true"/"false" text encoding as the schema case, here for whether the
                    // mail scheme has a receiver.
                    if (ReportSystem.HRIndexMailSetting.IsHasReciver(schemeid))
                    {
                        returnStr = "true";
                    }
                    else
                    {
                        returnStr = "false";
                    }
                    break;
                case "BuildReportFilter":
                    returnStr = BuildReportFilter();
                    break;
                case "setsessionf7projectdoc":
                    returnStr = SetSession_F7ProjectDoc();
                    break;
                case "setsessionf7unitobjective":
                    returnStr = SetSession_f7sqlwhere_f7sqlconditionfields();
                    break;
                case "GetResources":
                    string resourceid = Request["resourceid"];
                    returnStr = GetResources(resourceid);
                    break;
                case "SaveMenuId":
                    setCurrentMenuSession();
                    break;
                case "GetSystemMenu":
                    // menuId must be present and hold a GUID string; Trim runs on it directly and
                    // GetReleasedChart parses it with new Guid, so a missing or malformed value
                    // throws instead of returning "false".
                    if (GetReleasedChart(Request["menuId"].Trim()))
                    {
                        returnStr = "true";
                    }
                    else
                    {
                        returnStr = "false";
                    }
                    break;
                case "SetF7ConditionSource":
                    SetF7ConditionSource();
                    break;
                case "getlicensecompany":
                    returnStr = GetLicenseCompany();
                    break;
                case "checklicfile":
                    returnStr = CheckLicenseFile(Request["language"]);
                    break;
                case "SetStraightSchema":
                    SetStraightSchema();
                    break;
                case "GetLoginInfo":
                    returnStr = GetHRClientLoginInfo();
                    break;
                case "GetClickOnceURL":
                    returnStr = GetHRClientClickOnceURL();
                    break;
                case "GetHelpMenuID":
                    returnStr = GetHelpMenuID();
                    break;
                case "GetUserGroupType":
                    returnStr = GetUserGroupType();
                    break;
                case "ISHRLongin":
                    returnStr = ISHRLongin();
                    break;
                case "GetEmployeeContract":
                    returnStr = GetEmployeeContract();
                    break;
                case "GetServerUrl":
                    returnStr = GetServerUrl();
                    break;
                case "isAllowDelScheme":
                    returnStr = AllowDelScheme();
                    break;
                case "GetVersionInfo":
                    // The version setting is cast to int, so the client receives its numeric value
                    // as decimal text rather than the enum member's name.
                    returnStr =string.Format("{0}", ((int)HRMSRuntime.DbSetting.K3Version).ToString());
                    break;
               
            }
            K3Log.LogEnd(logId, 0);
            // Clear drops anything already buffered, so the body holds only returnStr.
            // Response.End then stops page processing, which keeps the .aspx markup from being
            // rendered after the value.
            Response.Clear();
            Response.Write(returnStr);            
            Response.End();
        }
        #endregion

        #region 是否允许删除
        /// <summary>
        /// An empty string means deletion is allowed; a non-empty string is the localized message
        /// to show. Only the "patypescheme" type (compared in lower case) is actually checked, and
        /// every other type returns empty. reportType must be present, because ToLower is called on
        /// it, and schemaid must be a GUID string.
        /// </summary>
        private string AllowDelScheme()
        {
            string msg = "";
            string schemaID = Request.QueryString["schemaid"];
            string reportType = Request.QueryString["reportType"];
            switch (reportType.ToLower())
            {
                case "patypescheme":
                    var scheme = new PaTypeSchemeXml();
                    bool allowdel = scheme.IsAllowDelScheme(new Guid(schemaID));
                    // The message is filled only when the scheme reports itself as not deletable,
                    // so a deletable scheme leaves msg empty.
                    if (allowdel == false)
                    {
                        msg = HRResource.GetResource("该方案已被使用，不能删除！", "009020053237");
                    }
                    break;
                default:
                    msg = "";
                    break;
            }
            return msg;
        }
        #endregion
        #region 根据用户获取员工合同
        /// <summary>
        /// Returns "true" only when all of these hold: a connection string is in Session,
        /// EmployeeContractID is a non-empty GUID string, the contract has a non-empty
        /// ContractFile, and the accessory built from that value reports IsExists. Any other
        /// combination falls through to "false".
        /// </summary>
        private string GetEmployeeContract()
        {
            // Without a session connection string nothing can be loaded, so the method answers
            // "false" at once.
            string conn = Session["ConnectionString"] == null ? null : Session["ConnectionString"].ToString();
            if (conn == null)
            {
                return "false";
            }
            if (Request.QueryString["EmployeeContractID"] != null && Request.QueryString["EmployeeContractID"] != string.Empty)
            {
                Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Contract contract = new Kingdee.ERP.HRMS.BusinessFacade.
                    HumanSystem.Contract(new Guid(Request.QueryString["EmployeeContractID"]), conn);
                if (contract != null && contract.ContractFile != "")
                {
                    // ContractFile holds the accessory's id as text; it is parsed as a GUID, so a
                    // non-empty value that is not a GUID throws here.
                    Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.ContractAccessory contractAcce = new Kingdee.ERP.HRMS.BusinessFacade.
                        HumanSystem.ContractAccessory(new Guid(contract.ContractFile), conn);
                    if (contractAcce.IsExists == true)
                    {
                        return "true";
                    }
                }
            }
            return "false";
        }
        #endregion
        #region 判断是否是HR整合环境
        /// <summary>
        /// Answers "false" only when Session["LoginSystemNumber"] is set and equals the one
        /// LoginSystemEnum member tested here. A missing session value, or any other member, gives
        /// "true".
        /// </summary>
        private string ISHRLongin()
        {
            if (Session["LoginSystemNumber"]!=null)
            {
                if ((LoginSystemEnum)Session["LoginSystemNumber"] ==LoginSystemEnum.K3HR)
                {
                    return "false";
                }
            }
            return "true";
        }
        #endregion
        #region 判断是从属于ceo，还是hrm，还是myself
        /// <summary>
        /// 判断是从ceo，还是hr，还是myself菜单数来
        /// </summary>
        /// <returns></returns>
        private string GetUserGroupType()
        {
            // With no current employee the method returns "-1". Otherwise the employee's right
            // group decides the answer: the CEO group gives "ceo", the HRM group gives "jlr", and
            // every other group gives "my".
            Employee employee = WebUtils.CurrentEmployee;
            if (employee != null)
            {
                RightGroupClass rightGroup = RightGroup.GetEmployeeGroups(employee.ID);
                if (rightGroup == RightGroupClass.CeoGroup)
                {
                    return "ceo";
                }
                if (rightGroup == RightGroupClass.HrmGroup)
                {
                    return "jlr";
                }
                return "my";
            }
            return "-1";
        }
        #endregion
        #region 获得帮助菜单ID
        /// <summary>
        /// 获得帮助菜单ID
        /// </summary>
        /// <returns></returns>
        private string GetHelpMenuID()
        {
            // A missing or empty menuID returns an empty string without calling BaseInfo.
            string menuID = Request["menuID"];
            if (menuID == null || menuID.Length == 0)
            {
                return string.Empty;
            }
            return BaseInfo.GetHelpUrlByMenuId(menuID);
        }
        #endregion
        #region 设置方案是否在员工自助中出现
        /// <summary>
        /// 设置方案是否在员工自助中出现
        /// </summary>
        private void SetStraightSchema()
        {
            // isCheck must equal exactly "true" to select StraightShow; any other value, including
            // a missing one, sets the scheme back to Normal. schemaId and userId must both be GUID
            // strings, or the Guid constructors throw.
            string type = Request["reportType"];
            string userId = Request["userId"];
            string schemaId = Request["schemaId"];
            string checkStr = Request["isCheck"];
                FilterSchema.SetPersonalSchemeType(new Guid(schemaId), new Guid(userId), type, checkStr == "true" ? FilterSchemeType.StraightShow : FilterSchemeType.Normal);
        }
        #endregion

        #region 获取数据的方法

        /// <summary>
        /// resourceid is not used: every call returns the same localized script resource text.
        /// </summary>
        private string GetResources(string resourceid)
        {
            var jsResource = HRResource.GetJSResource("您输入的字符含有非法字符（',?,&,|,<,>），请检查后再提交！", "009020035446");

            return jsResource;
        }
        #region 获取license
        /// <summary>
        /// 获取公司信息
        /// </summary>
        /// <returns></returns>
        private string GetLicenseCompany()
        {
            // Passes through whatever company text LicenseInfo reports, with no change.
            string licensecompany = LicenseInfo.GetLicenseCompany();
            return licensecompany;
        }
        #endregion
        #region [获取内部服务链接]

        /// <summary>
        /// [获取内部服务链接]
        /// </summary>
        /// <returns></returns>
        private string GetServerUrl()
        {
            // Builds "tag^|^date^|^url". tag is "1" only when the registration date is today or
            // later but less than 30 days ahead. For example, a date 10 days ahead gives "1" and
            // one 45 days ahead gives "0". A date that cannot be parsed, or that lies in the past,
            // gives tag "0", the date DateTime.MinValue formatted as "0001-01-01", and the
            // fallback address.
            string firstTag = "0";
            string url = "http://support-portal.example/";
            string serverUrl = string.Empty;
            DateTime regDate;
            LicenseInfo license = new LicenseInfo();
            string stringDate = license.RegDate;
            // TryParse failing and an expired date are handled the same way, so the client cannot
            // tell one case from the other.
            if (!DateTime.TryParse(stringDate, out regDate) || regDate.Date < DateTime.Now.Date)
            {
                regDate = DateTime.MinValue;
                serverUrl = url;
            }
            else
            {
                if (regDate.Date < DateTime.Now.Date.AddDays(30))
                {
                    firstTag = "1";
                }
                // serviceType "2" selects a fixed address. "0" and "1" take the address from
                // LicenseInfo.GetServerUrl and append a loginType parameter. Any other value,
                // including a missing one, ends at the fallback address even though GetServerUrl
                // was already called.
                string type = Request["serviceType"];
                if (type == "2")
                {
                    serverUrl = "http://support-center.example/";
                }
                else
                {
                    string ip = Request.ServerVariables["REMOTE_ADDR"];
                    // Only the non-"2" branch reads CurrentLanguage, so that branch needs the
                    // session language to be set or ToString throws on null.
                    string lang = Session["CurrentLanguage"].ToString();
                    serverUrl = LicenseInfo.GetServerUrl(ip, lang);
                    switch (type)
                    {
                        case "0":
                            serverUrl += "&loginType=KnowledgeBase";
                            break;
                        case "1":
                            serverUrl += "&loginType=Questions";
                            break;
                        default:
                            serverUrl = url;
                            break;
                    }
                }
            }
            // The date part is always formatted as yyyy-MM-dd, so the client can split the result
            // on "^|^" into exactly three fields.
            string result = string.Format("{0}^|^{1}^|^{2}", firstTag, regDate.ToString("yyyy-MM-dd"), serverUrl);
            return result;
        }
        #endregion
        #region 检查服务版单据的过期时间
        /// <summary>
        /// 检查服务版单据的过期时间
        /// </summary>
        /// <param name="sLanguage"></param>
        /// <returns></returns>
        private string CheckLicenseFile(string sLanguage)
        {
            // The language value is passed through unchanged, and the result is returned as
            // received.
            string str = LicenseInfo.CheckLicenseFile(sLanguage);
            return str;
        }
        #endregion
        #region F7人力资源单据拓宽设置session
        /// <summary>
        /// F7人力资源单据拓宽设置session
        /// </summary>
        /// <returns>string</returns>
        private string SetSession_f7sqlwhere_f7sqlconditionfields()
        {
            // Both "select" and "where" must be present, even if empty; if either is missing the
            // method returns "false" and leaves Session untouched.
            string strReturn = "true";
            if (Request["select"] != null && Request["where"] != null)
            {
                string javaScriptWhere = string.Empty;
                if (Request["select"] != null && Request["select"] != string.Empty)
                {
                    // The local names are swapped relative to their contents: the "select" value
                    // ends up in Session["f7sqlconditionfields"] and the "where" value in
                    // Session["f7sqlwhere"]. An empty value stores an empty string.
                    javaScriptWhere = Request["select"].ToString();
                }

                string javaScriptSelect = string.Empty;
                if (Request["where"] != null && Request["where"] != string.Empty)
                {
                    javaScriptSelect = Request["where"].ToString();
                }

                // These are the same two session keys that SetF7ConditionSource writes, so
                // whichever of the two runs last decides their values.
                Session["f7sqlwhere"] = javaScriptSelect;
                Session["f7sqlconditionfields"] = javaScriptWhere;
            }
            else { strReturn = "false"; }
            return strReturn;
        }
        #endregion

        #region F7单据设置session
        /// <summary>
        /// F7单据设置session
        /// </summary>
        /// <returns>string</returns>
        private string SetSession_F7ProjectDoc()
        {
            // Builds an XML document of the form F7Xml/Condition plus F7Xml/Project and stores its
            // root node in Session["F7ProjectDoc"]. Both selecttype and xmlpath must be present
            // (they may be empty); otherwise the method returns "false".
            string returnStr = "true";
            if (Request["selecttype"] != null && Request["xmlpath"] != null)
            {
                XmlDocument sourceXmlDoc = null;
                string F7TableName = string.Empty;
                if (Request["selecttype"] != null && Request["selecttype"] != string.Empty)
                {
                    F7TableName = Request["selecttype"].ToString();
                }

                string path;
                // A non-empty xmlpath is mapped to a server file and loaded. An empty xmlpath
                // leaves sourceXmlDoc null, which switches the source to F7Item below.
                if (Request["xmlpath"] != null && Request["xmlpath"] != string.Empty)
                {
                    path = Server.MapPath(Request["xmlpath"]);
                    sourceXmlDoc = new XmlDocument();
                    sourceXmlDoc.Load(path);
                }

                XmlDocument f7XmlDoc = new XmlDocument();
                XmlElement f7XmlRootElement = f7XmlDoc.CreateElement("F7Xml");
                f7XmlDoc.AppendChild(f7XmlRootElement);
                XmlElement conditionElement = f7XmlDoc.CreateElement("Condition");
                XmlElement projectElement = f7XmlDoc.CreateElement("Project");
                string F7Condition = string.Empty;
                string F7Project = string.Empty;

                XmlNode resultNode = null;
                if (sourceXmlDoc != null)
                {
                    // Each source document must contain a Report element whose currentInfo equals
                    // the current culture name, with Condition and Project children; if any of
                    // these is missing, SelectSingleNode returns null and the next line throws.
                    resultNode = sourceXmlDoc.SelectSingleNode("descendant::Report[@currentInfo='" + HRResource.GetCultureInfo().Name + "']");
                    F7Condition = resultNode.SelectSingleNode("Condition").InnerXml;
                    F7Project = resultNode.SelectSingleNode("Project").InnerXml;
                }
                else
                {
                    // F7Item receives the table name and builds the source document itself when no
                    // file was given.
                    F7Item f7Item = new F7Item();
                    f7Item.TableName = F7TableName;
                    sourceXmlDoc = f7Item.GetXmlDoc();
                    XmlNode f7Node = sourceXmlDoc.SelectSingleNode("descendant::Report[@currentInfo='" + HRResource.GetCultureInfo().Name + "']");
                    F7Condition += f7Node.SelectSingleNode("Condition").InnerXml;
                    F7Project += f7Node.SelectSingleNode("Project").InnerXml;
                }

                // For employee, position and orgunit (compared case-insensitively), that type's
                // own Condition and Project fragments are appended after the base ones. For
                // example, selecttype "Employee" with an empty xmlpath yields the F7Item fragments
                // followed by the F7Employee fragments. Any other table name keeps only the base
                // fragments.
                if (F7TableName.ToLower() == "employee")
                {
                    F7Employee f7Emp = new F7Employee();
                    sourceXmlDoc = f7Emp.GetXmlDoc();
                    XmlNode empNode = sourceXmlDoc.SelectSingleNode("descendant::Report[@currentInfo='" + HRResource.GetCultureInfo().Name + "']");
                    F7Condition += empNode.SelectSingleNode("Condition").InnerXml;
                    F7Project += empNode.SelectSingleNode("Project").InnerXml;
                }
                else if (F7TableName.ToLower() == "position")
                {
                    F7Position f7Pos = new F7Position();
                    sourceXmlDoc = f7Pos.GetXmlDoc();
                    XmlNode posNode = sourceXmlDoc.SelectSingleNode("descendant::Report[@currentInfo='" + HRResource.GetCultureInfo().Name + "']");
                    F7Condition += posNode.SelectSingleNode("Condition").InnerXml;
                    F7Project += posNode.SelectSingleNode("Project").InnerXml;
                }
                else if (F7TableName.ToLower() == "orgunit")
                {
                    F7OrgUnit f7Pos = new F7OrgUnit();
                    sourceXmlDoc = f7Pos.GetXmlDoc();
                    XmlNode posNode = sourceXmlDoc.SelectSingleNode("descendant::Report[@currentInfo='" + HRResource.GetCultureInfo().Name + "']");
                    F7Condition += posNode.SelectSingleNode("Condition").InnerXml;
                    F7Project += posNode.SelectSingleNode("Project").InnerXml;
                }

                // Setting InnerXml parses the joined fragment strings, so each part must be valid
                // XML content or this assignment throws.
                conditionElement.InnerXml = F7Condition;
                projectElement.InnerXml = F7Project;
                f7XmlRootElement.AppendChild(conditionElement);
                f7XmlRootElement.AppendChild(projectElement);

                // This selects the root element itself, so the session value is the F7Xml element,
                // not the document that owns it.
                resultNode = f7XmlDoc.SelectSingleNode("F7Xml");
                Session["F7ProjectDoc"] = resultNode;
            }
            else { returnStr = "false"; }
            return returnStr;
        }
        #endregion

        #region 清除服务版的工作站
        /// <summary>
        /// 清除服务版的工作站
        /// </summary>
        /// <returns></returns>
        private string ClearWorkstation()
        {
            // Any failure, including a missing SystemKey in Session, is caught and reported as
            // "0"; "1" means the Logout call returned without throwing.
            try
            {
                string sSystemKey = Session["SystemKey"].ToString();
                LoginLib login = new LoginLib();
                // The workstation name and system key both come from the current session, so the
                // logout applies to this session's own workstation.
                login.Logout((string)(Session.Contents["Workstation"]), sSystemKey);
                return "1";
            }
            catch
            {
                return "0";
            }
        }
        #endregion

        #region 报表过滤方案构建
        /// <summary>
        /// 报表过滤方案构建
        /// </summary>
        /// <returns></returns>
        private string BuildReportFilter()
        {
            // The request body must be an XML document whose root has these children: type,
            // projectString, conditionString, sortString, highLevelString and statModeString, with
            // all but type URL-encoded. Any parse error, missing element or failure later on
            // returns "0".
            try
            {
                XmlDocument inputData = new XmlDocument();
                // With no XmlResolver, any external entity or DTD reference in the posted body is
                // not fetched while loading.
                inputData.XmlResolver = null;
                inputData.Load(Request.InputStream);

                String reportType = inputData.DocumentElement["type"].InnerText;

                XmlDocument schemaContent = CreateSchemaContent(inputData);

                SchemaSession schemaSession = new SchemaSession();
                schemaSession.SchemaContent = schemaContent;
                // Select, where and order clauses are all derived from the same schema content, so
                // they stay consistent with one another; the advanced where and the statistic text
                // are taken directly from the posted values instead.
                schemaSession.SqlSelect = SchemaConvert.GetSqlSelect(schemaContent);
                schemaSession.SqlWhere = SchemaConvert.GetSqlWhere(schemaContent);
                schemaSession.SqlOrder = SchemaConvert.GetSqlOrder(schemaContent);

                schemaSession.SqlWhereAdvance = Server.UrlDecode(inputData.DocumentElement["highLevelString"].InnerText);
                schemaSession.SqlStatistic = Server.UrlDecode(inputData.DocumentElement["statModeString"].InnerText);

                // The schema session is stored under the posted report type, so a later save for
                // the same type presumably replaces the earlier one; only SaveSchemaSession
                // decides this.
                SchemaSessionFactory.Instance.SaveSchemaSession(reportType, schemaSession);

                return "1";
            }
            catch (Exception)
            {
                return "0";
            }
        }

        /// <summary>
        /// Combines the five decoded posted strings with the FROM table fragment of the report
        /// definition held in Session. The last two arguments are passed as empty strings.
        /// </summary>
        private XmlDocument CreateSchemaContent(XmlDocument doc)
        {
            String projectClass = Server.UrlDecode(doc.DocumentElement["projectString"].InnerText);
            String conditionClass = Server.UrlDecode(doc.DocumentElement["conditionString"].InnerText);
            String sortClass = Server.UrlDecode(doc.DocumentElement["sortString"].InnerText);
            String highLevelString = Server.UrlDecode(doc.DocumentElement["highLevelString"].InnerText);
            String statModeString = Server.UrlDecode(doc.DocumentElement["statModeString"].InnerText);

            String conditionFromNodeValue = "";

            // Session must already hold the report definition as an XmlDocument; when it does not,
            // the exception raised here reaches BuildReportFilter's catch, which returns "0".
            if (Session["ReportFilterDocument"] == null) throw new Exception("the ReportFilterDocument is null");
            XmlDocument reportFilterDocument = (XmlDocument)(Session["ReportFilterDocument"]);
            // Only the first FromTable under ReportList/Report/From is used. If it is absent, the
            // FROM value stays empty rather than failing.
            XmlNode pro = reportFilterDocument.SelectSingleNode("./ReportList/Report/From/FromTable");
            if (pro != null && pro.NodeType == XmlNodeType.Element)
                conditionFromNodeValue = pro.InnerXml;

            XmlDocument schemaContentDoc =
                SchemaFactory.Instance.CreateSchemaContent
                    (projectClass, conditionFromNodeValue, conditionClass, sortClass, highLevelString, statModeString,
                     "",
                     "");
            return schemaContentDoc;
        }
        #endregion

        #region 设置组织单位为人力版工作站
        /// <summary>
        /// 设置组织单位为人力版工作站
        /// </summary>
        /// <returns></returns>
        private string SetPaWorkstation()
        {
            // SystemKey must be in Session or ToString throws, and that exception is not caught
            // here. When the key is already "pa", the method returns an empty string and does no
            // logout.
            string systemKey = Session["SystemKey"].ToString();
            if (systemKey == "pa")
            {
                return "";
            }
            LoginLib login = new LoginLib();
            // The old workstation is logged out under the previous key before the key is switched,
            // so the logout uses the system the workstation was opened for.
            login.Logout((string)(Session.Contents["Workstation"]), systemKey);
            Session["SystemKey"] = "pa";
            return "true";
        }
        #endregion

        #region 保存用户当前选中的菜单
        /// <summary>
        /// 保存用户当前选中的菜单
        /// </summary>
        private void setCurrentMenuSession()
        {
            // The four fixed menu names (HRIndex, MyGroup, CommonReport, CommonFunction) are all
            // stored as one fixed menu id. Any other value, including null, is stored unchanged.
            string menuId = Request["menuId"];
            if (menuId != "HRIndex" && menuId != "MyGroup" && menuId != "CommonReport" && menuId != "CommonFunction")
            {
                Session["CurrentSelectedMenuId"] = menuId;
            }
            else
            {
                Session["CurrentSelectedMenuId"] = "3d183818-b506-4b70-b468-344b07e0a728";
            }
            //记录登陆信息
            string strMenuRelationModule = MyK3FunctionFactory.GetMenuRelationModule(menuId);
            if (strMenuRelationModule != string.Empty)
            {
                string strLoginSucceed = HRResource.GetResource("登录成功", "009020054754");
                Kingdee.K3.HR.Common.Log.LogProxy.Info(strMenuRelationModule, 1, strLoginSucceed);
            }
        }
        #endregion

        #region 获取菜单绘图信息
        /// <summary>
        /// 获取菜单绘图信息
        /// </summary>
        /// <param name="chartId"></param>
        /// <returns></returns>
        private bool GetReleasedChart(string chartId)
        {
            // chartId must be a GUID string; the Guid constructor throws otherwise.
            Guid guid = new Guid(chartId);
            return ModuleFlowChart.HasReleasedChartOfThisModule(guid);
        }
        #endregion

        #region 设置F7条件
        /// <summary>
        /// 设置F7条件
        /// </summary>
        private void SetF7ConditionSource()
        {
            // The body must be XML whose root has F7Condition and F7ConditionFields children.
            // Their text goes into Session["f7sqlwhere"] and Session["f7sqlconditionfields"] in
            // that order, and a missing child throws.
            if (Request.InputStream != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(Request.InputStream);
                string f7Condition = doc.DocumentElement["F7Condition"].InnerText;
                string f7ConditionFields = doc.DocumentElement["F7ConditionFields"].InnerText;
                Session["f7sqlwhere"] = f7Condition;
                Session["f7sqlconditionfields"] = f7ConditionFields;
            }
        }
        #endregion

        #region 获取金蝶人力资源版登陆信息
        /// <summary>
        /// 获取金蝶人力资源版登陆信息
        /// </summary>
        private string GetHRClientLoginInfo()
        {
            // With login mode in Session, builds
            // "ACCOUNT=..&UID=..&PWD=..&LANGUAGE=..&FROM=..&MENUID=..&ACTPWD=..&ISNORMALLOGIN=..".
            // Without it, an empty string is encoded instead. The result passes through
            // LoginLib.Encode and then URL encoding; any exception yields an empty string.
            string returnData = "";
            try
            {
                string ACCOUNT = "ACCOUNT=";
                string UID = "UID=";
                string PWD = "PWD=";
                string LANGUAGE = "LANGUAGE=";
                string FROM = "FROM=";
                // MENUID takes the request value directly, while every other key is filled from
                // Session.
                string MENUID = "MENUID=" + Request["menuID"];
                string ACTPWD = "ACTPWD=";
                string ISNORMALLOGIN = "ISNORMALLOGIN=";
                if (Session["loginmode"] != null)
                {
                    // FROM is "HRPassport" only for the HrPassport login mode; every other mode
                    // reports "OtherSystem".
                    if ((LoginModeEnum)Session["loginmode"] == LoginModeEnum.HrPassport)
                        FROM += "HRPassport";
                    else
                        FROM += "OtherSystem";
                    // Each session value that is missing leaves its key with an empty value, for
                    // example "UID=", so the key order and count stay fixed.
                    if (Session["HrDbID"] != null)
                    {
                        ACCOUNT += Session["HrDbID"].ToString();
                    }
                    if (Session["UserNameForK3"] != null)
                    {
                        UID += Session["UserNameForK3"].ToString();
                    }
                    if (Session["HrUserPassWord"] != null)
                    {
                        PWD += Session["HrUserPassWord"].ToString();
                    }
                    if (Session["CurrentLanguage"] != null)
                    {
                        LANGUAGE += Session["CurrentLanguage"].ToString();
                    }
                    if (Session["ActPassword"] != null)
                    {
                        ACTPWD += Session["ActPassword"].ToString();
                    }
                    if (Session["IsNormalLogin"] != null)
                    {
                        // The boolean flag is written as "1" or "0", not as True or False.
                        ISNORMALLOGIN += (bool)Session["IsNormalLogin"] ? "1" : "0";
                    }
                    returnData = ACCOUNT + "&" + UID + "&" + PWD + "&" + LANGUAGE + "&" + FROM + "&" + MENUID + "&" + ACTPWD + "&" + ISNORMALLOGIN;
                }
                returnData = LoginLib.Encode(returnData);
                returnData = HttpUtility.UrlEncode(returnData);
            }
            catch
            {
                returnData = "";
            }
            return returnData;
        }
        #endregion

        #region 获取金蝶人力资源版的ClickOnce地址
        /// <summary>
        /// 获取金蝶人力资源版的ClickOnce地址
        /// </summary>
        private string GetHRClientClickOnceURL()
        {
            // Looks up the HRCLIENTURL parameter rows and chooses a value in this order: the row
            // for the current user id, then the row for user id 16394, then the table's first row.
            // If nothing is found or an error occurs, a default path under the request host is
            // used.
            string returnData = "";
            try
            {
                BaseInfo baseInfo = new BaseInfo();
                DataTable dt = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.GetUserDataFlowParamValue("HRCLIENTURL");
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataView dv = new DataView(dt);
                    // Session["K3UserID"] must be set. If it is not, ToString throws and the catch
                    // block leaves returnData empty, which leads to the default address.
                    dv.RowFilter = "FUserID='" + Session["K3UserID"].ToString() + "'";
                    if (dv.Count > 0)
                    {
                        returnData = dv[0]["FValue"].ToString();
                    }
                    else
                    {
                        dv.RowFilter = "FUserID=16394";
                        if (dv.Count > 0)
                        {
                            returnData = dv[0]["FValue"].ToString();
                        }
                        else
                        {
                            returnData = dt.Rows[0]["FValue"].ToString();
                        }
                    }

                }
            }
            catch
            {
                returnData = "";
            }
            // An empty result, whether from no rows, an empty value or an exception, becomes the
            // default address built from the current request host.
            if (returnData == "")
            {
                returnData = string.Format("http://{0}/k3hrclient/", Request.Url.Host);
            }
            else
            {
                if (!returnData.ToUpper().StartsWith("HTTP://"))
                {
                    returnData = "http://" + returnData;
                }
                returnData = returnData.TrimEnd(new char[] { '/' }) + "/";
            }


            return returnData;
        }
        #endregion

        #endregion
    }
}
