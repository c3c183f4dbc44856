/*
 * Builds, on first load only, a tree of the companies and business groups the current user may
 * see. Permission codes for a report id (ReportName, or a fixed Guid when it is empty) are
 * resolved to organizational units of the base framework, and each becomes a root node.
 * Descendants are added recursively from the root's sub-unit table by matching code prefixes.
 * While nodes are added, the index of the node whose id equals m_selectedunitid is recorded in
 * m_treeid. That index later sets the expand level and the selected node.
 */
using System;
using System.Data;
using System.Web;
using Microsoft.Web.UI.WebControls;

using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using System.Collections.Generic;

namespace HrWebUIV92.Public
{
	/// <summary>
	/// 获取公司信息
	/// </summary>
	public class CompanyTree : Kingdee.HR.Base.KDBasePage
	{
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
		protected TreeView treeview;
		protected int m_flag;
		/// <summary>
		/// Permission codes returned for the report; each is resolved to an organizational unit.
		/// </summary>
		protected string[] m_rangs;

		/// <summary>
		/// Dot-separated index path of the node matching m_selectedunitid; stays empty when no node
		/// matches.
		/// </summary>
		private string m_treeid = string.Empty;  
		private Guid m_selectedunitid = Guid.Empty;

		private void Page_Load(object sender, System.EventArgs e)
		{
            PrepareResources(typeof(CompanyTree));
			Response.Expires = 0;
            if (!IsPostBack)
            {
                // Without a connection string, this redirects to the error page with two messages
                // joined by "~".
                if (this.Session.Contents["ConnectionString"] == null)
                {
                    Response.Redirect("../ErrHandle/HumanSystemError.aspx?ErrMsg=" + Server.HtmlEncode(HRResource.GetResource("操作失败！", "009020035242")) + "~" + Server.HtmlDecode(HRResource.GetResource("数据库连接已断开，请重新连接！", "009020035243")));
                    return;
                }

                string reportName = Request.QueryString["ReportName"];
                m_flag = 0;
                if (string.IsNullOrEmpty(reportName))
                {
                    m_rangs = WebUtils.GetPermissionCode(new Guid("8E786925-EC61-46ED-A4E4-532394E9C558"));
                }
                else
                {
                    // ReportName must be a Guid string, or the Guid constructor throws.
                    m_rangs = WebUtils.GetPermissionCode(new Guid(reportName));
                }

                Guid frameworkID = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID;

                OrganizationalUnit orgunit;
                // Order matters: Func units are skipped, and the first BizGroup unit is added and
                // ends the loop. Example: codes for company A, business group B and company C give
                // roots A and B; C is never added.
                foreach (string perm in m_rangs)
                {
                    orgunit = OrganizationalUnit.GetOrganizationalUnit(frameworkID, perm);
                    //功能子类 
                    if (orgunit.Category == OrganizationalUnitCategory.Func)
                        continue;//功能子类不用建树
                    if (orgunit.Category == OrganizationalUnitCategory.BizGroup)
                    {
                        BuiltTreeNode(treeview, orgunit);
                        break; //如果有事业群节点，那么其他权限节点就涵盖于其中，不用再建树了
                    }

                    BuiltTreeNode(treeview, orgunit);
                }

                //先展开相应的层级，然后再设置选中的节点，设置选中的节点，会自动展开相应层级
                int expandLevel;
                if (m_treeid != string.Empty)
                {
                    // Expand down to the selected node's depth, e.g. "0.2.1" has 3 segments, so
                    // level 3.
                    expandLevel = m_treeid.Split(new char[] { '.' }).Length;
                    treeview.ExpandLevel = expandLevel;
                    treeview.SelectedNodeIndex = m_treeid;
                }
                else
                {
                    // With no selection, the tree opens three levels deep; any error from the
                    // control is swallowed.
                    try
                    {
                        treeview.ExpandLevel = 3;
                    }
                    catch
                    {
                        //防范性代码，防止由于缺乏信息导致控件展现错误
                    }
                }         
            }
		}

