/*
 * Shows a confirmation page listing the process instances named by the DeleteItemsID request
 * value, then deletes them when the user confirms. On the first request, Page_Load fills the
 * prompt and the warning note, then appends one numbered line per instance giving its creation
 * time. On postback, btnSave_Click reads the same request value again, passes it to the factory's
 * drop method and writes script that closes the window. Both steps read DeleteItemsID separately,
 * so the postback must carry it too.
 */
using Kingdee.ERP.HRMS.Base.Workflow;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.WorkflowExcute
{
	/// <summary>
    /// 删除流程实例界面
	/// </summary>
	public class DeleteProcessInstance : Kingdee.HR.Base.KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgHightLevel;
        protected System.Web.UI.WebControls.Label lbShowText;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnSave;
        protected System.Web.UI.WebControls.Literal ltDeleteItemInfo;
        protected System.Web.UI.WebControls.Literal ltscript;

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(DeleteProcessInstance));
            // Labels and the list are built only on the first request, not when the button posts
            // back.
            if (!IsPostBack)
            {
                this.lbShowText.Text = HRResource.GetResource("你真的要删除以下流程实例吗？ ", "009020033815");
                this.ltDeleteItemInfo.Text = HRResource.GetResource("<b>备注：</b>删除流程实例应该慎重，不可恢复。<br>", "009020033816");

                string deleteItemsID = Request.Params["DeleteItemsID"];
                ProcessInstanceCollection pic = ProcessInstanceFactory.Instance.GetProcessInstanceList(deleteItemsID);

                // The counter is pre-incremented, so numbering starts at 1, and null entries use
                // no number: instances [A, null, B] give lines "1:" and "2:".
                int i = 0;
                foreach (ProcessInstance pi in pic)
                {
                    if (pi != null)
                    {
                        // Lines are appended after the warning note, so the list appears below it.
                        this.ltDeleteItemInfo.Text += (++i) + ": " + pi.CreationTime + "<BR>";
                    }
                }
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void WindowClose()
        {
            // The script sets the page variable m_dictReturn to true before closing the window.
            this.ltscript.Text = "m_dictReturn = true;window.close();";
        }



        #region Web Form Designer generated code
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            this.imgHightLevel.Text = HRResource.GetResource("高级&gt;&gt;", "009020033817");
            this.btnSave.Text = HRResource.GetResource("确定", "009020033598");
        }
        #endregion

        private void btnSave_Click(object sender, EventArgs e)
        {
            string deleteItemsID = Request.Params["DeleteItemsID"];

            // The raw request string is passed as is, the same value that was used to build the
            // list.
            ProcessInstanceFactory.Instance.DropProcessInstance(deleteItemsID);
            WindowClose();
        }
    }
}
