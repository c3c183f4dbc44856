/*
 * Shows custom alert rules in two grids held in collapsible containers: dgItemList for date-type
 * rules and dgItemList1 for numeric-type rules. On every request, Page_Load reads FNumber from the
 * request and rebuilds both containers' client-side toolbars. On the first request it also sets
 * column headers and container titles and binds both grids. Each grid gets its rows from its
 * GetDataSource handler, which calls GetDatasource with "dateTime" or "int". The refresh link
 * rebinds both grids, and the protected Get* helpers format cell values for display.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;

namespace HrWebUIV92.MessageCenter
{
	/// <summary>
	/// PreviseCustomRuleList 的摘要说明。
	/// </summary>
	public class PreviseCustomRuleList : KDBasePage
	{
	    protected global::HRMSUIV92.UserControls.framebase MyBanner1;
	    protected global::Kingdee.Web.UI.WebControls.KDGrid dgItemList;
	    protected global::Kingdee.Web.UI.WebControls.KDGrid dgItemList1;
	    protected global::Kingdee.ERP.Web.UI.WebControls.KDContainer KDContainer1;
	    protected global::Kingdee.ERP.Web.UI.WebControls.KDContainer KDContainer2;
	    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdjobid;
	    protected global::System.Web.UI.WebControls.LinkButton lbRefresh;
		
		#region 属性
		protected Guid _projectId=Guid.Empty;

		/// <summary>
		/// Filled in Page_Load on every request from the permission code string for a fixed GUID.
		/// It lives only for one request.
		/// </summary>
		private string RangesCode = "";

		/// <summary>
		/// Kept in ViewState so it survives postbacks. It reads back as an empty string when never
		/// set, never as null.
		/// </summary>
		protected string RuleName
		{
			get
			{
				if( this.ViewState["RuleName"] == null )
				{
					return string.Empty;
				}
				else
				{
					return this.ViewState["RuleName"].ToString();
				}
			}
			set
			{
				this.ViewState["RuleName"] = value;
			}
		}
		
		/// <summary>
		/// Item-number filter kept in ViewState. A missing value and an empty stored value both
		/// read back as "", which GetDatasource treats as no filter.
		/// </summary>
		protected System.String FNumber
		{
			get
			{
				if(this.ViewState["FNumber"] == null || this.ViewState["FNumber"].ToString() == string.Empty)
				{
					return "";
				}
				else
				{
					return this.ViewState["FNumber"].ToString();
				}
			}
			set
			{
				this.ViewState["FNumber"] = (string)value;
			}
		}
		
		//退休预警flag
		protected bool IsRetirePrevise=false;
		
		#endregion 属性

		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources(typeof(PreviseCustomRuleList));
		    this.RangesCode = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCodeString(new Guid("2F980784-4DC4-4570-8034-80030DA9602E"));
			// 在此处放置用户代码以初始化页面
			if(this.Request["FNumber"] != null && this.Request["FNumber"] != string.Empty)
			{
				// Set from the request on every load, postbacks included. A request without an
				// FNumber value therefore resets the filter to "".
				FNumber = this.Request["FNumber"];
			}
			else
			{
				FNumber = "";
			}
			// This call sits outside the IsPostBack check, so both containers' toolbars are
			// rebuilt on every request.
			InitalIcons();
			if(!IsPostBack)
			{
				// Headers, container titles and the first bind run only on the initial request.
				InitialGrid();
				//日期型预警
				KDContainer1.ExpTitle=HRResource.GetResource("日期型预警规则", "009020036466");
				KDContainer1.ColTitle=HRResource.GetResource("日期型预警规则", "009020036466");
				//数据型预警
				KDContainer2.ExpTitle=HRResource.GetResource("数字型预警规则", "009020036467");
				KDContainer2.ColTitle=HRResource.GetResource("数字型预警规则", "009020036467");

				doKDGrid();
			}
		}
		/// <summary>
		/// Adds five icons to each container: modify, copy, delete, set recipients and test. Each
		/// icon has EnableServerEvent off and calls a page script function with the target grid's
		/// ID, so these actions do not post back to this class.
		/// </summary>
		private void InitalIcons()
		{
			#region 预警规则
			string imgPath="../images/";
			string behaviorPath="../workflow/behaviors/";

			//修改
			Kingdee.ERP.Web.UI.WebControls.KDIcon btnModify=new Kingdee.ERP.Web.UI.WebControls.KDIcon();
			btnModify.ImagePath=imgPath;
			btnModify.ImageName="tbtn_edit.gif";					
			btnModify.Text="";
			// The narrow 20px icons carry their label as a tooltip. The recipient and test icons
			// show visible Text and get wider fixed widths of 100px and 50px.
			btnModify.ToolTip=HRResource.GetResource("修改", "009020033916");
			btnModify.EnableServerEvent=false;
			btnModify.BehaviorPath=behaviorPath;
			// The grid ID passed here ties the action to the date-type grid. The numeric block
			// passes 'dgItemList1' to the same functions.
			btnModify.ClientEvent="f_modify('dgItemList')";
			btnModify.ShowText=true;
			btnModify.Width=Unit.Parse("20px");
			KDContainer1.ToolBars.Add(btnModify);

			//复制
			Kingdee.ERP.Web.UI.WebControls.KDIcon btnPaste=new Kingdee.ERP.Web.UI.WebControls.KDIcon();
			btnPaste.ImagePath=imgPath;
			btnPaste.ImageName="tbtn_copy.gif";					
			btnPaste.ToolTip=HRResource.GetResource("复制", "009020033917");
			btnPaste.EnableServerEvent=false;
			btnPaste.BehaviorPath=behaviorPath;
			btnPaste.ClientEvent="f_copy('dgItemList')";
			btnPaste.ShowText=true;
			btnPaste.Width=Unit.Parse("20px");
			KDContainer1.ToolBars.Add(btnPaste);

			//删除
			Kingdee.ERP.Web.UI.WebControls.KDIcon btnDelete=new Kingdee.ERP.Web.UI.WebControls.KDIcon();
			btnDelete.ImagePath=imgPath;
			btnDelete.ImageName="tbtn_delete.gif";					
			btnDelete.ToolTip=HRResource.GetResource("删除", "009020036468");
			btnDelete.EnableServerEvent=false;
			btnDelete.BehaviorPath=behaviorPath;
			btnDelete.ClientEvent="f_del('dgItemList')";
			btnDelete.ShowText=true;
			btnDelete.Width=Unit.Parse("20px");
			KDContainer1.ToolBars.Add(btnDelete);

			//设置收件对象
			Kingdee.ERP.Web.UI.WebControls.KDIcon btnSetObject=new Kingdee.ERP.Web.UI.WebControls.KDIcon();
			btnSetObject.ImagePath=imgPath;
			btnSetObject.ImageName="tbtn_memberm.gif";					
			btnSetObject.Text=HRResource.GetResource("设置收件对象", "009020036462");
			btnSetObject.EnableServerEvent=false;
			btnSetObject.BehaviorPath=behaviorPath;
			btnSetObject.ClientEvent="f_setRecObject('dgItemList')";
			btnSetObject.ShowText=true;
			btnSetObject.Width=Unit.Parse("100px");
			KDContainer1.ToolBars.Add(btnSetObject);

			//测试
			Kingdee.ERP.Web.UI.WebControls.KDIcon btnTest=new Kingdee.ERP.Web.UI.WebControls.KDIcon();
			btnTest.ImagePath=imgPath;
			btnTest.ImageName="tbtn_memberm.gif";					
			btnTest.Text=HRResource.GetResource("测试", "009020036447");
			btnTest.EnableServerEvent=false;
			btnTest.BehaviorPath=behaviorPath;
			btnTest.ClientEvent="f_test('dgItemList')";
			btnTest.ShowText=true;
			btnTest.Width=Unit.Parse("50px");
			KDContainer1.ToolBars.Add(btnTest);
			#endregion

			#region 数据预警规则
			
			// Same five actions as the date-type toolbar. Only the grid ID passed to each client
			// function differs.
			Kingdee.ERP.Web.UI.WebControls.KDIcon btnModify1=new Kingdee.ERP.Web.UI.WebControls.KDIcon();
			btnModify1.ImagePath=imgPath;
			btnModify1.ImageName="tbtn_edit.gif";					
			btnModify1.ToolTip=HRResource.GetResource("修改", "009020033916");
			btnModify1.EnableServerEvent=false;
			btnModify1.BehaviorPath=behaviorPath;
			btnModify1.ClientEvent="f_modify('dgItemList1')";
			btnModify1.ShowText=true;
			btnModify1.Width=Unit.Parse("20px");
			KDContainer2.ToolBars.Add(btnModify1);


			Kingdee.ERP.Web.UI.WebControls.KDIcon btnPaste1=new Kingdee.ERP.Web.UI.WebControls.KDIcon();
			btnPaste1.ImagePath=imgPath;
			btnPaste1.ImageName="tbtn_copy.gif";					
			btnPaste1.ToolTip=HRResource.GetResource("复制", "009020033917");
			btnPaste1.EnableServerEvent=false;
			btnPaste1.BehaviorPath=behaviorPath;
			btnPaste1.ClientEvent="f_copy('dgItemList1')";
			btnPaste1.ShowText=true;
			btnPaste1.Width=Unit.Parse("20px");
			KDContainer2.ToolBars.Add(btnPaste1);


			Kingdee.ERP.Web.UI.WebControls.KDIcon btnDelete1=new Kingdee.ERP.Web.UI.WebControls.KDIcon();
			btnDelete1.ImagePath=imgPath;
			btnDelete1.ImageName="tbtn_delete.gif";					
			btnDelete1.ToolTip=HRResource.GetResource("删除", "009020036468");
			btnDelete1.EnableServerEvent=false;
			btnDelete1.BehaviorPath=behaviorPath;
			btnDelete1.ClientEvent="f_del('dgItemList1')";
			btnDelete1.ShowText=true;
			btnDelete1.Width=Unit.Parse("20px");
			KDContainer2.ToolBars.Add(btnDelete1);

			
			Kingdee.ERP.Web.UI.WebControls.KDIcon btnSetObject1=new Kingdee.ERP.Web.UI.WebControls.KDIcon();
			btnSetObject1.ImagePath=imgPath;
			btnSetObject1.ImageName="tbtn_memberm.gif";					
			btnSetObject1.Text=HRResource.GetResource("设置收件对象", "009020036462");
			btnSetObject1.EnableServerEvent=false;
			btnSetObject1.BehaviorPath=behaviorPath;
			btnSetObject1.ClientEvent="f_setRecObject('dgItemList1')";
			btnSetObject1.ShowText=true;
			btnSetObject1.Width=Unit.Parse("100px");
			KDContainer2.ToolBars.Add(btnSetObject1);

			
			Kingdee.ERP.Web.UI.WebControls.KDIcon btnTest1=new Kingdee.ERP.Web.UI.WebControls.KDIcon();
			btnTest1.ImagePath=imgPath;
			btnTest1.ImageName="tbtn_memberm.gif";					
			btnTest1.Text=HRResource.GetResource("测试", "009020036447");
			btnTest1.EnableServerEvent=false;
			btnTest1.BehaviorPath=behaviorPath;
			btnTest1.ClientEvent="f_test('dgItemList1')";
			btnTest1.ShowText=true;
			btnTest1.Width=Unit.Parse("50px");
			KDContainer2.ToolBars.Add(btnTest1);

			#endregion 数据预警规则

		}

		/// <summary>
		/// Headers are set by column position, and column 0 is left alone on both grids. Reordering
		/// a grid's columns means updating these indices. The two grids share captions at different
		/// positions: for example, the alert frequency header is column 5 in dgItemList but column
		/// 3 in dgItemList1.
		/// </summary>
		private void InitialGrid()
		{
			this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("预警规则", "009020033921");
			this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("是否发送给当事人", "009020036457");
			this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("提前预警天数", "009020036458");
			this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("单位", "009020036461");
			this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("预警频度", "009020036459");
			this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("单位", "009020036461");
			this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("预警值", "009020036362");
			this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("预警业务表", "009020036463");
			this.dgItemList.Columns[9].HeaderText = HRResource.GetResource("预警值字段", "009020036372");
			this.dgItemList.Columns[10].HeaderText = HRResource.GetResource("类别名称", "009020036448");
			this.dgItemList.Columns[11].HeaderText = HRResource.GetResource("预警日期", "009020036430");

			this.dgItemList1.Columns[1].HeaderText = HRResource.GetResource("预警规则", "009020033921");
			this.dgItemList1.Columns[2].HeaderText = HRResource.GetResource("是否发送给当事人", "009020036457");
			this.dgItemList1.Columns[3].HeaderText = HRResource.GetResource("预警频度", "009020036459");
			this.dgItemList1.Columns[4].HeaderText = HRResource.GetResource("单位", "009020036461");
			this.dgItemList1.Columns[5].HeaderText = HRResource.GetResource("预警日期", "009020036430");
			this.dgItemList1.Columns[6].HeaderText = HRResource.GetResource("预警业务表", "009020036463");
			this.dgItemList1.Columns[7].HeaderText = HRResource.GetResource("预警值字段", "009020036372");
			this.dgItemList1.Columns[8].HeaderText = HRResource.GetResource("比较关系", "009020036464");
			this.dgItemList1.Columns[9].HeaderText = HRResource.GetResource("预警值", "009020036362");
			this.dgItemList1.Columns[10].HeaderText = HRResource.GetResource("提前量", "009020036353");
			this.dgItemList1.Columns[11].HeaderText = HRResource.GetResource("类别名称", "009020036448");
			
		}
		
		private void doKDGrid()
		{
			
			// Row attributes for job_id, SchemaID, DataType and RelationType are registered before
			// DataBind, so they are in place when the grid binds.
			this.dgItemList.RegisteRequireGenerateAttribute("job_id", "job_id");
			this.dgItemList.RegisteRequireGenerateAttribute("schemaId", "SchemaID");
			this.dgItemList.RegisteRequireGenerateAttribute("dataType", "DataType");
			this.dgItemList.RegisteRequireGenerateAttribute("relationType", "RelationType");
			this.dgItemList.DataBind();

			this.dgItemList1.RegisteRequireGenerateAttribute("job_id", "job_id");
			this.dgItemList1.RegisteRequireGenerateAttribute("schemaId", "SchemaID");
			this.dgItemList1.RegisteRequireGenerateAttribute("dataType", "DataType");
			this.dgItemList1.RegisteRequireGenerateAttribute("relationType", "RelationType");
			this.dgItemList1.DataBind();
		}
		
		
		/// <summary>
		/// 获得数据源
		/// </summary>
		/// <param name="dataType"></param>
		/// <returns></returns>
		protected DataTable GetDatasource(string dataType)
		{
			DataTable dt = new DataTable();
			
			// A non-empty FNumber loads rules by item number. Otherwise rules are loaded for the
			// logged-in user's employee. dataType is passed through unchanged: "dateTime" from the
			// first grid and "int" from the second.
			if(this.FNumber != string.Empty)
			{
				dt = Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.PreviseRule.GetCustomPreviseRuleListByItemNumber(FNumber, dataType);
			}
			else
			{
				Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User currentUser = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser;
				// A user with no Owner, meaning no linked employee, queries with Guid.Empty rather
				// than an employee ID.
				Guid emID = System.Guid.Empty;
				if(currentUser.Owner != null)
				{
					emID= currentUser.Owner.ID;
				}
				dt = Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.PreviseRule.GetCustomPreviseRuleListByEmpID(emID,dataType);
			}
			return dt;
		}
		
		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{
			Kingdee.Web.UI.WebControls.KDGrid grid = (Kingdee.Web.UI.WebControls.KDGrid)sender;
			// Supplies date-type rules. DataKeyField ID keys each row by its rule ID.
			grid.DataSource = GetDatasource("dateTime");
			grid.DataKeyField="ID";
		}

		private void dgItemList1_GetDataSource(object sender, System.EventArgs e)
		{
			Kingdee.Web.UI.WebControls.KDGrid grid = (Kingdee.Web.UI.WebControls.KDGrid)sender;
			// Same as the date-type handler, but requests "int" rules for the numeric grid.
			grid.DataSource = GetDatasource("int");
			grid.DataKeyField="ID";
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
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
            this.dgItemList1.GetDataSource += new System.EventHandler(this.dgItemList1_GetDataSource);
            this.lbRefresh.Click += new System.EventHandler(this.lbRefresh_Click);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Maps a stored unit code to localized text: "1" is week, "2" month, "3" quarter and "4"
		/// year. Null, DBNull and any other value, such as "0" or "7", fall back to day.
		/// </summary>
		protected string GetPreviseUnit(object obj)
		{
			string unitText = HRResource.GetResource("日", "009020033489");
			if (obj != DBNull.Value && obj != null)
			{
				switch(obj.ToString().ToLower())
				{
					case "1":
						unitText = HRResource.GetResource("周", "009020036369");
						break;
					case "2":
						unitText = HRResource.GetResource("月", "009020033488");
						break;
					case "3":
						unitText = HRResource.GetResource("季度", "009020034586");
						break;
					case "4":
						unitText = HRResource.GetResource("年", "009020033487");
						break;
					default:
						unitText = HRResource.GetResource("日", "009020033489");
						break;
				}
			}
			return unitText;
		}

		/// <summary>
		/// Turns a boolean-like value into localized yes or no. The comparison ignores case, so
		/// "True" from bool.ToString() maps to yes. Anything else, including null and DBNull,
		/// yields no.
		/// </summary>
		protected string GetIsSendPartyName(object obj)
		{
			string name = HRResource.GetResource("否", "009020034564");
			if (obj != DBNull.Value && obj != null)
			{
				switch(obj.ToString().ToLower())
				{
					case "true":
						name = HRResource.GetResource("是", "009020034563");
						break;
					case "false":
						name = HRResource.GetResource("否", "009020034564");
						break;
					default:
						name = HRResource.GetResource("否", "009020034564");
						break;
				}
			}
			return name;
		}
        /// <summary>
        /// Only decimal inputs produce text; an int, string or DBNull returns an empty string. The
        /// decimal is rounded to zero places with KDRound and its text is parsed as int, so the
        /// result has no fractional part.
        /// </summary>
        protected string GetIntValue(object inputvalue)
        {
			//在EmployeeAlert中判断inputvalue的类型为int型进行数据和比较和计算，现在将这到的值显示时取int型的数
			if(inputvalue is decimal)
			{

				int awarnDate=int.Parse(Kingdee.ERP.HRMS.Data.DbUtils.KDRound(decimal.Parse(inputvalue.ToString()),0).ToString());

				return awarnDate.ToString();


			}
			else
				return string.Empty;

        }
		#endregion

		private void lbRefresh_Click(object sender, System.EventArgs e)
		{
			// Rebinding runs both grids' GetDataSource handlers again, which reloads the rules
			// from the facade.
			this.dgItemList.DataBind();
			this.dgItemList1.DataBind();
		}
	}
}
