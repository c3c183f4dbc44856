/*
 * Builds a group human-resources statistics table and shows it in an HRPrint control. On first
 * load, Page_Load ends the response with an alert when the user holds no permission codes under a
 * fixed Guid. Otherwise Init_HRPrint binds the result of GetDataSource and derives the header,
 * width and alignment strings from its columns. GetDataSource takes a session schema, splits its
 * SQL text on '~' into unit codes, a month range and a level limit, and builds one SELECT with a
 * left join for each statistic and month. Person users also get their default schema written out
 * as a JavaScript string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.VALRINORWebControls;
using System.Xml;
using System.Collections;
using System.Text;
namespace HrWebUIV92.Report
{
	public class GroupHRStat : KDBasePage
	{
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		protected System.Guid m_emid;
		protected Kingdee.ERP.HRMS.VALRINORWebControls.HRPrint myLedger;
		protected string empname;
		protected string unitname;
		protected string positionname;
		protected System.Web.UI.WebControls.Literal ltblob;
		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(GroupHRStat));
			this.MyBanner1.text = HRResource.GetResource("集团人力资源统计表","009020034773");

			// The permission check and the data binding run only on the first request, not on
			// postbacks.
			if(!IsPostBack)
			{
				//判断是否具备查看权限
				string[] permissonCodes=WebUtils.GetPermissionCode(new Guid("6c09601f-d3f9-4511-91c9-4b790f9bc9be"));
				if (permissonCodes==null||permissonCodes.Length==0)
				{
					string strScript="<script>alert('"+
						HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034316")+
						"');window.close();</script>"; 
					Response.Write(strScript);
					Response.End();
					return;
				}
				
				this.Init_HRPrint();
				
			} 
			// This part runs on every load. JavaScriptStringEncode escapes the saved schema so it
			// can sit inside the double-quoted literal, and non-person users get an empty string.
			string userName = WebUtils.GetCurrentUserName();
			User user = User.GetUser(userName);
            if (user.UserType == UserTypeEnum.Person)
            {
                string strUserID = user.Owner.ID.ToString();
                LedgerSetup ls = new LedgerSetup();
                string ret = ls.GetDefaultSchema(strUserID, typeof(GroupHRStat).ToString());
                this.ltblob.Text = " var blobString = \"" + HttpUtility.JavaScriptStringEncode(ret) + "\";";
            }
            else
            {
                this.ltblob.Text = " var blobString = \"\";";
            }
		}

		private void Init_HRPrint()
		{
			HRPrint hrp =this.myLedger;		
			DataTable dtb = this.GetDataSource();
			hrp.DataSource = dtb;
			
			string header ="";
			string sWidth ="";
			string jus="";

			// Each column adds its name and '|' to the header, plus a width and an alignment
			// token. Column 1 is 180 wide and left-aligned, and every other column is 150 wide and
			// right-aligned. For example, three columns give widths "150|180|150|" and alignment
			// "R|L|R|".
			for(int i=0;i<dtb.Columns.Count;i++)
			{			
				header = header+dtb.Columns[i].ColumnName;
				header+="|";
				if(i==1)
				{
					sWidth+="180";
					jus += "L";
				}
				else
				{
					sWidth+="150";
					jus += "R";
				}
				sWidth+="|";
				jus +="|";
			}
			hrp.SetItemTextTrim=false;
			hrp.HideColsCount =1 ;
			hrp.ItemAlignText =jus;
			hrp.FixedCols	=3 ;
			hrp.ShowOrder	=true;
			hrp.Tag =HRResource.GetResource("集团人力资源统计表","009020034773");
			hrp.HeaderText =header;
			// FieldText and ItemWidthText drop the trailing '|', while HeaderText keeps it.
			hrp.FieldText =header.Substring(0,header.Length-1);
			hrp.ItemWidthText =sWidth.Substring(0,sWidth.Length-1);
		}


		protected System.Data.DataTable GetDataSource()
		{			
			// Request["Type"] selects which schema held in the session is read.
			XmlDocument doc = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);

			System.Collections.ArrayList textItemids =  SchemaConvert.GetSelectFields(doc); 
			string strSql = SchemaConvert.GetSqlAdvance(doc);

			//	当前组织和下级组织
			string[] body = strSql.Split('~');

			#region MyRegion-----权限
			string[] strPers = WebUtils.GetPermissionCode(new System.Guid("6C09601F-D3F9-4511-91C9-4B790F9BC9BE"));
			string sPermission = "";
			// Each permission code becomes a prefix LIKE on B.Code, and the codes are ORed inside
			// one bracket. With no codes, "(1=2)" matches no rows.
			for(int i=0;i<strPers.Length;i++)
			{
				if(i == 0)
				{
					sPermission = " (";
				}
				else
				{
					sPermission = sPermission + " OR ";
				}
				sPermission = sPermission + " ( B.Code Like '" + EscapeSql(strPers[i]) + "%') ";
			}
			if(sPermission !="")
			{
				sPermission+=")";
			}
			else 
			{
				sPermission = " (1=2)";
			}
			#endregion

			#region 解析取值范围

			string sWhere ="";
			int IndexCode =200;

			string[] restemp = body[0].Split(',');
					//主组织单元
			foreach( string re in restemp)
			{
				if(sWhere == "")
				{
					sWhere = " (";
				}
				else
				{
					sWhere = sWhere +" OR ";
				}
				// IndexCode keeps the smallest level among the selected codes, where level is
				// length/4 - 1. A code of length 8 gives 1. The query later indents each name by
				// 2*(LEN(Code)/4-1-IndexCode) spaces, so a unit with a code of length 16 gets 4
				// spaces.
				int nLen = re.Length/4 - 1;
				if (nLen < IndexCode)
				{
					IndexCode = nLen;
				}
				sWhere = sWhere + " ( B.Code Like '" + EscapeSql(re) + "%') ";
			}


			if(sWhere !="")
			{
				sWhere+=")";
			}
			else 
			{
				sWhere = " (1=2)";
			}
			#endregion
			#region 是否包含下级组织单元
			string sCodingRule = "";
			// A limit n other than "200" or "0" keeps only codes shorter than n*5, so "2" gives
			// Len(B.Code) < 10. A limit of "0" strips the '%' signs from the unit clause, so it
			// matches the exact codes only.
			if(body[6]!="200" && body[6]!= "0")
			{
				int codeLen = int.Parse(body[6])*5;
				sCodingRule = "Len(B.Code) < "+codeLen;
			}
			else if(body[6] == "0")
			{
				sWhere = sWhere.Replace("%","");
			}

			#endregion

			#region 统计区间算法

			DateTime fromDt = new DateTime(int.Parse(body[2].ToString()),int.Parse(body[3].ToString()),1);
			DateTime toDt = GetLastDay(new DateTime(int.Parse(body[4].ToString()),int.Parse(body[5].ToString()),1));
			ArrayList fromDateList = new ArrayList();
			ArrayList toDtList = new ArrayList();
			GetDateList(body[2],body[3],body[4],body[5],out fromDateList,out toDtList);
			// The temp table gathers the distinct units that have rows in either statistics table
			// within the whole range. The dates use the current culture's short date format.
			StringBuilder sbTempTable = new StringBuilder(@"IF OBJECT_ID('tempdb..#MaxUnitList') IS NOT NULL
					Drop Table #MaxUnitList
					Select distinct Unit_ID into #MaxUnitList From HR_TS_StaticData 
					Where StaticStartTime >= '" + fromDt.ToShortDateString() + @"' And StaticEndTime <= '" + toDt.ToShortDateString() + @"' 
					Union
					Select distinct Unit_ID
					From HR_TS_TotalPersonsStaticData 
					Where StaticStartTime >= '" + fromDt.ToShortDateString() + @"' And StaticEndTime <= '" + toDt.ToShortDateString() + "'");


			StringBuilder exeSql = sbTempTable;
            // @@IndexResult marks the place for the statistic columns. They are built in the same
            // loop that appends the joins, and they are substituted before the query runs.
            exeSql.Append(@" Select A.Unit_ID,SPACE(2*(LEN(B.Code)/4-1 -" + IndexCode + ")) + B.Name As '" + HRResource.GetResource("组织单元名称", "009020034775") + @"' @@IndexResult From #MaxUnitList A Inner Join Org_Unit B On A.Unit_ID = B.ID ");

			StringBuilder statistics = new StringBuilder(@"");
			int idx=1;


			// The column count is items times months. Above 250, the page alerts and ends the
			// response.
			int count = textItemids.Count*fromDateList.Count;
			if(count>250)
			{
				Page.Response.Write("<script language='javascript'>alert('" + HRResource.GetResource("报表列数超过极限，请重新设置方案！","009020034774") + "');window.close();</script>");
				Page.Response.End();
			}

			for(int i=0;i<textItemids.Count;i++)
			{
				// 获取人力资源统计指标和人数类型，
				string[] item = textItemids[i].ToString().Split('#');
				if(item.Length <= 1)
				{
					item = textItemids[i].ToString().Split('~');
				}
				// 循环指标时间区间
				for(int j=0;j<fromDateList.Count;j++)
				{
					string alias = "L"+idx.ToString();
					idx++;

					// Items containing this Guid join the total-persons table and match
					// StaticStartTime to the month's last day, or to today in the current month.
					// Other items must fall within the month's start and end.
					if(textItemids[i].ToString().ToUpper().IndexOf("B67A0FE8-5DBA-4141-B011-6BF0427AD4E8")!=-1)
					{
						exeSql.Append(" Left Join HR_TS_TotalPersonsStaticData "+alias);
					}
					else
					{
						exeSql.Append(" Left Join HR_TS_StaticData "+alias);
					}
					exeSql.Append(" ON A.Unit_ID = "+alias+".Unit_ID");
					exeSql.Append("  And "+alias+".Target_ID = '"+EscapeSql(item[0]));
					if(textItemids[i].ToString().ToUpper().IndexOf("B67A0FE8-5DBA-4141-B011-6BF0427AD4E8")!=-1)
					{
						DateTime temp = DateTime.Parse(toDtList[j].ToString());
						DateTime now = DateTime.Now;
						if(temp.Year == now.Year && temp.Month == now.Month)
						{
							exeSql.Append("' And "+alias+".StaticStartTime = '"+now.ToShortDateString());
						}
						else
						{
							exeSql.Append("' And "+alias+".StaticStartTime = '"+toDtList[j].ToString());
						}
					}
					else
					{
						exeSql.Append("' And "+alias+".StaticStartTime >= '"+fromDateList[j].ToString());
						exeSql.Append("' And "+alias+".StaticEndTime <= '"+toDtList[j].ToString());
					}
					exeSql.Append("' And "+alias+".Inpositiontype = "+int.Parse(item[1].Trim()).ToString());
					DateTime curDt = DateTime.Parse(fromDateList[j].ToString());					
					string cur = EscapeSql(item[2])+"("+curDt.ToString("yyyy-MM")+")";
					// Months up to now show a missing result as 0, while future months keep NULL.
					// The label is the item name followed by "(yyyy-MM)".
					if(curDt <= System.DateTime.Now) {
						statistics.Append(@",CASE WHEN "+alias+".Result IS NULL THEN 0 ELSE "+alias+".Result END AS '"+ cur +"'");
					}else{
						statistics.Append(@","+alias+".Result AS '"+ cur +"'");
					}

				}
			}
		
			string where ="";
			// Both sPermission and sWhere are non-empty by this point, so the clause is always the
			// permission part AND the unit part, plus the length rule when one is set.
			if(sPermission!="" || sWhere!="" ||  sCodingRule!="" )
			{
				where = " Where ";
				if(sPermission !="")
				{
					where += sPermission;
				}
				if(sWhere !="")
				{
					where = where +" And "+ sWhere;
				}
				if(sCodingRule !="")
				{
					where = where +" And "+ sCodingRule;
				}
			}
			exeSql.Append(where);
			exeSql.Append(" Order by B.OrderCode");
		

			string exe = exeSql.ToString().Replace("@@IndexResult",statistics.ToString());
			// Each column label loses a hyphen followed by the localized resource text
			// 009020034776.
			exe = exe.Replace("-"+HRResource.GetResource("全部","009020034776"),"");

			DataTable dtbSource;
			DbUtils.RunSelectCommand(exe,out dtbSource);

			string strClearSql = @"if OBJECT_ID('tempdb..#MaxUnitList') is not null
							Drop table #MaxUnitList";
			DbUtils.RunCommand(strClearSql);

			// Double and Decimal values are rounded to four places by formatting and parsing
			// again, so 2.123456 becomes 2.1235. DBNull values are left as they are.
			foreach(DataColumn dc in dtbSource.Columns)
			{
				if(dc.DataType.Name == "Double"){
					foreach(DataRow dr in dtbSource.Rows){
						if( !(dr[dc] is DBNull)){
							dr[dc] = double.Parse(((double)dr[dc]).ToString("0.0000"));
						}
					}
					continue;
				}
				if(dc.DataType.Name == "Decimal")
				{
					foreach(DataRow dr in dtbSource.Rows)
					{
						if( !(dr[dc] is DBNull))
						{
							dr[dc] = decimal.Parse(((decimal)dr[dc]).ToString("0.0000"));
						}
					}
				}
			}
			#endregion
			return dtbSource;
		}

		/// <summary>
		/// Doubles each single quote, so a'b becomes a''b. A null value is returned unchanged.
		/// </summary>
		private static string EscapeSql(string value)
		{
			if(value == null)
			{
				return value;
			}
			return value.Replace("'","''");
		}


		/// <summary>
		/// Adds one entry for each month from the start month to the end month, both included. The
		/// start strings are "year-month-01" with no zero padding, and the end strings are short
		/// dates of each month's last day. A start after the end leaves both lists empty.
		/// </summary>
		private void GetDateList(string fromYear,string fromMonth,string toYear,string toMonth,out System.Collections.ArrayList fromDateList,out System.Collections.ArrayList toDateList)
		{
			fromDateList = new System.Collections.ArrayList(); 
			toDateList =  new System.Collections.ArrayList();
			int fromByYear = int.Parse(fromYear);
			int fromByMonth = int.Parse(fromMonth);
			int toByYear  =  int.Parse(toYear);
			int toByMonth = int.Parse(toMonth);
			for(int i=fromByYear;i<=toByYear;i++)
			{
				int m = 1;
				int n = 12;
				
				if(i == fromByYear)
				{
					m = fromByMonth;
				}
				
				if(i == toByYear)
				{
					n = toByMonth;
				}
				
				for(int k=m;k<=n;k++)
				{
					fromDateList.Add(i.ToString()+'-'+k.ToString()+"-01");
					DateTime tod =GetLastDay( new DateTime(i,k,1));
					toDateList.Add(tod.ToShortDateString());
				}
			}			
		}

		/// <summary>
		/// Gives the month's last day only when the input is the first day of a month. For the
		/// first of February in a leap year, it returns the 29th.
		/// </summary>
		private DateTime GetLastDay(DateTime now)
		{
			return now.AddMonths(1).AddDays(-1);	
		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
	}
}
