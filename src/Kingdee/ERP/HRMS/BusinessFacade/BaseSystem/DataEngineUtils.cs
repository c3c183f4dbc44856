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
        public static DataTable RunSelectCommand(string sql, params object[] values)
        {
            IDbDataParameter[] parameters = new IDbDataParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                object value = values[i];
                if (value is Guid)
                {
                    parameters[i] = DbUtils.MakeGuidInParam(string.Empty, (Guid)value);
                }
                else if (value is int)
                {
                    parameters[i] = DbUtils.MakeIntInParam(string.Empty, (int)value);
                }
                else
                {
                    parameters[i] = DbUtils.MakeNVarCharInParam(string.Empty, value == null ? null : value.ToString(), 4000);
                }
            }
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt, parameters);
            return dt;
        }
    }
}
