/*
 * The culture is fixed at construction and read-only afterwards. Lookups ignore it, so every
 * culture gives the same text.
 */
using System.Globalization;

namespace Kingdee.HR.Base
{
    /// <summary>
    /// 页面的资源：所用的语言，和编号资源（Resources["453009"]）。编号资源的文本没有随程序提供，按编号返回编号本身。
    /// </summary>
    public class PageResources
    {
        public PageResources(CultureInfo culture)
        {
            Culture = culture;
        }

        /// <summary>资源的语言</summary>
        public CultureInfo Culture { get; private set; }

        public string this[string resourceId]
        {
            get { return resourceId; }
        }
    }
}
