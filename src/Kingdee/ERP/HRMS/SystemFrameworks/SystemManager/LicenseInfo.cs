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
            get { return Company.Length == 0 ? LoginVersionEnum.Demo : LoginVersionEnum.Normal; }
        }
    }
}
