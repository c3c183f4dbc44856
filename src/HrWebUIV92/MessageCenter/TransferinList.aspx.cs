/////////////////////////////////////////////////////////
//   描 述：
//          业务流程调入选择界面
/////////////////////////////////////////////////////////
using System;
using System.Data;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.Web.UI.WebControls;
using Kingdee.HR.Base;

namespace HrWebUIV92.MessageCenter
{
    public class TransferinList : KDBasePage
    {
        #region 声明控件变量
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        protected System.Web.UI.WebControls.Literal ltscript;
        #endregion
        protected System.Guid ServiceId;
        protected int processCounter;

        #region WebControl的生命周期
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(TransferinList));
            MyBanner1.text = HRResource.GetResource("业务流程选择", "009020036543");
            if (!IsPostBack)
            {
                InitialGrid();
                dgItemList.DataBind();
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 初始化列表标题
        /// </summary>
        private void InitialGrid()
        {
            dgItemList.Columns[1].HeaderText = HRResource.GetResource("借调对象", "009020036565");
            dgItemList.Columns[2].HeaderText = HRResource.GetResource("借调类型", "009020036566");
            dgItemList.Columns[3].HeaderText = HRResource.GetResource("借调公司", "009020036567");
            dgItemList.Columns[4].HeaderText = HRResource.GetResource("借调职位", "009020036568");
            dgItemList.Columns[5].HeaderText = HRResource.GetResource("开始时间", "009020034626");
            dgItemList.Columns[6].HeaderText = HRResource.GetResource("结束时间", "009020034627");
        }

        /// <summary>
        /// 为列表添加数据源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetDataSource( object sender, EventArgs e )
        {
            KDGrid grid = (KDGrid)sender;

            if (Request.QueryString["emid"] != null && Request.QueryString["emid"] != "" && Request.QueryString["emid"] !="null")
            {
                Guid emid = new Guid(Request.QueryString["emid"]);
                DataTable emList = TransferInHandler.GetTransferOutListByEmid(emid);
                if (emList.Rows.Count > 0)
                {
                    grid.DataSource = emList;
                    processCounter = 1;
                    grid.DataKeyField = "ID";
                    grid.AllowPaging = false;
                    grid.ShowKDGridFooter = false;
                    return;
                }
                else
                {
                    ltscript.Text = "alert('" + HRResource.GetResource("没有找到该职员的借调调出流程，请选择其他职员", "009020036570") + "');window.close();";
                }
            }
            DataTable dataSource = TransferInHandler.GetTransferOutList();
            if (dataSource.Rows.Count <= 0)
            {
                ltscript.Text = "alert('" + HRResource.GetResource(" 没有需要调回的借调人员! ", "009020036569") + "');window.close();";
            }
            grid.DataSource = dataSource;
            processCounter = dataSource.Rows.Count;
            grid.DataKeyField = "ID";
            grid.AllowPaging = false;
            grid.ShowKDGridFooter = false;
        }

        #endregion

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.dgItemList.GetDataSource += new System.EventHandler(this.GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
