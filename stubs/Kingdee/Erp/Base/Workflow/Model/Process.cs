// Stand-in for the host's workflow engine process definition (Kingdee.Erp.Base.Workflow.Model.Process).
namespace Kingdee.Erp.Base.Workflow.Model
{
    public class Process
    {
        public Activity StartActivity { get; set; }

        public Activity EndActivity { get; set; }
    }
}
