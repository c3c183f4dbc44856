// Stand-in for the outside UI control library's data grid (Kingdee.Web.UI.WebControls.KDGrid):
// ASP.NET's own DataGrid that asks its page for data through GetDataSource (or runs
// DataSourceExeSql) before it renders, unless the page is being redirected,
// writes the data fields named by RegisteRequireGenerateAttribute (and the DataKeyField, as "key")
// as attributes of each row, and can number its rows.
using System;
using System.Collections.Specialized;
using System.Data;
using System.Web.UI.WebControls;

namespace Kingdee.Web.UI.WebControls
{
    public class KDGrid : DataGrid
    {
        private readonly NameValueCollection requireGenerateAttributes = new NameValueCollection();

        public KDGrid()
        {
            AutoGenerateColumns = false;
        }

        /// <summary>Raised before rendering: the handler sets DataSource (and DataKeyField).</summary>
        public event EventHandler GetDataSource;

        /// <summary>Row attribute name → data field written on each row.</summary>
        public NameValueCollection RequireGenerateAttributes
        {
            get { return requireGenerateAttributes; }
        }

        public bool AutoSort { get; set; }

        public bool DisplayIndexColumn { get; set; }

        public bool ShowKDGridFooter { get; set; }

        public bool ShowSearchTextBox { get; set; }

        public bool ShowMaxReturnTextBox { get; set; }

        public string SearchKeyword { get; set; } = string.Empty;

        public int MaxReturn { get; set; }

        /// <summary>SQL whose result is the grid's data when no GetDataSource handler sets DataSource.</summary>
        public string DataSourceExeSql { get; set; }

        /// <summary>Runs DataSourceExeSql; set by the application that owns the database.</summary>
        public static Func<string, DataTable> ExecuteSql { get; set; }

        public void RegisteRequireGenerateAttribute(string attributeName, string dataField)
        {
            requireGenerateAttributes[attributeName] = dataField;
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (Page != null && !string.IsNullOrEmpty(Page.Response.RedirectLocation))
            {
                // The page is being sent elsewhere (e.g. its error page): nothing of the grid is shown.
                base.OnPreRender(e);
                return;
            }
            if (GetDataSource != null)
            {
                GetDataSource(this, EventArgs.Empty);
            }
            if (DataSource == null && !string.IsNullOrEmpty(DataSourceExeSql) && ExecuteSql != null)
            {
                DataSource = ExecuteSql(DataSourceExeSql);
            }
            if (DataSource != null)
            {
                if (AllowPaging && DataSource is DataTable)
                {
                    DataTable table = (DataTable)DataSource;
                    int pages = Math.Max(1, (table.Rows.Count + PageSize - 1) / PageSize);
                    if (CurrentPageIndex >= pages)
                    {
                        CurrentPageIndex = pages - 1;
                    }
                }
                DataBind();
            }
            base.OnPreRender(e);
        }

        protected override void OnItemDataBound(DataGridItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                foreach (string name in requireGenerateAttributes)
                {
                    if (string.IsNullOrEmpty(requireGenerateAttributes[name]))
                    {
                        continue;
                    }
                    object value = System.Web.UI.DataBinder.Eval(e.Item.DataItem, requireGenerateAttributes[name]);
                    e.Item.Attributes[name] = value == null ? string.Empty : value.ToString();
                }
                if (!string.IsNullOrEmpty(DataKeyField))
                {
                    object key = System.Web.UI.DataBinder.Eval(e.Item.DataItem, DataKeyField);
                    e.Item.Attributes["key"] = key == null ? string.Empty : key.ToString();
                }
            }
            if (DisplayIndexColumn)
            {
                TableCell cell = new TableCell();
                if (e.Item.ItemType == ListItemType.Header)
                {
                    cell.Text = "序号";
                }
                else if (e.Item.ItemIndex >= 0)
                {
                    cell.Text = (CurrentPageIndex * PageSize + e.Item.ItemIndex + 1).ToString();
                }
                e.Item.Cells.AddAt(0, cell);
            }
            base.OnItemDataBound(e);
        }
    }
}
