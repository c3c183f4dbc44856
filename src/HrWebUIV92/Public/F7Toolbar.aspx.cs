/*
 * Builds the toolbar frame for a selection page. On the first request it copies request values
 * into view state and hidden inputs, sets the banner caption from the selection type, and puts
 * filter-condition XML into a hidden input. That XML is built from a node held in session.
 * Page_Load runs these steps in order, and GetParamValue must come first because SetBannerText
 * switches on F7Type, which only GetParamValue fills. Postbacks skip all three steps, so the page
 * then relies on view state and on the hidden inputs posted back with the form.
 */
using System;
using HRMSUIV92.UserControls;
using System.Web.UI.WebControls;
using System.Xml;
using System.Text;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;

namespace HrWebUIV92.Public
{
    public class F7Toolbar : KDBasePage
	{
        protected framebase MyFrame1;
        protected Literal ltscript;
        /// <summary>
        /// Carries the XML from GetConfigXML. As a hidden input, its value is written into the page
        /// and comes back on postback.
        /// </summary>
        protected HtmlInputHidden hdXmlString;
        protected Panel pnlFilter;
        /// <summary>
        /// hdFieldName and hdFieldValue back the Field and FieldValue properties, so those two
        /// values travel in the form rather than in view state.
        /// </summary>
        protected HtmlInputHidden hdFieldName;
        protected HtmlInputHidden hdFieldValue;

        /// <summary>
        /// This property and the other ViewState-backed ones share one pattern: a missing key reads
        /// as an empty string, so callers never get null.
        /// </summary>
        protected string F7Type
        {
            get
            {
                if (ViewState["F7Type"] != null)
                {
                    return ViewState["F7Type"].ToString();
                }
                return "";
            }
            set
            {
                ViewState["F7Type"] = value;
            }
        }

        /// <summary>
        /// Filled only from the posted form field hdParam, never from the query string.
        /// </summary>
        protected string CustomRootItemData
        {
            get
            {
                if (ViewState["CustomRootItemData"] != null)
                {
                    return ViewState["CustomRootItemData"].ToString();
                }
                return "";
            }
            set
            {
                ViewState["CustomRootItemData"] = value;
            }
        }

        protected string InParam
        {
            get
            {
                if (ViewState["InParam"] != null)
                {
                    return ViewState["InParam"].ToString();
                }
                return "";
            }
            set
            {
                ViewState["InParam"] = value;
            }
        }

        protected string XmlPath
        {
            get
            {
                if (ViewState["XmlPath"] != null)
                {
                    return ViewState["XmlPath"].ToString();
                }
                return "";
            }
            set
            {
                ViewState["XmlPath"] = value;
            }
        }

        /// <summary>
        /// Stored in the hidden input rather than view state, so after a postback it holds whatever
        /// the form last sent.
        /// </summary>
        protected string Field
        {
            get { return hdFieldName.Value; }
            set { hdFieldName.Value = value; }
        }

        protected string SearchType
        {
            get
            {
                if (ViewState["SearchType"] != null)
                {
                    return ViewState["SearchType"].ToString();
                }
                return "";
            }
            set
            {
                ViewState["SearchType"] = value;
            }
        }

        protected string FieldValue
        {
            get { return hdFieldValue.Value; }
            set { hdFieldValue.Value = value; }
        }

        protected string DisplayField
        {
            get
            {
                if (ViewState["DisplayField"] != null)
                {
                    return ViewState["DisplayField"].ToString();
                }
                return "";
            }
            set
            {
                ViewState["DisplayField"] = value;
            }
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Resources load on every request; the setup steps below run only when the page is not
            // a postback.
            PrepareResources(typeof(F7Toolbar));
            if (!Page.IsPostBack)
            {
                GetParamValue();
                SetBannerText();
                InitPage();
            }
        }

        /// <summary>
        /// 初始化展示内容，如过滤条件
        /// </summary>
        private void InitPage()
        {
            // An empty string here means no configuration node was in session; the filter panel is
            // shown either way.
            hdXmlString.Value = GetConfigXML();
            pnlFilter.Visible = true;
        }

        /// <summary>
        /// 从Session中读取f7配置信息
        /// 不同业务的f7不一样
        /// </summary>
        /// <returns></returns>
        private string GetConfigXML()
        {
            // A missing session entry yields an empty string. Anything stored there that is not an
            // XmlNode makes this cast throw.
            XmlNode doc = (XmlNode)Session["F7ProjectDoc"];
            if (doc == null)
            {
                return string.Empty;
            }
            // Takes only the first Condition element found anywhere under the node, in document
            // order, and keeps its inner markup. The node must contain at least one, since Item(0)
            // is otherwise null.
            string xml = doc.SelectNodes("//Condition").Item(0).InnerXml;
            // Rewraps that markup as a standalone document. For example, inner markup <Field/>
            // becomes the XML declaration line, then <Condition>, <Field/> and </Condition>, each
            // followed by CRLF.
            StringBuilder sb = new StringBuilder();
            string head = "<?xml version='1.0' encoding='utf-8' ?>\r\n";
            sb.Append(head);
            sb.Append("<Condition>\r\n");
            sb.Append(xml);
            sb.Append("\r\n</Condition>\r\n");
            xml = sb.ToString();
            return xml;
        }

