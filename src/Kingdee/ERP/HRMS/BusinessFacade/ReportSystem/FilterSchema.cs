using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表的过滤方案（表HRMS_FilterSchema：方案属于一个用户OwnerID，用于一种报表ReportName）
    /// </summary>
    public class FilterSchema
    {
        /// <summary>方案能否由该用户删除：只有方案的所有者能删除</summary>
        public static bool CanBeDelete(string schemaId, string userId)
        {
            return DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT count(*) FROM HRMS_FilterSchema WHERE ID = @id AND OwnerID = @owner",
                DbUtils.MakeGuidInParam("id", new Guid(schemaId)), DbUtils.MakeGuidInParam("owner", new Guid(userId)))) > 0;
        }

        /// <summary>设置用户在该报表上的方案的类别（是否在员工自助中直接出现）</summary>
        public static void SetPersonalSchemeType(Guid schemaId, Guid userId, string reportName, FilterSchemeType schemeType)
        {
            DbUtils.RunCommand("UPDATE HRMS_FilterSchema SET SchemeType = @type WHERE ID = @id AND OwnerID = @owner AND ReportName = @report",
                DbUtils.MakeIntInParam("type", (int)schemeType), DbUtils.MakeGuidInParam("id", schemaId),
                DbUtils.MakeGuidInParam("owner", userId), DbUtils.MakeVarCharInParam("report", reportName, 100));
        }
    }
}
