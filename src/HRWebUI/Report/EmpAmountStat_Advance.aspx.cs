/*
 * Shows a three-column checkbox list of twelve headcount statistics on the first load of the page,
 * with the first, third and fourth items checked by default. When the request carries a SchemaId,
 * the saved filter schema is loaded and its StatMode string overrides those defaults. The text
 * before the first '~' is split on '!', and each flag is applied to the item at the same position.
 * Postbacks skip all of this, so the list and its checks are built only once per visit.
 */
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HRWebUI.Report
{
    public class EmpAmountStat_Advance : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// Items keep a fixed order with values "1" to "12". Saved flags are matched by position,
        /// not by value, so inserting or reordering items shifts which saved flag each item
        /// receives.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBoxList ckbItem;

        #region 事件处理
        private void Page_Load(object sender, System.EventArgs e)
        {

            //加载资源文件
            base.PrepareResources(typeof(EmpAmountStat_Advance));

            //绑定过滤条件值
            if (!IsPostBack)
            {
                // Horizontal flow with three columns lays the twelve items out as four rows,
                // filling across before down.
                ckbItem.RepeatColumns = 3;
                ckbItem.RepeatDirection = RepeatDirection.Horizontal;

                //实际人数
                ListItem item = new ListItem();
                item.Text = HRResource.GetResource("实际人数","009020034321");
                item.Value = "1";
                // Only items 1, 3 and 4 start checked. Every other item starts unchecked unless a
                // saved schema says otherwise.
                item.Selected = true;
                ckbItem.Items.Add(item);

                //统计人数
                item = new ListItem();
                item.Text = HRResource.GetResource("统计人数","009020034322");
                item.Value = "2";
                ckbItem.Items.Add(item);

                //任职人数
                item = new ListItem();
                item.Text = HRResource.GetResource("任职人数","009020034323");
                item.Value = "3";
                item.Selected = true;
                ckbItem.Items.Add(item);

                //兼职人数
                item = new ListItem();
                item.Text = HRResource.GetResource("兼职人数","009020034324");
                item.Value = "4";
                item.Selected = true;
                ckbItem.Items.Add(item);

                //兼职占组织单元人数
                item = new ListItem();
                item.Text = HRResource.GetResource("兼职占组织单元人数","009020034325");
                item.Value = "5";
                ckbItem.Items.Add(item);

                //兼职不占组织单元人数
                item = new ListItem();
                item.Text = HRResource.GetResource("兼职不占组织单元人数","009020034326");
                item.Value = "6";
                ckbItem.Items.Add(item);

                //借调调出人数
                item = new ListItem();
                item.Text = HRResource.GetResource("借调调出人数","009020034327");
                item.Value = "7";
                ckbItem.Items.Add(item);

                //借调调出占组织单元人数
                item = new ListItem();
                item.Text = HRResource.GetResource("借调调出占组织单元人数","009020034328");
                item.Value = "8";
                ckbItem.Items.Add(item);

                //借调调出不占组织单元人数
                item = new ListItem();
                item.Text = HRResource.GetResource("借调调出不占组织单元人数","009020034329");
                item.Value = "9";
                ckbItem.Items.Add(item);

                //借调调入人数
                item = new ListItem();
                item.Text = HRResource.GetResource("借调调入人数","009020034330");
                item.Value = "10";
                ckbItem.Items.Add(item);

                //借调调入占组织单元人数
                item = new ListItem();
                item.Text = HRResource.GetResource("借调调入占组织单元人数","009020034331");
                item.Value = "11";
                ckbItem.Items.Add(item);

                //借调调入不占组织单元人数
                item = new ListItem();
                item.Text = HRResource.GetResource("借调调入不占组织单元人数","009020034332");
                item.Value = "12";
                ckbItem.Items.Add(item);

                //如果取到了方案那么绑定保存过的参数到界面
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    // The Guid constructor throws a FormatException when SchemaId is not a valid
                    // GUID string.
                    Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema schema = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.FilterSchema(new System.Guid(Request["SchemaId"]));
                    string param = schema.StatMode;
                    string[] paramItems = param.Split('~');
                    if (paramItems.Length < 1)
                    {
                        return;
                    }
                    // A flag of "1" checks its item and any other text clears it. For example,
                    // "1!0!0!1" checks items 1 and 4, clears items 2 and 3, and leaves items 5 to
                    // 12 at their defaults. The first segment must hold no more flags than there
                    // are items, or the index runs past the end of the list.
                    string[] selItem = paramItems[0].Split('!');
                    for (int i = 0; i < selItem.Length; i++)
                    {
                        ckbItem.Items[i].Selected = selItem[i] == "1" ? true : false;
                    }

                }
            }
        }
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Calls InitializeComponent, which attaches Page_Load to the Load event; without it the
        /// list would never be built.
        /// </summary>
        protected override void OnInit(System.EventArgs e)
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
