using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职位（表ORG_Position）
    /// </summary>
    [Serializable]
    public class Position
    {
        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>职员的主职位，没有时为null</summary>
        internal static Position GetPrimaryPosition(Guid employeeId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT p.ID, p.Name FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
                + " WHERE pe.EmID = @emp AND pe.IsPrimary = 1 LIMIT 1", out dt, DbUtils.MakeGuidInParam("emp", employeeId));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            Position position = new Position();
            position.ID = DbUtils.GetGuidValue(dt.Rows[0]["ID"]);
            position.Name = DbUtils.GetStringValue(dt.Rows[0]["Name"]);
            return position;
        }
    }
}
