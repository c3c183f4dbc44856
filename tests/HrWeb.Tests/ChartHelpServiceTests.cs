using System;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.FlowChart;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// Module flow charts (ModuleChart, ModuleImage, SystemSwitch), static process charts, help,
    /// about and service information, the client helpers (ClientGetData, GetAnyValueFromServer)
    /// and the download, dialog and form pages.
    /// </summary>
    public class ChartHelpServiceTests
    {
        private const string WorkbenchModule = "2ef0a5ac-d358-4902-a3b3-8b5d0d6c7e38";

        private static Guid UserId(string account)
        {
            return (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
        }

        /// <summary>Width and height from the JPEG's frame header.</summary>
        private static int[] JpegSize(byte[] jpeg)
        {
            Assert.True(jpeg[0] == 0xFF && jpeg[1] == 0xD8, "not a JPEG");
            for (int i = 2; i + 8 < jpeg.Length; i++)
            {
                if (jpeg[i] == 0xFF && (jpeg[i + 1] == 0xC0 || jpeg[i + 1] == 0xC2))
                {
                    return new[] { jpeg[i + 7] * 256 + jpeg[i + 8], jpeg[i + 5] * 256 + jpeg[i + 6] };
                }
            }
            throw new Exception("no frame header");
        }

        [Fact]
        public void MenuEntersTheWorkbenchChartAndTheRefusedLicenceLogsOff()
        {
            string account = Site.CreateUser("pw");
            Guid module = Guid.NewGuid(), item = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Rights (ID, TreeLevel, Name) VALUES (@p0, 1, '薪酬核算')", module);
            Site.Sql("INSERT INTO HRMS_Rights (ID, ParentID, TreeLevel, Name) VALUES (@p0, @p1, 2, '工资发放')", item, module);
            Site.Sql("INSERT INTO HRMS_RightGroupRights (GroupID, RightID) VALUES (@p0, @p1), (@p0, @p2), (@p0, @p3)", Site.GrantRanges(account, null), new Guid(WorkbenchModule), module, item);
            Site.Sql("INSERT INTO HRMS_ModuleFlowChart (ID, MenuID, Name, Content, IsReleased) VALUES (@p0, @p1, '工作台', @p2, 1), (@p3, @p4, '薪酬核算', @p5, 1)", Guid.NewGuid(), new Guid(WorkbenchModule),
                "<FlowChart><Box Id=\"a\" Left=\"0\" Top=\"0\" Width=\"100\" Height=\"40\" Text=\"请假\" /><Box Id=\"b\" Left=\"160\" Top=\"0\" Width=\"100\" Height=\"40\" Text=\"审批\" /><Arrow Origin=\"a\" Destination=\"b\" /></FlowChart>",
                Guid.NewGuid(), module, "<FlowChart><Box Id=\"a\" Left=\"0\" Top=\"0\" Width=\"100\" Height=\"40\" Text=\"算薪\" /></FlowChart>");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string menu = site.GetText("/NavMenuSubSys.aspx");
                string entry = Regex.Match(menu, "hdDefaultURL = '(ModuleChart[^']*)'").Groups[1].Value;
                Assert.Equal("ModuleChart.aspx?ModuleID=" + WorkbenchModule + "&type=WDGZT", entry);
                Assert.Equal("true", site.GetText("/Public/ClientGetData.aspx?source=GetSystemMenu&menuId=" + WorkbenchModule));

                // What the menu's script asks before opening another module's title or entry, and the chart it opens (no licence asked).
                string title = Regex.Match(menu, "addTitle\\(sortIndex,'薪酬核算','([^']+)'").Groups[1].Value;
                string itemId = Regex.Match(menu, "addItem\\(sortIndex,'工资发放','([^']+)'").Groups[1].Value;
                Assert.Equal("false", site.GetText("/Public/ClientGetData.aspx?source=GetSystemMenu&menuId=" + itemId));
                Assert.Equal("", site.GetText("/Public/ClientGetData.aspx?source=SaveMenuId&menuId=" + title));
                string chart = site.GetText("/ModuleChart.aspx?ModuleID=" + title + "&type=MODULE");
                Assert.Contains("src=\"./ModuleImage.aspx?ChartId=" + module + "&type=MODULE\"", chart);
                Assert.DoesNotContain("Logoff.aspx", chart);

                string page = site.GetText("/" + entry);
                string message = WebUtility.UrlEncode("没有检测到合法的许可，不能使用该功能。(gr)");
                Assert.Contains("DialogBox.aspx?DialogURL=ErrHandle/HumanSystemError.aspx?ErrMsg=" + message + "~" + message, page, StringComparison.OrdinalIgnoreCase);
                Assert.Contains("window.location.href='Logoff.aspx'", page);
                Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_WorkstationLogin WHERE UserName = @p0 AND SystemKey = 'gr'", account));

                HttpResponseMessage image = site.Get("/ModuleImage.aspx?ChartId=" + WorkbenchModule + "&type=WDGZT");
                Assert.Equal("image/jpeg", image.Content.Headers.ContentType.MediaType);
                Assert.Equal(new[] { 280, 60 }, JpegSize(image.Content.ReadAsByteArrayAsync().Result));

                string dialog = site.GetText("/ErrHandle/HumanSystemError.aspx?ErrMsg=" + message + "~" + WebUtility.UrlEncode("详细"));
                Assert.Contains("<span id=\"normalMsg\">没有检测到合法的许可，不能使用该功能。(gr)</span>", dialog);
                Assert.Contains("<span id=\"advanceMsg\">详细</span>", dialog);
            }
        }

        [Fact]
        public void ChartWithoutLicenceSwitchDrawsItsImageMapAndSubCharts()
        {
            string account = Site.CreateUser("pw");
            Guid module = Guid.NewGuid(), sub = Guid.NewGuid(), linked = Guid.NewGuid(), linkedMenu = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_ModuleFlowChart (ID, MenuID, Name, Content, IsReleased) VALUES (@p0, @p1, '设置', @p2, 1), (@p3, NULL, '调动子流程', @p4, 0), (@p5, @p6, '其它模块', '<FlowChart/>', 1)",
                Guid.NewGuid(), module,
                "<FlowChart><Box Id=\"a\" Left=\"10\" Top=\"10\" Width=\"80\" Height=\"30\" ToolTip=\"参数\" Tag=\"FDetailFuncID=ABC;FSystem=0\" />"
                + "<Box Id=\"b\" Left=\"110\" Top=\"10\" Width=\"80\" Height=\"30\" ToolTip=\"调动\" Tag=\"FFlowChartID=" + sub + "\" />"
                + "<Box Id=\"c\" Left=\"210\" Top=\"10\" Width=\"80\" Height=\"30\" Tag=\"FFlowChartID=" + linked + "\" />"
                + "<Box Id=\"d\" Left=\"310\" Top=\"10\" Width=\"80\" Height=\"30\" HyperLink=\"http://help.example/\" Tag=\"FTarget=_blank\" /></FlowChart>",
                sub, "<FlowChart><Box Id=\"a\" Left=\"0\" Top=\"0\" Width=\"50\" Height=\"20\" Text=\"申请\" /></FlowChart>", linked, linkedMenu);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText("/ModuleChart.aspx?ModuleID=" + module + "&type=XTSZ");
                Assert.Contains("系统设置", page);
                Assert.Contains("src=\"./ModuleImage.aspx?ChartId=" + module + "&type=XTSZ\"", page);
                Assert.Contains("<AREA SHAPE=\"rect\" COORDS=\"10,10,90,40\" ALT=\"参数\" onmouseover=\"MouseOver()\" onmouseout=\"MouseOut()\" onclick=\"ModuleChartAction('abc','')\" />", page);
                Assert.Contains("onclick=\"SubChartAction('" + sub + "','')\"", page);
                Assert.Contains("onclick=\"ModuleChartAction('" + linkedMenu + "','')\"", page);
                Assert.Contains("HREF=\"http://help.example/\" ALT=\"\" onmouseover=\"MouseOver()\" onmouseout=\"MouseOut()\" TARGET=\"_blank\"", page);

                string subPage = site.GetText("/ModuleChart.aspx?ModuleID=" + sub + "&type=SUBCHART");
                Assert.Contains("调动子流程", subPage);
                Assert.Equal(new[] { 70, 40 }, JpegSize(site.Get("/ModuleImage.aspx?ChartId=" + sub + "&type=SUBCHART").Content.ReadAsByteArrayAsync().Result));

                string missing = site.GetText("/ModuleChart.aspx?ModuleID=" + Guid.NewGuid() + "&type=SUBCHART");
                Assert.Contains("alert('此流程图不存在，请联系管理员！');", missing);
                Assert.DoesNotContain("ModuleImage.aspx", missing);
            }
        }

        [Fact]
        public void OlderSystemSwitchIsRefusedTooAndWithoutTypeShowsOnlyItsBanner()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText("/SystemSwitch.aspx?type=JXGL");
                Assert.Contains("ErrMsg=" + WebUtility.UrlEncode("没有检测到合法的许可，不能使用该功能。(gr)"), page, StringComparison.OrdinalIgnoreCase);
                Assert.Contains("window.location.href='Logoff.aspx'", page);
                string plain = site.GetText("/SystemSwitch.aspx");
                Assert.Contains("453009", plain);
                Assert.DoesNotContain("<img", plain);
            }
        }

        [Fact]
        public void HelpListsNewAndChangedFunctionsAndKeepsTheWizardFlag()
        {
            string account = Site.CreateUser("pw");
            Guid module = Guid.NewGuid(), function = Guid.NewGuid(), other = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Rights (ID, TreeLevel, Name) VALUES (@p0, 1, '培训发展')", module);
            Site.Sql("INSERT INTO HRMS_Rights (ID, ParentID, TreeLevel, Name) VALUES (@p0, @p2, 2, '培训计划'), (@p1, @p2, 2, '培训评估')", function, other, module);
            Site.Sql("INSERT INTO HRMS_FunctionDescription (ID, PermissionID, FunctionName, Description, IsNew) VALUES (@p0, @p2, '计划导入', '从表格导入', true), (@p1, @p3, '评估汇总', '按部门汇总', false)",
                Guid.NewGuid(), Guid.NewGuid(), function, other);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string page = site.GetText("/Public/PUB_Help.aspx");
                Assert.Contains("<td>培训计划</td><td>计划导入</td><td>从表格导入</td><td>是</td>", page);
                Assert.Contains("<td>培训评估</td><td>评估汇总</td><td>按部门汇总</td><td>否</td>", page);
                Assert.Contains("nodeid=\"" + function + "!Level2\"", page);
                Assert.Contains("checked=\"checked\"", page);

                string chosen = Site.Text(site.PostBack("/Public/PUB_Help.aspx", page, new System.Collections.Generic.Dictionary<string, string>
                {
                    { "__EVENTTARGET", "TreenodeSelectChanged" }, { "permissionID", other + "!Level2" }, { "permissionName", "培训评估" }, { "CheckBox1", "on" }
                }));
                Assert.Contains("评估汇总", chosen);
                Assert.DoesNotContain("计划导入", chosen);

                site.PostBack("/Public/PUB_Help.aspx", chosen, new System.Collections.Generic.Dictionary<string, string> { { "__EVENTTARGET", "CheckBox1" } });
                Assert.Equal((short)0, Site.Sql("SELECT DisplayHelpWizard FROM HM_Employees WHERE EM_ID = @p0", Site.EmployeeOf(account)));
                Assert.DoesNotContain("checked=\"checked\"", site.GetText("/Public/PUB_Help.aspx"));
            }
        }

        [Fact]
        public void AboutAndServiceInformationShowTheirTagsAndNoServiceDate()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("src=\"../images/hrwebabout_KSE.jpg\" alt=\"chs\"", site.GetText("/Public/About.aspx"));
                Assert.Contains("服务截止日期：未找到相关信息。", site.GetText("/Public/ServiceInfo.aspx"));
                Assert.Equal("0^|^0001-01-01^|^http://support-portal.example/", site.GetText("/Public/ClientGetData.aspx?source=GetServerUrl&serviceType=0"));
                Assert.Equal("", site.GetText("/Public/ClientGetData.aspx?source=getlicensecompany"));
                Assert.Equal("没有检测到合法的许可，不能使用该功能。", site.GetText("/Public/ClientGetData.aspx?source=checklicfile&language=zh-CHS"));
            }
        }

        [Fact]
        public void ClientHelpersAnswerFromTheSessionAndTheDatabase()
        {
            string account = Site.CreateUser("pw");
            Guid right = Guid.NewGuid(), ceo = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Rights (ID, TreeLevel, Name, HelpUrl) VALUES (@p0, 1, '薪酬', 'help/pay.htm')", right);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string data = "/Public/ClientGetData.aspx?source=";
                Assert.Equal("my", site.GetText(data + "GetUserGroupType"));
                Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name, GroupClass) VALUES (@p0, 'CEO', 2)", ceo);
                Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) VALUES (@p0, @p1)", UserId(account), ceo);
                Assert.Equal("ceo", site.GetText(data + "GetUserGroupType"));

                string login = LoginLib.Decode(WebUtility.UrlDecode(site.GetText(data + "GetLoginInfo&menuID=m1")));
                Assert.Matches("^ACCOUNT=1&UID=" + account + "&PWD=pw&LANGUAGE=[^&]*&FROM=OtherSystem&MENUID=m1&ACTPWD=&ISNORMALLOGIN=1$", login);

                Site.Sql("DELETE FROM t_UserProfile WHERE FKey = 'HRCLIENTURL'");
                Assert.Equal("http://127.0.0.1/k3hrclient/", site.GetText(data + "GetClickOnceURL"));
                Site.Sql("INSERT INTO t_UserProfile (FUserID, FKey, FValue) VALUES (16394, 'HRCLIENTURL', 'http://admin.example/c')");
                Assert.Equal("http://admin.example/c/", site.GetText(data + "GetClickOnceURL"));

                Assert.Equal("help/pay.htm", site.GetText(data + "GetHelpMenuID&menuID=" + right.ToString().ToUpper()));
                Assert.Equal("0", site.GetText(data + "GetVersionInfo"));
                Assert.Equal("true", site.GetText(data + "ISHRLongin"));
                Assert.Equal("false", site.GetText(data + "setsessionf7unitobjective&select=a"));
                Assert.Equal("true", site.GetText(data + "setsessionf7projectdoc&selecttype=employee&xmlpath="));
                Assert.Equal("var LanguageID = 'zh-CHS';\n", site.GetText("/Public/GetAnyValueFromServer.aspx?GetType=languageid"));

                Assert.Equal("true", site.GetText(data + "setpaworkstation"));
                Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_WorkstationLogin WHERE UserName = @p0", account));
                Assert.Equal("", site.GetText(data + "setpaworkstation"));
            }
        }

        [Fact]
        public void SchemeAndContractChecks()
        {
            string account = Site.CreateUser("pw"), other = Site.CreateUser("pw");
            Guid scheme = Guid.NewGuid(), contract = Guid.NewGuid(), accessory = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_RPT_Schema (ID, OwnerID, ReportName) VALUES (@p0, @p1, 'EmpBaseInfoRpt')", scheme, UserId(account));
            Site.Sql("INSERT INTO HM_EM_ContractAccessory (ID) VALUES (@p0)", accessory);
            Site.Sql("INSERT INTO HM_EM_Contracts (ID, ContractFile) VALUES (@p0, @p1)", contract, accessory.ToString());
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string data = "/Public/ClientGetData.aspx?source=";
                Assert.Equal("true", site.GetText(data + "schema&schemaid=" + scheme + "&userid=" + UserId(account)));
                Assert.Equal("false", site.GetText(data + "schema&schemaid=" + scheme + "&userid=" + UserId(other)));

                site.GetText(data + "SetStraightSchema&reportType=EmpBaseInfoRpt&userId=" + UserId(account) + "&schemaId=" + scheme + "&isCheck=true");
                Assert.Equal(1, Site.Sql("SELECT SchemeType FROM HR_RPT_Schema WHERE ID = @p0", scheme));

                Assert.Equal("false", site.GetText(data + "hasreciver&schemeid=" + scheme));
                Site.Sql("INSERT INTO HR_IndexMailRecipient (SchemeID) VALUES (@p0)", scheme);
                Assert.Equal("true", site.GetText(data + "hasreciver&schemeid=" + scheme));

                Assert.Equal("", site.GetText(data + "isAllowDelScheme&reportType=PaTypeScheme&schemaid=" + scheme));
                Site.Sql("INSERT INTO HR_PaTypeScheme (SchemeID) VALUES (@p0)", scheme);
                Assert.Equal("该方案已被使用，不能删除！", site.GetText(data + "isAllowDelScheme&reportType=PaTypeScheme&schemaid=" + scheme));

                Assert.Equal("true", site.GetText(data + "GetEmployeeContract&EmployeeContractID=" + contract));
                Assert.Equal("false", site.GetText(data + "GetEmployeeContract&EmployeeContractID=" + Guid.NewGuid()));
                Assert.Equal("false", site.GetText(data + "GetEmployeeContract"));

                HttpResponseMessage filter = site.PostBack(data + "BuildReportFilter", "", new System.Collections.Generic.Dictionary<string, string>());
                Assert.Equal("0", Site.Text(filter));
            }
        }

        [Fact]
        public void ReportFilterSchemaGivesTheSqlParts()
        {
            XmlDocument schema = SchemaFactory.Instance.CreateSchemaContent(
                "<Field tableName=\"e\" sysName=\"Name\" showName=\"姓名\"/><Field tableName=\"e\" sysName=\"Code\" showName=\"代码\"/>",
                "<Table>HM_Employees</Table>", "e.Code like 'A%' and e.Age < 30",
                "<Field tableName=\"e\" sysName=\"Code\" sort=\"DESC\"/>", "", "", "", "");
            Assert.Equal("e.Name AS [姓名],e.Code AS [代码]", SchemaConvert.GetSqlSelect(schema));
            Assert.Equal("e.Code like 'A%' and e.Age < 30", SchemaConvert.GetSqlWhere(schema));
            Assert.Equal("e.Code DESC", SchemaConvert.GetSqlOrder(schema));
        }

        [Fact]
        public void BoxTagsGiveTheirValuesAndNullWhenMissing()
        {
            BoxTagInfo tag = new BoxTagInfo();
            tag.LoadFromString("FDetailFuncID=A1; FSystem=1;bad;FTarget=_top");
            Assert.Equal("A1", tag.GetValue("FDetailFuncID"));
            Assert.Equal("1", tag.GetValue("FSystem"));
            Assert.Null(tag.GetValue("FFlowChartID"));
            Assert.Equal("_top", tag.FTarget);
            tag.LoadFromString("");
            Assert.Equal("", tag.FTarget);
        }

        [Fact]
        public void DownloadDialogAndFormPages()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string download = site.GetText("/Public/SVGDownloadPage.aspx");
                Assert.Contains("组件下载", download);
                Assert.Contains("href=\"../Download/CHS/\"", download);
                Assert.Contains("受信任的站点", site.GetText("/ClientIESetting.aspx"));
                Assert.Contains("value=\"确定\"", site.GetText("/Public/ServiceExpireAlert.aspx"));
                Assert.Contains("src=\"ErrHandle/HumanSystemError.aspx?ErrMsg=a~&lt;b", site.GetText("/DialogBox.aspx?DialogURL=" + WebUtility.UrlEncode("ErrHandle/HumanSystemError.aspx?ErrMsg=a~<b>")));
                Assert.Contains("<form", site.GetText("/Public/formPost.aspx"));
            }
        }
    }
}
