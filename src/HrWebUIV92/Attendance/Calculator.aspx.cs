/*
 * On the first load, fills a two-option radio list that chooses between all records and the
 * current range, with the current range preselected. While the page initializes, it also sets the
 * localized captions of the OK and Cancel buttons. On every request, postbacks included, it clears
 * the script literal and records the current culture name in language.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.Attendance
{
    public class Calculator : Kingdee.HR.Base.KDBasePage
    {
        protected System.Web.UI.WebControls.RadioButtonList rd_selected;
        protected System.Web.UI.WebControls.Literal ltscript;
        protected System.Web.UI.WebControls.LinkButton lbSave;
        protected System.Web.UI.WebControls.LinkButton lbSelect;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOK;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgCancel;
        protected System.Web.UI.WebControls.Table mytable;
        protected System.Web.UI.WebControls.Literal ltCondition;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSelectField;
        protected System.Xml.XmlNode projectXml;
        protected string language;

        #region Web 窗体设计器生成的代码
        private void Page_Load(object sender, System.EventArgs e)
        {
            //加载资源文件
            base.PrepareResources(typeof(Calculator));
            // Reset on each request so that text placed in it earlier does not render again.
            ltscript.Text = "";

            language = HRResource.GetCultureInfo().Name;
            if (!Page.IsPostBack)
            {
                // LogStart returns a handle that LogEnd must receive to close the same log entry.
                int log = SystemManager.K3Log.LogStart(this);
                //全部选项
                System.Web.UI.WebControls.ListItem itemall = new System.Web.UI.WebControls.ListItem(HRResource.GetResource("全部", "009020035441"), "all");
                rd_selected.Items.Add(itemall);
                //当前选项
                System.Web.UI.WebControls.ListItem itemsel = new System.Web.UI.WebControls.ListItem(HRResource.GetResource("当前范围", "009020035442"), "selected");
                // The current-range option, with value "selected", is the default, so "all" has to
                // be picked explicitly.
                itemsel.Selected = true;
                rd_selected.Items.Add(itemsel);
                SystemManager.K3Log.LogEnd(log, 0);
            }
        }

        /// <summary>
        /// InitializeComponent runs here so that the button captions and the Load and Click
        /// handlers are in place before the page loads.
        /// </summary>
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
            this.lbSave.Click += new System.EventHandler(this.lbSave_Click);
            this.Load += new System.EventHandler(this.Page_Load);

            btnOK.Text = HRResource.GetResource("确定", "009020035444");
            imgCancel.Text = HRResource.GetResource("取消", "009020035445");
        }
        #endregion

        #region 按钮处理事件

        //保存为文件
        private void lbSave_Click(object sender, System.EventArgs e)
        {
        }
        #endregion

    }
}
