/*
 * Settings page with two grids: organization units with a show checkbox, and statistic targets
 * with a show checkbox and an order textbox. Every load, postbacks included, resolves the current
 * user to an employee ID through MyTeam, sets the banner text and column headers, and rebinds both
 * grids. Each DataBind raises a GetDataSource handler that calls GetDatasource or GetDatasource1.
 * These build display tables whose cells are raw input markup, with ids KG1C2R{n}, KG2C2R{n} and
 * KG2C3R{n} and a tag holding the row key.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using System.Data;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.HRStaticTarget;

namespace HRWebUI.MyHR
{
	/// <summary>
	/// MyHRISetting 的摘要说明。
	/// </summary>
	public class MyHRISetting : Kingdee.HR.Base.KDBasePage
	{
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
		protected Kingdee.Web.UI.WebControls.KDGrid KDGrid;
		protected Kingdee.Web.UI.WebControls.KDGrid KDGrid1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
		protected System.Web.UI.WebControls.LinkButton lbQuery;
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		protected string _myInfoHTML = "";
		protected string _EMID="";
		private Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User CurrentUser;
		protected String Condition;
		protected string Flag;
		private string m_language;
		protected string EmShowFieldName;

		private void KDGrid_GetDataSource(object sender, System.EventArgs e)
		{
			DataTable dt = GetDatasource(Condition);
			KDGrid.DataSource = dt;
			KDGrid.DataKeyField = "UnitID";
			if (null != dt && dt.Rows.Count > 0)
			{
				// PageSize equals the row count, so every row fits on one page; with no rows,
				// PageSize is left unchanged.
				KDGrid.PageSize = dt.Rows.Count;
			}
		}

		private void KDGrid1_GetDataSource(object sender, System.EventArgs e)
		{
			DataTable dt = GetDatasource1(Condition);
			KDGrid1.DataSource = dt;
			KDGrid1.DataKeyField = "ID";
			if (null != dt && dt.Rows.Count > 0)
			{
				KDGrid1.PageSize = dt.Rows.Count;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources(this.GetType());
			InitialGrid();

            Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam my = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
			this.CurrentUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(Kingdee.ERP.HRMS.WebUI.WebUtils.GetCurrentUserName());
			// _EMID must be set before DataBind, because both data source methods pass it to the
			// Guid constructor, which throws on an empty or malformed value.
			_EMID=my.GetEMIDByUserID(CurrentUser.ID);
			this.MyBanner1.text=HRResource.GetResource("统计指标","009020036033");
			KDGrid.DataBind();
			KDGrid1.DataBind();
		}
		private void InitialGrid()
		{
			// Indexes 1 to 3 must match the grids' declared columns.
			KDGrid.Columns[1].HeaderText =HRResource.GetResource("组织单元名称","009020036037");
            KDGrid.Columns[2].HeaderText = HRResource.GetResource("是否显示", "009020036038");

            KDGrid1.Columns[1].HeaderText = HRResource.GetResource("统计指标", "009020036033");
            KDGrid1.Columns[2].HeaderText = HRResource.GetResource("是否显示", "009020036038");
            KDGrid1.Columns[3].HeaderText = HRResource.GetResource("顺序号", "009020036039");
		}
		/// <summary>
		/// 返回设置数据列表
		/// </summary>
		/// <returns></returns>
		protected DataTable GetDatasource(String condition)
		{
			UserGrantManager mgr=new UserGrantManager();
			DataTable dt=mgr.GetEmpUnitSettingDetailInfo(new Guid(_EMID));
			if(null!=dt)
			{
				DataTable dtrst=new DataTable();
				dtrst.Columns.Add("UnitID");
				dtrst.Columns.Add("UnitName");
				dtrst.Columns.Add("Selected");
				int i=0;
				foreach(DataRow dr in dt.Rows)
				{
					// Selected must parse as an int; 1 yields "checked", any other number leaves
					// the box unchecked, and non-numeric text throws.
					string flage=int.Parse(dr["Selected"].ToString())==1?"checked":"";
					// For example, the second row gets id KG1C2R1, and its tag carries that row's
					// UnitID.
					dtrst.Rows.Add(new object[]{dr["UnitID"],dr["UnitName"],"<input id=KG1C2R"+i+" tag='"+dr["UnitID"].ToString()+"' type=checkbox "+flage+">"});
					i++;
				}
				return dtrst;
			}
			return new DataTable();
		}
		/// <summary>
		/// 返回设置数据列表
		/// </summary>
		/// <returns></returns>
		protected DataTable GetDatasource1(String condition)
		{
			UserGrantManager mgr=new UserGrantManager();
			DataTable dt=mgr.GetEmpTargetSettingDetailInfo(new Guid(_EMID));
			if(null!=dt)
			{
				DataTable dtrst=new DataTable();
				dtrst.Columns.Add("ID");
                string nameField = "";
                // The lowercased culture name picks the name column; only "zh-chs", "zh-cht" and
                // "en" are mapped, and any other culture leaves nameField empty.
                m_language = HRResource.GetCultureInfo().Name.ToLower();
                switch (m_language)
                {
                    case "zh-chs":
                        nameField = "Name";
                        break;
                    case "zh-cht":
                        nameField = "Name_cht";
                        break;
                    case "en":
                        nameField = "Name_en";
                        break;

                }
                // Exposes the chosen name column so the page markup can refer to it.
                this.EmShowFieldName = nameField;
                dtrst.Columns.Add(nameField);
				dtrst.Columns.Add("Selected");
				dtrst.Columns.Add("Serial");
				int i=0;
				foreach(DataRow dr in dt.Rows)
				{
					string flage=int.Parse(dr["Selected"].ToString())==1?"checked":"";
                    // The order textbox is prefilled with Serial, written unquoted into the value
                    // attribute.
                    dtrst.Rows.Add(new object[] { dr["ID"], dr[nameField], "<input id=KG2C2R" + i + " tag='" + dr["ID"].ToString() + "' type=checkbox " + flage + ">", "<input id=KG2C3R" + i + " tag='" + dr["ID"].ToString() + "' type=textbox class='kdtext2' style='width:90px;' value=" + dr["Serial"].ToString() + ">" });
					i++;
				}
				return dtrst;
			}
			return new DataTable();
		}

		/// <summary>
		/// Rebinds only the unit grid; Page_Load has already bound both grids on this request.
		/// </summary>
		private void lbQuery_Click(object sender, System.EventArgs e)
		{
			KDGrid.DataBind();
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
			this.lbQuery.Click += new System.EventHandler(this.lbQuery_Click);
			this.KDGrid.GetDataSource+=new EventHandler(KDGrid_GetDataSource);
			this.KDGrid1.GetDataSource+=new EventHandler(KDGrid1_GetDataSource);
            this.imgBtn1.Text = HRResource.GetResource("确定", "009020033598");
            this.imgBtn2.Text = HRResource.GetResource("取消", "009020033877");
		}
		#endregion
	}
}
