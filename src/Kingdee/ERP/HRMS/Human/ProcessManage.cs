using System;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;

namespace Kingdee.ERP.HRMS.Human
{
    /// <summary>
    /// 流程的分配
    /// </summary>
    public class ProcessManage
    {
        /// <summary>职员（按他任的所有职位）是否有该业务可用的流程；业务不存在或没有职员时为false</summary>
        public static bool ExistProcess(string serviceId, Employee employee)
        {
            if (employee == null)
            {
                return false;
            }
            Service service = ServiceFactory.Instance.GetService(new Guid(serviceId));
            return service != null && ServiceFactory.Instance.GetProcess(service, employee, false) != null;
        }
    }
}
