using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.Human
{
    /// <summary>
    /// 业务的集合
    /// </summary>
    public class ServiceCollection : List<Service>
    {
    }
}
