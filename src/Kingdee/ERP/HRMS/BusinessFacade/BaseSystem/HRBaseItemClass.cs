/*
 * Loads a basic-data class name from HR_Base_ItemClass by ID, with a text constructor that parses
 * the ID and reuses the GUID constructor.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 基础资料的类别（业务类型，表HR_Base_ItemClass）：基础资料项目HR_Base_Item.FClassID为其ID
    /// </summary>
    public class HRBaseItemClass
    {
        /// <summary>按ID取类别；类别不存在时名称为空串</summary>
        public HRBaseItemClass(Guid classId)
        {
            FName = DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT FName FROM HR_Base_ItemClass WHERE FClassID = @id",
                DbUtils.MakeGuidInParam("id", classId)));
        }

        /// <summary>按ID（文本）取类别；不是ID或类别不存在时名称为空串</summary>
        public HRBaseItemClass(string classId)
        {
            Guid id;
            // Text that is not a GUID never reaches the database and leaves the name empty; "abc"
            // gives an empty string.
            FName = Guid.TryParse(classId, out id) ? new HRBaseItemClass(id).FName : string.Empty;
        }

        /// <summary>类别名称</summary>
        public string FName { get; private set; }
    }
}
