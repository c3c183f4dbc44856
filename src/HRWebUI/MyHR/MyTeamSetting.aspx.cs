/*
 * Builds the team settings grid for the current user. Page_Load reads a system profile flag that
 * picks between a saved team list and an automatically built one, and joins the user's permission
 * codes into a comma list. It then calls InitData, which fetches a DataTable through the MyTeam
 * facade and passes it to Bind_XGrid1. Bind_XGrid1 sorts the rows by Sequence and has
 * ConvertDRToXml write six CELL elements per row, which are spliced into an XML template and
 * assigned to the grid. Column captions are set after binding, and in automatic mode the sixth
 * column is collapsed to zero width.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.HR.Base;
namespace HRWebUI.MyHR
{
	/// <summary>
	/// 说明：我的团队 MyTeam.cs
	/// 创建时间：2006-07-13
	/// </summary>
	public class MyTeamSetting : KDBasePage
	{
        protected Kingdee.ERP.Web.UI.WebControls.KDXGrid KDXGrid1;
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSelectedIds;
        protected System.Web.UI.WebControls.LinkButton lbDrop;
        protected System.Web.UI.WebControls.Literal ltscript;

        /// <summary>
        /// Filled by Page_Load with the permission codes joined by commas, for example "A,B" from
        /// codes A and B.
        /// </summary>
        protected string _permissionRange = "";
        /// <summary>
        /// Holds the strings "true" or "false" rather than a bool; Page_Load and InitData compare
        /// against these exact lowercase literals.
        /// </summary>
        private string _isAutoShow = "false";

        protected string IsAutoShow
        {
            get { return _isAutoShow; }
            set { _isAutoShow= value; }
        }
		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(MyTeamSetting));
            //标题
            this.MyBanner1.text = HRResource.GetResource("我的团队", "009020033706");
            // Literal text is kept in view state across postbacks, so it is reset on every load.
            this.ltscript.Text = "";
            //系统参数：自动显示下级团队成员
            if (Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.IsSystemProfileSetTrue("IsAutoJuniorInMyteam"))
            {
                // In automatic mode InitData builds the list with AutoAddDefMember instead of
                // reading the saved list, and the select column is hidden further down.
                this.IsAutoShow = "true";
            }
            Guid _funcPermissionCode = new Guid("2D5ED1DD-13EC-4A99-937C-C73C0323E79C");
            string[] sTemp = WebUtils.GetPermissionCode(_funcPermissionCode);
            // Each code is prefixed with a comma, so codes "A" and "B" give ",A,B"; the leading
            // comma is removed below.
            for (int i = 0; i < sTemp.Length; i++)
            {
                _permissionRange = _permissionRange + "," + sTemp[i];
            }
            // Substring(1, Length - 1) drops the leading comma, turning ",A,B" into "A,B"; when
            // there are no codes the string stays empty and this step is skipped.
            if (_permissionRange.Trim().Length > 0)
            {
                _permissionRange = _permissionRange.Substring(1, _permissionRange.Length - 1);
            }
            //初始化数据
            InitData();
            //列名控制
            this.KDXGrid1.Headers[0].Columns[0].Caption = HRResource.GetResource("是否在首页显示", "009020036120");
            this.KDXGrid1.Headers[0].Columns[1].Caption = HRResource.GetResource("显示顺序", "009020036121");
            this.KDXGrid1.Headers[0].Columns[2].Caption = HRResource.GetResource("组织单元", "009020036016");
            this.KDXGrid1.Headers[0].Columns[3].Caption = HRResource.GetResource("职位", "009020034042");
            this.KDXGrid1.Headers[0].Columns[4].Caption = HRResource.GetResource("职员", "009020036015");
            this.KDXGrid1.Headers[0].Columns[5].Caption = HRResource.GetResource("选择", "009020035225");
            // The show-on-homepage and select columns both get as Param the localized yes and no
            // words joined by "|,".
            this.KDXGrid1.Headers[0].Columns[0].Param = HRResource.GetResource("是", "009020034563") + "|" + "," + HRResource.GetResource("否", "009020034564");
            this.KDXGrid1.Headers[0].Columns[5].Param = HRResource.GetResource("是", "009020034563") + "|" + "," + HRResource.GetResource("否", "009020034564");
            // The select column (index 5) stays in the grid but gets zero width and an empty
            // caption, so it is not visible in automatic mode.
            if (this.IsAutoShow == "true")
            {
                this.KDXGrid1.Headers[0].Columns[5].CellStyle = "width:0px;text-align:center";
                this.KDXGrid1.Headers[0].Columns[5].HeadStyle = "width:0px";
                this.KDXGrid1.Headers[0].Columns[5].Caption = "";
            }
		}

        protected ArrayList GetDatasource()
        {
            return null;
        }
        private void dgItemList_GetDataSource(object sender, System.EventArgs e)
        {

        }
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent wires lbDrop's click and Page_Load before base.OnInit raises Init.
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
			this.lbDrop.Click += new System.EventHandler(this.lbDrop_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        private void lbDrop_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <returns>-1=未成功</returns>
        private bool InitData()
        {
            bool flag = false;
            // The user ID is turned into a string here and parsed back into a Guid for
            // GetEMIDByUserID.
            string strUser=WebUtils.CurrentUser.ID.ToString();

            // 获取当前用户所有的权限范围
            Guid _funcPermissionCode = new Guid("2D5ED1DD-13EC-4A99-937C-C73C0323E79C");
            // Uses the same function permission GUID as Page_Load, but asks for the user's
            // permission ranges, which are passed to GetList in manual mode.
            String[] userPermissionRanges = WebUtils.GetUserPermissionRanges(_funcPermissionCode);
            Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam my = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
            DataTable dt;
            // The employee ID is looked up outside the try block, so errors from this call are not
            // caught below; only the automatic branch uses it.
            string strEMID = my.GetEMIDByUserID(new Guid(strUser));
            try
            {
                //还原为自主显示
                if (this.IsAutoShow == "false")
                {
                    dt = my.GetList(strUser, userPermissionRanges);
                }
                else
                {
                    dt = my.AutoAddDefMember(strUser, strEMID);
                }
                // Binding runs inside the try, so any error from the facade or from binding leaves
                // the grid without data and is not rethrown.
                this.Bind_XGrid1(dt);                
            }
            catch (Exception ex)
            {
                Server.UrlEncode(ex.Message);

            }
            finally
            {
                dt = null;
                my = null;
            }
            return flag;
        }

        private void Bind_XGrid1(DataTable dt)
        {
            // The template has a single @@rows placeholder inside ROWGROUP, which the generated
            // ROW elements replace as raw text; FUNCGROUP stays empty.
            String strXML = @"<DATA>
				<ROWGROUP>
					@@rows
   				</ROWGROUP>
				<FUNCGROUP>		
				</FUNCGROUP>
			</DATA>
			";

            // An empty filter selects every row, sorted ascending by Sequence, so the grid follows
            // Sequence rather than the table order.
            DataRow[] dr = dt.Select("", "Sequence");
            System.IO.StringWriter row = new System.IO.StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(row);
            // Index 0 holds the localized "no" and index 1 "yes", so an isShowPic of 0 shows no
            // and 1 shows yes.
            string[] resString = { HRResource.GetResource("否", "009020034564"), HRResource.GetResource("是", "009020034595") };
            foreach (DataRow iDr in dr)
            {
                ConvertDRToXml(iDr, xmlWriter, resString);
            }

            // The row XML is inserted by plain string replacement and is not parsed again here.
            strXML = strXML.Replace("@@rows", row.ToString());

            this.KDXGrid1.DataXml = strXML;
        }

        /// <summary>
        /// Writes one ROW with six CELLs in column order: show flag, sequence, unit, position,
        /// employee, and a select cell that always starts at no with value "0". Each CELL carries
        /// text, value and tag attributes.
        /// </summary>
        private void ConvertDRToXml(DataRow dr, XmlTextWriter xmlWriter, String[] resString)
        {
            xmlWriter.WriteStartElement("ROW");
            xmlWriter.WriteStartElement("CELL");
            // The cast needs isShowPic to hold a boxed Int32 of 0 or 1; any other type fails the
            // unboxing, and any other number fails the array index.
            xmlWriter.WriteAttributeString("text", resString[(int)dr["isShowPic"]]);
            xmlWriter.WriteAttributeString("value", dr["isShowPic"].ToString());
            xmlWriter.WriteAttributeString("tag", String.Empty);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("CELL");
            xmlWriter.WriteAttributeString("text", dr["Sequence"].ToString());
            xmlWriter.WriteAttributeString("value", dr["Sequence"].ToString());
            xmlWriter.WriteAttributeString("tag", String.Empty);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("CELL");
            xmlWriter.WriteAttributeString("text", dr["UnitName"].ToString());
            xmlWriter.WriteAttributeString("value", String.Empty);
            xmlWriter.WriteAttributeString("tag", String.Empty);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("CELL");
            xmlWriter.WriteAttributeString("text", dr["PosName"].ToString());
            xmlWriter.WriteAttributeString("value", String.Empty);
            xmlWriter.WriteAttributeString("tag", String.Empty);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("CELL");
            xmlWriter.WriteAttributeString("text", dr["EmpName"].ToString());
            xmlWriter.WriteAttributeString("value", "0");
            // The employee's EM_ID is carried in the tag attribute, while value is fixed at "0".
            xmlWriter.WriteAttributeString("tag", dr["EM_ID"].ToString());
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("CELL");
            xmlWriter.WriteAttributeString("text", resString[0]);
            xmlWriter.WriteAttributeString("value", "0");
            xmlWriter.WriteAttributeString("tag", String.Empty);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }

	}
}
