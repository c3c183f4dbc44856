/*
 * Builds, during OnPreRender, a two-column table of field names and formatted values for one
 * employee's row in an information table. The page's DoDataSourceChange handler picks the table
 * first. The code then finds the employee key field, loads the row for the EmployeeID request
 * value and adds a row control for each field it shows, with Format turning raw values into text.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Table = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.Table;

namespace Kingdee.ERP.HRMS.WebControls
{
    /// <summary>
    /// 单行信息的查看控件：显示信息表（TableID）中请求参数EmployeeID所指职员的那一行，每个字段一行“名称：值”。
    /// 显示前触发DoDataSourceChange，由页面设定TableID和UserName；没有设定TableID时不显示。
    /// </summary>
    public class OrganizationalSingletonInfoControl : WebControl
    {
        public OrganizationalSingletonInfoControl()
            : base(System.Web.UI.HtmlTextWriterTag.Table)
        {
        }

        /// <summary>显示前触发：设定数据来源</summary>
        public event EventHandler DoDataSourceChange;

        /// <summary>信息表的ID</summary>
        public Guid TableID { get; set; }

        /// <summary>查看的用户（账号）</summary>
        public string UserName { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            // The handler runs before the TableID check, so a TableID it sets is the one that is
            // used.
            if (DoDataSourceChange != null)
            {
                DoDataSourceChange(this, EventArgs.Empty);
            }
            base.OnPreRender(e);
            if (TableID == Guid.Empty)
            {
                // Nothing is built, and the control renders no markup.
                Visible = false;
                return;
            }
            Table table = new Table(TableID);
            // The employee key may be named EM_ID or EMID; a table with neither is rejected.
            TableField keyField = table.GetFieldBySysName("EM_ID") ?? table.GetFieldBySysName("EMID");
            if (keyField == null)
            {
                throw new Exception("不合法的员工信息表");
            }
            // new Guid throws if the EmployeeID request value is missing or is not a GUID.
            DataTable data = table.GetData(new FieldValue(keyField, new Guid(Page.Request.Params["EmployeeID"])));
            // With no matching row, every field is still listed, with a non-breaking space as its
            // value.
            DataRow record = data.Rows.Count > 0 ? data.Rows[0] : null;
            foreach (TableField field in table.Fields)
            {
                // Skips the ID and EM_ID fields, every GUID-typed field, and any field whose input
                // control type is hidden.
                if (field.SysName == "ID" || field.SysName == "EM_ID" || field.DataType == SqlDbType.UniqueIdentifier || field.InputControlType == InputControlType.隐藏)
                {
                    continue;
                }
                TableRow row = new TableRow();
                TableCell name = new TableCell();
                name.Text = field.Name;
                TableCell value = new TableCell();
                value.Text = record == null ? "&nbsp;" : System.Web.HttpUtility.HtmlEncode(Format(field, record[field.SysName]));
                row.Cells.Add(name);
                row.Cells.Add(value);
                Controls.Add(row);
            }
        }

        /// <summary>字段值的显示：引用字段显示被引用的内容，是否型为是/否，日期为短日期</summary>
        private static string Format(TableField field, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            if (field.RefField != null)
            {
                object display = new FieldValue(field, value).RefDisplayValue;
                return display == null ? string.Empty : display.ToString();
            }
            if (field.DataType == SqlDbType.Bit)
            {
                // The value's text is compared with "true" ignoring case; True shows the yes text
                // and anything else shows the no text.
                return value.ToString().ToLower() == "true" ? "是" : "否";
            }
            if (field.DataType == SqlDbType.DateTime && value is DateTime)
            {
                return ((DateTime)value).ToShortDateString();
            }
            return value.ToString();
        }
    }
}
