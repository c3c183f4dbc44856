/*
 * Defines where DbUtils gets its connection string, plus the K3 edition and the local machine
 * name.
 */
namespace Kingdee.ERP.HRMS.Data
{
    /// <summary>
    /// 数据库连接设置：DbUtils从这里取当前的连接串
    /// </summary>
    public interface IDbSetting
    {
        string ConnectionString { get; }

        K3Version K3Version { get; }

        /// <summary>本机名：消息正文里链接的前缀</summary>
        string MachineName { get; }
    }
}
