/*
 * Drives an advanced filter dialog for the F7 selector. Page_Load copies an optional schemaID into
 * a hidden field. When the session holds the F7Xml node that F7Select's GetXmlAndSetToSession
 * stores under F7ProjectDoc, Page_Load writes that node's Condition markup into the ltCondition
 * literal, followed by the chosen filter schema's condition XML. On the first request it also
 * records the Type, InParam, displayField and posted hdParam values in ViewState-backed
 * properties, so they survive postbacks.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.HR.Base;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.Web.UI.WebControls;


namespace HrWebUIV92.Public
{
    public class F7Advance : KDBasePage
    {
        //对话框
        private const string FEATURE =  // 父窗口会失去聚集
            "feature='dialogWidth:450px;dialogHeight:385px;center:yes;help:no;resizable:yes;status:no;scroll:no'";
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSchemeID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden constr;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdWhere;
        protected System.Web.UI.WebControls.LinkButton lbsubmit;
        protected System.Web.UI.WebControls.Literal ltCondition;
        protected System.Web.UI.WebControls.Literal ltscript;
        protected string onlydefault;
        protected System.Web.UI.HtmlControls.HtmlInputHidden tabIndex;
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        public bool isallowassign;
        protected System.Web.UI.HtmlControls.HtmlInputHidden schemename;
        protected KDErpButton cancel;
        protected KDErpButton imgsure;

        protected System.Guid UserId
        {
            get
            {
                // The current user's ID is cached in ViewState on first access, so later postbacks
                // read it back and parse it from its string form instead of asking
                // WebUtils.CurrentUser again.
                if (this.ViewState["UserId"] != null)
                    return new Guid(this.ViewState["UserId"].ToString());

                Guid userId = WebUtils.CurrentUser.ID;
                this.ViewState["UserId"] = userId;
                return userId; 
            }

        }

        protected String Type
        {
            get
            {
                // Each of these ViewState properties returns an empty string when nothing was
                // stored, so callers never get null from the getter.
                if (ViewState["Type"] == null)
                {
                    return String.Empty;
                }
                else
                {
                    return ViewState["Type"].ToString();
                }
            }
            set { ViewState["Type"] = value; }
        }
        protected String CustomRootItemData
        {
            get
            {
                if (ViewState["CustomRootItemData"] == null)
                {
                    return "";
                }
                else
                {
                    return ViewState["CustomRootItemData"].ToString();
                }
            }
            set { ViewState["CustomRootItemData"] = value; }
        }

        protected String InParam
        {
            get
            {
                if (ViewState["InParam"] == null)
                {
                    return "";
                }
                else
                {
                    return ViewState["InParam"].ToString();
                }
            }
            set { ViewState["InParam"] = value; }
        }

        protected String DisplayField
        {
            get
            {
                if (ViewState["DisplayField"] == null)
                {
                    return "";
                }
                else
                {
                    return ViewState["DisplayField"].ToString();
                }
            }
            set { ViewState["DisplayField"] = value; }
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(F7Advance));

            // The schema ID is taken from the request on every load; a request without it keeps
            // the hidden field's posted value.
            if (Request["schemaID"] != null && Request["schemaID"] != string.Empty)
            {
                hdSchemeID.Value = Request["schemaID"];
            }

            if (Session["F7ProjectDoc"] != null && Session["F7ProjectDoc"].ToString() != String.Empty)
            {
                // The node is the F7Xml element saved by F7Select, and its Condition child holds
                // the merged condition markup.
                XmlNode projectNode = (XmlNode)Session["F7ProjectDoc"];
                XmlNode nodeCondition = projectNode.SelectSingleNode("Condition");

                StringBuilder projCondition = new StringBuilder();
                // The project conditions come first and the schema conditions are appended after
                // them, so the literal renders both as one XML fragment.
                projCondition.Append(nodeCondition.InnerXml);
                if ( hdSchemeID.Value != null && hdSchemeID.Value != "")
                {
                    // hdSchemeID must hold a GUID string, since the Guid constructor throws on any
                    // other format.
                    FilterSchema schema = new FilterSchema(new Guid(hdSchemeID.Value));
                    projCondition.Append(schema.ConditionsXML);
                }

                ltCondition.Text = projCondition.ToString();

            }

            if (!IsPostBack)
            {
               
                Type = Request["Type"];
                // CustomRootItemData comes from the posted hdParam form field, not the query
                // string, which matches F7Select's fallback when its query value is absent.
                CustomRootItemData = Request.Form["hdParam"];
                InParam = Request["InParam"];
                DisplayField = Request["displayField"];

            }
        
        }

       

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so Page_Load is attached and the button
        /// captions are localized before the Load event fires.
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

            this.cancel.Text = HRResource.GetResource("重置", "009020035533");
            this.imgsure.Text = HRResource.GetResource("确定", "009020033598");
        }
        #endregion
    }
}
