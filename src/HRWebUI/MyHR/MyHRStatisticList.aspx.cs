/*
 * Builds, as an HTML string, the statistics grid granted to the current employee: one header row,
 * then one row per responsible unit, where each cell links to a client-side report opener.
 * Page_Load runs an access check unless the session says the user came from the portal, then calls
 * GetMyInfo. GetMyInfo loads a grid table dt and a target-details table dtP, or reuses them from
 * Session. getHead and getOneRow walk dt's columns from index 1 and split each tab-separated
 * column name into a label and a target ID. getTargetInfo and GetHyCell look that ID up in dtP to
 * add periods and report arguments, and the finished markup is stored in the protected _myInfoHTML
 * field.
 */
using System;
using System.Data;
using System.Web;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HRStaticTarget;
using Kingdee.ERP.HRMS.BusinessFacade.MyHR;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.SystemFrameworks;

using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.HR.Base;



namespace HRWebUI.MyHR
{
    public class MyHRStatisticList : KDBasePage
    {

        protected string _myInfoHTML = "";//个人信息
        /// <summary>
        /// Employee ID string for the current user, filled in GetMyInfo; a value shorter than 30
        /// characters makes GetMyInfo stop before building anything.
        /// </summary>
        protected string _EMID = "";

        /// <summary>
        /// Value of the Type query parameter; "refresh" makes GetMyInfo reload both tables instead
        /// of using the Session copies.
        /// </summary>
        protected string Type = "";

        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
        protected System.Web.UI.WebControls.LinkButton lbQuery;

        protected string Condition;
        protected string Flag;

        /// <summary>
        /// Target details with Target_ID, Code, StaticStartTime and StaticEndTime columns, kept in
        /// Session["TargetDTbl"] and searched by getTargetInfo and GetHyCell.
        /// </summary>
        protected System.Data.DataTable dtP;

