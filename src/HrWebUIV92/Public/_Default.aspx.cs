/*
 * Shows the current user's inbox messages and tasks as two paged DataGrids, with counts of new
 * items. On the first request Page_Load calls DataGrid_Init, which sets up both grids and binds
 * them. Each grid's data is fetched by a *_GetDatasource method that looks up the user by login
 * name. A *_GetDataSourceMiddle method turns it into a DataTable, and a *_DataBind method clamps
 * paging and tags rows for client script. A LocateItemID request value makes dg_locate pick the
 * inbox page and row of that item first, and txtPageSize carries the page size read by all of
 * them.
 */
using System;
using System.Data;
using System.Web;
using System.Text;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using HRMSUIV92.UserControls;


using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.Common;
using EventLogSystem = Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem;
using UserSystem = Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using MessageSystem = Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;


namespace HrWebUIV92.Public
{
    public class _Default : Kingdee.HR.Base.KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase MyFrame1;

        protected System.Web.UI.WebControls.HyperLink hplNum;
        protected System.Web.UI.WebControls.HyperLink hplSender;
        protected System.Web.UI.WebControls.HyperLink hplSubject;
        protected System.Web.UI.WebControls.HyperLink hplReceiveTime;
        protected System.Web.UI.WebControls.TextBox txtPageSize;
        protected TextBox txtPageIndex;
        protected DataGrid dgTaskItemList;
        protected DataGrid dgItemList;
        protected System.Web.UI.WebControls.Literal ltNewTask;
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.Literal Literal2;
        protected System.Web.UI.WebControls.Literal ltNewMessage;
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(_Default));
            if (!base.IsPostBack)
            {
                DataGrid_Init();               
            }

            // Runs on every request, postbacks included, not just the first load.
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");

        }

        
        private void DataGrid_Init()
        {
            // Paging is on but the grid's own pager bar is hidden, six rows per page.
            dgItemList.AllowPaging = true;
            dgItemList.PagerStyle.Visible = false;
            dgItemList.PageSize = 6;
            dgItemList.CssClass = "content messageDataList";
            dgItemList.BorderWidth = Unit.Parse("0px");
            dgItemList.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
            dgItemList.HeaderStyle.CssClass = "HeaderStyle";
            dgItemList.CellPadding = 0;
            dgItemList.CellSpacing = 0;

            // Client-side hook run when an inbox row is selected; the task grid uses
            // f_domodifytask.
            dgItemList.Attributes.Add("onrowselected", "f_domodify();");
            // txtPageSize starts at 6 and is the value both bind methods and dg_locate read back.
            this.txtPageSize.Text = dgItemList.PageSize.ToString();

            dgTaskItemList.AllowPaging = true;
            dgTaskItemList.PagerStyle.Visible = false;
            dgTaskItemList.PageSize = 6;
            dgTaskItemList.CssClass = "content messageDataList";
            dgTaskItemList.BorderWidth = Unit.Parse("0px");
            dgItemList.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
            
            
            dgTaskItemList.HeaderStyle.CssClass = "HeaderStyle";
            dgTaskItemList.CellPadding = 0;
            dgTaskItemList.CellSpacing = 0;

            dgTaskItemList.Attributes.Add("onrowselected", "f_domodifytask();");           

            // Literal1 and Literal2 show the new-message and new-task counts.
            this.Literal1.Text = this.NewMessages().ToString();
            this.Literal2.Text = this.NewTasks().ToString();



            
            // Without LocateItemID both grids are bound; on the dg_locate path only the inbox grid
            // is bound.
            if (Request.Params["LocateItemID"] == null)
            {
                this.dgItemList_DataBind();
                this.dgTaskItemList_DataBind();
            }
            else
            {
                dg_locate();
            }
         
        }

        private void dg_locate()
        {
            
            Guid itemID;

            // The inbox collection is cast to an event log collection so each entry can be matched
            // by ID.
            EventLogSystem.EventLogCollection elc = (EventLogSystem.EventLogCollection)dgItemList_GetDatasource();
            this.dgItemList.DataKeyField = "ID";
            this.dgItemList.DataSource = elc;
            // A LocateItemID that is not GUID text makes the Guid constructor throw.
            itemID = new Guid(Request.Params["LocateItemID"]);
      
            int intItemNo = 0;
            // intItemNo ends as the item's zero-based position, or as the entry count when no ID
            // matches.
            foreach (EventLogSystem.EventLogEntry el in elc)
            {
                if(el.ID == itemID)
                {
                    break;
                }
                intItemNo++;
            }
            // Example with page size 6: position 13 gives page 13/6 = 2, shown as 3 in
            // txtPageIndex, and row 13%6 = 1 on that page.
            int intItemPage = (int)intItemNo/int.Parse(this.txtPageSize.Text);
            int intcurItemIndex = intItemNo % int.Parse(this.txtPageSize.Text);

            this.dgItemList.CurrentPageIndex = intItemPage;
            // selecteditemindex tells client script which row of the shown page to select.
            this.dgItemList.Attributes.Add("selecteditemindex",intcurItemIndex.ToString());
            txtPageIndex.Text = (dgItemList.CurrentPageIndex + 1).ToString();
            // Rebinding replaces the collection set as DataSource above with the message table; a
            // page past the last one, as when the item is not found, is pulled back by the clamp
            // in dgItemList_DataBind.
            dgItemList_DataBind();

        }

        /// <summary>
        /// Inbox messages of the user named by the current request identity.
        /// </summary>
        protected System.Collections.ICollection dgItemList_GetDatasource()
        {
            string loginName = HttpContext.Current.User.Identity.Name;

            UserSystem.User user = UserSystem.User.GetUser(loginName);

            MessageSystem.MessageFolder mf = user.PersonalFolder.InBox;
            return mf.Messages;


        }

        /// <summary>
        /// Same lookup as dgItemList_GetDatasource, but it returns the task folder.
        /// </summary>
        protected System.Collections.ICollection dgTaskItemList_GetDatasource()
        {
            string loginName = HttpContext.Current.User.Identity.Name;

            UserSystem.User user = UserSystem.User.GetUser(loginName);

            MessageSystem.MessageFolder mf = user.PersonalFolder.TaskFolder;
            return mf.Messages;
        }

        /// <summary>
        /// Counts the inbox's NewMessages collection; NewTasks does the same for the task folder.
        /// </summary>
        protected int  NewMessages()
        {
            string loginName = HttpContext.Current.User.Identity.Name;

            UserSystem.User user = UserSystem.User.GetUser(loginName);

            MessageSystem.MessageFolder mf = user.PersonalFolder.InBox;
            System.Collections.ICollection ic = mf.NewMessages;
            return  ic.Count;
        }


        protected int NewTasks()
        {
            string loginName = HttpContext.Current.User.Identity.Name;

            UserSystem.User user = UserSystem.User.GetUser(loginName);

            MessageSystem.MessageFolder mf = user.PersonalFolder.TaskFolder;
            System.Collections.ICollection ic = mf.NewMessages;
            return ic.Count;
        }
          /// <summary>
          /// Turns the inbox into rows with id, SenderName, Subject and UnRead columns; UnRead is
          /// "1" for an unread message and empty for a read one.
          /// </summary>
          private System.Data.DataTable dgItemList_GetDataSourceMiddle()
        {
            System.Data.DataTable dt=new System.Data.DataTable();
            dt.Columns.Add(new System.Data.DataColumn("id",typeof(Guid)));
            dt.Columns.Add(new System.Data.DataColumn("SenderName",typeof(string)));
            dt.Columns.Add(new System.Data.DataColumn("Subject",typeof(string)));
            dt.Columns.Add(new System.Data.DataColumn("UnRead",typeof(string)));

         
            System.Collections.ICollection ic = dgItemList_GetDatasource();
            foreach (MessageSystem.Message message in ic)
            {
                dt.Rows.Add(message.ID, message.SenderName, message.Subject, message.IsRead ? "" : "1");
            }
            return dt;
        }

        private System.Data.DataTable dgTaskItemList_GetDataSourceMiddle()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(new System.Data.DataColumn("id", typeof(Guid)));
            dt.Columns.Add(new System.Data.DataColumn("SenderName", typeof(string)));
            dt.Columns.Add(new System.Data.DataColumn("Subject", typeof(string)));
            dt.Columns.Add(new System.Data.DataColumn("UnRead", typeof(string)));


            System.Collections.ICollection ic = dgTaskItemList_GetDatasource();
            foreach (MessageSystem.Message message in ic)
            {
                dt.Rows.Add(message.ID, message.SenderName, message.Subject, message.IsRead ? "" : "1");
            }
            return dt;
        }

          /// <summary>
          /// Binds the inbox table with the page size from txtPageSize, keeps the current page in
          /// range, tags each row and shows the total count.
          /// </summary>
          protected void dgItemList_DataBind()
        {   
            System.Data.DataTable dt=dgItemList_GetDataSourceMiddle();//此处用Table做数据源，而不是DataReader

            this.dgItemList.DataKeyField = "ID";
           
            int maxPageIndex=0;
            int pageSize=0;
            try
            {
                // Values below 1 become 1, and text that is not an integer falls back to the
                // grid's current PageSize.
                pageSize = int.Parse(this.txtPageSize.Text); 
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
            dgItemList.DataSource=dt ;          
            // Last zero-based page: 13 rows at 6 per page gives (13-1)/6 = 2. With no rows, -1/6
            // truncates to 0 and the clamp below is skipped.
            maxPageIndex = (dt.Rows.Count - 1) / pageSize;          
            // A current page at or past the last one is set to the last page, for example after
            // dg_locate or after rows disappear.
            if(dgItemList.CurrentPageIndex >= maxPageIndex && dt.Rows.Count >0)
            {
                dgItemList.CurrentPageIndex = maxPageIndex;
            }                             
            dgItemList.DataBind();
            
            int index = 0;
            foreach(System.Web.UI.WebControls.DataGridItem item in dgItemList.Items)
            {
                item.Height = Unit.Parse("20px");
                // Each rendered row carries its message id in an itemid attribute, taken from the
                // DataKeys filled through DataKeyField.
                item.Attributes.Add("itemid",dgItemList.DataKeys[item.ItemIndex].ToString());
                index++;
            }

            // Shows the total number of inbox rows, read and unread alike.
            this.ltNewMessage.Text = dt.Rows.Count.ToString();
          
        }

        /// <summary>
        /// Same page-size handling, clamping and row tagging as dgItemList_DataBind, applied to the
        /// task folder, with its total written to ltNewTask.
        /// </summary>
        protected void dgTaskItemList_DataBind()
        {
            System.Data.DataTable dt = dgTaskItemList_GetDataSourceMiddle();//此处用Table做数据源，而不是DataReader

            this.dgTaskItemList.DataKeyField = "ID";

            int maxPageIndex = 0;
            int pageSize = 0;
            try
            {
                pageSize = int.Parse(this.txtPageSize.Text);
                if (pageSize < 1)
                {
                    pageSize = 1;
                }
            }
            catch
            {
                pageSize = dgTaskItemList.PageSize;
            }
            dgTaskItemList.PageSize = pageSize;
            dgTaskItemList.DataSource = dt;
            maxPageIndex = (dt.Rows.Count - 1) / pageSize;
            if (dgTaskItemList.CurrentPageIndex >= maxPageIndex && dt.Rows.Count > 0)
            {
                dgTaskItemList.CurrentPageIndex = maxPageIndex;
            }
            dgTaskItemList.DataBind();

            int index = 0;
            foreach (System.Web.UI.WebControls.DataGridItem item in dgTaskItemList.Items)
            {
                item.Height = Unit.Parse("20px");
                item.Attributes.Add("itemid", dgTaskItemList.DataKeys[item.ItemIndex].ToString());
                index++;
            }
            this.ltNewTask.Text = dt.Rows.Count.ToString();
        }
        protected override void OnInit(EventArgs e)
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
    }
}
