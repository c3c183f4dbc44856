/*
 * Holds a field category by name only; the private constructor makes GetTableFieldCategory the
 * sole way to build one, and each call returns a new instance.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 字段分类（如“个人信息查看字段”）：字段目录HRMS_Fields.Category为其名称
    /// </summary>
    public class TableFieldCategory
    {
        private TableFieldCategory(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public static TableFieldCategory GetTableFieldCategory(string name)
        {
            return new TableFieldCategory(name);
        }
    }
}
