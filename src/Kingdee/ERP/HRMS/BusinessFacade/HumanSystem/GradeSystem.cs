/*
 * Builds the list of job systems, as GradeSystem objects, that fall within a data range of unit
 * codes. A job system is kept if a range unit in the base framework uses it, or if its owning
 * unit's code equals or sits below a range code. Its grades are read from Grade on each access to
 * GradeList.
 */
using System;
using System.Collections;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职等体系：一个职务体系（PositionSystemKey）和它的职等
    /// </summary>
    [Serializable]
    public class GradeSystem
    {
        public string GradeSystemName { get; private set; }

        /// <summary>职务体系的ID（JobSystem.JobSystemID）</summary>
        public Guid PositionSystemKey { get; private set; }

        /// <summary>本体系的职等，按序号排列</summary>
        public ArrayList GradeList
        {
            get { return Grade.GetGrades(PositionSystemKey); }
        }

        /// <summary>
        /// 数据范围内的职等体系：范围内的组织单元（基本组织架构中）所用的和所属的职务体系，按名称排列
        /// </summary>
        /// <param name="permissionCode">数据范围（组织单元编码，含下级）</param>
        public static ArrayList GradeSystemList(string[] permissionCode)
        {
            ArrayList used = new ArrayList();
            foreach (string code in permissionCode)
            {
                // Each range code is looked up in the base framework, whose ID is queried again
                // for every code; a code with no unit is skipped.
                OrganizationalUnit rangeUnit = OrganizationalUnit.GetOrganizationalUnit(Framework.BaseFramework.ID, code);
                JobSystem usedSystem = rangeUnit == null ? null : JobSystem.GetJobSystemByUnit(rangeUnit.ID);
                if (usedSystem != null)
                {
                    used.Add(usedSystem.JobSystemID);
                }
            }
            ArrayList list = new ArrayList();
            foreach (JobSystem jobSystem in JobSystem.GetJobSystemList())
            {
                OrganizationalUnit unit = OrganizationalUnit.GetOrganizationalUnit(jobSystem.UnitID);
                // Once inRange is true, the || keeps it true, so a system is added once per
                // listing however many codes match. A null permissionCode throws at the first
                // foreach; an empty array gives an empty list.
                bool inRange = used.Contains(jobSystem.JobSystemID);
                foreach (string code in permissionCode)
                {
                    inRange = inRange || (unit != null && InRange(unit.Code, code));
                }
                if (inRange)
                {
                    GradeSystem gradeSystem = new GradeSystem();
                    gradeSystem.GradeSystemName = jobSystem.JobSystemName;
                    gradeSystem.PositionSystemKey = jobSystem.JobSystemID;
                    list.Add(gradeSystem);
                }
            }
            return list;
        }

        /// <summary>编码code是否为rangeCode或其下级的编码</summary>
        private static bool InRange(string code, string rangeCode)
        {
            // The dot keeps similar codes apart: range 01 covers 01 and 01.02 but not 010.
            return code == rangeCode || code.StartsWith(rangeCode + ".");
        }
    }
}
