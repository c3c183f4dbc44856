/*
 * Looks up titles by name rather than by ID. GetAllCategory lists the category names, and
 * GetSpecialitiesByCategory takes one of those names and returns that category's titles with their
 * category and level names.
 */
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 标准职称：职称（HM_EM_Speciality）连同其类别和级别的名称
    /// </summary>
    public class StandardTitle
    {
        /// <summary>全部职称类别，列CategoryName，按名称排列</summary>
        public static DataTable GetAllCategory()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT Name AS CategoryName FROM HM_EM_Speciality_Category ORDER BY Name", out dt);
            return dt;
        }

        /// <summary>类别（按名称）的职称，列Name、CategoryName、LevelName，按名称排列</summary>
        public static DataTable GetSpecialitiesByCategory(string categoryName)
        {
            DataTable dt;
            // The level is LEFT JOINed and coalesced, so titles without a level still appear with
            // an empty LevelName. The category name must match exactly.
            DbUtils.RunSelectCommand("SELECT s.Name, c.Name AS CategoryName, COALESCE(l.Name, '') AS LevelName FROM HM_EM_Speciality s"
                + " JOIN HM_EM_Speciality_Category c ON c.ID = s.CategoryID LEFT JOIN HM_EM_Speciality_Level l ON l.ID = s.LevelID"
                + " WHERE c.Name = @category ORDER BY s.Name", out dt, DbUtils.MakeNVarCharInParam("category", categoryName, 200));
            return dt;
        }
    }
}
