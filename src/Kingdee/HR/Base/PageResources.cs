namespace Kingdee.HR.Base
{
    /// <summary>
    /// 页面按编号取的资源文本。这里没有资源文件，按编号原样返回。
    /// </summary>
    public class PageResources
    {
        public string this[string resourceId]
        {
            get { return resourceId; }
        }
    }
}
