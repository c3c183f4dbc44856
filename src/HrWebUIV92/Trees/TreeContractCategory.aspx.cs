/*
 * Builds a tree of contract categories visible to the current operator, with a fixed root and each
 * top-level category nested with its descendants. On first load Page_Load fetches the category
 * rows once. GetRootItemCode reduces their FNumber codes to those with no ancestor in the set, and
 * AddSubItemNodes attaches children recursively by matching FParentID to the parent's FItemID in
 * the same table. Nothing is built on postback or when the user has no owner employee.
 * InitializeComponent also sets the localized button texts.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.Web.UI;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.Trees
{
	/// <summary>
	/// TreeContractCategory 的摘要说明。
	/// </summary>
	public class ContractCategoryTree : KDBasePage
	{
		protected KDTreeView KDTreeView1;
        protected KDErpButton btnOK;
        protected KDErpButton btnCancel;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            this.PrepareResources(typeof(ContractCategoryTree));
			if(!this.IsPostBack)
			{																 
               User user = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser;
                Guid OwnerID = Guid.Empty;
                // Without an owner employee the method returns before even the root node is added,
                // leaving the tree empty.
                if(user.Owner != null)
                {
                   OwnerID=user.Owner.ID;
                    }
                    else
                     return;
                // The root node carries NodeData "root", while category nodes carry
                // "ContractCategory", which lets the two kinds be told apart.
                KDTreeNode treeNode = new KDTreeNode();
				treeNode.ID = "treeroot";
				treeNode.Expanded = true;
				treeNode.ImageUrl = "../images/tree-root.gif";
                treeNode.Text = "合同类别";
				treeNode.NodeData = "root";
				KDTreeView1.Nodes.Add(treeNode);

                //加载树枝
                DataTable contractCategroys = ContractCategory.GetContractCategoryList(new Guid("14BA6361-D49E-48DB-9468-996922AC36CB"), OwnerID);//根据操作员取得所有的合同类别
                // A null or empty table leaves only the root node.
                if (contractCategroys != null && contractCategroys.Rows.Count > 0)
                {
                    string[] rootItemCodes = GetRootItemCode(contractCategroys).Split(',');
                    if (rootItemCodes.Length > 0)
                    {
                        for (int i = 0; i < rootItemCodes.Length; i++)
                        {
                            // Each kept code is matched exactly against FNumber. Every matching
                            // row becomes a top-level node with its whole subtree beneath it.
                            DataRow[] rootItems = contractCategroys.Select("FNumber = '" + rootItemCodes[i] + "'",
                                                                           "FNumber ASC");
                            for (int j = 0; j < rootItems.Length; j++)
                            {
                                KDTreeNode rootTreeNode = new KDTreeNode();
                                rootTreeNode.Text = rootItems[j]["ContractCategoryName"].ToString();
                                // The node ID is the upper-cased FItemID. The unconverted value is
                                // parsed as the Guid passed down to AddSubItemNodes.
                                rootTreeNode.ID = rootItems[j]["FItemID"].ToString().ToUpper();
                                rootTreeNode.NodeData = "ContractCategory";
                                AddSubItemNodes(rootTreeNode, new Guid(rootItems[j]["FItemID"].ToString()),
                                                contractCategroys);

                                treeNode.Nodes.Add(rootTreeNode);
                            }
                        }
                    }
                }
			}
		}
		/// <summary>
		/// 添加子树枝
		/// </summary>
		/// <param name="treeNode"></param>
		/// <param name="parentID"></param>
		/// <param name="items"></param>
		private void AddSubItemNodes(KDTreeNode treeNode, Guid parentID, DataTable items)
		{
			// Recurses depth-first and stops at rows with no children. Siblings come in ascending
			// FNumber order.
			DataRow[] result = items.Select("FParentID = '" + parentID + "'", "FNumber ASC");
			foreach (DataRow row in result)
			{
				KDTreeNode node = new KDTreeNode();
				node.Text = row["ContractCategoryName"].ToString();
				node.ID = row["FItemID"].ToString().ToUpper();
				node.NodeData = "ContractCategory";
				treeNode.Nodes.Add(node);
				AddSubItemNodes(node, new Guid(row["FItemID"].ToString()), items);
			}
		}

		/// <summary>
		/// 取得一组行政类别代码，
		/// 判断他们的父母有没有被包含在其中，比如"A.F.D,A.D,A.D.E",这组代码中"A.F.D"父母A.F和"A.D.E"的父母 A.D被包含了，那么这两条记录就
		/// 需要过滤掉，留下A.D,表示拥有A.D以下单位的权限
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private string GetRootItemCode(DataTable dt)
		{
			// Compares codes with a trailing "." appended, so "A.D" counts as the parent of
			// "A.D.E" but not of "A.DE". When the new code is an ancestor of kept codes, the first
			// one is replaced by it and later ones are removed, with j-- keeping the index in
			// step. For example, with kept [A.D.E, A.D.F] and new "A.D", index 0 becomes "A.D" and
			// "A.D.F" is removed, leaving "A.D". A code whose ancestor is already kept is not
			// added.
			string resultCodes = string.Empty;

			//装载行政类别代码
			StringCollection codes = new StringCollection();

			//行政类别代码
			string codeItem = "";

			for (int i=0; i<dt.Rows.Count;i++)
			{
				codeItem = dt.Rows[i]["FNumber"].ToString();
				// Rows with an empty FNumber are ignored.
				if(codeItem!="")
				{
					if(codes.Count==0)
					{
						codes.Add(codeItem);
					}
					else
					{	//是否出现过父母行政类别
						bool hasFoundParentCode = false;
						for(int j=0;j<codes.Count;j++)
						{
							//这是父类别,用子类别取代
							//这是为了发现"A.F.D","A.D.E"，这组代码中"A.F.D"父母A.F和"A.D.E"的父母 A.D被包含了，那么这两条记录就
							//需要过滤掉，留下A.D,表示拥有A.D以下单位的权限,假设速度序列是"A.F.D","A.F.D.E",那么当处理到"A.F.D.E"，序列中已经
							//有"A.F.D"的父类"A.F.D"，不能直接把父类"A.F.D"直接去掉，先用"A.F.D.E"取代"A.F.D"，到下一回合"A.F.D.E"就找到自己的父母"A.F.D"了
							//能反映，即可删除！
							if((codes[j]+".").IndexOf(codeItem+".")==0)
							{
								if(hasFoundParentCode)
								{
									codes.RemoveAt(j);
									j--;
								}
								else
								{
									codes[j]=codeItem;
								}
								hasFoundParentCode = true;
							}
							else if((codeItem+".").IndexOf(codes[j]+".")==0)
							{
								//已经含有父类别,不做处理
								hasFoundParentCode = true;
							}
						}
						if(!hasFoundParentCode)
						{
							codes.Add(codeItem);
						}
					}
				}
			}

			// Joins the kept codes with commas in their kept order, for example "A.F.D,A.D".
			for(int i =0;i<codes.Count;i++)
			{
				if(i!=0)
					resultCodes+=",";
				resultCodes+=codes[i];
			}	
			return resultCodes;
		}
		#region Web 窗体设计器生成的代码
			
		/// <summary>
		/// InitializeComponent registers Page_Load and sets the OK and Cancel texts before the page
		/// loads.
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
            this.btnOK.Text = HRResource.GetResource("确定", "009020033598");
            this.btnCancel.Text = HRResource.GetResource("取消", "009020033877");
		}
		#endregion

	}
}
