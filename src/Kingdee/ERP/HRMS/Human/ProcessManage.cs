using System;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Human
{
    /// <summary>
    /// 业务的流程
    /// </summary>
    public class ProcessManage
    {
        /// <summary>
        /// 职员可否走该业务的流程：该业务定义了流程（T_WF_defprocess）。本库的流程定义不分组织范围，对每个职员都一样
        /// </summary>
        public static bool ExistProcess(string serviceId, Employee employee)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM T_WF_defprocess WHERE FServiceID = @service",
                DbUtils.MakeGuidInParam("service", new Guid(serviceId)))) > 0;
        }
    }
}
