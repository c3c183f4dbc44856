/*
 * Writes a bordered HTML table from the stored DataTable. RenderContents splits the pipe-separated
 * settings, builds the displayed columns (an optional order column plus the unhidden fields) and
 * works out the left offsets for sticky columns. It then writes the caption, the header row and
 * one row for each non-deleted data row. Width, Fixed and Cell give each column its width, sticky
 * style and encoded text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.HRMS.VALRINORWebControls
{
    /// <summary>
    /// 可打印的台账表格：把数据源（DataTable、DataView或DataSet的第一个表）中FieldText所列的字段
    /// 按HeaderText的列名画成HTML表格，标题为Tag。各列表以“|”分隔（末尾的“|”不计），
    /// ItemWidthText、ItemAlignText（L左、C中、R右）与FieldText一一对应；
    /// HideColsCount为不显示的前几个字段；ShowOrder为true时在前面加一列序号；
    /// FixedCols为左边固定（横向滚动时不动）的列数（含序号列）；SetItemTextTrim为false时保留单元格文本前后的空格。
    /// 设置与数据保存在ViewState中，回发后照样显示。
    /// </summary>
    [ToolboxData("<{0}:HRPrint runat=server></{0}:HRPrint>")]
    public class HRPrint : WebControl
    {
        public HRPrint()
            : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>数据源：DataTable、DataView或DataSet（取第一个表）</summary>
        public object DataSource
        {
            get { return ViewState["DataSource"]; }
            // Converted when set, so the getter returns a DataTable or null. A DataView is copied
            // into a new table of its visible rows; any other value, or a DataSet with no tables,
            // becomes null.
            set { ViewState["DataSource"] = ToTable(value); }
        }

        /// <summary>字段名，以“|”分隔</summary>
        public string FieldText
        {
            get { return Text("FieldText"); }
            set { ViewState["FieldText"] = value; }
        }

        /// <summary>列名，以“|”分隔</summary>
        public string HeaderText
        {
            get { return Text("HeaderText"); }
            set { ViewState["HeaderText"] = value; }
        }

        /// <summary>列宽（像素），以“|”分隔</summary>
        public string ItemWidthText
        {
            get { return Text("ItemWidthText"); }
            set { ViewState["ItemWidthText"] = value; }
        }

        /// <summary>对齐方式（L、C、R），以“|”分隔；缺省为左对齐</summary>
        public string ItemAlignText
        {
            get { return Text("ItemAlignText"); }
            set { ViewState["ItemAlignText"] = value; }
        }

        /// <summary>表格的标题</summary>
        public string Tag
        {
            get { return Text("Tag"); }
            set { ViewState["Tag"] = value; }
        }

        /// <summary>是否在前面加一列序号</summary>
        public bool ShowOrder
        {
            get { return ViewState["ShowOrder"] != null && (bool)ViewState["ShowOrder"]; }
            set { ViewState["ShowOrder"] = value; }
        }

        /// <summary>是否去掉单元格文本前后的空格（缺省为是）</summary>
        public bool SetItemTextTrim
        {
            // Unset means true, while an unset ShowOrder means false.
            get { return ViewState["SetItemTextTrim"] == null || (bool)ViewState["SetItemTextTrim"]; }
            set { ViewState["SetItemTextTrim"] = value; }
        }

        /// <summary>左边固定的列数（含序号列）</summary>
        public int FixedCols
        {
            get { return ViewState["FixedCols"] == null ? 0 : (int)ViewState["FixedCols"]; }
            set { ViewState["FixedCols"] = value; }
        }

        /// <summary>不显示的前几个字段</summary>
        public int HideColsCount
        {
            get { return ViewState["HideColsCount"] == null ? 0 : (int)ViewState["HideColsCount"]; }
            set { ViewState["HideColsCount"] = value; }
        }

        /// <summary>
        /// Gives an empty string instead of null for unset or non-string entries, so callers can
        /// split the value and test its Length without a null check.
        /// </summary>
        private string Text(string key)
        {
            return ViewState[key] as string ?? string.Empty;
        }

        private static DataTable ToTable(object source)
        {
            if (source is DataTable)
            {
                return (DataTable)source;
            }
            if (source is DataView)
            {
                return ((DataView)source).ToTable();
            }
            DataSet ds = source as DataSet;
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }

        /// <summary>以“|”分隔的列表，去掉末尾的空项</summary>
        private static List<string> Items(string text)
        {
            // Only trailing empty items are removed: "A|B||" gives [A, B], "A||B" keeps its empty
            // middle item, and an empty string gives an empty list.
            List<string> items = new List<string>(text.Split('|'));
            while (items.Count > 0 && items[items.Count - 1].Length == 0)
            {
                items.RemoveAt(items.Count - 1);
            }
            return items;
        }

        private static string At(List<string> items, int index)
        {
            // Missing positions read as empty, so a short header, width or alignment list falls
            // back to defaults.
            return index < items.Count ? items[index] : string.Empty;
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            List<string> fields = Items(FieldText);
            List<string> headers = Items(HeaderText);
            List<string> widths = Items(ItemWidthText);
            List<string> aligns = Items(ItemAlignText);
            int hide = Math.Max(0, HideColsCount);

            // 显示的列：序号列（-1）与不隐藏的字段
            List<int> columns = new List<int>();
            if (ShowOrder)
            {
                // -1 marks the order column; every other entry is an index into fields, not a
                // display position.
                columns.Add(-1);
            }
            // Fields are hidden from the left by field index, so HeaderText, ItemWidthText and
            // ItemAlignText must still have entries for hidden fields. Example: FieldText
            // "ID|Name|Age" with HideColsCount 1 and ShowOrder true gives columns [-1, 1, 2].
            for (int i = hide; i < fields.Count; i++)
            {
                columns.Add(i);
            }

            // 固定列的左边距
            int[] lefts = new int[columns.Count];
            int left = 0;
            // Running sum of widths by display position. With widths "60|100|50" and the columns
            // above, lefts is [0, 40, 140], because the order column is 40 wide and Name is 100.
            for (int c = 0; c < columns.Count; c++)
            {
                lefts[c] = left;
                left += Width(columns[c], widths);
            }

            writer.Write("<table class=\"hrprint\" border=\"1\" cellspacing=\"0\" cellpadding=\"2\" style=\"border-collapse:collapse\">");
            if (Tag.Length > 0)
            {
                writer.Write("<caption>" + HttpUtility.HtmlEncode(Tag) + "</caption>");
            }
            writer.Write("<thead><tr>");
            for (int c = 0; c < columns.Count; c++)
            {
                string caption = columns[c] < 0 ? "序号" : At(headers, columns[c]);
                writer.Write("<th style=\"width:" + Width(columns[c], widths) + "px" + Fixed(c, lefts) + "\">" + HttpUtility.HtmlEncode(caption) + "</th>");
            }
            writer.Write("</tr></thead><tbody>");
            DataTable table = DataSource as DataTable;
            if (table != null)
            {
                int order = 0;
                foreach (DataRow row in table.Rows)
                {
                    // Deleted rows are skipped before numbering, so the order numbers stay
                    // consecutive; reading a deleted row's fields would throw.
                    if (row.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    order++;
                    writer.Write("<tr>");
                    for (int c = 0; c < columns.Count; c++)
                    {
                        string value = columns[c] < 0 ? order.ToString(CultureInfo.InvariantCulture) : Cell(row, fields[columns[c]]);
                        // Matched after trimming, ignoring case; anything but C or R, including a
                        // missing entry, is left-aligned, and the order column is always centred.
                        string align = columns[c] < 0 ? "C" : At(aligns, columns[c]).Trim().ToUpper();
                        // Fixed returns text that starts with ';' so it can follow the width in a
                        // header; the semicolon is cut here because a data cell has no other
                        // style.
                        writer.Write("<td align=\"" + (align == "C" ? "center" : align == "R" ? "right" : "left") + "\""
                            + (Fixed(c, lefts).Length > 0 ? " style=\"" + Fixed(c, lefts).Substring(1) + "\"" : string.Empty) + ">" + value + "</td>");
                    }
                    writer.Write("</tr>");
                }
            }
            writer.Write("</tbody></table>");
        }

        private static int Width(int column, List<string> widths)
        {
            int width;
            // The order column is always 40 px; otherwise a missing or non-numeric width falls
            // back to 80 px.
            if (column < 0)
            {
                return 40;
            }
            return int.TryParse(At(widths, column).Trim(), out width) ? width : 80;
        }

        private string Fixed(int column, int[] lefts)
        {
            // Uses the display position, so FixedCols counts the order column; the white
            // background keeps scrolled cells from showing through a sticky cell.
            return column < FixedCols ? ";position:sticky;left:" + lefts[column] + "px;background:#fff" : string.Empty;
        }

        /// <summary>单元格的HTML：没有该字段或为空值时为空</summary>
        private string Cell(DataRow row, string field)
        {
            // A field name the table lacks, or a database null, gives an empty cell and no
            // exception.
            if (!row.Table.Columns.Contains(field) || row[field] == DBNull.Value)
            {
                return string.Empty;
            }
            string text = Convert.ToString(row[field], CultureInfo.CurrentCulture);
            if (SetItemTextTrim)
            {
                return HttpUtility.HtmlEncode(text.Trim());
            }
            // Leading half-width and ideographic spaces each become one &nbsp;, so the indentation
            // survives HTML whitespace collapsing; for example, two spaces before Sales give
            // "&nbsp;&nbsp;Sales".
            string trimmed = text.TrimStart(' ', '\u3000');
            int lead = text.Length - trimmed.Length;
            System.Text.StringBuilder html = new System.Text.StringBuilder();
            for (int i = 0; i < lead; i++)
            {
                html.Append("&nbsp;");
            }
            return html.Append(HttpUtility.HtmlEncode(trimmed)).ToString();
        }
    }
}
