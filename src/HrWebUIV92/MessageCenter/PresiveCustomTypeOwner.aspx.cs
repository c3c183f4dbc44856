/*
 * Lists the owners recorded for one message type in a KDGrid; the type's key arrives as the ItemID
 * query value. On the first request Page_Load does the setup: it stores the user's employee ID, a
 * permission code string and ItemID in view state, sets the column headers, registers the Owner
 * and OwnerID row attributes and binds. Each bind raises the grid's GetDataSource event, which
 * reads the owners for ItemID and records their count. The refresh link rebinds using the ItemID
 * kept in view state. GetOwnerType turns a stored owner kind into a localized label.
 */
using System;
using System.Web.Security;
using Kingdee.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace HrWebUIV92.MessageCenter
{
    public class PresiveCustomTypeOwner : Kingdee.HR.Base.KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected KDGrid dgItemList;
        protected LinkButton lbRefresh;

        #region Properties

        /// <summary>
        /// Held in view state so it survives postbacks, and an absent entry reads as an empty
        /// string. It is set once on the first request from a fixed permission GUID.
        /// </summary>
        protected string RangesCode
        {
            //权限编码
            get
            {
                if (this.ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                return this.ViewState["RangesCode"].ToString();
            }
            set
            {
                this.ViewState["RangesCode"] = value;
            }
        }

        /// <summary>
        /// Stays empty when the login name resolves to no user or that user has no owner. Page_Load
        /// assigns it only when both exist.
        /// </summary>
        protected string CurrentEmp//当前登录用户的职员ID
        {
            get
            {
                if (this.ViewState["CurrentEmp"] == null)
                {
                    return string.Empty;
                }
                return this.ViewState["CurrentEmp"].ToString();
            }
            set
            {
                this.ViewState["CurrentEmp"] = value;
            }
        }

        /// <summary>
        /// Row count of the last owner query, written on every bind, and it reads 0 before any
        /// bind. The getter casts directly, so view state must hold an int.
        /// </summary>
        protected int RecordCount // 条数
        {
            get
            {

                if (this.ViewState["RecordCount"] == null)
                {
                    return 0;
                }
                return (int)this.ViewState["RecordCount"];
            }
            set
            {
                this.ViewState["RecordCount"] = value;
            }
        }

        protected Guid ItemID
        {
            get
            {
                if (this.ViewState["ItemID"] == null)
                {
                    return Guid.Empty;
                }
                // The setter stores a Guid, and the getter reads it back through ToString and
                // parsing. An absent entry yields Guid.Empty, which is then passed to the owner
                // query as is.
                return new Guid(this.ViewState["ItemID"].ToString());
            }
            set
            {
                this.ViewState["ItemID"] = value;
            }
        }

        #endregion

        #region Page Events

        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(PresiveCustomTypeOwner), true);
            MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("拥有者", "009020036333");
            // Runs only on the first request; on postbacks these values come back from view state.
            if (!IsPostBack)
            {
                string loginName = HttpContext.Current.User.Identity.Name;
                User user = User.GetUser(loginName);
                if (user != null && user.Owner != null)
                {
                    this.CurrentEmp = user.Owner.ID.ToString();
                }
                this.RangesCode = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCodeString(new Guid("2F980784-4DC4-4570-8034-80030DA9602E"));
                // When present, ItemID must be a GUID string, or the Guid constructor throws. A
                // missing or empty value leaves ItemID as Guid.Empty.
                if (this.Page.Request["ItemID"] != null && this.Page.Request["ItemID"].ToString() != string.Empty)
                {
                    this.ItemID = new Guid(this.Page.Request["ItemID"].ToString());//消息类型主键
                }
                this.InitialGrid();
                //进行外部引用
                this.dgItemList.RegisteRequireGenerateAttribute("Owner", "Owner");
                this.dgItemList.RegisteRequireGenerateAttribute("OwnerID", "OwnerID");
                dgItemList.DataBind();
            }
        }

        #endregion

        #region dgItemList

        /// <summary>
        /// 返回拥有者记录集，绑定列表
        /// </summary>
        /// <returns></returns>
        ///    
        private DataTable dgItemList_GetDatasource()
        {
            DataTable _dtSource = new DataTable();
            _dtSource = PresiveCustomRuleType.GetOwner(this.ItemID);
            // Updates RecordCount on every bind, including refresh postbacks.
            this.RecordCount = _dtSource.Rows.Count;
            return _dtSource;
        }

        private void GetDataSource(object sender, System.EventArgs e)
        {
            // Runs whenever the grid binds. Setting DataKeyField to ID makes each row's key the ID
            // column of the owner table.
            this.dgItemList.DataSource = dgItemList_GetDatasource();
            this.dgItemList.DataKeyField = "ID";
        }

        private void lbRefresh_Click(object sender, System.EventArgs e)
        {
            // Rebinds with the ItemID held in view state, so owner rows are read again.
            this.dgItemList.DataBind();
        }

        /// <summary>
        /// 显示grid控件中的表头
        /// </summary>
        private void InitialGrid()
        {
            //类型
            //编号：009020036161  名称：类型
            this.dgItemList.Columns[1].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("类型", "009020036161");
            //拥有者
            //编号：009020036333  名称：拥有者
            this.dgItemList.Columns[2].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("拥有者", "009020036333");
        }

        /// <summary>
        /// 获取Owner类型（职员，职位，职务，组织）
        /// </summary>
        /// <param name="obj">obj存储的为类型名称（employee, position, job, orgunit）.</param>
        /// <returns></returns>
        protected string GetOwnerType(object obj)
        {
            // Returns an empty string for null, DBNull or any value outside the four kinds.
            // Matching ignores case and surrounding spaces, so " Position " becomes "position" and
            // yields the position label.
            string result = "";
            if ((obj != System.DBNull.Value) && (obj != null))
            {
                switch (obj.ToString().ToLower().Trim())
                {

                    case "employee":
                        //职员
                        //编号：009020036015  名称：职员
                        result = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职员", "009020036015");
                        break;
                    case "position":
                        //职位
                        //编号：009020033846  名称：职位
                        result = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职位", "009020033846");
                        break;
                    case "job":
                        //职务
                        //编号：009020034503  名称：职务
                        result = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职务", "009020034503");
                        break;
                    case "orgunit":
                        //编号：009020035959  名称：组织单元
                        result = Kingdee.ERP.HRMS.Common.HRResource.GetResource("组织单元", "009020035959");
                        break;
                }
                return result;
            }
            else
            {
                return result;
            }
        }

        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the grid, refresh and Load handlers are
        /// attached before the page raises Load.
        /// </summary>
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
            this.dgItemList.GetDataSource += new System.EventHandler(this.GetDataSource);
            this.lbRefresh.Click += new System.EventHandler(this.lbRefresh_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
