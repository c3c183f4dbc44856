/*
 * Returns lookup tables for employee attributes. Each one is read whole from its own code table
 * through the private Select helper, with no parameters, and ordered by ID. The first three
 * queries alias the key column as lowercase id, while the last four keep ID. The text column keeps
 * its table's own spelling, such as MarridStatus.
 */
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职员资料的代码表（ID与名称）
    /// </summary>
    public class CodeConverter
    {
        /// <summary>性别（id、SexType）</summary>
        public static DataTable GetSexTypeList()
        {
            // ORDER BY ID gives drop-down style callers a stable order; every list method follows
            // the same pattern with a different table and text column.
            return Select("SELECT ID AS id, SexType FROM HM_EM_Sex_Code ORDER BY ID");
        }

        /// <summary>婚姻状况（id、MarridStatus）</summary>
        public static DataTable GetMarriedStatusList()
        {
            return Select("SELECT ID AS id, MarridStatus FROM HM_EM_MarriedStatus_Code ORDER BY ID");
        }

        /// <summary>健康状况（id、Health）</summary>
        public static DataTable GetHealthList()
        {
            return Select("SELECT ID AS id, Health FROM HM_EM_Health_Code ORDER BY ID");
        }

        /// <summary>民族（ID、NationName）</summary>
        public static DataTable GetNationList()
        {
            return Select("SELECT ID, NationName FROM HM_EM_Nation_Code ORDER BY ID");
        }

        /// <summary>身份（ID、PersonalIngredient）</summary>
        public static DataTable GetPerInList()
        {
            return Select("SELECT ID, PersonalIngredient FROM HM_EM_PersonalIngredient_Code ORDER BY ID");
        }

        /// <summary>政治面貌（ID、PoliticsStatus）</summary>
        public static DataTable GetPoliticsStatusList()
        {
            return Select("SELECT ID, PoliticsStatus FROM HM_EM_PoliticsStatus_Code ORDER BY ID");
        }

        /// <summary>家庭出身（ID、FamilyOrigin）</summary>
        public static DataTable GetFamilyOriginList()
        {
            return Select("SELECT ID, FamilyOrigin FROM HM_EM_FamilyOrigin_Code ORDER BY ID");
        }

        /// <summary>
        /// Shared by every list method: it runs the fixed SQL through DbUtils and returns the
        /// filled table as is.
        /// </summary>
        private static DataTable Select(string sql)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt);
            return dt;
        }
    }
}
