/*
 * Serves, as a downloadable UTF-8 XML file, the employees whose birthday month and day match the
 * database server's current date, or writes the text "No Data" when none match. Page_Load runs
 * only on the first request and asks GetBirthdayData for a DataSet. GetBirthdayData runs a SQL
 * query against the connection string held in the "dsn" app setting. The result is serialized with
 * DataSet.GetXml and written as raw bytes with an attachment header.
 */
using System;
using System.Data;
using System.Web;
using System.Text;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.Data;

namespace HRWebUI.WebServices
{
	public partial class EmployeeBirthdayXML : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// On a postback the page writes nothing.
			if (!IsPostBack)
			{
				DataSet dataSource = GetBirthdayData();

				// A null result means the query returned zero rows; GetBirthdayData never returns
				// an empty DataSet.
				if (dataSource != null)
				{
					string strXML = dataSource.GetXml();

					// The bytes are UTF-8 so they agree with the ContentEncoding set below.
					byte[] fetchData = Encoding.UTF8.GetBytes(strXML);

					Response.ContentType = "xml";

					Response.ContentEncoding = Encoding.UTF8;

					// Marks the body as an attachment, so the browser offers to save it under the
					// name EmployeeBirthday.xml.
					Response.AppendHeader("Content-Disposition", "attachment;filename=\"EmployeeBirthday.xml\"");

					Response.BinaryWrite(fetchData);

					// Sends the buffered output and ends processing of the request.
					Response.End();

					dataSource.Clear();
				}
				else
				{
					Response.Write("No Data");
				}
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

		/// <summary>
		/// Returns the DataSet that owns the result table, or null when no rows match. The query
		/// keeps active employees with a non-null birthday, their primary position, non-deleted
		/// positions and active units. It compares month-day strings built without zero padding: a
		/// birthday of 1990-03-07 becomes "3-7", which equals GETDATE's "3-7" on 7 March of any
		/// year. Birthdays are output with style 120, for example "1990-03-07".
		/// </summary>
		private DataSet GetBirthdayData()
		{
			string dsn = GetConnectionString();

			string sql = @"SELECT HM_Employees.Name,
								'BusinessGroupName' =(SELECT TOP 1 Name	FROM ORG_Unit WHERE CategoryID = '1'),
								'CompanyName' = CASE WHEN B.CategoryID = '1' THEN B.Name
											WHEN B.CategoryID = '2' THEN B.Name 
											WHEN B.CategoryID = '4' THEN
													(SELECT TOP 1 F.Name
																FROM ORG_Unit E JOIN
																			ORG_Department D ON E.ID = D .UnitID JOIN
																					ORG_Unit F ON D .CompanyID = F.ID
																						WHERE E.ID = B.ID AND F.StatusID = '1') END,
								'DepartmentName' = CASE WHEN C.CategoryID = '1' THEN '' WHEN C.CategoryID = '2' THEN '' WHEN C.CategoryID = '4' THEN C.Name END,
								org_position.name as positionName,Convert(NVARCHAR(10),HM_Employees.Birthday,120) AS BIRTHDAY 
								FROM HM_Employees
										INNER JOIN ORG_Position_Employee ON ORG_Position_Employee.EmID = HM_Employees.EM_ID AND ORG_Position_Employee.IsPrimary = '1'
										INNER JOIN ORG_Position ON ORG_Position.ID = ORG_Position_Employee.PositionID
										INNER JOIN ORG_Unit ON ORG_Unit.ID = ORG_Position.UnitID
										LEFT JOIN ORG_Unit A ON A.ID = ORG_Unit.ID AND A.StatusID = '1'
										LEFT JOIN ORG_Unit B ON B.ID = A.ID AND B.StatusID = '1'
										LEFT JOIN ORG_Unit C ON C.ID = A.ID AND C.StatusID = '1' 
								WHERE ORG_Unit.StatusID = '1' 
									AND ORG_Position.IsDelete = 0 
									AND HM_Employees.Status = 1 
									AND HM_Employees.Birthday IS NOT NULL
									AND 
									(CAST(DATEPART(MM, HM_Employees.Birthday) AS NVARCHAR(2))+'-'+CAST(DATEPART(DD, HM_Employees.Birthday) AS NVARCHAR(2)) )
									= (CAST(DATEPART(MM, GETDATE()) AS NVARCHAR(2))+'-'+CAST(DATEPART(DD,GETDATE()) AS NVARCHAR(2)) )
								"
			;
			DataTable dt;

			DbUtils.RunSelectCommand(sql, dsn, out dt);

			// The containing DataSet is returned rather than the table, so Page_Load can call
			// GetXml on it.
			if (dt.Rows.Count > 0)
			{
				DataSet ds = dt.DataSet;
				return ds;
			}
			return null;
		}

		/// <summary>
		/// Reads the "dsn" key from the application's appSettings.
		/// </summary>
		private string GetConnectionString()
		{
			return ConfigurationSettings.AppSettings["dsn"];
		}

	}
}
