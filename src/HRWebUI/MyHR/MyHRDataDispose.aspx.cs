/*
 * Serves as a request/response endpoint that returns only plain text. Page_Load resolves the
 * current user, loads the posted request body as XML, and passes it to Operate. Operate reads the
 * first OpeType element and dispatches to one handler. Each handler pulls further elements by tag
 * name and usually joins them, with the current user's name and ID, into one newline-separated
 * argument string for a team or settings facade, returning that facade's string. Exceptions become
 * their message text, which is written back as the response like any other result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MyHR;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.Library;

namespace HRWebUI.MyHR
{
	/// <summary>
	/// MyHRDataDispose 
	/// </summary>
	public class MyHRDataDispose : Kingdee.HR.Base.KDBasePage
	{
        /// <summary>
        /// Set in Page_Load before Operate runs; the handlers that append the user's name and ID
        /// depend on it being loaded first.
        /// </summary>
        private User CurrentUser;
		private void Page_Load(object sender, EventArgs e)
		{
            // 在此处放置初始_RC化页的用户代码
            base.PrepareResources(typeof(MyHRDataDispose));

			string strRes ="";

			CurrentUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(Kingdee.ERP.HRMS.WebUI.WebUtils.GetCurrentUserName());

			XmlDocument xmlDom = new XmlDocument();
			// With no resolver the parser does not fetch external resources such as DTDs
			// referenced by the posted document.
			xmlDom.XmlResolver = null;
			// The body must be well-formed XML. A load failure throws here, outside Operate's try,
			// so it is not turned into a message string.
			xmlDom.Load(Request.InputStream);
			strRes = Operate(xmlDom);

			// Clearing drops any buffered page output so the client receives only the result
			// string; Response.End then stops the rest of the page lifecycle.
			Response.Clear();
			Response.Write(strRes);
			Response.End();
		}

		#region Web 窗体设计器生成的代_RC
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代_R编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		/// <summary>
		/// 操作DataBase
		/// </summary>
		/// <param name="xmlDom"></param>
		/// <returns></returns>
		private string Operate(XmlDocument xmlDom)
		{
			string strRes = "";
			string strInfo = "";

			try
			{
				// Only the first OpeType element is read. If it is missing, Item(0) returns null,
				// and the resulting exception is reported as its message text.
				strInfo = xmlDom.GetElementsByTagName("OpeType").Item(0).InnerText;

				// An unknown operation name falls to default and returns an empty string.
				switch(strInfo)
				{
					case "AddMyTeamMember":
						strRes = AddMyTeamMember(xmlDom);
						break;
                    case "AddDefMember": //增加常用HR成员
                        strRes = AddDefMember(xmlDom);
                        break;
					case "UpdateMyTeam":
						strRes = UpdateMyTeam(xmlDom);
						break;
					case "DelMyTeamMember":
						strRes = DelMyTeamMember(xmlDom);
						break;
					case "GetEmpCountByDark":
						strRes = GetEmpCountByDark(xmlDom);
						break;
					case "GetOrgUnitCountByDark":
						strRes = GetOrgUnitCountByDark(xmlDom);
						break;
					case "SaveMyHRISetting":
						strRes = SaveMyHRISetting(xmlDom);
						break;
					case "OrgUnitInfo":
						strRes = GetUnitInfo(xmlDom);
						break;
                    case "GetOrgUnitStatusID":
                        strRes = GetOrgUnitStatusID(xmlDom);
                        break;
                    case "CheckRightByFunctionID":
                        strRes =this.CheckRightByFunctionID(xmlDom);
                        break;
					default:
						break;
				}
			}
			catch(Exception err)
			{
				// This also covers GetOrgUnitStatusID and CheckRightByFunctionID, which have no
				// try of their own, so a bad GUID or a missing unit comes back as message text.
				strRes = err.Message;
			}
			return strRes;
		}
        /// <summary>
        /// 取得OrgUnit状态ID
        /// </summary>
        /// <param name="xmlDom"></param>
        /// <returns></returns>
        public string GetOrgUnitStatusID(XmlDocument xmlDom)
        {
            string strRet = "";
            // Data must hold GUID text; any other format throws in the Guid constructor.
            string strID = xmlDom.GetElementsByTagName("Data").Item(0).InnerText;
            Guid orgUID = new Guid(strID);
            OrganizationalUnit org = OrganizationalUnit.GetOrganizationalUnit(orgUID);
            strRet = org.StatusID;

            return strRet;
        }

        /// <summary>
        /// 权限检查
        /// </summary>
        /// <param name="xmlDom"></param>
        /// <returns></returns>
        public string CheckRightByFunctionID(XmlDocument xmlDom)
        {
            // The response is the text "true" or "false"; it becomes "false" only when the
            // permission mapped from the function ID fails validation.
            string strRet = "true";
            string strFunctionID = xmlDom.GetElementsByTagName("Data").Item(0).InnerText;
            Guid permID = Guid.Empty;

            permID = MyK3Function.getPermIDByFunctionID(strFunctionID);
            if (!Kingdee.ERP.HRMS.WebUI.WebUtils.ValidatePermission(permID))
            {
                strRet = "false";
            }
                       
            return strRet;
        }

		private string GetEmpCountByDark(XmlDocument xmlDom)//根据关键字查找符合条件的员工的个数
		{
			string strRet = "";
			Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam mt = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
			string arg = "";
			//取得访问当前HRM系统的用户所属公司的权限编码，用来限制可见的员工范围
			string[] companyNumber = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode(new Guid("2D5ED1DD-13EC-4A99-937C-C73C0323E79C"));

			try
			{
				arg=xmlDom.GetElementsByTagName("Data").Item(0).InnerText;

				// Builds the pipe-separated list "1|2|3|4" that is passed unchanged to the facade.
				string isManageNow = "1"+"|"+"2"+"|"+"3"+"|"+"4";

				strRet = mt.GetEmpCountByDark(arg, companyNumber, isManageNow);

			}
			catch(Exception er)
			{
				strRet=er.Message;
			}
			finally
			{
				mt=null;
			}

			return strRet;
		}

		/// <summary>
		/// Same flow as GetEmpCountByDark, but without the status list.
		/// </summary>
		private string GetOrgUnitCountByDark(XmlDocument xmlDom)//根据关键字查找符合条件的部门的个数
		{
			string strRet = "";
			Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam mt = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
			string arg = "";
			//取得访问当前HRM系统的用户所属公司的权限编码，用来限制可见的员工范围
			string[] companyNumber = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode(new Guid("2D5ED1DD-13EC-4A99-937C-C73C0323E79C"));

			try
			{
				arg=xmlDom.GetElementsByTagName("Data").Item(0).InnerText;
      
				strRet = mt.GetOrgUnitCountByDark(arg, companyNumber);

			}
			catch(Exception er)
			{
				strRet=er.Message;
			}
			finally
			{
				mt=null;
			}
			return strRet;
		}

		private string AddMyTeamMember(XmlDocument xmlDom)//把指定员工集合添加到我的团队
		{
			string strRet = "";
			// The facade receives four newline-terminated lines in a fixed order:
			// "<IDS>\n<Names>\n<user name>\n<user ID>\n".
			StringBuilder arg = new StringBuilder();
			Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam mt = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();

			try
			{
				arg.Append(xmlDom.GetElementsByTagName("IDS").Item(0).InnerText);
				arg.Append("\n");
				arg.Append(xmlDom.GetElementsByTagName("Names").Item(0).InnerText);
				arg.Append("\n");
				arg.Append(CurrentUser.Name);
				arg.Append("\n");
				arg.Append(CurrentUser.ID.ToString());	
				arg.Append("\n");
				strRet = mt.AddMyTeamMember(arg.ToString());
			}
			catch(Exception err)
			{
				strRet=err.Message; 
			}
			finally
			{
				arg=null;
				mt=null;
			}
			return strRet;
		}

        /// <summary>
        /// Ignores the posted XML; the argument comes only from the current user.
        /// </summary>
        private string AddDefMember(XmlDocument xmlDom) //把指定员工集合添加到HR
        {
            string strRet = "";
            StringBuilder arg = new StringBuilder();
            Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam mt = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();

            try
            {

                // Unlike the team calls, this uses key=value lines: "EMID=<employee ID for the
                // user>\nUserName=<name>\nUserID=<id>\n".
                arg.Append("EMID=");
                arg.Append(mt.GetEMIDByUserID(CurrentUser.ID));
                arg.Append("\nUserName=");
                arg.Append(CurrentUser.Name);
                arg.Append("\nUserID=");
                arg.Append(CurrentUser.ID.ToString());
                arg.Append("\n");
                strRet = mt.AddDefMember(arg.ToString());
            }
            catch (Exception err)
            {
                strRet = err.Message;
            }
            finally
            {
                arg = null;
                mt = null;
            }
            return strRet;
        }
		private string DelMyTeamMember(XmlDocument xmlDom)//把指定员工集合从我的团队中删除
		{
			string strRet = "";
			StringBuilder arg = new StringBuilder();
			Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam mt = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();

			try
			{
				// Uses the same four-line layout as AddMyTeamMember, so the facade can split both
				// the same way.
				arg.Append(xmlDom.GetElementsByTagName("IDS").Item(0).InnerText);
				arg.Append("\n");
				arg.Append(xmlDom.GetElementsByTagName("Names").Item(0).InnerText);
				arg.Append("\n");
				arg.Append(CurrentUser.Name);
				arg.Append("\n");
				arg.Append(CurrentUser.ID.ToString());	
				arg.Append("\n");
				strRet = mt.DelMyTeamMember(arg.ToString());
			}
			catch(Exception err)
			{
				strRet=err.Message; 
			}
			finally
			{
				arg=null;
				mt=null;
			}
			return strRet;
		}

		private string UpdateMyTeam(XmlDocument xmlDom)//更改当前用户的团队设置
		{
			string strRet="";
			StringBuilder arg = new StringBuilder();
			Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam mt=new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
			try
			{
				arg.Append(xmlDom.GetElementsByTagName("IDS").Item(0).InnerText);
				arg.Append("\n");
				arg.Append(xmlDom.GetElementsByTagName("Names").Item(0).InnerText);
				arg.Append("\n");
				arg.Append(CurrentUser.Name);
				arg.Append("\n");
				arg.Append(CurrentUser.ID.ToString());	
				arg.Append("\n");
				// The first four lines match AddMyTeamMember; isShowPic and Sequence follow as the
				// fifth and sixth lines.
				arg.Append(xmlDom.GetElementsByTagName("isShowPic").Item(0).InnerText);
				arg.Append("\n");
				arg.Append(xmlDom.GetElementsByTagName("Sequence").Item(0).InnerText);
				arg.Append("\n");

				strRet = mt.UpdateMyTeam(arg.ToString());
			}
			catch(Exception er)
			{
				strRet=er.Message; 
			}
			finally
			{
				arg=null;
				mt=null;
			}
			return strRet;

		}

		private string SaveMyHRISetting(XmlDocument xmlDom)//保存MyHRIS设置
		{
			string strRet = "";
			StringBuilder arg=new StringBuilder();
			Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyHRISetting hrisSetting = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyHRISetting();

			try
			{
				// The posted argStr text is passed through first, and UserName= and UserID= lines
				// are appended after it.
				arg.Append(xmlDom.GetElementsByTagName("argStr").Item(0).InnerText);
				arg.Append("\nUserName=");
				arg.Append(CurrentUser.Name);
				arg.Append("\nUserID=");
				arg.Append(CurrentUser.ID.ToString());
				arg.Append("\n");

				strRet = hrisSetting.SaveMyHRISetting(arg.ToString());
			}
			catch(Exception er)
			{
				strRet=er.Message;
			}
			finally
			{
				arg=null;
				hrisSetting=null;
			}
			return strRet;
		}

		private string GetUnitInfo(XmlDocument xmlDom)//得到部门的信息
		{
			string strRet = "";
			StringBuilder arg =new StringBuilder();
			Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam mt=new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
			try
			{
				// Uses the same argStr-plus-user-lines layout as SaveMyHRISetting, sent to the
				// team facade instead.
				arg.Append(xmlDom.GetElementsByTagName("argStr").Item(0).InnerText);
				arg.Append("\nUserName=");
				arg.Append(CurrentUser.Name);
				arg.Append("\nUserID=");
				arg.Append(CurrentUser.ID.ToString());
				arg.Append("\n");
			
				strRet = mt.GetUnitInfo(arg.ToString());
			}
			catch(Exception err)
			{
				strRet=err.Message;
			}
			finally
			{
				arg=null;
				mt=null;
			}
			return strRet;

		}		
	}
}
