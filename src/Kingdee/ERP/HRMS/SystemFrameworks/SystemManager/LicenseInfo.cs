namespace Kingdee.ERP.HRMS.SystemFrameworks.SystemManager
{
    /// <summary>
    /// 许可信息。许可（加密狗）服务在这里不可得，此为替身：没有被许可的单位，登录页显示演示版。
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>被许可的单位：无</summary>
        public string Company
        {
            get { return string.Empty; }
        }
    }
}