		/// <summary>
		/// 根据所选择的组织单元建树
		/// </summary>
		/// <param name="tv">TreeView树</param>
		/// <param name="rootunit">根组织单元</param>
		private void BuiltTreeNode(TreeView tv, OrganizationalUnit rootunit)
		{
			// Creates one root node with the unit's id, name and code. Type is businessGroup for
			// BizGroup units and company for any other category. Then its descendants are added
			// from SubUnitsDT.
			Guid unitId = rootunit.ID;
            TreeNode node = new TreeNode();
			( node as BaseChildNode ).ID = unitId.ToString();
			node.Text = rootunit.Name;

			//事业群
			if(rootunit.Category == OrganizationalUnitCategory.BizGroup)
			{
				node.NodeData = rootunit.Code;
				node.Type = "businessGroup";
			}
			else
			{       //公司
				node.NodeData = rootunit.Code;
				node.Type = "company";                
			}
			
			tv.Nodes.Add(node);

			if(m_selectedunitid.Equals(unitId))
			{
				m_treeid = node.GetNodeIndex();
			}

            InitTreeViewSubNode(node, rootunit.SubUnitsDT, rootunit.Code);

		}

		/// <summary>
		/// 根据前台传来的组织单元DataTable建树
		/// </summary>
		/// <param name="treenode">树结点</param>
		/// <param name="datatable">组织单元DataTable</param>
		/// <param name="code">树结点</param>
		private void InitTreeViewSubNode(TreeNode treenode, DataTable datatable, string code)
		{
			TreeNode SubNode; 

			Guid id;
			string name;
			string orgcode;
			byte categoryid;

			foreach( DataRow row in datatable.Rows )
			{
				// The casts require the columns to hold exactly Guid, string, string and byte; a
				// DBNull or other type throws InvalidCastException.
				id = (Guid)row["ID"];
				name = (string)row["Name"];
				orgcode = (string)row["Code"];
				categoryid = (byte)row["Categoryid"];

				//优化：只取其直接下面的节点
				if( (categoryid == 1) || (categoryid == 2) )
				{
					// A row is a direct child when removing the last five characters of its code
					// leaves the parent code. Example: parent "01001" matches "0100100002" but not
					// "010010000200003". Codes of five characters or fewer have no parent segment.
					if( orgcode.Length > 5 )
					{
						string parentCode = orgcode.Remove(orgcode.Length-5, 5);
						if( parentCode == code )
						{
							SubNode = new TreeNode();
							(SubNode as BaseChildNode).ID = id.ToString();
							SubNode.Text	= name;
							if(categoryid == 1)
							{  //事业群
								SubNode.NodeData = orgcode;
								SubNode.Type = "businessGroup";
							}
							else
							{        //公司
								SubNode.NodeData = orgcode;
								SubNode.Type = "company";                
							}
                            treenode.Nodes.Add(SubNode);
							if(m_selectedunitid.Equals(id))
							{
								m_treeid = SubNode.GetNodeIndex();
							}
                            // Recursion rescans the whole table for every added node, so the work
                            // grows with rows times nodes.
                            InitTreeViewSubNode(SubNode, datatable, orgcode);
						}
					}
				}
			}
		}

		/// <summary>
		/// 根据前台传来的组织单元建立子节点
		/// </summary>
		/// <param name="treenode">树结点</param>
		/// <param name="_units">组织单元</param>
		private void InitTreeViewSubNode( TreeNode treenode, OrganizationalUnit _units )
		{
			// Builds children from NextCompanies instead of a table, recursing into each company;
			// every node is typed company.
			CompanyCollection companyList = _units.NextCompanies;

			Guid id;
			TreeNode SubNode;
			
			foreach( OrganizationalUnit unit in companyList )
			{	
				id = unit.ID;
				SubNode = new TreeNode();
				( SubNode as BaseChildNode).ID = id.ToString();
				SubNode.Text	= unit.Name;
				SubNode.NodeData = unit.Code;
				SubNode.Type = "company";
				treenode.Nodes.Add(SubNode);
				if(m_selectedunitid.Equals(id))
				{
					m_treeid = SubNode.GetNodeIndex();
				}
				InitTreeViewSubNode(SubNode,unit); 
			}
		}
	
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent wires Page_Load and localizes the two button captions before
		/// base.OnInit runs.
		/// </summary>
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
			this.imgBtn1.Text = HRResource.GetResource("确定", "009020033598");
			this.imgBtn2.Text = HRResource.GetResource("取消", "009020033877");
		}
		#endregion
	}
}
