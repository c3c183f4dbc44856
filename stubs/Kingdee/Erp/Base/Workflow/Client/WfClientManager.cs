// Stand-in for the host workflow engine's client (Kingdee.Erp.Base.Workflow.Client): the manager
// hands out the engine's client.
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
