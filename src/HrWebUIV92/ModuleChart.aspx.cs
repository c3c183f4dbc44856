using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;

using MindFusion.WebChart;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.ERP.HRMS.BusinessFacade.FlowChart;

namespace HrWebUIV92
{
    /// <summary>
    /// 功能模块图显示页面
    /// 
    /// </summary>
    public class ModuleChart : Kingdee.HR.Base.KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase mbChartName;
        protected Literal ltscript;
        protected bool NoPayUser;
        protected Literal ltImageMap;
        private MindFusion.WebChart.FlowChart _flowChart;

        protected string ImageUrl = "";

        /**
         * page_load中按照type进行分类处理，显示对应的流程图，
         * 并按照对应的系统标识切换当前登陆的系统。
         */
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(ModuleChart));
            mbChartName.text = HRResource.GetResource("系统流程图", "009020033650");
            mbChartName.ImgPosition = "images";
            try
            {
                string moduleId = Request["ModuleID"];
                string type = Request["type"];
                if (type != null)
                {
                    string systemKey = "gr";             //人力系统登陆标识
                    type = type.Trim();
                    switch (type)
                    {
                        case "SYS":    //工资系统
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("系统流程图", "009020033650");
                            return;
                        case "SZMX":   //薪酬设计
                            systemKey = "sz";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("能力素质模型", "009020033651");
                            break;
                        case "JXGL":   
                            systemKey = "jx";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("绩效管理", "009020033652");
                            break;
                        case "ZZGH":
                            systemKey = "rs";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("组织规划", "009020033653");
                            break;
                        case "ZYGL":
                            systemKey = "rs";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("职员管理", "009020033671");
                            break;
                        case "ZPXB":
                            systemKey = "zp";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("招聘选拔", "009020033654");
                            break;
                        case "PXFZ":
                            systemKey = "px";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("培训发展", "009020033655");
                            break;
                        case "KQGL":
                            systemKey = "rs";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("考勤管理", "009020033656");
                            break;
                        case "CXBB":
                            systemKey = "cx";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("查询报表", "009020033657");
                            break;
                        case "XCSJ":
                            systemKey = "epa";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("薪酬设计", "009020033658");
                            break;
                        case "XCHS":
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("薪酬核算", "009020033672");
                            return;
                        case "SBFL":
                            systemKey = "fl";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("社保福利", "009020033659");
                            break;
                        case "JLRPT":
                            systemKey = "jlr";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("经理人平台", "009020033660");
                            break;
                        case "CEO":
                            systemKey = "ceo";
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("CEO平台", "009020033670");                          
                            break;
                        case "CSHSZ":
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("初始化设置", "009020033661");
                            return;
                        case "XTSZ":
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("系统设置", "009020033662");
                            return;
                        case "GZLSZ":
                            DisplayChart(moduleId);
                            mbChartName.text = HRResource.GetResource("工作流设置", "009020033673");
                            return;
                        case "WDGZT":
                            if ( this.Session["UserGroupType"] != null )
                            {
                                //判断是那个人登陆进来的 CEO or 经理人 or 非以上

                                string sUserGroupType = this.Session["UserGroupType"].ToString().ToLower();
                                if (sUserGroupType == "jlr")
                                {
                                    systemKey = "jlr";
                                    //判断是否有可用流程图
                                    if (moduleId == "2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38")
                                    {
                                        moduleId = "8dea4f6f-e93e-45cf-95ef-fad9c872a68f";
                                    }
                                    DisplayChart(moduleId);
                                    mbChartName.text = HRResource.GetResource("经理人平台", "009020033660");
                                }
                                else if (sUserGroupType == "ceo")
                                {
                                    systemKey = "ceo";
                                    //判断是否有可用流程图
                                    if (moduleId == "2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38")
                                    {
                                        moduleId = "335b35c2-c5a0-4254-8306-abd7b1dab193";
                                    }
                                    DisplayChart( moduleId );
                                    mbChartName.text = HRResource.GetResource("CEO平台", "009020033670");
                                }
                                else
                                {
                                    systemKey = "gr";
                                    DisplayChart( moduleId );
                                    mbChartName.text = HRResource.GetResource("我的工作台", "009020033663");
                                }
                            }
                            else
                            {
                                systemKey = "gr";
                                DisplayChart( moduleId );
                                mbChartName.text = HRResource.GetResource("我的工作台", "009020033663");
                            }

                            break;
                        case "SUBCHART":
                            systemKey = "subchart";
                            DisplayChart(moduleId);
                            break;
                        default:
                            systemKey = "subchart";
                            DisplayChart(moduleId);
                            break;
                    }

                    if (systemKey != "subchart")
                    {

                        string loginedSystemKey = Session["SystemKey"].ToString();
                        int grantEmployee = LoginLib.GetGrantEmployeeSum();
                        if (grantEmployee > 0)
                        {
                            //当授权人数大于0时，切换到人力系统登陆

                            if (loginedSystemKey == "hr")
                            {
                                return;
                            }

                            string userID = HttpContext.Current.User.Identity.Name;
                            string password = Session["HrUserPassWord"].ToString();
                            LoginLib login = new LoginLib();
                            login.Logout(( string )Session.Contents["Workstation"], loginedSystemKey);
                            login.Login(Session["HrDbID"].ToString(), ( string )Session.Contents["Workstation"], userID, password, "hr");

                            //切换到人力系统登陆key
                            Session["SystemKey"] = "hr";
                        }
                        else
                        {
                            if (loginedSystemKey == systemKey)
                            {
                                return;
                            }

                            string userID = HttpContext.Current.User.Identity.Name;
                            string password = Session["HrUserPassWord"].ToString();
                            LoginLib login = new LoginLib();
                            login.Logout(( string )Session.Contents["Workstation"], loginedSystemKey);
                            login.Login(Session["HrDbID"].ToString(), ( string )Session.Contents["Workstation"], userID, password, systemKey);

                            //切换到对应系统的登陆key
                            Session["SystemKey"] = systemKey;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg2;
                string msg;
                if (ex.Message.IndexOf(HRResource.GetResource("使用超过三个月", "009020033665")) != -1)
                {
                    msg2 = Server.UrlEncode(HRResource.GetResource("正在使用的站点数已满，并且该账套职员数已超过50人。", "009020033666"));
                    msg = Server.UrlEncode(HRResource.GetResource("正在使用的站点数已满！", "009020033664"));
                }
                else if (NoPayUser)
                {
                    msg = Server.UrlEncode(HRResource.GetResource("请联系系统管理员把当前用户设为K3用户！", "009020033667"));
                    msg2 = Server.UrlEncode(HRResource.GetResource("该用户未绑定对应的工资用户！", "009020033668"));
                }
                else
                {
                    msg2 = Server.UrlEncode(ex.Message);
                    msg = msg2;
                }
                string script = @"<SCRIPT language=""javascript"" > var opurl=""DialogBox.aspx?DialogURL=ErrHandle/HumanSystemError.aspx?ErrMsg=" + msg + "~" + msg2 + @""";";
                script += "window.showModalDialog(opurl, \"" + HRResource.GetResource("错误信息", "009020033669") + "\",\"dialogWidth:425px;dialogHeight:106px;status:no;resizable: yes; scroll:no\");";
                script += "window.location.href='Logoff.aspx';</SCRIPT>";
                Response.Write(script);
                Response.End();
            }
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
            this.ltImageMap.PreRender += new System.EventHandler(this.ltImageMap_PreRender);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        internal static MindFusion.WebChart.FlowChart InitalizeFlowChart(ModuleChartInfo chartInfo) 
        {
            MindFusion.WebChart.FlowChart flowChart = new MindFusion.WebChart.FlowChart();

            if (chartInfo != null && chartInfo.ChartID != System.Guid.Empty)
            {
                flowChart.LoadFromString(chartInfo.Content);
            }
            else
            {
                flowChart.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
                flowChart.ClientToDoc(new System.Drawing.Rectangle(0, 0, 10, 10));
            }
            flowChart.AntiAlias = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            flowChart.ShowGrid = false;
            flowChart.ZoomFactor = 100;
            flowChart.FitDocToObjects(10);
            return flowChart;
        }

        internal static ModuleChartInfo GetChart(string type, string moduleId)
        {
            ModuleChartInfo chartInfo = null;
            if (moduleId != null && moduleId != "")
            {
                switch (type)
                {
                    case "SUBCHART":
                        //子流程图设计入口时，流程图id放在了moduleid标签上了，
                        //除此外还有权限设计左部树菜单子节点（没加载时展开图节点请求数据 addEdge）和
                        //权限设置右部表格查看时(viewChart)用到此参数存放子流程图id，但没避免没必要的代码更改
                        //故造成此处的子流程图请求流程图信息时逻辑上的不自然，如需更改注意以上几个地方的更改
                        ModuleFlowChart flowChart = new ModuleFlowChart(new Guid(moduleId.Trim()));
                        chartInfo = flowChart.ChartInfo;
                        break;
                    default:
                        chartInfo = ModuleFlowChart.GetReleasedChartByModuleID(new Guid(moduleId));
                        break;
                }   
            }
             return chartInfo;
        }

        private void DisplayChart(string moduleId)
        {
            if (moduleId != null && moduleId != "")
            {
                string type = Request["type"];
    
                //数据库读取模块流程图             
                ModuleChartInfo chartInfo = GetChart(type,  moduleId);

                if (type == "SUBCHART")
                {
                    if (chartInfo != null && chartInfo.ChartID != System.Guid.Empty)
                    {
                        mbChartName.text = chartInfo.Name;
                    }
                    else
                    {
                        ltscript.Text = "alert('" + HRResource.GetResource("此流程图不存在，请联系管理员！", "009020033674") + "');";
                        return;
                    }
                }
                _flowChart = InitalizeFlowChart(chartInfo);   
                
                if (Cache[moduleId] == null)
                {
                    Cache.Insert(moduleId, _flowChart, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(30));
                }

                ImageUrl = "./ModuleImage.aspx?ChartId=" + moduleId + "&type=" + type;
            }
        }   

        private string createMap()
        {                                
            if ( _flowChart != null)
            {
                HtmlBuilder f = new HtmlBuilder(_flowChart);
                f.CreatingArea += new AreaEventHandler(this.InsertTarget);
                return f.CreateImageMap("chartMap");
            }
            return "";
            
        }


        //处理区域连接，WebChart保存信息是建立在HTML标签上进行JS操作的，为避免冲突处理省略掉这些标签。
        private void InsertTarget(object sender, AreaEventArgs e)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Root></Root>");
            XmlElement areaElem = doc.CreateElement("AREA");

            char[] splitChars = { ' ', '\n', '\r', '\t' };
            string[] tokens = e.AreaTag.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length > 5)
            {
                int pos = 0;
                for (int idx = 1; idx < 4; idx++)
                {
                    pos = tokens[idx].IndexOf('=');
                    if (pos > 0) areaElem.SetAttribute(tokens[idx].Substring(0, pos), tokens[idx].Substring(pos + 1).Replace("\"", ""));
                }
            }
            areaElem.SetAttribute("ALT", e.Item.ToolTip);
            areaElem.SetAttribute("onmouseover", "MouseOver()");
            areaElem.SetAttribute("onmouseout", "MouseOut()");
            BoxTagInfo boxTag = new BoxTagInfo();
            boxTag.LoadFromString(e.Item.Tag.ToString());
            if (boxTag.GetValue("FDetailFuncID") != null && boxTag.GetValue("FSystem") != "1" )
            {
                areaElem.RemoveAttribute("HREF");
                areaElem.SetAttribute("onclick", "ModuleChartAction('" + boxTag.GetValue("FDetailFuncID").ToLower() + "','')");
            }
            else if (boxTag.GetValue("FFlowChartID") != null )
            {
                ModuleChartInfo chart = ModuleFlowChart.GetChartByID( new  Guid(boxTag.GetValue("FFlowChartID").Trim()));
                if (chart != null)
                {
                    Guid menuID = chart.MenuID;
                    if (menuID == System.Guid.Empty)
                    {
                        areaElem.SetAttribute("onclick", "SubChartAction('" + boxTag.GetValue("FFlowChartID").ToLower() + "','')");
                    }
                    else
                    {
                        areaElem.SetAttribute("onclick", "ModuleChartAction('" + menuID.ToString() + "','')");
                    }
                }
                else
                {
                    areaElem.RemoveAttribute("onmouseover");
                    areaElem.RemoveAttribute("onmouseout");
                }
                areaElem.RemoveAttribute("HREF");
            }
            else
            {
                try
                {
                    string target = areaElem.GetAttribute("HREF");
                    if (target != null)
                    {
                        target = target.Trim();
                        if (target.StartsWith("HTTP://", true, System.Globalization.CultureInfo.InvariantCulture) || target.StartsWith("HTTPS://", true, System.Globalization.CultureInfo.InvariantCulture))
                        {
                            areaElem.SetAttribute("TARGET", boxTag.FTarget);
                        }
                        else if (target.StartsWith("javascript:", true, System.Globalization.CultureInfo.InvariantCulture))
                        {
                            areaElem.SetAttribute("onclick", target.Substring(target.IndexOf(":", 0) + 1));
                            areaElem.RemoveAttribute("HREF");
                        }
                        else
                        {
                            areaElem.SetAttribute("onclick", target);
                            areaElem.RemoveAttribute("HREF");
                        }
                    }
                }
                catch { }
            }
            e.AreaTag = areaElem.OuterXml;
        }

      
        private void ltImageMap_PreRender(object sender, System.EventArgs e)
        {
            ltImageMap.Text = "\n\r" + createMap();
        } 
    }
}