        /// <summary>
        /// 获取参数值
        /// </summary>
        private void GetParamValue()
        {
            // Request[...] searches the query string, form, cookies and server variables. An
            // absent parameter leaves its property untouched, so on the first load it keeps its
            // empty default.
            if (Request["InParam"] != null)
            {
                InParam = Request["InParam"].ToString();
            }

            // type wins over SelectType when both are present. The value is lower-cased so that,
            // for example, type=OrgUnit still matches the orgunit case in SetBannerText.
            if (Request["type"] != null)
            {
                F7Type = Request["type"].ToString().ToLower();
            }
            else if (Request["SelectType"] != null)
            {
                F7Type = Request["SelectType"].ToString().ToLower();
            }

            if (Request.Form["hdParam"] != null)
            {
                CustomRootItemData = Request.Form["hdParam"];
            }

            if (Request["xmlpath"] != null)
            {
                XmlPath = Request["xmlpath"].ToString();
            }

            if (Request["Field"] != null)
            {
                Field = Request["Field"].ToString();
            }

            if (Request["SearchType"] != null)
            {
                SearchType = Request["SearchType"].ToString();
            }

            if (Request["FieldValue"] != null)
            {
                FieldValue = Request["FieldValue"].ToString();
            }

            // The request key is DisplayType, but the value is stored in DisplayField.
            if (Request["DisplayType"] != null)
            {
                DisplayField = Request["DisplayType"].ToString();
            }
        }

        /// <summary>
        /// 设置控件banner文字
        /// </summary>
        private void SetBannerText()
        {
            // Each listed type maps to a localized caption on the frame. Any other value,
            // including the empty string when no type was passed, falls to the default caption.
            switch (F7Type)
            {
                case "traintype":
                    MyFrame1.text = HRResource.GetResource("培训类别", "009020035649");
                    break;
                case "job":
                    MyFrame1.text = HRResource.GetResource("职务体系", "009020035640");
                    break;
                case "orgunit":
                    MyFrame1.text = HRResource.GetResource("组织架构", "009020035626");
                    break;
                case "position":
                    MyFrame1.text = HRResource.GetResource("职位体系", "009020035627");
                    // When BaseInfo reports plan status "1", the caption gets extra marker text
                    // wrapped in a red font tag. The frame title gets the position caption and the
                    // marker joined as plain text, without markup.
                    if (BaseInfo.GetPlanEnableStatus() == "1")
                    {
                        MyFrame1.text += "<font color=red>" + HRResource.GetResource("（规划中）", "009020035639") +
                                        "</font>";
                        MyFrame1.title = HRResource.GetResource("职位体系", "009020035627") +
                                        HRResource.GetResource("（规划中）", "009020035639");
                    }
                    break;
                case "employee":
                    MyFrame1.text = HRResource.GetResource("职员维护", "009020035638");
                    break;

                case "employeelist":
                    MyFrame1.text = HRResource.GetResource("职员列表", "009020035632");
                    break;

                case "employeehistory":
                    MyFrame1.text = HRResource.GetResource("职员变更记录", "009020035641");
                    break;

                case "competency":
                    MyFrame1.text = HRResource.GetResource("职位素质要求", "009020035628");
                    break;

                case "managerschemelist":
                    MyFrame1.text = HRResource.GetResource("查询方案分配", "009020035636");
                    break;
                case "employeeInfoView":
                    MyFrame1.text = HRResource.GetResource("职员信息查询", "009020035642");
                    break;
                case "myschemelist":
                    MyFrame1.text = HRResource.GetResource("我的报表", "009020035637");
                    break;
                case "unitobjective":
                    MyFrame1.text = HRResource.GetResource("组织目标", "009020035646");
                    break;
                case "employeeobjective":
                    MyFrame1.text = HRResource.GetResource("个人目标", "009020035647");
                    break;
                case "gatherperiod":
                    MyFrame1.text = HRResource.GetResource("考核周期", "009020035644");
                    break;
                case "trainactivityclass":
                    MyFrame1.text = HRResource.GetResource("培训活动", "009020034024");
                    break;
                case "appraisalsolution":
                    MyFrame1.text = HRResource.GetResource("考核周期--考核方案", "009020035645");
                    break;
                case "appraisalhistorysolution":
                    MyFrame1.text = HRResource.GetResource("绩效考核结果方案", "009020035618");
                    break;
                case "activitysolution":
                    MyFrame1.text = HRResource.GetResource("绩效考核方案", "009020035620");
                    break;
                case "myplanperiod":
                    MyFrame1.text = HRResource.GetResource("我的计划期间", "009020035648");
                    break;
                // historyperiodsolution, notedirectlyperiod and appraisalsolution all show the
                // same caption, under the same resource key.
                case "historyperiodsolution":
                    MyFrame1.text = HRResource.GetResource("考核周期--考核方案", "009020035645");
                    break;
                case "notedirectlyperiod":
                    MyFrame1.text = HRResource.GetResource("考核周期--考核方案", "009020035645");
                    break;
                case "outerlinkman":
                    MyFrame1.text = HRResource.GetResource("外部联系人", "009020035651");
                    break;
                case "planposition":
                    MyFrame1.text = HRResource.GetResource("应聘职位", "009020035495");
                    break;
                default:
                    MyFrame1.text = HRResource.GetResource("默认", "009020035650");
                    break;
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
