/*
 * Gives a department its owning company by walking up parent links, looks units up by ID with a
 * type check, and creates departments through the shared unit creation with the Department
 * category.
 */
using System;
using Kingdee.ERP.HRMS.SystemFrameworks;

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
                // Climbs from this department one parent at a time. A ParentID of Guid.Empty marks
                // the root, so reaching it without meeting a Company returns null. Example: for
                // department, then division, then company, the company is returned after two
                // lookups.
                OrganizationalUnit unit = this;
                while (unit != null && !(unit is Company))
                {
                    unit = unit.ParentID == Guid.Empty ? null : GetOrganizationalUnit(unit.ParentID);
                }
                return (Company)unit;
            }
        }

        /// <summary>按ID取部门，不是部门时为null</summary>
        public static Department GetDepartment(Guid id)
        {
            return GetOrganizationalUnit(id) as Department;
        }

        /// <summary>
        /// 在上级组织单元下新建部门及其负责人岗位；返回部门的ID。
        /// 部门卡片上的其它资料（other…）这里不保存，调用者都传空值。
        /// </summary>
        public static Guid Create(Guid parentId, string name, DateTime createDate,
            Guid otherId1, string otherText1, string otherText2, string otherText3,
            Guid otherId2, string otherText4, string otherText5, string otherText6,
            string principalName, Guid otherId3,
            DateTime beginDate, DateTime endDate, Guid parentPositionId, Guid principalJobId, string principalTypeId, int principalNumber)
        {
            // Only the name, dates, principal and position arguments are passed on. The other…
            // arguments are dropped, and Guid.Empty fills one base parameter.
            return Create(parentId, name, OrganizationalUnitCategory.Department, createDate, Guid.Empty,
                principalName, beginDate, endDate, parentPositionId, principalJobId, principalTypeId, principalNumber);
        }
    }
}
