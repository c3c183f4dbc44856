namespace Kingdee.ERP.HRMS.WebControls
{
    /// <summary>
    /// 职员单行信息的查看控件（信息表由页面标记的TableID给出）
    /// </summary>
    public class EmployeeSingletonInfoViewerControl : OrganizationalSingletonInfoControl
    {
    }
}
