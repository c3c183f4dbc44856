/*
 * Appends one audit row to ORG_UnitHistory for each organizational-unit change, using a
 * change-type code supplied by the caller. NewOrgUnitType supplies code 1 for a newly added unit.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HistorySystem
{
    /// <summary>
    /// 组织单元变化的历史记录（表ORG_UnitHistory）
    /// </summary>
    public class HistoryControl
    {
        /// <summary>变化类型：新增组织单元</summary>
        public static int NewOrgUnitType
        {
            get { return 1; }
        }

        /// <summary>记下组织单元的一次变化（类型changeType）及操作的用户</summary>
        public void RecordOrgunit(Guid unitId, int changeType, Guid operatorId)
        {
            // ChangeTime comes from the database's now(), not from the application clock.
            DbUtils.RunCommand("INSERT INTO ORG_UnitHistory (UnitID, ChangeType, OperatorID, ChangeTime) VALUES (@unit, @type, @operator, now())",
                DbUtils.MakeGuidInParam("unit", unitId), DbUtils.MakeIntInParam("type", changeType), DbUtils.MakeGuidInParam("operator", operatorId));
        }
    }
}
