/*
 * Builds a tree from a flat DataTable whose rows hold an id, a name and a parent id, with
 * configurable column names and a root node. Page_Load calls CreateTree with the DataSouce table
 * on every load, so the table must be set before this control's Load event. CreateTree adds the
 * rows whose parent id equals RootID under the root, and AddSubTreeNode recursively attaches each
 * row's children.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace HrWebUIV92.UserControls
{
	/// <summary>
	/// TreeSelectPrompt 的摘要说明。
	/// </summary>
	public abstract class TreeSelectPrompt : System.Web.UI.UserControl
	{
		protected Microsoft.Web.UI.WebControls.TreeView treeview;

		
		/// <summary>
		/// These are the defaults used when the matching public properties are not set; CreateTree
		/// reads the fields directly.
		/// </summary>
		private string m_rootName = "树型目录";
		private string m_rootID = "ROOTID";
		private string m_fieldID = "id";
		private string m_filedName = "name";
		private string m_fieldParentID = "parentid";
		private System.Data.DataTable m_dataSource;

		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{
			CreateTree(m_dataSource);
		}
		
		/// <summary>
		/// 数据源：流程列表一样的数据源
		/// </summary>
		public System.Data.DataTable DataSouce
		{
			get
			{
				if (m_dataSource!=null)
					return m_dataSource;
				else return null;
			}
			set
			{
				m_dataSource = value;
			}
		}
		/// <summary>
		/// 根节点名称
		/// </summary>
		public string RootName
		{
			get
			{
				if (m_rootName!=null)
					return m_rootName;
				else 
					return "";
			}
			set
			{
				m_rootName=value;
			}
		}
		/// <summary>
		/// 根节点ID
		/// </summary>
		public string RootID
		{
			get
			{
				if (m_rootID!=null)
					return m_rootID;
				else 
					return "";
			}
			set
			{
			m_rootID = value;
			}
		}
		/// <summary>
		/// ID
		/// </summary>
		public string FieldID
		{
			get
			{
				if (m_fieldID!=null)
					return m_fieldID;
				else 
					return "";
			}
			set
			{
				m_fieldID=value;
			}
		}
		/// <summary>
		/// Name
		/// </summary>
		public string FieldName
		{
			get
			{
				if (m_filedName!=null)
					return m_filedName;
				else 
					return "";
			}
			set
			{
				m_filedName=value;
			}
		}

		/// <summary>
		/// ParentId
		/// </summary>
		public string FieldParentID
		{
			get
			{
				if (m_fieldParentID!=null)
					return m_fieldParentID;
				else 
					return "";
			}
			set
			{
				m_fieldParentID=value;
			}
		}
		
		private void CreateTree(System.Data.DataTable dt)
		{		

			// A null table adds nothing to the tree view, while an empty table adds only the root
			// node.
			int i = 0;
			if (dt == null)
				return;
			Microsoft.Web.UI.WebControls.TreeNode root = new Microsoft.Web.UI.WebControls.TreeNode();
			root.Text = m_rootName;
			root.ID = m_rootID;
			// Only the root node gets NodeData; child nodes carry just Text and ID.
			root.NodeData = m_rootID;//有客户端的代码应用
			if (dt.Rows.Count == 0)
			{
				treeview.Nodes.Add(root);
				return;
			}

			for (i = 0 ;i < dt.Rows.Count ;i++)
			{
				DataRow row = dt.Rows[i];
				string parentnode = row[m_fieldParentID].ToString();
				// Parent ids are compared as strings, so a row with parent "ROOTID" hangs under
				// the default root, while a row whose parent matches no id is never shown.
				if (parentnode == m_rootID)
				{
					Microsoft.Web.UI.WebControls.TreeNode n = new Microsoft.Web.UI.WebControls.TreeNode();
					n.Text	= row[m_filedName].ToString();
					n.ID	= row[m_fieldID].ToString();
					AddSubTreeNode(n, n.ID,dt);  
					root.Nodes.Add(n);
				}
			}
			treeview.Nodes.Add(root);
		}
		private void AddSubTreeNode(Microsoft.Web.UI.WebControls.TreeNode parentNode, string parentID,System.Data.DataTable dt)
		{       
			// Every node rescans all rows, so the work grows with the square of the row count. The
			// rows must form a tree, because a cycle reachable from the root makes this recursion
			// never end.
			for (int i = 0 ;i < dt.Rows.Count ;i++)
			{
				DataRow row = dt.Rows[i];
				if (row[m_fieldParentID].ToString()== parentID)
				{
					Microsoft.Web.UI.WebControls.TreeNode subnode = new Microsoft.Web.UI.WebControls.TreeNode();
					subnode.Text = row[m_filedName].ToString();
					subnode.ID	= row[m_fieldID].ToString();
					AddSubTreeNode(subnode, subnode.ID,dt);  
					parentNode.Nodes.Add(subnode);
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
		#endregion
	}
}
