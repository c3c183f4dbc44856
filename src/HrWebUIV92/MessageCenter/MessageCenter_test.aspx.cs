/*
 * Shows the current user's message tasks in a grid that is filtered by a read-status radio list,
 * and fills four public count fields. The constructor hooks Init, and Init runs
 * InitializeComponent, which wires the control events and the Load handler. Any DataBind on the
 * grid raises GetDataSource, which fetches a table through GetDatasource. The radio list, the read
 * link and the search link each rebind the grid after doing their work. The small protected
 * helpers turn row values into status-icon HTML or a sender label.
 */
using System;

using System.ComponentModel;
using System.Data;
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
	public class MessageCenter_test : System.Web.UI.Page
	{ 
        protected KDGrid dgItemList;
		protected System.Web.UI.WebControls.RadioButtonList ReadStatus;
		protected System.Web.UI.HtmlControls.HtmlInputHidden itemid;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdsql;
		protected System.Web.UI.WebControls.LinkButton lbRead;
		protected System.Web.UI.WebControls.LinkButton lbSearch;

        protected System.Guid m_emid;
		public string totalmsg;
		public string unreadmsg;
		public string totaltask;
		public string undealtask;
		public bool isSearch;
        /// <summary>
        /// Page returns this instance, so the Init handler is attached before the page life cycle
        /// starts, and InitializeComponent runs in time to register Page_Load.
        /// </summary>
        public MessageCenter_test()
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
            Session.Contents["ConnectionString"] = System.Configuration.ConfigurationManager.AppSettings["MessageCenterTestConnectionString"];
            Session.Contents["UserID"] = new System.Guid("E4DC75EB-3CD0-4A47-9DAD-03BAE00812F1");
            // emid is optional, but when present it must be in Guid format, or the Guid
            // constructor throws FormatException.
            if (Request.QueryString["emid"] != null && Request.QueryString["emid"] != "")
            {
                m_emid = new System.Guid(Request.QueryString["emid"]);
            }
            // The grid attributes are registered and the first bind happens only on the initial
            // GET, not on postbacks.
            if (!IsPostBack)
            {
                dgItemList.RequireGenerateAttributes.Add("UrlPath", "UrlPath");
                dgItemList.RequireGenerateAttributes.Add("IsDeal", "IsDeal");
                dgItemList.DataBind();
            }
            // The counts use the authenticated identity's user, while the grid rows come from the
            // user named testuser in GetDatasource.
            string uName=System.Web.HttpContext.Current.User.Identity.Name;
            System.Guid UserID = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(uName).ID;
            
			// Calls passing 9 fill the total fields, and calls passing AckType.Default fill the
			// unread and undealt fields.
			totaltask=Message.GetTaskNums(UserID,9).ToString();
			undealtask=Message.GetTaskNums(UserID,(int)AckType.Default).ToString();
			totalmsg=Message.GetMessageNums(UserID,9,LoginSystemEnum.HRSystem).ToString();
			unreadmsg=Message.GetMessageNums(UserID,(int)AckType.Default,LoginSystemEnum.HRSystem).ToString();
        }
        
        /// <summary>
        /// Both branches return Message.GetTask for the testuser account with the selected
        /// ReadStatus value parsed as an int. An item must be selected and its value must be
        /// numeric, or the parse step throws.
        /// </summary>
        protected System.Data.DataTable GetDatasource()
        {
            if (hdsql.Value.Length > 0)
            {
                return Message.GetTask(Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser("testuser").ID, int.Parse(ReadStatus.SelectedItem.Value));
            }
			string UName="testuser";
			User localUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(UName);
			int ReadStatusValue = int.Parse(ReadStatus.SelectedItem.Value);
			return Message.GetTask(localUser.ID,ReadStatusValue);

        }
        
        private void dgItemList_GetDataSource(object sender, EventArgs e)
        {
            //1.生成信件列表
            KDGrid lstInfo = (KDGrid)sender;
            lstInfo.DataSource = GetDatasource();
            // ID is set as the key field so that each row's key is the task ID.
            lstInfo.DataKeyField="ID";
        }

        /// <summary>
        /// Only the exact string "False" gives the unread icon, so null, "True" or anything else
        /// shows the read icon.
        /// </summary>
        protected string SetReadStatus(string status)
		{
			string imgSrc="<img src='../images/mail1.gif' alt='已阅读'>";
			if(status == "False")
			{
				imgSrc="<img src='../images/mail0.gif' alt='未阅读'>";
			}
			return imgSrc;
		}
        /// <summary>
        /// An empty string is returned for every value except 1, so non-important rows render no
        /// image.
        /// </summary>
        protected string SetImportant(int status)
        {
            string imgSrc="";
            if(status==1)
            {
                imgSrc = "<img src='../images/imail.gif'>";
            }
            return imgSrc;
        }
        /// <summary>
        /// "False" maps to the unhandled icon and every other value maps to the handled icon.
        /// </summary>
        protected string SetDealStatus(string status)
		{
			string imgSrc= "";
				if(status=="False")
				{
					imgSrc="<img src='../images/cc0.gif' alt='未处理'>";
				}
				else
				{
					imgSrc="<img src='../images/cc1.gif' alt='已处理'>";
				}
			return imgSrc;;
		}
        /// <summary>
        /// A null or empty sender name is replaced with the fixed system label.
        /// </summary>
        protected string GetSenderName(string Name)
        {
            string strName;
            if(Name == null || Name == "")
            {
                strName = "人力资源系统";
            }
            else
            {
                strName = Name;
            }
            return strName;
        }
	
		#region Web Form Designer generated code
		/// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
		private void InitializeComponent()
		{    
            this.ReadStatus.SelectedIndexChanged += new System.EventHandler(this.ReadStatus_SelectedIndexChanged);
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
            this.lbRead.Click += new System.EventHandler(this.lbRead_Click);
            this.lbSearch.Click += new System.EventHandler(this.lbSearch_Click);
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void ReadStatus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing hdsql before the rebind makes GetDatasource take its second path.
			hdsql.Value=string.Empty;
            this.dgItemList.DataBind();
		}

		private void lbRead_Click(object sender, System.EventArgs e)
		{
			// itemid must hold a Guid string, or construction throws. The read flag is only
			// assigned when it is currently false, and then the grid is rebound to show the new
			// state.
			Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.Message message = new Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.Message(new System.Guid(itemid.Value));
			if(!message.IsRead)
			{
				message.IsRead=true;
			}
            this.dgItemList.DataBind();
		}
		private void lbSearch_Click(object sender, System.EventArgs e)
		{
            // Rebinds without touching hdsql, so the current radio selection drives the query.
            this.dgItemList.DataBind();
		}

	}
}
