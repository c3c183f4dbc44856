/*
 * Page that lists selectable employees as a flat tree of checkbox nodes. On first load it builds a
 * query for active employees with work-info type 2 who hold a primary position in an undeleted
 * position of an active unit and have no row in Wf_biz_EmployeeIndueInfo. It keeps only units
 * whose code starts with one of the user's permission codes. Each result row becomes one top-level
 * node whose ID is the employee's EM_ID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.Trees
{
	/// <summary>
	/// IndueEmployeeTree 的摘要说明。
	/// </summary>
	public class IndueEmployeeTree : Kingdee.HR.Base.KDBasePage
    {
        #region 控件声明
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        protected Kingdee.Web.UI.WebControls.KDTreeView kdtreeview;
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
			this.Load += new System.EventHandler(this.Page_Load);
            imgBtn1.Text = HRResource.GetResource("确定","009020033598");
            imgBtn2.Text = HRResource.GetResource("取消","009020033877");
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            // 加载当前资源文件
            base.PrepareResources(typeof(IndueEmployeeTree));
            // An Expires value of 0 asks the browser to treat the page as already expired, so the
            // list is requested again rather than reused.
            Response.Expires = 0;

			if( !IsPostBack) 
			{
                // Fetches the user's permission codes for one fixed permission. Each code is used
                // below as a unit-code prefix.
                string [] AdminCode = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode(new Guid ("3B343398-B6BE-4E07-8818-21132C0E91A8"));
                string strSql = @"Select A.EM_ID, A.Name As EName
								From HM_Employees A
								Inner Join HM_EM_WorkInfo B On A.EM_ID = B.EM_ID
								Inner Join ORG_Position_Employee C On A.EM_ID = C.EmID
								Inner Join Org_Position D On C.PositionID = D.ID
								Inner Join Org_Unit E On D.UnitID= E.ID
								Where A.Status = 1
								And B.Type_ = 2 
								And C.IsPrimary = 1 
								And D.IsDelete = 0
								And E.StatusID = 1
								And A.EM_ID Not In
								(Select EM_ID 
								From Wf_biz_EmployeeIndueInfo
								)
								 ";


                string str = "";
                // For the codes "01" and "02", this builds " AND ( ( E.Code Like '01%')  OR  (
                // E.Code Like '02%') )".
                for (int i = 0; i < AdminCode.Length; i++)
                {
                    if (i == 0)
                    {
                        str = " AND (";
                    }
                    else
                    {
                        str += " OR ";
                    }
                    // Single quotes in a code are doubled. A null code concatenates as an empty
                    // string, giving Like '%', which matches any non-null unit code.
                    str += " ( E.Code Like '" + (AdminCode[i] == null ? null : AdminCode[i].Replace("'", "''")) + "%') ";
                }
                if (str != "")
                {
                    str += ")";
                }
                else
                {
                    // With no permission codes, the always-false condition makes the query return
                    // no employees.
                    str = " AND (1=2)";
                }

                strSql += str;
                
 				DataTable tbl;
				Kingdee.ERP.HRMS.Data.DbUtils.RunSelectCommand(strSql,out tbl);									
				foreach (DataRow row in tbl.Rows)
				{
					// Each node is added at the root with a checkbox, so the tree has no nesting.
					KDTreeNode node = new KDTreeNode();
					node.Text = row["EName"].ToString(); 
					node.ID = row["EM_ID"].ToString();
                    node.CheckBox = true;  
					kdtreeview.Nodes.Add(node); 
				}
				//展开级数
				kdtreeview.ExpandLevel = 3;
			}
		}
	}
}
