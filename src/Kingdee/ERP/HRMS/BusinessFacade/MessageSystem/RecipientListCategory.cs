namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 收件人列表的类别
    /// </summary>
    public enum RecipientListCategory
    {
        /// <summary>联系人</summary>
        Contact = 0
    }
}
