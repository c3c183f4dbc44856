/*
 * Page with no load-time logic: OnInit attaches an empty Page_Load before base initialization, so
 * this class adds no behavior beyond its base page class.
 */
#region

using System;

#endregion

namespace HrWebUIV92.Public
{
    public class F7Welcom : Kingdee.HR.Base.KDBasePage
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
        }
    }
}
