/*
 * Lists the task messages of the signed-in user in a KDGrid. The grid pulls its data through the
 * GetDataSource event. That handler fills the grid with the Messages collection of the user's
 * personal task folder, keyed by ID. Binding happens only on first load.
 */
using System;

using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.MessageCenter
{
	public class TaskList : System.Web.UI.Page
	{
        protected KDGrid dgItemList;

        protected System.Guid m_emid;
        public TaskList()
		{
			Page.Init += new EventHandler(Page_Init);
		}

        private void Page_Init(object sender, EventArgs e)
        {
            InitializeComponent();
        }


        private void Page_Load(object sender, System.EventArgs e)
        {

            // 在此处放置用户代码以初始化页面
            if (Request.QueryString["emid"] != null && Request.QueryString["emid"] != "")
            {
                // A non-empty emid that is not a valid GUID throws FormatException here.
                m_emid = new System.Guid(Request.QueryString["emid"]);
            }
            if (!IsPostBack)
            {
                dgItemList.DataBind();
            }
        }
        protected System.Collections.ICollection GetDatasource()
        {
            
            string uName=System.Web.HttpContext.Current.User.Identity.Name;
            // The user is looked up by the authenticated identity name on every data request.
            User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(uName);
            MessageFolder TaskFolder;
            TaskFolder = user.PersonalFolder.TaskFolder;
            // The folder's own collection is handed to the grid, typed only as ICollection.
            return TaskFolder.Messages;
        }

        private void dgItemList_GetDataSource(object sender, EventArgs e)
        {
            //1.生成信件列表
            KDGrid lstInfo = (KDGrid)sender;
            lstInfo.DataSource = GetDatasource();
            // Each message must expose an ID member for the grid's data keys.
            lstInfo.DataKeyField="ID";
        }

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
            this.Load += new EventHandler(Page_Load);
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
		}
	}
}
