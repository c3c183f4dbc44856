/*
 * Pairs an information-table field with one value and works out what that value shows as when the
 * field references another table. RefDisplayValue follows the reference to the other table, finds
 * the row whose referenced column equals the value and reads the display column. MakeParam picks
 * the parameter type from the value's runtime type and is shared with Table.GetData.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 字段的一个值
    /// </summary>
    public class FieldValue
    {
        public FieldValue(TableField field, object value)
        {
            Field = field;
            Value = value;
        }

        public TableField Field { get; private set; }

        public object Value { get; private set; }

        /// <summary>
        /// 引用字段的值所显示的内容：被引用表中该值那一行的显示字段（没有显示字段时为被引用字段本身）；
        /// 值为空或找不到时为null
        /// </summary>
        public object RefDisplayValue
        {
            get
            {
                TableField refField = Field.RefField;
                if (refField == null || Value == null || Value == DBNull.Value)
                {
                    return null;
                }
                // Without a display field the referenced column itself is read, so the result is
                // then the value looked up again.
                TableField showField = Field.RefDisplayField ?? refField;
                object value = DbUtils.RunScalarCommand("SELECT " + showField.SysName + " FROM " + refField.Table.SysName + " WHERE " + refField.SysName + " = @value",
                    MakeParam("value", Value));
                return value == DBNull.Value ? null : value;
            }
        }

        /// <summary>按值的类型做查询参数</summary>
        internal static IDbDataParameter MakeParam(string name, object value)
        {
            if (value is Guid)
            {
                return DbUtils.MakeGuidInParam(name, (Guid)value);
            }
            // int, short and byte become a 32-bit parameter; long, decimal, dates and anything
            // else go through Convert.ToString as text.
            if (value is int || value is short || value is byte)
            {
                return DbUtils.MakeIntInParam(name, Convert.ToInt32(value));
            }
            return DbUtils.MakeNVarCharInParam(name, Convert.ToString(value), 0);
        }
    }
}
