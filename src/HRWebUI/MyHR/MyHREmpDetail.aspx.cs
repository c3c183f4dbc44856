/*
 * Shows one employee's basic profile. The employee ID comes in the emid query parameter and is
 * kept in ViewState through the Employee property. On the first request, InitEmployeeBaseInfo
 * loads the employee through the HR business facade and fills the code, name, status, unit,
 * position, job and superior labels and the photo. The photo comes from the EmployeePhoto.aspx
 * handler when stored photo content exists; otherwise it is a static file under
 * HumanManage/Photos, with a placeholder image chosen by the current resource culture as the
 * fallback.
 */
using System;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;

using System.Resources;

namespace HRWebUI.MyHR
{
	public class MyHREmpDetail : Kingdee.HR.Base.KDBasePage 
	{
		protected System.Web.UI.WebControls.Label lblCode;
		protected System.Web.UI.WebControls.Label txtName;
		protected System.Web.UI.WebControls.Label txtUnit;
		protected System.Web.UI.WebControls.Label txtPosition;
		protected System.Web.UI.WebControls.Label txtJobName;
		protected System.Web.UI.WebControls.Label txtPrincipal;
		protected System.Web.UI.WebControls.Image Photo;
		protected string con;
		protected string m_emid = "";
		protected System.Web.UI.WebControls.Label txtStatus;

		/// <summary>
		/// Entity操作权限范围
		/// </summary>
		protected string RangesCode
		{
			get
			{
				// Kept in ViewState so it survives postbacks; an unset value reads as an empty
				// string rather than null.
				if (ViewState["RangesCode"] == null)
					return string.Empty;
				else
					return ViewState["RangesCode"].ToString();
			}
			set
			{
				ViewState["RangesCode"] = value;
			}
		}

		/// <summary>
		/// 权限点
		/// </summary>
		protected string PermissionString
		{
			get
			{
				// Same ViewState pattern as RangesCode, under its own key; unset reads as an empty
				// string.
				if (ViewState["PermissionString"] != null)
					return ViewState["PermissionString"].ToString();
				else
					return "";
			}
			set
			{
				ViewState["PermissionString"] = value;
			}
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
            //资源型
            this.PrepareResources(typeof(MyHREmpDetail));
			// Only a present, non-empty emid replaces the stored ID, so a postback without the
			// query string keeps the employee already saved in ViewState.
			if(Request["emid"] != null & Request["emid"] != "")
			{
				this.Employee=Request["emid"];
			}
			// 在此处放置用户代码以初始化页面		
			if(!IsPostBack)
			{
				// Loading runs only on the first request. Employee must hold a GUID string by
				// then, because InitEmployeeBaseInfo parses it with new Guid, and an empty or
				// malformed value throws.
				InitEmployeeBaseInfo();
			}
		}

		/// <summary>
		/// 当前编辑帐号
		/// </summary>
		protected string Employee
		{
			get
			{
				if ( ViewState["EmployeeID"] == null )
					return string.Empty;
				else
					return ViewState["EmployeeID"].ToString();
			}
			set
			{
				ViewState["EmployeeID"] = value;
			}
		}

		
		private void InitEmployeeBaseInfo()
		{
			Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee ee = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee(new Guid(Employee));
			// The photo handler URL, keyed by employee ID, is the default source; it is kept only
			// when stored photo content exists for this employee.
			string PhotoName = GetPhotoUrl(ee.ID,"photos/"+ee.PhotoName);
			
			// Without stored content the static file named by the employee's photo name is used. A
			// name that is itself one of the three placeholder images is replaced by the
			// placeholder for the current culture, e.g. none.gif under culture en becomes
			// none_en.gif.
			if(Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Accessory.GetPhotoContent(ee.ID) == null)
			{
				string photoName = ee.PhotoName;
				PhotoName = "../HumanManage/Photos/" + photoName;
				if(photoName.ToLower() == "none.gif" || photoName.ToLower() == "none_cht.gif" || photoName.ToLower() == "none_en.gif")
				{
					if(Resources.Culture.Name.ToLower()=="zh-cht")
					{
						PhotoName = "../HumanManage/Photos/none_cht.gif";
					}
					else if(Resources.Culture.Name.ToLower()=="en")
					{
						PhotoName = "../HumanManage/Photos/none_en.gif";
					}
					else
					{
						PhotoName = "../HumanManage/Photos/none.gif";
					}
				}
				// A file that does not exist on disk also falls back to the culture placeholder;
				// cultures other than zh-cht and en get none.gif.
				if(!File.Exists(Server.MapPath(PhotoName)))
				{
					if(Resources.Culture.Name.ToLower()=="zh-cht")
					{
						PhotoName = "../HumanManage/Photos/none_cht.gif";
					}
					else if(Resources.Culture.Name.ToLower()=="en")
					{
						PhotoName = "../HumanManage/Photos/none_en.gif";
					}
					else
					{
						PhotoName = "../HumanManage/Photos/none.gif";
					}
				}
			}
			Photo.ImageUrl = PhotoName;

			lblCode.Text = ee.Code;
			txtName.Text = ee.Name;

			txtName.Text = ee.Name;

			string _status = string.Empty;
			// Only the resigned, retired and inactive states produce a bracketed localized suffix;
			// any other status leaves the status label empty.
			switch(ee.Status)
			{
				case Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Status.ResignOffice:
					_status = "(" + HRResource.GetResource("离职","009020034445") + ")";
					break;
				case Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Status.Retirement:
					_status = "(" + HRResource.GetResource("离退休","009020034446") + ")";
					break;
				case Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Status.inactive:
					_status = "(" + HRResource.GetResource("不在职", "009020034447") + ")";
					break;
			}
			txtStatus.Text = _status;

			// Unit text is company/department when a department is set, else the company name,
			// else the name of the primary position's organizational unit.
			if(ee.Department != null)
			{
				txtUnit.Text = ee.Department.Company.Name + "/" + ee.Department.Name;

			}
			else
			{
				Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Company company = ee.Company; 
				if(company != null)
				{
					txtUnit.Text = company.Name;
				}
				else
				{
					txtUnit.Text = ee.PrimaryPosition.OrganizationalUnit.Name;
				}
			}

			// The tooltip repeats the full unit text, which can be longer than the label shows.
			txtUnit.ToolTip = txtUnit.Text;
			if(ee.PrimaryPosition != null)
			{
				txtPosition.Text = ee.PrimaryPosition.Name;
				
				if(ee.PrimaryPosition.Job!=null)
				{
					txtJobName.Text = ee.PrimaryPosition.Job.Name;
				}

				// The superior shown is the first owner of the primary position's higher-up
				// position; with no higher-up or no owners the principal label keeps its previous
				// text.
				Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Position poHigher = ee.PrimaryPosition.HigherUp;
				if (poHigher != null)
				{
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.EmployeeCollection emC = poHigher.Owners;

					foreach (Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee emLevelM in emC)
					{
						txtPrincipal.Text = emLevelM.Name;
						break;
					}
				}
			}
			else
			{
				// Without a primary position, the position label shows a localized no-position
				// text and the job and principal labels are cleared.
				txtPosition.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("暂无职位","009020034401");
				txtJobName.Text = "";
				txtPrincipal.Text = "";
				
			}
		}

		protected string GetPhotoUrl(Guid empid,string fileName)
		{					
			try
			{

				// Only the employee ID goes into the URL; fileName does not change the result.
				return @"../HumanManage/EmployeePhoto.aspx?EmployeeID=" + empid.ToString() ;
			}
			catch
			{
				return @"../HumanManage/EmployeePhoto.aspx?EmployeeID=" + empid.ToString();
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
