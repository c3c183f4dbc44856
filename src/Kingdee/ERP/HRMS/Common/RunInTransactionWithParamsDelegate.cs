namespace Kingdee.ERP.HRMS.Common
{
    /// <summary>
    /// 在事务中以参数执行的操作
    /// </summary>
    public delegate void RunInTransactionWithParamsDelegate(params object[] parameters);
}
