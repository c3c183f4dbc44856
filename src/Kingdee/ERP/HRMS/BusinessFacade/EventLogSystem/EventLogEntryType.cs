/*
 * Entry severity, stored by WriteEntry as its integer value.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem
{
    public enum EventLogEntryType
    {
        Error = 1,
        Warning = 2,
        Information = 4
    }
}
