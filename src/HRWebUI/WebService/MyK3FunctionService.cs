/*
 * Exposes session-enabled web methods that pass a user's function shortcuts through to
 * MyK3Function: listing sub-functions, adding, repositioning, updating and deleting them. Name and
 * URL arguments are URL-decoded before forwarding. Empty item ids are turned into a false result
 * without calling MyK3Function. GetEncryptLoginInfo stands apart from the others. It packs login
 * fields, a salt and a server-clock timestamp into a 6-bit character encoding and returns it
 * URL-encoded.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using Kingdee.ERP.HRMS.BusinessFacade.Library;
using System.Text;
using Kingdee.ERP.HRMS.Common;


namespace HRWebUI.WebService
{
	public class MyK3FunctionService : System.Web.Services.WebService
	{
		public MyK3FunctionService()
		{
			//CODEGEN: 该调用是 ASP.NET Web 服务设计器所必需的
			InitializeComponent();
		}

		#region 组件设计器生成的代码
		
		//Web 服务设计器所必需的
		private System.ComponentModel.IContainer components = null;
				
		private void InitializeComponent()
		{
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		
		#endregion

		[WebMethod(EnableSession=true)]
		public string GetSubFunctionList(int functionID)
		{
			string strXml = "";
			// The XML string comes straight from MyK3Function; nothing here checks or alters it.
			strXml = MyK3Function.GetSubFunctionList(functionID);  
			return strXml;
		}

        [WebMethod(EnableSession = true)]
        public string SetSelectedFunction(int fFunctionID, string fName, string fCode, string fIcon, string fUrl, int FisUserDefined, int fIndex)
        {
            Guid affectedID;
            // Only the name and URL are URL-decoded; code and icon are forwarded exactly as
            // received.
            string sName = this.Server.UrlDecode(fName);
            string sUrl = this.Server.UrlDecode(fUrl);
            affectedID = MyK3Function.SetSelectedFunction(fFunctionID, sName, fCode, fIcon, sUrl, FisUserDefined, fIndex);
            // An empty Guid from MyK3Function reaches the caller as an empty string rather than as
            // the all-zero Guid text.
            if (affectedID == Guid.Empty)
            {
                return "";
            }
            else
            {
                return affectedID.ToString();
            }
        }

        [WebMethod(EnableSession = true)]
        public bool SetFunctionPosition(Guid fItemID, int fRow, int fCol)
        {
            // An empty item id is answered with false here, so MyK3Function is not called for it.
            if (fItemID == Guid.Empty)
            {
                return false;
            }
            bool bResult = MyK3Function.SetFunctionPosition(fItemID, fRow, fCol);
            return bResult;
        }

        [WebMethod(EnableSession = true)]
        public bool DeleteUserFunction(Guid fItemID)
        {
            if (fItemID == Guid.Empty)
            {
                return false;
            }
            bool bResult = MyK3Function.DeleteUserFunction(fItemID);
            return bResult;
        }

        [WebMethod(EnableSession = true)]
        public bool UpdateUserFunction(string fItemID, string fName, string fCode, string fIcon, string fUrl)
        {
            // fItemID is compared only with the empty string, while fName must be both non-null
            // and non-empty before anything is decoded.
            if (fItemID == "" || fName == "" || fName == null)
            {
                return false;
            }
            string sName = this.Server.UrlDecode(fName);
            string sUrl = this.Server.UrlDecode(fUrl);
            // The Guid constructor throws on a string it cannot parse, so a malformed id ends in
            // an exception rather than a false result.
            Guid ItemID = new Guid(fItemID);
            if (ItemID == Guid.Empty)
            {
                return false;
            }
            bool bResult = MyK3Function.UpdateUserFunction(ItemID, sName, fCode, fIcon, sUrl);
            return bResult;
        }

        [WebMethod(EnableSession = true)]
        public string GetEncryptLoginInfo(string accountNum, string language, string userID, string userPassword, string actPassword)
        {
            string sAccountNum = "ACCOUNT=" + accountNum;
            string sUserID = "UID=" + userID;
            string sUserPassword = "PWD=" + userPassword;
            string sLanguage = "LANGUAGE=" + language;
            string sTimeStamp = "TIMESTAMP=";
            DateTime dt = DateTime.Now;
            // The timestamp is the server's local time in yyyyMMdd HH:mm:ss form.
            sTimeStamp = sTimeStamp + dt.ToString("yyyyMMdd HH:mm:ss");
            string sClientType = "FROM=OtherSystem";
            string sActPassword = "ACTPWD=" + actPassword;
            // Pairs are joined with '&' in a fixed order, with a doubled '&' between the FROM and
            // ACTPWD pairs.
            string sPara = sAccountNum + "&" + sUserID + "&" + sUserPassword + "&" + sLanguage + "&" + sTimeStamp + "&" + sClientType + "&" + "&" + sActPassword;
            string sSalt = "SALT_PLACEHOLDER";
            sPara = sSalt + "&" + sPara;
            // Encoding.Unicode yields UTF-16 little-endian bytes, two per character.
            byte[] b = System.Text.Encoding.Unicode.GetBytes(sPara);
            StringBuilder s = new StringBuilder();
            int iValue = 0;
            int iModValue = 1;
            // Packs the bytes into 6-bit groups, most significant first. iValue holds the bits not
            // yet emitted, and iModValue is 2 to the power of their count. Each group becomes the
            // character with code group+32, so the output lies in 32..95. Example: byte 65 gives
            // iValue 65 and iModValue 256. The loop cuts iModValue to 4, emits char(65/4+32),
            // which is '0', and keeps 65%4=1 with 2 bits pending. Every 3 bytes yield 4
            // characters.
            for (int i = 0; i < b.Length; i++)
            {
                iValue = iValue * 256 + b[i];
                iModValue = iModValue * 256;
                // Each byte releases one or two groups, after which iModValue is back to 1, 4 or
                // 16 (0, 2 or 4 pending bits).
                while (iModValue >= 64)
                {
                    iModValue = iModValue / 64;
                    s.Append(Convert.ToChar((Convert.ToInt32(iValue / iModValue) + 32)));
                    iValue = iValue % iModValue;
                }
            }
            // Leftover 2 or 4 bits are padded with zeros into a final group. For example, iValue 1
            // with iModValue 4 becomes 64, giving char(64/4+32).
            if (iModValue > 1)
            {
                iValue = iValue * 64;
                s.Append(Convert.ToChar((Convert.ToInt32(iValue / iModValue) + 32)));
            }
            // URL-encoding is needed because the 32..95 range includes space, '&', '+' and '%'.
            string strresult = System.Web.HttpUtility.UrlEncode(s.ToString());
            return strresult;
        }

	}
}
