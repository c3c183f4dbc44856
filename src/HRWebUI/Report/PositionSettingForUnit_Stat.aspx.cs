/// 功能说明： 类PositionSettingForUnit_Stat实现的部门职位统计设置的交互逻辑。采用层级统计方式
/// 班行化步骤：这个类中不能加入复杂的业务逻辑

using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.Common;
namespace HRWebUI.Report
{
    /// <summary>
    /// PositionSetting 的摘要说明。
    /// </summary>
    public class PositionSettingForUnit_Stat : KDBasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbNoSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbSomeUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAllSubUnit;
        protected System.Web.UI.WebControls.DropDownList ddlStatLevel;
        /// <summary>
        /// Hidden field holding the stat level as text; it is set on the first load and decides
        /// which dropdown item starts selected.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;

        private void Page_Load(object sender, System.EventArgs e)
        {

            this.PrepareResources(typeof(PositionSettingForUnit_Stat));
            if (!IsPostBack)
            {
                // The saved schema's StatMode is split on '|' and its first segment is taken as
                // the level, so "2|..." gives "2"; a value with no '|' is used whole.
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    FilterSchema f = new FilterSchema(new Guid(Request["SchemaId"]));
                    string str = f.StatMode;
                    string[] sArr = str.Split('|');
                    statLevel.Value = sArr[0];
                }
                else
                {
                    // Without a schema the level is "0", which matches no dropdown item because
                    // items start at 1, so none is explicitly selected.
                    statLevel.Value = "0";
                }
                BindStatLevel();
            }
        }

        /// <summary>
        /// 绑定统计层级
        /// </summary>
        private void BindStatLevel()
        {
            // The number of levels offered equals the number of dot-separated segments in the
            // returned code; for example "01.02.03" yields items 1, 2 and 3, each with the same
            // text and value.
            string MaxCodeLength = OrganizationalUnit.GetMaxLengthCode();
            string[] strArr = MaxCodeLength.Split('.');
            int j = strArr.Length;
            for (int i = 0; i < j; i++)
            {
                ListItem item = new ListItem((i + 1).ToString(), (i + 1).ToString());
                ddlStatLevel.Items.Add(item);
                //赋值统计层级
                if (statLevel.Value == (i + 1).ToString())
                {
                    // Items[i] is the item just added only when the list held no items before the
                    // loop.
                    ddlStatLevel.Items[i].Selected = true;
                }

            }
        }
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so Page_Load is attached before the
            // Load event is raised.
            base.OnInit(e);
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
    }
}
