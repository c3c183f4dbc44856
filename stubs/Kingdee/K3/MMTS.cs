// Stand-in for the host ERP platform's middle-tier entry (Kingdee.K3.MMTS): holds the
// connect string of the current host login; there is no middle tier here.
namespace Kingdee.K3
{
    public class MMTS
    {
        [System.ThreadStatic]
        private static K3ConnectString k3Connect;

        public static K3ConnectString K3Connect
        {
            get { return k3Connect; }
            set { k3Connect = value; }
        }
    }
}
