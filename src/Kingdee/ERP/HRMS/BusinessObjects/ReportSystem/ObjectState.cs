/*
 * Business object state with one value, Existed, equal to 0.
 */
namespace Kingdee.ERP.HRMS.BusinessObjects.ReportSystem
{
    /// <summary>
    /// 业务对象的状态：Existed为取已存在的对象
    /// </summary>
    public enum ObjectState
    {
        Existed = 0
    }
}
