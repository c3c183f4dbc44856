/*
 * Runs a select whose parameters are all GUIDs, wrapping each value in order as an unnamed
 * parameter and returning the filled table.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 数据引擎：执行查询，SQL中的位置参数（?）依次取values的值
    /// </summary>
    public class DataEngineUtils
    {
        public static DataTable RunSelectCommand(string sql, params Guid[] values)
        {
            IDbDataParameter[] parameters = new IDbDataParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Names are left empty; the order of values is the order of the parameters.
                parameters[i] = DbUtils.MakeGuidInParam(string.Empty, values[i]);
            }
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt, parameters);
            return dt;
        }
    }
}
