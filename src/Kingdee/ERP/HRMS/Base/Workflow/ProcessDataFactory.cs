/*
 * Builds empty form data for a process whose ID is given as text. new Guid throws on null or
 * malformed text.
 */
using System;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 建立表单数据
    /// </summary>
    public class ProcessDataFactory
    {
        /// <summary>某流程的新表单数据（提交前没有流程实例）</summary>
        public static IProcessData CreateProcessData(string processId)
        {
            return new ProcessData(new Guid(processId));
        }
    }
}
