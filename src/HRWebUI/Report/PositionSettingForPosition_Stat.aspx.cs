/*
 * Prepares the statistics-level picker for a position-setting report. On the first request,
 * Page_Load takes the saved level from the first '|' segment of a filter schema's StatMode, or
 * uses 0 when no SchemaId is given. It stores that level in the hidden statLevel field.
 * BindStatLevel then fills the dropdown with one entry per segment of the longest organizational
 * unit code and selects the stored level.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
namespace HRWebUI.Report
{
    public class PositionSettingForPosition_Stat : KDBasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbNoSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbSomeUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAllSubUnit;
        protected System.Web.UI.WebControls.DropDownList ddlStatLevel;
        protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(PositionSettingForPosition_Stat));
            if (!this.IsPostBack)
            {
                // Only the first request sets these defaults; on postback the hidden field and the
                // dropdown keep their posted state.
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    // SchemaId must be a GUID string, since the Guid constructor throws on any
                    // other format.
                    FilterSchema schema = new FilterSchema(new Guid(Request["SchemaId"]));
                    String oldStatmode = schema.StatMode;
                    string[] oldStatmodeString = oldStatmode.Split('|');
                    // For a StatMode such as '3|1', the saved level is '3'.
                    this.statLevel.Value = oldStatmodeString[0];
                }
                else
                {

                    // Zero matches none of the dropdown values, which start at 1, so no item is
                    // preselected.
                    this.statLevel.Value = "0";
                }
                this.BindStatLevel();
            }
        }

        private void BindStatLevel()
        {
            string maxCode = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetMaxLengthCode();
            // A maximum code of '01.02.03' splits into three parts, giving dropdown entries 1, 2
            // and 3.
            string[] levels = maxCode.Split('.');
            for (int i = 0, n = levels.Length; i < n; i++)
            {
                ListItem item = new ListItem((i + 1).ToString(), (i + 1).ToString());
                this.ddlStatLevel.Items.Add(item);
                if (this.statLevel.Value == (i + 1).ToString())
                {
                    // Index i is the item just added, so this selects the entry whose value equals
                    // the stored level.
                    this.ddlStatLevel.Items[i].Selected = true;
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
