namespace Kingdee.ERP.HRMS.Common
{
    /// <summary>
    /// 当前连接的信息：登录的用户
    /// </summary>
    public class KDConnectionInfo
    {
        /// <summary>登录用户的ID（Guid的字符串形式）</summary>
        public string UserID { get; set; }
    }
}
