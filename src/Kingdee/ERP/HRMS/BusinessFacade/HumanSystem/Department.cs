using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 部门类的组织单元
    /// </summary>
    [Serializable]
    public class Department : OrganizationalUnit
    {
        /// <summary>部门所属的公司：向上最近的公司或集团，没有时为null</summary>
        public Company Company
        {
            get
            {
                OrganizationalUnit unit = this;
                while (unit != null && !(unit is Company))
                {
                    unit = unit.ParentID == Guid.Empty ? null : GetOrganizationalUnit(unit.ParentID);
                }
                return (Company)unit;
            }
        }
    }
}
