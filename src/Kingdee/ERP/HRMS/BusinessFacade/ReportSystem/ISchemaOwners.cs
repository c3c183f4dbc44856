using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 方案的拥有者（职员、职位或组织单元）
    /// </summary>
    public interface ISchemaOwners
    {
        Guid OwnerID { get; }

        /// <summary>0职员 1职位 2组织单元</summary>
        int OwnerType { get; }

        string Name { get; }
    }
}
