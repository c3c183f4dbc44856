/*
 * Code-behind for a popup selection dialog. Page_Load reads the query string, picks a localized
 * title from SelectType, fills the protected fields and builds UrlPramString. It then calls
 * GetXmlAndSetToSession, which merges Condition and Project XML fragments into one F7Xml document
 * and stores it in Session["F7ProjectDoc"]. That call reads pramSelectType, so it must run after
 * Page_Load has set it. The protected fields are visible to the .aspx page, which derives from
 * this class.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;

namespace HrWebUIV92.Public
{
    public class F7Select : KDBasePage
    {
        /// <summary>
        /// Used as the ShowLevel value in UrlPramString unless the query string gives a non-empty
        /// ShowLevel.
        /// </summary>
        protected string pramShowLevel = "3";            // 组织弹出窗口的级数
        protected string title;                          // 弹出窗口的标题
        protected string pramShowType;                   // 默认显示结构类型
        protected string pramAllowMultiSelect;           // 是否允许多选
        protected string pramSelectType;                 // 显示的栏目内容类型
        protected string pramCustomRootItemData;
        protected string InParam;
        protected string pramdisplayField;
        protected string UrlPramString;
        /// <summary>
        /// Kept in ViewState, so a value set once survives postbacks. Reading it throws when
        /// nothing was set or the stored text is empty.
        /// </summary>
        protected string TreeUrl                                         // Left Page
        {
            get
            {
                if (ViewState["treeurl"] != null && ViewState["treeurl"].ToString() != "")
                {
                    return ViewState["treeurl"].ToString();
                }
                throw new Exception("treeurl " + HRResource.GetResource("不可以为空！", "009020035611"));
            }
            set
            {
                ViewState["treeurl"] = value;
            }
        } 

        /// <summary>
        /// Fetched from the business facade only on first read and then cached in ViewState as
        /// "true" or "false". Only the value "1" gives "true", so any other answer, including null,
        /// gives "false".
        /// </summary>
        protected string PlanStatus   
        {
            get 
            {
                if (ViewState["PlanStatus"] == null)
                {
                    string planEnable = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.GetPlanEnableStatus();
                    if (planEnable == "1")
                    {
                        ViewState["PlanStatus"] = "true";
                    }
                    else
                    {
                        ViewState["PlanStatus"] = "false";
                    }
                }
                return ViewState["PlanStatus"].ToString ();
            }
        }

        #region Page_Load
        private void Page_Load(object sender, System.EventArgs e)
        {

            PrepareResources(typeof(F7Select));

            // Request[...] searches the query string, form, cookies and server variables. The
            // parameter block below reads QueryString only, so the two can differ. Matching is
            // case-sensitive, and any value not listed, or a missing one, gets the generic title.
            string tableName = Request["SelectType"];
            switch (tableName)
            {
                case "orgunit":
                    title = HRResource.GetResource("组织查询", "009020035469");
                    break;
                case "employee":
                    title = HRResource.GetResource("职员查询", "009020035470");
                    break;
                case "position":
                    title = HRResource.GetResource("职位查询", "009020035471");
                    break;
                case "attbizperiod":
                    title = HRResource.GetResource("考勤周期", "009020035472");
                    break;
                case "job":
                    title = HRResource.GetResource("职务查询", "009020035473");
                    break;
                case "jobcategory":
                    title = HRResource.GetResource("职务类别查询", "009020035474");
                    break;
                case "grade":
                    title = HRResource.GetResource("职等查询", "009020035475");
                    break;
                case "speciality":
                    title = HRResource.GetResource("职称查询", "009020035476");
                    break;
                case "emptype":
                    title = HRResource.GetResource("员工类别查询", "009020035477");
                    break;
                case "specialitycategory":
                    title = HRResource.GetResource("职称类别查询", "009020035478");
                    break;
                case "INSReason":
                    title = HRResource.GetResource("选择原因码", "009020035482");
                    break;
                case "INSItem":
                    title = HRResource.GetResource("选择费用项目", "009020035479");
                    break;
                case "specialitylevel":
                    title = HRResource.GetResource("职称级别查询", "009020035480");
                    break;
                case "appraisalsolution":
                    title = HRResource.GetResource("考核方案查询", "009020035616");
                    break;
                case "gatherperiod":
                    title = HRResource.GetResource("考核周期查询", "009020035615");
                    break;
                case "trainactivityclass":
                    title = HRResource.GetResource("培训活动查询", "009020035614");
                    break;
                case "unitobjective":
                    title = HRResource.GetResource("组织目标查询", "009020035490");
                    break;
                case "employeeobjective":
                    title = HRResource.GetResource("个人目标查询", "009020035493");
                    break;
                case "myplanperiod":
                    title = HRResource.GetResource("我的计划期间查询", "009020035617");
                    break;
                case "classtype":
                    title = HRResource.GetResource("课程性质查询", "009020035622");
                    break;
                case "traintype":
                    title = HRResource.GetResource("培训类别查询", "009020035623");
                    break;
                case "teacher":
                    title = HRResource.GetResource("讲师级别查询", "009020035624");
                    break;
                case "appraisalhistorysolution":
                    title = HRResource.GetResource("绩效考核结果方案", "009020035618");
                    break;
                case "activitysolution":
                    title = HRResource.GetResource("绩效结果考核方案", "009020035625");
                    break;
                case "historyperiodsolution":
                    // Uses the same resource key as appraisalsolution, so both types show the same
                    // title.
                    title = HRResource.GetResource("考核方案查询", "009020035616");
                    break;
                case "outerlinkman":
                    title = HRResource.GetResource("外部联系人查询", "009020035494");
                    break;

                default:
                    title = HRResource.GetResource("F7查询", "009020035481");
                    break;



            }


            // Any exception here, such as one thrown when SelectType is missing from the query
            // string, leaves the page unchanged.
            try
            {
                pramSelectType = Request.QueryString["SelectType"];
                pramAllowMultiSelect = Request.QueryString["AllowMultiSelect"];
                // An absent or empty ShowLevel leaves the default of "3".
                if (Request.QueryString["ShowLevel"] != null && Request.QueryString["ShowLevel"] != "")
                {
                    pramShowLevel = Request.QueryString["ShowLevel"];
                }

                // The form field hdParam is used only when the query key is missing entirely; an
                // empty query value is taken as is.
                if (Request.QueryString["CustomRootItemData"] == null)
                {
                    pramCustomRootItemData = Request.Form["hdParam"];
                }
                else
                {
                    pramCustomRootItemData = Request.QueryString["CustomRootItemData"];
                }
                InParam=Request.QueryString["InParam"];
                // When displayField is absent or empty, pramdisplayField stays null, and the
                // concatenation below writes it as an empty string.
                if (Request.QueryString["displayField"] != null && Request.QueryString["displayField"] != "" && Request.QueryString["displayField"] != string.Empty)
                {
                    pramdisplayField = Request.QueryString["displayField"];

                }
                // This is a substring test, so any select type containing "orgunit" in any letter
                // case shows the organization tree only.
                if (pramSelectType.ToLower().IndexOf("orgunit") >= 0)
                { 
                    pramShowType = "OrgUnit";
                }
                else
                {
                    // Of the remaining types, only "outofposition" shows organizations alone.
                    // Every other type shows organizations and positions.
                    switch (pramSelectType.ToLower())
                    {
                        case "outofposition":
                            pramShowType = "OrgUnit";
                            break;
                        default:
                            pramShowType = "OrgUnit,Position";
                            break;
                    }

                    
                }
                string xmlpathstr = "";
                if (Request["xmlpath"] != null)
                {
                    xmlpathstr = Request["xmlpath"].ToString();
                }
                // Values are joined as received. For example, SelectType=employee with no other
                // parameters gives
                // "ShowType=OrgUnit,Position&ShowLevel=3&SelectType=employee&InParam=&DisplayType=&xmlpath=".
                StringBuilder sb = new StringBuilder();
                sb.Append("ShowType=" + pramShowType);
                sb.Append("&ShowLevel=" + pramShowLevel);
                sb.Append("&SelectType=" + pramSelectType);
                sb.Append("&InParam=" + InParam);
                sb.Append("&DisplayType=" + pramdisplayField);
                sb.Append("&xmlpath=" + xmlpathstr);
                UrlPramString = sb.ToString();
                GetXmlAndSetToSession();
            }
            catch { throw; }
        }
        #endregion


        //将XML文件存放在Session中

        private void GetXmlAndSetToSession()
        {
            XmlDocument xmlSource1 = null;
            // Server.MapPath turns the virtual xmlpath into a physical file path. Setting
            // XmlResolver to null means external resources the file refers to are not fetched
            // while loading.
            if (Request["xmlpath"] != null && Request["xmlpath"] != "")
            {
                string path = Server.MapPath(Request["xmlpath"]);
                xmlSource1 = new System.Xml.XmlDocument();
                xmlSource1.XmlResolver = null;
                xmlSource1.Load(path);
            }
            //aim:将XmlDoc.XML字符串变为XmlNode节点
            XmlDocument myXmlDocu = new XmlDocument();
            // Builds a new document whose root F7Xml will hold exactly one Condition element and
            // one Project element.
            XmlElement xmlF7Element = myXmlDocu.CreateElement("F7Xml");
            myXmlDocu.AppendChild(xmlF7Element);

            XmlElement CondNode = myXmlDocu.CreateElement("Condition");
            XmlElement ProjNode = myXmlDocu.CreateElement("Project");
            string conditionXML = "", projXML = "";

            XmlNode infoNode = null;
            if (xmlSource1 != null)
            {
                // Picks the Report element whose currentInfo attribute equals the current culture
                // name, for example "zh-CN". If no Report matches, infoNode is null and the next
                // line throws.
                infoNode = xmlSource1.SelectSingleNode("descendant::Report[@currentInfo='" +
                    HRResource.GetCultureInfo ().Name + "']");
                conditionXML = infoNode.SelectSingleNode("Condition").InnerXml;
                projXML = infoNode.SelectSingleNode("Project").InnerXml;
            }
            else  //如果xml文件为空,说明是一个框架F7
            {
                // Without an xmlpath, F7Item builds the report document from the select type as
                // its table name. The same culture lookup then applies.
                F7Item item = new F7Item();
                item.TableName = pramSelectType;
                xmlSource1 = item.GetXmlDoc();
                XmlNode sourceNode = xmlSource1.SelectSingleNode("descendant::Report[@currentInfo='" +
                    HRResource.GetCultureInfo().Name + "']");
                conditionXML += sourceNode.SelectSingleNode("Condition").InnerXml;
                projXML += sourceNode.SelectSingleNode("Project").InnerXml;
            }

            // For these four types, the type-specific document's fragments are appended after
            // those already collected. For example, SelectType=employee without xmlpath yields
            // F7Item's conditions followed by F7Employee's. Other types use only the first source.
            if (pramSelectType.ToLower () == "employee")
            {
                F7Employee f7emp=new F7Employee ();
                xmlSource1 = f7emp.GetXmlDoc();

                XmlNode sourceNode = xmlSource1.SelectSingleNode("descendant::Report[@currentInfo='" +
                  HRResource.GetCultureInfo().Name + "']");
                conditionXML += sourceNode.SelectSingleNode("Condition").InnerXml;
                projXML += sourceNode.SelectSingleNode("Project").InnerXml;

            }
            else if (pramSelectType.ToLower() == "position")
            {
                F7Position f7position = new F7Position();
                xmlSource1 = f7position.GetXmlDoc();
                XmlNode sourceNode = xmlSource1.SelectSingleNode("descendant::Report[@currentInfo='" +
                     HRResource.GetCultureInfo().Name + "']");
                conditionXML += sourceNode.SelectSingleNode("Condition").InnerXml;
                projXML += sourceNode.SelectSingleNode("Project").InnerXml;
            }
            else if (pramSelectType.ToLower() == "orgunit")
            {
                F7OrgUnit f7orgunit = new F7OrgUnit();
                xmlSource1 = f7orgunit.GetXmlDoc();
                XmlNode sourceNode = xmlSource1.SelectSingleNode("descendant::Report[@currentInfo='" +
                     HRResource.GetCultureInfo().Name + "']");
                conditionXML += sourceNode.SelectSingleNode("Condition").InnerXml;
                projXML += sourceNode.SelectSingleNode("Project").InnerXml;
            }
            else if (pramSelectType.ToLower() == "reengage")
            {
                F7ReEngage reEngage = new F7ReEngage();
                xmlSource1 = reEngage.GetXmlDoc();
                XmlNode sourceNode = xmlSource1.SelectSingleNode("descendant::Report[@currentInfo='" +
                     HRResource.GetCultureInfo().Name + "']");
                conditionXML += sourceNode.SelectSingleNode("Condition").InnerXml;
                projXML += sourceNode.SelectSingleNode("Project").InnerXml;
            }
            
            // Setting InnerXml parses the concatenated text as element content, so several sibling
            // fragments are accepted. The text must still be well-formed, or the assignment
            // throws.
            CondNode.InnerXml = conditionXML;
            ProjNode.InnerXml = projXML;
            xmlF7Element.AppendChild(CondNode);
            xmlF7Element.AppendChild(ProjNode);

            // This returns the root element, the same node as xmlF7Element. Each load overwrites
            // the session entry, so later requests in the session see the most recent dialog's
            // definition.
            infoNode = myXmlDocu.SelectSingleNode("F7Xml");
            Session["F7ProjectDoc"] = infoNode;

        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Load must be wired before base.OnInit runs, or Page_Load would not be called.
        /// </summary>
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
