// Stand-in for the host ERP platform's network-control (seat) service: nothing is held open
// here, so committing the pending tasks has nothing to do.
namespace Kingdee.K3
{
    public class NetControlInfo
    {
        public static void CommitAllTask()
        {
        }
    }
}
