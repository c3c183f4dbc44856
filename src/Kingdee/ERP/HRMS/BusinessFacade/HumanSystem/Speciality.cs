/*
 * Loads professional titles from HM_EM_Speciality in two shapes. GetEmployeeSpeciality joins an
 * employee's awarded titles to their category and level and keeps only the newest award. It builds
 * a Speciality with Category and Level filled in and wraps it, with the award date, in an
 * EmployeeSpeciality. GetSpecialities and GetAllSpecialityTableFormat return plain lists or tables
 * without category or level objects.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职称（专业）（表HM_EM_Speciality），属于一个类别（CategoryID），有一个级别（LevelID）；职员的职称见HM_EM_Speciality_Employee
    /// </summary>
    [Serializable]
    public class Speciality
    {
        /// <summary>
        /// 职员获得的职称
        /// </summary>
        [Serializable]
        public class EmployeeSpeciality
        {
            public Speciality Title { get; internal set; }

            /// <summary>获得日期，没有时为DateTime.MinValue</summary>
            public DateTime AwardDate { get; internal set; }
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>类别（只在GetEmployeeSpeciality取出的职称上有）</summary>
        public SpecialCategory Category { get; private set; }

        /// <summary>级别（只在GetEmployeeSpeciality取出的职称上有）</summary>
        public SpecialLevel Level { get; private set; }

        /// <summary>职员的职称（有多个时为获得日期最近的），没有时为null</summary>
        public static EmployeeSpeciality GetEmployeeSpeciality(Employee employee)
        {
            DataTable dt;
            // Sorting by AwardDate DESC NULLS LAST with LIMIT 1 picks the latest dated award; an
            // undated award is chosen only when no award has a date. The inner joins drop
            // assignments whose title, category or level row is missing. A null employee throws at
            // employee.ID before the query runs.
            DbUtils.RunSelectCommand("SELECT s.ID, s.Name, c.ID AS CategoryID, c.Name AS CategoryName, l.ID AS LevelID, l.Name AS LevelName, se.AwardDate"
                + " FROM HM_EM_Speciality_Employee se JOIN HM_EM_Speciality s ON s.ID = se.SpecialityID"
                + " JOIN HM_EM_Speciality_Category c ON c.ID = s.CategoryID JOIN HM_EM_Speciality_Level l ON l.ID = s.LevelID"
                + " WHERE se.EM_ID = @id ORDER BY se.AwardDate DESC NULLS LAST LIMIT 1", out dt, DbUtils.MakeGuidInParam("id", employee.ID));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            Speciality title = new Speciality();
            title.ID = DbUtils.GetGuidValue(row["ID"]);
            title.Name = DbUtils.GetStringValue(row["Name"]);
            title.Category = new SpecialCategory(DbUtils.GetGuidValue(row["CategoryID"]), DbUtils.GetStringValue(row["CategoryName"]));
            title.Level = new SpecialLevel(DbUtils.GetGuidValue(row["LevelID"]), DbUtils.GetStringValue(row["LevelName"]));
            EmployeeSpeciality speciality = new EmployeeSpeciality();
            speciality.Title = title;
            // A null AwardDate becomes DateTime.MinValue, so callers test for that value rather
            // than for null.
            speciality.AwardDate = row["AwardDate"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row["AwardDate"]);
            return speciality;
        }

        /// <summary>类别的职称，按名称排列</summary>
        internal static ArrayList GetSpecialities(Guid categoryId)
        {
            DataTable dt;
            // Only ID and Name are selected, so the returned objects leave Category and Level
            // null.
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

        /// <summary>全部职称，列SpecID、SpecName、CateID（类别），按名称排列</summary>
        public static DataTable GetAllSpecialityTableFormat()
        {
            DataTable dt;
            // CateID comes back as text, while SpecID keeps the column's own type.
            DbUtils.RunSelectCommand("SELECT ID AS SpecID, Name AS SpecName, CategoryID::text AS CateID FROM HM_EM_Speciality ORDER BY Name", out dt);
            return dt;
        }
    }
}
