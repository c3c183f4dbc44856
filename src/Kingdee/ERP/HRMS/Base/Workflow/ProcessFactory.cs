/*
 * Loads process definitions through Process.Load, using one shared factory instance, either one by
 * ID or all those in a category, ordered by name.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 取流程定义
    /// </summary>
    public class ProcessFactory
    {
        private static readonly ProcessFactory instance = new ProcessFactory();

        public static ProcessFactory Instance
        {
            get { return instance; }
        }

        /// <summary>按ID取流程定义，没有时为null</summary>
        public Process GetProcess(Guid processId)
        {
            ProcessCollection processes = Process.Load("WHERE FProcessID = @id", DbUtils.MakeGuidInParam("id", processId));
            // No matching row gives null.
            return processes.Count == 0 ? null : processes[0];
        }

        /// <summary>某分类下的流程定义</summary>
        public ProcessCollection GetProcessList(ProcessCategory category)
        {
            // category must not be null, since its ID is read directly.
            return Process.Load("WHERE FCategoryID = @category", DbUtils.MakeGuidInParam("category", category.ID));
        }
    }
}
