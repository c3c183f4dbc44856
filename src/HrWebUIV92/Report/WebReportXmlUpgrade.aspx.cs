/*
 * Rebuilds the report dictionary when the user confirms. A click on lbSure first recreates the
 * FPA% fields of the t_paNewdata table from t_PAItem. It then upgrades the dictionary for the
 * three cultures, either fully (mode 1, followed by UpdateByUpGrade) or in mode 0, which also
 * clears the table-change flag. It finally transfers to the shared success page with a URL-encoded
 * message. Status is kept in ViewState and reads "load" until the click sets it to "upgrading".
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.DataAccess.ReportDB;
using Kingdee.ERP.HRMS.Data;

namespace HrWebUIV92.Report
{
	/// <summary>
	///		WebReportXmlUpgrade 的摘要说明。
	/// </summary>
	public class WebReportXmlUpgrade : Kingdee.HR.Base.KDBasePage
	{
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnCancel;
        protected System.Web.UI.WebControls.Label lbShowText;
        protected System.Web.UI.WebControls.Label lbMsg;
        protected System.Web.UI.WebControls.LinkButton lbSure;

        #region 成员
        /// <summary>
        /// Reads "load" until a value has been stored, so a fresh page reports that state without
        /// any setup.
        /// </summary>
        protected string Status
        {
            get 
            { 
                if(this.ViewState["Status"] == null)
                    return "load"; 
                return this.ViewState["Status"].ToString();
            }
            set { this.ViewState["Status"] = value; }
        }
        #endregion

        #region Event Handlers
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            PrepareResources( typeof (WebReportXmlUpgrade) );
            if(IsPostBack)
            {               
                return;
            }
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.lbSure.Click += new System.EventHandler(this.lbSure_Click);
			this.Load += new System.EventHandler(this.Page_Load);
            imgBtnSure.Text = HRResource.GetResource("确定", "009020033598");
            imgBtnCancel.Text = HRResource.GetResource("取消", "009020033877");
        }
        #endregion	

        /// <summary>补员增公式表</summary>
        private void UpdatePANewData()
        {
            // Finds the dictionary row for t_paNewdata; if there is none, nothing changes.
            // Otherwise the table is marked changed, its FPA% fields are deleted, and one field
            // row is added for each t_PAItem item whose FEmpField starts with FPA.
            DataTable dt;

            string sql = @"SELECT ID,Name,Name_Cht,Name_En,sys_table_Name from hrms_tables Where sys_table_Name='t_paNewdata'";
            DbUtils.RunSelectCommand(sql, out dt);

            if (dt.Rows.Count > 0)
            {
                string TableId = dt.Rows[0]["ID"].ToString();
                Guid TableIdGuid = Guid.Empty;
                // An empty ID leaves Guid.Empty, and that value is then used by the change mark,
                // the delete and the inserts.
                if (TableId != "")
                {
                    TableIdGuid = new Guid(TableId);
                    
                }

                // 更新补员增表的异动位置和更新时间
                ReportDB.UpdateTableHrdbXmlSetChanged("", "", TableIdGuid);


                // The delete comes before the inserts, so running the rebuild again does not leave
                // duplicate FPA fields.
                sql = @"Delete from hrms_fields Where sys_Field_Name_ like 'FPA%' And TableID=?";
                DbUtils.RunCommand(sql, DbUtils.MakeGuidInParam("@TableID", TableIdGuid));

                sql = @"Select * From t_PAItem Where FEmpField like 'FPA%'";
                DbUtils.RunSelectCommand(sql, out dt);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //重建补员增字段
                    string FDbType = "";
                    string FBusinessTypeID = "";

                    // Maps each FDataType code to a SQL type name as listed; any code not listed
                    // falls back to nvarchar.
                    string DataType = dt.Rows[i]["FDataType"].ToString();
                    switch (DataType)
                    {
                        case "11":
                            FDbType = "bit";
                            break;
                        case "200":
                            FDbType = "nvarchar";
                            break;
                        case "7":
                            FDbType = "datetime";
                            break;
                        case "2":
                            FDbType = "int";
                            break;
                        case "3":
                            FDbType = "int";
                            break;
                        case "-200":
                            FDbType = "uniqueidentifier";
                            break;
                        case "6":
                            FDbType = "decimal";
                            break;
                        case "5":
                            FDbType = "decimal";
                            break;
                        default:
                            FDbType = "nvarchar";
                            break;
                    }

                    int Sequence_ = 0;
                    // An empty FFieldSize gives DataLength 0; a value that is not a number makes
                    // Convert.ToInt32 throw.
                    if (dt.Rows[i]["FFieldSize"].ToString() != "")
                    {
                        Sequence_ = Convert.ToInt32(dt.Rows[i]["FFieldSize"].ToString());
                    }




                    // The '?' markers take values in the order given: Name, Name_EN, Name_CHT,
                    // sys_field_name_, DataType, DataLength, TableID, then Sequence_ and FWeiSu.
                    // All three names take FItemName, and Sequence_ is the row index plus 100,
                    // e.g. the third item gets 102.
                    FBusinessTypeID = "INSERT INTO HRMS_Fields(ID, Name,Name_EN,Name_CHT, sys_field_name_, DataType, DataLength,\r\n                            TableID, RefFieldID, RefShowFieldID,FbusinessTypeID, AllowNull, DefaultExpress,InputType,\r\n\t\t\t\t\t\t\tRemark, Status, Built_in,  Category, Alias, Sequence_, FWeiSu, ImpPaDisPlay,Islocked)\r\n                             VALUES( NewID(),?,?,?,?,?,?,?, Null , Null , Null ,'1','','','','',1,'','',?,?,0,0 )";
                    DbUtils.RunCommand(FBusinessTypeID,
                        DbUtils.MakeNVarCharInParam("@FItemName", dt.Rows[i]["FItemName"].ToString(), 100),
                        DbUtils.MakeNVarCharInParam("@Name_EN", dt.Rows[i]["FItemName"].ToString(), 200),
                        DbUtils.MakeNVarCharInParam("@Name_CHT", dt.Rows[i]["FItemName"].ToString(), 100),
                        DbUtils.MakeNVarCharInParam("@FEmpField", dt.Rows[i]["FEmpField"].ToString(), 255),
                        DbUtils.MakeNVarCharInParam("@DataType", FDbType, 8),
                        DbUtils.MakeInt32InParam("@FFieldSize", Sequence_),
                        DbUtils.MakeGuidInParam("@TableID", TableIdGuid),
                        DbUtils.MakeInt32InParam("@Sequence_", i + 100),
                        DbUtils.MakeNVarCharInParam("@Fweisu", dt.Rows[i]["Fweisu"].ToString(), 50));

                }
            }
        }
        private void lbSure_Click(object sender, System.EventArgs e)
        {
            // Marks the page as upgrading in ViewState before the long-running work starts.
            Status = "upgrading";
            string msg = "";
            bool IsRebulidAll = false;
            // IsRebulidAll comes from the request. A missing or empty value means the mode-0
            // upgrade; any text other than true or false (case ignored) makes bool.Parse throw.
            if(!string.IsNullOrEmpty(Request["IsRebulidAll"]))
            {
                IsRebulidAll = bool.Parse(Request["IsRebulidAll"]);
            }

            // The t_paNewdata fields are rebuilt, and their table marked changed, before either
            // upgrade runs.
            UpdatePANewData();

            // Mode 1 rebuilds all three cultures and then calls UpdateByUpGrade. The else branch
            // uses mode 0 and resets the table-change flag, like the check on the report page.
            if(IsRebulidAll)
            {
                Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.DictReport dict = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.DictReport();
                dict.Upgrade("zh-chs",1);
                dict.Upgrade("zh-cht",1);
                dict.Upgrade("en",1);
            
                dict.Changed = true;
                msg = Server.UrlEncode(HRResource.GetResource("重新生成成功！", "009020035389"));

                Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.UpdateByUpGrade();
            }
            else
            {
                Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.DictReport dict = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.DictReport();
                dict.Upgrade("zh-chs",0);
                dict.Upgrade("zh-cht",0);
                dict.Upgrade("en",0);
                Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.DictReport.SetTableXmlChanged(0);

                dict.Changed = true;

                msg = Server.UrlEncode(HRResource.GetResource("生成成功！", "009020035387"));
            }
            
            string url = "../ErrHandle/HumanSystemSuccess.aspx?msg="+msg;
            // Server.Transfer ends this page's processing; the message travels in the query
            // string, already URL-encoded.
            this.Server.Transfer(url);
        }
	}
}
