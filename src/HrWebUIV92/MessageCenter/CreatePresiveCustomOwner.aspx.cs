/*
 * Shows the recipient objects of a custom message rule in a grid. On the first request Page_Load
 * sets the permission range, then reads the rule given by the ruleId query value. It stores the
 * rule's id in CustomRuleId and replaces RangesCode with the rule's unit codes, then sets the
 * headers and binds. Both values live in view state, so postbacks keep them. Each bind, including
 * lbRefresh, goes through GetDataSource, which lists owners for CustomRuleId.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.MessageCenter
{
	/// <summary>
	/// CreatePresiveCustomOwner 的摘要说明。
	/// </summary>
	public class CreatePresiveCustomOwner : Kingdee.HR.Base.KDBasePage
	{
        protected HRMSUIV92.UserControls.framebase MyBanner1;

        protected KDGrid dgItemList;
        protected System.Web.UI.WebControls.LinkButton lbRefresh;

		#region Web 窗体设计器生成的代码
        /// <summary>
        /// Returns an empty string when nothing is stored in view state.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (this.ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return this.ViewState["RangesCode"].ToString();
                }
            }
            set
            {
                this.ViewState["RangesCode"] = value;
            }
        }

        /// <summary>
        /// Returns Guid.Empty when nothing is stored; the value stored in view state must print as
        /// a GUID, or the Guid constructor throws.
        /// </summary>
        protected Guid CustomRuleId
        {
            get
            {
                if (this.ViewState["CustomRuleId"] == null)
                {
                    return Guid.Empty;
                }
                else
                {
                    return new Guid(this.ViewState["CustomRuleId"].ToString());
                }
            }
            set
            {
                this.ViewState["CustomRuleId"] = value;
            }
        }

        private void InitialGrid()
		{
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("类型", "009020036161");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("收件对象", "009020036160");
      }

        /// <summary>
        /// The type text is trimmed and lower-cased before matching, so " Employee " maps to the
        /// employee label. Null, DBNull and unknown types give an empty string.
        /// </summary>
        protected string GetOwnerType(object obj)
        {
            string ret = "";
            if (obj != null && obj != DBNull.Value)
            {
                string ownerType = obj.ToString().ToLower().Trim();
                switch (ownerType)
                {
                    case "employee":
                        ret = HRResource.GetResource("职员", "009020036015");
                        break;
                    case "position":
                        ret = HRResource.GetResource("职位", "009020033846");
                        break;
                    case "job":
                        ret = HRResource.GetResource("职务", "009020034503");
                        break;
                    case "orgunit":
                        ret = HRResource.GetResource("组织单元", "009020035959");
                        break;
                    default:
                        break;
                }
                return ret;
            }
            else
            {
                return ret;
            }
        }

		private void Page_Load(object sender, System.EventArgs e)
		{
			//沙盒需要的代码
			PrepareResources(typeof (CreatePresiveCustomOwner), true);
			MyBanner1.text = HRResource.GetResource("收件对象", "009020036159");
			if (!IsPostBack)
			{
				//初始化权限
                RangesCode = WebUtils.GetPermissionCodeString(new Guid("2F980784-4DC4-4570-8034-80030DA9602E"));
                //得到自定义收件ID
                if (this.Page.Request["ruleId"] != null && this.Page.Request["ruleId"].ToString() != string.Empty)
                {
                    // ruleId must be a GUID string, or the Guid constructor throws.
                    PreviseRuleCustom ruleCustom = PreviseRuleCustom.GetRuleCustomByRuleID(new Guid(this.Page.Request["ruleId"].ToString()));
                    CustomRuleId = ruleCustom.ID;

                    //用户组织权限
                    string ucodes = "";
                    //得到该规则的收件范围
                    DataTable dtUcodes = PreviseRule.GetEmpUnitCodes(new Guid(this.Page.Request["ruleId"].ToString()));
                    // Codes are joined with commas and the last comma is removed; rows "01" and
                    // "0102" give "01,0102". A non-null table with no rows sets RangesCode to an
                    // empty string, replacing the permission codes.
                    if (dtUcodes != null)
                    {
                        foreach (DataRow row in dtUcodes.Rows)
                        {
                            ucodes = ucodes + row["ucode"].ToString().Trim() + ",";
                        }
                        if (ucodes.Length > 0)
                        {
                            ucodes = ucodes.Substring(0, ucodes.Length - 1);
                        }
                        RangesCode = ucodes;
                    }
                }
                //初始化列表
				InitialGrid();
				//Key列
                this.dgItemList.RegisteRequireGenerateAttribute("Owner", "Owner");
				// Without a ruleId, CustomRuleId stays Guid.Empty and the grid lists owners for
				// that empty id.
				this.dgItemList.DataBind();
			}
		}
		
		private DataTable dgItemList_GetDatasource()
		{
			return PresiveCustomOwner.GetPresiveCustomOwnerList(this.CustomRuleId);
		}
		
		private void GetDataSource(object sender, System.EventArgs e)
		{
			this.dgItemList.DataSource = dgItemList_GetDatasource();
			// Rows are keyed by the ownerId field.
			this.dgItemList.DataKeyField = "ownerId";
		}
		#endregion

		private void lbRefresh_Click(object sender, System.EventArgs e)
		{
			this.dgItemList.DataBind();
		}

		#region Web窗体设计器生成的代码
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
			this.dgItemList.GetDataSource += new System.EventHandler(this.GetDataSource);
			this.lbRefresh.Click += new System.EventHandler(this.lbRefresh_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
