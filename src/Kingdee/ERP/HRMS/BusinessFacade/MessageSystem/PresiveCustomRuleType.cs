using System;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 预警（灵活查询）的自定义规则类型：基础资料（HR_Base_Item）中一个类别的项目，FOwnerID为空的是公共的，否则属于该职员
    /// </summary>
    public class PresiveCustomRuleType
    {
        /// <summary>类别的规则类型中公共的与该职员的（FItemID、FNumber、FName、FName_CHT、FName_EN、FParentID、FLevel），按编码排列</summary>
        public static DataTable GetRuleTypeList(Guid classId, Guid employeeId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(F7HRBaseItem.ItemColumns + "WHERE FClassID = @class AND (FOwnerID IS NULL OR FOwnerID = @owner) ORDER BY FNumber",
                out dt, DbUtils.MakeGuidInParam("class", classId), DbUtils.MakeGuidInParam("owner", employeeId));
            return dt;
        }
    }
}
