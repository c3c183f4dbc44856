/*
 * Serializable holder for one flow-chart row; ModuleFlowChart.GetChart fills all four properties
 * from the ID, Name, MenuID and Content columns of a single result row.
 */
using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.FlowChart
{
    /// <summary>
    /// 模块流程图（表HRMS_ModuleFlowChart的一行）：Content为流程图控件保存的文本
    /// </summary>
    [Serializable]
    public class ModuleChartInfo
    {
        public Guid ChartID { get; set; }

        public string Name { get; set; }

        /// <summary>流程图所属的模块（菜单）；子流程图为Guid.Empty</summary>
        public Guid MenuID { get; set; }

        public string Content { get; set; }
    }
}
