/*
 * Reads a training program's name from TR_Program, writes its approval status, and lists workflow
 * approval records for a training service. The constructor throws for an unknown id, so a
 * constructed object always has its Name.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.TRSystem
{
    /// <summary>
    /// 培训规划（表TR_Program）：Status 2审批通过 3审批未通过
    /// </summary>
    public class TrainPlan
    {
        /// <summary>按ID取培训规划；没有时抛出异常</summary>
        public TrainPlan(Guid id)
        {
            object name = DbUtils.RunScalarCommand("SELECT Name FROM TR_Program WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
            // A null scalar means no matching row, and it becomes an ArgumentException naming the
            // id.
            if (name == null)
            {
                throw new ArgumentException("培训规划不存在：" + id);
            }
            Name = DbUtils.GetStringValue(name);
        }

        public string Name { get; private set; }

        /// <summary>置培训规划的审批状态</summary>
        public static void UpdateStatus(Guid id, int status)
        {
            DbUtils.RunCommand("UPDATE TR_Program SET Status = @status WHERE ID = @id", DbUtils.MakeIntInParam("status", status), DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>培训业务serviceId（培训规划、个人培训申请）的审批记录（流程实例列表的列）；filter见ProcessInstanceFactory.GetProcessInstanceList</summary>
        public static DataTable GetProcessInstanceList(string serviceId, string filter)
        {
            // Unlike TrainActivity.GetProcessInstanceList, this calls the plain factory method
            // with no table or extra columns. serviceId is parsed here, so a string that is not a
            // GUID throws.
            return ProcessInstanceFactory.Instance.GetProcessInstanceList(new Guid(serviceId), null, filter);
        }
    }
}
