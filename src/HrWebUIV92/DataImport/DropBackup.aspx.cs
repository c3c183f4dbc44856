using System;

using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;

using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.HistorySystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;

namespace HrWebUIV92.DataImport
{
	public class DropBackup : KDBasePage
	{
		protected KDErpButton imgHightLevel;
		protected KDErpButton imgBtnSure;
		protected System.Web.UI.WebControls.Literal ltDeleteItemInfo;
		protected System.Web.UI.WebControls.Literal ltscript;

		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{                        
			if (!this.IsPostBack)
			{
				string DeleteItemsID=Request.Params["DeleteItemsID"];
				 
				 
				string[] DeleteItemsidArray=DeleteItemsID.Split(",".ToCharArray());
				foreach (string ItemID in DeleteItemsidArray)
				{
					if ((ItemID!=null)&&(ItemID!=""))
					{
						System.Data.DataTable historydatas= HistoryData.GetHistoryData(new Guid(ItemID));
						if(ltDeleteItemInfo.Text!="")
							ltDeleteItemInfo.Text=ltDeleteItemInfo.Text+",";
						ltDeleteItemInfo.Text=ltDeleteItemInfo.Text+historydatas.Rows[0]["Name"].ToString();

					}
				}
			}
		}
		protected override void OnInit(EventArgs e)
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
			this.imgBtnSure.Click += new System.EventHandler(this.imgBtnSure_Click);

			this.Load += new System.EventHandler(this.Page_Load);

			this.imgHightLevel.Text = HRResource.GetResource("高级&gt;&gt;","009020033817");
          	 
			this.imgBtnSure.Text = HRResource.GetResource("确定","009020033598");
	
		}
		#endregion

		private void imgBtnSure_Click(object sender, System.EventArgs e)
		{
			string DeleteItemsID=Request.Params["DeleteItemsID"];

			string[] DeleteItemsidArray=DeleteItemsID.Split(",".ToCharArray());
			try
			{
				foreach (string ItemID in DeleteItemsidArray)
				{
					if ((ItemID!=null)&&(ItemID!=""))
					{
						System.Data.DataTable historydatas= HistoryData.GetHistoryData(new Guid(ItemID));
						string DataName=historydatas.Rows[0]["Name"].ToString();
						if ((int)historydatas.Rows[0]["Counter"]>0)
						{
							string alertScript="<script>alert('"+DataName +"正被其他用户使用，不能删除！');</script>";
							Response.Write(alertScript);
							continue;
						}
						else
							HistoryData.Delete(new Guid(ItemID));
					}


				}
				WindowClose();
			}
			catch
			{
				Response.Redirect( "../ErrHandle/HumanSystemError.aspx?ErrMsg="+ Server.HtmlEncode("删除出错！") + "~" + Server.HtmlDecode("请确认操作是否有误！")  );
			}
		}
		
		private void WindowClose()
		{
			ltscript.Text="m_dictReturn = true;window.close();";
		}
 
}
}
