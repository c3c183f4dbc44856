/*
 * Fills the page banner with the signed-in user's name, position and company, and picks
 * language-specific download and image folders from the culture. A user linked to an employee gets
 * the position and company from a primary-position SQL lookup. A CC user shows the account name
 * and the session's website name. Any other user is shown as system administrator, with the
 * company resolved from a unit code. The company name is then shortened for display, and demo or
 * education logins get an edition tag appended.
 */
using System;
using System.Text;
using System.Data;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.SystemFrameworks;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92
{
	public class banner : KDBasePage
	{
	    protected System.Web.UI.HtmlControls.HtmlInputHidden hasNewMessage;
	    protected System.Web.UI.WebControls.Literal ltusername;
	    protected System.Web.UI.WebControls.Literal ltposition;
	    protected System.Web.UI.WebControls.Literal ltcompanyname;
		#region private property	
		protected string _fullComName;
		protected string _downloadPath;
		protected string _ImagePath;
		protected bool _isCCUser;
		protected bool _isAdmin;
		#endregion
		
		//资源初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources(typeof(banner));

			// Any culture other than zh-cht or en, compared case-insensitively, falls back to the
			// CHS download folder and the base images folder.
			if (base.CultureName.ToLower() == "zh-cht")
			{
				_downloadPath = "CHT";
				_ImagePath = "images/zh-cht";
			}
			else if ( base.CultureName.ToLower() == "en" )
			{
				_downloadPath = "EN";
				_ImagePath = "images/en";
			}
			else
			{
				_downloadPath = "CHS";
				_ImagePath = "images";
			}

			Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");

			User currUser = WebUtils.CurrentUser;
			if (currUser != null)
			{
				Employee currEmp = currUser.Owner;
				if (currEmp != null)
				{
					ltusername.Text = currEmp.Name;
					string position;
					_fullComName = GetCompanyName(currEmp.ID, out position);
					// An empty position from GetCompanyName displays the localized "none" text.
					ltposition.Text = position != "" ? position : HRResource.GetResource("无", "009020033463");
				}
				else if (currUser.UserType == UserTypeEnum.CCUser)
				{
					_isCCUser = true;
					ltusername.Text = currUser.Account;
					_fullComName = this.Session["WebsiteName"].ToString();
					ltposition.Text = HRResource.GetResource("无", "009020033463");
				}
				else
				{
					_isAdmin = true;
					string strCurrentUser = System.Web.HttpContext.Current.User.Identity.Name;
					ltusername.Text = strCurrentUser;
					ltposition.Text = HRResource.GetResource("系统管理员", "009020033462");
					
					//取公司名字
					string unitCode = SysManager.GetUnitCode(strCurrentUser);
					// A null unit code leaves the administrator's company as the localized "none"
					// text.
					if (unitCode != null)
					{
						OrganizationalUnit company = OrganizationalUnit.GetOrganizationalUnit(Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID, unitCode);
						_fullComName = company.Name;
					}
					else
					{
						_fullComName = HRResource.GetResource("无", "009020033463");
					}
				}
			}
			else
			{
				// With no resolved user, only the identity name is shown and the company is empty.
				ltusername.Text = System.Web.HttpContext.Current.User.Identity.Name;
				_fullComName = "";
			}
			
            string tmpFullComName = _fullComName;
            
            //解决当公司名称很长时超出界面的问题
            try
            {
                // This first cut keeps 8 characters plus an ellipsis. The later 12-character cut
                // replaces it only for names longer than 12. For example, a 20-character name
                // shows 12 characters plus "…", while a 10-character name keeps the 8-character
                // cut.
                if (tmpFullComName.Length > 8) 
                {
                    tmpFullComName = tmpFullComName.Substring(0,8) + "…";
                }

                //增加演示版的显示
                SystemManager.LoginVersionEnum IsDemo = (Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginVersionEnum)this.Session["IsDemo"];
                if (IsDemo == Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginVersionEnum.Demo)
                {
                    tmpFullComName += HRResource.GetResource("[演示版]", "009020033464");
                    ltcompanyname.Text = tmpFullComName;
                    // Edition-tagged names return here, so hasNewMessage is left unset on these
                    // paths.
                    return;
                }
                else if (IsDemo == Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginVersionEnum.EduPromote)
                {
                    tmpFullComName += HRResource.GetResource("[教学版]", "009020033470");
                    ltcompanyname.Text = tmpFullComName;
                    return;
                }
                else if (IsDemo == Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginVersionEnum.EduDemo)
                {
                    tmpFullComName += HRResource.GetResource("[教学演示版]", "009020033471");
                    ltcompanyname.Text = tmpFullComName;
                    return;
                }
            }
            catch
            {
            }
            
            if ( _fullComName.Length > 12 ) 
            {
                tmpFullComName = _fullComName.Substring(0,12) + "…";
            }

            ltcompanyname.Text = tmpFullComName;
            hasNewMessage.Value = "no";
			
		}
		

		#region Private methods
		
		/// <summary>
		/// 获取人员的公司
		/// </summary>
		/// <param name="emId"></param>
		/// <param name="primaryPositionName"></param>
		/// <returns></returns>
		private string GetCompanyName(Guid emId, out string primaryPositionName)
		{
			DataTable dtData;
            // Joins the employee's primary position (IsPrimary = 1), if not deleted, to its unit
            // with StatusID 1. The single ? placeholder is bound positionally to emId.
            string strSql = @"SELECT C.ID,C.CategoryID,C.Name,B.Name As PName
									FROM Org_Position_Employee A
									Inner Join Org_Position B On A.PositionID = B.ID
									Inner Join Org_Unit C On B.UnitID = C.ID
									Where A.IsPrimary = 1
									And B.IsDelete = 0
									And C.StatusID = 1				
									And A.EmID = ?
									";

            IDbDataParameter[] prams = {
				DbUtils.MakeGuidInParam("", emId)
			};
			DbUtils.RunSelectCommand(strSql, out dtData, prams);
			
			primaryPositionName = "";
			// No matching row, or a null unit ID, returns an empty company and leaves the position
			// empty.
			if (dtData.Rows.Count <= 0)
				return "";

			if (dtData.Rows[0]["ID"] == DBNull.Value)
			{
				return "";
			}

			primaryPositionName = dtData.Rows[0]["PName"].ToString();

			// Category 1 or 2 returns the unit's own name. Any other category is cast to
			// Department, and its Company's name is returned.
			int unitCategory = int.Parse(dtData.Rows[0]["CategoryID"].ToString());

			if (unitCategory == 1 || unitCategory == 2) //职位或单位是集团
				return dtData.Rows[0]["Name"].ToString();
			else
			{
				OrganizationalUnit com = ((Department)OrganizationalUnit.GetOrganizationalUnit(new Guid(dtData.Rows[0]["ID"].ToString()))).Company;
				return com.Name;
			}
			
		}
		#endregion
		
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
			Response.Cache.SetNoStore();

            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion	
    
	}
}
