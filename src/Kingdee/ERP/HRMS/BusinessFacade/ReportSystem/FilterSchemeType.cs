/*
 * Lists the values stored in HR_RPT_Schema.SchemeType. Several names share each value, so a
 * comparison by any alias gives the same result.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表方案的类型（HR_RPT_Schema.SchemeType）。同值的名称为同一类型的别名：调用处有的按System、有的按SchemeGroup、
    /// OtherPara或PrivateSchema判断“系统分配的方案（不还原保存的单位和日期）”。
    /// </summary>
    public enum FilterSchemeType
    {
        /// <summary>普通方案</summary>
        Normal = 0,
        /// <summary>下次直接以该方案进入清单（在员工自助中直接出现）</summary>
        PublicPersonScheme = 1,
        StraightShow = 1,
        /// <summary>个人缺省方案：进入条件页时选中</summary>
        PublicCommonScheme = 2,
        DefaultScheme = 2,
        /// <summary>系统（分配）方案</summary>
        System = 3,
        SchemeGroup = 3,
        OtherPara = 3,
        PrivateSchema = 3
    }
}
