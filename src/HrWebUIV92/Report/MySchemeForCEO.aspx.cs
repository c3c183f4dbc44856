/*
 * Lists the current employee's CEO-type report schemes in a repeater and opens the one the user
 * clicks in a new browser window. A click posts back to rpt_ItemCommand, which copies the command
 * argument into hdSchemaId and calls OpenSelectedReport. That method gets the report address from
 * GetUrl and writes a JavaScript statement into ltscript for the browser to run. GetUrl also
 * stores the scheme's filter content in session through SchemeUrl.SetReportSession before it
 * builds the address. Each string placed inside a generated script literal first passes through
 * EncodeJsString.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using HRWebUI.Report;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// MySchemeForCEO 的摘要说明。
    /// </summary>
    public class MySchemeForCEO : Kingdee.HR.Base.KDBasePage
    {
        protected System.Web.UI.WebControls.Literal ltscript;
        protected System.Web.UI.WebControls.Repeater rpt;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaId;
        protected System.Web.UI.HtmlControls.HtmlInputHidden availHeight;
        protected System.Web.UI.HtmlControls.HtmlInputHidden availWidth;
        /// <summary>
        /// A random value from 1 to 5, held as text and chosen again on every request, postbacks
        /// included.
        /// </summary>
        public string imgIndex;

        public string paClsTypeID;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            this.PrepareResources(typeof(MySchemeList));
            // The seed is the current minute (0 to 59), so all requests in the same clock minute
            // get the same number.
            Random ran = new Random(DateTime.Now.Minute);
            imgIndex = ran.Next(1, 6).ToString();
            paClsTypeID = "0";
            if (!this.Page.IsPostBack)
            {
                this.BindData();
            }
        }

        private void BindData()
        {

            Employee emp = WebUtils.CurrentEmployee;
            if (emp != null)
            {
                string user_type_id = "0001";							//CEO类型方案

                // A null result leaves the repeater unbound, so the list shows no items.
                DataTable dt = CategorySchemes.GetSchemaListByEmployee(emp.ID, emp.userID, user_type_id, true);
                if (dt != null)
                {
                    rpt.DataSource = dt;
                    rpt.DataBind();
                }
            }
        }


        /// <summary>
        /// Returns the report address for a scheme id, or null when the id is not a GUID. In that
        /// case the four SQL condition keys in session are set to empty strings.
        /// </summary>
        public string GetUrl(string id)
        {
            try
            {
                Guid schemaId = new Guid(id);
                if (id != null && id != "")
                {
                    FilterSchema _filterScheme = new FilterSchema(schemaId);
                    string schemaUrl = "";
                    string reportName = _filterScheme.ReportName;

                    // The scheme's saved filter content goes into session before the address is
                    // built.
                    SchemeUrl.SetReportSession(_filterScheme.Content, reportName);

                    switch (reportName)
                    {
                        case "TGFX":
                            // TGFX reports get the raw text of the hidden field instead of the
                            // formatted Id of the loaded scheme.
                            schemaUrl = SchemeUrl.GetReportUrl(reportName, hdSchemaId.Value);
                            break;

                        default:
                            schemaUrl = SchemeUrl.GetReportUrl(reportName, _filterScheme.Id.ToString());
                            break;
                    }
                    return schemaUrl;
                }
                else
                {
                    //没有订制方案ID。则将条件清空。
                    Session["sqlselect"] = "";
                    Session["sqlwhere"] = "";
                    Session["sqlorder"] = "";
                    Session["sqlwhereadvance"] = "";
                    return null;
                }
            }
            catch
            {
                //不是订制方案ID。则将条件清空。
                Session["sqlselect"] = "";
                Session["sqlwhere"] = "";
                Session["sqlorder"] = "";
                Session["sqlwhereadvance"] = "";
                return null;
            }
        }

        /// <summary>
        /// hdSchemaId must be filled beforehand; an empty value throws instead of producing a
        /// script.
        /// </summary>
        private void OpenSelectedReport()
        {
            if (hdSchemaId.Value == string.Empty || hdSchemaId.Value == null)
            {
                throw new Exception("the schemaId is null");
            }
            string schemeId = hdSchemaId.Value;

            try
            {
                // Text that is not a GUID throws here. That jumps to the catch branch, which opens
                // the statistical detail page with the raw id instead.
                Guid schemaId = new Guid(hdSchemaId.Value);
                string url = GetUrl(schemeId);
                // The window height and width come from the posted hidden fields availHeight and
                // availWidth.
                string features = "left=0,top=0,height="
                    + availHeight.Value + ",width="
                    + availWidth.Value + ",center=yes,help=no,resizable=yes,status=no,scroll=yes";
                if (url == null || url == "")
                {
                    // An empty address shows an alert with a localized message and opens nothing.
                    ltscript.Text = "alert('" + Resources["1081008"] + "');";
                    return;
                }

                // An address that still contains the {PaClsTypeID} placeholder goes to the client
                // function RepClsIDAndOpenWindow instead of a direct window.open.
                if (url.IndexOf("{PaClsTypeID}") > -1)
                {
                    ltscript.Text = "RepClsIDAndOpenWindow('" + EncodeJsString(url) + "');";
                }
                else
                {
                    ltscript.Text = "window.open('" + EncodeJsString(url) + "','_blank','" + EncodeJsString(features) + "')";
                }
            }
            catch
            {
                string url = "../Report/StatAnalysisRptDetail.aspx?RptID=" + hdSchemaId.Value;
                string features = "width=800,height=600,status=no,toolbar=no,menubar=yes,location=no, scrollbars=yes, resizable=yes";
                ltscript.Text = "window.open('" + EncodeJsString(url) + "','_blank','" + EncodeJsString(features) + "')";
            }

        }

        /// <summary>
        /// Escapes text for use inside a single- or double-quoted JavaScript literal; null becomes
        /// an empty string.
        /// </summary>
        private static string EncodeJsString(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                    case '\'':
                    case '"':
                    case '<':
                    case '>':
                    case '&':
                        // Each of these characters becomes a two-digit hex escape. For example, an
                        // apostrophe (code 0x27) becomes \x27, so it can neither close the literal
                        // nor form markup.
                        sb.Append("\\x").Append(((int)c).ToString("x2"));
                        break;
                    default:
                        if (c < ' ' || c == '\u2028' || c == '\u2029')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }
        protected void rpt_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // Other command names are ignored.
            if (e.CommandName == "OpenSelectedReport")
            {
                this.hdSchemaId.Value = e.CommandArgument.ToString();
                this.OpenSelectedReport();
            }
        }
    }
}
