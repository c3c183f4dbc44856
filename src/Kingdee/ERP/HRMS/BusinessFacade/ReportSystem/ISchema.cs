/*
 * Exposes a report scheme's content as a read-only XML document.
 */
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表方案：方案内容（Schema XML）
    /// </summary>
    public interface ISchema
    {
        XmlDocument Content { get; }
    }
}
