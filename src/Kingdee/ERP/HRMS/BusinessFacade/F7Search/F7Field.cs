/*
 * Describes one column that an F7 query selects and may display. Instances are immutable and are
 * built within the assembly, either directly or through Text and Hidden.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// F7的一个字段：表（或别名）Table的列Field，结果中列名为FieldName，显示为ShowName（为null时不显示，只取数）。
    /// Checked为缺省显示的列；ValueType为值的类型（string、number、date），高级查询按它给出比较方式。
    /// </summary>
    internal class F7Field
    {
        /// <summary>
        /// Direct construction serves number or date fields and shown fields that are not checked
        /// by default.
        /// </summary>
        internal F7Field(string table, string field, string fieldName, string showName, bool isChecked, string valueType)
        {
            Table = table;
            Field = field;
            FieldName = fieldName;
            ShowName = showName;
            Checked = isChecked;
            ValueType = valueType;
        }

        internal string Table { get; private set; }

        internal string Field { get; private set; }

        internal string FieldName { get; private set; }

        internal string ShowName { get; private set; }

        internal bool Checked { get; private set; }

        internal string ValueType { get; private set; }

        /// <summary>显示的文本字段</summary>
        internal static F7Field Text(string table, string field, string fieldName, string showName)
        {
            // Text fields are shown and checked by default and compared as strings.
            return new F7Field(table, field, fieldName, showName, true, "string");
        }

        /// <summary>只取数、不显示的字段</summary>
        internal static F7Field Hidden(string table, string field, string fieldName)
        {
            // A null ShowName marks the field as data-only; the calculator list also skips it.
            return new F7Field(table, field, fieldName, null, false, "string");
        }
    }
}
