/*
 * Configures the organisation unit F7 on F7Query: ORG_Unit.ID is returned as column ID, rows come
 * from F7Manager.UnitTable with no fixed condition, the range applies to ORG_Unit.Code, and rows
 * sort by OrderCode, then Code.
 */
using Kingdee.ERP.HRMS.Common;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 组织单元F7：F7树的组织架构中在用的组织单元，数据范围按组织单元编码（格式见F7Query）
    /// </summary>
    public class F7OrgUnit : F7Query
    {
        public F7OrgUnit()
            : base("orgunit", "ORG_Unit.ID", "ID", F7Manager.UnitTable, null, "ORG_Unit.Code", "ORG_Unit.OrderCode, ORG_Unit.Code",
                F7Field.Text("ORG_Unit", "Name", "Name", HRResource.GetResource("组织单元名称", "")),
                F7Field.Text("ORG_Unit", "Code", "UnitCode", HRResource.GetResource("组织单元代码", "")),
                F7Field.Text("ORG_Unit", "FullName", "FULLNAME", HRResource.GetResource("全称", "")))
        {
        }
    }
}
