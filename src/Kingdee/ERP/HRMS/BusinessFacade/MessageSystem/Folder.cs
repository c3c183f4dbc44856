namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 用户的草稿夹。本系统的消息写好即发出，不存草稿，夹中没有消息。
    /// </summary>
    public class Folder
    {
    }
}
