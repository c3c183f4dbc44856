/*
 * Configures the position F7 on F7Query. ORG_Position is joined to F7Manager.UnitTable on its
 * UnitID, and the fixed condition IsDelete = 0 drops deleted positions. The range applies to the
 * unit's code, and rows sort by unit code, then position code.
 */
using Kingdee.ERP.HRMS.Common;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 职位F7：F7树的组织架构中未删除的职位与其组织单元，数据范围按组织单元编码（格式见F7Query）
    /// </summary>
    public class F7Position : F7Query
    {
        public F7Position()
            : base("position", "ORG_Position.ID", "ID", "ORG_Position JOIN " + F7Manager.UnitTable + " ON ORG_Unit.ID = ORG_Position.UnitID",
                "ORG_Position.IsDelete = 0", "ORG_Unit.Code", "ORG_Unit.Code, ORG_Position.Code",
                F7Field.Text("ORG_Position", "Name", "Name", HRResource.GetResource("职位名称", "")),
                F7Field.Text("ORG_Unit", "Name", "UnitName", HRResource.GetResource("所属组织", "")),
                new F7Field("ORG_Unit", "FullName", "UnitFullName", HRResource.GetResource("组织全称", ""), false, "string"))
        {
        }
    }
}
