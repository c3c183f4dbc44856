/*
 * On button click, looks up a user by the name in the first box, loads the employee right range
 * for that user's Owner, and binds it to the grid. When the second box has text, only rows whose
 * rName equals it are shown, copied into a four-column table; otherwise the whole range is bound.
 * Nothing happens when the first box is empty.
 */
namespace HrWebUIV92.TestCenter
{
    using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class TestPermission : Page
    {
        protected TextBox TextBox1;
        protected TextBox TextBox2;
        protected Button Button1;
        protected DataGrid DataGrid1;

        private void Button1_Click(object sender, EventArgs e)
        {
            if (this.TextBox1.Text != "")
            {
                Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(this.TextBox1.Text);
                DataTable empRightRange = new DataTable();
                // The empty table created just before is discarded and replaced by the lookup
                // result, which is keyed by the user's Owner ID rather than the user itself.
                empRightRange = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.Right.GetEmpRightRange(user.Owner.ID);
                if (this.TextBox2.Text != "")
                {
                    DataTable sourceTable = new DataTable();
                    // The filtered table defines only pCode, rName, uCode and Type; ImportRow
                    // copies values by matching column name, so any other source columns are
                    // dropped.
                    DataColumn column = new DataColumn("pCode", System.Type.GetType("System.String"));
                    sourceTable.Columns.Add(column);
                    column = new DataColumn("rName", System.Type.GetType("System.String"));
                    sourceTable.Columns.Add(column);
                    column = new DataColumn("uCode", System.Type.GetType("System.String"));
                    sourceTable.Columns.Add(column);
                    column = new DataColumn("Type", System.Type.GetType("System.Byte"));
                    sourceTable.Columns.Add(column);
                    System.Data.DataRow[] rowArray = new System.Data.DataRow[0];
                    // If the range lookup returns null, the empty array leaves the grid bound to
                    // an empty four-column table.
                    if (empRightRange != null)
                    {
                        // Single quotes are doubled so a typed name stays one literal in the
                        // DataTable.Select filter, e.g. O'Neil becomes rName = 'O''Neil'.
                        string expression = "rName = '" + this.TextBox2.Text.Replace("'", "''") + "'";
                        rowArray = empRightRange.Select(expression);
                    }
                    foreach (System.Data.DataRow row in rowArray)
                    {
                        sourceTable.ImportRow(row);
                    }
                    this.DataGrid1.DataSource = sourceTable;
                }
                else
                {
                    this.DataGrid1.DataSource = empRightRange;
                }
                this.DataGrid1.DataBind();
            }
        }

        private void InitializeComponent()
        {
            this.Button1.Click += new EventHandler(this.Button1_Click);
            base.Load += new EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }
    }
}
