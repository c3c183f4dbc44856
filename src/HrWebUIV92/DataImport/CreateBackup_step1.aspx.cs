/*
 * First step of the create-backup wizard. Each load reads the last backup time from HistoryData
 * and exposes it through m_lastBackupDate for the page markup. When no backup exists, a localized
 * "no backup yet" message is shown instead. The cancel and next button captions are localized
 * during initialization.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HistorySystem;

namespace HrWebUIV92.DataImport
{
    public class CreateBackup_step1 : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// Protected so the page markup can read it; it is reset on every request, postbacks
        /// included.
        /// </summary>
        protected string m_lastBackupDate;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btn_cancel_1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btn_next_1;

        private void Page_Load(object sender, System.EventArgs e)
        {


            base.PrepareResources(typeof(CreateBackup_step1));

            //取得最后一次备份时间
            DateTime dt = HistoryData.GetLastBackupTime();

            //尚未备份
            if (dt == DateTime.MinValue)
            {

                m_lastBackupDate = Kingdee.ERP.HRMS.Common.HRResource.GetResource("目前还没有备份记录！", "009020036675");
            }
            else //已有备份
            {
                // Formatted with the current culture's default date and time pattern.
                m_lastBackupDate = dt.ToString();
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

            btn_cancel_1.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
            btn_next_1.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("下一步", "009020036676");
        }
        #endregion
    }
}
