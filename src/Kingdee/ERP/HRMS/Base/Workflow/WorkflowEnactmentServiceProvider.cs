/*
 * Finds the enabled recruitment interview process set up for the given number of interview rounds
 * and loads it through the process factory. If none is enabled, it raises a workflow error meant
 * for the user.
 */
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程定义的服务
    /// </summary>
    public class WorkflowEnactmentServiceProvider
    {
        /// <summary>
        /// 有level轮面试的招聘面试流程（T_WF_defprocess.FRecruitLevel为level的启用的流程）；没有时出错
        /// </summary>
        public Process GetRecruitProcess(int level)
        {
            // When several enabled processes share the round count, ordering by FName and taking
            // one row makes the choice repeatable: the alphabetically first name wins.
            object id = DbUtils.RunScalarCommand("SELECT FProcessID FROM T_WF_defprocess WHERE FRecruitLevel = @level AND FUseStatus = 1 ORDER BY FName LIMIT 1",
                DbUtils.MakeIntInParam("level", level));
            if (id == null)
            {
                throw new WorkflowException("没有" + level + "轮面试的招聘面试流程。");
            }
            return ProcessFactory.Instance.GetProcess(DbUtils.GetGuidValue(id));
        }
    }
}
