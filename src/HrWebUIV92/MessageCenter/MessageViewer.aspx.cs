/*
 * Displays one message read by the ID in the MessageID request parameter, filling literals only on
 * the first load and not on postbacks. The constructor hooks Page_Init, which calls
 * InitializeComponent to attach Page_Load. The sender is shown as the owning employee's name,
 * falling back to the user account, then to "N/A" when no user is found.
 */
namespace HrWebUIV92.MessageCenter
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
    using Kingdee.HR.Base;
    using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
	public class MessageViewer : KDBasePage
    {
        protected Literal lttitle;
        protected Literal ltsender;
        protected Literal ltSentOn;
        protected Literal ltrecipient;
        protected Literal ltSubject;
        protected Literal ltBody;


        public MessageViewer()
        {
            // The page hooks its own Init event here, so InitializeComponent runs during Init and
            // Page_Load is attached before Load fires.
            this.Page.Init += new System.EventHandler(this.Page_Init);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
             PrepareResources(typeof(MessageViewer));

            if (!IsPostBack)
            {
                // The Guid constructor throws if MessageID is missing or not a valid GUID string.
                Guid id = new Guid((string)Request.Params["MessageID"]);
                Message msg = new Message(id);
                this.lttitle.Text = HttpUtility.HtmlEncode(msg.Subject);
                User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(msg.SenderID);
                if (user != null)
                {
                    Employee owner = user.Owner;
                    if (owner != null)
                    {
                        this.ltsender.Text = owner.Name;
                    }
                    else
                    {
                        this.ltsender.Text = user.Account;
                    }
                }
                else
                {
                    this.ltsender.Text = "N/A";
                }
                this.ltSentOn.Text = msg.RecDate.ToString();
                // The recipient is shown as its raw ID value, not resolved to a name.
                this.ltrecipient.Text = msg.RecieverID.ToString();
                this.ltSubject.Text = HttpUtility.HtmlEncode(msg.Subject);
                this.ltBody.Text = msg.Body;
            }
        }

        public void lbForword_OnClick(object sender, System.EventArgs e)
        {
            throw new System.Exception("To be supplied");
        }

        #region Web Form Designer generated code
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        private void Page_Init(object sender, EventArgs e)
        {
            InitializeComponent();
        }
    }
}
