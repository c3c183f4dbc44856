/*
 * Prepares the advanced attendance detail filter page. On the first request Page_Load sets a fixed
 * permission GUID and stores the same GUID as the selected menu in session. It then fills the
 * audit-status radio list and computes RangesCode from the permission. When a SchemaId is given,
 * it also restores the saved audit status, date range and unit from that filter schema's
 * HighLevels string. Postbacks rely on ViewState for all of this.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;

namespace HrWebUIV92.Attendance
{
	public class AttendandDetail_Advance : Kingdee.HR.Base.KDBasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDate1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdunitid;
        protected System.Web.UI.WebControls.TextBox txtUnitName;
        protected System.Web.UI.WebControls.RadioButtonList rd_AuditStatus;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdradio;

        /// <summary>
        /// Holds the permission code computed from PermissionString on the first load and keeps it
        /// in ViewState; it is empty until then.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (ViewState["RangesCode"] == null) return string.Empty;
                return ViewState["RangesCode"].ToString();
            }
            set
            {
                ViewState["RangesCode"] = value;
            }

        //权限的ID
        }
		/// <summary>
		/// Returns "" when unset. Page_Load assigns it before computing RangesCode from it, and
		/// that order must be kept.
		/// </summary>
		protected string PermissionString
		{
			get{
				if (ViewState["PermissionString"] != null)
                    return ViewState["PermissionString"].ToString();
                else
                    return "";
			}
			set{
				ViewState["PermissionString"] = value;
			}
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(AttendandDetail_Advance));
            
			if( !IsPostBack)
			{
                PermissionString = "be3f31b5-abbd-40a2-976a-cacc15c200db";
                Session["CurrentSelectedMenuId"] = "be3f31b5-abbd-40a2-976a-cacc15c200db";
                this.txtUnitName.Text = HRResource.GetResource("默认查看范围", "009020034242");

                // Items are added in the order 1, 0, -1, so indexes 0, 1 and 2 match the status
                // codes the schema branch maps below; the -1 item is preselected.
                ListItem Item;//考勤处理界面上单选按钮的赋值
                Item = new ListItem();
                Item.Text = HRResource.GetResource("已审核", "009020034239");
                Item.Value = "1";
                this.rd_AuditStatus.Items.Add(Item);

                Item = new ListItem();
                Item.Text = HRResource.GetResource("未审核", "009020034240");
                Item.Value = "0";
                this.rd_AuditStatus.Items.Add(Item);

                Item = new ListItem();
                Item.Text = HRResource.GetResource("全部", "009020033872");
                Item.Value = "-1";
                Item.Selected = true;
                this.rd_AuditStatus.Items.Add(Item);
                
                RangesCode = WebUtils.GetPermissionCode(new Guid[] 
                { 
                    new Guid(this.PermissionString) 
                });

                // An empty SchemaId is treated like a missing one; a value that is not a GUID
                // makes the Guid constructor throw.
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    FilterSchema schema = new FilterSchema(new Guid(Request["SchemaId"]));
                    string tmp = schema.HighLevels;
                    // HighLevels is split on '~' into status, dates and unit, and it needs at
                    // least three parts or indexing str[1] or str[2] throws. For example,
                    // "0~d1,d2~Unit A,u1" selects index 1, sets hdDate to d1 and hdDate1 to d2,
                    // shows "Unit A", and sets hdunitid to u1.
                    string[] str = tmp.Split('~');
                    // A status other than 1, 0 or -1 leaves the preselected item.
                    if (str[0] != string.Empty)
                    {
                        if (str[0] == "1")
                        {
                            this.rd_AuditStatus.SelectedIndex = 0;
                        }
                        else if (str[0] == "0")
                        {
                            this.rd_AuditStatus.SelectedIndex = 1;
                        }
                        else if (str[0] == "-1")
                        {
                            this.rd_AuditStatus.SelectedIndex = 2;
                        }
                    }
                    if (str[1] != string.Empty)
                    {
                        // Expects "start,end"; a part without a comma makes date[1] throw.
                        string[] date = str[1].Split(',');
                        this.hdDate.Value = date[0];
                        this.hdDate1.Value = date[1];
                    }
                    if (str[2] != "")
                    {
                        // IndexOf greater than 0 means a '!' after the first character, so
                        // "name!id" is split on '!'. A leading '!' or no '!' at all falls through
                        // to the comma form "name,id".
                        if (str[2].IndexOf('!') > 0)
                        {
                            string[] tree = str[2].Split('!');
                            this.txtUnitName.Text = tree[0];
                            this.hdunitid.Value = tree[1];

                            // This return ends Page_Load early, but nothing follows the schema
                            // block, so the result matches the comma branch.
                            return;
                        }
                        else 
                        {
                            string[] unit = str[2].Split(',');
                            this.txtUnitName.Text = unit[0];
                            this.hdunitid.Value = unit[1];
                        }
                    }
                }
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
