/*
 * Supplies two values: an image path prefix chosen by culture, and a localized service-deadline
 * line built from the license registration date. The deadline line is computed once per page
 * instance. Page_Load does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using System.Security.Cryptography;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HRWebUI.Public
{
	public class ServiceInfo : Kingdee.HR.Base.KDBasePage
	{
	    private string _serviceExpireDate;

        protected string ImagePath
        {
            get
            {
                // The comparison ignores case, so "zh-chs" gives an empty prefix, while "EN-US"
                // gives "EN-US/".
                if (CultureName.Equals("ZH-CHS", StringComparison.OrdinalIgnoreCase))
                {
                    return string.Empty;
                }
                return CultureName + "/";
            }
        }

        /// <summary>
        /// 服务截止日期
        /// </summary>
        protected string ServiceExpireDate
        {
            get
            {
                // The null check caches the text, so LicenseInfo is created at most once per page
                // instance.
                if (_serviceExpireDate == null)
                {
                    LicenseInfo licenseInfo = new LicenseInfo();
					
                    DateTime dt;
                    // A parsable RegDate fills {0} in yyyy.MM.dd form; otherwise the localized
                    // not-found text fills it.
                    if (DateTime.TryParse(licenseInfo.RegDate, out dt))
                    {
                        _serviceExpireDate = string.Format(HRResource.GetResource("服务截止日期：{0}", "009020055298"), dt.ToString("yyyy.MM.dd"));
                    }
                    else
                    {
                        _serviceExpireDate = string.Format(HRResource.GetResource("服务截止日期：{0}", "009020055298"), HRResource.GetResource("未找到相关信息。", "009020055319"));
                    }
                }

                return _serviceExpireDate;
            }
        }

		protected void Page_Load(object sender, System.EventArgs e)
        {
		}
	}
}
