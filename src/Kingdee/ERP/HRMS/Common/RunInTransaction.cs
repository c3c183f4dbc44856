/*
 * Runs a delegate inside a TransactionScope at read-committed isolation. The overload with
 * parameters wraps its call in a parameterless delegate and takes the same path.
 */
using System.Transactions;

namespace Kingdee.ERP.HRMS.Common
{
    /// <summary>
    /// 在一个事务（读已提交）中执行操作：操作中的数据库命令全部提交，或在操作抛出异常时全部撤销（异常照常抛出）
    /// </summary>
    public class RunInTransaction
    {
        public void Run(RunInTransactionDelegate action)
        {
            TransactionOptions options = new TransactionOptions();
            options.IsolationLevel = IsolationLevel.ReadCommitted;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, options))
            {
                action();
                // Reached only if action returns. When it throws, the scope is disposed
                // uncompleted and the transaction rolls back. Required joins any ambient
                // transaction instead of starting one.
                scope.Complete();
            }
        }

        /// <summary>Run结束时事务已经结束，没有要释放的</summary>
        public void Dispose()
        {
        }

        /// <summary>在一个事务中以参数执行操作</summary>
        public void Run(RunInTransactionWithParamsDelegate target, params object[] parameters)
        {
            Run(delegate() { target(parameters); });
        }
    }
}
