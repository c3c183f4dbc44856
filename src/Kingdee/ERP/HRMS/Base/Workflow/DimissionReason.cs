namespace Kingdee.ERP.HRMS.Base.Workflow
{
    public class DimissionReason
    {
    }
}
