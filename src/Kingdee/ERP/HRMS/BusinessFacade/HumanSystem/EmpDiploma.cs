/*
 * Reads one employee's main diploma name by joining diploma rows to the degree code table. The
 * employee ID is fixed at construction, and each read runs a fresh query.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职员的学历（表HM_EM_Diploma，学历名称见HM_EM_Degree_Code）
    /// </summary>
    public class EmpDiploma
    {
        private readonly Guid employeeId;

        public EmpDiploma(Guid employeeId)
        {
            this.employeeId = employeeId;
        }

        /// <summary>最高学历的名称，没有时为空串</summary>
        public string MainDiploma
        {
            get
            {
                // LIMIT 1 keeps a single name if several rows are marked IsMain.
                return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT c.Degree FROM HM_EM_Diploma d JOIN HM_EM_Degree_Code c ON c.ID = d.DegreeID"
                    + " WHERE d.EM_ID = @id AND d.IsMain = 1 LIMIT 1", DbUtils.MakeGuidInParam("id", employeeId)));
            }
        }
    }
}
