/*
 * Page for viewing a process instance; its code-behind only prepares resources on load, and OnInit
 * wires Page_Load before the base initialisation.
 */
namespace HRWebUI.WorkflowExcute
{
    using Kingdee.HR.Base;
    using System;
    using System.Web.UI.WebControls;

    public class ProcessInstanceViewer : KDBasePage
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(ProcessInstanceViewer));
        }
        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
