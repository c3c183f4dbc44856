namespace Kingdee.ERP.HRMS.Data
{
    /// <summary>
    /// 数据库服务器类型（程序所写的SQL为SQL Server语法）
    /// </summary>
    public enum DbServerType
    {
        SQLSERVER = 0
    }
}
