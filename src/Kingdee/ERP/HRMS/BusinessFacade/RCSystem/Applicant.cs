using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 应聘人（表RC_Applicant；录用后EmployeeID为其职员）
    /// </summary>
    public class Applicant
    {
        /// <summary>职员应聘时的记录（ApplicantType应聘人类型、interviewID面试、PositionID应聘职位），不是应聘录用的职员没有行</summary>
        public static DataTable GetInterViewInfo(Guid employeeId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ApplicantType, InterviewID, PositionID FROM RC_Applicant WHERE EmployeeID = @id",
                out dt, DbUtils.MakeGuidInParam("id", employeeId));
            return dt;
        }
    }
}
