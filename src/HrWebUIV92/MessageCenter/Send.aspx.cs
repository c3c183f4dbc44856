/*
 * Backs a message compose page whose message ID persists across postbacks in ViewState.
 * GetMessageID reads ViewState first and otherwise copies the MessageID request parameter into it.
 * On the first request Page_Load fills the subject and body from that message. The send, save and
 * refresh buttons each call SaveMessage first; send and refresh then redirect with the ID.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;

namespace HrWebUIV92.MessageCenter
{
	/// <summary>
	/// Summary description for Send.
	/// </summary>
	public class Send : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtSubject;
		protected System.Web.UI.WebControls.TextBox txtBody;
		protected System.Web.UI.WebControls.Repeater rptRecipientsList;
		protected System.Web.UI.WebControls.LinkButton lbRefresh;
		protected System.Web.UI.WebControls.LinkButton lbSend;
		protected System.Web.UI.WebControls.LinkButton lbSave;
		/// <summary>
		/// this.Page is the page itself, so Page_Init runs during Init and InitializeComponent
		/// attaches the button and Load handlers before those events fire.
		/// </summary>
		public Send()
		{
            this.Page.Init += new System.EventHandler(this.Page_Init);
		}

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                Guid id = GetMessageID();
                if (id != Guid.Empty)
                {
                    Message msg = new Message(id);
                    txtSubject.Text = msg.Subject;
                    txtBody.Text = msg.Body;
                }
                else
                {
                    // Storing the empty GUID means later GetMessageID calls return Guid.Empty from
                    // ViewState and ignore the request parameter.
                    ViewState["MessageID"] = id.ToString();
                }
            }
        }

        /// <summary>
        /// ViewState takes priority over Request.Params, which covers query string, form, cookies
        /// and server variables. A value that isn't a GUID makes the Guid constructor throw.
        /// </summary>
        protected Guid GetMessageID()
        {
            if (ViewState["MessageID"] != null)
            {
                return new Guid(ViewState["MessageID"].ToString());
            }
            else if (Request.Params["MessageID"] != null)
            {
                ViewState["MessageID"] = Request.Params["MessageID"];

                return new Guid(ViewState["MessageID"].ToString());
            }
            else
            {
                return Guid.Empty;
            }
        }

        public void SaveMessage()
        {
            if (ViewState["MessageID"] != null)
            {
                Guid messageId = this.GetMessageID();
                Message msg;

                msg = new Message(messageId);
             
            }
        }

        /// <summary>
        /// Looks up the sender by the authenticated user name, calls SendMessageForSingle with
        /// empty recipient and reply strings, and returns a Message loaded from the new ID.
        /// </summary>
        public Message CreateMessage()
        {
            User sender;
            string UserName = System.Web.HttpContext.Current.User.Identity.Name;

            sender = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(UserName);

            Folder draftsFolder = sender.PersonalFolder.Drafts;
            string toStr;
            string repStr; //specifies the responding name

            toStr = "";
            repStr = "";

            DateTime dt;
            dt = DateTime.Now.AddDays(7);

            Guid id = Message.SendMessageForSingle(sender.ID, Guid.Empty, toStr, repStr);
            return new Message(id);
        }

        public bool Save_OnClick(object sender, System.EventArgs e)
        {
            SaveMessage();
            return true;
        }
		#region Web Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lbSend.Click += new System.EventHandler (this.lbSend_Click);
			this.lbRefresh.Click += new System.EventHandler (this.lbRefresh_Click);
			this.lbSave.Click += new System.EventHandler (this.lbSave_Click);
            this.Load += new System.EventHandler(this.Page_Load);    
		}
		#endregion

		private void Page_Init(object sender, System.EventArgs e)
		{
			InitializeComponent();
		}

		private void tdrdImportant_OnSelectedIndexChang(object sender, EventArgs e)
		{

		}

		private void txtBody_TextChanged(object sender, EventArgs e)
		{

		}

		private void txtSubject_TextChanged(object sender, EventArgs e)
		{
			if(ViewState["MessageID"] != null)
			{
				Guid mn = this.GetMessageID();
				Message msg = new Message(mn);

			}

		}
 
		private void lbRecipient_Click(object sender, EventArgs e)
		{
            this.SaveMessage();
			Response.Redirect("RecipientsList.aspx?MessageID=" + GetMessageID());
		}

		private void lbSend_Click(object sender, System.EventArgs e)
		{
            SaveMessage();

			Guid msgId = GetMessageID();
			// An empty ID means no message exists, so nothing is sent and no redirect happens.
			if (msgId == Guid.Empty)
			{
				return;
			}

			Message msg = new Message(msgId);

			Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.Messenger.Send(msg);
				
			Response.Redirect("Send_Success.aspx?MessageID=" + msg.ID.ToString());
		}

		private void lbSave_Click(object sender, System.EventArgs e)
		{
			this.SaveMessage();
		}

		private void lbRefresh_Click(object sender, System.EventArgs e)
		{
			// The URL is built before SaveMessage runs; a null ViewState entry concatenates as an
			// empty string.
			string strTemp = "Send.aspx?MessageID=" + this.ViewState["MessageID"];
			SaveMessage();
			Response.Redirect(strTemp);
		}
 
	}
}
