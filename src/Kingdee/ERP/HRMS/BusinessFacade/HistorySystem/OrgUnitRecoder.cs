/*
 * Buffers organizational units in memory. Record then writes one ORG_UnitRecord row per unit,
 * holding its code, name, parent, category and the operator, stamped with the database time.
 */
using System;
using System.Collections.Generic;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HistorySystem
{
    /// <summary>
    /// 组织结构的历史数据：记下加入的组织单元当时的编码、名称、上级和类别（表ORG_UnitRecord）
    /// </summary>
    public class OrgUnitRecoder
    {
        private readonly List<OrganizationalUnit> units = new List<OrganizationalUnit>();

        /// <summary>操作的用户</summary>
        public Guid OperatorID { get; set; }

        public void Add(OrganizationalUnit unit)
        {
            // Only the reference is stored, so Record writes Code, Name, ParentID and CategoryID
            // as they are at Record time, not at Add time. A unit added twice is recorded twice.
            units.Add(unit);
        }

        /// <summary>保存加入的组织单元的记录</summary>
        public void Record()
        {
            foreach (OrganizationalUnit unit in units)
            {
                DbUtils.RunCommand("INSERT INTO ORG_UnitRecord (UnitID, Code, Name, ParentID, CategoryID, OperatorID, RecordTime)"
                    + " VALUES (@unit, @code, @name, @parent, @category, @operator, now())",
                    DbUtils.MakeGuidInParam("unit", unit.ID), DbUtils.MakeNVarCharInParam("code", unit.Code, 80),
                    DbUtils.MakeNVarCharInParam("name", unit.Name, 200), DbUtils.MakeGuidInParam("parent", unit.ParentID),
                    DbUtils.MakeIntInParam("category", unit.CategoryID), DbUtils.MakeGuidInParam("operator", OperatorID));
            }
            // Clearing after the loop stops a second Record from reinserting the same units. If an
            // insert throws, the list is kept, including units already written.
            units.Clear();
        }
    }
}
