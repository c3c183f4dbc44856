namespace Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem
{
    /// <summary>
    /// 应用日志
    /// </summary>
    public class LogApp
    {
        /// <summary>日志设置，由Global.Application_Start设置</summary>
        public static ILogSetting LogSetting { get; set; }
    }
}
