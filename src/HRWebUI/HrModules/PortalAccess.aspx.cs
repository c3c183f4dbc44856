/*
 * Lets a portal drive HR sessions through binary requests. Page_Load reads the whole request body
 * and decodes it with DataCoding.DecodeB into a Hashtable. It then dispatches on the MethodName
 * entry to check online state, log in, list accounts or log out. The branch result is encoded with
 * DataCoding.EncodeB and written as the raw response body. The Session key "init" is the shared
 * state: the login branch sets it, CheckIsOnline reads it and DoLogout clears it.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.HrModules
{
    /// <summary>
    /// 为了在Portal中能够访问到HR的页面，而设置的访问入口。
    /// 通过传递各种Method 来访问HR。
    /// </summary>

    public class PortalAccess : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            #region 取得请求的方法获参数
            // The 1024-byte array is first a copy buffer; after the loop it is replaced by the
            // full body, so the same variable ends up holding the payload, or null when reading
            // fails.
            byte[] methodName = new byte[1024];
            MemoryStream memStream = new MemoryStream();
            try
            {
                using (Stream source = Request.InputStream)
                {
                    int cb;
                    // Read returns 0 at end of stream, which ends the loop; each pass copies only
                    // the cb bytes actually read, so a 2500-byte body could arrive as 1024, 1024
                    // and 452.
                    cb = source.Read(methodName, 0, 1024);
                    while (cb > 0)
                    {
                        memStream.Write(methodName, 0, cb);
                        cb = source.Read(methodName, 0, 1024);
                    }
                }
                methodName = memStream.ToArray();
            }
            catch
            {
                // A read failure sets the payload to null, which skips decoding and leaves the
                // response empty.
                methodName = null;
            }
            finally
            {
                if (memStream != null)
                {
                    memStream.Close();
                }
            }
            // Clearing the buffered output keeps anything the page would otherwise emit out of the
            // binary reply.
            Response.Clear();
            #endregion

            if (methodName != null)
            {

                Hashtable param = null;
                try
                {
                    // A payload that fails to decode, or decodes to something other than a
                    // Hashtable, leaves param null, so the request ends with an empty body.
                    param = DataCoding.DecodeB(methodName) as Hashtable;
                }
                catch
                {

                }
                if (param != null)
                {
                    byte[] results = null;
                    // The method name is lowercased, so matching ignores case; a name that matches
                    // no case leaves results null and falls through to the empty-object reply
                    // below.
                    switch ((param["MethodName"] as string).ToLower())
                    {
                        case "checkonline":
                            results = DataCoding.EncodeB(CheckIsOnline());
                            break;

                        case "dologin":
                            Hashtable paramList = param["Param"] as Hashtable;
                            // The nested Param hashtable carries the login inputs; LoginSetting is
                            // copied into the session as it is, before the passport is set.
                            Session["LoginSetting"] = paramList["LoginSetting"];
                            // 第一步验证帐号
                            HrWebUIV92.LoginModule loginModule = new HrWebUIV92.LoginModule();

                            // Missing keys become empty strings, so SetPassportSession receives no
                            // null arguments.
                            string passport = "", defaultAcct = "", lang = "";

                            if (paramList["Passport"] != null)
                            {
                                passport = paramList["Passport"].ToString();
                            }
                            if (paramList["DefaultAcct"] != null)
                            {
                                defaultAcct = paramList["DefaultAcct"].ToString();
                            }
                            if (paramList["Language"] != null)
                            {
                                lang = paramList["Language"].ToString();
                            }
                            loginModule.SetPassportSession(passport, defaultAcct, lang);
                            // Setting init before DoLogin marks the session online, which is what
                            // CheckIsOnline reports later.
                            Session["init"] = true;
                            results = DataCoding.EncodeB(DoLogin());

                            break;
                        case "getacctlist":
                            results = DataCoding.EncodeB(GetAcctList());
                            break;

                        case "dologout":
                            DoLogout();
                            results = DataCoding.EncodeB(true);
                            break;

                    }
                    if (results != null)
                    {
                        Response.OutputStream.Write(results, 0, results.Length);
                    }
                    else
                    {
                        // When no branch produced a result, an encoded plain object is still
                        // written, so the caller gets a decodable body rather than an empty one.
                        byte[] emptyObject = DataCoding.EncodeB(new object());
                        Response.OutputStream.Write(emptyObject, 0, emptyObject.Length);
                    }
                }
            }

            // The request ends here on every path, including when the payload could not be read or
            // decoded.
            Response.End();
        }

        private bool CheckIsOnline()
        {
            // Returns false when the flag was never set or was cleared by DoLogout.
            return Session["init"] != null && (bool)Session["init"];
        }
        private object DoLogin()
        {
            
            return true;
        }
        private void DoLogout()
        {
            // The logout call needs both the system key and the workstation from the session; if
            // either is missing, only the init flag is cleared.
            if (Session["SystemKey"] != null && Session.Contents["Workstation"] != null)
            {
                string sSystemKey = Session["SystemKey"].ToString();
                //退出系统 
                LoginLib LoginTransaction = new LoginLib();
                LoginTransaction.Logout((string)Session.Contents["Workstation"], sSystemKey);

            }

            // Clearing init makes CheckIsOnline report offline for this session afterwards.
            Session["init"] = null;
        }
        private DataTable GetAcctList()
        {
            // The account list comes from LoginModule as a DataTable, which the dispatcher then
            // encodes.
            HrWebUIV92.LoginModule loginModule = new HrWebUIV92.LoginModule();
            return loginModule.GetAcctList();
        }
    }
}
