using System;

using System.Collections;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using System.Web;
using System.Data;
using Kingdee.K3.PUBLIC.PassportService;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92
{
    public class LoginModule:System.Web.UI.Page
	{
		private Hashtable mParamCollection;
        private readonly string key = "K3HRLoginSource";

		public LoginModule()
		{
			mParamCollection = new Hashtable();
		}

       public Account GetAccount(string companyNumber, string passWord, string dbID)
        {
            LoginLib login = new LoginLib();
            AccountCollection acctCol = login.GetAccts(companyNumber, passWord);
            foreach (Account acct in acctCol)
            {
                if (acct.ID.ToString() == dbID)
                {
                    return acct;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取账套
        /// </summary>
        public DataTable GetAcctList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("CompanyNumber");
            dt.Columns.Add("FValue");
            dt.Columns.Add("FDisplayValue");
            dt.Columns.Add("Number");
            dt.Columns.Add("Version");
            dt.Columns.Add("Connection");
            dt.Columns.Add("IsDefault");

            LoginLib loginLib = new LoginLib();
            AccountCollection acctColl = loginLib.GetAccts("", "");

            int intOneFectAccoutCount = acctColl.Count;
            for (int i = 0; i < intOneFectAccoutCount; i++)
            {
                DataRow dr = dt.NewRow();
                dr["CompanyNumber"] = "";
                dr["FValue"] = acctColl[i].ID;
                dr["FDisplayValue"] = acctColl[i].Name;
                dr["Number"] = acctColl[i].Number;
                dr["Version"] = "";
                dr["Connection"] = acctColl[i].ConnectString;
                dr["IsDefault"] = 0;

                dt.Rows.Add(dr);
            }

            return dt;
        }


        /// <summary>
        /// 验证Passport参数
        /// </summary>
        /// <param name="passPort">Passport</param>
        public void VerifyPassport(string passPort)
        {
            SignInStatus verifyResult = (SignInStatus)SignIn.Verify(passPort);
            if (verifyResult != SignInStatus.Passed)
            {
                string message = GetPassportFailInfo(verifyResult);
                throw new Exception(message);
            }  
        }

        private string GetPassportFailInfo(SignInStatus verifyResult)
        {
            string info = "";
            switch (verifyResult)
            {
                case SignInStatus.NotPassed:
                    info = HRResource.GetResource("当前用户未通过单点登录验证，无法访问HR Web平台！", "009020033558");
                    break;
                case SignInStatus.ReservedUser:
                    info = HRResource.GetResource("当前用户为单点登录保留用户，无法访问HR Web平台！", "009020036610");
                    break;
                case SignInStatus.LockedUser:
                    info = HRResource.GetResource("当前用户为单点登录锁定用户，无法访问HR Web平台！", "009020036611");
                    break;
                case SignInStatus.UnauthorizedUser:
                    info = HRResource.GetResource("当前用户为单点登录未授权用户，无法访问HR Web平台！", "009020036612");
                    break;
                case SignInStatus.ServerNoCertificate:
                    info = HRResource.GetResource("当前单点登录无服务器端证书，无法访问HR Web平台！", "009020036613");
                    break;
                case SignInStatus.ServerNoPrivateKey:
                    info = HRResource.GetResource("当前单点登录没有私钥，无法访问HR Web平台！", "009020036614");
                    break;
                case SignInStatus.ServerPrivateKeyDenied:
                    info = HRResource.GetResource("当前单点登录没有私钥权限，无法访问HR Web平台！", "009020036615");
                    break;
                case SignInStatus.ServerVerifyFailed:
                    info = HRResource.GetResource("其它服务器签名错误，无法访问HR Web平台！", "009020036616");
                    break;
                case SignInStatus.ClientNoCertificate:
                    info = HRResource.GetResource("当前单点登录无客户端证书，无法访问HR Web平台！", "009020036617");
                    break;
                case SignInStatus.ClientVerifyFailed:
                    info = HRResource.GetResource("其它客户端验签错误，无法访问HR Web平台！", "009020036618");
                    break;
                default:
                    info = HRResource.GetResource("当前用户未通过单点登录验证，无法访问HR Web平台！", "009020033558");
                    break;
            }
            return info;
        }

        public string GetPassportUserName(string passport)
        {
            return SignIn.GetString(passport, "Username");
        }


        /// <summary>
        /// 根据Passport的账号信息判断登录用户是不是K/3系统中的用户
        /// </summary>
        /// <param name="passPort"></param>
        /// <returns></returns>
        public string DealPassportInfo(string passPort)
        {
            //验证Passport参数
            VerifyPassport(passPort);

            //获取当前登录用户名
            string k3UserName = GetPassportUserName(passPort);

            //设置DbId
            string dbId = "";
            if (Session["HrDbID"] != null)
            {
                dbId = Session["HrDbID"].ToString();
            }
            SetConnectionString(dbId);

            //根据当前登录用户名获取对应K3系统用户名
            string userNumber = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetK3UserNameByPortal(k3UserName);
            if (userNumber.Length == 0)
            {
                string info = HRResource.GetResource("当前用户不是K/3系统用户，无法访问HR Web平台！", "009020033586");
                throw new Exception(info);
            }
            return userNumber;
        }

        /// <summary>
        /// dbId:数据库ID
        /// </summary>
        private void SetConnectionString(string dbId)
        {
            if (dbId == null || dbId.Length == 0)
            {
                if (System.Web.HttpContext.Current.Request.Cookies["hrdbid2"] != null)
                {
                    dbId = System.Web.HttpContext.Current.Request.Cookies["hrdbid2"].Value;
                    Session["HrDbID"] = dbId;
                }
                else
                {
                    string info = HRResource.GetResource("未找到正确的账套信息，请联系系统管理员重新设置账套信息后，再尝试登录！", "009020033587");
                    throw new Exception(info);
                }

            }
            Account account = GetAccount("", "", dbId);
            if (account == null)
            {
                string info = HRResource.GetResource("无对应该账套的数据库连接信息！", "009020036609");
                throw new Exception(info);
            }

            //设置当前登录数据库连接字符串
            this.Session["ConnectionString"] = account.ConnectString.Trim();
        }

        public void SetPassportSession(string passPort, string dbID, string language)
        {
            Session["Passport"] = passPort;
            Session["CurrentLanguage"] = language;
            Session["HrDbID"] = dbID;
        }


        public void ParseParameter(string loginParam)
        {
            ParseParameter(loginParam,"&");
        }


        public void ParseParameter(string loginParam,string separator)
        {
            string[] strArr;
            strArr = loginParam.Split(new string[] { separator }, StringSplitOptions.None);
            foreach (string s in strArr)
            {
                if (s.Length != 0)
                {
                    FillParameter(s);
                }
            }
        }

        public Hashtable GetParameterCollection()
        {
            return mParamCollection;
        }

        public string GetParameterValue(string key)
        {
            string retValue = string.Empty;
            if (mParamCollection.ContainsKey(key))
            {
                retValue = mParamCollection[key].ToString();
            }

            return retValue;
        }

        private void FillParameter(string str)
        {
            string strKey = string.Empty;
            string strValue = string.Empty;
            int nEqualSignFlag = str.IndexOf('=');
            if (nEqualSignFlag < 0)
            {
                return;
            }

            strKey = str.Remove(nEqualSignFlag);
            strValue = str.Remove(0, nEqualSignFlag + 1);
            if (strKey.Length > 0 && !mParamCollection.ContainsKey(strKey))
            {
                mParamCollection.Add(strKey, strValue);
            }
        }

        /// <summary>
        /// 登录源写cookie
        /// </summary>
        public void SetCookie(string source)
        {
            SetCookie(System.Web.HttpContext.Current.Session.SessionID, source);
        }
        /// <summary>
        /// 写cookie
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        private void SetCookie(string name, string value)
        {
            //判断是否存在sessionid，存在框架页中，存在则不再添加 ，反之添加
            bool exist = false;
            HttpCookie cookie;
            //Cookie存在
            if (System.Web.HttpContext.Current.Request.Cookies[key] != null)
            {
                //获得Cookie
                cookie = System.Web.HttpContext.Current.Request.Cookies[key];
            }
            else
            {
                //建立Cookie
                cookie = new HttpCookie(key);
                //设置Cookie有效时间，设置3天的有效时间
                cookie.Expires = DateTime.Now.AddDays(3);
            }
            for (int i = 0; i < cookie.Values.Count; i++)
            {
                //如果存在，判断是否相等，相等表示存在，不相等，表示被覆盖，先删除，再添加 
                if (cookie.Values.AllKeys[i] == name)
                {
                    if (cookie.Values[i] != value)
                    {
                        cookie.Values.Remove(name);
                        break;
                    }
                    else
                    {
                        exist = true;
                        break;
                    }
                }
            }
            if (exist == false)
            {
                cookie.Values.Add(name, value);
                System.Web.HttpContext.Current.Response.Cookies.Add(cookie);
            }
        }
        public bool IsLoginFromPortal()
        {
            return IsLoginFromPortal(System.Web.HttpContext.Current.Session.SessionID, "portal");
            
        }
        /// <summary>
        /// 是否是由portal登录的
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool IsLoginFromPortal(string name, string value)
        {
            bool result = false;
            //Cookie存在
            if (System.Web.HttpContext.Current.Request.Cookies[key] != null)
            {
                //获得Cookie
                HttpCookie cookie = System.Web.HttpContext.Current.Request.Cookies[key];
                for (int i = 0; i < cookie.Values.Count; i++)
                {
                    //判断名称和值是否都相等
                    if (cookie.Values.AllKeys[i] == name && cookie.Values[i] == value)
                    {
                        result =  true;
                        break;
                    }
                }
            }
            return result;
        }

    }
}
