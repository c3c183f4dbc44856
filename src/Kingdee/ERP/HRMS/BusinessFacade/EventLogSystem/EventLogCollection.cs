/*
 * Indexable collection of EventLogEntry objects with no members of its own.
 */
using System.Collections.ObjectModel;

namespace Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem
{
    public class EventLogCollection : Collection<EventLogEntry>
    {
    }
}
