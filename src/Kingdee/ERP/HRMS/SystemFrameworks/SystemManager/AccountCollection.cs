/*
 * Ordered list of Account objects, with no members beyond Collection<Account>.
 */
using System.Collections.ObjectModel;

namespace Kingdee.ERP.HRMS.SystemFrameworks.SystemManager
{
    public class AccountCollection : Collection<Account>
    {
    }
}
