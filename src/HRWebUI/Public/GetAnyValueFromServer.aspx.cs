/*
 * Answers a GetType query with a JavaScript statement. For LANGUAGEID it writes a LanguageID
 * variable holding the connection's language id and ends the response. A missing GetType returns
 * early, and other values add nothing.
 */
#region

using System;

#endregion

namespace HRWebUI.Public
{
    public class GetAnyValueFromServer : Kingdee.HR.Base.KDBasePage
    {
        #region Override Methods -- OnInit,InitializeComponent

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            Load += new EventHandler(Page_Load);
        }

        #endregion

        private void Page_Load(object sender, EventArgs e)
        {
            PrepareResources(typeof (GetAnyValueFromServer));
            string languageID = ConnectionInfo.LanguageID;
            if (Request.QueryString.GetValues("GetType") == null)
                return;
            // Upper-casing makes GetType case-insensitive, so "languageId" matches.
            string getType = Request.QueryString["GetType"].ToString().ToUpper();
            switch (getType)
            {
                case "LANGUAGEID":
                    Response.Clear();
                    Response.Write("var LanguageID = '" + languageID + "';\n");
                    Response.End();
                    break;
            }
        }
    }
}
