/*
 * Defines only the unacknowledged state, value 0, for messages and tasks.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 消息（任务）的确认状态：Default为未确认（消息未读、任务未处理）
    /// </summary>
    public enum AckType
    {
        Default = 0
    }
}
