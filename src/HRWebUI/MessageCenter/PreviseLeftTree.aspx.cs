/*
 * Builds a two-root navigation tree whose nodes open pages in the "frmright" frame. The first root
 * lists the system alert projects, each linking to its rule list. The second root lists custom
 * rule types for the FItemClassID query value and the current user's employee. Page_Load reads
 * FItemClassID on every request, but InitTree runs only on the first load. For custom types,
 * GetRootItemCode reduces every FNumber to a comma-joined set of shortest prefixes. Each prefix
 * selects the top-level rows, and AddSubItemNodes then attaches their descendants recursively by
 * FParentID.
 */
using System;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using System.Data;
using System.Collections.Specialized;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.MessageCenter
{
	/// <summary>
	/// PreviseLeftTree 的摘要说明。
	/// </summary>
	public class PreviseLeftTree : Kingdee.HR.Base.KDBasePage
	{
		protected KDTreeView kdtreeview;
		protected Guid FItemClassID;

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

		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources(this.GetType());

			// The value is parsed only when present and non-empty; otherwise FItemClassID stays
			// Guid.Empty, and a value that is not a Guid makes the constructor throw.
			if(Page.Request["FItemClassID"]!=null&&Page.Request["FItemClassID"].ToString()!=string.Empty)
			{
				FItemClassID=new Guid(Page.Request["FItemClassID"].ToString());
			}
			// On postback InitTree is not called, so the nodes are not rebuilt here.
			if(!IsPostBack)
			{   
				InitTree();
			}
		}
		
		private void InitTree()
		{
			//内置预警规则
			KDTreeNode RootNode1 = new KDTreeNode();
			RootNode1.Text = HRResource.GetResource("内置预警", "009020034168");
			RootNode1.ID = "root1";
			// NodeData has the form "kind~key": roots use "rootN~rootN", and children use
			// "SystemPreviseProject~ID" or "CustomPreviseProject~FNumber".
			RootNode1.NodeData = "root1~root1";
			RootNode1.ImageUrl = "../images/tree-root.gif";
			RootNode1.NavigateUrl = "../MessageCenter/Welcome.aspx";
			RootNode1.Target = "frmright";
			kdtreeview.Nodes.Add(RootNode1);
			
			DataTable dt = PreviseProject.GetSystemPreviseProjectList();

			if (dt!=null && dt.Rows.Count>0)
			{
				for (int i=0; i<dt.Rows.Count; i++)
				{
					KDTreeNode TempNode = new KDTreeNode();
					TempNode.Text = dt.Rows[i]["Name"].ToString();
					// The ID is upper-cased for the node ID and the URL, but NodeData keeps the
					// original casing.
					TempNode.ID = dt.Rows[i]["ID"].ToString().ToUpper();
					TempNode.NodeData = "SystemPreviseProject~" + dt.Rows[i]["ID"].ToString();
					TempNode.ImageUrl = "../images/tree-detailnode.gif";
					TempNode.NavigateUrl = "../MessageCenter/PreviseRuleList.aspx?ProjectID=" + dt.Rows[i]["ID"].ToString().ToUpper();
					TempNode.Target = "frmright";
					RootNode1.Nodes.Add(TempNode);
				}
			}

			//自定义预警规则
			KDTreeNode RootNode2 = new KDTreeNode();
			RootNode2.Text = HRResource.GetResource("自定义预警管理", "009020034163");
			RootNode2.ID = "root2";
			RootNode2.NodeData = "root2~root2";
			RootNode2.ImageUrl = "../images/tree-root.gif";
			RootNode2.NavigateUrl = "../MessageCenter/PreviseCustomRuleList.aspx?FNumber=";
			RootNode2.Target = "frmright";
			kdtreeview.Nodes.Add(RootNode2);

			User user = WebUtils.CurrentUser;
			Guid EmployeeID = Guid.Empty;
			// A user with no Owner queries the rule types with Guid.Empty as the employee ID.
			if (user.Owner != null)
			{
				EmployeeID = user.Owner.ID;
			}

			DataTable dtType = PresiveCustomRuleType.GetRuleTypeList(this.FItemClassID,EmployeeID);
			if (dtType!=null && dtType.Rows.Count>0)
			{
				string RootItemCode = GetRootItemCode(dtType);
				DataRow[] rows;
				string[] ItemCode = RootItemCode.Split(',');
				if (ItemCode.Length > 0)
				{
					for (int i = 0;i < ItemCode.Length;i++)
					{
						// The filter matches FNumber exactly, so a prefix code only selects rows
						// whose number equals it; deeper rows are reached by parent ID, not by
						// prefix.
						rows = dtType.Select("FNumber = '" + ItemCode[i] + "'", "FNumber ASC");
						if (rows.Length > 0)
						{
							for (int j= 0;j < rows.Length;j++)
							{
								KDTreeNode TempNode = new KDTreeNode();
								TempNode.Text = rows[j]["FName"].ToString() + "[" + rows[j]["FNumber"].ToString() + "]";
								TempNode.ID = rows[j]["FItemID"].ToString().ToUpper();
								TempNode.NodeData = "CustomPreviseProject~" + rows[j]["FNumber"].ToString();
								TempNode.ImageUrl = "../images/folder.gif";
								TempNode.NavigateUrl = "../MessageCenter/PreviseCustomRuleList.aspx?FNumber=" + Server.UrlEncode(rows[j]["FNumber"].ToString());
								TempNode.Target = "frmright";
								// Descendants are attached before the node is added under the
								// second root.
								AddSubItemNodes(TempNode, new Guid(rows[j]["FItemID"].ToString()), dtType);
								RootNode2.Nodes.Add(TempNode);
							}
						}
					}
				}
			}
			// Level 3 expands the roots, the custom type nodes and one further level below them.
			kdtreeview.ExpandLevel = 3;
		}

		private void AddSubItemNodes(KDTreeNode treeNode, Guid parentID, DataTable items)
		{
			// The Guid is written in its default hyphenated form to match FParentID as text.
			string strWhere = "FParentID = '" + parentID + "'";
			DataRow[] rows = items.Select(strWhere, "FNumber ASC");
			foreach (DataRow row in rows)
			{
				KDTreeNode TempNode = new KDTreeNode();
				TempNode.Text = row["FName"].ToString() + "[" + row["FNumber"].ToString() + "]";
				TempNode.ID = row["FItemID"].ToString().ToUpper();
				TempNode.NodeData = "CustomPreviseProject~" + row["FNumber"].ToString();
				TempNode.ImageUrl = "../images/folder.gif";
				TempNode.NavigateUrl = "../MessageCenter/PreviseCustomRuleList.aspx?FNumber=" + Server.UrlEncode(row["FNumber"].ToString());
				TempNode.Target = "frmright";
				treeNode.Nodes.Add(TempNode);
				AddSubItemNodes(TempNode, new Guid(row["FItemID"].ToString()), items);
			}
		}

		/// <summary>
		/// Walks the rows in table order and keeps a list in which no code begins with another.
		/// Blank FNumbers are skipped, and an empty table returns an empty string. For example,
		/// rows "01", "0101", "02" give "01", then absorb "0101", then add "02", returning "01,02".
		/// If "0101" comes before "01", the kept "0101" is replaced by "01".
		/// </summary>
		private string GetRootItemCode(DataTable dt)
		{
			string result = string.Empty;
			StringCollection strs = new StringCollection();
			string strBeginItemCode = "";
			for (int i = 0;i < dt.Rows.Count;i++)
			{
				strBeginItemCode = dt.Rows[i]["FNumber"].ToString();
				if (strBeginItemCode != "")
				{
					if (strs.Count == 0)
					{
						strs.Add(strBeginItemCode);
					}
					else
					{
						bool blnMerage = false;
						for (int j = 0;j < strs.Count;j++)
						{
							// An existing entry starts with the new code, so the shorter code
							// replaces it.
							if (strs[j].IndexOf(strBeginItemCode) == 0)
							{
								strs[j] = strBeginItemCode;
								blnMerage = true;
							}
							else if (strBeginItemCode.IndexOf(strs[j]) == 0)
							{
								// The new code extends an existing entry, so it is absorbed
								// without being added.
								blnMerage = true;
							}
						}
						if (!blnMerage)
						{
							strs.Add(strBeginItemCode);
						}
					}
				}
			}
			for (int j = 0;j < strs.Count;j++)
			{
				if (j != 0)
				{
					result = result + ",";
				}
				result = result + strs[j];
			}
			return result;
		}
	}
}
