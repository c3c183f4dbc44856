/*
 * Defines the exception that workflow code throws with a message meant to be shown to the user.
 */
using System;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 工作流的错误（流程未设置、节点回退不成功等），消息给用户看
    /// </summary>
    [Serializable]
    public class WorkflowException : Exception
    {
        public WorkflowException(string message)
            : base(message)
        {
        }
    }
}
