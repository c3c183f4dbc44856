/*
 * Modal message dialog that only decides its title. Page_Load uses the title query parameter
 * unless it is an empty string. For an empty title it maps the type parameter (notice, warn,
 * question or error) to a localized caption.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.WebControls;
using Kingdee.HR.Base;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.Web.UI.WebControls;

namespace HrWebUIV92.Public
{
    /// <summary>
    /// 用于显示dialog的模式窗体
    /// </summary>
    public partial class DialogInfo : KDBasePage
    {
        /// <summary>
        /// Stays null when title is empty and type matches none of the four cases.
        /// </summary>
        protected string _theTitle;

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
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
            //
            this.btnAdv.Text = HRResource.GetResource("高级>>", "009020034986");
            this.btnCel.Text = HRResource.GetResource("取消", "009020033877");
            this.btnOK.Text = HRResource.GetResource("确定", "009020033598");
        }
        #endregion

        #region 加载数据
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(DialogInfo));
            // A missing title parameter returns null, which is not equal to "", so the type
            // mapping runs only when title is present but empty.
            if (Request["title"] != "")
            {
                _theTitle = Request["title"];
            }
            else
            {
                // A null or unknown type matches no case and leaves the title unset.
                switch (Request["type"])
                {
                    case "notice":
                        _theTitle = HRResource.GetResource("提示信息", "009020035213");
                        break;
                    case "warn":
                        _theTitle = HRResource.GetResource("警告信息", "009020035499");
                        break;
                    case "question":
                        _theTitle = HRResource.GetResource("询问信息", "009020035500");
                        break;
                    case "error":
                        _theTitle = HRResource.GetResource("错误信息", "009020035501");
                        break;
                }
            }
        }
        #endregion
    }
}
