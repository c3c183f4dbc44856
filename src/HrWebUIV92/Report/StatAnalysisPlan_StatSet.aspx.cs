/*
 * Fills a statistics settings form from a saved schema whose StatMode text holds up to four
 * '~'-separated fields: grouping mode, statistics level, show-deleted-units flag, and job-level
 * flag. The level is first stored in a hidden field and then used by BindStatLevel to select an
 * entry in a dropdown. That dropdown holds one entry per segment of the longest organizational
 * unit code. With no schema, the level defaults to "200" so that no dropdown entry is preselected.
 */
using System;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// 员工状态变动组织经纬分布图方案统计属性
    /// </summary>
    public class EmpStatusChangeInfo_StatSet : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// Four radio buttons select the grouping mode from field 0 of StatMode: "0" none, "1"
        /// company, "2" department, "3" both.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton rdCompany;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton rdDept;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton rdBoth;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton rdNone;

        protected System.Web.UI.WebControls.DropDownList ddlStatLevel;


        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbNoSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbSomeUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAllSubUnit;

        /// <summary>
        /// Carries the chosen level as text; BindStatLevel reads it after Page_Load sets it.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox ckbShowDeleteUnit;

        protected System.Web.UI.HtmlControls.HtmlInputCheckBox ckbStatRedeployJobLevel;

        #region Page Event Handler
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(EmpStatusChangeInfo_StatSet));
            if (!IsPostBack)
            {
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    ISchema schema = SchemaFactory.Instance.CreateSchema(new System.Guid(Request["SchemaId"]));
                    SchemaContentParser parser = new SchemaContentParser(schema.Content, false);
                    //
                    // statMode
                    //
                    string value = parser.StatMode.InnerText.Trim();
                    // For example, "2~3~1~1" checks rdDept, sets level 3, checks
                    // show-deleted-units and checks the job-level box.
                    string[] data = value.Split(new char[] { '~' });
                    switch (data[0])
                    {
                        case "0":
                            rdNone.Checked = true;
                            break;
                        case "1":
                            rdCompany.Checked = true;
                            break;
                        case "2":
                            rdDept.Checked = true;
                            break;
                        case "3":
                            rdBoth.Checked = true;
                            break;
                        // An unknown or empty mode falls back to company.
                        default:
                            rdCompany.Checked = true;
                            break;
                    }

                    //
                    // statLevel
                    //
                    if (data.Length > 1)
                        statLevel.Value = data[1];
                    else
                        statLevel.Value = "200";//不设定统计层数，一定比单位号的级数大就可以了

                    //
                    // check the 'show delete unit' checkbox
                    //
                    ckbShowDeleteUnit.Checked = false;
                    // Field 3 is read only when field 2 exists; both flags check their box only
                    // for the exact text "1".
                    if (data.Length > 2)
                    {
                        if (data[2] == "1")
                        {
                            ckbShowDeleteUnit.Checked = true;
                        }
                        // 统计岗位调动中的岗位级别
                        if (data.Length > 3 && data[3] == "1")
                        {
                            this.ckbStatRedeployJobLevel.Checked = true;
                        }
                    }
                }
                else
                { //数据统计分布图属性不设定统计层数，避免错误
                    statLevel.Value = "200";//不设定统计层数，一定比单位号的级数大就可以了
                }
                // Must run after statLevel is set, because it selects the entry that matches
                // statLevel.
                BindStatLevel();//绑定统计层次
            }
        }
        #endregion

        #region User defined
        /// <summary>
        /// 绑定统计层次
        /// </summary>
        private void BindStatLevel()
        {
            string maxLengthCode = OrganizationalUnit.GetMaxLengthCode();
            // The number of '.'-separated segments gives the level count: "01.02.03" yields
            // entries 1, 2 and 3.
            string[] cells = maxLengthCode.Split('.');
            int len = cells.Length;
            //绑定统计层数
            for (int i = 0; i < len; i++)
            {
                ListItem item = new ListItem((i + 1).ToString(), (i + 1).ToString());
                this.ddlStatLevel.Items.Add(item);
                // Each entry's value is its 1-based level. Item i is the entry just added, so a
                // match selects it; "200" matches nothing and leaves the default selection.
                if (statLevel.Value == (i + 1).ToString())
                {
                    this.ddlStatLevel.Items[i].Selected = true;
                }
            }
            this.ddlStatLevel.DataBind();
        }
        #endregion

        #region
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
