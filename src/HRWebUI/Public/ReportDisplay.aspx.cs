/*
 * Takes a report location from the "path" request value and keeps it in view state as ReportUrl,
 * so it survives postbacks even when later requests leave the parameter out.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade;

namespace HRWebUI.Public
{
    public class ReportDisplay : System.Web.UI.Page
    {
            /// <summary>
            /// Reads back as an empty string, never null, when nothing has been stored yet.
            /// </summary>
            protected string ReportUrl
            {
                get
                {
                    if (ViewState["ReportUrl"] != null)
                    {
                        return ViewState["ReportUrl"].ToString();
                    }
                    return "";
                }
                set
                {
                    ViewState["ReportUrl"] = value;
                }
            }

        private void Page_Load(object sender, EventArgs e)
        {
            // A missing or empty path leaves any earlier ReportUrl in place.
            if ((Request["path"] != null) && (Request["path"] != ""))
            {
                ReportUrl = Request["path"];
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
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
