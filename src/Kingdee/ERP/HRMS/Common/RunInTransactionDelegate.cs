namespace Kingdee.ERP.HRMS.Common
{
    /// <summary>
    /// 在事务中执行的操作
    /// </summary>
    public delegate void RunInTransactionDelegate();
}
