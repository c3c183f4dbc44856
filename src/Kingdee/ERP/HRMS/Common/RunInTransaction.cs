using System.Transactions;

namespace Kingdee.ERP.HRMS.Common
{
    /// <summary>
    /// 在一个事务中执行操作：操作中经DbUtils执行的命令全部成功才提交，出错时全部回滚并抛出原异常
    /// </summary>
    public class RunInTransaction
    {
        public void Run(RunInTransactionDelegate target)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                target();
                scope.Complete();
            }
        }

        /// <summary>在一个事务中以参数执行操作</summary>
        public void Run(RunInTransactionWithParamsDelegate target, params object[] parameters)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                target(parameters);
                scope.Complete();
            }
        }
    }
}
