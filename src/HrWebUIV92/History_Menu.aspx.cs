/*
 * Builds a client-side menu script from the current employee's report permission rows. Page_Load
 * reads mainMenu and sysId from the query string, loads the signed-in user, and puts the script
 * from BuiltMenuString into ltscript. On the first request it also maps the session language to a
 * short code kept in ViewState as ResLanguage.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92
{
	public class History_Menu : Kingdee.HR.Base.KDBasePage
    {
		protected string mainMenu;
		protected int m_sysId;
		private string m_currentuser;
		protected Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User _user;
		protected System.Web.UI.WebControls.Literal ltscript;
		/// <summary>
		/// False when no current employee is found, in which case the menu script is empty.
		/// </summary>
		protected bool HasEmpData;

		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(History_Menu));
			// mainMenu defaults to 'imgSubSys' when missing or empty.
			if(Request.QueryString["mainMenu"]!=null && Request.QueryString["mainMenu"]!="")
			{
				mainMenu=Request.QueryString["mainMenu"];
			}
			else
			{
				mainMenu="imgSubSys";
			}

			string sysID=Request.QueryString["sysId"];
			if (sysID!=null && sysID!="")
			{
				// sysId must be an integer, or int.Parse throws. When missing or empty it defaults
				// to 8.
				m_sysId=int.Parse(Request.QueryString["sysId"]);
			}
			else
			{
				m_sysId=8;//人事管理
			}

			// The response is encoded as GB2312.
			Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
			string userName = HttpContext.Current.User.Identity.Name;
			m_currentuser=userName;
 
			_user=Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(userName);
			ltscript.Text=BuiltMenuString();
                        if (!this.Page.IsPostBack)
                        {
                            ResLanguage = GetResLanguage();
                        }
		}

		protected string BuiltMenuString()
		{
			string userName=HttpContext.Current.User.Identity.Name;
			System.Globalization.CultureInfo culInfo=HRResource.GetCultureInfo();
			// HasEmpData starts as true and is set to false only when there is no current
			// employee.
			HasEmpData=true;
			Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee hremp=Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee;
			if (hremp!=null)
			{
				DataTable dataTable=hremp.GetNoReportPermissions();
				System.Text.StringBuilder s=new System.Text.StringBuilder();
				s.Append("content='';");
				for (int i=0;i<dataTable.Rows.Count;i++)
				{
					DataRow dr=dataTable.Rows[i];
					int sequence=(int)dr["Sequence"];
					// Only rows with a Sequence from 800 to 885 produce script; for example, 885
					// is kept and 886 is skipped.
					if (sequence>=800 && sequence<886)
					{
						string id=dr["ID"].ToString().Trim();
						string name=dr["name"].ToString().Trim();
						// Culture 'zh-CHT' reads Name_CHT, 'en' reads Name_EN, and any other
						// culture keeps the name column.
						if (culInfo.Name=="zh-CHT")
						{
							name=dr["Name_CHT"].ToString().Trim();
						}
						else if (culInfo.Name =="en")
						{
							name=dr["Name_EN"].ToString().Trim();
						}
						int treeLevel=(int)dr["treelevel"];
						// A level-1 row opens a new group: the script increments sortIndex and
						// adds a title under it.
						if (treeLevel==1)
						{
							s.Append(@"
							sortIndex=sortIndex+1;
							content=content+addTitle(sortIndex,'");
							s.Append(name);
							s.Append("','");
							s.Append(id);
							s.Append("','');");
						}
						else if (treeLevel==2)
						{
							// A level-2 row directly followed by a level-3 row becomes a subtitle.
							// Otherwise, including when it is the last row, it becomes an item.
							// The next row is checked whatever its Sequence.
							if (i+1<dataTable.Rows.Count)
							{
								int nextTreeLevel=(int)dataTable.Rows[i+1]["treelevel"];
								if (nextTreeLevel==3)
								{
									s.Append(@"
								content=content+addSubTitle(sortIndex,'");
									s.Append(name);
									s.Append("','");
									s.Append(id);
									s.Append("','')");
									continue;
								}
							}
							s.Append(@"
							content=content+addItem(sortIndex,'");
							s.Append(name);
							s.Append("','");
							s.Append(id);
							s.Append("','')");
						}
						else
						{
							// Rows at any other level become sub-items under the current
							// sortIndex.
							s.Append(@"
								content=content+addSubItem(sortIndex,'");
							s.Append(name);
							s.Append("','");
							s.Append(id);
							s.Append("','')");
						}
					}
				}

				return s.ToString();
			}

			HasEmpData=false;

			return "";
		}

                #region 绑定语言
                /// <summary>
                /// Kept in ViewState, so the value set on the first load survives postbacks. It is
                /// empty if never set.
                /// </summary>
                protected string ResLanguage
                {
                    get
                    {
                        if (ViewState["ResLanguage"] == null)
                            return string.Empty;

                        return ViewState["ResLanguage"].ToString();
                    }
                    set
                    {
                        ViewState["ResLanguage"] = value;
                    }
                }
                /// <summary>
                /// Maps the session language to a short code: 'zh-cht' gives 'cht', 'en' gives
                /// 'en', and a missing value or anything else gives 'chs'. HRRoute stores the
                /// normalized 'zh-chs', 'zh-cht' or 'en' under this same session key.
                /// </summary>
                private string GetResLanguage()
                {
                    if (Session["CurrentLanguage"]==null)
			{
                        return "chs";
			}
                    string curLang = Session["CurrentLanguage"].ToString().ToLower();

                    switch (curLang)
                    {
                        case "zh-cht":
                            return "cht";
                        case "en":
                            return "en";
                    }

                    return "chs";
                }
                #endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 引发 Init 事件。
		/// </summary>
		/// <param name="e">包含事件数据的 EventArgs。</param>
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
    }
}
