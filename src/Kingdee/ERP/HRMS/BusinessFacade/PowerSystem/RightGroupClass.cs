/*
 * Group classes are stored as numbers, and a larger value means a higher class, which lets a max()
 * query pick the top one. CeoGroup and HrmGroup are aliases that share values with CEO and
 * SalaryManager.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.PowerSystem
{
    /// <summary>
    /// 角色组的类别（HRMS_RightGroups.GroupClass）
    /// </summary>
    public enum RightGroupClass
    {
        Normal = 0,
        /// <summary>经理人</summary>
        SalaryManager = 1,
        CEO = 2,
        /// <summary>CEO组（即CEO）</summary>
        CeoGroup = CEO,
        /// <summary>经理人组（即SalaryManager）</summary>
        HrmGroup = SalaryManager
    }
}
