namespace Kingdee.ERP.HRMS.WebControls
{
    /// <summary>
    /// 多行信息的查看控件：即职员多行信息的查看控件（请求参数TableID、EmployeeID）
    /// </summary>
    public class OrganizationalMultiViewerControl : HrWebUIV92.Report.EmployeeMultiViewerControl
    {
    }
}
