// Stand-in for the host platform's description of the employee a connection works for,
// Kingdee.BOS.SystemFramework.EmployeeDistributeInfo.
namespace Kingdee.BOS.SystemFramework
{
    public class EmployeeDistributeInfo
    {
        public string EmployeeID { get; set; }
    }
}
