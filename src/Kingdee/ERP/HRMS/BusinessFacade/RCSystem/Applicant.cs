using System;
using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 应聘人（表RC_Applicant）：Status为其录用状态（ApplicantStatus）
    /// </summary>
    public class Applicant
    {
        private readonly Guid id;

        /// <summary>按ID取应聘人；没有时抛出异常</summary>
        public Applicant(Guid id)
        {
            object name = DbUtils.RunScalarCommand("SELECT Name FROM RC_Applicant WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
            if (name == null)
            {
                throw new ArgumentException("应聘人不存在：" + id);
            }
            this.id = id;
            Name = DbUtils.GetStringValue(name);
        }

        public string Name { get; private set; }

        /// <summary>置录用状态</summary>
        public void UpdateStatus(ApplicantStatus status)
        {
            DbUtils.RunCommand("UPDATE RC_Applicant SET Status = @status WHERE ID = @id",
                DbUtils.MakeIntInParam("status", (int)status), DbUtils.MakeGuidInParam("id", id));
        }
    }
}
