using System.Globalization;

namespace Kingdee.HR.Base
{
    /// <summary>
    /// 页面的资源：所用的语言
    /// </summary>
    public class PageResources
    {
        public PageResources(CultureInfo culture)
        {
            Culture = culture;
        }

        /// <summary>资源的语言</summary>
        public CultureInfo Culture { get; private set; }
    }
}
