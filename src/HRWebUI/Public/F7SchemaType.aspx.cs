/*
 * Provides a dialog for creating a folder that groups saved advanced-query schemes. On the first
 * request it records the current user as owner, prefills the code with the parent number, and
 * stores the classification key in ViewState. On submit, `F7SchemaManager.CreateFolder` decides
 * success: a GUID string means the folder was created, and any other text is shown as a warning.
 * After a success the inputs are cleared and the dialog either closes or stays open for another
 * entry.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.WebControls;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.Web.UI.WebControls;

namespace HRWebUI.Public
{
    /// <summary>
    /// 高级查询方案文件夹列表
    /// 新增文件夹/重命名文件夹
    /// </summary>
    public partial class F7SchemaType : KDBasePage
    {
        #region 属性
        /// <summary>
        /// Kept in ViewState so the owner survives postbacks. The getter returns Guid.Empty when
        /// nothing or an empty string is stored.
        /// </summary>
        public Guid OwnerID
        {
            set { this.ViewState["OwnerID"] = value; }
            get
            {
                return this.ViewState["OwnerID"] != null && this.ViewState["OwnerID"].ToString() != string.Empty ? new Guid(this.ViewState["OwnerID"].ToString()) : Guid.Empty;
            }
        }

        /// <summary>
        /// 分类节点键
        /// </summary>
        public string FItemClassKey
        {
            // Falls back to "F7" when nothing was stored, so a request without FItemClassKey still
            // creates folders under that key.
            get
            {
                return this.ViewState["FItemClassKey"] != null ? this.ViewState["FItemClassKey"].ToString() : "F7";
            }
            set
            {
                this.ViewState["FItemClassKey"] = value;
            }
        }
        #endregion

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
            this.lbsubmit.Click += new System.EventHandler(this.lbsubmit_Click);
            //
            this.btn_sure_1.Text = HRResource.GetResource("确定", "009020033598");
            this.imgBtnCancel.Text = HRResource.GetResource("取消", "009020033877");
        }
        #endregion

        #region 加载数据
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(F7SchemaType));
            if (!IsPostBack)
            {
                // The owner is resolved only on the first request, and only if none was set;
                // postbacks read it back from ViewState.
                if (OwnerID == Guid.Empty)
                {
                    OwnerID = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(WebUtils.GetCurrentUserName()).ID;
                }
                if (this.Request["ParentNumber"] != null && this.Request["ParentNumber"] != string.Empty)
                {
                    ParentNumber.Value = this.Request["ParentNumber"];
                    // The code is seeded with the parent number plus a dot, so ParentNumber "01"
                    // gives "01." and the user types only the child segment.
                    txtSchemaTypeNumber.Text = ParentNumber.Value + ".";
                }
                else
                {
                    ParentNumber.Value = "";
                    txtSchemaTypeNumber.Text = "";
                }
                if (Request["FItemClassKey"] != null && Request["FItemClassKey"] != string.Empty)
                {
                    this.FItemClassKey = Request["FItemClassKey"];
                }

                RequiredFieldValidator1.ErrorMessage = HRResource.GetResource("名称不能为空", "009020035572");
                RequiredFieldValidator2.ErrorMessage = HRResource.GetResource("代码不能为空", "009020035599");
            }
            // This runs on every request, so the checkbox label is reapplied and any earlier
            // success message is cleared before the click handler runs.
            inputRepeat.Text = HRResource.GetResource("连续添加", "009020035598");
            SuccessMsg.Text = "";
        }

        #endregion

        #region 保存事件
        private void lbsubmit_Click(object sender, System.EventArgs e)
        {
            // The returned string carries both outcome and message: a GUID string means success,
            // and any other text is the error to display.
            string result = F7SchemaManager.CreateFolder(txtSchemaTypeName.Text, txtSchemaTypeNumber.Text, txtDesc.Text, OwnerID, this.FItemClassKey);
            try
            {
                // The parsed id is not used. The constructor only serves as a format check, and
                // non-GUID text throws into the catch.
                Guid id = new Guid(result);
            }
            catch
            {
                string msg = result;

                string script = ShowMessage.ShowMsg("warn", "", HRResource.GetResource("操作失败", "009020035601"), msg);
                // A fresh key on each call keeps a repeated failure from being dropped as a
                // duplicate script registration.
                this.Page.RegisterClientScriptBlock(Guid.NewGuid().ToString(), script);
                return;
            }

            txtSchemaTypeName.Text = "";
            txtSchemaTypeNumber.Text = "";
            txtDesc.Text = "";
            // With "continuous add" unchecked, the emitted script sets m_dictReturn and closes the
            // window. With it checked, the dialog stays open, shows the success message and
            // records the flag in ViewState as well.
            if (inputRepeat.Checked == false)
            {
                lbscript.Text = "m_dictReturn=true;window.close()";
            }
            else
            {
                SuccessMsg.Text = HRResource.GetResource("保存成功！", "009020035600");
                SuccessMsg.ForeColor = Color.FromArgb(9999);
                lbscript.Text = "m_dictReturn=true;";
                this.ViewState["m_dictReturn"] = "true";
            }
        }
        #endregion
    }
}
