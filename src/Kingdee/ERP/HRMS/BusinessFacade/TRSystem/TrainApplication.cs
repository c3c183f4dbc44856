/*
 * Loads the name of a personal training application from TR_Personal and writes its approval
 * status.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.TRSystem
{
    /// <summary>
    /// 个人（外出）培训申请（表TR_Personal）：Status 2审批通过 3审批未通过
    /// </summary>
    public class TrainApplication
    {
        /// <summary>按ID取培训申请；没有时抛出异常</summary>
        public TrainApplication(Guid id)
        {
            object name = DbUtils.RunScalarCommand("SELECT Name FROM TR_Personal WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
            // A null scalar is taken to mean that no row had this ID, and it becomes an
            // ArgumentException naming the id.
            if (name == null)
            {
                throw new ArgumentException("培训申请不存在：" + id);
            }
            Name = DbUtils.GetStringValue(name);
        }

        public string Name { get; private set; }

        /// <summary>置培训申请的审批状态</summary>
        public static void UpdateStatus(string id, int status)
        {
            // Unlike TrainPlan.UpdateStatus, the id here arrives as a string, so a malformed id
            // throws while it is parsed, before the UPDATE runs.
            DbUtils.RunCommand("UPDATE TR_Personal SET Status = @status WHERE ID = @id", DbUtils.MakeIntInParam("status", status), DbUtils.MakeGuidInParam("id", new Guid(id)));
        }
    }
}
