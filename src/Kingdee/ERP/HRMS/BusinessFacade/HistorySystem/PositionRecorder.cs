/*
 * Collects positions passed to CreatePosition. On Record, it inserts one ORG_PositionRecord row
 * for each, with change type 1, the current OperatorID and the shared CreateDate.
 */
using System;
using System.Collections.Generic;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HistorySystem
{
    /// <summary>
    /// 岗位的历史记录：记下新建的岗位（表ORG_PositionRecord，ChangeType 1为新建）
    /// </summary>
    public class PositionRecorder
    {
        private readonly List<Position> created = new List<Position>();

        /// <summary>操作的用户</summary>
        public Guid OperatorID { get; set; }

        /// <summary>记录的日期</summary>
        public DateTime CreateDate { get; set; }

        public void CreatePosition(Position position)
        {
            // Only the reference is kept; the position's ID, OrgUnitID and Name are read when
            // Record runs.
            created.Add(position);
        }

        /// <summary>保存记下的岗位</summary>
        public void Record()
        {
            foreach (Position position in created)
            {
                // Every row gets the same CreateDate and OperatorID. If CreateDate was never set,
                // it is DateTime.MinValue.
                DbUtils.RunCommand("INSERT INTO ORG_PositionRecord (PositionID, UnitID, Name, ChangeType, OperatorID, RecordDate)"
                    + " VALUES (@position, @unit, @name, 1, @operator, @date)",
                    DbUtils.MakeGuidInParam("position", position.ID), DbUtils.MakeGuidInParam("unit", position.OrgUnitID),
                    DbUtils.MakeNVarCharInParam("name", position.Name, 200), DbUtils.MakeGuidInParam("operator", OperatorID),
                    DbUtils.MakeDateTimeInParam("date", CreateDate));
            }
            // Clearing makes each Record call write the buffered positions once. An exception
            // part-way leaves the whole list uncleared, including rows already inserted.
            created.Clear();
        }
    }
}
