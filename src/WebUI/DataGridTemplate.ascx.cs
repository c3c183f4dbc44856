/*
 * Provides a paged, sortable grid user control. The host sets a DataTable through DataSouce and a
 * key column through DataKeyField, and BindGrid sorts, pages, binds and labels the rows. The pager
 * buttons and the go-to box start from the 1-based page number shown in ltPageIndex, convert it to
 * the grid's 0-based CurrentPageIndex, clamp it and rebind. The sort column and direction live in
 * ViewState so they survive postbacks, and client key handlers reach the browser as attributes on
 * the grid.
 */
namespace WebUI
{
    using Kingdee.ERP.Web.UI.WebControls;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    ///		DataGridTemplate 的摘要说明。
    /// </summary>
    public abstract class DataGridTemplate : System.Web.UI.UserControl
    {
        /// <summary>
        /// Backing field of ClientDeleteEvent. A null value reads back as an empty string.
        /// </summary>
        private string m_deleteEventString;

        //为保证兼容性，保留相似命名的变量
        public System.Data.DataTable m_dataTable;
        //建议将此控件的id固定为dgItemList
        public System.Web.UI.WebControls.DataGrid dgItemList;
        protected System.Web.UI.WebControls.LinkButton lbRefresh;
        protected System.Web.UI.WebControls.LinkButton lbFirstPage;
        protected System.Web.UI.WebControls.LinkButton lbPrePage;
        protected System.Web.UI.WebControls.LinkButton lbNextPage;
        protected System.Web.UI.WebControls.LinkButton lbEndPage;
        protected System.Web.UI.WebControls.Literal ltPageIndex;		//当前页 1开始
        protected System.Web.UI.WebControls.Literal ltPageCount;	//最大页
        protected System.Web.UI.WebControls.Literal ltItemCount;		//记录总数
        protected System.Web.UI.WebControls.TextBox txtPageSize;		//单页大小
        protected System.Web.UI.WebControls.TextBox txtPageIndex;
        protected System.Web.UI.WebControls.TextBox txtMaxiReturn;	//最大返回记录数
        protected System.Web.UI.WebControls.ImageButton btGoToPage;

        //数据存放变量
        private System.Data.DataTable __datasource;

        //客户端事件响应函数
        public string OnSelectFunction; //客户端单元格被选择时响应的客户端脚本
        public string OnDeleteFunction; //客户端Delete按键被按下时对应的客户端脚本

