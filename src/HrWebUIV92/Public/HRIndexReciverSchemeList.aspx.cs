/*
 * Shows the schemes granted to one employee in a grid. Each load copies the "emid" and "flag"
 * query values into the hidden field and the Flag field. Only the first request binds the grid.
 * The grid then raises GetDataSource, and its handler calls GetDatasource, which parses emid as a
 * Guid and asks UserGrantManager for that employee's granted schemes. A missing or empty emid
 * yields an empty list, so the grid shows no rows.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HRStaticTarget;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.Public
{
	/// <summary>
	/// HRIndexReciverSchemeList 的摘要说明。
	/// </summary>
	public class HRIndexReciverSchemeList : Kingdee.HR.Base.KDBasePage
	{
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        protected System.Web.UI.HtmlControls.HtmlInputHidden emid;
        protected string Flag;

		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources( typeof( HRIndexReciverSchemeList ) );
			//取得该雇员
			emid.Value = Request["emid"];
			Flag = Request["flag"];

			// Postbacks skip this binding, because the grid asks for its data through the
			// GetDataSource event.
			if (!IsPostBack)
			{
				InitialGrid();
				//绑定数据源
				this.dgItemList.DataBind();
			}
		}

		//初始化Grid
		private void InitialGrid()
		{
		}
		
		//生成数据源
		protected ArrayList GetDatasource()
		{
			ArrayList src= new ArrayList();

			if(!string.IsNullOrEmpty(this.emid.Value))
			{
				// The Guid constructor throws a FormatException when emid is not in a GUID format,
				// so only an empty value is handled gracefully.
				Guid empid=new Guid(this.emid.Value);
                
                // 取得被授权方案
                src = UserGrantManager.GetUserAllGrantedSchema(empid);
			}
			return src;
		}

        private void dgItemList_GetDataSource(object sender, EventArgs e)
        {
            this.dgItemList.DataSource = GetDatasource();
            // The grid keys each row by the item's ID property, so every element that
            // UserGrantManager returns needs an ID member.
            this.dgItemList.DataKeyField = "ID";
        }
		#region Web 窗体设计器生成的代码
		override protected void OnInit( EventArgs e )
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit( e );
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
		}
		#endregion

	}
}
