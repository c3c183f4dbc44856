/*
 * Answers the page's AJAX requests: Page_Load reads the "source" request value, runs one of three
 * handlers and writes the resulting string as the whole response body. GetFormatXml returns a
 * stored report's contents, type and name joined by "|||". WRFilterAdvInit joins grid markup built
 * by GetConditionStr with sort entries from GetSortXmlString. GetConditionStr reads the database
 * name from the session connection string and loads a per-language field catalog XML. For each
 * requested table it emits one Variable element per matching field, and uses getNewArray so that
 * later tables skip fields that earlier tables already produced.
 */
using System;
using System.Data;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using System.Xml;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.Common;


namespace HrWebUIV92.Report
{
    /// <summary>
    /// 客户端AJAX请求页，处理的请求如下：
    /// 1）请求报表配置XML串
    /// 2）请求高级过滤条件XML串
    /// 3）请求集成用户信息
    /// </summary>
    public class ClientGetData : KDBasePage
    {
        #region 正文
        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(ClientGetData));
            // A missing or unrecognised source value leaves this empty, so the response body is
            // empty.
            string data = "";
            // The Request indexer looks the key up across the query string, form fields, cookies
            // and server variables.
            switch (Request["source"])
            {
                case "GetFormatXml":    //返回易报表配置Xml
                    {
                        string reportId = Request["reportId"];
                        // Yields "" when reportId is null or empty.
                        data = this.GetFormatXml(reportId);
                        break;
                    }
                case "WRFilterAdvInit":
                    {
                        string selectTables = Request["selectTables"];
                        string selectFields = Request["selectFields"];
                        // Both inputs are '|'-separated lists, and the reply is the condition
                        // markup and the sort markup joined by "|||".
                        data = WRFilterAdvInit(selectTables,selectFields);
                        break;
                    }
                case "GetIntegrationUserInfo":
                    {
                        //集成-调用控制台web服务
                        string accountid = Request["accountid"];
                        // The remote method takes a single argument, the account id, passed as the
                        // only element of this array.
                        object[] webserviceParams = new object[1];
                        webserviceParams[0] = accountid;
                        try
                        {
                            // 控制中心的地址取自系统参数（控制中心设置），与集团用户查询页相同
                            string sCenterUrl = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.GetSystemParamValue("HRControlCenter", "WebSiteAddress").Rows[0]["FValue"].ToString();
                            data = (string)WebServiceUtil.InvokeWebservice(sCenterUrl + "/WebServices/ControlCenterService.asmx", "HrWebService",
                                   "ControlCenterService", "GetIntegrationUserInfo", webserviceParams);                            
                            // Callers tell success from failure by the text before the first
                            // "!@!".
                            data = "true!@!" + data;
                        }
                        catch (Exception ex)
                        {
                            // Ampersands and both kinds of quote are stripped from the message, so
                            // can't find "x" becomes cant find x.
                            data = "false!@!" + ex.Message.Replace("&", "").Replace("\"", "").Replace("'", "");                            
                        }
                        break;
                    }
            }
 