        //dataSource的主键字段
        public string DataKeyField;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!(IsPostBack))
            {
                // Defaults to 500 unless a MaxReturn request parameter is given.
                if (Request.Params["MaxReturn"] == null)
                {
                    txtMaxiReturn.Text = "500";
                }
                else
                {
                    this.txtMaxiReturn.Text = Request.Params["MaxReturn"];
                }
                this.txtPageIndex.Text = "1";



                dgItemList.AllowPaging = true;
                // The built-in pager is hidden, and the control's own buttons and literals handle
                // paging instead.
                dgItemList.PagerStyle.Visible = false;
                dgItemList.PageSize = 10;
                dgItemList.CssClass = "solidborder datalist content  ";
                dgItemList.BorderColor = Color.FromName("#BFBFBF");
                dgItemList.HeaderStyle.CssClass = "DataListTitle";
                //不设置为0时._disp2_block将在firefox中多出1px的像素
                dgItemList.CellPadding = 0;
                dgItemList.CellSpacing = 1;

                //设置变量的内容
                dgItemList.Attributes.Add("onpageupkeydown", "OnPrepageFunction();");
                dgItemList.Attributes.Add("onpagedownkeydown", "OnNextpageFunction();");
                // Page_PreRender can overwrite this attribute with ClientDeleteEvent when that is
                // non-empty.
                dgItemList.Attributes.Add("ondeletekeydown", this.OnDeleteFunction);
                dgItemList.Attributes.Add("onrowselected", this.OnSelectFunction);

                // Seeds the size box with 10 so BindGrid reads the same size back.
                txtPageSize.Text = this.dgItemList.PageSize.ToString();
                // BindGrid needs the table already given through DataSouce. This first bind
                // happens only on the first load; postbacks rebind from the handlers.
                BindGrid();
            }
        }

        public System.Data.DataTable DataSouce
        {
            get
            {
                // Returns what the grid was last bound to, not the value just set. It stays null
                // until BindGrid runs.
                if (dgItemList.DataSource != null)
                    return (System.Data.DataTable)dgItemList.DataSource;
                return null;
            }
            set
            {
                __datasource = value;
            }
        }

        public void BindGrid()
        {
            dgItemList.DataKeyField = this.DataKeyField;

            int pageSize;
            int pageCount;
            try
            {
                // Non-numeric text falls back to the grid's current PageSize, and "0" or a
                // negative number becomes 1.
                pageSize = int.Parse(txtPageSize.Text);//每页的记录数		
                if (pageSize < 1)
                {
                    pageSize = 1;

                }
            }
            catch
            {
                pageSize = dgItemList.PageSize;
            }

            dgItemList.PageSize = pageSize;
            Pair sortExpress = (Pair)this.ViewState["dgSortExpress"];
            if (sortExpress != null)
            {
                // Sorting goes through DefaultView, for example "Name DESC", from the pair saved
                // by dgItemList_OnSort.
                __datasource.DefaultView.Sort = sortExpress.First.ToString() + " " + sortExpress.Second.ToString();
            }
            dgItemList.DataSource = __datasource;
            // Last zero-based page index: 25 rows with size 10 gives 24 / 10 = 2, meaning pages 0
            // to 2. With no rows it is 0, and the clamp below is skipped.
            pageCount = (__datasource.Rows.Count - 1) / pageSize;

            if (dgItemList.CurrentPageIndex >= pageCount && __datasource.Rows.Count > 0)
            {
                //当记录数变化导致当前页数溢出时。
                dgItemList.CurrentPageIndex = pageCount;
            }

            dgItemList.DataBind();

            //设置行高、行主键和隔行颜色
            int rowIndex = 0;
            foreach (DataGridItem item in dgItemList.Items)
            {
                item.Height = new Unit("19px");
                // Each row's key is exposed as an itemid attribute. This requires DataKeyField to
                // name a column of the table.
                item.Attributes.Add("itemid", dgItemList.DataKeys[item.ItemIndex].ToString());
                // Odd row positions (the second, fourth and so on) get the alternate colour.
                if (rowIndex % 2 != 0)
                {
                    item.CssClass = "alterColor";
                }
                rowIndex++;
            }

            //显示页码关联信息
            ltItemCount.Text = __datasource.Rows.Count.ToString();
            ltPageCount.Text = dgItemList.PageCount.ToString();
            // The displayed page number is 1-based, and the other handlers read it back.
            ltPageIndex.Text = (dgItemList.CurrentPageIndex + 1).ToString();
            txtPageIndex.Text = ltPageIndex.Text;
            txtPageSize.Text = dgItemList.PageSize.ToString();
        }

        private void lbFirstPage_Click(object sender, System.EventArgs e)
        {
            //跳转至首页
            dgItemList.CurrentPageIndex = 0;
            // Resets the index to the first page and rebinds.
            this.txtPageIndex.Text = "1";
            BindGrid();
        }
        private void lbPrePage_Click(object sender, System.EventArgs e)
        {
            //跳转至上一页
            int iCurrentPageIndex;
            // The shown number is 1-based, so subtracting 2 gives the previous zero-based index.
            // Page 3 gives index 1 (page 2), and page 1 gives -1, clamped to 0.
            iCurrentPageIndex = int.Parse(ltPageIndex.Text);
            iCurrentPageIndex -= 2;

            if (iCurrentPageIndex < 0)
            {
                iCurrentPageIndex = 0;
            }

            dgItemList.CurrentPageIndex = iCurrentPageIndex;

            BindGrid();
        }
        public void lbNextPage_Click(object sender, System.EventArgs e)
        {
            //跳转至下一页
            int iCurrentPageIndex;
            // The 1-based number already equals the next zero-based index: shown page 2 gives
            // index 2, which is page 3. On the last page it is clamped to PageCount - 1.
            iCurrentPageIndex = int.Parse(ltPageIndex.Text);
            if (iCurrentPageIndex > dgItemList.PageCount - 1)
            {
                iCurrentPageIndex = dgItemList.PageCount - 1;
            }
            dgItemList.CurrentPageIndex = iCurrentPageIndex;
            BindGrid();
        }
        private void lbEndPage_Click(object sender, System.EventArgs e)
        {
            //跳转至末页
            dgItemList.CurrentPageIndex = dgItemList.PageCount - 1;
            BindGrid();
        }
        private void lbRefresh_Click(object sender, System.EventArgs e)
        {
            Refresh();
        }
        protected void Refresh()
        {
            //刷新浏览页
            int iCurrentPageIndex;
            // Rebinds the page now shown: page 4 gives index 3, clamped to the valid range.
            iCurrentPageIndex = int.Parse(ltPageIndex.Text);
            iCurrentPageIndex--;
            if (iCurrentPageIndex < 0)
            {
                iCurrentPageIndex = 0;
            }
            else if (iCurrentPageIndex > (dgItemList.PageCount - 1))
            {
                iCurrentPageIndex = dgItemList.PageCount - 1;
            }
            dgItemList.CurrentPageIndex = iCurrentPageIndex;
            BindGrid();
        }

        protected void dgItemList_OnSort(object sender, DataGridSortCommandEventArgs e)
        {
            Pair currentSortExpress = new Pair();
            currentSortExpress.First = e.SortExpression;
            currentSortExpress.Second = "ASC";


            Pair preSortExpress = (Pair)this.ViewState["dgSortExpress"];
            if (preSortExpress != null)
            {
                // Clicking the same column again toggles between ASC and DESC, while a different
                // column starts at ASC. Example: Name, then Name again, gives ASC then DESC.
                if (preSortExpress.First.ToString() == currentSortExpress.First.ToString())
                {
                    if (preSortExpress.Second.ToString() == "DESC")
                    {
                        currentSortExpress.Second = "ASC";
                    }
                    else
                    {
                        currentSortExpress.Second = "DESC";
                    }

                }
                else
                {
                    currentSortExpress.Second = "ASC";
                }
            }

            // Saved before binding, because BindGrid reads the sort from ViewState.
            this.ViewState["dgSortExpress"] = currentSortExpress;
            BindGrid();

        }
        private void txtMaxReturn_TextChanged(object sender, System.EventArgs e)
        {
            Refresh();
        }

        private void txtPageSize_TextChanged(object sender, System.EventArgs e)
        {
            Refresh();
        }

        private void txtKeyword_TextChanged(object sender, System.EventArgs e)
        {
            Refresh();
        }


        #region Web 窗体设计器生成的代码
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
            this.dgItemList.SortCommand += new System.Web.UI.WebControls.DataGridSortCommandEventHandler(this.dgItemList_OnSort);
            this.lbRefresh.Click += new System.EventHandler(this.lbRefresh_Click);
            this.lbFirstPage.Click += new System.EventHandler(this.lbFirstPage_Click);
            this.lbPrePage.Click += new System.EventHandler(this.lbPrePage_Click);
            this.lbNextPage.Click += new System.EventHandler(this.lbNextPage_Click);
            this.lbEndPage.Click += new System.EventHandler(this.lbEndPage_Click);
            this.txtPageSize.TextChanged += new System.EventHandler(this.txtPageSize_TextChanged);
            this.btGoToPage.Click += new System.Web.UI.ImageClickEventHandler(this.btGoToPage_Click);
            this.txtMaxiReturn.TextChanged += new System.EventHandler(this.txtMaxReturn_TextChanged);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        #region IKDDataGrid 成员
        /// <summary>
        /// 4PagePreRender事件到这里的窗体维护
        /// 当然了，控件你要Load过后才有效
        /// </summary>
        public void Page_PreRender(object sender, System.EventArgs e)
        {
            // A non-empty ClientDeleteEvent replaces the ondeletekeydown script set from
            // OnDeleteFunction.
            if (this.ClientDeleteEvent != string.Empty)
            {
                this.dgItemList.Attributes.Add("ondeletekeydown", this.ClientDeleteEvent);
            }
        }

        #endregion

        public void btGoToPage_Click(object sender, ImageClickEventArgs e)
        {
            //跳转至指定页
            int iCurrentPageIndex;
            try
            {
                // Entry "3" gives index 2 and "0" gives 0, while a number past the end becomes the
                // last page. Non-numeric text keeps the current page.
                iCurrentPageIndex = int.Parse(this.txtPageIndex.Text);
            }
            catch
            {
                iCurrentPageIndex = dgItemList.CurrentPageIndex + 1;
            }
            iCurrentPageIndex--;

            if (iCurrentPageIndex < 0)
            {
                iCurrentPageIndex = 0;
            }
            else if (iCurrentPageIndex > this.dgItemList.PageCount - 1)
            {
                iCurrentPageIndex = this.dgItemList.PageCount - 1;
            }

            dgItemList.CurrentPageIndex = iCurrentPageIndex;

            BindGrid();
        }

        public string ClientDeleteEvent
        {
            get
            {
                // Never returns null; an unset value reads as an empty string, which
                // Page_PreRender skips.
                if (m_deleteEventString == null)
                {
                    m_deleteEventString = string.Empty;
                }

                return m_deleteEventString;
            }
            set
            {
                this.m_deleteEventString = value;
            }
        }

        public string ClientRowSelectEvent
        {
            get
            {
                throw new Exception("TODO");
            }
            set
            {
                throw new Exception("TODO");
            }
        }
    }
}
