namespace Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem
{
    /// <summary>
    /// 应用日志的类别：日志写入与类别同名的事件日志
    /// </summary>
    public enum LogType
    {
        /// <summary>审核</summary>
        Audit
    }
}
