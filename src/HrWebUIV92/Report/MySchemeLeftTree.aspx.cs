/*
 * Builds the two navigation trees of report scheme categories shown in the left frame. The first
 * is a personal favourites tree with an extra history node, and the second is a shared system
 * category tree. The target user comes from the emid query value, resolved through Employee, or
 * else from the connection's user. After CheckDog passes, Init_TreeView loads the category rows,
 * adding default favourite and history rows for a user who has none. It then builds nodes
 * recursively from dotted codes, and CheckLeaf afterwards sets icons by whether a node has
 * children. Every node links into the "frmright" frame and stores "ID~Name~Code" in NodeData.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.K3.PUBLIC.PassportService;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.Report
{
	public class MySchemeLeftTree : Kingdee.HR.Base.KDBasePage
	{
		protected Kingdee.Web.UI.WebControls.KDTreeView favoriteTreeView;
		protected Kingdee.Web.UI.WebControls.KDTreeView treeview;
		
		/// <summary>
		/// Plain fields rather than ViewState values, so they hold data only during the first-load
		/// request that sets them. code and pramSelectedID are overwritten while the trees are
		/// built.
		/// </summary>
		public string	currentuserid;
		public string code;
		public string emid;
		public string pramSelectedID;
		public string paClsTypeID;

		private void Page_Load(object sender, System.EventArgs e)
		{
            PrepareResources(typeof(MySchemeLeftTree));//获取数据项资源 

			if(!IsPostBack)
			{
				// With no emid, the connection's user is used and emid is left empty, so the node
				// URLs carry "emid=" with no value.
				if(Request["emid"]==null || Request["emid"]==String.Empty)
				{
					currentuserid=ConnectionInfo.UserID;
					emid=String.Empty;
				}
				else
				{
					emid=Request["emid"].ToString();
					// The user is taken from the employee record, so a malformed emid throws in
					// the Guid constructor.
					Employee employee = new Employee(new Guid(emid));
					currentuserid= employee.userID.ToString();
				}

				if(Request["PaClsTypeID"] == null || Request["PaClsTypeID"]==String.Empty)
				{
					// A missing PaClsTypeID is passed on to the list page as "0".
					paClsTypeID = "0";
				}
				else
				{
					paClsTypeID=Request["PaClsTypeID"].ToString().Trim();
				}
				//check狗权限     
				try
				{
					// If the check throws, the error page is shown and no tree is built.
					SystemManager.LoginLib.CheckDog("cx");
				}
				catch(Exception lex)
				{
                    //登录状态不正确，转向错误页面
                    RedirectErrorPage(this, lex);
					return;					
				}

				Init_TreeView();
				CheckLeaf();
			}		
		}		
	
		private void Init_TreeView()
		{
			KDTreeNode node;
			KDTreeNode subNode;
            KDTreeNode node2;
			//获取个人收藏
			DataTable dt = SchemeTypeTree.GetFavSchemeTypeTreeDataTable(new Guid(currentuserid));
			if(dt.Rows.Count==0)
			{
				SchemeTypeTree.DefaultInsertData(new Guid(currentuserid));
				dt=SchemeTypeTree.GetFavSchemeTypeTreeDataTable(new Guid(currentuserid));
			}

            // 获取历史信息
			DataTable dtHistory=SchemeTypeTree.GetFavSchemeHistoryType(new Guid(currentuserid));
			if(dtHistory.Rows.Count==0)
			{
				SchemeTypeTree.DefaultInsertHistoryData(new Guid(currentuserid));

				dtHistory=SchemeTypeTree.GetFavSchemeHistoryType(new Guid(currentuserid));
			}			

			// The first favourites row is the root. Code "0001" gets a localized caption in place
			// of its stored Name.
			node=new KDTreeNode();
			node.ID=dt.Rows[0]["ID"].ToString();
			code=dt.Rows[0]["Code"].ToString();
			if(code=="0001")
			{
				node.Text=HRResource.GetResource("我的收藏夹","009020034923");
			}
			else
			{
				node.Text=dt.Rows[0]["Name"].ToString();
			}
			node.ImageUrl = "../images/folderopen.gif";
			node.NavigateUrl = "MySchemeList.aspx?isfav=1&type=1&emid=" + emid + "&parentid=" + dt.Rows[0]["ID"].ToString()+"&ownerid="+dt.Rows[0]["OwnerID"].ToString()+"&PaClsTypeID="+paClsTypeID;
			node.Target ="frmright";
			node.NodeData = dt.Rows[0]["ID"].ToString() + "~" + dt.Rows[0]["Name"].ToString()+"~"+dt.Rows[0]["Code"].ToString() ;
			favoriteTreeView.Nodes.Add(node);
			AddSubFavNode(node,code,dt);

			// The history entry is a single childless node whose ID is the row's Code, not its ID.
			// It links to the history list by user ID only.
			if(dtHistory!=null && dtHistory.Rows.Count>0)
			{
				DataRow dr=dtHistory.Rows[0];
				node2=new KDTreeNode();
				node2.ID = dr["Code"].ToString();
				code=dr["Code"].ToString();
				node2.Text=HRResource.GetResource("历史报表","009020049745");
				node2.ImageUrl = "../images/folderopen.gif";
				node2.NavigateUrl = "MyHistoryList.aspx?userid=" + currentuserid;
				node2.Target ="frmright";
				node2.NodeData = dr["ID"].ToString() + "~" + dr["Name"].ToString()+"~"+dr["Code"].ToString() ;
				favoriteTreeView.Nodes.Add(node2);
			}	
                 
			//获取系统统一维护的分类
			
			DataTable dt2 = SchemeTypeTree.GetSchemeTypeTreeDataTable();			
			// The system tree is built only when rows exist, which is why CheckLeaf checks its
			// node count.
			if(dt2.Rows.Count > 0)
			{
				subNode = new KDTreeNode();
				subNode.ID = dt2.Rows[0]["ID"].ToString();
				code=dt2.Rows[0]["Code"].ToString();
				if(code=="0001")
				{
					subNode.Text=HRResource.GetResource("报表统一分类","009020034897");
				}
				else
				{
					subNode.Text = dt2.Rows[0]["Name"].ToString();
				}
				
				subNode.ImageUrl = "../images/folderopen.gif";
				// The system root's URL leaves out PaClsTypeID, while the child links built in
				// AddSubNode include it.
				subNode.NavigateUrl = "MySchemeList.aspx?isfav=0&type=0&emid=" + emid + "&parentid=" + dt2.Rows[0]["ID"].ToString();
				subNode.Target ="frmright";
				subNode.NodeData = dt2.Rows[0]["ID"].ToString() + "~" + dt2.Rows[0]["Name"].ToString()+"~"+dt2.Rows[0]["Code"].ToString() ;
				treeview.Nodes.Add(subNode);
				AddSubNode(subNode,dt2.Rows[0]["Code"].ToString(),dt2);
			}	
		}

		/// <summary>
		/// The LIKE filter returns every descendant, sorted by Code. Only rows exactly five
		/// characters longer are direct children. For example, parent "0001" gives nextlen 9, so
		/// "0001.0001" is added here, and "0001.0001.0002" (14 characters) is added by the
		/// recursive call.
		/// </summary>
		private void AddSubFavNode(KDTreeNode parentNode,string parentCode,DataTable dt)
		{
			DataRow[] drs=dt.Select(" Code like '"+parentCode+".%'","Code");
			int nextlen=parentCode.Length+5;
			
			foreach(DataRow dr in drs)
			{			
				KDTreeNode node=new KDTreeNode();
				if(dr["Code"].ToString().Length==nextlen)
				{
					node.ID=dr["ID"].ToString();
					code=dr["Code"].ToString();
					// The child coded "0001.0001" gets a localized caption, and its ID is recorded
					// in pramSelectedID.
					if(code=="0001.0001")		// 常用报表
					{
						node.Text=HRResource.GetResource("常用报表","009020034924");
						pramSelectedID=dr["ID"].ToString();
					}
					else
					{
						node.Text=dr["Name"].ToString();
					}
					node.ImageUrl = "../images/folderopen.gif";
					node.NavigateUrl = "MySchemeList.aspx?isfav=1&type=1&emid=" + emid + "&parentid=" + dr["ID"].ToString()+"&ownerid="+dr["OwnerID"].ToString()+"&PaClsTypeID="+paClsTypeID;
					node.Target ="frmright";
					node.NodeData = dr["ID"].ToString() + "~" + dr["Name"].ToString()+"~"+dr["Code"].ToString();
					parentNode.Nodes.Add(node);
					// Recurses with the code field, which was just set to this row's Code.
					AddSubFavNode(node,code,dt);
				}										
			}
		}
		/// <summary>
		/// Builds the system tree in the same way, but without sorting, so siblings keep the
		/// DataTable's row order and no caption is replaced.
		/// </summary>
		private void AddSubNode(KDTreeNode parentNode,string parentCode,DataTable dt)
		{
			DataRow[] drs=dt.Select(" Code like '"+parentCode+".%'");
			int nextlen=parentCode.Length+5;
			
			foreach(DataRow dr in drs)
			{			
				KDTreeNode node=new KDTreeNode();
				if(dr["Code"].ToString().Length==nextlen)
				{
					node.ID=dr["ID"].ToString();
					node.Text=dr["Name"].ToString();
					node.ImageUrl = "../images/folderopen.gif";
					node.NavigateUrl = "MySchemeList.aspx?isfav=0&type=0&emid=" + emid + "&parentid=" + dr["ID"].ToString()+"&PaClsTypeID="+paClsTypeID;
					node.Target ="frmright";
					node.NodeData = dr["ID"].ToString() + "~" + dr["Name"].ToString()+"~"+dr["Code"].ToString();
					parentNode.Nodes.Add(node);
					AddSubNode(node,dr["Code"].ToString(),dt);
				}										
			}
		}

		private void CheckLeaf()
		{
			// The favourites tree always has a root at index 0 by now, so it is checked without a
			// count test.
			CheckNode(favoriteTreeView.Nodes[0]);
			if(treeview.Nodes.Count > 0)
				CheckNode(treeview.Nodes[0]);
		}

		/// <summary>
		/// Walks only the descendants of the node passed in, so each root keeps the image set when
		/// it was created. Nodes with children get the open-folder image, and leaves have ImageUrl
		/// cleared and get the leaf image.
		/// </summary>
		private void CheckNode(KDTreeNode parentNode)
		{
			foreach(KDTreeNode node in parentNode.Nodes)
			{
				if(node.HasChildNodes)			// 存在子节点
				{
					node.ImageUrl="../images/folderopen.gif";
					node.LeafImageUrl=string.Empty;					
				}
				else							// 不存在子节点
				{
					node.ImageUrl=string.Empty;
					node.LeafImageUrl="../images/tree_folder_leaf.gif";

				}

				CheckNode(node);
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs.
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
		}
		#endregion
	
	}
}
