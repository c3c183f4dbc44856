using System;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 离职原因：基础资料（HR_Base_Item）中类别为ClassID的项目，以编码分级（一级为原因类别）
    /// </summary>
    public class DimissionReason
    {
        /// <summary>离职原因在基础资料中的类别</summary>
        public static readonly Guid ClassID = new Guid("60D9B2C1-E7F2-455D-BAB2-E4DBC3EFF2F0");

        /// <summary>离职原因的各项（FItemID、FNumber、FName、FName_CHT、FName_EN、FParentID、FLevel），按编码排列</summary>
        public static DataTable DimissionReasonTypes()
        {
            DataTable dt;
            DbUtils.RunSelectCommand(F7HRBaseItem.ItemColumns + "WHERE FClassID = @class ORDER BY FNumber", out dt, DbUtils.MakeGuidInParam("class", ClassID));
            return dt;
        }
    }
}
