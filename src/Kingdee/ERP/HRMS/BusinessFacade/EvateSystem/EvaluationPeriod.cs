/*
 * Wraps an evaluation period ID, constructed only within the assembly (for example by Evaluation),
 * and reads its approval process ID on demand.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.EvateSystem
{
    /// <summary>
    /// 考评期间（表EV_EvaluationPeriod）：其考评按ProcessID的流程审批
    /// </summary>
    public class EvaluationPeriod
    {
        private readonly Guid id;

        internal EvaluationPeriod(Guid id)
        {
            this.id = id;
        }

        /// <summary>考评期间的审批流程的ID，没有时为Guid.Empty</summary>
        public Guid GetProcessId()
        {
            // Runs the query on every call; nothing is cached.
            return DbUtils.GetGuidValue(DbUtils.RunScalarCommand("SELECT ProcessID FROM EV_EvaluationPeriod WHERE ID = @id", DbUtils.MakeGuidInParam("id", id)));
        }
    }
}
