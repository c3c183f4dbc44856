/*
 * A welcome page whose code-behind only wires Page_Load and loads the page's resources on each
 * request; it holds no other state or logic.
 */
using System;
using Kingdee.HR.Base;

namespace HrWebUIV92.Public
{
    public class OrgUnitWelcome : KDBasePage
    {
        private void Page_Load(object sender, EventArgs e)
        {
             PrepareResources(typeof(OrgUnitWelcome));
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
