// Stand-in for the host ERP platform's Windows-domain lookup (Kingdee.K3.DomainInfo): there
// is no Windows domain here, so no user has a SID.
namespace Kingdee.K3
{
    public class DomainInfo
    {
        public static byte[] GetDomainUserSID(string userName)
        {
            throw new System.InvalidOperationException("Windows domain is not available: " + userName);
        }
    }
}
