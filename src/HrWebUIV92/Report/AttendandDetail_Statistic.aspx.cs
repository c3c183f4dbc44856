/*
 * Fills the statistic-mode radio list with five localized choices valued "0" to "4", then, when
 * the request carries a SchemaId, marks the choice stored in that saved schema's content.
 * Page_Load is attached to Load by InitializeComponent, which OnInit calls before base.OnInit.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
namespace HrWebUIV92.Report
{
	/// <summary>
	/// AttendandDetail_Statistic 的摘要说明。
	/// </summary>
	public class AttendandDetail_Statistic : KDBasePage
	{
		protected System.Web.UI.WebControls.RadioButtonList statMode; 
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// 在此处放置用户代码以初始化页面
			base.PrepareResources(typeof(AttendandDetail_Statistic));
			// Items are added only while the list is empty, so the choices kept across postbacks
			// are not added a second time; the first choice starts selected.
			if(statMode.Items.Count == 0)
			{
				statMode.Items.Add(new ListItem( HRResource.GetResource("按公司统计","009020034247") ,"0"));
				statMode.Items[0].Selected=true;
				statMode.Items.Add(new ListItem( HRResource.GetResource("按部门统计","009020034248") ,"1"));
				statMode.Items.Add(new ListItem( HRResource.GetResource("按员工统计","009020034249") ,"2"));
				statMode.Items.Add(new ListItem( HRResource.GetResource("按考勤类别统计","009020034250") ,"3"));
				statMode.Items.Add(new ListItem( HRResource.GetResource("不统计","009020034251") ,"4"));
			}

			//存在ShcemaId
			if(Request["SchemaId"] != null && Request["SchemaId"] != "")
			{
				// SchemaId must parse as a Guid, or the constructor throws. The trimmed stat-mode
				// text from the schema picks the item at the same index, and any other text falls
				// back to item 0.
				ISchema schema = SchemaFactory.Instance.CreateSchema(new Guid(Request["SchemaId"]));
				SchemaContentParser scp = new SchemaContentParser(schema.Content,false);
				string statype = scp.StatMode.InnerText.Trim();
				switch(statype)
				{
					case "0":statMode.Items[0].Selected=true;break;
					case "1":statMode.Items[1].Selected=true;break;
					case "2":statMode.Items[2].Selected=true;break;
					case "3":statMode.Items[3].Selected=true;break;
					case "4":statMode.Items[4].Selected=true;break;
					default:
						statMode.Items[0].Selected=true;break;
				}
			}
		}

		#region Web Form Designer generated code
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
