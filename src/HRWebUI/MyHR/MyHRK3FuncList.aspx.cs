/*
 * Builds, for a user's saved function shortcuts, a block of client-side JavaScript that fills a
 * six-column grid of icon cells, after the first page load has passed the group-type check.
 * GetIcon() takes the signed-in user's ID and hands it to GetIcon(Guid), which reads that user's
 * function rows, places each at cell (FRow-1)*6+FCol and writes an image tag and a caption into
 * the matching divFunc element. Every row value except the computed index goes through
 * EncodeForScriptHtml before it is spliced into the script. CreateData builds a seven-row sample
 * table in the same row and column layout.
 */
namespace HRWebUI.MyHR
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using Kingdee.ERP.HRMS.BusinessFacade.Library;
	using Kingdee.ERP.HRMS.WebUI;
	using Kingdee.HR.Base;
	using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
	using Kingdee.ERP.HRMS.Common;
	

	public partial class MyHRK3FuncList : KDBasePage
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(MyHRK3FuncList));
			if(!IsPostBack)
			{
                // The group type defaults to "gr" when the session holds none; the check runs only
                // on the first request, not on postbacks.
                string type = "gr";
                if (this.Session["UserGroupType"] != null)
                {
                    type = this.Session["UserGroupType"].ToString();
                }
                try
                {
                    Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog(type);
                }
                catch (Exception ex)
                {
                    // Any exception from the check sends the user to the error page; nothing else
                    // in Page_Load follows it.
                    RedirectErrorPage(this, ex);
                }
			}
		}
		protected string GetIcon()
		{
			// Uses the signed-in user's ID so callers need no argument.
			System.Guid userID = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser.ID;
			return GetIcon(userID);
		}
		protected string GetIcon(Guid userID)
		{
			System.Data.DataTable userFunList = new System.Data.DataTable();
			userFunList = MyK3Function.GetUserFunctionList(userID);
			string aInfo = "";
			for( int i= 0;i<userFunList.Rows.Count;i++)
			{
				System.Data.DataRow row = userFunList.Rows[i];
				// Cells are numbered row by row, six to a row, starting at 1: FRow 2 and FCol 3
				// give (2-1)*6+3 = 9. int.Parse throws if either column is not an integer, which
				// aborts the whole script.
				int index = (int.Parse(row["FRow"].ToString())-1)*6 + int.Parse(row["FCol"].ToString());
				string fuIndex = index.ToString();
				string fuSubSystem = row["FSubSystem"].ToString();
				string fuItemID = row["FItemID"].ToString();
				string fuRow = row["FRow"].ToString();
				string fuCol = row["FCol"].ToString();
				string fuFName = row["FName"].ToString();
				string fuFIcon = row["FIcon"].ToString();
				string fuFuserDefined = row["FUserDefined"].ToString();
				string fuFunctID = row["FFunctionID"].ToString(); 
				string fuMenuID = row["ID"].ToString();
				string fuURl;
				// Only entries with FUserDefined "1" keep the stored URL unchanged; all others get
				// "../" prepended, so they resolve one folder up from this page.
				if(fuFuserDefined == "1")
				{
					fuURl = row["FUrl"].ToString();
				}
				else
				{
					fuURl = "../"+row["FUrl"].ToString();
				}
				string fuFCode;
				// An empty code is written out as the text "null", so the client always receives
				// some code attribute.
				if(row["FCode"].ToString()=="" || row["FCode"].ToString()==null)
				{
					fuFCode = "null";
				}
				else
				{
					fuFCode = row["FCode"].ToString();
				}
				// Encoding comes after the "../" prefix and the "null" substitution, so those
				// pieces are encoded too; without it a quote, backslash or line break in a stored
				// value would break the generated script.
				fuSubSystem = EncodeForScriptHtml(fuSubSystem);
				fuItemID = EncodeForScriptHtml(fuItemID);
				fuRow = EncodeForScriptHtml(fuRow);
				fuCol = EncodeForScriptHtml(fuCol);
				fuFName = EncodeForScriptHtml(fuFName);
				fuFIcon = EncodeForScriptHtml(fuFIcon);
				fuFuserDefined = EncodeForScriptHtml(fuFuserDefined);
				fuFunctID = EncodeForScriptHtml(fuFunctID);
				fuMenuID = EncodeForScriptHtml(fuMenuID);
				fuURl = EncodeForScriptHtml(fuURl);
				fuFCode = EncodeForScriptHtml(fuFCode);
				string quotation;
				aInfo = aInfo + "AInfo["+fuIndex+"]="+fuIndex+";";
				// Each attribute value is wrapped in \' so that, inside the double-quoted
				// JavaScript string, it becomes a single-quoted HTML attribute.
				quotation = "\\'";
				aInfo = aInfo + "divFunc"+fuIndex+".firstChild.rows[0].firstChild.innerHTML=\"<IMG name=Icon"+fuIndex
					+" SysID="+quotation+fuSubSystem+quotation+" itemID="+quotation+fuItemID+quotation
					+" index="+fuIndex+" url="+quotation+fuURl+quotation
					+" Row="+quotation+fuRow+quotation+" Col="+quotation+fuCol+quotation+" FName="+quotation+fuFName+quotation+" code="+quotation+fuFCode+quotation
					+" userDefined="+quotation+fuFuserDefined+quotation
					+" FunctionID="+quotation+fuFunctID+quotation
					+" MenuID="+quotation+fuMenuID+quotation
					+" icon="+quotation+fuFIcon+quotation  
					+" IsIcon=Icon SRC="+quotation+"../images/"+fuFIcon+quotation
					+" BORDER=0 alt="+quotation+fuFName+quotation+" class=FuncIcon onmouseover=iconHover(); onmouseout=iconDefault();>\";";
				// The cell's second table row gets the caption; this JavaScript string is
				// single-quoted, which holds because apostrophes in the name were already turned
				// into &#39;.
				aInfo = aInfo + "divFunc"+fuIndex+".firstChild.rows[1].firstChild.innerHTML='<span style=font-size:9pt>"+fuFName+"</span>';";
			}
			return aInfo;
		}
		private static string EncodeForScriptHtml(string value)
		{
			// HTML-encodes first, with null becoming empty, and turns apostrophes into &#39;; then
			// escapes backslash, CR, LF, U+2028 and U+2029 so the text is valid inside a
			// JavaScript string literal. The backslash replace must run before the others, or the
			// backslashes they add would be doubled.
			string encoded = HttpUtility.HtmlEncode(value ?? string.Empty).Replace("'", "&#39;");
			return encoded.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
		}
		private DataTable CreateData()
		{
			DataRow dr;
			DataTable dt = new DataTable();
			dt.Columns.Add(new DataColumn("userid",typeof(System.String)));
			dt.Columns.Add(new DataColumn("index",typeof(System.String)));
			dt.Columns.Add(new DataColumn("itemid",typeof(System.String)));
			dt.Columns.Add(new DataColumn("url",typeof(System.String)));
			dt.Columns.Add(new DataColumn("row",typeof(System.String)));
			dt.Columns.Add(new DataColumn("col",typeof(System.String)));
			dt.Columns.Add(new DataColumn("name",typeof(System.String)));
			dt.Columns.Add(new DataColumn("code",typeof(System.String)));
			dt.Columns.Add(new DataColumn("userdefined",typeof(System.String)));
			dt.Columns.Add(new DataColumn("icon",typeof(System.String)));
			int row = 0;
			int col = 0;
			// Seven sample rows: row is i divided by 6 rounded up and col is i mod 6 with 0 mapped
			// to 6, so i=6 gives row 1, col 6 and i=7 gives row 2, col 1, matching the
			// (row-1)*6+col numbering in GetIcon.
			for(int i=1;i<=7;i++)
			{
				dr = dt.NewRow();
				dr[0] = "administrator";
                dr[1] = i.ToString();
                dr[2] = "Item" + i.ToString();
                dr[3] = "IFrameNamedTable.aspx";
				if(i % 6==0)
				{
					row = i/6;
				}
				else
				{
					row =  i/6+1;
				}
				dr[4] = row;
				if(i % 6==0)
				{
					col=6;
				}
				else
				{
					col = i % 6;
				}
				dr[5] = col;
				dr[6] = HRResource.GetResource("档案维护","009020035863") + i.ToString();
				dr[7] = "code";
				dr[8] = "userdefined";
				dr[9] = "ico_lygl_1.gif";
				dt.Rows.Add(dr);
			}	
			return dt;		
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so Page_Load is attached before the Load
		/// event can fire.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
