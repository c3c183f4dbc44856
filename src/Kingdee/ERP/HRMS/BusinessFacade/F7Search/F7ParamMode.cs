namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// F7的附加参数（F7Content.GetParamSql所得）的含义
    /// </summary>
    internal enum F7ParamMode
    {
        /// <summary>条件SQL</summary>
        Sql,
        /// <summary>基础资料类别的ID：ParamField等于它</summary>
        Class,
        /// <summary>层次编码：ParamField为它或其下级（以“编码.”开头）</summary>
        Number
    }
}
