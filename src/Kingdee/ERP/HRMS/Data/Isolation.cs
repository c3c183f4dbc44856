/*
 * Each member takes its numeric value from System.Data.IsolationLevel, so a cast between the two
 * enums keeps the meaning.
 */
using System.Data;

namespace Kingdee.ERP.HRMS.Data
{
    /// <summary>
    /// 查询的事务隔离级别（取值同System.Data.IsolationLevel）
    /// </summary>
    public enum Isolation
    {
        ReadUncommitted = IsolationLevel.ReadUncommitted
    }
}
