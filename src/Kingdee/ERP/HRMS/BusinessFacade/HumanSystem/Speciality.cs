using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职称（专业）（表HM_EM_Speciality），属于一个类别（CategoryID），有一个级别（LevelID）
    /// </summary>
    [Serializable]
    public class Speciality
    {
        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>类别的职称，按名称排列</summary>
        internal static ArrayList GetSpecialities(Guid categoryId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM HM_EM_Speciality WHERE CategoryID = @category ORDER BY Name",
                out dt, DbUtils.MakeGuidInParam("category", categoryId));
            ArrayList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                Speciality speciality = new Speciality();
                speciality.ID = DbUtils.GetGuidValue(row["ID"]);
                speciality.Name = DbUtils.GetStringValue(row["Name"]);
                list.Add(speciality);
            }
            return list;
        }
    }
}
