/*
 * Collects one application log message and writes it to the event log named after its LogType. The
 * static LogSetting is shared by all instances and is assigned at startup; callers fill the
 * properties before calling WriteEventLog.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem
{
    /// <summary>
    /// 应用日志
    /// </summary>
    public class LogApp
    {
        /// <summary>日志设置，由Global.Application_Start设置</summary>
        public static ILogSetting LogSetting { get; set; }

        private readonly LogType logType;

        public LogApp(LogType logType)
        {
            this.logType = logType;
        }

        public string UserAccount { get; set; }

        public string Source { get; set; }

        public string Message { get; set; }

        public EventLogEntryType MessageType { get; set; }

        /// <summary>
        /// 把这条日志写入与日志类别同名的事件日志；日志设置（LogSetting）关闭了该类型时不写
        /// </summary>
        public void WriteEventLog()
        {
            if (LogSetting != null)
            {
                // Finds the Log node whose Type is the entry type's name, e.g. Type='Error'. A
                // missing node or Enabled attribute leaves logging on; any Enabled value other
                // than true, in any case, skips the write.
                System.Xml.XmlNode node = LogSetting.LogSettingXmlDoc.SelectSingleNode("/LogSetting/Log[@Type='" + MessageType + "']");
                if (node != null && node.Attributes["Enabled"] != null && node.Attributes["Enabled"].Value.ToLower() != "true")
                {
                    return;
                }
            }
            EventLog.GetEventLog(logType.ToString()).WriteEntry(Message, Source, MessageType, UserAccount);
        }
    }
}
