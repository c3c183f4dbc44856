/*
 * Reads flow charts from HRMS_ModuleFlowChart and maps one row into a ModuleChartInfo. Each lookup
 * adds a WHERE clause to the shared SelectChart column list and goes through GetChart with one
 * uuid parameter named id, so the by-ID and by-module queries return the same shape. The
 * constructor stores the by-ID result, and HasReleasedChartOfThisModule only tests the by-module
 * result for null.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.FlowChart
{
    /// <summary>
    /// 模块流程图（表HRMS_ModuleFlowChart）：模块（菜单）已发布的流程图，及按ID取的流程图（含子流程图）
    /// </summary>
    public class ModuleFlowChart
    {
        /// <summary>
        /// The column order here does not matter, because GetChart reads each column by name.
        /// </summary>
        private const string SelectChart = "SELECT ID, Name, MenuID, Content FROM HRMS_ModuleFlowChart";

        /// <summary>按ID取流程图，不存在时ChartInfo为null</summary>
        public ModuleFlowChart(Guid chartId)
        {
            ChartInfo = GetChartByID(chartId);
        }

        public ModuleChartInfo ChartInfo { get; private set; }

        /// <summary>按ID取流程图，不存在时为null</summary>
        public static ModuleChartInfo GetChartByID(Guid chartId)
        {
            return GetChart(SelectChart + " WHERE ID = @id", chartId);
        }

        /// <summary>模块已发布的流程图，没有时为null</summary>
        public static ModuleChartInfo GetReleasedChartByModuleID(Guid moduleId)
        {
            // LIMIT 1 returns at most one row even when a module has several released charts.
            return GetChart(SelectChart + " WHERE MenuID = @id AND IsReleased = 1 LIMIT 1", moduleId);
        }

        /// <summary>模块是否有已发布的流程图</summary>
        public static bool HasReleasedChartOfThisModule(Guid moduleId)
        {
            return GetReleasedChartByModuleID(moduleId) != null;
        }

        private static ModuleChartInfo GetChart(string sql, Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt, DbUtils.MakeGuidInParam("id", id));
            // An empty result becomes null, and HasReleasedChartOfThisModule relies on that null
            // to report false.
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            // Only the first row is read, which is enough because both callers' queries match at
            // most one chart.
            DataRow row = dt.Rows[0];
            ModuleChartInfo info = new ModuleChartInfo();
            info.ChartID = DbUtils.GetGuidValue(row["ID"]);
            info.Name = DbUtils.GetStringValue(row["Name"]);
            info.MenuID = DbUtils.GetGuidValue(row["MenuID"]);
            info.Content = DbUtils.GetStringValue(row["Content"]);
            return info;
        }
    }
}
