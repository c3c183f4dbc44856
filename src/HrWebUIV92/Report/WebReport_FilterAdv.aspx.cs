/*
 * Builds the server-side markup for a report's advanced filter page: a condition grid, a default
 * sort list and the user's permitted organization ranges. Page_Load only checks, on the first
 * request, that a connection string is in session. The real work runs when the lbnInit link posts
 * back with the chosen tables, fields and field types in hidden inputs. lbnInit_Click then builds
 * the grid in one of two ways: straight from field type codes for custom SQL, or by matching
 * fields against a per-database hrdb XML dictionary that it regenerates when stale. Results go
 * back through Literal controls, hidden inputs and ViewState.
 */
using System;
using System.IO;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using System.Data.SqlClient;
using System.Runtime.Remoting.Contexts;
using System.Xml;
using KDCommon = Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Common.Exceptions;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.DataAccess.ReportDB;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report
{
    public class WebReport_FilterAdv : Kingdee.HR.Base.KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        /// <summary>
        /// Receives the whole KDGRID condition markup built by init_Condition or
        /// init_CustomCondition.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltBuildCon;
        protected System.Web.UI.WebControls.TextBox txtCompany;
        protected System.Web.UI.WebControls.TextBox txtDept;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbselectdept2;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbselectdept;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdCompanyCode;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDeptCode;
        /// <summary>
        /// Receives the sort Variable elements from GetSortXmlString.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltBuildSort;
        /// <summary>
        /// Set to the client call f_AlertErrorMess(); when regenerating the dictionary XML fails.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;
        protected System.Web.UI.HtmlControls.HtmlInputHidden selectTables;
        /// <summary>
        /// Posted as "codes~names", where each half is a '|'-separated list whose positions line
        /// up.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden selectFields;
        /// <summary>
        /// '|'-separated type codes, read only on the custom SQL path, where "1" is string, "2" and
        /// "3" numeric and "4" date.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdselectFieldTypes;
        /// <summary>
        /// The string "true" selects the custom SQL grid; any other value uses the XML dictionary.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdIsCustomSql;
        protected System.Web.UI.HtmlControls.HtmlInputHidden reportName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden reportID;
        protected System.Web.UI.WebControls.LinkButton lbnInit;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnSure;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnReset;

        #region 基本属性


        /// <summary>
        /// Comma-joined codes of every organization the user may see for this report, kept in
        /// ViewState so it survives postbacks; empty until lbnInit_Click runs.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return ViewState["RangesCode"].ToString();
                }
            }
            set
            {
                ViewState["RangesCode"] = value;
            }
        }

        /// <summary>
        /// Same list as RangesCode but without organizations whose category is Department.
        /// </summary>
        protected string RangesCodeNoDept
        {
            get
            {
                if (ViewState["RangesCodeNoDept"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return ViewState["RangesCodeNoDept"].ToString();
                }
            }
            set
            {
                ViewState["RangesCodeNoDept"] = value;
            }
        }

        #endregion

        /// <summary>
        /// Index 1 of the array from GetDeptComCodeForReport is taken as the company code column.
        /// </summary>
        protected string ConCompanyCode
        {
            get
            {
                return DeptComCode[1];
            }
        }

        /// <summary>
        /// Index 0 of the same array is taken as the department code column.
        /// </summary>
        protected string ConDepartmentCode
        {
            get
            {
                return DeptComCode[0];
            }
        }

        /// <summary>
        /// Cached in a plain field, so it is fetched at most once per request and fetched again on
        /// each new request.
        /// </summary>
        string[] _DeptComCode;
        string[] DeptComCode
        {
            get
            {
                if (_DeptComCode == null)
                {
                    DictReport dict = new DictReport();
                    // The culture name is lower-cased and trimmed before the lookup, so "ZH-CHS "
                    // and "zh-chs" give the same result.
                    _DeptComCode = dict.GetDeptComCodeForReport(this.CultureName.ToLower().Trim());
                }
                return _DeptComCode;
            }
        }
        #region WEB FORM 自动生成

        override protected void OnInit(EventArgs e)
        {
            // Handlers are wired before base.OnInit so that Page_Load and lbnInit_Click are
            // attached before the page raises Load or postback events.
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.lbnInit.Click += new System.EventHandler(this.lbnInit_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            this.btnSure.Text = KDCommon.HRResource.GetResource("确定", "009020033598");
            this.btnReset.Text = KDCommon.HRResource.GetResource("重置", "009020033599");
        }

        #endregion
        #region 事件相关

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(WebReport_FilterAdv));
            MyBanner1.text = KDCommon.HRResource.GetResource("条件过滤", "009020034218");
            if (!IsPostBack)
            {
                // Without a session connection string, init_Condition could not find the database
                // name, so the user is sent to the error page instead.
                if (Session.Contents["ConnectionString"] == null)
                {
                    Response.Redirect("../ErrHandle/HumanSystemError.aspx?ErrMsg=" + Server.HtmlEncode("操作失败！") + "~" + Server.HtmlDecode("数据库连接已断开，请重新连接！"));
                    return;
                }
                // Set to true on the first request and to false once lbnInit_Click has run.
                ViewState["CanDoPostBack"] = true;
            }
        }

        private void lbnInit_Click(object sender, System.EventArgs e)
        {
            ViewState["CanDoPostBack"] = false;
            string fields = selectFields.Value;//UI中获取查询的所有字段
            // A value without '~' leaves one element, and reading index 1 below would then throw.
            string[] _selectFields = fields.Split('~');
            string tables = selectTables.Value;//UI中获取查询的所有表
            string ssfields = _selectFields[0];//刚获取查询的字段
            string ssfieldname = _selectFields[1];//刚获取查询的字段名
            string ssfieldTypes = hdselectFieldTypes.Value;
            string repID = reportID.Value;
            #region 查询条件
            // Only the exact lower-case string "true" picks the custom path.
            if (hdIsCustomSql.Value == "true")
            {
                init_CustomCondition(ssfields, ssfieldTypes);
            }
            else
            {
                init_Condition(tables, ssfields, ssfieldname);
            }
            #endregion
            #region 排序条件
            ltBuildSort.Text = GetSortXmlString(ssfieldname);
            #region 获取权限机构
            // new Guid throws FormatException if reportID does not hold a valid GUID.
            string[] strPermisCode = WebUtils.GetPermissionCode(new Guid(repID));
            string rangesCode = "";
            string rangesCodeNoDept = "";
            // Example: codes "01" (company) and "0101" (department) give RangesCode "01,0101" and
            // RangesCodeNoDept "01".
            foreach (var item in strPermisCode)
            {
                OrganizationalUnit org = OrganizationalUnit.GetOrganizationalUnit(BaseFramework.ID, item);
                if (org.Category != OrganizationalUnitCategory.Department)
                {
                    if (rangesCodeNoDept != "")
                    {
                        rangesCodeNoDept += ",";
                    }
                    rangesCodeNoDept += item;
                }
                if (rangesCode != "")
                {
                    rangesCode += ",";
                }
                rangesCode += item;
            }
            this.RangesCodeNoDept = rangesCodeNoDept;
            this.RangesCode = rangesCode;//权限机构

            //根据权限机构设置默认部门
            string userName = WebUtils.GetCurrentUserName();
            User user = User.GetUser(userName);
            // Administrators get their first permitted organization as the default department and
            // no company. Other users get their own company and department.
            if (user.UserType == UserTypeEnum.Administrator)
            {
                //如果是系统管理员只获取界面权限机构的第一个
                if (strPermisCode.Length > 0)
                {
                    // With no permission codes, the else branch clears all four controls, so the
                    // dialog opens with no default.
                    OrganizationalUnit dept = OrganizationalUnit.GetOrganizationalUnit(BaseFramework.ID, strPermisCode[0]);
                    this.txtCompany.Text = "";
                    this.hdCompanyCode.Value = "";
                    this.txtDept.Text = dept.Name;
                    this.hdDeptCode.Value = dept.Code;
                }
                else
                {
                    this.txtCompany.Text = "";
                    this.hdCompanyCode.Value = "";
                    this.txtDept.Text = "";
                    this.hdDeptCode.Value = "";
                }
            }
            else
            {
                Company com = user.Owner.Company;
                Department dept = user.Owner.Department;
                // With no company above the user's owner, the owner's own organizational unit is
                // shown as the company.
                if (com != null)
                {
                    this.txtCompany.Text = com.Name;
                    this.hdCompanyCode.Value = com.Code;
                }
                else
                {
                    this.txtCompany.Text = user.Owner.OrganizationalUnit.Name;
                    this.hdCompanyCode.Value = user.Owner.OrganizationalUnit.Code;
                }
                this.txtDept.Text = dept == null ? "" : dept.Name;
                this.hdDeptCode.Value = dept == null ? "" : dept.Code;
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// 根据传入的字段名，得到大部份排序可设置的xml字符串
        /// </summary>
        /// <param name="fields">字符名，用“|”分隔</param>
        /// <returns></returns>
        private string GetSortXmlString(string fields)
        {
            // Example: "Name|Age" yields two ascending Variable elements on table TempTable, one
            // per line. An empty string still yields one element with an empty field.
            StringBuilder xmlBld = new StringBuilder();
            string[] sortFields = fields.Split('|');
            for (int i = 0; i < sortFields.Length; i++)
            {
                // The field is HTML-encoded once and reused for both the field and fieldName
                // attributes.
                string sortField = Server.HtmlEncode(sortFields[i]);
                xmlBld.Append("<Variable table=\"TempTable\" field=\"");
                xmlBld.Append(sortField);
                xmlBld.Append("\" fieldName=\"");
                xmlBld.Append(sortField);
                xmlBld.Append("\" sort=\"ASC\" ></Variable>");
                xmlBld.Append("\n");
            }
            return xmlBld.ToString();
        }

        /// <summary>
        /// 初始化自定义sql查询条件控件树
        /// </summary>
        /// <param name="fields">字段名，用“|”分隔</param>
        /// <param name="fieldTypes">字段类型，用“|”分隔</param>
        private void init_CustomCondition(string fields, string fieldTypes)
        {
            // The lower-cased name drives ConvertToSql, while the grid's cultureName attribute
            // below keeps the original casing.
            string cultureName = CultureName.ToLower();
            string controls = "";

            //创建part1
            controls = @"<?IMPORT NAMESPACE=""KDCTL"" IMPLEMENTATION=""../BehaviorLibrary/KDGRID.htc""><KDCTL:KDGRID id=""QueryCon"" cultureName=""" + CultureName + @"""><Left value="""" /><Left value=""("" /><Left value=""(("" /><Left value=""((("" /><Left value=""(((("" /><Left value=""((((("" /><Right value="""" /><Right value="")"" /><Right value=""))"" /><Right value="")))"" /><Right value=""))))"" /><Right value="")))))"" /><Last text="""" value=""""  /><Last text=""" + ConvertToSql(cultureName, "且") + @""" value=""AND"" /><Last text=""" + ConvertToSql(cultureName, "或") + @"""  value=""OR"" /><Compare type=""Date_Num"" value=""="" text=""="" /><Compare type=""Date_Num"" value=""<>"" text=""<>"" /><Compare type=""Date_Num"" value="">"" text="">"" /><Compare type=""Date_Num"" value=""<"" text=""<"" /><Compare type=""Date_Num"" value="">="" text="">="" /><Compare type=""Date_Num"" value=""<="" text=""<="" /><Compare type=""String"" value=""="" text=""="" /><Compare type=""String"" value=""<>"" text=""<>"" /><Compare type=""String"" value=""like"" text=""" + ConvertToSql(cultureName, "包含") + @""" /><Compare type=""String"" value=""not like "" text=""" + ConvertToSql(cultureName, "不包含") + @""" /><Compare type=""Enum"" value=""="" text=""="" /><Compare type=""Enum"" value=""<>"" text=""<>"" />";

            // An empty Variable always comes first, so the grid's field list starts with a blank
            // choice.
            string chainVariable=@"<Variable fieldId="""" fieldName="""" valueType="""" valueRef="""" />";

            string currency = "";
            string[] fieldsArr = fields.Split('|');
            string[] fieldNamesArr = fieldTypes.Split('|');
            for (int i = 0; i < fieldsArr.Length; i++)
            {
                string filed = fieldsArr[i];
                // Company code, department code, unique-identifier columns and any name containing
                // "ID" are left out of the condition grid.
                if (filed == KDCommon.HRResource.GetResource("公司代码", "009020035052") 
                    || filed == KDCommon.HRResource.GetResource("部门代码", "009020035181")
                    || filed.IndexOf("ID")!=-1
                    || filed.IndexOf(KDCommon.HRResource.GetResource("唯一标识", "009020035198"))!=-1)
                    continue;
                // The type list is indexed by the same position as the field list, so both must
                // have the same number of '|' parts.
                string fieldType=fieldNamesArr[i];
                string fieldText = Server.HtmlEncode(filed);
                switch(fieldType)
                {
                    case "1":
                        chainVariable += @"<Variable fieldId=""" + fieldText + @""" fieldName=""" + fieldText + @""" valueType=""String"" valueRef="""" />";
                        break;
                    case "4":
                        chainVariable += @"<Variable fieldId=""" + fieldText + @""" fieldName=""" + fieldText + @""" valueType=""Date"" valueRef="""" />";
                        break;
                    case "2":
                        chainVariable += @"<Variable fieldId=""" + fieldText + @""" fieldName=""" + fieldText + @""" valueType=""Num"" valueRef="""" />";
                        break;
                    case "3":
                        chainVariable += @"<Variable fieldId=""" + fieldText + @""" fieldName=""" + fieldText + @""" valueType=""Num"" valueRef="""" />";
                        break;
                    // Unknown type codes are skipped, so no Variable is added for that field.
                    default:
                        break;
                }
            }

            //创建part2
            controls = controls + chainVariable + currency + @"  </KDCTL:KDGRID>";

            //创建part3
            ltBuildCon.Text = controls;
        }

        private void init_Condition(string tables, string fields, string fieldname)
        {
            //查询数据库名
            string connString = (string)Session.Contents["ConnectionString"];
            string xmlName = string.Empty;
            string[] conn = connString.Split(';');
            foreach (string line in conn)
            {
                // Takes the value of the first segment containing "Catalog"; "Initial
                // Catalog=HRDB" gives "HRDB", which becomes the prefix of the dictionary file
                // name.
                if (line.IndexOf("Catalog") != -1)
                {
                    xmlName = line.Substring(line.IndexOf("=") + 1).Trim();
                    break;
                }
            }

            string controls;
            string cultureName = CultureName.ToLower();

            //创建part1
            controls = @"<?IMPORT NAMESPACE=""KDCTL"" IMPLEMENTATION=""../BehaviorLibrary/KDGRID.htc""><KDCTL:KDGRID id=""QueryCon"" cultureName=""" + CultureName + @"""><Left value="""" /><Left value=""("" /><Left value=""(("" /><Left value=""((("" /><Left value=""(((("" /><Left value=""((((("" /><Right value="""" /><Right value="")"" /><Right value=""))"" /><Right value="")))"" /><Right value=""))))"" /><Right value="")))))"" /><Last text="""" value=""""  /><Last text=""" + ConvertToSql(cultureName, "且") + @""" value=""AND"" /><Last text=""" + ConvertToSql(cultureName, "或") + @"""  value=""OR"" /><Compare type=""Date_Num"" value=""="" text=""="" /><Compare type=""Date_Num"" value=""<>"" text=""<>"" /><Compare type=""Date_Num"" value="">"" text="">"" /><Compare type=""Date_Num"" value=""<"" text=""<"" /><Compare type=""Date_Num"" value="">="" text="">="" /><Compare type=""Date_Num"" value=""<="" text=""<="" /><Compare type=""String"" value=""="" text=""="" /><Compare type=""String"" value=""<>"" text=""<>"" /><Compare type=""String"" value=""like"" text=""" + ConvertToSql(cultureName, "包含") + @""" /><Compare type=""String"" value=""not like "" text=""" + ConvertToSql(cultureName, "不包含") + @""" /><Compare type=""Enum"" value=""="" text=""="" /><Compare type=""Enum"" value=""<>"" text=""<>"" />";

            string chainVariable=@"<Variable fieldId="""" fieldName="""" valueType="""" valueRef="""" />";

            //创建part2
            string currency = "";
            string[] tablesArr = tables.Split('|');
            string[] fieldsArr = fields.Split('|');
            string[] fieldNamesArr = fieldname.Split('|');
            
            string reportField = "", hrdbPath;
            // Traditional Chinese and English have their own files; every other culture uses
            // hrdb.xml.
            switch (CultureName.ToLower())
            {
                case "zh-cht":
                    hrdbPath = "hrdbCHT.xml";
                    break;
                case "en":
                    hrdbPath = "hrdbEN.xml";
                    break;
                default:
                    hrdbPath = "hrdb.xml";
                    break;
            }
            hrdbPath = Server.MapPath("../XML/" + xmlName + hrdbPath);
            DictReport dict = new DictReport();
            XmlDocument dictDoc = new XmlDocument();
            // With the resolver cleared, no external DTDs or entities are fetched while the
            // dictionary XML is parsed.
            dictDoc.XmlResolver = null;
            string xmlDoc = dict.GetHrdbXml(cultureName);
            dictDoc.LoadXml(xmlDoc);
            DateTime xmlDate = Convert.ToDateTime(dictDoc.SelectSingleNode("//FILE/DATE").InnerText);
            // The files are rebuilt when the culture's file is missing, when DictReport reports a
            // change, or when the date in the dictionary XML differs from the date stored through
            // ReportDB. All three language files are rebuilt together.
            if (!File.Exists(hrdbPath) || dict.Changed || xmlDate != ReportDB.GetXmlDateTime())
            {
                try
                {
                    dict.UpdateHrdbXml("zh-chs", xmlName);
                    dict.UpdateHrdbXml("zh-cht", xmlName);
                    dict.UpdateHrdbXml("en", xmlName);
                    dict.Changed = false;
                }
                catch (BaseDBArgumentNullException)
                {
                    // The client then shows the error alert, and the page goes on to load whatever
                    // file exists.
                    ltscript.Text = "f_AlertErrorMess();";
                }
                catch (Exception)
                {
                    string operationSystem = Environment.OSVersion.ToString().ToUpper();
                    string paths = Server.MapPath("") + "\\XML,";
                    paths = paths + Server.MapPath("") + "\\Report";
                    // On a host whose OS version string contains "NT 5.2", the user is told to
                    // grant write permission on the XML and Report folders and is sent back.
                    // Response.End then stops the page in either case.
                    if (operationSystem.IndexOf("NT 5.2") != -1)
                    {
                        Response.Write("<script>alert('" + string.Format(KDCommon.HRResource.GetResource("请先设置WEB服务器[{0}]目录安全性，给予[Users]用户组[写入]权限！", "009020035214"), paths) + "');window.history.back();</script>");
                    }
                    else
                    {
                        ltscript.Text = "f_AlertErrorMess();";
                    }
                    Response.End();
                }
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // Loaded from disk, so the rebuilt file is used only if UpdateHrdbXml wrote it to this
            // path.
            doc.Load(hrdbPath);

            // Table names are matched by position: index j in this NAME list is assumed to be the
            // same TABLE element as index j in the list selected below.
            XmlNodeList rootNode = doc.SelectNodes("//DATABASE/GROUP/TABLE/NAME");
            for (int i = 0; i < tablesArr.Length; i++)
            {
                for (int j = 0; j < rootNode.Count; j++)
                {
                    if (rootNode[j].InnerText == tablesArr[i])
                    {
                        XmlNodeList nodes = doc.SelectNodes("//DATABASE/GROUP/TABLE");
                        XmlNodeList childName = nodes[j].SelectNodes("FIELD/NAME");
                        XmlNodeList childID = nodes[j].SelectNodes("FIELD/FIELD_NAME");
                        XmlNodeList childType = nodes[j].SelectNodes("FIELD/DATA_TYPE");
                        XmlNodeList childRef = nodes[j].SelectNodes("FIELD/REF_NAME");
                        // Holds the field codes matched for this table, so they can be removed
                        // before the next selected table is searched.
                        reportField = "";
                        for (int k = 0; k < fieldsArr.Length; k++)
                        {
                            for (int m = 0; m < childName.Count; m++)
                            {
                                if (fieldsArr[k] == childID[m].InnerText)
                                {
                                    // Skipped fields are not added to reportField, so they stay in
                                    // the arrays and can match again in a later table.
                                    if (fieldsArr[k] == "CompanyCode" || fieldsArr[k] == "DepartmentCode")
                                        continue;
                                    if (fieldsArr[k].IndexOf("ID") != -1 || fieldsArr[k].IndexOf("FID") != -1)
                                        continue;
                                    // A non-empty REF_NAME makes the condition a picker dialog
                                    // instead of a typed input.
                                    if (childRef[m].InnerText != "")
                                    {
                                        chainVariable += @"<Variable fieldId=""" + childName[m].InnerText;
                                        chainVariable += @""" fieldName=""" + childName[m].InnerText;
                                        chainVariable += @""" valueType=""dialog""";
                                        string[] objString = childRef[m].InnerText.Split('.');
                                        int dWidth = 780, dHeight = 550;
                                        string dFeature = "dialogWidth:" + dWidth + "px;dialogHeight:" + dHeight
                                            + "px;status:no;resizable:yes;scroll:yes";
                                        // A reference with three or more dot-separated parts names
                                        // a public code set, and its third part is the InParam of
                                        // the F7 picker. Any other three-part reference gets a
                                        // dialog variable with no picker attached.
                                        if (objString.Length >= 3)
                                        {
                                            if (objString[0].Trim() == "HR_Base_PublicCode")
                                            {
                                                // Adding the table index j to the element name keeps
                                                // it unique when two tables have a field with the
                                                // same name.
                                                chainVariable += @" valueRef='NewCodeTree_" + childName[m].InnerText + j + @"' />";
                                                string F7Url = @"Public/F7Select.aspx?SelectType=pubcode&AllowMultiSelect=false&" +
                                                    "CustomRootItemData=10&InParam=" + objString[2] +
                                                    "&displayField=&xmlpath=../XMLF7/F7PublicCodeXML.xml";
                                                currency = "<NewCodeTree_" + childName[m].InnerText + j + " url='" + F7Url
                                                    + "' title='Publish Code Tree' feature='" + dFeature + "'></NewCodeTree>";
                                                chainVariable += currency;
                                            }
                                            else
                                            {
                                                chainVariable += " />";
                                            }
                                        }
                                        else
                                        {
                                            // A shorter reference is used as SelectType (first
                                            // part) and displayField (second part) of the F7
                                            // picker.
                                            chainVariable += @" valueRef='OldCodeTree_" + childName[m].InnerText + j + @"' />";
                                            string F7Url = @"Public/F7Select.aspx?SelectType=" + objString[0]
                                                + @"&AllowMultiSelect=false&CustomRootItemData=10&InParam=KD01&displayField="
                                                + objString[1] + @"&xmlpath=";
                                            currency = "<OldCodeTree_" + childName[m].InnerText + j + " url='" + F7Url
                                                + "' title='Code Tree' feature='" + dFeature + "'></OldCodeTree>";
                                            chainVariable += currency;
                                        }
                                    }
                                    else
                                    {
                                        // Typed inputs show the name posted from the client
                                        // (fieldNamesArr), while dialog inputs use the
                                        // dictionary's NAME.
                                        string fieldText = Server.HtmlEncode(fieldNamesArr[k]);
                                        switch (childType[m].InnerText)
                                        {
                                            case "STRING":
                                                chainVariable += @"<Variable fieldId=""" + fieldText;
                                                chainVariable += @""" fieldName=""" + fieldText;
                                                chainVariable += @""" valueType=""String"" valueRef="""" />";
                                                break;
                                            case "DATETIME":
                                                chainVariable += @"<Variable fieldId=""" + fieldText;
                                                chainVariable += @""" fieldName=""" + fieldText;
                                                chainVariable += @""" valueType=""Date"" valueRef="""" />";
                                                break;
                                            case "INTEGER":
                                                chainVariable += @"<Variable fieldId=""" + fieldText;
                                                chainVariable += @""" fieldName=""" + fieldText;
                                                chainVariable += @""" valueType=""Num"" valueRef="""" />";
                                                break;
                                            case "FLOAT":
                                                chainVariable += @"<Variable fieldId=""" + fieldText;
                                                chainVariable += @""" fieldName=""" + fieldText;
                                                chainVariable += @""" valueType=""Num"" valueRef="""" />";
                                                break;
                                        }
                                    }
                                    if (reportField != "")
                                        reportField += ",";
                                    reportField += childID[m].InnerText;
                                }
                            }
                        }

                        // Removing the matched fields stops a later selected table from adding the
                        // same field again.
                        getNewArray(ref fieldsArr, ref fieldNamesArr, reportField);
                    }
                }
            }

            //创建part3
            controls = controls + chainVariable + currency + @"  </KDCTL:KDGRID>";

            //创建part4
            ltBuildCon.Text = controls;
        }

        /// <summary>
        /// Rebuilds both arrays in step, keeping an item and its name only when the code is not in
        /// the comma list. Example: codes "A|B|C" with "A,C" removed leave ["B"]. If everything is
        /// removed, each array becomes a single empty string. An empty removeString leaves both
        /// arrays unchanged.
        /// </summary>
        private void getNewArray(ref string[] array, ref string[] arrayName, string removeString)
        {
            string newStr = "";
            string newStrName = "";
            if (removeString.Length > 0)
            {
                string[] removeArr = removeString.Split(',');
                for (int i = 0; i < array.Length; i++)
                {
                    bool isRemove = false;
                    for (int j = 0; j < removeArr.Length; j++)
                    {
                        if (array[i] == removeArr[j])
                        {
                            isRemove = true;
                            break;
                        }
                    }

                    if (!isRemove)
                    {
                        if (newStr != "")
                        {
                            newStr = newStr + "|";
                            newStrName = newStrName + "|";
                        }
                        newStr = newStr + array[i];
                        newStrName = newStrName + arrayName[i];
                    }
                }
                array = newStr.Split('|');
                arrayName = newStrName.Split('|');
            }
        }

        /// <summary>
        /// For "en", the Chinese labels for and, or, contains and not contains become AND, OR, LIKE
        /// and NOT LIKE, and any other label becomes empty. Every other culture gets the label back
        /// unchanged.
        /// </summary>
        private string ConvertToSql(string language, string name)
        {
            if (language == "en")
            {
                switch (name)
                {
                    case "且":
                        return "AND";
                    case "或":
                        return "OR";
                    case "包含":
                        return "LIKE";
                    case "不包含":
                        return "NOT LIKE";
                    default:
                        return string.Empty;

                }
            }
            else
            {
                return name;
            }
        }

        #endregion
    }
}
