using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 离职原因：离职原因类别为基础资料（HR_Base_Item）中类别为ReasonTypeClassID的项目（FNumber以“.”分级，FParentID为上级），
    /// 离职原因见HM_EM_Code_DimmissionReason（TypeID为所属的类别）
    /// </summary>
    public class DimissionReason
    {
        /// <summary>离职原因类别在基础资料中的类别</summary>
        private static readonly Guid ReasonTypeClassID = new Guid("260063E4-2A87-4A81-8F9D-F2D1F90A8711");

        /// <summary>离职原因类别（树形）：FItemID、FParentID（顶层为空）、FLevel（编码的级数，顶层为1）、FName、FNumber，按编码排列</summary>
        public static DataTable DimissionReasonTypes()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FItemID::text AS FItemID, FParentID::text AS FParentID, length(FNumber) - length(replace(FNumber, '.', '')) + 1 AS FLevel,"
                + " FName, FNumber FROM HR_Base_Item WHERE FClassID = @class ORDER BY FNumber", out dt, DbUtils.MakeGuidInParam("class", ReasonTypeClassID));
            return dt;
        }

        /// <summary>全部离职原因及其类别：FItemID（类别，没有时为空）、ID（原因的编码）、Name，按序号排列</summary>
        public static DataTable GetAllDimissionReasonTypesAndReasons()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT TypeID::text AS FItemID, Code AS ID, Name FROM HM_EM_Code_DimmissionReason ORDER BY Index_, Code", out dt);
            return dt;
        }
    }
}
