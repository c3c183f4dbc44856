/*
 * Configures process-wide HRMS runtime settings at application start and manages per-session login
 * state. Application_Start sets the database, version, login-system, license and log settings,
 * then starts the scheduler and re-registers the alert-rule and HR-index mail jobs. The version
 * comes from the application's physical path. The login system comes from registry site names
 * matched against the application path, with the registry key itself chosen by the version.
 * Session_Start seeds session defaults. Session_End logs the workstation out of systems chosen by
 * the session's login system, and Application_End shuts the scheduler down.
 */
namespace HrWebUIV92
{
	using System;
	using System.Web;
	using System.Web.SessionState;
    using System.Web.Security;
    using Microsoft.Win32;
    using Kingdee.K3.HR.Common.Log;
    using Kingdee.ERP.HRMS.Data;
    using Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem;
    using HrWebUIV92.Public;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
    using Kingdee.ERP.HRMS.Common.Schedule;
    

    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// The KSE key is read instead of the base key only when GetK3Version reports the standard
        /// version.
        /// </summary>
        const string RegKeyWebConfig = @"SOFTWARE\KINGDEE\WebConfig";
        const string RegKeyWebConfigKSE = @"SOFTWARE\KINGDEE\WebConfig\KSE";
        const string ValueNameCrmSite = "K3CRMSite";
        const string ValueNameEbosSite = "K3EBOSSite";
        const string ValueNameEsrmSite = "K3SRMSite";

        public Global()
        {
            InitializeComponent();
        }

        protected void Application_Start(Object sender, EventArgs e)
        {
            HRMSRuntime.DbSetting = new WebDbSetting();
            HRMSRuntime.K3Version = GetK3Version();
            HRMSRuntime.LoginSystem = GetLoginSystem();
            HRMSRuntime.LicenseInfo = new LicenseInfo();
            LogApp.LogSetting = new LogSettingCS();

            try
            {
                // Any exception from Init is swallowed, so startup still goes on to schedule the
                // jobs below.
                SimpleSchedulerService.Instance.Init();
            }
            catch { }
            // 预警规则和人力指标邮件的任务放回计划服务；失败时记入日志
            try
            {
                Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.PreviseRule.ScheduleAll();
                Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.HRIndexMailSetting.ScheduleAll();
            }
            catch (Exception exc)
            {
                LogProxy.Error(string.Format(HRResource.GetResource("系统出现异常：{0}", "009020054808"), exc.Message), exc);
            }
        }

        /// <summary>
        /// The standard version is chosen when "standard" appears anywhere in the lower-cased
        /// physical path; for example, a path ending in "HR_Standard" gives STD, and any other path
        /// gives Professional.
        /// </summary>
        private K3Version GetK3Version()
        {
            string strPath = Server.MapPath("");
            if (strPath.ToLower().IndexOf("standard") > -1)
            {
                return K3Version.STD;
            }
            else
            {
                return K3Version.Professional;
            }
        }

        /// <summary>
        /// 根据具体的应用程序虚拟目录名分辨登录系统
        /// </summary>
        public LoginSystemEnum GetLoginSystem()
        {
            // K3 is the default and is also returned when the registry key is absent. Registry
            // values that are missing become empty strings, and an empty value is never matched.
            // The checks run in the order CRM, EBOS, SRM, and the first site name the application
            // path ends with wins, ignoring case. For example, an application path of "/K3CRM"
            // with K3CRMSite set to "K3CRM" gives CRM.
            LoginSystemEnum result = LoginSystemEnum.K3;
            string key = RegKeyWebConfig;
            if (this.GetK3Version() == Kingdee.ERP.HRMS.Data.K3Version.STD)
            {
                key = RegKeyWebConfigKSE;
            }
            string strSite = Context.Request.ApplicationPath;
            RegistryKey key1 = Registry.LocalMachine.OpenSubKey(key);
            if (key1 == null)
            {
                return result;
            }
            string strCrm = (string)(key1.GetValue(ValueNameCrmSite) ?? string.Empty);
            string strOpp = (string)(key1.GetValue(ValueNameEbosSite) ?? string.Empty);
            string strSrm = (string)(key1.GetValue(ValueNameEsrmSite) ?? string.Empty);

            if (strCrm.Length > 0 && strSite.EndsWith(strCrm, StringComparison.OrdinalIgnoreCase))
            {
                result = LoginSystemEnum.CRM;
            }
            else if (strOpp.Length > 0 && strSite.EndsWith(strOpp, StringComparison.OrdinalIgnoreCase))
            {
                result = LoginSystemEnum.K3EBOS;
            }
            else if (strSrm.Length > 0 && strSite.EndsWith(strSrm, StringComparison.OrdinalIgnoreCase))
            {
                result = LoginSystemEnum.SRM;
            }

            return result;
        }

        protected void Session_Start(Object sender, EventArgs e)
        {
            // Session_End reads SystemKey as the logout key for sessions that did not come in from
            // CRM, EBOS or SRM.
            Session["DbServerType"] = DbServerType.SQLSERVER;
            Session["SystemKey"] = "gr";
        }

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_EndRequest(Object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_Error(Object sender, EventArgs e)
        {
            // GetBaseException walks to the innermost exception, so the log records the root cause
            // rather than the wrapping HttpException.
            Exception exc = Server.GetLastError().GetBaseException();
            LogProxy.Error( string.Format(HRResource.GetResource("系统出现异常：{0}", "009020054808"), exc.Message), exc);
        }

        protected void Session_End(Object sender, EventArgs e)
        {
            // Called at every session end, before and independent of the logout branches below.
            Kingdee.K3.NetControlInfo.CommitAllTask();

            // Only sessions that recorded a Workstation value are logged out.
            if (Session.Contents["Workstation"] != null)
            {
                string systemKey = Session["SystemKey"].ToString();
                LoginLib objLogin = new LoginLib();
                // CRM and EBOS sessions are logged out of four related systems, SRM sessions out
                // of two, and all others only out of the session's own SystemKey.
                if (Session["LoginSystemNumber"] != null
                    &&
                    (
                    ((LoginSystemEnum)Session["LoginSystemNumber"] == LoginSystemEnum.CRM)
                    ||
                    ((LoginSystemEnum)Session["LoginSystemNumber"] == LoginSystemEnum.K3EBOS)
                    ))//如果是从Crm, 或者Ebos进来，Session结束时退出EBOS等相关的Login
                {
                    objLogin.Logout(Session.Contents["Workstation"].ToString(), "opp");
                    objLogin.Logout(Session.Contents["Workstation"].ToString(), "sv");
                    objLogin.Logout(Session.Contents["Workstation"].ToString(), "k3ebos");
                    objLogin.Logout(Session.Contents["Workstation"].ToString(), "ereimb");
                }
                else if (Session["LoginSystemNumber"] != null && ((LoginSystemEnum)Session["LoginSystemNumber"] == LoginSystemEnum.SRM))//从SRM登录，退出srm和k3ebos
                {
                    objLogin.Logout(Session.Contents["Workstation"].ToString(), "srm");
                    objLogin.Logout(Session.Contents["Workstation"].ToString(), "k3ebos");
                }
                else//如果是从HRMS进来，Session结束只退出HRMS的Login
                {
                    objLogin.Logout(Session.Contents["Workstation"].ToString(), systemKey);
                }
            }
        }

        protected void Application_End(Object sender, EventArgs e)
        {
            // Pairs with the Init call in Application_Start.
            SimpleSchedulerService.Instance.Shutdown();
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion
    }
}
