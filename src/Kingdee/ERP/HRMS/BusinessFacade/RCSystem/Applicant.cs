/*
 * Handles applicant records in two ways. A static lookup returns the application details behind a
 * hired employee. An instance loaded by ID exposes the applicant's name and writes the hiring
 * status back to the applicant's row.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 应聘人（表RC_Applicant；录用后EmployeeID为其职员；Status为其录用状态，见ApplicantStatus）
    /// </summary>
    public class Applicant
    {
        /// <summary>职员应聘时的记录（ApplicantType应聘人类型、interviewID面试、PositionID应聘职位），不是应聘录用的职员没有行</summary>
        public static DataTable GetInterViewInfo(Guid employeeId)
        {
            DataTable dt;
            // Every applicant row whose EmployeeID matches is returned. An employee with no such
            // row gets an empty table.
            DbUtils.RunSelectCommand("SELECT ApplicantType, InterviewID, PositionID FROM RC_Applicant WHERE EmployeeID = @id",
                out dt, DbUtils.MakeGuidInParam("id", employeeId));
            return dt;
        }

        private readonly Guid id;

        /// <summary>按ID取应聘人；没有时抛出异常</summary>
        public Applicant(Guid id)
        {
            object name = DbUtils.RunScalarCommand("SELECT Name FROM RC_Applicant WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
            // Only a null scalar counts as a missing applicant. The check runs before any field is
            // set, so a failed lookup never yields an object.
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
            // The status is written as its integer value, only to this applicant's row. The object
            // keeps no copy of the status.
            DbUtils.RunCommand("UPDATE RC_Applicant SET Status = @status WHERE ID = @id",
                DbUtils.MakeIntInParam("status", (int)status), DbUtils.MakeGuidInParam("id", id));
        }
    }
}
