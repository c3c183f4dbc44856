/*
 * Page that lists every speciality level as a flat leaf node of a tree on first load, with
 * localized OK and Cancel button captions.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.Trees
{
	/// <summary>
	/// SpecialityLevelTree 的摘要说明。
	/// </summary>
	public class SpecialityLevelTree : Kingdee.HR.Base.KDBasePage
    {
        #region 控件声明
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOk;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnCancel;
        protected Kingdee.Web.UI.WebControls.KDTreeView KDTreeView1;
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
            btnOk.Text = HRResource.GetResource("确定","009020033598");
            btnCancel.Text = HRResource.GetResource("取消","009020033877");
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            // 加载当前资源文件
            base.PrepareResources(typeof(SpecialityLevelTree));

            if (!IsPostBack)
            {
                // Each element of the returned list must be a SpecialLevel, because the foreach
                // cast throws otherwise.
                ArrayList levels = SpecialLevel.GetAllLevels();
				foreach(SpecialLevel level in levels)
				{
                    try
                    {
                        // Each node uses the level ID as its ID and the level name as its text,
                        // with the same leaf icon for all nodes.
                        KDTreeNode i = new KDTreeNode();
                        i.Text = level.Name;
                        i.ID = level.ID.ToString();
                        i.LeafImageUrl = @"..//images/green_light.gif";
                        KDTreeView1.Nodes.Add(i);
                    }
                    catch (Exception ex)
                    {
                        // Any exception while building a node is replaced by a new exception with
                        // a fixed message. This ends the loop and the page load.
                        System.Exception exThrow = new System.Exception("//TODO");
                        throw exThrow;
                    }
                }
			}
		}
	}
}
