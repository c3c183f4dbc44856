// Stand-in for the host ERP platform's remote session channel (Kingdee.K3): keeps the values
// the program hands it in the ASP.NET session, as there is no host middle tier here.
using System.Web;

namespace Kingdee.K3
{
    public class RemoteCommunication
    {
        private readonly string server;

        public RemoteCommunication(string server)
        {
            this.server = server ?? string.Empty;
        }

        public void setSession(string name, object value)
        {
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
            {
                HttpContext.Current.Session["K3Remote:" + server + ":" + name] = value;
            }
        }
    }
}
