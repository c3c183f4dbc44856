/*
 * Handles company login. On first display it signs out any forms-authentication ticket, abandons
 * the session, and restores the language and company number from cookies. On the confirm link it
 * trims the company number and password and passes them to SystemManager.LoginLib.VerifyCompany.
 * On success the pair goes into session and the request is transferred server-side to Login.aspx,
 * carrying the language and Source=KDLogin. On failure the message is written out as a script
 * alert. The hidden hdLanguageType field carries the language across postbacks and drives resource
 * loading, the image folder and the logo name.
 */
using System;
using System.Web.Security;
using Kingdee.ERP.HRMS.SystemFrameworks;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HRWebUI
{
	public class KDLogin : Kingdee.HR.Base.KDBasePage
    {
        protected System.Web.UI.WebControls.TextBox txtCompany;
        protected System.Web.UI.WebControls.TextBox txtPass;
        protected System.Web.UI.WebControls.Literal ltscript;
        protected System.Web.UI.WebControls.Literal errInfo;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdLanguageType;
        protected System.Web.UI.WebControls.LinkButton lbRefresh;
        protected System.Web.UI.WebControls.LinkButton lbSure;

        #region "Web 窗体设计器生成的代码"

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用于初始化页面的用户代码
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            // Cleared on every request so an alert written by a failed login appears only on the
            // response to that attempt, not on later postbacks.
            ltscript.Text = "";


            if (!IsPostBack)
            {

                if (Request.Cookies["languagetype"] != null)
                {
                    // A saved language cookie overrides the hidden field's default before
                    // resources are loaded.
                    hdLanguageType.Value = Request.Cookies["languagetype"].Value;
                }
                // Must run after hdLanguageType is set so the page text matches the cookie
                // language.
                base.PrepareResources(typeof(KDLogin), hdLanguageType.Value);
                // Opening the page fresh drops any earlier login, so the company step always
                // starts from a clean session.
                FormsAuthentication.SignOut();
                Session.Abandon();

                if (Request.Cookies["kdCompany"] != null)
                {
                    txtCompany.Text = Request.Cookies["kdCompany"].Value;
                }
            }
            else
            {
                // On postback the language comes from the value posted back in the hidden field.
                base.PrepareResources(typeof(KDLogin), hdLanguageType.Value);
                errInfo.Text = "";
            }
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lbSure.Click += new System.EventHandler(this.lbSure_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        /// <summary>
        /// Compares the lower-cased language: "zh-cht" gives images/zh-cht, "en" gives images/en,
        /// and anything else, including an empty value, gives images. For example, "EN" yields
        /// images/en.
        /// </summary>
        protected string GetImageURL()
        {
            string langType = hdLanguageType.Value.ToLower();

            if (langType == "zh-cht")
                return "images/zh-cht";
            else if (langType == "en")
                return "images/en";
            else
                return "images";
        }
        private void lbSure_Click(object sender, System.EventArgs e)
        {
            string strCompany;
            string strPassword;
            string errinfo;
            // Both values are trimmed, so leading or trailing spaces in the password are dropped
            // before verification.
            strCompany = txtCompany.Text.Trim();
            strPassword = txtPass.Text.Trim();
            errinfo = SystemManager.LoginLib.VerifyCompany(strCompany, strPassword);
            // An empty string from VerifyCompany means success; any other text is the message to
            // show.
            if (errinfo == "")
            {
                Session["LoginCompanyNumber"] = strCompany;
                Session["LoginCompanyPwd"] = strPassword;
                // preserveForm true keeps the posted form available to Login.aspx, and the
                // transfer ends processing of this page.
                Server.Transfer("Login.aspx?CurrentLanguage=" + hdLanguageType.Value.Trim() + "&Source=KDLogin", true);
            }
            else
            {
                // The verification message becomes the argument of an alert call that ltscript
                // renders into the page.
                ltscript.Text = "alert('" + errinfo + "');";
                return;
            }

        }

        //返回logo图片地址 logic
        protected string GetLogo()
        {
            // With hrLogo set to "0", the first branch decides: "zh-cht" gives logoimg_zh-cht,
            // "en" gives logoimg_en, and any other language gives logoimg.
            string hrLogo = "0";
            string langType = hdLanguageType.Value.ToLower();
            if (hrLogo == "0")
            {
                if (langType == "zh-cht")
                    return "logoimg_zh-cht";
                else if (langType == "en")
                    return "logoimg_en";
                else
                    return "logoimg";
            }
            else if (hrLogo == "1")
            {
                if (langType == "zh-cht")
                    return "logoimgcrm_zh-cht";
                else if (langType == "en")
                    return "logoimgcrm_en";
                else
                    return "logoimgcrm";
            }
            return "logoimg";
        }
	}
}
