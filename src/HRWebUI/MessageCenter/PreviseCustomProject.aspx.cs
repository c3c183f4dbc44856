/*
 * Builds a grid that lets a user pick the fields of one data table for a custom warning rule. Each
 * field gets a row with a radio button for the warning-value field, a radio button for the
 * relation field and a checkbox for display. On the first request Page_Load fills hidden inputs,
 * either from a saved rule (edit) or from query-string values (add), and then Init_TableControl
 * styles both tables, adds the header and picks a builder. BuildChildControls (add) reads fields
 * as XML from PreviseRuleCustom.InitFields and writes the display selection into hdSelect through
 * SetProjectXml. BuildChildControl (edit) reads fields from TableFactory and restores checks from
 * the saved hidden values. Both builders call Init_FixedCols first, so five fixed rows numbered 1
 * to 5 come before the table's fields.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.MessageCenter
{
    public class PreviseCustomProject : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// Holds the table id as text. Edit mode takes it from the saved rule and Init_TableControl
        /// parses it back into a Guid. Add mode takes it from the tableid query value, and
        /// BuildChildControls only fetches fields when it is non-empty and differs from
        /// Guid.Empty's string form.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdTableId;
        /// <summary>
        /// Category id taken from the categoryid query value in add mode only. Together with
        /// hdTableId it is passed to InitFields, and when it is empty no field rows are built.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdCategoryId;
        /// <summary>
        /// Warning type taken from the source query value. If it equals "int", the warning-value
        /// radio is enabled for int, float, decimal and real fields; any other value enables it
        /// only for datetime fields.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdPreviseType;
        /// <summary>
        /// Id of the warning-value field. Edit mode starts it with the saved FieldID. Both builders
        /// overwrite it with the full id of each field whose radio they check.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdWhere;
        /// <summary>
        /// Id of the relation field. Edit mode starts it with the saved RelationFieldID, and add
        /// mode sets it for each field whose XML item carries a type attribute.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRelation;
        /// <summary>
        /// Display-field XML whose items are read as root/item. Edit mode loads the saved
        /// ProjectXml, which Init_FixedCols and BuildChildControl both parse. Add mode fills it
        /// through SetProjectXml at the end of BuildChildControls.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSelect;
        /// <summary>
        /// Body table: the five fixed rows followed by one row per table field, all added by the
        /// builders.
        /// </summary>
        protected System.Web.UI.WebControls.Table myTable;
        /// <summary>
        /// Header table, kept separate from the body rows and given the same widths so the columns
        /// line up.
        /// </summary>
        protected System.Web.UI.WebControls.Table tableHeader;
        /// <summary>
        /// Receives a parent.SetRelationType(...) script line when an add-mode field carries a
        /// relation type attribute; otherwise its text is left as it is.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;

        /// <summary>
        /// Stays Guid.Empty unless Page_Load parses PreviseRuleID in edit mode. Init_TableControl
        /// and Init_FixedCols test it against Guid.Empty to choose between edit and add behaviour.
        /// </summary>
        protected Guid RuleId;//预警规则ID
        /// <summary>
        /// Everything here runs only on the first request: it fills the hidden inputs and then
        /// builds the grid. A postback does no work in this handler.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(PreviseCustomProject));

            if (!IsPostBack)
            {

                // A non-empty mode selects the edit path. When mode is absent or empty, the
                // add-mode query values are copied instead. When mode is "add" (case and spaces
                // ignored), neither branch copies table or category ids, and only source is copied
                // further below.
                if ((this.Page.Request["mode"] != null) && (this.Page.Request["mode"].ToString() != ""))
                {
                    //修改预警规则
                    if ((this.Page.Request["mode"].ToString().ToLower().Trim() != "add" && this.Page.Request["PreviseRuleID"] != null) && (this.Page.Request["PreviseRuleID"].ToString() != ""))
                    {
                        // The Guid constructor throws FormatException if PreviseRuleID is not in a
                        // Guid format, so a bad id stops the page here.
                        this.RuleId = new Guid(this.Page.Request["PreviseRuleID"].ToString());

                        //加载预警规则
                        PreviseRuleCustom rule = PreviseRuleCustom.GetRuleCustomByRuleID(RuleId);
                        // Copies the saved rule into the hidden inputs. BuildChildControl later
                        // compares field ids against hdRelation and hdWhere, and Init_FixedCols
                        // and BuildChildControl parse hdSelect as XML.
                        this.hdTableId.Value = rule.TableID.ToString();
                        this.hdRelation.Value = rule.RelationFieldID.ToString();
                        this.hdWhere.Value = rule.FieldID.ToString();
                        // ProjectXml must hold an XML document whose items sit under root/item.
                        // LoadXml in Init_FixedCols throws XmlException on an empty or malformed
                        // string.
                        this.hdSelect.Value = rule.ProjectXml;
                    }
                }
                else
                {
                    //增加预警规则
                    if (this.Page.Request["tableid"] != null && this.Page.Request["tableid"].ToString() != "")
                    {
                        // Add mode: table id, category id and source come straight from the query
                        // string, and empty values are skipped so the hidden inputs keep whatever
                        // value they already had.
                        this.hdTableId.Value = this.Page.Request["tableid"].ToString();
                    }
                    if (this.Page.Request["categoryid"] != null && this.Page.Request["categoryid"].ToString() != "")
                    {
                        this.hdCategoryId.Value = this.Page.Request["categoryid"].ToString();
                    }
                    if (this.Page.Request["source"] != null && this.Page.Request["source"].ToString() != "")
                    {
                        this.hdPreviseType.Value = this.Page.Request["source"].ToString();
                    }
                }
                // Runs for every mode, so edit mode and mode=add also get the warning type that
                // decides which warning-value radios are enabled.
                if (this.Page.Request["source"] != null && this.Page.Request["source"].ToString() != "")
                {
                    this.hdPreviseType.Value = this.Page.Request["source"].ToString();
                }
                //初始化数据
                this.Init_TableControl();
                
            }
        }
        /// <summary>
        /// 初始化表格控制
        /// </summary>
        private void Init_TableControl()
        {
            //初始化表格属性
            tableHeader.CssClass = "content";
            // Both tables get the same class, full width, collapsed borders and a 1px border.
            // Header cells use the same widths as body cells (25px, 120px, 60px...) so the two
            // tables read as one grid.
            tableHeader.Style.Add("WIDTH", "100%");
            tableHeader.Style.Add("BORDER-COLLAPSE", "collapse");
            tableHeader.Style.Add("collapse", "400px");
            tableHeader.BorderColor = System.Drawing.Color.FromName("#b0afab");
            tableHeader.CellSpacing = 0;
            tableHeader.CellPadding = 0;
            tableHeader.BorderWidth = 1;
            
            // Same styling for the body table as for the header above.
            myTable.CssClass = "content";
            myTable.Style.Add("WIDTH", "100%");
            myTable.Style.Add("BORDER-COLLAPSE", "collapse");
            myTable.Style.Add("collapse", "400px");
            myTable.BorderColor = System.Drawing.Color.FromName("#b0afab");
            myTable.CellSpacing = 0;
            myTable.CellPadding = 0;
            myTable.BorderWidth = 1;
            //增加标题
            this.AddTitleControl();
            //构造子控件
            if (RuleId != Guid.Empty)
            {
                //修改
                this.BuildChildControl(new Guid(this.hdTableId.Value));
            }
            else
            {
                //增加
                this.BuildChildControls();
            }
        }
        /// <summary>
        /// 增加表头
        /// </summary>
        private void AddTitleControl()
        {
            // One header row with five visible titles and a sixth hidden cell, matching the six
            // cells every body row has.
            TableRow tableRow = new TableRow();
            tableRow.CssClass = "DataListTitle";
            tableRow.Height = new Unit("28px");
            
            TableCell tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("25px");
            // Each title comes from HRResource by key, with the Chinese text passed alongside the
            // key.
            tableCell.Text = HRResource.GetResource("序号", "009020034548");
            tableCell.Wrap = false;
            tableCell.HorizontalAlign = HorizontalAlign.Center;
            tableRow.Cells.Add(tableCell);

            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("120px");
            tableCell.Text = HRResource.GetResource("字段名称", "009020036371");
            tableCell.Wrap = false;
            tableCell.HorizontalAlign = HorizontalAlign.Center;

            tableRow.Cells.Add(tableCell);

            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.Text = HRResource.GetResource("预警值字段", "009020036372");
            tableCell.Wrap = false;
            tableCell.HorizontalAlign = HorizontalAlign.Center;
            tableRow.Cells.Add(tableCell);

            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.Text = HRResource.GetResource("关联字段", "009020036373");
            tableCell.Wrap = false;
            tableCell.HorizontalAlign = HorizontalAlign.Center;
            tableRow.Cells.Add(tableCell);

            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.Text = HRResource.GetResource("显示字段", "009020036374");
            tableCell.Wrap = false;
            tableCell.HorizontalAlign = HorizontalAlign.Center;
            tableRow.Cells.Add(tableCell);

            // Zero-width cell hidden with display:none. It keeps the header at six cells to match
            // the hidden data-type cell at the end of each body row.
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("0px");
            tableCell.Width = new Unit("0px");
            tableCell.Style.Add("display", "none");
            tableCell.Wrap = false;
            // Fixed id "headtable", the only header cell given an id.
            tableCell.ID = "headtable";
            tableCell.HorizontalAlign = HorizontalAlign.Center;
            tableRow.Cells.Add(tableCell);

            // The header row goes into tableHeader, not myTable, so body rows added later never
            // mix with it.
            this.tableHeader.Rows.Add(tableRow);
        }

        /// <summary>
        /// 增加记录
        /// </summary>
        private void BuildChildControls()
        {
            //获取字段信息
            PreviseRuleCustom customProject = new PreviseRuleCustom();
            // XML field list from InitFields. It stays empty unless both ids pass the checks
            // below.
            string strFields = "";
            // Set only after InitFields has been called. When it stays false, the method returns
            // before any fixed or field rows exist, leaving only the header.
            bool hasFields = false;
            if (hdTableId.Value != null && hdTableId.Value != string.Empty)
            {
                string tbid = hdTableId.Value;
                // A table id equal to Guid.Empty's default string is treated as no table, so
                // InitFields is not called.
                if (tbid != Guid.Empty.ToString())
                {
                    if (hdCategoryId.Value != null && hdCategoryId.Value != string.Empty)
                    {
                        string cgId = hdCategoryId.Value;
                        // The same rule applies to the category id: both must be present and not
                        // Guid.Empty's string form.
                        if (cgId != Guid.Empty.ToString())
                        {
                            // InitFields returns XML read below as Root/Item elements. Each item
                            // may carry "selected" and "type" attributes and has child elements in
                            // this order: field id, field name, data type, primary-key flag.
                            strFields = customProject.InitFields(new Guid(this.hdTableId.Value), new Guid(this.hdCategoryId.Value));
                            hasFields = true;
                        }
                    }
                }
            }
            if (!hasFields)
            {
                // Returning here also skips SetProjectXml, so hdSelect keeps whatever value it
                // already had.
                return;
            }
            //读取序列化项目字段
            XmlDocument xmldoc = new XmlDocument();
            // With the resolver cleared, LoadXml resolves no external DTDs or entities referenced
            // by the field XML.
            xmldoc.XmlResolver = null;
            // Throws XmlException if InitFields returns malformed or empty text.
            xmldoc.LoadXml(strFields);
            // XPath is case-sensitive, so this list must use Root and Item, while hdSelect is
            // searched with lowercase root and item.
            XmlNodeList xmlNodelist = xmldoc.SelectNodes("//Root/Item");
            
            // The field count sets the display-column width for both fixed and field rows: more
            // than 8 fields gives 47px, otherwise 60px. For example, 9 fields give 47px and 8
            // fields give 60px.
            int fieldCount = xmlNodelist.Count;
            //初始化固定列
            this.Init_FixedCols(fieldCount);

            // Collects one item element per field marked selected, in field order. SetProjectXml
            // wraps them after the fixed items.
            StringBuilder strXML = new StringBuilder();
            for (int i = 0; i < xmlNodelist.Count; i++)
            {
                XmlNode xmlnode = xmlNodelist.Item(i);
                // An item with no child elements returns from the whole method. Items after it get
                // no row, and SetProjectXml is not called, so hdSelect is not written.
                if (xmlnode.ChildNodes.Count <= 0)
                {
                    return;
                }

                //是否选中
                string isSelect = "";
                // "selected" is compared later with "true" after trimming and lower-casing; a
                // missing attribute leaves the empty string.
                if (xmlnode != null && xmlnode.Attributes["selected"] != null)
                {
                    isSelect = xmlnode.Attributes["selected"].Value.Trim();
                }

                // fieldtype (lower-case t) is the item's "type" attribute, used as the relation
                // type code. fieldType further down is the third child element, the column's data
                // type. Each item must have at least four child elements for the index reads
                // below.
                string fieldtype = "";
                if (xmlnode != null && xmlnode.Attributes["type"] != null)
                {
                    fieldtype = xmlnode.Attributes["type"].Value.Trim();
                }

                //字段ID
                string fieldId = xmlnode.ChildNodes[0].InnerText;
                //字段名称
                string fieldName = xmlnode.ChildNodes[1].InnerText;
                //字段类型
                string fieldType = xmlnode.ChildNodes[2].InnerText;
                //是否为主键
                string fieldIsPrimaryKey = xmlnode.ChildNodes[3].InnerText;

                //1.构造表格行
                TableRow tableRow = new TableRow();

                // 构造序列号列
                TableCell tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("1px");
                tableCell.Width = new Unit("25px");
                tableCell.HorizontalAlign = HorizontalAlign.Left;
                // Field rows are numbered from 6 because the five fixed rows take 1 to 5. For
                // example, the first item (i = 0) shows "6" and the third shows "8".
                tableCell.Text = (i + 6).ToString();
                tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
                tableCell.Wrap = false;
                tableCell.Height = new Unit(19);
                tableRow.Cells.Add(tableCell);
                tableCell = null;
                //2.构造字段名称列
                tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("1px");
                tableCell.Width = new Unit("120px");
                tableCell.HorizontalAlign = HorizontalAlign.Left;
                // The field name goes into the cell's Text as it came from the XML.
                tableCell.Text = fieldName;
                tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
                tableCell.Wrap = false;
                tableCell.Height = new Unit(19);
                tableRow.Cells.Add(tableCell);
                tableCell = null;

                //3.构造预警值列
                tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("1px");
                tableCell.Width = new Unit("60px");
                tableCell.HorizontalAlign = HorizontalAlign.Left;
                tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
                tableCell.Height = new Unit(19);
                tableCell.Wrap = false;

                //3.1构造RadioButton控件
                RadioButton rdb = new RadioButton();
                // The control id is the field id plus "_Where". For a field id F, the radio is
                // "F_Where" and its click calls onWhereRadioButtonChange('F_Where','F'), passing
                // both the control id and the bare field id.
                rdb.ID = fieldId + "_Where";
                rdb.Attributes.Add("onclick", "onWhereRadioButtonChange('" + fieldId + "_Where','" + fieldId + "');");

                //根据数据类型设置是否可用
                if (hdPreviseType.Value == "int")
                {
                    // For the "int" warning type, every numeric field is enabled and checked, and
                    // hdWhere is overwritten each time. With numeric fields at rows 6 and 8,
                    // hdWhere ends holding the row-8 field's id.
                    if (fieldType.ToLower().Trim() == "int" || fieldType.ToLower().Trim() == "float" || fieldType.ToLower().Trim() == "decimal" || fieldType.ToLower().Trim() == "real")
                    {
                        rdb.Enabled = true;
                        rdb.Checked = true;
                        this.hdWhere.Value = fieldId;
                    }
                    else
                    {
                        rdb.Enabled = false;
                    }
                }
                else if (fieldType.ToLower().Trim() == "datetime")
                {
                    // For any non-"int" warning type only datetime fields qualify. As in the
                    // numeric case, each one is checked and the last one's id stays in hdWhere.
                    rdb.Enabled = true;
                    rdb.Checked = true;
                    this.hdWhere.Value = fieldId;
                }
                else
                {
                    rdb.Enabled = false;
                }
                // All warning-value radios, including the disabled ones in the fixed rows, share
                // the group name rbnWhere.
                rdb.GroupName = "rbnWhere";
                tableCell.Controls.Add(rdb);
                tableRow.Cells.Add(tableCell);
                tableCell = null;

                //4.构造关联字段列
                tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("1px");
                tableCell.Width = new Unit("60px");
                tableCell.HorizontalAlign = HorizontalAlign.Left;
                tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
                tableCell.Height = new Unit(19);
                tableCell.Wrap = false;

                //4.1构造RadioButton控件
                RadioButton rdbRelation = new RadioButton();
                rdbRelation.ID = fieldId + "_Relation";
                rdbRelation.Attributes.Add("onclick", "onRelationRadioButtonChange('" + fieldId + "_Relation','" + fieldId + "');");

                // Only uniqueidentifier columns can be chosen as the relation field. Other types
                // get a disabled radio.
                if (fieldType.ToLower().Trim() == "uniqueidentifier")
                {
                    rdbRelation.Enabled = true;
                }
                else
                {
                    rdbRelation.Enabled = false;
                }
                //增加关联字段时还要对参数进行判断是否存在此属性，及类型
                if (fieldtype != null && fieldtype != "")
                {
                    // The relation radio is checked whenever the item has a non-empty type
                    // attribute, whatever its Enabled state. hdRelation takes that field's id, and
                    // a later such item replaces it.
                    rdbRelation.Checked = true;
                    this.hdRelation.Value = fieldId;
                    // Type codes "0" to "3" each write a matching parent.SetRelationType call into
                    // ltscript. Any other code leaves ltscript unchanged. Because each match
                    // overwrites the text, the last item with a listed code decides the script.
                    switch (fieldtype)
                    {
                        case "0":
                            ltscript.Text = "parent.SetRelationType('0');";
                            break;
                        case "1":
                            ltscript.Text = "parent.SetRelationType('1');";
                            break;
                        case "2":
                            ltscript.Text = "parent.SetRelationType('2');";
                            break;
                        case "3":
                            ltscript.Text = "parent.SetRelationType('3');";
                            break;

                    }
                }
                else
                {
                    rdbRelation.Checked = false;
                }

                rdbRelation.GroupName = "rbnRelation";
                tableCell.Controls.Add(rdbRelation);
                tableRow.Cells.Add(tableCell);
                tableCell = null;

                //5.构造显示字段列
                tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("1px");
                // Same width rule as Init_FixedCols, so fixed and field rows use the same
                // display-column width.
                if (fieldCount > 8)
                {
                    tableCell.Width = new Unit("47px");
                }
                else
                {
                    tableCell.Width = new Unit("60px");
                }
                tableCell.HorizontalAlign = HorizontalAlign.Left;
                tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
                tableCell.Height = new Unit(19);
                tableCell.Wrap = false;

                CheckBox cheSelect = new CheckBox();
                cheSelect.ID = fieldId + "_Select";
                cheSelect.Attributes.Add("onclick", "onSelectCheckBoxChange('" + fieldId + "_Select','" + fieldId + "');");
                //是否选中
                if (isSelect != null && isSelect != "" && isSelect.ToLower().Trim() == "true")
                {
                    cheSelect.Checked = true;
                    if (strXML.ToString() == "")
                    {
                        // Appends one item element. For table id T and field id F it adds
                        // <item><tableid>T</tableid><fieldid>F</fieldid></item>, giving the same
                        // item shape that Init_FixedCols and BuildChildControl read.
                        strXML.Append("<item>" + "<tableid>" + this.hdTableId.Value + "</tableid>" + "<fieldid>" + fieldId + "</fieldid>" + "</item>");
                    }
                    else
                    {
                        strXML.Append("<item>" + "<tableid>" + this.hdTableId.Value + "</tableid>" + "<fieldid>" + fieldId + "</fieldid>" + "</item>");
                    }
                }
                else
                {
                    cheSelect.Checked = false;
                }

                // For uniqueidentifier columns, a primary-key flag of exactly "0" disables the
                // display checkbox and any other flag enables it. Other data types keep the
                // checkbox's default enabled state.
                if (fieldType.ToLower().Trim() == "uniqueidentifier")
                {
                    if (fieldIsPrimaryKey == "0")
                    {
                        cheSelect.Enabled = false;
                    }
                    else
                    {
                        cheSelect.Enabled = true;
                    }
                }

                // The checkbox keeps the Checked value from above even when disabled.
                tableCell.Controls.Add(cheSelect);
                tableRow.Cells.Add(tableCell);

                // Hidden sixth cell whose id is the field's data type text, for example
                // "datetime". It carries the type in the row without showing it.
                tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("0px");
                tableCell.Width = new Unit("0px");
                tableCell.Wrap = false;
                tableCell.Style.Add("display", "none");
                tableCell.ID = fieldType;
                tableCell.HorizontalAlign = HorizontalAlign.Center;
                tableRow.Cells.Add(tableCell);

                //7.添加行到表格
                this.myTable.Controls.Add(tableRow);

            }
            // Runs only when the loop finishes without the early return. It overwrites hdSelect
            // with the fixed items followed by the selected fields' items.
            this.SetProjectXml(strXML.ToString());
        }
        /// <summary>
        /// 初始化固定字段
        /// </summary>
        /// <param name="fieldCount">字段数</param>
        private void Init_FixedCols(int fieldCount)
        {
            //1.构造表格行
            TableRow tableRow = new TableRow();
            //构造序列号列
            TableCell tableCell = new TableCell();

            // Display flags for the five fixed rows. They are read only in edit mode, where they
            // come from the saved hdSelect XML.
            bool employeeNameIsSelected = false;//职员选择状态
            bool unitNameIsSelected = false;//组织单元选择状态
            bool positionNameIsSelcted = false;//职位选择状态
            bool empcodeIsSeleted = false;//编号选择状态
            bool unitFullNameIsSelected = false;//组织单元全称选择状态

            // In edit mode the saved selection is parsed to find which fixed fields were
            // displayed. In add mode the flags stay false and the defaults below apply.
            if (RuleId != Guid.Empty)
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                // Throws XmlException if hdSelect is empty or not well-formed XML.
                xmldoc.LoadXml(this.hdSelect.Value);
                // Lowercase root/item, matching what SetProjectXml writes.
                XmlNodeList xmlNodelist = xmldoc.SelectNodes("//root/item");
                for (int i = 0; i < xmlNodelist.Count; i++)
                {
                    XmlNode xmlnode = xmlNodelist.Item(i);
                    // The second child element of each item is its field id. Each item must have
                    // at least two children, and only exact lowercase matches of the five names
                    // written by SetProjectXml set a flag.
                    if (xmlnode.ChildNodes[1].InnerText == "employeename")
                    {
                        employeeNameIsSelected = true;
                    }
                    else if (xmlnode.ChildNodes[1].InnerText == "unitname")
                    {
                        unitNameIsSelected = true;
                    }
                    else if (xmlnode.ChildNodes[1].InnerText == "positionname")
                    {
                        positionNameIsSelcted = true;
                    }
                    else if (xmlnode.ChildNodes[1].InnerText == "empcode")
                    {
                        empcodeIsSeleted = true;
                    }
                    else if (xmlnode.ChildNodes[1].InnerText == "unitfullname")
                    {
                        unitFullNameIsSelected = true;
                    }
                }
            }
            
            // Row 1: employee code.
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("25px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.Text = "1";
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Wrap = false;
            tableCell.Height = new Unit(19);
            tableRow.Cells.Add(tableCell);
            tableCell = null;
            //2.构造字段名称列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("120px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.Text = HRResource.GetResource("职员代码", "009020035605");
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Wrap = false;
            tableCell.Height = new Unit(19);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //3.构造预警值列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            //3.1构造RadioButton控件
            RadioButton rdb = new RadioButton();
            rdb.ID = "EmployeeCode_Where";
            // Fixed rows can never be the warning-value or relation field, so their radios are
            // always disabled. They still share the rbnWhere and rbnRelation groups with the field
            // rows.
            rdb.Enabled = false;
            rdb.GroupName = "rbnWhere";
            tableCell.Controls.Add(rdb);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //4.构造关联字段列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            //4.1构造RadioButton控件
            RadioButton rdbRelation = new RadioButton();
            rdbRelation.ID = "EmployeeCode_Relation";
            rdbRelation.Enabled = false;
            
            rdbRelation.GroupName = "rbnRelation";
            tableCell.Controls.Add(rdbRelation);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //5.构造显示字段列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            // The same more-than-8 rule as for field rows decides this width, replacing the 60px
            // set just above.
            if (fieldCount > 8)
            {
                tableCell.Width = new Unit("47px");
            }
            else
            {
                tableCell.Width = new Unit("60px");
            }
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            CheckBox cheSelect = new CheckBox();
            cheSelect.ID = "EmployeeCode_Select";
            // Add-mode defaults: employee code unchecked, employee, organization unit and position
            // checked, organization unit full name unchecked. Edit mode uses the flags read from
            // hdSelect.
            if (RuleId != Guid.Empty)
            {
                cheSelect.Checked = empcodeIsSeleted;
            }
            else
            {
                cheSelect.Checked = false;
            }
            tableCell.Controls.Add(cheSelect);
            tableRow.Cells.Add(tableCell);

            // Hidden sixth cell so fixed rows match the six-cell layout. Unlike field rows, it
            // gets no data-type id.
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("0px");
            tableCell.Width = new Unit("0px");
            tableCell.Style.Add("display", "none");
            tableCell.Wrap = false;
            tableCell.HorizontalAlign = HorizontalAlign.Center;
            tableRow.Cells.Add(tableCell);

            //7.添加行到表格
            this.myTable.Controls.Add(tableRow);

            //第2行
            //1.构造表格行
            tableRow = new TableRow();
            //构造序列号列
            tableCell = new TableCell();
            // Row 2: employee name. It is checked by default in add mode.
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("25px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.Text = "2";
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Wrap = false;
            tableCell.Height = new Unit(19);
            tableRow.Cells.Add(tableCell);
            tableCell = null;
            //2.构造字段名称列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("120px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.Text = HRResource.GetResource("职员", "009020036015");
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Wrap = false;
            tableCell.Height = new Unit(19);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //3.构造预警值列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            //3.1构造RadioButton控件
            rdb = new RadioButton();
            rdb.ID = "EmployeeName_Where";
            rdb.Enabled = false;
            rdb.GroupName = "rbnWhere";
            tableCell.Controls.Add(rdb);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //4.构造关联字段列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            //4.1构造RadioButton控件
            rdbRelation = new RadioButton();
            rdbRelation.ID = "EmployeeName_Relation";
            rdbRelation.Enabled = false;

            rdbRelation.GroupName = "rbnRelation";
            tableCell.Controls.Add(rdbRelation);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //5.构造显示字段列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            if (fieldCount > 8)
            {
                tableCell.Width = new Unit("47px");
            }
            else
            {
                tableCell.Width = new Unit("60px");
            }
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            // In edit mode checked only if "employeename" appears in the saved selection.
            cheSelect = new CheckBox();
            cheSelect.ID = "EmployeeName_Select";
            if (RuleId != Guid.Empty)
            {
                cheSelect.Checked = employeeNameIsSelected;
            }
            else
            {
                cheSelect.Checked = true;
            }
            tableCell.Controls.Add(cheSelect);
            tableRow.Cells.Add(tableCell);

            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("0px");
            tableCell.Width = new Unit("0px");
            tableCell.Style.Add("display", "none");
            tableCell.Wrap = false;
            tableCell.HorizontalAlign = HorizontalAlign.Center;
            tableRow.Cells.Add(tableCell);

            //7.添加行到表格
            this.myTable.Controls.Add(tableRow);

            //第3行
            //1.构造表格行
            tableRow = new TableRow();
            //构造序列号列
            tableCell = new TableCell();
            // Row 3: organization unit. It is checked by default in add mode.
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("25px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.Text = "3";
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Wrap = false;
            tableCell.Height = new Unit(19);
            tableRow.Cells.Add(tableCell);
            tableCell = null;
            //2.构造字段名称列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("120px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.Text = HRResource.GetResource("组织单元", "009020035959");
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Wrap = false;
            tableCell.Height = new Unit(19);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //3.构造预警值列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            //3.1构造RadioButton控件
            rdb = new RadioButton();
            rdb.ID = "UnitName_Where";
            rdb.Enabled = false;
            rdb.GroupName = "rbnWhere";
            tableCell.Controls.Add(rdb);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //4.构造关联字段列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            //4.1构造RadioButton控件
            rdbRelation = new RadioButton();
            rdbRelation.ID = "UnitName_Relation";
            rdbRelation.Enabled = false;
            
            rdbRelation.GroupName = "rbnRelation";
            tableCell.Controls.Add(rdbRelation);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //5.构造显示字段列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            if (fieldCount > 8)
            {
                tableCell.Width = new Unit("47px");
            }
            else
            {
                tableCell.Width = new Unit("60px");
            }
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            // In edit mode checked only if "unitname" appears in the saved selection.
            cheSelect = new CheckBox();
            cheSelect.ID = "UnitName_Select";
            if (RuleId != Guid.Empty)
            {
                cheSelect.Checked = unitNameIsSelected;
            }
            else
            {
                cheSelect.Checked = true;
            }
            tableCell.Controls.Add(cheSelect);
            tableRow.Cells.Add(tableCell);

            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("0px");
            tableCell.Width = new Unit("0px");
            tableCell.Wrap = false;
            tableCell.Style.Add("display", "none");
            tableCell.HorizontalAlign = HorizontalAlign.Center;
            tableRow.Cells.Add(tableCell);

            //7.添加行到表格
            this.myTable.Controls.Add(tableRow);

            //第4行
            //1.构造表格行
            tableRow = new TableRow();
            //构造序列号列
            tableCell = new TableCell();
            // Row 4: position. It is checked by default in add mode.
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("25px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.Text = "4";
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Wrap = false;
            tableCell.Height = new Unit(19);
            tableRow.Cells.Add(tableCell);
            tableCell = null;
            //2.构造字段名称列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("120px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.Text = HRResource.GetResource("职位", "009020033846");
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Wrap = false;
            tableCell.Height = new Unit(19);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //3.构造预警值列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            //3.1构造RadioButton控件
            rdb = new RadioButton();
            rdb.ID = "PositionName_Where";
            rdb.Enabled = false;
            rdb.GroupName = "rbnWhere";
            tableCell.Controls.Add(rdb);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //4.构造关联字段列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            //4.1构造RadioButton控件
            rdbRelation = new RadioButton();
            rdbRelation.ID = "PositionName_Relation";
            rdbRelation.Enabled = false;
           
            rdbRelation.GroupName = "rbnRelation";
            tableCell.Controls.Add(rdbRelation);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //5.构造显示字段列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            if (fieldCount > 8)
            {
                tableCell.Width = new Unit("47px");
            }
            else
            {
                tableCell.Width = new Unit("60px");
            }
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            // In edit mode checked only if "positionname" appears in the saved selection.
            cheSelect = new CheckBox();
            cheSelect.ID = "PositionName_Select";
            if (RuleId != Guid.Empty)
            {
                cheSelect.Checked = positionNameIsSelcted;
            }
            else
            {
                cheSelect.Checked = true;
            }
            tableCell.Controls.Add(cheSelect);
            tableRow.Cells.Add(tableCell);

            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("0px");
            tableCell.Width = new Unit("0px");
            tableCell.Wrap = false;
            tableCell.Style.Add("display", "none");
            tableCell.HorizontalAlign = HorizontalAlign.Center;
            tableRow.Cells.Add(tableCell);

            //7.添加行到表格
            this.myTable.Controls.Add(tableRow);

            //第5行
            //1.构造表格行
            tableRow = new TableRow();
            //构造序列号列
            tableCell = new TableCell();
            // Row 5: organization unit full name. It is unchecked by default in add mode.
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("25px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.Text = "5";
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Wrap = false;
            tableCell.Height = new Unit(19);
            tableRow.Cells.Add(tableCell);
            tableCell = null;
            //2.构造字段名称列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("120px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.Text = HRResource.GetResource("组织单元全称", "009019028239");
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Wrap = false;
            tableCell.Height = new Unit(19);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //3.构造预警值列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            //3.1构造RadioButton控件
            rdb = new RadioButton();
            rdb.ID = "UnitFullName_Where";
            rdb.Enabled = false;
            rdb.GroupName = "rbnWhere";
            tableCell.Controls.Add(rdb);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //4.构造关联字段列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            tableCell.Width = new Unit("60px");
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            //4.1构造RadioButton控件
            rdbRelation = new RadioButton();
            rdbRelation.ID = "UnitFullName_Relation";
            rdbRelation.Enabled = false;
            
            rdbRelation.GroupName = "rbnRelation";
            tableCell.Controls.Add(rdbRelation);
            tableRow.Cells.Add(tableCell);
            tableCell = null;

            //5.构造显示字段列
            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("1px");
            if (fieldCount > 8)
            {
                tableCell.Width = new Unit("47px");
            }
            else
            {
                tableCell.Width = new Unit("60px");
            }
            tableCell.HorizontalAlign = HorizontalAlign.Left;
            tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
            tableCell.Height = new Unit(19);
            tableCell.Wrap = false;

            // In edit mode checked only if "unitfullname" appears in the saved selection.
            cheSelect = new CheckBox();
            cheSelect.ID = "UnitFullName_Select";
            if (RuleId != Guid.Empty)
            {
                cheSelect.Checked = unitFullNameIsSelected;
            }
            else
            {
                cheSelect.Checked = false;
            }
            tableCell.Controls.Add(cheSelect);
            tableRow.Cells.Add(tableCell);

            tableCell = new TableCell();
            tableCell.BorderWidth = new Unit("0px");
            tableCell.Width = new Unit("0px");
            tableCell.Wrap = false;
            tableCell.Style.Add("display", "none");
            tableCell.HorizontalAlign = HorizontalAlign.Center;
            tableRow.Cells.Add(tableCell);

            //7.添加行到表格
            this.myTable.Controls.Add(tableRow);

        }

        /// <summary>
        /// 根据ID修改表格信息
        /// </summary>
        private void BuildChildControl(Guid tableID)
        {
            //查找表所有字段
            TableFactory tFactory = new TableFactory();
            // The field list comes from the table's definition rather than from XML. Each row must
            // supply id, Name, dataType and RefFieldID columns.
            DataTable dtFields = tFactory.GetTableFields(tableID);

            // A null result leaves only the header. An empty table still gets the five fixed rows
            // from Init_FixedCols and no field rows.
            if (dtFields == null)
            {
                return;
            }
            //初始化固定列
            this.Init_FixedCols(dtFields.Rows.Count);

            // Used for the same more-than-8 display-column width rule as in add mode.
            int fieldCount = dtFields.Rows.Count;

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            // The saved selection is parsed once here and scanned again for every field's checkbox
            // below.
            xmldoc.LoadXml(this.hdSelect.Value);
            XmlNodeList xmlNodelist = xmldoc.SelectNodes("//root/item");


            // Separate counter because foreach has no index. It numbers field rows from 6 onward.
            int counter = 0;
            foreach (DataRow dr in dtFields.Rows)
            {
                string fieldId = dr["id"].ToString().Trim();
                string fieldName = dr["Name"].ToString().Trim();
                string fieldType = dr["dataType"].ToString().Trim();
                // A field counts as a reference when RefFieldID is non-empty after trimming. A
                // DBNull value turns into an empty string and so gives false.
                bool isRef = false;
                if (dr["RefFieldID"] != null && dr["RefFieldID"].ToString().Trim() != string.Empty)
                {
                    isRef = true;
                }

                //1.构造表格行
                TableRow tableRow = new TableRow();

                // 构造序列号列
                TableCell tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("1px");
                tableCell.Width = new Unit("25px");
                tableCell.HorizontalAlign = HorizontalAlign.Left;
                // The first field shows 6, the next 7, and so on, after the five fixed rows.
                tableCell.Text = (counter + 6).ToString();
                counter++;
                tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
                tableCell.Wrap = false;
                tableCell.Height = new Unit(19);
                tableRow.Cells.Add(tableCell);
                tableCell = null;
                //2.构造字段名称列
                tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("1px");
                tableCell.Width = new Unit("120px");
                tableCell.HorizontalAlign = HorizontalAlign.Left;
                tableCell.Text = fieldName;
                tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
                tableCell.Wrap = false;
                tableCell.Height = new Unit(19);
                tableRow.Cells.Add(tableCell);
                tableCell = null;

                //3.构造预警值列
                tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("1px");
                tableCell.Width = new Unit("60px");
                tableCell.HorizontalAlign = HorizontalAlign.Left;
                tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
                tableCell.Height = new Unit(19);
                tableCell.Wrap = false;

                //3.1构造RadioButton控件
                RadioButton rdb = new RadioButton();
                rdb.ID = fieldId + "_Where";
                rdb.Attributes.Add("onclick", "onWhereRadioButtonChange('" + fieldId + "_Where','" + fieldId + "');");
                //根据已保存的预警值字段设置选中状态
                if (this.hdWhere.Value != string.Empty && (fieldId.ToString().ToUpper().IndexOf(this.hdWhere.Value.ToUpper()) != -1))
                {
                    rdb.Checked = true;
                    this.hdWhere.Value = fieldId;
                }
                else
                {
                    rdb.Checked = false;
                }
                //根据数据类型设置是否可用
                if (hdPreviseType.Value == "int")
                {
                    if (fieldType.ToLower().Trim() == "int" || fieldType.ToLower().Trim() == "float" || fieldType.ToLower().Trim() == "decimal" || fieldType.ToLower().Trim() == "real")
                    {
                        rdb.Enabled = true;
                    }
                    else
                    {
                        rdb.Enabled = false;
                    }
                }
                else if (fieldType.ToLower().Trim() == "datetime")
                {
                    rdb.Enabled = true;
                }
                else
                {
                    rdb.Enabled = false;
                }
                rdb.GroupName = "rbnWhere";
                tableCell.Controls.Add(rdb);
                tableRow.Cells.Add(tableCell);
                tableCell = null;

                //4.构造关联字段列
                tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("1px");
                tableCell.Width = new Unit("60px");
                tableCell.HorizontalAlign = HorizontalAlign.Left;
                tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
                tableCell.Height = new Unit(19);
                tableCell.Wrap = false;

                //4.1构造RadioButton控件
                RadioButton rdbRelation = new RadioButton();
                rdbRelation.ID = fieldId + "_Relation";
                rdbRelation.Attributes.Add("onclick", "onRelationRadioButtonChange('" + fieldId + "_Relation','" + fieldId + "');");

                // Only uniqueidentifier columns can be chosen as the relation field, as in add
                // mode.
                if (fieldType.ToLower().Trim() == "uniqueidentifier")
                {
                    rdbRelation.Enabled = true;
                }
                else
                {
                    rdbRelation.Enabled = false;
                }

                // Containment match on the saved relation id, ignoring case, as for hdWhere. On a
                // match hdRelation is replaced with the matched field's full id.
                if (this.hdRelation.Value != string.Empty && fieldId.ToString().ToUpper().IndexOf(this.hdRelation.Value.ToUpper()) != -1)
                {
                    rdbRelation.Checked = true;
                    this.hdRelation.Value = fieldId;
                }
                else
                {
                    rdbRelation.Checked = false;
                }

                rdbRelation.GroupName = "rbnRelation";
                tableCell.Controls.Add(rdbRelation);
                tableRow.Cells.Add(tableCell);
                tableCell = null;

                //5.构造显示字段列
                tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("1px");
                if (fieldCount > 8)
                {
                    tableCell.Width = new Unit("47px");
                }
                else
                {
                    tableCell.Width = new Unit("60px");
                }
                tableCell.HorizontalAlign = HorizontalAlign.Left;
                tableCell.BackColor = System.Drawing.Color.FromName("#dfe3e6");
                tableCell.Height = new Unit(19);
                tableCell.Wrap = false;

                CheckBox cheSelect = new CheckBox();
                cheSelect.ID = fieldId + "_Select";
                cheSelect.Attributes.Add("onclick", "onSelectCheckBoxChange('" + fieldId + "_Select','" + fieldId + "');");
                //是否选中
                cheSelect.Checked = false;
                for (int i = 0; i < xmlNodelist.Count; i++)
                {
                    XmlNode xmlnode = xmlNodelist.Item(i);
                    // Each saved item needs at least two child elements, since the field id is
                    // read from the second one.
                    if (xmlnode.ChildNodes.Count > 0 && fieldId.ToString().ToUpper().IndexOf(xmlnode.ChildNodes[1].InnerText.ToUpper()) != -1)
                    {
                        cheSelect.Checked = true;
                    }
                }

                // A uniqueidentifier column's display checkbox is enabled only when it references
                // another field (non-empty RefFieldID). Other types keep the default enabled
                // state.
                if (fieldType.ToLower().Trim() == "uniqueidentifier")
                {
                    if (!isRef)
                    {
                        cheSelect.Enabled = false;
                    }
                    else
                    {
                        cheSelect.Enabled = true;
                    }
                }

                tableCell.Controls.Add(cheSelect);
                tableRow.Cells.Add(tableCell);

                tableCell = new TableCell();
                tableCell.BorderWidth = new Unit("0px");
                tableCell.Width = new Unit("0px");
                tableCell.Wrap = false;
                tableCell.Style.Add("display", "none");
                // Hidden cell carrying the data type as its id, as in add mode.
                tableCell.ID = fieldType;
                tableCell.HorizontalAlign = HorizontalAlign.Center;
                tableRow.Cells.Add(tableCell);

                //7.添加行到表格
                this.myTable.Controls.Add(tableRow);
            }
        }

        /// <summary>
        /// 设置投影字段XML值，记录选择字段
        /// </summary>
        private void SetProjectXml(string projectXml)
        {
            // Builds the document that Init_FixedCols and BuildChildControl parse: a root element
            // whose items each hold a tableid and a fieldid.
            StringBuilder strProject = new StringBuilder();
            strProject.Append("<root>");
            // The five fixed items always lead, with table id "v_report_relation" and the same
            // lowercase field ids Init_FixedCols looks for. For example, an empty projectXml still
            // yields a root with exactly these five items.
            strProject.Append("<item>" + "<tableid>" + "v_report_relation" + "</tableid>" + "<fieldid>" + "empcode" + "</fieldid>" + "</item>");
            strProject.Append("<item>" + "<tableid>" + "v_report_relation" + "</tableid>" + "<fieldid>" + "employeename" + "</fieldid>" + "</item>");
            strProject.Append("<item>" + "<tableid>" + "v_report_relation" + "</tableid>" + "<fieldid>" + "unitname" + "</fieldid>" + "</item>");
            strProject.Append("<item>" + "<tableid>" + "v_report_relation" + "</tableid>" + "<fieldid>" + "positionname" + "</fieldid>" + "</item>");
            strProject.Append("<item>" + "<tableid>" + "v_report_relation" + "</tableid>" + "<fieldid>" + "unitfullname" + "</fieldid>" + "</item>");
            // Appended as raw markup, so projectXml must already be a sequence of complete item
            // elements.
            strProject.Append(projectXml);
            strProject.Append("</root>");
            // Replaces any earlier hdSelect value.
            this.hdSelect.Value = strProject.ToString();
        }
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Wires Page_Load to Load before base.OnInit runs, so the handler is attached when the
        /// page later raises Load.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

    }
}
