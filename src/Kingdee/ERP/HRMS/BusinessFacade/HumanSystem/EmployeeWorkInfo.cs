/*
 * Loads one employee's work record at construction. The Employee is loaded first, then the
 * HM_EM_WorkInfo row fills the type, probation, three dates and the job level ID. Name and
 * PrimaryPosition are passed through to that employee, and JobLevel looks up its name on each
 * read. A static check tests whether an employee's primary unit falls within a comma-separated
 * range of unit codes.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职员的任职信息（表HM_EM_WorkInfo；没有记录时各项为空）
    /// </summary>
    public class EmployeeWorkInfo
    {
        private readonly Employee employee;
        private readonly Guid jobLevelId;

        public EmployeeWorkInfo(Guid employeeId)
        {
            // Throws for an unknown employee before the work record is read. The dates start at
            // DateTime.MinValue, so a missing row leaves them that way, with Type and
            // ProbationTerm at 0.
            employee = new Employee(employeeId);
            EnterDate = DateTime.MinValue;
            InDueDate = DateTime.MinValue;
            InPositionDate = DateTime.MinValue;
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT Type_, ProbationTerm, EnterDate, InDueDate, InPositionDate, JobLevelID FROM HM_EM_WorkInfo WHERE EM_ID = @id",
                out dt, DbUtils.MakeGuidInParam("id", employeeId));
            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                Type = DbUtils.GetIntValue(row["Type_"]);
                ProbationTerm = DbUtils.GetIntValue(row["ProbationTerm"]);
                EnterDate = GetDate(row["EnterDate"]);
                InDueDate = GetDate(row["InDueDate"]);
                InPositionDate = GetDate(row["InPositionDate"]);
                // jobLevelId stays Guid.Empty when there is no row, which JobLevel maps to null.
                jobLevelId = DbUtils.GetGuidValue(row["JobLevelID"]);
            }
        }

        public string Name
        {
            get { return employee.Name; }
        }

        public Position PrimaryPosition
        {
            get { return employee.PrimaryPosition; }
        }

        /// <summary>职员类别（1正式 2试用 3实习…，见HM_EM_EmployeeType）</summary>
        public int Type { get; private set; }

        /// <summary>试用期（月）</summary>
        public int ProbationTerm { get; private set; }

        /// <summary>入职日期，没有时为DateTime.MinValue</summary>
        public DateTime EnterDate { get; private set; }

        /// <summary>转正日期，没有时为DateTime.MinValue</summary>
        public DateTime InDueDate { get; private set; }

        /// <summary>任现职日期，没有时为DateTime.MinValue</summary>
        public DateTime InPositionDate { get; private set; }

        /// <summary>职等，没有时为null</summary>
        public JobLevel JobLevel
        {
            get
            {
                if (jobLevelId == Guid.Empty)
                {
                    return null;
                }
                // Builds a new JobLevel on every read and queries its name again each time.
                return new JobLevel(jobLevelId, DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT Name FROM ORG_JobLevel WHERE ID = @id",
                    DbUtils.MakeGuidInParam("id", jobLevelId))));
            }
        }

        private static DateTime GetDate(object value)
        {
            // Treats both null and DBNull as no date.
            return value == null || value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        /// <summary>
        /// 职员是否在数据范围内：其主要职位所在组织单元的编码以rangeCode（以逗号分隔的编码）中的某个编码开头
        /// </summary>
        public static bool IsEmpInPermissionRange(Guid employeeId, string rangeCode)
        {
            // Splits rangeCode on commas, drops empty pieces, and matches the primary position's
            // unit code by prefix. Example: "01,,02" checks codes starting with 01 or 02, so both
            // 01.03 and 010 match. A null or empty range matches nothing and returns false.
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
                + " JOIN ORG_Unit u ON u.ID = p.UnitID JOIN unnest(string_to_array(@codes, ',')) c(code) ON c.code <> '' AND u.Code LIKE c.code || '%'"
                + " WHERE pe.EmID = @emp AND pe.IsPrimary = 1",
                DbUtils.MakeGuidInParam("emp", employeeId), DbUtils.MakeNVarCharInParam("codes", rangeCode ?? string.Empty, 0))) > 0;
        }
    }
}
