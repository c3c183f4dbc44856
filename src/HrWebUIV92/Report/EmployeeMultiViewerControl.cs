/*
 * Renders one employee's records from a data table as an HTML grid. Both the table and the
 * employee come from request parameters. The constructor hooks Init, Init hooks Load, and Load
 * registers the control for postback data. CreateChildControls does all of the rendering. It finds
 * the employee column, filters the table's rows by the employee ID, and builds a header row plus
 * one numbered row per record. Query-string flags decide two things: whether every field or only a
 * named category of fields is shown, and whether each data row ends with a checkbox.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Table = System.Web.UI.WebControls.Table;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using HrWebUIV92.Report;


namespace HrWebUIV92.Report 
{
    [ToolboxData("<{0}:EmployeeMultiViewerControl Runat=server></{0}:EmployeeMultiViewerControl>"), ParseChildren(false, "EmployeeMultiViewerControl"), DefaultProperty("Text")]
    public class EmployeeMultiViewerControl : Control, IPostBackDataHandler, IPostBackEventHandler, INamingContainer
    {
        /// <summary>
        /// Grid built in CreateChildControls. It is the only child control added to this control.
        /// </summary>
        private Table tbInfo; 
        public EmployeeMultiViewerControl() 
        {
            // Load is wired from inside Init, so the Load handler is attached only once the
            // control has been initialised.
            this.Init += new EventHandler(EmployeeMultiViewerControl_Init);
        }

        
        void EmployeeMultiViewerControl_Init(object sender, EventArgs e)
       {
           this.Load += new EventHandler(EmployeeMultiViewerControl_Load);
        }

        void EmployeeMultiViewerControl_Load(object sender, EventArgs e)
        {
            // Once registered, ASP.NET calls LoadPostData on each postback even when no form field
            // carries this control's name.
            Page.RegisterRequiresPostBack(this);
        }

        protected override void CreateChildControls()
        {
             // The Guid constructor throws if TableID or EmployeeID is absent or not in GUID
             // format. Request.Params also searches form, cookie and server variables, not only
             // the query string.
             Guid TableID = new Guid(Page.Request.Params["TableID"]);
            Guid EmpID = new Guid(Page.Request.Params["EmployeeID"]);

            tbInfo  = new Table();
            this.Controls.Add(tbInfo);
            tbInfo.CssClass = "solidborder reportTable content";
            tbInfo.GridLines = GridLines.Both;
            tbInfo.BorderColor = System.Drawing.Color.FromName("#9e9e9e");

            // The field category used when DisplayAll is not true.
            Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.TableFieldCategory category = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.TableFieldCategory.GetTableFieldCategory("个人信息查看字段");

            Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.TableFieldCollection fields;

            Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.Table table1 = new Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.Table(TableID);

            // The employee column is looked up by display name first. It then falls back to three
            // system names in a fixed order, and the first match wins. If none of them match,
            // rendering stops with an exception.
            TableField table1Field = table1.GetField("员工");

            if (table1Field == null)
            {
                table1Field = table1.GetFieldBySysName("EM_ID");
            }

            if (table1Field == null)
            {
                table1Field = table1.GetFieldBySysName("EMID");
            }

            if (table1Field == null)
            {
                table1Field = table1.GetFieldBySysName("员工ID");
            }

            if (table1Field == null)
            {
                throw new Exception("不合法的员工信息表");
            }

            // This is the filter passed to GetData below: the employee column paired with the
            // requested employee ID.
            FieldValue fieldValue2 = new FieldValue(table1Field, EmpID);
            TableRow row ;
            row= new TableRow();
            //行的样式
            row.CssClass = "DataListTitle";
            row.Height = new Unit("30px");
            TableCell MyTableCell = new TableCell();
            MyTableCell.BorderWidth = new Unit("1px");
            // The first column holds the 1-based row number.
            MyTableCell.Text = "序号";
            row.Cells.Add(MyTableCell);
            CheckBox MyCheckBox; 
           
             bool displayAll = false;
            // DisplayAll=true (any case) shows every field. A missing or unparseable value, such
            // as "yes", leaves it false, so only the category's fields are shown.
            string dp = Page.Request.QueryString["DisplayAll"];
            if (dp != null )
            {
                try
                {
                    displayAll = bool.Parse(dp.ToLower());
                }
                catch
                {
                    displayAll = false;
                }
            }
            if (!displayAll)
            {
                fields = table1.GetFields(category);
            }
            else
            {
                fields = table1.Fields;
            }
            
            // The count is taken before the filter below, so it can exceed the number of visible
            // columns.
            tbInfo.Attributes.Add("fieldsCount", fields.Count.ToString());
            // Sets the rendered table's id to this control's ClientID.
            tbInfo.Attributes.Add("id", this.ClientID);

            foreach (TableField field in fields)
            {
                // The data loop below uses the same test. Both must stay identical, or the data
                // cells will shift out from under their headers.
                if (field.SysName != "ID" && field.SysName != "EM_ID" && field.DataType != System.Data.SqlDbType.UniqueIdentifier && field.InputControlType != InputControlType.隐藏)
                {
                 //创建标题单元格
                    MyTableCell = new TableCell();
                    MyTableCell.BorderWidth = new Unit("1px");
                    MyTableCell.Text = field.Name;
                    row.Cells.Add(MyTableCell);
                }
            }
            
            bool displayCheckBox = false;
            string s = Page.Request.QueryString["DisplayCheckBox"];
            if (s != null)
            {
                try
                {
                    // Parsed the same way as DisplayAll: only a true value adds the checkbox
                    // column.
                    displayCheckBox = bool.Parse(s.ToLower());
                }
                catch
                {
                    displayCheckBox = false;
                }
            }

            tbInfo.Rows.Add(row);
            System.Data.DataTable table = table1.GetData(fieldValue2);
            for (int i = 0; i < table.Rows.Count; i++)
            {
                System.Data.DataRow tr = table.Rows[i];
                FieldValue MyFieldValue;
                string Vstr;
                DateTime vdate; 
                row = new TableRow();
            
                row.Height = new Unit("19px");
                row.BorderColor = System.Drawing.Color.FromName("#bfbfbf");
                // The row ID becomes part of the row's client ID because this control is a naming
                // container. The raw ID is also exposed separately as itemID.
                row.ID = tr["ID"].ToString();
                row.Attributes.Add("itemID", tr["ID"].ToString());
                MyTableCell = new TableCell();
                MyTableCell.BorderWidth = new Unit("1px");
                // i runs from 0, so the first record shows 1.
                MyTableCell.Text = (i + 1).ToString();
                row.Cells.Add(MyTableCell);
                    
                foreach (TableField field in fields)
                {
                    if (field.SysName != "ID" && field.SysName != "EM_ID" && field.DataType != System.Data.SqlDbType.UniqueIdentifier 
                        && field.InputControlType != InputControlType.隐藏)
                    {
                        // Reference fields show the referenced record's display value,
                        // HTML-encoded. When there is none, they show a non-breaking space so the
                        // cell still renders.
                        if (field.RefField != null)
                        {
                            MyFieldValue = new FieldValue(field, tr[field.SysName]);
                            //创建数据单元格
                            MyTableCell = new TableCell();
                            MyTableCell.BorderWidth = new Unit("1px");
                            if (MyFieldValue.RefDisplayValue != null)
                            {
                                MyTableCell.Text = HttpUtility.HtmlEncode(MyFieldValue.RefDisplayValue.ToString());
                            }
                            else
                            {
                                MyTableCell.Text = "&nbsp;";
                            }
                            row.Cells.Add(MyTableCell);
                        }
                        else
                        {
                            //创建数据单元格
                            MyTableCell = new TableCell();
                            MyTableCell.BorderWidth = new Unit("1px");
                            if (field.DataType == System.Data.SqlDbType.Bit)
                            {
                                // A DBNull or any value other than "true" gets the second label.
                                Vstr = tr[field.SysName].ToString().ToLower();
                                MyTableCell.Text = Vstr == "true" ? "是" : "否";
                            }
                            else if (field.DataType == System.Data.SqlDbType.DateTime)
                            {
                                // DateTime values use the current culture's short date. Other
                                // non-null values are written with ToString. Null or DBNull gives
                                // a non-breaking space.
                                if (tr[field.SysName] != null && !Convert.IsDBNull(tr[field.SysName]))
                                {
                                    if (tr[field.SysName] is DateTime)
                                    {
                                        vdate = (DateTime)tr[field.SysName];
                                        MyTableCell.Text = vdate.ToShortDateString();
                                    }
                                    else
                                    {
                                        MyTableCell.Text = tr[field.SysName].ToString();
                                    }
                                }
                                else
                                {
                                    MyTableCell.Text = "&nbsp;";
                                }
                            }
                            else
                            {
                                // DBNull.ToString() is empty, so a null in this branch produces an
                                // empty cell.
                                MyTableCell.Text = HttpUtility.HtmlEncode(tr[field.SysName].ToString());
                               
                            }
                            
                            row.Cells.Add(MyTableCell);
                        }
                    }
                }

                // When enabled, the checkbox is the last cell of each data row.
                if (displayCheckBox)
                {
                    MyTableCell = new TableCell();
                    MyTableCell.BorderWidth = new Unit("1px");
                    MyCheckBox = new CheckBox();
                    MyTableCell.Controls.Add(MyCheckBox);
                    row.Cells.Add(MyTableCell);
                }
                tbInfo.Rows.Add(row);
            }

        }


        public virtual bool LoadPostData(String postDataKey, System.Collections.Specialized.NameValueCollection values)
        {
            // Returning true tells ASP.NET to call RaisePostDataChangedEvent on every postback.
            return true; 
        }

        /// <summary>
        /// Invoked when a postback names this control as its event target.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
                
        }

        /// <summary>
        /// Called after LoadPostData returns true.
        /// </summary>
        public virtual void RaisePostDataChangedEvent()
        {



        } 
    }
}
