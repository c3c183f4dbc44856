/*
 * Renders the signed-in user's team as a grid of up to 20 member cards. On the first request
 * Page_Load runs a licence check through CheckDog and redirects to the error page if it fails. On
 * every request it reads the IsAutoJuniorInMyteam profile flag and then calls InitData. InitData
 * loads the member table from the MyTeam business facade, fills each slot's three labels and
 * hidden ID by looking the controls up by name, and writes a script block of tooltip titles into
 * initLabel. getPartTimeName and getPartTimeTitle add the member's part-time positions and units
 * to the labels and to the titles.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.MyHR
{
	/// <summary>
	/// 我的团队
	/// </summary>
	public class MyTeam : Kingdee.HR.Base.KDBasePage
	{
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.Image Image2;
		protected System.Web.UI.WebControls.Image Image3;
		protected System.Web.UI.WebControls.Image Image4;
		protected System.Web.UI.WebControls.Image Image5;
		protected System.Web.UI.WebControls.Image Image6;
		protected System.Web.UI.WebControls.Image Image7;
		protected System.Web.UI.WebControls.Image Image8;
		protected System.Web.UI.WebControls.Image Image9;
		protected System.Web.UI.WebControls.Image Image10;
		protected System.Web.UI.WebControls.Image Image11;
		protected System.Web.UI.WebControls.Image Image12;
		protected System.Web.UI.WebControls.Image Image13;
		protected System.Web.UI.WebControls.Image Image14;
		protected System.Web.UI.WebControls.Image Image15;
		protected System.Web.UI.WebControls.Image Image16;
		protected System.Web.UI.WebControls.Image Image17;
		protected System.Web.UI.WebControls.Image Image18;
		protected System.Web.UI.WebControls.Image Image19;
		protected System.Web.UI.WebControls.Image Image20;
		/// <summary>
		/// Each slot n from 1 to 20 is a hidden IDn that holds the member's EM_ID, plus LabelN1 for
		/// the name, LabelN2 for the position and LabelN3 for the unit; InitData finds these by
		/// name, so renaming them in the markup breaks the lookup.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID1;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID2;
		protected System.Web.UI.WebControls.Label Label21;
		protected System.Web.UI.WebControls.Label Label22;
		protected System.Web.UI.WebControls.Label Label23;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID3;
		protected System.Web.UI.WebControls.Label Label31;
		protected System.Web.UI.WebControls.Label Label32;
		protected System.Web.UI.WebControls.Label Label33;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID4;
		protected System.Web.UI.WebControls.Label Label41;
		protected System.Web.UI.WebControls.Label Label42;
		protected System.Web.UI.WebControls.Label Label43;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID5;
		protected System.Web.UI.WebControls.Label Label51;
		protected System.Web.UI.WebControls.Label Label52;
		protected System.Web.UI.WebControls.Label Label53;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID6;
		protected System.Web.UI.WebControls.Label Label61;
		protected System.Web.UI.WebControls.Label Label62;
		protected System.Web.UI.WebControls.Label Label63;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID7;
		protected System.Web.UI.WebControls.Label Label71;
		protected System.Web.UI.WebControls.Label Label72;
		protected System.Web.UI.WebControls.Label Label73;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID8;
		protected System.Web.UI.WebControls.Label Label81;
		protected System.Web.UI.WebControls.Label Label82;
		protected System.Web.UI.WebControls.Label Label83;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID9;
		protected System.Web.UI.WebControls.Label Label91;
		protected System.Web.UI.WebControls.Label Label92;
		protected System.Web.UI.WebControls.Label Label93;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID10;
		protected System.Web.UI.WebControls.Label Label101;
		protected System.Web.UI.WebControls.Label Label102;
		protected System.Web.UI.WebControls.Label Label103;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID11;
		protected System.Web.UI.WebControls.Label Label111;
		protected System.Web.UI.WebControls.Label Label112;
		protected System.Web.UI.WebControls.Label Label113;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID12;
		protected System.Web.UI.WebControls.Label Label121;
		protected System.Web.UI.WebControls.Label Label122;
		protected System.Web.UI.WebControls.Label Label123;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID13;
		protected System.Web.UI.WebControls.Label Label131;
		protected System.Web.UI.WebControls.Label Label132;
		protected System.Web.UI.WebControls.Label Label133;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID14;
		protected System.Web.UI.WebControls.Label Label141;
		protected System.Web.UI.WebControls.Label Label142;
		protected System.Web.UI.WebControls.Label Label143;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID15;
		protected System.Web.UI.WebControls.Label Label151;
		protected System.Web.UI.WebControls.Label Label152;
		protected System.Web.UI.WebControls.Label Label153;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID16;
		protected System.Web.UI.WebControls.Label Label161;
		protected System.Web.UI.WebControls.Label Label162;
		protected System.Web.UI.WebControls.Label Label163;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID17;
		protected System.Web.UI.WebControls.Label Label171;
		protected System.Web.UI.WebControls.Label Label172;
		protected System.Web.UI.WebControls.Label Label173;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID18;
		protected System.Web.UI.WebControls.Label Label181;
		protected System.Web.UI.WebControls.Label Label182;
		protected System.Web.UI.WebControls.Label Label183;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID19;
		protected System.Web.UI.WebControls.Label Label191;
		protected System.Web.UI.WebControls.Label Label192;
		protected System.Web.UI.WebControls.Label Label193;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ID20;
		protected System.Web.UI.WebControls.Label Label201;
		protected System.Web.UI.WebControls.Label Label202;
		protected System.Web.UI.WebControls.Label Label203;
		/// <summary>
		/// Set to i+1 on each pass of InitData's loop, so it ends as the number of filled slots, at
		/// most 20; it stays 0 when no row has isShowPic=1.
		/// </summary>
		protected int EmpCount;

		/// <summary>
		/// Held as the string "false" or "true" and compared as a string in InitData, not as a
		/// bool.
		/// </summary>
		private string _isAutoShow="false";
		/// <summary>
		/// 是否自动显示部门内的下属
		/// </summary>
		protected string IsAutoShow
		{
			get
			{
				return _isAutoShow;
			}
			set
			{
				_isAutoShow=value;
			}

		}
	

		/// <summary>
		/// InitData runs on postbacks as well as on the first request, so the labels and initLabel
		/// are rebuilt each time rather than restored from view state.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            //资源型
            this.PrepareResources(typeof(MyTeam));
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				// Used when the session has no UserGroupType value.
				string userGroup = "gr";

				if (Session["UserGroupType"] != null)
				{
					userGroup = Session["UserGroupType"].ToString();
				}

				try
				{
                    Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog(userGroup);
				}
				catch (Exception err) 
				{
                    Kingdee.HR.Base.KDBasePage.RedirectErrorPage(this, err);
					// Returning here keeps the profile check and InitData from running after the
					// redirect to the error page.
					return;
				};
			}

            // A new page instance starts each request at "false", so this switches to the
            // auto-added member list only while the profile setting stays true.
            if (Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.IsSystemProfileSetTrue("IsAutoJuniorInMyteam"))
			{
				this.IsAutoShow="true";
			}
			
			InitData();
		
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs, so the Load event
		/// reaches the handler.
		/// </summary>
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
		/// <summary>
		/// Slot i (zero-based) receives the EM_ID of the i-th shown member; the size of 20 matches
		/// the number of slot controls.
		/// </summary>
		protected string[] IDar = new string[20];
		protected string initLabel  = "";
		protected string _ExistTeamMember = "1";
		protected string _EMID = "";
		/// <summary>
		/// Chooses the data source by IsAutoShow: GetPhotoList limited by the permission ranges of
		/// a fixed menu ID, or AutoAddDefMember for the user and _EMID. It then keeps only shown
		/// rows, fills the slots in Sequence order and stores the finished script in initLabel.
		/// </summary>
		private bool InitData()
		{
			bool Exist = false;
			StringBuilder sb = new StringBuilder();
			string UserID = WebUtils.CurrentUser.ID.ToString();
			Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam team = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
            _EMID = team.GetEMIDByUserID(new Guid(UserID));
			_ExistTeamMember = team.ExistTeamMember(new Guid(UserID));
			Guid menuID = new Guid("2D5ED1DD-13EC-4A99-937C-C73C0323E79C");
			string[] ranges  = WebUtils.GetUserPermissionRanges(menuID);
			DataTable dt;
			object objControl = null;

			// The script tag is opened before the try and closed after the finally, so initLabel
			// always holds a closed script block, even when loading throws part way through.
			sb.Append("<script language=javascript>");
			try
			{
              
				if (this.IsAutoShow=="false")
				{
					dt = team.GetPhotoList(UserID, ranges);
				}
				else
				{                    
					dt = team.AutoAddDefMember(UserID,_EMID);
				}

				// Only rows with isShowPic=1 appear, sorted by Sequence; for example, shown rows
				// with Sequence 3, 1 and 2 fill slots 1, 2 and 3 in the order 1, 2, 3.
				DataRow[] dr = dt.Select("isShowPic=1", "Sequence");
				// pics counts every row of the table, including rows with isShowPic other than 1,
				// so it can exceed the number of filled slots.
				sb.Append("var pics = " + dt.Rows.Count.ToString() + ";");
				if (dr.Length > 0)
				{
					// Capped at 20 because only 20 slots exist; with 25 shown rows, the rows after
					// the 20th are ignored.
					for(int i=0;i<dr.Length && i<20;i++)
					{
						string controlName = "";
						string name = dr[i]["EmpName"].ToString();
						dr[i]["Status"].ToString();
						string pos = dr[i]["PosName"].ToString();
						string unit = dr[i]["UnitName"].ToString();
						string posID = dr[i]["PositionID"].ToString();
						string unitID = dr[i]["UnitID"].ToString();
						string emid = dr[i]["EM_ID"].ToString();
						string isPrimary = dr[i]["isPrimary"].ToString();
						string desc = "";

						EmpCount = i+1;

						DataTable dtPartTimeInfo = team.GetMyInfoPartTimePosInRange("EM_ID=" + emid + "\n", ranges);
						// Drops part-time rows that have the member's own PositionID, so the
						// position already shown first is not listed again as a part-time one.
						DataRow[] drUnderOwn = dtPartTimeInfo.Select("PosID<>'" + posID + "'");

						// Control names are "Label" plus the one-based slot number plus the column
						// digit: slot 1 gives Label11, Label12 and Label13, and slot 10 gives
						// Label101, Label102 and Label103.
						controlName = "Label" + (i + 1).ToString() + "1";
						desc = getPartTimeName(name, "EmpName", null, "ID" + (i+1).ToString(), true,emid);
						objControl = getControlByName(controlName);
						((Label)objControl).Text = desc;
						controlName = "Label" + (i + 1).ToString() + "2";
						desc = getPartTimeName(pos, "PosName", drUnderOwn, "ID" + (i+1).ToString(), true,posID);
						// Compared without regard to case; a secondary row gets the part-time
						// resource text before its position links.
						if(isPrimary.ToLower() == "false")
						{
							desc = Kingdee.ERP.HRMS.Common.HRResource.GetResource("兼","009020036014")+desc;
						}
						objControl = getControlByName(controlName);
						((Label)objControl).Text = desc;
						controlName = "Label" + (i + 1).ToString() + "3";
						desc = getPartTimeName(unit, "UnitName", drUnderOwn, "ID" + (i+1).ToString(), true,unitID);
						objControl = getControlByName(controlName);
						((Label)objControl).Text = desc;
						controlName = "ID" + (i + 1).ToString();
						objControl = getControlByName(controlName);
						((HtmlInputHidden)objControl).Value = emid;
						IDar[i] = dr[i]["EM_ID"].ToString();

						// The titles use the full part-time table, including the row's own
						// position, not the filtered drUnderOwn.
						pos = getPartTimeTitle(pos, "PosName", dtPartTimeInfo, isPrimary);
						unit = getPartTimeTitle(unit, "UnitName", dtPartTimeInfo, isPrimary);
						
						// The name is encoded here; pos and unit come back from getPartTimeTitle
						// already encoded for the JavaScript string.
						sb.Append("Label" + (i + 1) + "1.title='" + HttpUtility.JavaScriptStringEncode(name) + "';" );
						sb.Append("Label" + (i + 1) + "2.title='" + pos + "';" );
						sb.Append("Label" + (i + 1) + "3.title='" + unit + "';" );
					}
				}
			}
			catch(Exception e)
			{
				// Any exception ends the loop, and slots filled before it keep their values; the
				// script block is still closed below.
				Server.UrlEncode(e.Message);
			}
			finally
			{
				dt = null;
				team = null;
			}

			sb.Append("</script>");

			initLabel = sb.ToString();

            
			return Exist;
		}

		/// <summary>
		/// 得到主业及所有兼职名称字符串
		/// </summary>
		/// <param name="PrimaryValue">主业(姓名、岗位、部门)</param>
		/// <param name="fldName">字段名(岗位：sPosition)</param>
		/// <param name="posRows">兼职的姓名、岗位、部门 DataRow[]</param>
		/// <param name="key">字段ID前缀</param>
		/// <param name="limitLen">是否限制控件宽度，(截取相应字符长度)</param>
		/// <returns>返回主业及所有兼职名称字符串</returns>
		private string getPartTimeName(string PrimaryValue, string fldName, DataRow[] posRows, string key, bool limitLen,string flID)
		{
			// Returns HTML for one label. EmpName gives a single f_EmployeeClick link. PosName
			// gives an f_PosClick link followed by one prefixed link per row of posRows. Any other
			// fldName gives f_UnitClick links, the first for flID and one for each row's UnitID.
			// Display text is HTML-encoded, cut by getShortName when limitLen is set, and each
			// link ends with a line break. If an exception occurs, the HTML built so far is
			// returned.
			string ret = "";
			StringBuilder sb = new StringBuilder();
			try
			{
				if (fldName == "EmpName")
				{
					sb.Append("<a href='javascript:f_EmployeeClick(\"" + flID + "\")'>");
					if (limitLen)
					{
						sb.Append(HttpUtility.HtmlEncode(getShortName(PrimaryValue)));
					}
					else
					{
						sb.Append(HttpUtility.HtmlEncode(PrimaryValue));
					}
					sb.Append("</a><br>");
				}
				else if (fldName == "PosName")
				{
					sb.Append("<a href='javascript:f_PosClick(\"" + flID + "\")'>");
					if (limitLen)
					{
						sb.Append(HttpUtility.HtmlEncode(getShortName(PrimaryValue)));
					}
					else
					{
						sb.Append(HttpUtility.HtmlEncode(PrimaryValue));
					}
					sb.Append("</a><br>");
					if (posRows != null && posRows.Length != 0)
					{
						foreach (DataRow row in posRows)
						{

							// Each extra position starts with the part-time resource text in
							// black, outside the link, and then a link to that row's PosID.
							sb.Append("<font style='color:black; TEXT-DECORATION:none;'>"+HRResource.GetResource("兼", "009020036014")+"</font><a href='javascript:f_PosClick(\"" + row["PosID"].ToString() + "\")'>");
							if (limitLen)
							{
								sb.Append(HttpUtility.HtmlEncode(getShortName(row[fldName].ToString())));
							}
							else
							{
								sb.Append(HttpUtility.HtmlEncode(row[fldName].ToString()));
							}
							sb.Append("</a><br>");
						}
					}
				}
				else
				{
					// Reached for every fldName other than EmpName and PosName; InitData passes
					// UnitName here.
					sb.Append("<a href='javascript:f_UnitClick(\"" + flID + "\")'>");
					if (limitLen)
					{
						sb.Append(HttpUtility.HtmlEncode(getShortName(PrimaryValue)));
					}
					else
					{
						sb.Append(HttpUtility.HtmlEncode(PrimaryValue));
					}
					sb.Append("</a><br>");
					if (posRows != null && posRows.Length != 0)
					{
						foreach (DataRow row in posRows)
						{
							sb.Append("<a href='javascript:f_UnitClick(\"" + row["UnitID"].ToString() + "\")'>");
							if (limitLen)
							{
								sb.Append(HttpUtility.HtmlEncode(getShortName(row[fldName].ToString())));
							}
							else
							{
								sb.Append(HttpUtility.HtmlEncode(row[fldName].ToString()));
							}
							sb.Append("</a><br>");
						}
					}
				}
			}
			catch 
			{
				ret = sb.ToString();
				return ret;
			}
			ret = sb.ToString();
			return ret;
		}

		/// <summary>
		/// 获取某字段全部Title
		/// </summary>
		/// <param name="PrimaryValue">主业值</param>
		/// <param name="fldName">字段名</param>
		/// <param name="dt">兼职人员信息表</param>
		/// <param name="isPrimary">主业标志 "true" 或 "false"</param>
		/// <returns></returns>
		private string getPartTimeTitle(string PrimaryValue, string fldName, DataTable dt, string isPrimary)
		{
			// Delegates with a single space as splitChar.
			return getPartTimeTitle(PrimaryValue, fldName, dt, isPrimary, " ");
		}

		private string getPartTimeTitle(string PrimaryValue, string fldName, DataTable dt, string isPrimary, string splitChar)
		{
			// Starts with the primary value unless isPrimary is "false" in any case, then appends
			// each row's fldName value; for PosName each row also gets the part-time text in
			// brackets. For example, primary "Sales" and one row "HR" give "Sales(…)HR\n ", with
			// no separator after the primary value.
			string ret = "";
			StringBuilder sb = new StringBuilder();
			try
			{
				if(isPrimary.ToLower()!="false")
				{
					sb.Append(HttpUtility.JavaScriptStringEncode(PrimaryValue));
				}

				if (dt != null)
				{
					foreach (DataRow row in dt.Rows)
					{
						if (fldName == "PosName")
						{
							sb.Append("(" + HRResource.GetResource("兼", "009020036014") + ")");
						}
						sb.Append(HttpUtility.JavaScriptStringEncode(row[fldName].ToString()));
						// In C# this is a backslash followed by n; inside the single-quoted
						// JavaScript string it becomes a newline in the tooltip.
						sb.Append("\\n ");
					}
				}

			}
			catch
			{
				return sb.ToString();
			}
			ret = sb.ToString();

			return ret;
		}

		/// <summary>
		/// 得到格式化之后的名称
		/// </summary>
		/// <param name="Name">需格式化的名称</param>
		/// <returns>
		/// 得到格式化之后的名称
		/// </returns>
		private string getShortName(string Name)
		{
			// Keeps names of up to 9 characters unchanged; a longer name keeps its first 9
			// characters and gets "...", so "ABCDEFGHIJK" becomes "ABCDEFGHI...". Name.Length is
			// read before the try, so a null Name throws to the caller.
			string ret = "";
			int len = 9;
			bool isShort = false;
			System.Text.StringBuilder sb = new StringBuilder();
			if(Name.Length <= len)
			{
				isShort = false;
				len = Name.Length;
			}
			else
			{
				isShort = true;
			}

			try
			{
				//格式化 Name
				sb.Append(Name.Substring(0, len));
				if (isShort)
				{
					sb.Append("...");
				}
				ret = sb.ToString();
			}
			catch
			{
				ret = Name;
			}

			return ret;
		}

		/// <summary>
		/// 得到格式化之后的名称
		/// 本函数弃用 使用getShortName
		/// </summary>
		/// <param name="Name">需格式化的名称</param>
		/// <returns>
		/// 得到格式化之后的名称
		/// </returns>
		private string getShortNameWithByte(string Name)
		{
			string ret = "";
			int len = 16;
			bool isShort = false;
            			  
			System.Text.StringBuilder sb = new StringBuilder(); 

			char[] chars  =  Name.ToCharArray();
			if(chars.Length < len)
			{
				isShort = true;
				len = chars.GetLowerBound(0);
			}

			char[] shortChars = new char[len];
			try
			{
				chars.CopyTo(shortChars, len);
				sb.Append(shortChars);
				if (isShort)
				{
					sb.Append("...");
				}
				ret = sb.ToString();
			}
			catch
			{
				ret = Name;
			}

			return ret;
		}



		/// <summary>
		/// 根据控件名获取页面控件
		/// </summary>
		/// <param name="Name">控件名</param>
		/// <returns>返回Object</returns>
		private object getControlByName(string Name)
		{
			// Searches only the direct children of the first HtmlForm among the page's top-level
			// controls, with index left at 0 if there is none. It compares the last dot-separated
			// part of each child's ID with Name and returns null when nothing matches, which makes
			// the caller's cast and property assignment throw.
			object ret = null;
			int index = 0;
			for(int i=0;i<this.Page.Controls.Count;i++)
			{
				// Matches on the type name that the control's ToString returns, not on the
				// control's ID.
				if(this.Page.Controls[i].ToString()=="System.Web.UI.HtmlControls.HtmlForm")
				{
					index = i;
					break;
				}
			}

			ControlCollection ControlsSum = this.Page.Controls[index].Controls;
			string tmpCtlName = "";
			for(int j=0;j<ControlsSum.Count;j++)
			{
				if(ControlsSum[j].ID != null)
				{
					tmpCtlName = this.ctlName(ControlsSum[j].ID.ToString());
					if(tmpCtlName == Name)
					{
						ret = ControlsSum[j];
						break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// 从轻量级控件名称获取控件名称
		/// </summary>
		/// <param name="longCtlName">轻量级控件名称</param>
		/// <returns></returns>
		private string ctlName(string longCtlName)
		{
			// Returns the text after the last dot, so "a.b.Label11" gives "Label11"; an ID without
			// a dot is returned whole.
			string[] ary = longCtlName.Split(".".ToCharArray());
			if(ary.Length == 0)
			{
				return "";
			}
			return ary[ary.Length-1];
		}
	}
}
