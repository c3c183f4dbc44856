/*
 * The values are the integers stored in FFinishMode, which Activity.Load casts directly.
 */
namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 活动的完成方式（T_WF_defactivity.FFinishMode）：自动完成的活动完成后即流转到下一活动，手工的由处理人流转
    /// </summary>
    public enum AutomationMode
    {
        Manual = 0,
        AutoFinish = 1
    }
}
