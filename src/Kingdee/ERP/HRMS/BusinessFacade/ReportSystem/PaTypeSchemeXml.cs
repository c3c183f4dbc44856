using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 工资类别的过滤方案（报表类别patypescheme）：工资类别按方案选定其职员（表HR_PaTypeScheme）
    /// </summary>
    public class PaTypeSchemeXml
    {
        /// <summary>方案能否删除：没有工资类别使用它时才能删除</summary>
        public bool IsAllowDelScheme(Guid schemeId)
        {
            return DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_PaTypeScheme WHERE SchemeID = @id",
                DbUtils.MakeGuidInParam("id", schemeId))) == 0;
        }
    }
}
