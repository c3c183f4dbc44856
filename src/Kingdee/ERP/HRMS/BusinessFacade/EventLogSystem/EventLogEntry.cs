/*
 * Event log entry that carries only a settable Guid ID.
 */
using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem
{
    /// <summary>
    /// 事件日志的一条记录
    /// </summary>
    public class EventLogEntry
    {
        public Guid ID { get; set; }
    }
}
