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

        /// <summary>按ID取职位，没有时为null</summary>
        internal static Position Load(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM ORG_Position WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            return dt.Rows.Count == 0 ? null : FromRow(dt.Rows[0]);
        }

        internal static Position FromRow(DataRow row)
        {
            Position position = new Position();
            position.ID = DbUtils.GetGuidValue(row["ID"]);
            position.Name = DbUtils.GetStringValue(row["Name"]);
            return position;
        }
    }
}
