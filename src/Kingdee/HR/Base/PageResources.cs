namespace Kingdee.HR.Base
{
    /// <summary>
    /// 页面的编号资源（Resources["453009"]）。编号资源的文本没有随程序提供，按编号返回编号本身。
    /// </summary>
    public class PageResources
    {
        public static readonly PageResources Instance = new PageResources();

        public string this[string resourceId]
        {
            get { return resourceId; }
        }
    }
}
