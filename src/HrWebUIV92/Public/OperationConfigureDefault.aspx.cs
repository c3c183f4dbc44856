/*
 * Builds a navigation tree of permission-setting entries, chosen by the "type" query value. Each
 * load first reads the type and the localized banner title, then sets the banner text and adds
 * tree nodes. Each node opens an edit page in the "frmright" frame and passes on the "processId"
 * query value. A type with no matching case leaves the tree empty.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.Public
{
	/// <summary>
	/// OperationConfigureDefault 的摘要说明。
	/// </summary>
	public class OperationConfigureDefault : Kingdee.HR.Base.KDBasePage
	{
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		protected Kingdee.Web.UI.WebControls.KDTreeView kdTreeview;
		protected string OperationType;
		protected string OperationFlagDescript;
		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources( typeof( OperationConfigureDefault ) );
			// This must run before the banner and tree steps, because it sets OperationType and
			// OperationFlagDescript, which both of them read.
			Init_OperationBasicData();
			// 设置头部文本
			this.MyBanner1.text = OperationFlagDescript;

			// 根据操作类型，动态加载内容
			Init_KDTreeView();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit( EventArgs e )
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit( e );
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

		// 初始化界面基础数据
		private void Init_OperationBasicData()
		{
			OperationType = Request["type"];
			OperationFlagDescript = HRResource.GetResource("权限设置列表", "009020035873");//"权限设置列表";	
		}

		// 初始化treeview
		private void Init_KDTreeView()
        {
            // Lowercasing makes the match case-insensitive. A request without "type" leaves
            // OperationType null, so this call throws a NullReferenceException.
            switch (OperationType.ToLower())
            {
                case "wfapproveopinion":
                    LoadDataByWFApproveOption();
                    break;
                case "appraisalflowrightcontrol":
                    LoadDataByAppraisalFlow();
                    break;
            }
		}

		// 根据工作流审批意见权限
		private void LoadDataByWFApproveOption()
		{
			string processId = Request["processId"];

			Kingdee.Web.UI.WebControls.KDTreeNode mtn=new Kingdee.Web.UI.WebControls.KDTreeNode();
			// The node ID keeps the type exactly as the request sent it, not the lowercased form
			// used in the switch.
			mtn.ID=OperationType;
			mtn.Text=HRResource.GetResource("节点间审批意见查看", "009020035874");//"节点间审批意见查看";
			mtn.Target = "frmright";
			// A missing processId is null, and concatenating null adds nothing, so the link ends
			// in "processId=".
			mtn.NavigateUrl = "../workflow/WfApproveOpinionRightEdit.aspx?processId=" + processId;
			kdTreeview.Nodes.Add(mtn);
		}

		// 根据考核流程权限
		private void LoadDataByAppraisalFlow()
		{
		    string processId = Request["processId"];

            // 评分
            Kingdee.Web.UI.WebControls.KDTreeNode node_point = new Kingdee.Web.UI.WebControls.KDTreeNode();
            // All three nodes open the same edit page and differ only by this suffix. For example,
            // type "AppraisalFlowRightControl" produces the ID and OperationType parameter
            // "AppraisalFlowRightControl_point", in the request's original casing.
            node_point.ID = OperationType + "_point";
            node_point.Text = HRResource.GetResource("评分", "009020035875");//"评分";
            node_point.Target = "frmright";
            // The enableEdit value is forwarded unchanged from this page's own query string.
            node_point.NavigateUrl = "../Appraisal/AppraisalActivityViewRightEdit.aspx?processId=" + processId + "&OperationType=" + OperationType + "_point" + "&enableEdit=" + Request["enableEdit"];
            kdTreeview.Nodes.Add(node_point);

            // 得分
            Kingdee.Web.UI.WebControls.KDTreeNode node_result = new Kingdee.Web.UI.WebControls.KDTreeNode();
            node_result.ID = OperationType + "_result";
            node_result.Text = HRResource.GetResource("得分", "009020035876");//"得分";
            node_result.Target = "frmright";
            node_result.NavigateUrl = "../Appraisal/AppraisalActivityViewRightEdit.aspx?processId=" + processId + "&OperationType=" + OperationType + "_result" + "&enableEdit=" + Request["enableEdit"];
            kdTreeview.Nodes.Add(node_result);

            // 评语
            Kingdee.Web.UI.WebControls.KDTreeNode node_summary = new Kingdee.Web.UI.WebControls.KDTreeNode();
            node_summary.ID = OperationType + "_summary";
            node_summary.Text = HRResource.GetResource("评语", "009020035877");//"评语";
            node_summary.Target = "frmright";
            node_summary.NavigateUrl = "../Appraisal/AppraisalActivityViewRightEdit.aspx?processId=" + processId + "&OperationType=" + OperationType + "_summary" + "&enableEdit=" + Request["enableEdit"];
            kdTreeview.Nodes.Add(node_summary);
        }
	}
}
