/*
 * Serves a web login page where the user picks an account set, picks a language and signs in by
 * password, by a passport user name or by the request's Windows identity; it also resets a
 * forgotten password by e-mail. On the first request Page_Load resets authentication and the
 * session, copies on/off switches from appSettings into ViewState and fills the account list
 * through SetAccList. Later postbacks rebuild the culture from the hidden language field before
 * the click handlers run. State is shared through Session, cookies and hidden fields:
 * hdLoginSystem chooses the account list and the logo, the hrdbid2 cookie remembers the last
 * account, and Session["ConnectionString"] feeds GetSuperProps. Errors from both flows end in
 * ShowLoginError, which writes a script into ltscript and drops the stored connection string.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using System.Drawing.Imaging;
using Kingdee.ERP.HRMS.Common;
using System.IO;
using Kingdee.K3.HR.Common.Log;



namespace HrWebUIV92
{
    /// <summary>
    /// 登陆页面
    /// </summary>
    public class Login : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// HTML prefix put before every message placed in errInfo: an icon followed by an opening
        /// font tag in the info style.
        /// </summary>
        protected const string errorInfoFont = "<img src='images/cue.gif' style='vertical-align:middle'><font class='centercenterfont4Info'>";
        #region 页面控件

        /// <summary>
        /// Login button. Page_Load sets its localized caption, and its server click runs
        /// Image1_ServerClick.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputButton Image1;

        /// <summary>
        /// Confirm button of the forgotten-password form. Its click runs ResetForgetPassword.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputButton imageBackPwd;

        protected System.Web.UI.WebControls.TextBox txtUserName;

        protected System.Web.UI.WebControls.TextBox UserPwd;

        /// <summary>
        /// Captcha input. It is compared with Session["ValidateCode"] only when the IsValidateCode
        /// switch in ViewState is "1".
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtValidate;

        protected System.Web.UI.WebControls.TextBox txtBackEmail;

        /// <summary>
        /// Identity number entered for password recovery. It is compared with the employee's ID
        /// card number or passport number.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtUniqueNum;

        /// <summary>
        /// Workstation name sent by the client. When it is empty, Image1_ServerClick builds one
        /// from the remote address and the session ID.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtWorkstation;

        /// <summary>
        /// Account-set list filled by SetAccList. Each item's value is the account ID and its text
        /// is the account name.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlDatabases;

        protected System.Web.UI.WebControls.Literal errInfo;

        /// <summary>
        /// Receives the JavaScript that ShowLoginError and the reset-success path write. Page_Load
        /// empties it on every request, so a message shows once.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;

        /// <summary>
        /// Language code such as zh-cht or en. It drives the culture, the resource strings, the
        /// image folder, the logo name and the language part of the connection properties.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdLanguageType;

        #endregion

        #region 该页面引用的其它页面隐藏控件

        protected System.Web.UI.WebControls.LinkButton lbRefresh;

        /// <summary>
        /// Reloads the account list after clearing its cache. lbReset does the same and also
        /// forgets the saved session language.
        /// </summary>
        protected System.Web.UI.WebControls.LinkButton lbRefreshDataSource;

        protected System.Web.UI.WebControls.LinkButton lbReset;

        #endregion

        #region Hidden对象

        /// <summary>
        /// Company number whose accounts are listed. It is copied from the session on the first
        /// load.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdLoginCmpNumber;
        /// <summary>
        /// Company password. It is stored after LoginLib.Encode, while the plain session value goes
        /// to SetAccList.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdLoginCmpPwd;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDisplayType;
        /// <summary>
        /// User name for passport login. It is used with an empty password when rbLoginMode equals
        /// LoginFromPassport.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdK3User;
        /// <summary>
        /// Numeric value of the LoginSystemEnum member in use. Other code compares it with the enum
        /// cast to int and turned into a string, never with the member name.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdLoginSystem;

        #endregion




        /// <summary>
        /// 确认登录系统类型并设置
        /// </summary>
        private void LoginSystemConfirm()
        {
            // Writes the number rather than the name, so every comparison against hdLoginSystem
            // must cast the enum to int first.
            hdLoginSystem.Value = ((int)HRMSRuntime.LoginSystem).ToString();
        }


        /// <summary>
        /// 与K3环境有关的判断
        /// </summary>
        protected Kingdee.ERP.HRMS.Data.K3Version K3Version
        {
            // Read fresh on every access. Page_Load also copies it into Session on every request.
            get { return HRMSRuntime.K3Version; }
        }

        /// <summary>
        /// 当前语言平台
        /// </summary>
        protected System.Globalization.CultureInfo CurrentCultureInfo
        {
            get
            {
                // The culture survives postbacks through ViewState. Until something is stored
                // there, zh-chs is returned.
                System.Globalization.CultureInfo culadefualt = ViewState["cultureInfo"] as System.Globalization.CultureInfo;
                if (culadefualt == null)
                {
                    culadefualt = new System.Globalization.CultureInfo("zh-chs");
                }
                return culadefualt;
            }
            set { this.ViewState["cultureInfo"] = value; }
        }

        /// <summary>
        /// 页面加载方法
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // UTF-8 output keeps the Chinese resource strings intact in the response.
            Response.ContentEncoding = System.Text.Encoding.UTF8;

            ltscript.Text = "";

            // Refreshed on every request, first load and postback alike.
            this.PassportServerURL = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.GetPortalAccess();

            this.Session["K3Version"] = K3Version;

            if (!IsPostBack)
            {
                //确认登录系统类型并设置
                LoginSystemConfirm();

                //是否注销后访问该页面
                if (Request.QueryString["Source"] != null && Request.QueryString["Source"].ToLower() == "logoff")
                {
                    // Either Source=logoff or timeout=true in the query, compared
                    // case-insensitively, sets the flag to false. Any other value leaves its
                    // default of "true".
                    this.IsLoginAutomatical = "false";
                }
                if (Request.QueryString["timeout"] != null && Request.QueryString["timeout"].ToLower() == "true")
                {
                    this.IsLoginAutomatical = "false";
                }

                //清空过期的cookie
                System.Web.Security.FormsAuthentication.SignOut();	//清除Cookie authenticationTicket。

                // Abandon takes effect only at the end of the request. Session values such as
                // ConnectionString and LoginCompanyNumber can still be read below in this same
                // request, and the next request starts a fresh session.
                Session.Abandon();	//清除Session。

                //=======================================================
                //获取传入的语言平台
                if (Request["CurrentLanguage"] != null && Request["CurrentLanguage"] != "")
                {
                    // A non-empty CurrentLanguage request value wins over the languagetype cookie.
                    // With neither present, the hidden field keeps the value it already had.
                    this.hdLanguageType.Value = Request["CurrentLanguage"];
                }
                else if (Request.Cookies["languagetype"] != null)
                {
                    this.hdLanguageType.Value = Request.Cookies["languagetype"].Value;
                }
                // A value that is not a valid culture name makes this constructor throw.
                this.CurrentCultureInfo = new System.Globalization.CultureInfo(this.hdLanguageType.Value);
                //=======================================================

                //登陆方式
                string strLoginMode = System.Configuration.ConfigurationSettings.AppSettings["LoginMode"];
                if (strLoginMode != null)
                {
                    // The request goes to KDLogin.aspx only when the setting is kdlogin (any
                    // letter case) and no Source parameter is present. Server.Transfer ends this
                    // page's processing, so nothing below runs.
                    if (strLoginMode.ToLower() == "kdlogin" && Request["Source"] == null)//如果非忘记密码
                    {
                        Server.Transfer("KDLogin.aspx");
                    }
                }


                //是否允许忘记密码
                ViewState["IsResetPassword"] = "0";
                // Each of the three switches is turned on only by the exact string "1". A missing
                // setting or any other value leaves "0" in ViewState.
                string strIsResetPassword = System.Configuration.ConfigurationSettings.AppSettings["IsResetPassword"];
                if (strIsResetPassword != null)
                {
                    if (strIsResetPassword == "1")
                    {
                        ViewState["IsResetPassword"] = "1";
                    }
                }
                //是否使用验证码
                ViewState["IsValidateCode"] = "0";
                string strIsValidateCode = System.Configuration.ConfigurationSettings.AppSettings["IsValidateCode"];
                if (strIsValidateCode != null)
                {
                    if (strIsValidateCode == "1")
                    {
                        ViewState["IsValidateCode"] = "1";
                    }
                }
                //是否启用通行证登陆
                ViewState["PassportLoginUsed"] = "0";
                string strPassportLoginUsed = System.Configuration.ConfigurationSettings.AppSettings["PassportLoginUsed"];
                if (strPassportLoginUsed != null)
                {
                    if (strPassportLoginUsed == "1")
                    {
                        ViewState["PassportLoginUsed"] = "1";
                    }
                }

                // Only an explicit "0" setting reaches this branch. A missing IsResetPassword
                // setting is null and does not.
                if (Request["ForgottenPwd"] != null && strIsResetPassword == "0")
                {
                    Request.Params.Remove("ForgottenPwd");
                    Server.Transfer(Request.Path);
                }

                // Both buttons share the same localized caption.
                Image1.Value = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598", CurrentCultureInfo);
                imageBackPwd.Value = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598", CurrentCultureInfo);

                if (Session["ConnectionString"] != null)
                {
                    // A connection string left from the session being abandoned means this browser
                    // logged in before. The warning says that a new login switches every browser
                    // on the machine to the new account set.
                    errInfo.Text = errorInfoFont + Kingdee.ERP.HRMS.Common.HRResource.GetResource("注意：您已经从本机登录过一次或没有正常退出系统，在一台机器上不论您打开了多少个浏览器都只能访问一个账套。如果确认重新登录，将会使所有浏览器切换至新的账套。", "009020033604", CurrentCultureInfo);
                }

                if (Request.Cookies["UserAccount"] != null)
                {
                    // Pre-fills the last user name. It was URL-encoded when written after a
                    // successful login, so it is decoded here.
                    txtUserName.Text = Server.UrlDecode(Request.Cookies["UserAccount"].Value);
                }

                LoginLib loginLib = new LoginLib();
                string loginCompanyNumber = string.Empty;
                string loginCompanyPwd = string.Empty;

                // Both session values must exist. Otherwise the company number and password are
                // both empty strings.
                if (Session["LoginCompanyNumber"] != null && Session["LoginCompanyPwd"] != null)
                {
                    this.hdLoginCmpNumber.Value = Session["LoginCompanyNumber"].ToString();
                    this.hdLoginCmpPwd.Value = LoginLib.Encode(Session["LoginCompanyPwd"].ToString());
                    loginCompanyNumber = Session["LoginCompanyNumber"].ToString();
                    loginCompanyPwd = Session["LoginCompanyPwd"].ToString();
                }
                else
                {
                    this.hdLoginCmpNumber.Value = "";
                    this.hdLoginCmpPwd.Value = "";
                    loginCompanyNumber = "";
                    loginCompanyPwd = "";
                }


                //增加版权信息
                Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LicenseInfo licenceInfo = HRMSRuntime.LicenseInfo;
                string licenceInfoDesc = licenceInfo.Company;
                // An empty or missing licence company gives the demo-version text. Otherwise the
                // company is formatted into the licence sentence, and either result goes into
                // ViewState.
                if (licenceInfoDesc != null && licenceInfoDesc.Length > 0)
                {
                    licenceInfoDesc = string.Format(Kingdee.ERP.HRMS.Common.HRResource.GetResource("本软件使用权属于：{0}", "009020033648", CurrentCultureInfo), licenceInfoDesc);
                    this.ViewState["LicenseCompany"] = licenceInfoDesc;
                }
                else
                {
                    this.ViewState["LicenseCompany"] = Kingdee.ERP.HRMS.Common.HRResource.GetResource("演示版", "009020033639", CurrentCultureInfo);
                }

                // Must run after LoginSystemConfirm, because SetAccList reads hdLoginSystem to
                // choose between the LoginSRM account list and the general one.
                SetAccList(loginLib, loginCompanyNumber, loginCompanyPwd);

                if (Request["timeout"] == "true")
                {
                    // When the timeout text applies it replaces the warning set above, since it
                    // assigns errInfo rather than appending.
                    errInfo.Text = errorInfoFont + Kingdee.ERP.HRMS.Common.HRResource.GetResource("如果您在使用中系统自动切换到了本登录页面，是由于已经发生了操作超时（登录后长时间未进行功能操作），您可重新登录继续使用。如果您未通过登录页面去直接访问本系统，系统会自动切换到本登录页面。", "009020033605", CurrentCultureInfo);
                }

            }
            else
            {
                //对返回页面设置标识符号，使得页面去读取这个标识符号
                //不使用该功能，因为发现无穷自动回登录页
                this.IsLoginAutomatical = "false";

                // The Load event comes before postback click events. Rebuilding the culture here
                // means a language changed in the browser already applies to captions and messages
                // produced by the handlers.
                this.CurrentCultureInfo = new System.Globalization.CultureInfo(this.hdLanguageType.Value);
                Image1.Value = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598", CurrentCultureInfo);
                imageBackPwd.Value = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598", CurrentCultureInfo);
                // Clears the previous message before a handler possibly sets a new one.
                errInfo.Text = "";

                // The licence text is rebuilt on postback so it follows the current language.
                Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LicenseInfo licenceInfo = HRMSRuntime.LicenseInfo;
                string licenceInfoDesc = licenceInfo.Company;
                if (licenceInfoDesc != null && licenceInfoDesc.Length > 0)
                {
                    licenceInfoDesc = string.Format(Kingdee.ERP.HRMS.Common.HRResource.GetResource("本软件使用权属于：{0}", "009020033648", CurrentCultureInfo), licenceInfoDesc);
                    this.ViewState["LicenseCompany"] = licenceInfoDesc;
                }
                else
                {
                    this.ViewState["LicenseCompany"] = Kingdee.ERP.HRMS.Common.HRResource.GetResource("演示版", "009020033639", CurrentCultureInfo);
                }
            }
        }

        /// <summary>
        /// 设置账套列表
        /// </summary>
        /// <param name="loginLib"></param>
        /// <param name="loginCompanyNumber"></param>
        /// <param name="loginCompanyPwd"></param>
        private void SetAccList(LoginLib loginLib, string loginCompanyNumber, string loginCompanyPwd)
        {
            // With no hrdbid2 cookie, t stays "-1" and preselects only an account whose ID text is
            // "-1".
            string t = "-1";
            if (Request.Cookies["hrdbid2"] != null)
            {
                t = Request.Cookies["hrdbid2"].Value;
            }
            AccountCollection accounts;
            // When hdLoginSystem holds the LoginSRM number, accounts come from GetSRMAccts. Every
            // other value, including empty, uses GetAccts.
            if (!string.IsNullOrEmpty(hdLoginSystem.Value) && hdLoginSystem.Value == ((int)Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginSRM).ToString())
            {
                accounts = loginLib.GetSRMAccts(loginCompanyNumber, loginCompanyPwd);
            }
            else
            {
                accounts = loginLib.GetAccts(loginCompanyNumber, loginCompanyPwd);
            }

            // Cleared first so a refresh does not append duplicates.
            ddlDatabases.Items.Clear();
            ListItem li;
            foreach (Account a in accounts)
            {
                li = new ListItem(a.Name, a.ID.ToString());
                // The title attribute lets browsers show the full name as a tooltip.
                li.Attributes.Add("title", a.Name);
                // Example: cookie hrdbid2=5 selects the account whose ID is 5, the one saved by
                // the last successful login. With no match, no item is marked selected.
                if (t == a.ID.ToString())
                {
                    //cookie有记忆功能
                    li.Selected = true;
                }
                ddlDatabases.Items.Add(li);
            }
        }

        #region Web Form Designer generated code

        override protected void OnInit(System.EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Handlers, including Load, are attached before base.OnInit lets the page lifecycle
            // continue.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbRefresh.Click += new System.EventHandler(this.lbRefresh_Click);
            this.lbReset.Click += new System.EventHandler(this.lbReset_Click);
            this.lbRefreshDataSource.Click += new System.EventHandler(this.lbRefreshDataSource_Click);
            this.Image1.ServerClick += new System.EventHandler(this.Image1_ServerClick);
            this.imageBackPwd.ServerClick += new System.EventHandler(this.imageBackPwd_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void lbRefreshDataSource_Click(object sender, System.EventArgs e)
        {
            this.RefreshDataSource();
        }

        /// <summary>
        /// 【该方法未使用】
        /// </summary>
        private void lbRefresh_Click(object sender, System.EventArgs e)
        {

        }

        private void lbReset_Click(object sender, System.EventArgs e)
        {
            // Forgets the language saved by an earlier login attempt, then reloads the list.
            Session["CurrentLanguage"] = null;
            RefreshDataSource();
        }

        protected void imageBackPwd_Click(object sender, System.EventArgs e)
        {
            this.ResetForgetPassword();
        }

        /// <summary>
        /// 重置密码
        /// </summary>
        private void ResetForgetPassword()
        {
            //保存当前选择的语种
            Session["CurrentLanguage"] = hdLanguageType.Value;


            //message 不为空时作为显示的错误信息
            string message = "";
            // Every failure below is thrown and turned into a message by the catch. A message set
            // before the throw becomes the main text, and the exception text becomes the detail.
            try
            {
                string strAcctID = ddlDatabases.SelectedItem.Value;

                //设置数据库连接
                LoginModule login = new LoginModule();
                // The account is looked up by ID alone, with empty company number and password.
                Account currentAcct = login.GetAccount("", "", strAcctID);
                if (currentAcct == null)
                {
                    throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("找不到数据库连接串！", "009020033610"));
                }
                // Stored trimmed before the version check and user lookup. Any failure later
                // clears it again, because the catch calls ShowLoginError with session clearing
                // on.
                this.Session["ConnectionString"] = currentAcct.ConnectString.Trim();

                //检查数据库，Bos，工作流的版本是否正确
                if (!Kingdee.ERP.HRMS.BusinessFacade.Library.SystemVersion.IsCurrentVersion())
                {
                    string StrInfo = Server.UrlEncode(Kingdee.ERP.HRMS.Common.HRResource.GetResource("账套版本不一致。", "009020033618"));
                    throw new Exception(StrInfo);
                }

                string strUserName = txtUserName.Text.Trim();
                string strUniqueNum = txtUniqueNum.Text;
                string strBackEmail = txtBackEmail.Text;
                Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User uUsers = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(strUserName);
                if (uUsers == null)
                {
                    throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("取回密码失败，不存在的用户名！", "009020033631"));
                }
                else
                {
                    // Only Normal users go through the checks, and Admin users get an error. Any
                    // other user type leaves the method with no message at all.
                    if (uUsers.UserType == Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserTypeEnum.Normal)
                    {

                        //通过雇员找到所填身份证或者护照
                        Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee uEmploy = uUsers.Owner;

                        string UserUniqueNum = "";

                        // Certificate class 1 means the ID card number is expected. Any other
                        // class compares against the passport number.
                        if (uEmploy.UniqueCertificateClass == 1)
                        {
                            UserUniqueNum = uEmploy.IDCardID;
                        }
                        else
                        {
                            UserUniqueNum = uEmploy.Passport;
                        }

                        if (uEmploy.EMail.Length == 0)
                        {
                            throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("取回密码失败，用户没有取回密码所须的邮箱！", "009020033626"));

                        }
                        else
                        {
                            // Emptiness is tested on trimmed input, but the match below compares
                            // the raw text. Extra spaces or a difference in letter case therefore
                            // make the match fail.
                            if (strBackEmail.Trim() == string.Empty)
                            {
                                throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("请填写邮箱！", "009020033635"));
                                //显示错误信息
                            }
                            else if (strUniqueNum.Trim() == string.Empty)
                            {
                                throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("请填写身份ID！", "009020033636"));
                                //显示错误信息
                            }
                            else
                            {
                                if (UserUniqueNum == strUniqueNum && uEmploy.EMail == strBackEmail)
                                {
                                    // The system administrator's e-mail address must be
                                    // configured. Otherwise the reset stops with the generic
                                    // failure message.
                                    if (Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem.NoticeSettings.AdminEmail.Length > 0)
                                    {
                                        //随机产生新密码
                                        string strNewPassword = string.Empty;

                                        // With IsUseSafePassword on, the length comes from the
                                        // FValue of the first row of UseSafePasswordMinLength, so
                                        // "8" gives an 8-character password. Otherwise the length
                                        // is 6.
                                        if (Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.IsSystemProfileSetTrue("IsUseSafePassword"))
                                        {
                                            strNewPassword = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GenerateRandomPassword(Convert.ToInt32(Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.GetSysParamValue("UseSafePasswordMinLength").Rows[0]["FValue"].ToString()));
                                        }
                                        else
                                        {
                                            strNewPassword = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GenerateRandomPassword(6);
                                        }
                                        //保存新密码到对应的用户中
                                        uUsers.SetPassword(strNewPassword);

                                        //设置用户登录时必须修改密码
                                        uUsers.setLoginMustEditPWD(true);

                                        //发送邮件
                                        string ClientInfo = string.Format("{0};{1}：{2}", "IP：" + Request.ServerVariables["REMOTE_ADDR"], 
                                            HRResource.GetResource("时间", "009020033638"), 
                                            DateTime.Now.ToString());
                                        // Message setup runs before the task is built and sent.
                                        Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.Message.InitMessage();
                                        //content标准
                                        string stemp = Kingdee.ERP.HRMS.Common.HRResource.GetResource("<html><body><br/>{0},<br/>您的取回密码请求已得到系统回应，并为您创建了一个新密码，现通过E-mail方式发送给您。<br/><br/>您的用户名和密码:<br/><br/>      用户名: {1}<br/>      密  码: {2}<br/><br/>      为了您的账户安全管理，建议尽快登录人力资源系统重新修改密码。<br/>如果您并没有向系统发出过取回密码的请求，请在收到本邮件后及时到系统中更新您的账户、Email地址等个人信息，或者直接和系统管理员联系。\r\n<br/><br/><br/>修改密码的客户端信息:{3}</body></html>", "009020033627");
                                        // When the resource culture is zh-cht, a built-in
                                        // Traditional Chinese template replaces the resource text.
                                        // Both templates take {0} user name, {1} account, {2} new
                                        // password and {3} client IP and time.
                                        if (Kingdee.ERP.HRMS.Common.HRResource.GetCultureInfo().Name.ToLower() == "zh-cht")
                                        {
                                            stemp = "<html><body><br/>{0},<br/>您的取回密碼請求已得到系統回應，並為您創建了一個新密碼，現通過E-mail方式發送給您。<br/><br/>您的用戶名和密碼:<br/><br/>      用戶名: {1}<br/>      密  碼: {2}<br/><br/>      為了您的賬戶安全管理，建議儘快登錄人力資源系統重新修改密碼。<br/>如果您並沒有向系統發出過取回密碼的請求，請在收到本郵件後及時到系統中更新您的賬戶、Email地址等個人資訊，或者直接和系統管理員聯繫。 \r\n<br/><br/><br/>修改密碼的用戶端資訊:{3}</body></html>";
                                        }
                                        string content = string.Format(stemp, uUsers.Name, uUsers.Account, strNewPassword, ClientInfo);

                                        // The mail is addressed by user ID. Its subject and sender
                                        // name are localized resource strings.
                                        Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.SynSendToEmailTask synSendToEmailTask = new Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.SynSendToEmailTask(System.Guid.Empty, uUsers.ID, HRResource.GetResource("(人力资源系统)取回密码", "009020050327"), content, Kingdee.ERP.HRMS.Common.HRResource.GetResource("人力资源系统", "009020033522"));
                                        Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.Message.m_sendemai = true;
                                        synSendToEmailTask.SendEmail();
                                        //显示输出信息
                                        ltscript.Text = "ShowMessage('"
                                            + Kingdee.ERP.HRMS.Common.HRResource.GetResource("Fabrikam提示", "009020033647")
                                            + "','"
                                            + Kingdee.ERP.HRMS.Common.HRResource.GetResource("取回密码成功，请到Email邮箱中查收！", "009020033633")
                                            + "');";


                                        #region 记录日志
                                        // Logging runs only on the success path, after the mail
                                        // was sent.
                                        string clientIP = GetClientIP();

                                        // These context properties are set on the current thread
                                        // right before LogProxy.Info, which runs on the same
                                        // thread.
                                        LogProxy.SetThreadContextProperties("userid", uEmploy.User.K3UserID);
                                        LogProxy.SetThreadContextProperties("dbid", strAcctID);
                                        // The provider prefix is stripped before logging. For
                                        // example, "Provider=SQLOLEDB.1;Data Source=s;..." becomes
                                        // "Data Source=s;...".
                                        LogProxy.SetThreadContextProperties("dbstr", this.Session["ConnectionString"].ToString().Replace("Provider=SQLOLEDB.1;", ""));
                                        LogProxy.SetThreadContextProperties("clientip", clientIP);
                                        LogProxy.SetThreadContextProperties("clientname", this.GetHostName(clientIP));

                                        string strMsg = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取回密码成功：{0}（{1}）", "009020057060");
                                        strMsg = string.Format(strMsg, uEmploy.User.Name, uEmploy.EMail);

                                        LogProxy.Info("HRC00001", 5, strMsg);
                                        #endregion
                                    }
                                    else
                                    {
                                        // The generic failure text is preset, so the catch shows
                                        // it as the main message and the thrown text as the
                                        // detail.
                                        message = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取回密码失败！", "009020050328");
                                        throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("系统管理员的邮箱没有设置，无法取回密码，请联系系统管理员。", "009020033637"));
                                    }
                                }
                                else
                                {
                                    throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("输入的邮箱或身份ID错误，不能取回密码！", "009020033632"));
                                }
                            }
                        }

                    }
                    else if (uUsers.UserType == Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserTypeEnum.Admin)
                    {
                        throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("不允许对管理员用户执行“取回密码”的操作！", "009020033634"));
                    }

                }

            }
            catch (Exception ex)
            {
                if (string.IsNullOrEmpty(message))
                {
                    message = ex.Message;
                }
                // Session clearing is on, so the connection string stored earlier in this method
                // is removed.
                ShowLoginError(Kingdee.ERP.HRMS.Common.HRResource.GetResource("取回密码失败", "009020033644"), message, ex.Message, true);
                return;
            }
        }

        #region 获取客户端的IP和机器名
        private string GetClientIP()
        {
            // Tries the X-Forwarded-For header first, then REMOTE_ADDR, then UserHostAddress, and
            // the first non-empty one wins. The header can hold a comma-separated list, which
            // GetHostName then cannot parse.
            string userHostAddress = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (userHostAddress == null || userHostAddress == string.Empty)
            {
                userHostAddress = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            }
            if (userHostAddress == null || userHostAddress == string.Empty)
            {
                userHostAddress = HttpContext.Current.Request.UserHostAddress;
            }
            return userHostAddress;
        }

        private string GetHostName(string clientip)
        {
            string hostName = string.Empty;  //定义一个字符串用来返回值
            try
            {
                // Reverse DNS lookup on the parsed address. Any parse or lookup failure is
                // swallowed and leaves hostName empty.
                System.Net.IPAddress ip = System.Net.IPAddress.Parse(clientip);
                System.Net.IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(ip);
                hostName = hostEntry.HostName;
            }
            catch
            {
            }
            // Falls back to the REMOTE_HOST server variable, and to an empty string when that is
            // null.
            if (hostName == null || hostName == string.Empty)
            {
                string remohost = HttpContext.Current.Request.ServerVariables["REMOTE_HOST"];
                if (remohost != null)
                {
                    hostName = remohost;
                }
                else
                {
                    hostName = string.Empty;
                }
            }
            return hostName;
        }
        #endregion

        private byte TranslateByteToHex(byte bt)
        {
            if (bt < 10)
            {
                return (byte)(bt + 48);
            }
            return (byte)(bt - 10 + 65);
        }

        /// <summary>
        /// 登录方法
        /// </summary>
        private void Image1_ServerClick(object sender, System.EventArgs e)
        {
            // Marks this session as using the normal login page.
            Session["IsNormalLogin"] = true;

            //保存当前选择的语种
            Session["CurrentLanguage"] = hdLanguageType.Value;

            // Picks the redirect target: 0 goes to Default.aspx, 1 to History_Default.aspx, and 2
            // to Default.aspx with the forced password change flagged in the session.
            int iResult = 0; //是否log进历史帐套

            try
            {
                //是否使用了验证
                if (ViewState["IsValidateCode"].ToString() == "1")
                {
                    string validateValue = txtValidate.Text;
                    // The field is cleared before the comparison, so the typed code is never sent
                    // back, whether it matched or not.
                    txtValidate.Text = "";
                    // Exact, case-sensitive string comparison with the code kept in the session.
                    if (validateValue != Session["ValidateCode"].ToString())
                    {
                        throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("验证码错误！", "009020033628"));
                    }
                }

                //用户名必须录入。
                if (Request.Form["rbLoginMode"] != this.LoginFromRegion && txtUserName.Text.Trim().Length == 0)
                {
                    throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("未设置登录用户名！", "009020033643"));
                }

                //账套id必选
                string strAcctID = ddlDatabases.SelectedItem.Value;
                if (strAcctID == "" || strAcctID == string.Empty)
                {
                    throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("没有账套，请在中间层新建账套", "009020033609"));
                }

                string strWorkStation = this.txtWorkstation.Value;
                if (strWorkStation == null || strWorkStation == "")
                {
                    strWorkStation = Request.ServerVariables["REMOTE_ADDR"] + "_" + Session.SessionID;
                }

                string strUserName;
                string strPassword;

                //此段代码仅当使用集成域账号时，才会执行
                if (Request.Form["rbLoginMode"] == this.LoginFromPassport)
                {
                    // Passport mode logs in as the name held in hdK3User with an empty password.
                    strUserName = hdK3User.Value;
                    strPassword = string.Empty;
                }
                else if (Request.Form["rbLoginMode"] == this.LoginFromRegion)
                {
                    strUserName = "";
                    Session["loginmode"] = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.LoginModeEnum.NTLMLogin;
                    // Only an authenticated Negotiate identity is used. Otherwise the name stays
                    // empty and login proceeds with an empty name and password.
                    if (Request.LogonUserIdentity.AuthenticationType == "Negotiate" && Request.LogonUserIdentity.IsAuthenticated)
                    {
                        if (Request.LogonUserIdentity.Name.Length > 0)
                        {
                            string[] loginUserIdentity = Request.LogonUserIdentity.Name.Split('\\');
                            if (loginUserIdentity.Length > 1)
                            {
                                strUserName = loginUserIdentity[1];
                            }
                        }
                        string loginType = "Super";

                        byte[] byRID = Kingdee.K3.DomainInfo.GetDomainUserSID(strUserName);
                        //重新获取SID
                        this.Session["DomainData"] = byRID;
                        LoginLib loginLib = new Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib();
                        // A temporary "Super" login with empty credentials, using the domain SID
                        // stored in the session, resolves the system user name. The name is read
                        // back from the session, and the temporary login is then ended with the
                        // same workstation and type.
                        loginLib.Login(strAcctID, strWorkStation, "", "", loginType);
                        //重新获取登录名
                        strUserName = System.Web.HttpContext.Current.Session["K3UserName"].ToString();

                        loginLib.Logout(strWorkStation, loginType);
                    }
                    strPassword = "";
                }
                else
                {
                    strUserName = txtUserName.Text.Trim();
                    strPassword = UserPwd.Text.Trim();
                }

                //登录到HR系统
                Kingdee.ERP.HRMS.BusinessFacade.UserSystem.LoginInfo li
                        = new Kingdee.ERP.HRMS.BusinessFacade.UserSystem.LoginInfo(strUserName, strPassword);
                // Sets LoginMode to match the radio choice. Plain password login leaves
                // LoginInfo's default mode.
                if (Request.Form["rbLoginMode"] == this.LoginFromPassport)
                {
                    li.LoginMode = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.LoginModeEnum.ExternalLogin;
                }
                else if (Request.Form["rbLoginMode"] == this.LoginFromRegion)
                {
                    li.LoginMode = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.LoginModeEnum.NTLMLogin;
                }

                //设置当前使用登陆的系统
                if (hdLoginSystem.Value == ((int)Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginHR).ToString())
                {
                    Session["LoginSystemNumber"] = Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginHR;
                }
                else if (hdLoginSystem.Value == ((int)Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginCRM).ToString())
                {
                    Session["LoginSystemNumber"] = Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginCRM;
                }
                else if (hdLoginSystem.Value == ((int)Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginEBOS).ToString())
                {
                    Session["LoginSystemNumber"] = Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginEBOS;
                }
                else if (hdLoginSystem.Value == ((int)Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginSRM).ToString())
                {
                    Session["LoginSystemNumber"] = Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginSRM;
                }

                #region 考虑到ACC_KDLogin是主控的CRM登陆入口
                // IsLoginCRM="true" in appSettings overrides whatever hdLoginSystem selected.
                string isLoginCRM = System.Configuration.ConfigurationSettings.AppSettings["IsLoginCRM"];
                if (isLoginCRM == "true")
                {
                    Session["LoginSystemNumber"] = Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginCRM;
                }
                #endregion

                li.Language = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.LoginInfo.ConvertStringToHrLanguageEnum(hdLanguageType.Value);

                string loginClientInfo = "REMOTE_ADDR:" + Request.ServerVariables["REMOTE_ADDR"] + ";";
                loginClientInfo += "REMOTE_HOST:" + Request.ServerVariables["REMOTE_HOST"] + ";";
                loginClientInfo += "SERVER_NAME:" + Request.ServerVariables["SERVER_NAME"] + ";";
                // The client info is a semicolon-separated list of remote address, remote host and
                // server name.
                li.ClientInfo = loginClientInfo;
                li.WorkStation = strWorkStation;
                // Physical path of the site's bin folder, with a trailing backslash.
                string binPath = Server.MapPath("") + "\\bin\\";
                li.BinPath = binPath;

                Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = null;
                // Convert.ToInt16 requires a numeric ID between -32768 and 32767. Any other value
                // throws, and the catch reports it as a login failure.
                bool isOk = li.Login(Convert.ToInt16(strAcctID));
                if (!isOk)
                {
                    string loginErrInfo = li.GetLoginErrorInfo();
                    string loginDetailErrInfo = loginErrInfo;
                    // Shows the exception message as the detail when one exists, and the error
                    // info otherwise.
                    if (li.LoginException != null)
                    {
                        loginDetailErrInfo = li.LoginException.Message;
                    }
                    ShowLoginError(Kingdee.ERP.HRMS.Common.HRResource.GetResource("登录失败", "009020033642"), loginErrInfo, loginDetailErrInfo, true);
                    return;
                }
                user = li.LoginUser;

                // Needs Session["LoginSystemNumber"] set above and Session["ConnectionString"],
                // which GetSuperProps reads. Either one missing throws inside the try.
                LoginK3Net(user);

                LoginModule login = new LoginModule();
                // Writes the user ID, user name and account ID into cookies for later requests.
                login.SetCookie("hr");
                Response.Cookies["UserID"].Value = user.ID.ToString();
                // URL-encoded so characters such as spaces or semicolons survive in the cookie.
                // Page_Load decodes it on the next visit.
                Response.Cookies["UserAccount"].Value = Server.UrlEncode(strUserName);
                //记住本次登录的账套
                Response.Cookies["hrdbid2"].Value = strAcctID;
                string strReturnUrl = Request.QueryString["ReturnUrl"];


                // Non-persistent forms authentication cookie, issued under the resolved user name.
                System.Web.Security.FormsAuthentication.SetAuthCookie(strUserName, false);

                Session["IsForceModifyPwd"] = false;

                // ReturnUrl only decides whether the checks run; it is never used as the redirect
                // target. The checks run when it is absent or contains Default.aspx after its
                // first character.
                if (strReturnUrl == null || strReturnUrl.LastIndexOf("Default.aspx") > 0)
                {
                    if (li.IsHistoryVersion())
                    {
                        iResult = 1;
                    }
                    else
                    {
                        // A forced change applies only to Normal users, only when the
                        // MustEditWhenFirstLogin profile is on, and only when the user's flag is
                        // True, for example after ResetForgetPassword.
                        if (user.UserType == Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserTypeEnum.Normal
                            && Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.IsSystemProfileSetTrue("MustEditWhenFirstLogin"))
                        {
                            if (user.LoginMustEditPWD == Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.LoginMustEditPWDType.True)
                            {
                                Session["IsForceModifyPwd"] = true;
                                iResult = 2;
                            }
                        }



                    }


                }
            }
            catch (Exception ex)
            {
                this.ShowLoginError(ex);

                return;
            }

            // The redirects sit outside the try. Response.Redirect with true ends the request by
            // throwing ThreadAbortException, which the catch above would otherwise report as a
            // login error.
            switch (iResult)
            {
                case 1:
                    Response.Redirect("History_Default.aspx", true);
                    break;
                case 2:
                    Response.Redirect("Default.aspx", true);
                    break;
                default:
                    Response.Redirect("Default.aspx", true);
                    break;
            }
        }
        /// <summary>
        /// 登陆K3.NET
        /// </summary>
        /// <param name="user"></param>
        private void LoginK3Net(Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user)
        {
            // Account name of the user who just logged in. It goes into GetSuperProps and the
            // success log line.
            string strUserName = user.Account;
            string strAcctID = ddlDatabases.SelectedItem.Value;

            string strPassword = UserPwd.Text.Trim();

            // Builds the property string from the connection string in the session and the user's
            // IDs.
            string props = GetSuperProps(strUserName, user.K3UserID);

            // The parsed properties go into the session and onto MMTS. MMTS is a type, so its
            // member is static and shared by every request in the application domain.
            Kingdee.K3.K3ConnectString cs = new Kingdee.K3.K3ConnectString(props);
            Session["Props"] = cs;
            Kingdee.K3.MMTS.K3Connect = cs;
            Kingdee.K3.RemoteCommunication rt = new Kingdee.K3.RemoteCommunication("");
            rt.setSession("Props", Kingdee.K3.MMTS.K3Connect);
            // The static language is switched to the one in those properties.
            Kingdee.K3.ResManager.SetCurrentLanguage(Kingdee.K3.MMTS.K3Connect.Language);

            // The session holds the enum value, and ToString gives its member name. The
            // comparisons are therefore against "LoginEBOS" and "LoginCRM", not numbers.
            string LoginSystemNumber = Session["LoginSystemNumber"].ToString();
            if (LoginSystemNumber == "LoginEBOS" || LoginSystemNumber == "LoginCRM")
            {
                //日志
                string logtype_id = LoginSystemNumber == "LoginEBOS" ? "EBOSMAIN350200001" : "CRMMAIN25100001";
                // Logging errors are swallowed so they never fail a login that already succeeded.
                try
                {
                    string prename = LoginSystemNumber == "LoginEBOS" ? "K/3 EBOS" : "K/3 CRM";
                    Kingdee.K3.LogInfo log = new Kingdee.K3.LogInfo();
                    log.Writelog(logtype_id, "5", string.Format("{0} {1} {2}", strUserName, prename, HRResource.GetResource("登录成功:", "009004026746"))
                        , System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].ToString()
                        , System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].ToString());
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// 取超级用户的连接串
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        private string GetSuperProps(string userName, int k3UserID)
        {
            // Throws if no connection string is in the session.
            string strACCT_CONNSTRING = Session["ConnectionString"].ToString();
            string props = strACCT_CONNSTRING;
            string[] strTemp = props.Split(new char[1] { ';' });

            props = "ConnectString={Pooling=true;";
            for (int kkk = 0; kkk < strTemp.Length; kkk++)
            {
                string[] strTemp2 = strTemp[kkk].Split(new char[1] { '=' });
                // User ID and Password entries are copied whole, so a value containing '='
                // survives. Data Source and Initial Catalog keep only the text after the first '='
                // and are renamed Server and DataBase. Other keys, such as Provider, are dropped.
                if (strTemp2[0] == "User ID" || strTemp2[0] == "Password")
                {
                    props += strTemp[kkk] + ";";
                }
                else if (strTemp2[0] == "Data Source")
                {
                    props += "Server=" + strTemp2[1] + ";";
                }
                else if (strTemp2[0] == "Initial Catalog")
                {
                    props += "DataBase=" + strTemp2[1] + ";";
                }
            }
            string lang = this.hdLanguageType.Value.ToLower();
            string str_lang = "chs";
            // zh-cht maps to cht. Any other code passes through in lower case, for example en or
            // zh-chs.
            if (lang == "zh-cht") { str_lang = "cht"; }
            else
            {
                str_lang = lang;
            }

            // Closes the nested block. Example result:
            // "ConnectString={Pooling=true;Server=s;DataBase=d;User
            // ID=u;Password=p;};UserName=user1;UserID=7;DBMS Name=...".
            props = props + "};UserName=" + userName + ";UserID=" + k3UserID + ";";

            props = props + "DBMS Name=Microsoft SQL Server;DBMS Version=2000/2005;SubID=super;AcctType=gy;Setuptype=industry";
            // Account ID and display name come from the currently selected list item.
            props = props + ";Language=" + str_lang + ";AcctID=" + ddlDatabases.SelectedItem.Value + ";AcctName=" + ddlDatabases.SelectedItem.Text + ";";
            return props;

        }

        private void ShowLoginError(System.Exception ex)
        {
            // Used by the login catch, with the exception text as both the message and the detail.
            ShowLoginError(Kingdee.ERP.HRMS.Common.HRResource.GetResource("登录失败", "009020033642"),
                ex.Message, ex.Message, true);
        }

        private void ShowLoginError(string title, string info, string detailInfo, bool isClearSession)
        {
            if (isClearSession)
            {
                ClearSession();
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Each field is escaped for single-quoted script literals, so "can't" becomes
            // "can\'t". Newlines become a space in the title, <br> in the message and a literal \n
            // in the detail.
            builder.AppendFormat(@"var info = new Object();
						info.title = '{0}'; 
						info.msg = '{1}';
						info.advanced = '{2}';
						KDMsgBox(""Public/"", ""advance"", info);", title.Replace("'", "\\'").Replace(System.Environment.NewLine, @" "),
                                                            info.Replace("'", "\\'").Replace(System.Environment.NewLine, @"<br>"),
                                                            detailInfo.Replace("'", "\\'").Replace(System.Environment.NewLine, @"\n"));
            // Replaces anything already in ltscript, so only the latest message shows.
            this.ltscript.Text = builder.ToString();
        }

        private void ClearSession()
        {
            // Only the connection string is removed. The other session keys stay.
            Session["ConnectionString"] = null;
        }



        /// <summary>
        /// 显示登陆界面
        /// </summary>
        protected string GetImageURL()
        {
            // zh-cht gives images/zh-cht and en gives images/en. Every other language uses the
            // base images folder.
            string lang = this.hdLanguageType.Value.ToLower();
            if (lang == "zh-cht")
            {
                return "images/zh-cht";
            }
            else if (lang == "en")
            {
                return "images/en";
            }
            else
            {
                return "images";
            }
        }

        /// <summary>
        /// 显示登陆界面
        /// </summary>
        protected string GetLogo()
        {
            string lang = this.hdLanguageType.Value.ToLower();

            string viewStatePreFix = "";

            // The prefix is always KSE_. Example: the LoginCRM number with en gives
            // "KSE_logoimgcrm_en".
            viewStatePreFix = "KSE_";

            if (hdLoginSystem.Value == ((int)Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginHR).ToString())
            {
                //人力资源
                if (lang == "zh-cht")
                {
                    return viewStatePreFix + "logoimg_zh-cht";
                }
                else if (lang == "en")
                {
                    return viewStatePreFix + "logoimg_en";
                }
                else
                {
                    return viewStatePreFix + "logoimg";
                }
            }
            else if (hdLoginSystem.Value == ((int)Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginCRM).ToString())
            {
                //客户关系管理
                if (lang == "zh-cht")
                {
                    return viewStatePreFix + "logoimgcrm_zh-cht";
                }
                else if (lang == "en")
                {
                    return viewStatePreFix + "logoimgcrm_en";
                }
                else
                {
                    return viewStatePreFix + "logoimgcrm";
                }
            }
            else if (hdLoginSystem.Value == ((int)Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginEBOS).ToString())
            {
                //EBOS
                if (lang == "zh-cht")
                {
                    return viewStatePreFix + "logoimgebos_zh-cht";
                }
                else if (lang == "en")
                {
                    return viewStatePreFix + "logoimgebos_en";
                }
                else
                {
                    return viewStatePreFix + "logoimgebos";
                }
            }
            else if (hdLoginSystem.Value == ((int)Kingdee.ERP.HRMS.Common.LoginSystemEnum.LoginSRM).ToString())
            {
                //SRM
                if (lang == "zh-cht")
                {
                    return viewStatePreFix + "logoimgsrm_zh-cht";
                }
                else if (lang == "en")
                {
                    return viewStatePreFix + "logoimgsrm_en";
                }
                else
                {
                    return viewStatePreFix + "logoimgsrm";
                }
            }
            else
            {
                // An empty or unknown system value falls back to the same name the LoginHR case
                // uses for languages other than zh-cht and en.
                return viewStatePreFix + "logoimg";
            }

        }

        private void RefreshDataSource()
        {
            string strLoginCompanyNumber = string.Empty;
            string strLoginCompanyPwd = string.Empty;
            // Uses the same session company number and password as the first page load, or empty
            // strings when either is missing.
            if (Session["LoginCompanyNumber"] != null && Session["LoginCompanyPwd"] != null)
            {
                strLoginCompanyNumber = Session["LoginCompanyNumber"].ToString();
                strLoginCompanyPwd = Session["LoginCompanyPwd"].ToString();
            }
            else
            {
                strLoginCompanyNumber = "";
                strLoginCompanyPwd = "";
            }
            LoginLib loginLib = new LoginLib();
            // The cached accounts are cleared first, so SetAccList fetches a fresh list.
            loginLib.ClearAccsCache(strLoginCompanyNumber, strLoginCompanyPwd);
            SetAccList(loginLib, strLoginCompanyNumber, strLoginCompanyPwd);

        }

        /// <summary>
        /// 以HR登录相关字符串
        /// </summary>
        public string LoginFromPassport = "LOGINFROMPASSPORT";
        public string LoginFromK3User = "LOGINFROMK3USER";
        /// <summary>
        /// Posted rbLoginMode value for Windows login. A posted value matching neither this nor
        /// LoginFromPassport takes the user name and password path.
        /// </summary>
        public string LoginFromRegion = "LOGINFROMREGION";
        /// <summary>
        /// 是否自动登录的标识。
        /// </summary>
        public string IsLoginAutomatical = "true";


        /// <summary>
        /// Set from LoginLib.GetPortalAccess on every Page_Load.
        /// </summary>
        public string PassportServerURL = "";

    }
}
