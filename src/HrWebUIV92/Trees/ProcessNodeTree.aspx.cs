/*
 * Page that loads the workflow process named by the ProcessID query string and lists its
 * activities as flat tree nodes. BuildTree walks PostActivities recursively from the start
 * activity, skipping the end activity and any activity whose StartMode is 0. The htNode table
 * stops an activity from being added twice, and htActivity stops an activity from being walked
 * twice, so cycles in the process graph end.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.Erp.Base.Workflow.Client;
using Kingdee.HR.Base;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.Trees
{
	/// <summary>
	/// ProcessNodeTree 的摘要说明。
	/// </summary>
	public class ProcessNodeTree : Kingdee.HR.Base.KDBasePage
    {
        #region 控件声明
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnCancel;
        protected Kingdee.Web.UI.WebControls.KDTreeView KDTreeView1;
        #endregion

        /// <summary>
        /// These fields are filled only during the first load of one request and are not kept
        /// across postbacks.
        /// </summary>
        private string ProcessID;
        private System.Collections.Hashtable htNode;
        private System.Collections.Hashtable htActivity;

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
            imgBtnSure.Text = HRResource.GetResource("确定","009020033598");
            imgBtnCancel.Text = HRResource.GetResource("取消","009020033877");
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            // 加载当前资源文件
            base.PrepareResources(typeof(ProcessNodeTree));
            if(!IsPostBack)
			{
				ProcessID = Request.QueryString["ProcessID"];
				// Without a ProcessID the page renders with an empty tree.
				if(ProcessID == null || ProcessID == "")
				{
					return;
				}
				
				WfClientManager manager = new WfClientManager();
				
				Kingdee.Erp.Base.Workflow.Model.Process process = manager.Client.GetProcess(ProcessID);				
				if(process == null)
				{
					// An unknown process ID aborts the page with a NullReferenceException.
					throw new NullReferenceException();
				}
				
				htNode = new System.Collections.Hashtable();
				htActivity = new System.Collections.Hashtable();
				
				// The start activity itself becomes a node only if some activity lists it as a
				// successor.
				BuildTree(process.StartActivity, process.EndActivity);
			}
		}

		private void BuildTree(Kingdee.Erp.Base.Workflow.Model.Activity activity, Kingdee.Erp.Base.Workflow.Model.Activity endActivity)
		{
			// First pass: direct successors not yet shown are added as root nodes before any of
			// them is walked, so siblings appear before their descendants.
			foreach(System.Collections.DictionaryEntry entry in activity.PostActivities)
			{
				Kingdee.Erp.Base.Workflow.Model.Activity act=(Kingdee.Erp.Base.Workflow.Model.Activity)entry.Value;
				if(!htNode.ContainsKey(act.Id) && act.StartMode != 0 && act != endActivity)
				{
					KDTreeNode node=new KDTreeNode();
					node.Text=act.Name;
					node.ID=act.Id;
					node.LeafImageUrl=@"..//images/green_light.gif";
					KDTreeView1.Nodes.Add(node);
					
					htNode.Add(act.Id, act.Id);
				}
				
			}
			
			// Second pass: each successor is marked as walked before the recursive call, so a loop
			// back to it is not followed again.
			foreach(System.Collections.DictionaryEntry entry in activity.PostActivities)
			{
				Kingdee.Erp.Base.Workflow.Model.Activity act=(Kingdee.Erp.Base.Workflow.Model.Activity)entry.Value;
				if(!htActivity.ContainsKey(act.Id))
				{
					htActivity.Add(act.Id, act.Id);
					BuildTree(act, endActivity);
				}
			}
		}
			
	}
}
