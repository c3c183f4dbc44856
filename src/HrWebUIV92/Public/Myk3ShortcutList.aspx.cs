using System;
using System.Web;
using System.Data;

using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.Library;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.Public
{
    /// <summary>
    /// 快捷方式列表显示
    /// </summary>
    public class Myk3ShortcutList : KDBasePage
    {
        #region 声明控件
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        #endregion

        #region WebControl的生命周期

        #region 页面载入代码
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(Myk3ShortcutList));
            MyBanner1.text = this.Resources["462080"];
        }

        protected string GetIcon()
        {
            Guid userID = WebUtils.CurrentUser.ID;
            return GetIcon(userID);
        }

        protected string GetIcon(Guid userID)
        {
            DataTable dt = new DataTable();
            dt = MyK3Function.GetUserFunctionList(userID);
            string result = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dtr = dt.Rows[i];
                int icoIndex = (int.Parse(dtr["FRow"].ToString()) - 1) * 6 + int.Parse(dtr["FCol"].ToString());
                string index = icoIndex.ToString(); //快捷方式图标索引号
                string FSubSys = dtr["FSubSystem"].ToString();
                string itemID = dtr["FItemID"].ToString();
                string frow = dtr["FRow"].ToString();
                string fcol = dtr["FCol"].ToString();
                string fname = dtr["FName"].ToString();
                string ficon = dtr["FIcon"].ToString();
                string userdefined = dtr["FUserDefined"].ToString();
                string Url;
                if (userdefined == "1")
                {
                    Url = dtr["FUrl"].ToString();
                }
                else
                {
                    Url = "../" + dtr["FUrl"].ToString();
                }
                string code;
                if (dtr["FCode"].ToString().Equals("") || dtr["FCode"].ToString() == null)
                {
                    code = "null";
                }
                else
                {
                    code = dtr["FCode"].ToString();
                }

                string chr34 = "\\'"; //转换“
                fname = EncodeForScript(fname);
                ficon = EncodeForScript(ficon);
                Url = EncodeForScript(Url);
                result += "AInfo[" + index + "]=" + index + ";";//保存快捷方式对应索引号，图标样式以一维数组表格形式实现
                result += "divFunc" + index + @".firstChild.rows[0].firstChild.innerHTML=""<IMG name=Icon" + index + " SysID=" + FSubSys + " itemID=" + itemID
                    + " index=" + index + " url=" + chr34 + Url + chr34
                    + " Row=" + frow + " Col=" + fcol + " FName=" + chr34 + fname + chr34 + " code=" + code + " userDefined=" + userdefined
                    + " icon=" + chr34 + ficon + chr34 + " IsIcon=Icon SRC=" + chr34 + "../images/" + ficon + chr34 + " BORDER=0 alt=" + chr34
                    + fname + chr34 + @" class=FuncIcon onmouseover=iconHover(); onmouseout=iconDefault();>"";";
                result += @"divFunc" + index + @".firstChild.rows[1].firstChild.innerHTML='<span style=font-size:9pt>" + fname + @"</span>';";
            }
            return result;
        }

        private static string EncodeForScript(string s)
        {
            return HttpUtility.HtmlEncode(s).Replace("'", "&#39;").Replace("\\", "&#92;").Replace("\r", "&#13;").Replace("\n", "&#10;");
        }

        private DataTable CreateData()
        {
            //生成快捷方式列表的示例数据
            DataRow dtr;
            DataTable dataTable1 = new DataTable();
            dataTable1.Columns.Add(new DataColumn("userid", typeof(string)));
            dataTable1.Columns.Add(new DataColumn("index", typeof(string)));
            dataTable1.Columns.Add(new DataColumn("itemid", typeof(string)));
            dataTable1.Columns.Add(new DataColumn("url", typeof(string)));
            dataTable1.Columns.Add(new DataColumn("row", typeof(string)));
            dataTable1.Columns.Add(new DataColumn("col", typeof(string)));
            dataTable1.Columns.Add(new DataColumn("name", typeof(string)));
            dataTable1.Columns.Add(new DataColumn("code", typeof(string)));
            dataTable1.Columns.Add(new DataColumn("userdefined", typeof(string)));
            dataTable1.Columns.Add(new DataColumn("icon", typeof(string)));
            int frow = 0;
            int fcol = 0;
            for (int i = 1; i <= 7; i++)
            {
                dtr = dataTable1.NewRow();
                dtr[0] = "administrator";
                dtr[1] = i.ToString();
                dtr[2] = "Item" + i.ToString();
                dtr[3] = "IFrameNamedTable.aspx";
                if (i % 6 == 0)
                {
                    frow = i / 6;
                }
                else
                {
                    frow = i / 6 + 1;
                }
                dtr[4] = frow;
                if (i % 6 == 0)
                {
                    fcol = 6;
                }
                else
                {
                    fcol = i % 6;
                }
                dtr[5] = fcol;
                dtr[6] = HRResource.GetResource("档案维护", "009020035863") + i.ToString();
                dtr[7] = "code";
                dtr[8] = "userdefined";
                dtr[9] = "ico_lygl_1.gif";
                dataTable1.Rows.Add(dtr);
            }
            return dataTable1;
        }

        #endregion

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
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
        #endregion

    }
}
