/*
 * Lists the web sites returned by a control-center web service for the current user. On the first
 * load it runs CheckDog, then reads the control-center address and account from system parameters,
 * closing the window with an alert if either is missing. It keeps the service URL and the account
 * in ViewState and binds the grid. When the grid asks for data, dgItemList_GetDataSource calls
 * GetDatasource, which calls the remote GetWebSites method with the account and user name. It
 * returns the first table of the result, or an empty table after registering an error message
 * script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Services.Protocols;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HRWebUI.Report
{
	/// <summary>
	/// MyCCWebSiteList 的摘要说明。
	/// </summary>
	public class MyCCWebSiteList : KDBasePage
	{
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
		protected System.Web.UI.WebControls.Literal ltscript;
		protected HRMSUIV92.UserControls.framebase MyBanner1;
	
		private void InitialGrid()
		{
			// Only columns 1 and 2 get localized headers here; column 0 keeps its markup header.
			this.dgItemList.Columns[1].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("组织机构名称", "009020034900");
			this.dgItemList.Columns[2].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("备注", "009020034901");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources(typeof(MyCCWebSiteList));
			MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("集团用户查询", "009020034905");
			if (!this.Page.IsPostBack)
			{
				//验证狗
				try
				{
					SystemManager.LoginLib.CheckDog("cx");
				}
				catch (Exception ex)
				{
					RedirectErrorPage(this, ex);
					return;
				}

				// Only the first row's FValue is used. If there are no rows, the literal gets an
				// alert-and-close script and the return leaves the grid unbound.
				System.Data.DataTable dtUrl=BaseInfo.GetSystemParamValue("HRControlCenter","WebSiteAddress");
				string url="";
				if(dtUrl.Rows.Count>0)
					url=dtUrl.Rows[0]["FValue"].ToString();
				else
				{
					ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("请先在菜单“控制中心设置”预设控制中心站点地址", "009020034902") + "');window.close();";
					return;
				}

				// The account number follows the same first-row rule and the same alert-and-close
				// fallback as the site address.
				System.Data.DataTable dtActID=BaseInfo.GetSystemParamValue("HRControlCenter","AccountNumber");
				string actid="";
				if(dtActID.Rows.Count>0)
					actid=dtActID.Rows[0]["FValue"].ToString();
				else
				{
					ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("请先在菜单“控制中心设置”预设控制中心帐套", "009020034903") + "');window.close();";
					return;
				}

				// The service path is appended to the stored base address. Both values go into
				// ViewState so that later GetDataSource calls, including those on postbacks, can
				// reach them.
				this.ViewState["CenterUrl"]=url+"/WebServices/ControlCenterService.asmx";
				this.ViewState["AccountId"]=actid;
				
				// LogStart and LogEnd bracket the grid setup and binding; logID pairs the two
				// calls.
				int logID = SystemManager.K3Log.LogStart(this);
				InitialGrid();
				this.dgItemList.AutoSort = true;

				// Each call pairs a row attribute name with the data column that supplies its
				// value.
				this.dgItemList.RegisteRequireGenerateAttribute("website","FURL");
				this.dgItemList.RegisteRequireGenerateAttribute("acctid","FAccountCode");
				this.dgItemList.RegisteRequireGenerateAttribute("websiteName","FName");
				this.dgItemList.DataBind();

				SystemManager.K3Log.LogEnd(logID, 0);
			}

		}

		/// <summary>
		/// The grid raises this event whenever it needs data; rows are keyed by the FID column.
		/// </summary>
		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{
			DataTable dt=new DataTable();
			Kingdee.Web.UI.WebControls.KDGrid grid=(Kingdee.Web.UI.WebControls.KDGrid) sender;
			grid.DataSource=GetDatasource();
			grid.DataKeyField="FID";
		}
		protected DataTable GetDatasource()
		{
			DataTable dsDataSource;
			try
			{
				// If either ViewState entry is missing, ToString throws and control goes to the
				// catch below, which returns an empty table.
				if(this.ViewState["CenterUrl"].ToString()!=""&&this.ViewState["AccountId"].ToString()!="")
				{
					object[] param=new object[2];
					string currentUserName=WebUtils.GetCurrentUserName();
					param[0]=this.ViewState["AccountId"];
					param[1]=currentUserName;
					// The service is invoked by URL, namespace, class and method name; the result
					// is cast to a DataSet and only its first table is used.
					DataSet ds=(DataSet)WebServiceUtil.InvokeWebservice(this.ViewState["CenterUrl"].ToString(),
						"HrWebService","ControlCenterService",
						"GetWebSites",param);
					dsDataSource=(System.Data.DataTable)ds.Tables[0];
				}
				else
				{
					dsDataSource=new DataTable();
				}
			}

			catch(Exception ex)
			{
				// Double and single quotes are stripped from the message so it can be embedded in
				// a script string.
				string errText=Kingdee.ERP.HRMS.Common.HRResource.GetResource("可能是以下原因:\n1。控制中心地址不存在。\n2。控制中心账套ID不存在，可能重新注册过账套。\n请联系系统管理员重新设置控制中心地址!\n系统信息:\n", "009020034910") + ex.Message.Replace("\"", "").Replace("'", "");
				string caption = Kingdee.ERP.HRMS.Common.HRResource.GetResource("系统信息", "009020034908");
				string description = Kingdee.ERP.HRMS.Common.HRResource.GetResource("获取站点列表失败，请点击高级查看详细信息！", "009020034907");
				// A fresh GUID key makes each registration unique, so repeated failures do not
				// collide.
				this.Page.RegisterClientScriptBlock(Guid.NewGuid().ToString(),ShowMessage.ShowMsg("../Public/","notice",caption,description,errText));
				dsDataSource=new DataTable();
			}
			return dsDataSource;
		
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
			this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);

		}
		#endregion


	}
}
