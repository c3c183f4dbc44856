/*
 * Supplies the XML settings that LogApp reads to enable entry types.
 */
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem
{
    /// <summary>
    /// 日志设置（Public/LogSetting.xml）
    /// </summary>
    public interface ILogSetting
    {
        XmlDocument LogSettingXmlDoc { get; }
    }
}
