/*
 * Shows a tree of one user's favourite report-scheme folders, with OK and Cancel buttons.
 * Page_Load decides whose favourites to show from the ownerid and action query values, creates the
 * default folders when the user has none, and reloads the table. InitTreeView adds a root node,
 * puts the user's top-level folders under it, and AddSubNode builds each deeper level recursively
 * from the dotted Code values.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using System.Data;

namespace HrWebUIV92.Report
{
    public class SchemeFavTypeTrees : Kingdee.HR.Base.KDBasePage
	{
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        protected Kingdee.Web.UI.WebControls.KDTreeView kdTreeView;
        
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
            this.imgBtn1.Text = HRResource.GetResource("确定","009020033598");
            this.imgBtn2.Text = HRResource.GetResource("取消","009020033877");
		}
		#endregion

        /// <summary>
        /// The raw owner identifier from the query string, or the logged-in user's ID when none is
        /// given.
        /// </summary>
        public string ownerId;
        /// <summary>
        /// The user whose favourite folders are loaded and whose ID selects the top-level rows.
        /// </summary>
        public Guid userid;
        
		private void Page_Load(object sender, System.EventArgs e)
		{
            ///注入多语言资源
            PrepareResources(typeof(SchemeFavTypeTrees));
            // With no ownerid, the connection's user ID is used. With action "set", ownerid is
            // taken as the user ID itself; otherwise it is an employee ID and the user is looked
            // up through Employee. A malformed ownerid makes the Guid constructor throw
            // FormatException.
            if (Request["ownerid"] == null || Request["ownerid"] == String.Empty)
            {
                ownerId = ConnectionInfo.UserID;
                userid = new Guid(ownerId);
            }
            else
            {
                ownerId = Request["ownerid"].ToString();
                if (Request["action"] == null || Request["action"] == String.Empty)
                {
                    Employee owner = new Employee(new Guid(ownerId));
                    userid = owner.userID;
                }
                else if (Request["action"].ToString() == "set")
                {
                    userid = new Guid(ownerId);
                }
                else
                {
                    Employee users = new Employee(new Guid(ownerId));
                    userid = users.userID;
                }
            }
                DataTable dtFavType = SchemeTypeTree.GetFavSchemeTypeTreeDataTable(userid);

                // An empty result means the user has no folders yet, so default folders are
                // inserted before the tree is built.
                if (dtFavType.Rows.Count == 0)
                {
                    SchemeTypeTree.DefaultInsertData(userid);
                    dtFavType = SchemeTypeTree.GetFavSchemeTypeTreeDataTable(userid);

                }

                DataTable dtTypeTree = SchemeTypeTree.GetFavSchemeTypeTreeDataTable(userid);
                InitTreeView(dtTypeTree);
        }

        #region 树形菜单结点生成

        private void InitTreeView(DataTable dt)
        {
            // Rows whose ID equals the user's ID become the first level under the root; the root
            // itself carries Guid.Empty as its ID.
            DataRow[] rows = dt.Select(" ID = '" + userid + "'");
            Kingdee.Web.UI.WebControls.KDTreeNode rootNode = new Kingdee.Web.UI.WebControls.KDTreeNode();
            rootNode.ID = System.Guid.Empty.ToString();
            rootNode.Text =  HRResource.GetResource("我的收藏夹","009020034923");
            kdTreeView.Nodes.Add(rootNode);
            for (int i = 0; i < rows.Length; i++)
            {
                Kingdee.Web.UI.WebControls.KDTreeNode node = new Kingdee.Web.UI.WebControls.KDTreeNode();
                node.ID = rows[i]["id"].ToString();
                // Only the first row gets the localised favourites title, and only when its stored
                // name matches the default Chinese name; every other row shows its stored name.
                if (rows[i]["name"].ToString() == "我的收藏夹" && i == 0)
                {
                    node.Text = HRResource.GetResource("我的收藏夹","009020034923");
                }
                else
                {
                    node.Text = rows[i]["name"].ToString();
                }
                rootNode.Nodes.Add(node);
                AddSubNode(dt, node, rows[i]["Code"].ToString());
            }
            kdTreeView.ExpandLevel = 10;
        }

        /// <summary>
        /// 树形菜单结点生成(递归算法)
        /// </summary>
        private void AddSubNode(DataTable dt, Kingdee.Web.UI.WebControls.KDTreeNode parentNode, string parentCode)
        {
            // Candidate descendants are the rows whose Code starts with the parent code plus a
            // dot, sorted by Code. Only direct children are kept: codes exactly five characters
            // longer than the parent, e.g. "0001.0003" under "0001". Each kept child then has its
            // own children added recursively.
            DataRow[] rows = dt.Select(" Code like '" + parentCode + ".%'", "Code");
            int codesize = parentCode.Length + 5;
            for (int i = 0; i < rows.Length; i++)
            {
                Kingdee.Web.UI.WebControls.KDTreeNode node = new Kingdee.Web.UI.WebControls.KDTreeNode();
                if (rows[i]["Code"].ToString().Length == codesize)
                {
                    node.ID = rows[i]["id"].ToString();
                    if (rows[i]["name"].ToString() == "常用报表")
                    {
                        node.Text =HRResource.GetResource("常用报表","009020033707");
                    }
                    else
                    {
                        node.Text = rows[i]["name"].ToString();
                    }
                    parentNode.Nodes.Add(node);
                    AddSubNode(dt, node, rows[i]["Code"].ToString());
                }
            }
        }
        #endregion
    }
}