        /// <summary>
        /// Grid data kept in Session["HRIDTbl"]: column 0 holds each row's responsible unit ID, and
        /// every later column is named "label&lt;TAB&gt;targetID".
        /// </summary>
        protected System.Data.DataTable dt;

        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(MyHRStatisticList));
            if (!this.IsPostBack)
            {
                // A missing session value counts as not "portal", so it also leads to the access
                // check below.
                string strLoginInSource = "";
                if (Session["LoginInSource"] != null) strLoginInSource = Session["LoginInSource"].ToString();

                //若不是从Portal登陆的,则需要检查权限
                if (strLoginInSource != "portal")
                {
                    //权限检查
                    string grouptype = "gr";
                    // Falls back to group type "gr" when the session holds none.
                    if (Session["UserGroupType"] != null) grouptype = Session["UserGroupType"].ToString();
                    try
                    {
                        // CheckDog reports failure by throwing; the catch sends the user to the
                        // error page and returns, so GetMyInfo never runs for that request.
                        Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog(grouptype);
                    }
                    catch (Exception ex)
                    {
                        RedirectErrorPage(this, ex);
                        return;
                    }
                }


                // The return value is not used here; the page relies on what GetMyInfo stores in
                // _myInfoHTML.
                this.GetMyInfo();

            }

        }

        /// <summary>
        /// 得到最终链接网页文件代码
        /// </summary>
        /// <param name="TargetID">统计指标的ID， staticTargetGuid</param>
        /// <param name="UnitID">第一行的责任单位ID， orgID</param>
        /// <param name="targetName">统计指标的名称</param>
        /// <param name="vType">呈现方式类型代号 1统计信息单位  3普通人员  6统计信息人事</param>
        /// <returns></returns>
        private string GetHyCell(string TargetID, string UnitID, string targetName, string vType)
        {
            // Builds one grid cell: either plain navy text or a clickable name whose onclick
            // passes the target, unit, vType, period bounds and code to f_OpenReport.
            string result = "";
            string startt = "";
            string endt = "";
            string code = "";

            // The first matching target row supplies the code and both period bounds, passed on as
            // their raw ToString text.
            DataRow[] drs = dtP.Select("Target_ID='" + TargetID + "'");
            if (drs.Length > 0)
            {
                code = drs[0]["Code"].ToString();
                startt = drs[0]["StaticStartTime"].ToString();
                endt = drs[0]["StaticEndTime"].ToString();
            }
            else
            {
                // For an unknown target both period arguments become the literal "Nav" and code
                // stays empty, but a link is still built.
                startt = "Nav";
                endt = "Nav";
            }

            if (this.IsLoginFromPortal)
            {
                // A name of "---" or an empty name gets no link, only navy text.
                if ((targetName == "---") || (targetName == ""))
                {
                    result += "<font COLOR=Navy>" + targetName + "</font>";
                }
                else
                {
                    // vType is written without quotes, so the script receives it as a number; the
                    // other five arguments are quoted strings.
                    result += "<a href=\"#\" class=\"style1\" onclick=\"javascript:f_OpenReport('" + TargetID + "','" + UnitID + "'," + vType + ",'" + startt + "','" + endt + "','"+ code +"')\">" + targetName + "</a>&nbsp;";
                }
            }
            else
            {
                if ((targetName == "---") || (targetName == ""))
                {
                    result += "<font COLOR=Navy>" + targetName + "</font>";
                }
                else
                {
                    // Outside the portal the same call is made, but the anchor has no href and is
                    // styled inline instead of through class style1.
                    result += "<a style=\"COLOR: Navy;cursor:hand; TEXT-DECORATION: underline\"" +
                        " onclick=\"javascript:f_OpenReport('" + TargetID + "','" + UnitID + "'," + vType + ",'" + startt + "','" + endt + "','" + code + "')\">" + targetName + "</a>&nbsp;";
                }
            }
            return result;
        }

        private string GetMyInfo()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            string sHead = "";
            if (this.IsLoginFromPortal)
            {
                // Both branches give the same header-row template.
                sHead = "\n<tr>{0}</tr>\n";
            }
            else
            {
                sHead = "\n<tr>{0}</tr>\n";
            }
            // {0} takes the cells and {1} takes the row's style attribute.
            string sTr = "\n<tr {1}>{0}</tr>\n";//列的头，每列单元格子

            Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam myTeam = new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
            _EMID = myTeam.GetEMIDByUserID(WebUtils.CurrentUser.ID);
            // A GUID in its usual text form is 36 characters long, so a shorter value returns ""
            // and leaves _myInfoHTML at its initial empty value.
            if (_EMID.Length < 30)
            {
                return "";
            }

            if (Request.QueryString.Get("Type") != null)
            {
                Type = Request.QueryString.Get("Type").ToString();
            }

            // dt and dtP are cached as a pair: the first request, or Type=refresh, fetches both in
            // one call through the out parameter; later requests reuse the Session copies until a
            // refresh.
            if ((this.Session["HRIDTbl"] == null) || (Type == "refresh"))//在session中无值则查询
            {
                this.Session["HRIDTbl"] = dt = UserGrantManager.GetUserAllGrantedSchemaDetailInfo(new Guid(_EMID), out dtP);
                this.Session["TargetDTbl"] = dtP;
            }
            else
            {
                dt = (DataTable)(this.Session["HRIDTbl"]);
                dtP = (DataTable)this.Session["TargetDTbl"];
            }


            this.Condition = "EM_ID=" + _EMID + "\n";

            //数据源
            if (dt == null)
            {
                // This no-data row is only returned, not stored in _myInfoHTML.
                return "<tr><td>" + HRResource.GetResource("没有数据", "009020036065") + "</td></tr>";
            }

            sb.Append(string.Format(sHead, getHead(dt)));//表头

            if (this.IsLoginFromPortal)
            {
                // Portal rows all get a white background.
                foreach (DataRow item in dt.Rows)
                {
                    sb.Append(string.Format(sTr, getOneRow(item), "style='background-color:#ffffff;'"));//表身，每一行
                }
            }
            else
            {
                bool bln = true;
                foreach (DataRow item in dt.Rows)
                {
                    // bln flips before each row, so the first row is white and the second shaded:
                    // rows 1, 3 and 5 are white, rows 2 and 4 are #EFF3F4.
                    bln = !bln;
                    if (bln)
                    {
                        sb.Append(string.Format(sTr, getOneRow(item), "style='background-color:#EFF3F4;'"));//表身，每一行
                    }
                    else
                    {
                        sb.Append(string.Format(sTr, getOneRow(item), "style='background-color:#FFFFFF;'"));//表身，每一行
                    }
                }
            }

            this._myInfoHTML = sb.ToString();
            return _myInfoHTML;
        }

        private DataRow getTargetInfo(string TargetID)
        {
            DataRow dr = null;
            try
            {
                // An empty match makes [0] throw, and the catch turns that, or any Select error,
                // into null, which getHead reads as "no period line".
                dr = dtP.Select("Target_ID='" + TargetID + "'")[0];
            }
            catch
            {
                return null;
            }
            return dr;
        }


        /// <summary>
        /// 得到表格头
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string getHead(DataTable dt)
        {
            // Emits one header cell per data column: the label, then a bracketed period taken from
            // the column's target, inside a two-row inner table for the portal layout.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            DataRow targetInfo = null;
            // Starting at 1 skips the unit-ID column, the same start as getOneRow, so header cell
            // i sits above body cell i.
            for (int ii = 1; ii < dt.Columns.Count; ii++)
            {
                if (this.IsLoginFromPortal)
                {
                    if (ii == 1)
                    {
                        sb.Append("\n<td height=\"38px\"><table style='FONT-SIZE: 9pt;' height='100%' width='100%'  cellSpacing='0' cellPadding='0' border='0'><tr class=\"gridHeaderBackGround\"><td style=\"height:20px;background-color:#ffffff;WHITE-SPACE:nowrap\"  class='headBorder'>\n");
                    }
                    else
                    {
                        sb.Append("\n<td height=\"38px\"><table style='FONT-SIZE: 9pt;' height='100%' width='100%'  cellSpacing='0' cellPadding='0' border='0'><tr class=\"gridHeaderBackGround\"><td style=\"height:20px;background-color:#ffffff;WHITE-SPACE:nowrap\"  class='headBorder'>\n");
                    }

                }
                else
                {

                    if (ii == 1)
                    {
                        // The first column is 150px wide and the rest are 80px, matching the
                        // widths in getOneRow.
                        sb.Append("\n<td style=\"background-color:#CAE2EB;width:150px\">\n");
                    }
                    else
                    {
                        sb.Append("\n<td style=\"background-color:#CAE2EB;width:80px\">\n");
                    }
                }
                // Part 0 of the column name is the shown label and part 1 the target ID; a name
                // without a tab gives GetWord's default "" as the ID.
                sb.Append(GetWord(dt.Columns[ii].ColumnName.ToString(), 0, "\t", ""));//字段名称
                targetInfo = this.getTargetInfo(GetWord(dt.Columns[ii].ColumnName, 1, "\t", ""));
                if (targetInfo != null)
                {
                    // DateTime.Parse is not guarded here, so a period value it cannot read throws
                    // out of getHead.
                    DateTime StartT = DateTime.Parse(targetInfo["StaticStartTime"].ToString());
                    DateTime EndT = DateTime.Parse(targetInfo["StaticEndTime"].ToString());
                    string sST = "";
                    string sET = "";
                    // The month is not zero-padded: year Y, month 3 gives "Y-3".
                    sST = StartT.Year.ToString() + "-" + StartT.Month.ToString();
                    sET = EndT.Year.ToString() + "-" + EndT.Month.ToString();

                    if (this.IsLoginFromPortal)
                    {
                        if (sST.Length == 0)
                        {
                            sST = "&nbsp;";
                        }
                        if (sET.Length == 0)
                        {
                            sET = "&nbsp;";
                        }
                        // Column 2 shows the period start; every other column, including column 1,
                        // shows the period end.
                        if (ii == 2)
                        {
                            sb.Append("</td></tr>" +
                                      "<tr><td align='center' style=\"background-color:#ffffff;WHITE-SPACE:nowrap\"  class='cellBorder'>[" + sST + "]</td></tr></td></tr>");
                        }
                        else
                        {
                            sb.Append("</td></tr>" +
                                      "<tr><td align='center' style=\"background-color:#ffffff;WHITE-SPACE:nowrap\"  class='cellBorder'>[" + sET + "]</td></tr></td></tr>");
                        }
                    }
                    else
                    {
                        if (ii == 2)
                        {
                            sb.Append("<br>[" + sST + "]");
                        }
                        else
                        {
                            sb.Append("<br>[" + sET + "]");
                        }
                    }
                }
                else
                {
                    if (this.IsLoginFromPortal)
                    {
                        // Without a target the portal layout still adds a blank second row, so
                        // every header cell keeps the same two-row height; the plain layout adds
                        // nothing.
                        sb.Append("</td></tr>" + "<tr><td  align='center' style=\"background-color:#ffffff;WHITE-SPACE:nowrap\"  class='cellBorder'>&nbsp;</td></tr></td></tr>");
                    }
                }

                if (this.IsLoginFromPortal)
                {
                    sb.Append("\n</table></td>");
                }
                else
                {
                    sb.Append("\n</td>");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 得到一行纪录
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private string getOneRow(DataRow dr)
        {
            // Emits one body row's cells. For each column from index 1, GetHyCell receives the
            // target ID from the column name, the unit ID from column 0 of the row, and the cell
            // value as link text. vType is "1" for the first shown column and "3" for the rest.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i;
            for (i = 1; i < dr.ItemArray.Length; i++)
            {
                if (this.IsLoginFromPortal)
                {
                    if (i == 1)
                    {
                        sb.Append("\n<td align='left' nowrap='false' class='cellBorder'>\n");
                    }
                    else
                    {
                        sb.Append("\n<td align='right' nowrap='false' class='cellBorder'>\n");
                    }
                }
                else
                {
                    if (i == 1)
                    {
                        sb.Append("\n<td width=150px align=left nowrap='false'>\n");
                    }
                    else
                    {
                        sb.Append("\n<td width=80px align=right nowrap='false'>\n");
                    }
                }

                //数据
                sb.Append(this.GetHyCell(GetWord(dr.Table.Columns[i].ColumnName, 1, "\t", "")//Target_ID
                    , dr[0].ToString() //责任单位ID
                    , dr[i].ToString() //Target Name
                    , ((i == 1) ? "1" : "3")
                    ));
                sb.Append("\n</td>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// 根据"\t"得到所需要的字段 异常则返回defVal
        /// </summary>
        /// <param name="argStr"></param>
        /// <param name="pos"></param>
        /// <param name="splitChr"></param>
        /// <param name="defVal"></param>
        /// <returns></returns>
        public string GetWord(string argStr, int pos, string splitChr, string defVal)
        {
            // Each character of splitChr acts as a separator. Example: "Label\tabc" gives "Label"
            // at pos 0 and "abc" at pos 1. Pos 2 is past the end, so the catch returns defVal, and
            // a null argStr also ends in defVal.
            string ret = defVal;
            try
            {
                ret = argStr.Split(splitChr.ToCharArray())[pos];
            }
            catch
            {
                ret = defVal;
            }
            return ret;
        }



        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Hooks Page_Load and sets both button captions from the resource table.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.imgBtn1.Text = HRResource.GetResource("确定", "009020033598");
            this.imgBtn2.Text = HRResource.GetResource("取消", "009020033877");
        }
        #endregion
    }
}
