/*
 * Finds the signed-in user's personal folder on every request and, when the create link is
 * clicked, redirects to NewMessageFolder.aspx with that folder's ID as the Pid query value. The
 * constructor subscribes Page_Init, which wires the Load and Click handlers, so Page_Load always
 * sets m_guid before create_Click reads it during postback event handling.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace HrWebUIV92.MessageCenter
{
    /// <summary>
    /// 个人文件夹
    /// </summary>
    public class PersonFolder : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.LinkButton create;
        protected System.Web.UI.WebControls.LinkButton delete;
        protected System.Web.UI.WebControls.LinkButton help;
        /// <summary>
        /// Set anew on each request by Page_Load and read only by create_Click; it is not kept
        /// between requests.
        /// </summary>
        protected System.Guid m_guid;
        public PersonFolder()
        {
            Page.Init += new System.EventHandler(Page_Init);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            User u;
            string username = HttpContext.Current.User.Identity.Name;
            u = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(username);
            m_guid = u.PersonalFolder.ID;
        }

        private void Page_Init(object sender, EventArgs e)
        {
            InitializeComponent();
        }

        #region Web 窗体设计器生成的代码
        private void InitializeComponent()
        {
            this.create.Click += new System.EventHandler(this.create_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void create_Click(object sender, System.EventArgs e)
        {
            // Guid.ToString() gives the hyphenated 32-digit form, so the value goes into the query
            // string without further encoding.
            string url = "NewMessageFolder.aspx?Pid=" + m_guid.ToString();
            Response.Redirect(url);
        }
    }
}
