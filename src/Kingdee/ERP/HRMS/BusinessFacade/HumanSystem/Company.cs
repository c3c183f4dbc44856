/*
 * Models a company-level organizational unit on top of OrganizationalUnit. It adds a lookup of the
 * job system tied to the unit, a typed fetch that filters on the runtime type, and a Create
 * overload that narrows a long parameter list down to the base Create with the company category.
 */
using System;
using Kingdee.ERP.HRMS.SystemFrameworks;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 公司（或集团）类的组织单元
    /// </summary>
    [Serializable]
    public class Company : OrganizationalUnit
    {
        /// <summary>职位体系（JobSystem.JobSystemID）：本单位的，没有时为上级单位的</summary>
        public Guid PositionSystemKey
        {
            get
            {
                JobSystem jobSystem = JobSystem.GetJobSystemByUnit(ID);
                // A unit with no job system reports Guid.Empty. The lookup runs on every read, so
                // the value is not cached.
                return jobSystem == null ? Guid.Empty : jobSystem.JobSystemID;
            }
        }

        /// <summary>按ID取公司（或集团），不是公司时为null</summary>
        public static Company GetCompany(Guid id)
        {
            // The as cast returns null for units of any other type. BusinessGroup derives from
            // Company, so a group is returned as well.
            return GetOrganizationalUnit(id) as Company;
        }

        /// <summary>
        /// 在上级组织单元下新建公司及其负责人岗位；返回公司的ID。
        /// 公司卡片上的其它资料（other…）这里不保存，调用者都传空值。
        /// </summary>
        public static Guid Create(Guid parentId, string name, DateTime createDate,
            string otherText1, Guid otherId1, Guid otherId2, string otherText2, string otherText3,
            string otherText4, Guid otherId3, Guid otherId4, string otherText5, string otherText6,
            string otherText7, string otherText8, string otherText9, string otherText10, Guid positionSystemKey,
            string principalName, Guid otherId5,
            DateTime beginDate, DateTime endDate, Guid parentPositionId, Guid principalJobId, string principalTypeId, int principalNumber)
        {
            // The category is fixed to OrganizationalUnitCategory.Company, and the method returns
            // whatever ID the base Create produces.
            return Create(parentId, name, OrganizationalUnitCategory.Company, createDate, positionSystemKey,
                principalName, beginDate, endDate, parentPositionId, principalJobId, principalTypeId, principalNumber);
        }
    }
}
