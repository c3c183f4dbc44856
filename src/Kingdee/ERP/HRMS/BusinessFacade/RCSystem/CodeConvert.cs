/*
 * Turns a sex code string into its display name by parsing the string as an integer and looking up
 * that ID.
 */
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 代码与名称的转换
    /// </summary>
    public class CodeConvert
    {
        /// <summary>性别代码（HM_EM_Sex_Code的ID）的名称；不是代码或没有该代码时为空串</summary>
        public static string GetSexName(string sexCode)
        {
            int code;
            // Input that is not numeric, such as "M", returns an empty string without querying the
            // database.
            if (!int.TryParse(sexCode, out code))
            {
                return string.Empty;
            }
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT SexType FROM HM_EM_Sex_Code WHERE ID = @id", DbUtils.MakeIntInParam("id", code)));
        }
    }
}
