/*
 * Holds the data for one account set; CompanyNumber and Version start as empty strings rather than
 * null.
 */
namespace Kingdee.ERP.HRMS.SystemFrameworks.SystemManager
{
    /// <summary>
    /// 账套：编号、名称和该账套数据库的连接串
    /// </summary>
    public class Account
    {
        public int ID { get; set; }

        public string Number { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Connection string for this account set's own database.
        /// </summary>
        public string ConnectString { get; set; }

        /// <summary>是否为历史（备份）账套</summary>
        public bool IsHistory { get; set; }

        /// <summary>账套所属的公司（集团）编号</summary>
        public string CompanyNumber { get; set; } = string.Empty;

        /// <summary>账套的版本</summary>
        public string Version { get; set; } = string.Empty;
    }
}