            // Clear drops anything already buffered so the body holds only data, and End stops
            // page processing after the write.
            Response.Clear();
            Response.Write(data);
            Response.End();
        }
        #endregion
        #region 逻辑处理
        //根据报表编号得到报表的配置Xml以及报表类型
        private string GetFormatXml(string reportId)
        {
            // new Guid throws FormatException for text that is not a GUID, and that exception is
            // not caught in this method.
            if (reportId!=null&&reportId!="")
            {
                Guid reportPK = new Guid(reportId);
                // Only the first row is read, so the report must exist. An empty table makes
                // Rows[0] throw.
                System.Data.DataTable dt = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetReport(reportPK);
                string configXml = dt.Rows[0]["Contents"].ToString();
                string reportType = dt.Rows[0]["ReportType"].ToString();
                string name = dt.Rows[0]["Name"].ToString();
                // Example: contents "<a/>", type "1", name "Staff" give "<a/>|||1|||Staff".
                string data = configXml+"|||"+reportType+"|||"+name;
                return data;
            }
                return "";
        }

        ///高级过滤页面初始化调用
        private string WRFilterAdvInit(string selectTables,string selectFields)
        {
            //得到查询条件
            string data;
            // Example: selectFields "Name|Age" yields the grid markup, then "|||", then two sort
            // Variable lines.
            string ConditionStr = GetConditionStr(selectTables, selectFields);
            //得到排序条件
            string sortStr = GetSortXmlString(selectFields);
            data = ConditionStr + "|||" + sortStr;

            return data;
        }
        //得到查询条件
        private string GetConditionStr(string tables, string fields)
        {
            // The connection string is split on ';' and the first segment containing "Catalog"
            // supplies the database name. For example, "Initial Catalog= HRDB " gives "HRDB". If
            // no segment matches, the name stays empty.
            string connectionString = (string)this.Session.Contents["ConnectionString"];

            string databaseName = string.Empty;
            string[] informationArray = connectionString.Split(';');

            foreach (string tempString in informationArray)
            {
                if (tempString.IndexOf("Catalog") != -1)
                {
                    databaseName = tempString.Substring(tempString.IndexOf("=") + 1).Trim();
                    break;
                }
            }
            //其它语种此处传入的不是zh-CN，而是用英语表示，如CHT、EN等
            string currentLanguage = base.CultureName.ToLower();
            string listType = "";
            // The fixed part of the grid markup: bracket choices up to five levels deep,
            // empty/AND/OR joiners, and the comparison operators offered for each value type
            // (Date_Num, String, Enum). listType is empty, so it adds nothing in front.
            string leftType = listType + "<?IMPORT NAMESPACE=\"KDCTL\" IMPLEMENTATION=\"../BehaviorLibrary/KDGRID.htc\">"
                + "<KDCTL:KDGRID id=\"QueryCon\" cultureName=\"" + base.CultureName + "\">"
                + "<Left value=\"\" />"
                + "<Left value=\"(\" />"
                + "<Left value=\"((\" />"
                + "<Left value=\"(((\" />"
                + "<Left value=\"((((\" />"
                + "<Left value=\"(((((\" />"
                + "<Right value=\"\" />"
                + "<Right value=\")\" />"
                + "<Right value=\"))\" />"
                + "<Right value=\")))\" />"
                + "<Right value=\"))))\" />"
                + "<Right value=\")))))\" />"
                + "<Last text=\"\" value=\"\"  />"
                + "<Last text=\"" + ConvertToSql(currentLanguage, "且") + "\" value=\"AND\" />"
                + "<Last text=\"" + ConvertToSql(currentLanguage, "或") + "\"  value=\"OR\" />"
                + "<Compare type=\"Date_Num\" value=\"=\" text=\"=\" />"
                + "<Compare type=\"Date_Num\" value=\"<>\" text=\"<>\" />"
                + "<Compare type=\"Date_Num\" value=\">\" text=\">\" />"
                + "<Compare type=\"Date_Num\" value=\"<\" text=\"<\" />"
                + "<Compare type=\"Date_Num\" value=\">=\" text=\">=\" />"
                + "<Compare type=\"Date_Num\" value=\"<=\" text=\"<=\" />"
                + "<Compare type=\"String\" value=\"=\" text=\"=\" />"
                + "<Compare type=\"String\" value=\"<>\" text=\"<>\" />"
                + "<Compare type=\"String\" value=\"like\" text=\"" + ConvertToSql(currentLanguage, "包含") + "\" />"
                + "<Compare type=\"String\" value=\"not like \" text=\"" + ConvertToSql(currentLanguage, "不包含") + "\" />"
                + "<Compare type=\"Enum\" value=\"=\" text=\"=\" />"
                + "<Compare type=\"Enum\" value=\"<>\" text=\"<>\" />";
            // Starts with one Variable whose attributes are all empty, placed ahead of every field
            // entry.
            string rightType = "<Variable fieldId=\"\" fieldName=\"\" valueType=\"\" valueRef=\"\" />";
            // Holds the most recently built dialog button markup. It is added to rightType inside
            // the loop and appended again in the final concatenation.
            string buttonType = "";

            string[] tablesArray = tables.Split('|');
            string[] fieldsArray = fields.Split('|');

            string hrdb = "";
            // Maps the culture to a catalog file: zh-cht to hrdbCHT.xml, en to hrdbEN.xml,
            // anything else to hrdb.xml. The file name is prefixed with the database name, e.g.
            // ../XML/HRDBhrdbEN.xml.
            switch (base.CultureName.ToLower())
            {
                case "zh-cht":
                    hrdb = "hrdbCHT.xml";
                    break;
                case "en":
                    hrdb = "hrdbEN.xml";
                    break;
                default://"zh-CN"
                    {
                        hrdb = "hrdb.xml";
                        break;
                    }
            }
            string xmlPath = base.Server.MapPath("../XML/" + databaseName + hrdb);
            XmlDocument dom = new XmlDocument();
            // A null resolver stops Load from fetching external DTDs or entities.
            dom.XmlResolver = null;
            dom.Load(xmlPath);

            // Index i in this list is reused as the TABLE index in nl2. That only lines up if
            // every TABLE has exactly one NAME child.
            XmlNodeList nl = dom.SelectNodes("//DATABASE/GROUP/TABLE/NAME");
            XmlNodeList nl2;
            XmlNodeList nl3;
            XmlNodeList nl4;
            // Tables are checked in request order. Because matched fields are removed after each
            // table, a field name found in two tables is emitted only for the first table listed.
            for (int m = 0; m < tablesArray.Length; m++)
            {
                for (int i = 0; i < nl.Count; i++)
                {
                    if (nl[i].InnerText == tablesArray[m])
                    {
                        nl2 = dom.SelectNodes("//DATABASE/GROUP/TABLE");
                        // nl3, nl4 and refNameNodeList share the index k. Every FIELD therefore
                        // needs NAME, DATA_TYPE and REF_NAME children for the three lists to stay
                        // aligned.
                        nl3 = nl2[i].SelectNodes("FIELD/NAME");
                        nl4 = nl2[i].SelectNodes("FIELD/DATA_TYPE");
                        XmlNodeList refNameNodeList = nl2[i].SelectNodes("FIELD/REF_NAME");
                        string hasAddedField = "";
                        for (int j = 0; j < fieldsArray.Length; j++)
                        {
                            for (int k = 0; k < nl3.Count; k++)
                            {
                                // A field is accepted when its name matches and it is neither of
                                // the two resource-named fields. It must also not contain "ID"
                                // (case-sensitive, so "EmpID" is skipped) and not contain the
                                // third resource text.
                                if (fieldsArray[j] == nl3[k].InnerText && 
                                    fieldsArray[j] != base.Resources["505340"] &&
                                    fieldsArray[j] != base.Resources["505341"] &&
                                    fieldsArray[j].IndexOf("ID") == -1 &&
                                    fieldsArray[j].IndexOf(base.Resources["505342"]) == -1)
                                {
                                    //字段有引用定义时，以对话框方式选取取值
                                    if (refNameNodeList[k].InnerText != "")
                                    {
                                        string fieldName = nl3[k].InnerText;
                                        rightType += "<Variable fieldId=\"" + fieldName +
                                            "\" fieldName=\"" + fieldName +
                                            "\" valueType=\"dialog\"";

                                        // The reference definition is split on '.'. Three or more
                                        // parts take the code-tree branch, and fewer take the
                                        // older branch, which reads refNames[1] and so needs at
                                        // least two parts.
                                        string[] refNames=refNameNodeList[k].InnerText.Split('.');
                                        string feature="dialogWidth:780px;dialogHeight:550px;status:no;resizable:yes;scroll:yes";
                                        //代码表新式单选F7
                                        if (refNames.Length >= 3)
                                        {
                                            // Only a first part of "HR_Base_PublicCode" gets a
                                            // button. Any other three-part reference closes the
                                            // Variable with valueType dialog but no valueRef.
                                            switch (refNames[0].Trim())
                                            {
                                                case "HR_Base_PublicCode":
                                                    
                                                    // The reference name joins the field name and the
                                                    // table index i. For example, field "Sex" in table 2
                                                    // gives NewCodeTree_Sex2, which is also the name of
                                                    // the button element built below.
                                                    rightType += " valueRef='NewCodeTree_" + nl3[k].InnerText + i + "' />";
                                                    // The third part of the reference is passed as
                                                    // InParam to the F7Select dialog page.
                                                    string option = "Public/F7Select.aspx?SelectType=" + "pubcode" + "&AllowMultiSelect=false&CustomRootItemData=10&InParam=" + refNames[2] + "&displayField=&xmlpath=../XMLF7/F7PublicCodeXML.xml";
                                                    
                                                                                                              
                                                    // Button element named like valueRef, carrying the
                                                    // dialog URL and the window features.
                                                    buttonType = "<NewCodeTree_" + nl3[k].InnerText + i + " url='" + option +
                                                      "' title='Publish Code Tree' feature='" + feature + "'></NewCodeTree>";
                                                    rightType += buttonType;
                                                    break;
                                                default:
                                                    rightType += " />";
                                                    break;
                                            }
                                        }
                                        else
                                        {//代码表老式单选
                                            // Example: a reference "T_Dept.FName" gives
                                            // SelectType=T_Dept and displayField=FName.
                                            rightType += " valueRef='OldCodeTree_" + nl3[k].InnerText + i + "' />";
                                            string option = "Public/F7Select.aspx?SelectType=" + refNames[0] + "&AllowMultiSelect=false&CustomRootItemData=10&InParam=" + "KD01" + "&displayField=" + refNames[1] + "&xmlpath=";
                                            buttonType = "<OldCodeTree_" + nl3[k].InnerText + i + " url='" + option + 
                                                "' title='Code Tree' feature='" + feature + "'></OldCodeTree>";
                                            rightType += buttonType;
                                        }
                                        
                                    }
                                    else
                                    {
                                        string fieldName = nl3[k].InnerText;
                                        // DATA_TYPE mapping: STRING to String, DATETIME to Date,
                                        // INTEGER and FLOAT to Num. Any other type emits nothing,
                                        // yet the field is still recorded below as added.
                                        switch (nl4[k].InnerText)
                                        {
                                            case "STRING":
                                                //字符串
                                                rightType += "<Variable fieldId=\"" + fieldName +
                                                    "\" fieldName=\"" + fieldName +
                                                    "\" valueType=\"String\" valueRef=\"\" />";
                                                break;
                                            case "DATETIME":
                                                rightType += "<Variable fieldId=\"" + fieldName +
                                                    "\" fieldName=\"" + fieldName +
                                                    "\" valueType=\"Date\" valueRef=\"\" />";
                                                break;
                                            case "INTEGER":
                                                rightType += "<Variable fieldId=\"" + fieldName +
                                                    "\" fieldName=\"" + fieldName +
                                                    "\" valueType=\"Num\" valueRef=\"\" />";
                                                break;
                                            case "FLOAT":
                                                rightType += "<Variable fieldId=\"" + fieldName +
                                                    "\" fieldName=\"" + fieldName +
                                                    "\" valueType=\"Num\" valueRef=\"\" />";
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    // Builds a comma-separated list of the fields accepted for
                                    // this table.
                                    if (hasAddedField != "")
                                    {
                                        hasAddedField += ",";
                                    }
                                    hasAddedField += fieldsArray[j];
                                }
                            }
                        }
                        // Removes this table's accepted fields so that later tables cannot add
                        // them again.
                        fieldsArray = getNewArray(fieldsArray, hasAddedField);
                    }
                }
            }

            // Closes the grid element after all Variable and button markup.
            leftType += rightType + buttonType + "  </KDCTL:KDGRID>";
            return (leftType);
        }
        //得到排序条件xml串
        private string GetSortXmlString(string fields)
        {
            StringBuilder builder = new StringBuilder();
            // Split always returns at least one element, so an empty fields string still yields
            // one Variable with an empty field.
            string[] fieldss = fields.Split('|');
            for (int i = 0; i < fieldss.Length; i++)
            {
                builder.Append("<Variable table=\"TempTable\" field=\"");
                // Field names are HTML-encoded here, so characters such as & or " cannot break the
                // attribute values.
                builder.Append(Server.HtmlEncode(fieldss[i]));
                builder.Append("\" fieldName=\"");
                builder.Append(Server.HtmlEncode(fieldss[i]));
                // Every field is placed on TempTable with ascending order by default.
                builder.Append("\" sort=\"ASC\" ></Variable>");
                builder.Append("\n");
            }
            return builder.ToString();

        }
        //将array中与removeString相同的元素去掉后返回一个新数组
        private string[] getNewArray(string[] array, string removeString)
        {
            string temp = "";
            // An empty remove list returns the original array unchanged.
            if (removeString.Length > 0)
            {
                string[] removeArray = removeString.Split(',');

                for (int i = 0; i < array.Length; i++)
                {
                    bool isMove = false;
                    for (int j = 0; j < removeArray.Length; j++)
                    {
                        // Matching is exact and case-sensitive.
                        if (array[i] == removeArray[j])
                        {
                            isMove = true;
                            break;
                        }
                    }
                    if (!isMove)
                    {
                        if (temp != "")
                        {
                            temp += "|";
                        }
                        temp += array[i];
                    }
                }
                // If every element was removed, temp is "" and this returns a one-element array
                // holding "", which later comparisons treat as a field name.
                return temp.Split('|');
            }
            return array;
        }
        //返回数据库查询的关键词
        private string ConvertToSql(string language, string name)
        {
            // Only "en" translates the words to SQL keywords. Every other culture, zh-cht
            // included, gets the Chinese text back unchanged. Under "en", an unlisted word returns
            // an empty string.
            if (language == "en")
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
            else
                return name;
        }
        #endregion
        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs first so that Page_Load is attached to Load before base
            // initialisation proceeds.
            base.OnInit(e);
        }
        
        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
