using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.CompetencySystem
{
    /// <summary>
    /// 素质指标符合程度（表CP_CompetencyMatch）：序号FIndex、代码Code、名称Name
    /// </summary>
    public class CompetencyMatch
    {
        public int FIndex { get; private set; }

        public string Code { get; private set; }

        public string Name { get; private set; }

        /// <summary>全部素质指标符合程度，按序号排列</summary>
        public static ArrayList List()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FIndex, Code, Name FROM CP_CompetencyMatch ORDER BY FIndex", out dt);
            ArrayList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                CompetencyMatch item = new CompetencyMatch();
                item.FIndex = DbUtils.GetIntValue(row["FIndex"]);
                item.Code = DbUtils.GetStringValue(row["Code"]);
                item.Name = DbUtils.GetStringValue(row["Name"]);
                list.Add(item);
            }
            return list;
        }
    }
}
