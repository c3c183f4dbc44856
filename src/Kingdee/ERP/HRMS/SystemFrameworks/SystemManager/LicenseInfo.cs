/*
 * Reports license details: there is no licensed company, so the version is Demo, the expiry date
 * is empty and the file check returns a no-license message; GetServerUrl builds a support link
 * that carries the client address and language.
 */
using System.Web;
using Kingdee.ERP.HRMS.Common;

namespace Kingdee.ERP.HRMS.SystemFrameworks.SystemManager
{
    /// <summary>
    /// 许可信息。许可（加密狗）服务在这里不可得，此为替身：没有被许可的单位，为演示版。
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>被许可的单位：无</summary>
        public string Company
        {
            get { return string.Empty; }
        }

        /// <summary>许可的版本：没有被许可的单位即为演示版</summary>
        public LoginVersionEnum Version
        {
            // Derived from Company, so an empty company always gives Demo.
            get { return Company.Length == 0 ? LoginVersionEnum.Demo : LoginVersionEnum.Normal; }
        }

        /// <summary>服务截止日期：没有许可，为空</summary>
        public string RegDate
        {
            get { return string.Empty; }
        }

        /// <summary>被许可的单位：无</summary>
        public static string GetLicenseCompany()
        {
            return new LicenseInfo().Company;
        }

        /// <summary>检查服务版许可文件的过期时间：没有许可文件，给出没有许可的提示</summary>
        public static string CheckLicenseFile(string language)
        {
            return HRResource.GetResource("没有检测到合法的许可，不能使用该功能。", "");
        }

        /// <summary>服务支持站点的地址（带客户端地址与语言）</summary>
        public static string GetServerUrl(string clientIp, string language)
        {
            // Both values are URL-encoded, so each stays a single query parameter.
            return "http://support-portal.example/?ip=" + HttpUtility.UrlEncode(clientIp) + "&language=" + HttpUtility.UrlEncode(language);
        }
    }
}
