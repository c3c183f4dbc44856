/*
 * Professional is 0 and therefore the default value; Standard is only an alias that shares STD's
 * value of 1.
 */
namespace Kingdee.ERP.HRMS.Data
{
    /// <summary>
    /// K3版本：标准版（站点路径含standard）或专业版
    /// </summary>
    public enum K3Version
    {
        Professional = 0,
        STD = 1,
        /// <summary>标准版（STD的另一个名称）</summary>
        Standard = STD
    }
}
