/*
 * Lists the report schemes of the category named by the parentId query string as a numbered table,
 * and saves a new order for them. Page_Load builds a header row, then one row per scheme, and each
 * row's ID is the scheme ID. On save, lbsave_Click reads an ordered, '!'-separated list of scheme
 * IDs from the sortValue hidden field. It stores positions 1, 2, 3 and so on through
 * CategorySchemes.UpDateSortCode, then emits script that closes the window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using HRMSUIV92.UserControls;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// SchemeSort 的摘要说明。
	/// </summary>
	public class SchemeSort : KDBasePage
	{
		protected System.Web.UI.WebControls.LinkButton lbsave;
		protected System.Web.UI.WebControls.Table empTable;
        /// <summary>
        /// Carries scheme IDs separated by '!' in their new order; an empty value means nothing is
        /// written on save.
        /// </summary>
        protected HtmlInputHidden sortValue;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdSelectedRowID;
		protected System.Web.UI.WebControls.Literal ltScript;
        protected HRMSUIV92.UserControls.framebase MyBanner1;
		public string parentId;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.PrepareResources(typeof(SchemeSort));

            this.MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("方案排序", "009020034885");
			// A missing or empty parentId builds no table; a value that is not a GUID makes the
			// Guid constructor throw.
			parentId = Request.QueryString["parentId"];

			if(parentId != null && parentId != "")
			{
				this.GenerateTable(new Guid(parentId));
			}
		}

		/// <summary>
		/// The header row's ID is the empty-Guid string, so it cannot match a data row, whose ID is
		/// a scheme ID; the three column widths add up to 100%.
		/// </summary>
		private void BuildControlHeader()
		{

			#region head
			TableRow tr = new TableRow();
			tr.ID = System.Guid.Empty.ToString();
			tr.CssClass = "DataListTitle";
			tr.Height= System.Web.UI.WebControls.Unit.Parse("28px");
			TableCell xh = new TableCell();
			xh.Width = System.Web.UI.WebControls.Unit.Parse("15%");
			xh.BorderWidth = System.Web.UI.WebControls.Unit.Parse("1px");
			xh.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("顺序号", "009020035020");
			xh.Attributes.Add("Align","center");
			tr.Cells.Add(xh);

			TableCell name = new TableCell();
			name.BorderWidth = System.Web.UI.WebControls.Unit.Parse("1px");
			name.Width = System.Web.UI.WebControls.Unit.Parse("60%");
			name.Attributes.Add("Align","center");
			name.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("方案名称", "009020035021");
			tr.Cells.Add(name);

			TableCell property = new TableCell();
			property.BorderWidth = System.Web.UI.WebControls.Unit.Parse("1px");
			property.Width = System.Web.UI.WebControls.Unit.Parse("25%");
			property.Attributes.Add("Align","center");
			property.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("方案提供者", "009020034881");
			tr.Cells.Add(property);

			this.empTable.Rows.Add(tr);
			tr = null;
			#endregion
		}
		private void GenerateTable(Guid categoryId)
		{		
			#region 构造方案列表
			this.BuildControlHeader();

			#region 数据域
			// Reads the columns ID, SchemaName and Name from each returned row, in the order the
			// query returns them.
			DataTable dt = CategorySchemes.GetSchemaListDTByEmployee(new Guid(parentId));
			int i = 1;
			foreach (DataRow dr in dt.Rows)
			{
				TableRow trcontent = new TableRow();

				// Alternates row shading: i = 1 is white, i = 2 is #EFF3F4, i = 3 is white again.
				if((i)%2==0)
				{
					trcontent.Style.Add("background-color", "#EFF3F4");
				}
				else
				{
					trcontent.Style.Add("background-color", "#FFFFFF");
				}
				trcontent.Height= System.Web.UI.WebControls.Unit.Parse("20px");
				// Uses the scheme ID as the row ID and passes it to the client-side click and
				// focus handlers.
				trcontent.ID = dr["ID"].ToString();

				TableCell tdcontentxh = new TableCell();
				tdcontentxh.Attributes.Add("align", "center");
				TextBox gridCell2 = new TextBox ();
				gridCell2.CssClass = "kdtext5";
				// The read-only box is named after the scheme ID and shows the row's starting
				// position.
				gridCell2.ID = (dr["ID"]).ToString() + "_textBox";
				gridCell2.Text = i.ToString();
				gridCell2.ReadOnly = true;
				gridCell2.Attributes.Add("onfocusout","onTextChange('"+trcontent.ID+"')");
				tdcontentxh.BorderWidth = System.Web.UI.WebControls.Unit.Parse("1px");
				// Increments i only after the box text is set, so the first scheme shows 1.
				i++;
				tdcontentxh.Controls.Add(gridCell2);
				trcontent.Cells.Add(tdcontentxh);

				TableCell tdcontentname = new TableCell();
				// Encodes the names because a cell's Text is written into the page as raw HTML.
				tdcontentname.Text = HttpUtility.HtmlEncode(dr["SchemaName"].ToString());
				tdcontentname.Attributes.Add("align", "center");
				tdcontentname.BorderWidth = System.Web.UI.WebControls.Unit.Parse("1px");
				trcontent.Cells.Add(tdcontentname);

				TableCell tablecontentproperty = new TableCell();
				tablecontentproperty.Text = HttpUtility.HtmlEncode(dr["Name"].ToString());
				tablecontentproperty.Attributes.Add("align", "center");
				tablecontentproperty.BorderWidth = System.Web.UI.WebControls.Unit.Parse("1px");
				trcontent.Cells.Add(tablecontentproperty);

				trcontent.Attributes.Add("onclick","f_rowOnClick('" + trcontent.ID + "')");
				this.empTable.Rows.Add(trcontent);
				trcontent= null;
			}
			#endregion
			#endregion
			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Runs InitializeComponent before base.OnInit, so Page_Load and the save handler are
			// attached before those events fire.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.lbsave.Click += new System.EventHandler(this.lbsave_Click);

		}
		#endregion

		private void lbsave_Click(object sender, System.EventArgs e)
		{
			if(sortValue.Value != "")
			{
				// For "a!b!c", scheme a gets sort code 1, b gets 2 and c gets 3.
				string[] id= sortValue.Value.Split(new Char[]{'!'});
			int i = 1;
			string sel=hdSelectedRowID.ToString();
			foreach(string  theschemaid in id)
				{
					// Each segment must parse as a GUID; an empty segment, such as one left by a
					// trailing '!', makes the constructor throw and stops later updates.
					CategorySchemes.UpDateSortCode(new Guid(theschemaid),i);
					i = i +1;
				}
			}

			// Emitted whether or not any order was saved; it sets rtnValue to true and closes the
			// window.
			ltScript.Text = @"rtnValue=true;window.close();";		
		}
	}
}
