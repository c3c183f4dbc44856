using System.Globalization;
using Kingdee.ERP.HRMS.Common;

namespace Kingdee.HR.Base
{
    /// <summary>
    /// 页面的资源：按编号取文本，及当前语言。没有资源文件，按编号取的文本即编号本身。
    /// </summary>
    public class PageResources
    {
        public string this[string key]
        {
            get { return key; }
        }

        /// <summary>当前语言</summary>
        public CultureInfo Culture
        {
            get { return HRResource.GetCultureInfo(); }
        }
    }
}
