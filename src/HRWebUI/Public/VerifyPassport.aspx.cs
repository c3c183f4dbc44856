/*
 * Answers a passport check from another system: it decodes the passport query value, asks
 * LoginModule for the user id and name it carries, and writes both as one plain-text body joined
 * by "*sp*". If either lookup throws, both parts are empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using HrWebUIV92;

namespace HRWebUI.Public
{
    public class VerifyPassport : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm FormVerifyPassport;

        protected void Page_Load(object sender, EventArgs e)            //验证passport用，集成用
        {
            // The tokens *equal*, *and* and *plus* are turned back into =, & and + after URL
            // decoding, so those characters can travel inside the query value.
            string passport = Server.UrlDecode(Request.Params["passport"]).Replace("*equal*", "=").Replace("*and*", "&").Replace("*plus*", "+");
            LoginModule login = new LoginModule();
            string LoginedUserId, LoginName;
            try
            {
                LoginedUserId = login.DealPassportInfo(passport);
                LoginName = login.GetPassportUserName(passport);
            }
            catch
            {
                LoginedUserId = string.Empty;            
                LoginName = string.Empty;
            }
            Response.Clear();
            Response.Write(LoginedUserId + "*sp*" + LoginName);
            Response.End();
        }
    }
}
