/*
 * Sets up the page that manages saved F7 groupings. The banner title follows the GroupType request
 * value. On the first request the type, group type and detail flag are copied from the query into
 * ViewState-backed properties, and FItemClassKey is then composed from them. Postbacks rely on
 * ViewState instead of the query.
 */
namespace HRWebUI.Public
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using HRMSUIV92.UserControls;
	using Kingdee.HR.Base;
	using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
	using Kingdee.ERP.HRMS.Common;

	public partial class F7SchemaManage : KDBasePage
	{
		protected System.Web.UI.WebControls.Label lbName; 
		protected System.Web.UI.WebControls.Label lbCode; 
		protected System.Web.UI.WebControls.TextBox lbRemark; 
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtCode;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected framebase MyBanner1;
		/// <summary>
		/// Falls back to "F7" while ViewState holds no value; GroupType and FItemClassKey follow
		/// the same pattern with defaults "Schema" and "F7".
		/// </summary>
		public string Type
		{
			get
			{
				if(this.ViewState["Type"] != null)
				{
					return this.ViewState["Type"].ToString();
				}
				return "F7";
			}
			set
			{
				this.ViewState["Type"] = value;
			}
		}
		public string GroupType
		{
			get
			{
				if(this.ViewState["GroupType"] != null)
				{
					return this.ViewState["GroupType"].ToString();
				}
				return "Schema";
			}
			set
			{
				this.ViewState["GroupType"] = value;
			}
		}
		public string FItemClassKey
		{
			get
			{
				if(this.ViewState["FItemClassKey"] != null)
				{
					return this.ViewState["FItemClassKey"].ToString();
				}
				return "F7";
			}
			set
			{
				this.ViewState["FItemClassKey"] = value;
			}
		}
		protected bool IsShowDetail
		{
			get
			{
				// False unless ViewState holds a value; a stored value that bool.Parse cannot read
				// throws.
				return  (this.ViewState["IsShowDetail"]!=null && bool.Parse(this.ViewState["IsShowDetail"].ToString())) ;
			}
			set
			{
				this.ViewState["IsShowDetail"] = value;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(F7SchemaManage));
			// Read from the request on every load, not from the GroupType property, so the banner
			// follows the current query even on postback: "Schema" selects the first title, and
			// any other value or a missing one selects the second.
			if ((Request["GroupType"] != null && Request["GroupType"]=="Schema"))
			{
				this.MyBanner1.text = HRResource.GetResource("整理收藏夹","009020035564");//"整理收藏夹";
			} 
			else 
			{
				this.MyBanner1.text = HRResource.GetResource("整理群组","009020035566");//"整理群组";
			}
			if(!IsPostBack)
			{
				if(Request["type"]!=null&&Request["type"]!=string.Empty)
				{
					Type = Request["type"];
				}
				if(Request["GroupType"]!=null&&Request["GroupType"]!=string.Empty)
				{
					GroupType = Request["GroupType"];
				}
				if(Request["IsShowDetail"] != null && Request["IsShowDetail"]!=string.Empty)
				{
					// bool.Parse accepts only true or false in any letter case; any other
					// non-empty value throws.
					IsShowDetail = bool.Parse(Request["IsShowDetail"]);
				}
				// Composed after the overrides above; with no query values it is "F7_F7_Schema".
				FItemClassKey = Type+"_F7_"+GroupType;
			}
		}
		
		#region Web 窗体设计器生成的代码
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
