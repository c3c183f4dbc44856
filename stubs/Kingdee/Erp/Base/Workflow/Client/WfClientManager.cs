// Stand-in for the host's workflow engine client entry (Kingdee.Erp.Base.Workflow.Client.WfClientManager):
// hands out the engine client, which here reads the engine's process definitions from the
// database of the logged-in account set and counts its process instances.
namespace Kingdee.Erp.Base.Workflow.Client
{
    public class WfClientManager
    {
        private readonly WfClient client = new WfClient();

        public WfClient Client
        {
            get { return client; }
        }
    }
}
