using System;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Kingdee.ERP.HRMS.BusinessFacade.HRStaticTarget;
using Kingdee.ERP.HRMS.BusinessFacade.MyHR;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// My HR for managers (home, indicators, team, search, a subordinate's details and plans) and
    /// personal shortcuts with their web service.
    /// </summary>
    public class MyHRTests
    {
        /// <summary>The function permission whose data range limits My HR (team, counts).</summary>
        private static readonly Guid MyHRRight = new Guid("2D5ED1DD-13EC-4A99-937C-C73C0323E79C");

        /// <summary>The 姓名 field of HM_Employees, which My HR's 职员查询 searches by.</summary>
        private const string EmployeeNameField = "CB25FACB-5849-47AB-8142-CDD91F1FA3A3";

        /// <summary>
        /// A manager (user with an employee) in a new company's department, with two subordinates in
        /// positions under his, and the company as the data range of My HR.
        /// </summary>
        private class Team
        {
            public string Account, Code, Tag;
            public Guid User, Manager, Position, Dept, Company, Junior1, Junior2;

            public Team(string company)
            {
                Tag = Guid.NewGuid().ToString("N").Substring(0, 6);
                Account = Site.CreateUser("pw");
                User = (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", Account);
                Manager = Site.EmployeeOf(Account);
                Site.Sql("UPDATE HM_Employees SET Name = @p1 WHERE EM_ID = @p0", Manager, "经理" + Tag);
                Position = Site.CreateOrg(company + Tag, "部门经理" + Tag);
                Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", Manager, Position);
                Dept = (Guid)Site.Sql("SELECT UnitID FROM ORG_Position WHERE ID = @p0", Position);
                Company = (Guid)Site.Sql("SELECT ParentID FROM ORG_Unit WHERE ID = @p0", Dept);
                Code = (string)Site.Sql("SELECT Code FROM ORG_Unit WHERE ID = @p0", Company);
                Junior1 = Employee("张一" + Tag, Dept, Position, "招聘专员" + Tag);
                Junior2 = Employee("李二" + Tag, Dept, Position, "薪酬专员" + Tag);
                Guid group = Guid.NewGuid();
                Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '经理人')", group);
                Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) VALUES (@p0, @p1)", User, group);
                Site.Sql("INSERT INTO HRMS_RightGroupRanges (GroupID, PermissionID, UnitCode) VALUES (@p0, @p1, @p2)", group, MyHRRight, Code);
            }

            /// <summary>An employee holding a new position of the unit (as primary).</summary>
            public static Guid Employee(string name, Guid unit, Guid parentPosition, string positionName)
            {
                Guid employee = Guid.NewGuid(), position = Guid.NewGuid();
                Site.Sql("INSERT INTO HM_Employees (EM_ID, Code, Name, EMail) VALUES (@p0, @p1, @p1, @p1 || '@example.com')", employee, name);
                Site.Sql("INSERT INTO ORG_Position (ID, UnitID, Name, ParentID) VALUES (@p0, @p1, @p2, @p3)", position, unit, positionName, parentPosition);
                Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 1)", employee, position);
                return employee;
            }
        }

        /// <summary>Posts an XML request to My HR's AJAX page, as its scripts do.</summary>
        private static string Dispose(Site site, string opeType, string elements)
        {
            return Post(site, "/MyHR/MyHRDataDispose.aspx", "<Root><OpeType>" + opeType + "</OpeType>" + elements + "</Root>", "text/xml", null);
        }

        /// <summary>Calls a method of the shortcut service over SOAP; returns its result (null when none).</summary>
        private static string Soap(Site site, string method, string parameters)
        {
            string body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + method + " xmlns=\"http://tempuri.org/\">" + parameters + "</" + method + "></soap:Body></soap:Envelope>";
            string response = Post(site, "/WebService/MyK3FunctionService.asmx", body, "text/xml; charset=utf-8", "\"http://tempuri.org/" + method + "\"");
            Match result = Regex.Match(response, "<" + method + "Result(?: />|>([^<]*)</" + method + "Result>)");
            return result.Success ? WebUtility.HtmlDecode(result.Groups[1].Value) : null;
        }

        private static string Post(Site site, string path, string body, string contentType, string soapAction)
        {
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies, AllowAutoRedirect = false }))
            {
                StringContent content = new StringContent(body, Encoding.UTF8);
                content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(contentType);
                if (soapAction != null)
                {
                    content.Headers.Add("SOAPAction", soapAction);
                }
                HttpResponseMessage response = client.PostAsync(Site.BaseUrl + path, content).Result;
                return Site.Text(response);
            }
        }

        [Fact]
        public void MyHRHomeIsLicensedAndIndicatorSettingsAreSavedAndShown()
        {
            Team team = new Team("华北分公司");
            Guid headcount = Guid.NewGuid(), leavers = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_ST_Target (ID, Code, Name, StaticStartTime, StaticEndTime) VALUES (@p0, 'T01', '在职人数', '2024-01-01', '2024-03-31'),"
                + " (@p1, 'T02', '离职人数', '2024-01-01', '2024-03-31')", headcount, leavers);
            Site.Sql("INSERT INTO HR_ST_EmpTarget (EM_ID, TargetID, Selected, Serial) VALUES (@p0, @p1, 1, 1), (@p0, @p2, 1, 2)", team.Manager, headcount, leavers);
            Site.Sql("INSERT INTO HR_ST_EmpUnit (EM_ID, UnitID) VALUES (@p0, @p1), (@p0, @p2)", team.Manager, team.Company, team.Dept);
            Site.Sql("INSERT INTO HR_ST_TargetValue (TargetID, UnitID, Value) VALUES (@p0, @p1, '128'), (@p0, @p2, '12'), (@p3, @p1, '5')",
                headcount, team.Company, team.Dept, leavers);

            using (Site site = new Site())
            {
                site.Login(team.Account, "pw");
                HttpResponseMessage home = site.Get("/MyHR/MyHRMain.aspx");
                Assert.Equal(HttpStatusCode.Found, home.StatusCode);
                Assert.Contains("ErrHandle/ErrorInfo.aspx", home.Headers.Location.ToString());

                string setting = site.GetText("/MyHR/MyHRISetting.aspx");
                Assert.Contains("华北分公司" + team.Tag, setting);
                Assert.Contains("<input id=KG1C2R0 tag='" + team.Company + "' type=checkbox checked>", setting);
                Assert.Contains("离职人数", setting);

                string saved = Dispose(site, "SaveMyHRISetting", "<argStr>Units=" + team.Company + ":1," + team.Dept + ":0\nTargets="
                    + headcount + ":1:2," + leavers + ":1:1</argStr>");
                Assert.Equal("true", saved);
                Assert.Equal(0, Site.Sql("SELECT Selected FROM HR_ST_EmpUnit WHERE EM_ID = @p0 AND UnitID = @p1", team.Manager, team.Dept));
                Assert.Contains("type=checkbox >", site.GetText("/MyHR/MyHRISetting.aspx"));

                Assert.Equal("3", Dispose(site, "GetEmpCountByDark", "<Data>" + team.Tag + "</Data>"));
                Assert.Equal("2", Dispose(site, "GetOrgUnitCountByDark", "<Data>" + team.Code + "</Data>"));
                Assert.Equal("1", Dispose(site, "GetOrgUnitStatusID", "<Data>" + team.Dept + "</Data>"));
                Assert.Contains("EmpCount=\"3\"", Dispose(site, "OrgUnitInfo", "<argStr>UnitID=" + team.Company + "</argStr>"));
            }

            // The indicator list is behind the licence check: what it shows, called directly.
            HRMSRuntime.DbSetting = new TestDbSetting();
            DataTable targets;
            DataTable dt = UserGrantManager.GetUserAllGrantedSchemaDetailInfo(team.Manager, out targets);
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal("离职人数\t" + leavers, dt.Columns[2].ColumnName);
            Assert.Equal(new object[] { team.Company.ToString(), "华北分公司" + team.Tag, "5", "128" }, dt.Rows[0].ItemArray);
            Assert.Equal("T02", targets.Rows[0]["Code"]);
        }

        [Fact]
        public void MyTeamKeepsChosenMembersInTheirOrderWithinTheDataRange()
        {
            Team team = new Team("华南分公司");
            Team other = new Team("西南分公司");
            using (Site site = new Site())
            {
                site.Login(team.Account, "pw");
                Assert.Equal("true", Dispose(site, "AddMyTeamMember", "<IDS>" + team.Junior1 + "," + team.Junior2 + "," + other.Junior1 + "</IDS><Names></Names>"));
                Assert.Equal("true", Dispose(site, "UpdateMyTeam", "<IDS>" + team.Junior1 + "," + team.Junior2 + "</IDS><Names></Names>"
                    + "<isShowPic>0,1</isShowPic><Sequence>2,1</Sequence>"));

                Assert.Contains("逐个对应", Dispose(site, "UpdateMyTeam", "<IDS>" + team.Junior1 + "," + team.Junior2 + "</IDS><Names></Names>"
                    + "<isShowPic>1,1</isShowPic><Sequence>5</Sequence>"));
                Assert.Equal(2, Site.Sql("SELECT Sequence FROM HR_MyTeam WHERE UserID = @p0 AND EM_ID = @p1", team.User, team.Junior1));

                string setting = site.GetText("/MyHR/MyTeamSetting.aspx");
                int second = setting.IndexOf("张一" + team.Tag), first = setting.IndexOf("李二" + team.Tag);
                Assert.True(first > 0 && second > first);
                Assert.Contains("招聘专员" + team.Tag, setting);
                Assert.DoesNotContain(other.Tag, setting);

                Assert.Equal("true", Dispose(site, "DelMyTeamMember", "<IDS>" + team.Junior2 + "</IDS><Names></Names>"));
                Assert.DoesNotContain("李二" + team.Tag, site.GetText("/MyHR/MyTeamSetting.aspx"));
            }

            // The team page is behind the licence check: the photo list it shows, called directly.
            HRMSRuntime.DbSetting = new TestDbSetting();
            DataTable photos = new MyTeam().GetPhotoList(team.User.ToString(), new[] { team.Code });
            Assert.Equal("张一" + team.Tag, photos.Rows[0]["EmpName"]);
            Assert.Equal(0, photos.Rows[0]["isShowPic"]);
            Assert.Equal("True", photos.Rows[0]["isPrimary"].ToString());
            Assert.Equal(0, new MyTeam().GetPhotoList(team.User.ToString(), new string[0]).Rows.Count);
        }

        [Fact]
        public void MyTeamShowsSubordinatesAutomaticallyWhenTheProfileSaysSo()
        {
            Team team = new Team("东北分公司");
            Site.Sql("INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('HR', 'IsAutoJuniorInMyteam', '1')");
            try
            {
                using (Site site = new Site())
                {
                    site.Login(team.Account, "pw");
                    string setting = site.GetText("/MyHR/MyTeamSetting.aspx");
                    Assert.Contains("张一" + team.Tag, setting);
                    Assert.Contains("李二" + team.Tag, setting);
                    Assert.Contains("width:0px", setting);
                }
                Assert.Equal(2L, Site.Sql("SELECT count(*) FROM HR_MyTeam WHERE UserID = @p0", team.User));
            }
            finally
            {
                Site.Sql("DELETE FROM t_SystemProfile WHERE FKey = 'IsAutoJuniorInMyteam'");
            }
        }

        [Fact]
        public void SearchFindsEmployeesOrgUnitsAndPositionsInTheRange()
        {
            Team team = new Team("华中分公司");
            Team other = new Team("华中分公司");
            Guid email = Guid.NewGuid(), table = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Tables (ID, sys_table_name) VALUES (@p0, 'HM_Employees')", table);
            Site.Sql("INSERT INTO HRMS_Fields (ID, Name, sys_field_name_, DataType, TableID) VALUES (@p0, '电子邮件', 'EMail', 'nvarchar', @p1)", email, table);
            string range = "&CustomRootItemData=" + team.Code + "&InParam=";
            using (Site site = new Site())
            {
                site.Login(team.Account, "pw");
                string found = site.GetText("/MyHR/MyHRSearchList.aspx?type=employee&nodetype=search&id=" + EmployeeNameField + "&nodecode="
                    + WebUtility.UrlEncode("一" + team.Tag) + range);
                Assert.Contains("招聘专员" + team.Tag, found);
                Assert.DoesNotContain("李二" + team.Tag, found);

                found = site.GetText("/MyHR/MyHRSearchList.aspx?type=employee&nodetype=search&id=" + email + "&nodecode="
                    + WebUtility.UrlEncode("李二" + team.Tag + "@") + range);
                Assert.Contains("电子邮件", found);
                Assert.Contains("李二" + team.Tag + "@example.com", found);
                Assert.DoesNotContain("张一" + team.Tag, found);

                found = site.GetText("/MyHR/MyHRSearchList.aspx?type=orgunit&nodetype=orgunit&id=" + team.Company + "&nodecode=" + team.Code
                    + "&CustomRootItemData=" + team.Code + "," + other.Code + "&InParam=");
                Assert.Contains("组织查询", found);
                Assert.Contains("code=\"" + team.Code + "01\"", found);
                Assert.Contains("华中分公司" + team.Tag, found);
                Assert.DoesNotContain("华中分公司" + other.Tag, found);

                found = site.GetText("/MyHR/MyHRSearchList.aspx?type=position&nodetype=position&id=" + team.Position + "&nodecode=" + range);
                Assert.Contains("招聘专员" + team.Tag, found);
                Assert.Contains("部门经理" + team.Tag, found);
                Assert.DoesNotContain("招聘专员" + team.Tag, site.GetText("/MyHR/MyHRSearchList.aspx?type=position&nodetype=position&id="
                    + team.Position + "&nodecode=&CustomRootItemData=" + other.Code + "&InParam="));

                found = site.GetText("/MyHR/MyHRSearchList.aspx?type=employee&nodetype=orgunit&id=" + team.Dept + "&nodecode=" + range);
                Assert.Contains("经理" + team.Tag, found);
                Assert.Contains("李二" + team.Tag, found);
            }
        }

        [Fact]
        public void ManagerSeesASubordinatesDetailsAndThisAndLastWeeksPlans()
        {
            Team team = new Team("西北分公司");
            Guid job = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_Job (ID, Name) VALUES (@p0, '人事专员')", job);
            Site.Sql("UPDATE ORG_Position SET JobID = @p0 WHERE ID = (SELECT PositionID FROM ORG_Position_Employee WHERE EmID = @p1)", job, team.Junior1);
            Site.Sql("INSERT INTO HR_WorkPlan (ID, EM_ID, Name, StartTime, StopTime, SelfPlanContent, Report, Remark, Mark) VALUES"
                + " (@p0, @p2, '本周', current_date - 1, current_date + 5, '完成校园招聘方案', '', '', -1),"
                + " (@p1, @p2, '上周', current_date - 8, current_date - 2, '面试十人', '面试了八人', '抓紧进度', 85)",
                Guid.NewGuid(), Guid.NewGuid(), team.Junior1);
            Guid partTime = Guid.NewGuid();
            Site.Sql("INSERT INTO ORG_Position (ID, UnitID, Name) VALUES (@p0, @p1, @p2)", partTime, team.Dept, "培训专员" + team.Tag);
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID, IsPrimary) VALUES (@p0, @p1, 0)", team.Junior1, partTime);
            using (Site site = new Site())
            {
                site.Login(team.Account, "pw");
                string list = site.GetText("/MyHR/MyHREmpDetailList.aspx?EmployeeID=" + team.Manager);
                Assert.Contains("f_OpenDetail(0,'" + team.Manager + "')\">经理" + team.Tag, list);
                Assert.Contains("张一" + team.Tag, list);
                // the part-time post of a subordinate follows the primary one
                Assert.Contains("兼<a style=\"COLOR: Navy;cursor:hand; TEXT-DECORATION: underline\" onclick=\"javascript:f_OpenDetail(2,'" + partTime + "')\">培训专员" + team.Tag, list);
                Assert.Contains("f_OpenPlan('" + team.Junior2 + "')", list);

                string detail = site.GetText("/MyHR/MyHREmpDetail.aspx?emid=" + team.Junior1);
                Assert.Contains("张一" + team.Tag, detail);
                Assert.Contains("西北分公司" + team.Tag + "/人事部", detail);
                Assert.Contains("人事专员", detail);
                Assert.Contains(">经理" + team.Tag + "<", detail);
                Assert.Contains("HumanManage/Photos/none.gif", detail);

                string plans = site.GetText("/MyHR/MyCurPlanRpt.aspx?EMID=" + team.Junior1);
                Assert.Contains("本周[", plans);
                Assert.Contains("完成校园招聘方案", plans);
                Assert.Contains("面试了八人", plans);
                Assert.Contains("上级意见(经理" + team.Tag + ")", plans);
                Assert.Contains("85", plans);
            }
        }

        [Fact]
        public void ShortcutsAreAddedMovedRenamedAndDeletedPerUser()
        {
            Guid menu = Guid.NewGuid();
            int subsystem = new Random().Next(100000, 900000);
            Site.Sql("INSERT INTO HR_K3SysFunction (FFunctionID, FParentID, FSubSystem, FName) VALUES (@p0, 0, '人事管理', '人事管理')", subsystem);
            Site.Sql("INSERT INTO HR_K3SysFunction (FFunctionID, FParentID, FSubSystem, FName, FCode, FUrl, FIcon, FMenuID)"
                + " VALUES (@p0, @p1, '人事管理', '职员档案', 'RS01', 'HumanManage/EmpList.aspx', 'ico_rsgl_1.gif', @p2)", subsystem + 1, subsystem, menu);
            string account = Site.CreateUser("pw");
            string stranger = Site.CreateUser("pw");
            string own;
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("FunctionID=\"" + (subsystem + 1) + "\" Name=\"职员档案\"", Soap(site, "GetSubFunctionList", "<functionID>" + subsystem + "</functionID>"));
                Assert.Contains("职员档案", site.GetText("/Public/Myk3SysFunctionList.aspx"));

                string system = Soap(site, "SetSelectedFunction", "<fFunctionID>" + (subsystem + 1) + "</fFunctionID><fName>%E8%81%8C%E5%91%98%E6%A1%A3%E6%A1%88</fName>"
                    + "<fCode>RS01</fCode><fIcon>ico_rsgl_1.gif</fIcon><fUrl>HumanManage%2FEmpList.aspx</fUrl><FisUserDefined>0</FisUserDefined><fIndex>1</fIndex>");
                own = Soap(site, "SetSelectedFunction", "<fFunctionID>0</fFunctionID><fName>%E5%85%AC%E5%8F%B8%E7%BD%91%E7%AB%99</fName><fCode></fCode>"
                    + "<fIcon>ico_lygl_1.gif</fIcon><fUrl>http%3A%2F%2Fintranet.example%2F</fUrl><FisUserDefined>1</FisUserDefined><fIndex>8</fIndex>");
                Assert.Equal("", Soap(site, "SetSelectedFunction", "<fFunctionID>0</fFunctionID><fName>x</fName><fCode></fCode><fIcon></fIcon><fUrl>y</fUrl>"
                    + "<FisUserDefined>1</FisUserDefined><fIndex>8</fIndex>"));
                Assert.Equal("true", Soap(site, "SetFunctionPosition", "<fItemID>" + own + "</fItemID><fRow>3</fRow><fCol>4</fCol>"));

                string list = site.GetText("/Public/Myk3ShortcutList.aspx");
                Assert.Contains("AInfo[1]=1;", list);
                Assert.Contains("SysID=人事管理 itemID=" + system, list);
                Assert.Contains("url=\\'../HumanManage/EmpList.aspx\\'", list);
                Assert.Contains("AInfo[16]=16;", list);
                Assert.Contains("url=\\'http://intranet.example/\\'", list);
                Assert.Contains("公司网站", site.GetText("/Public/MyK3ShortcutAdd.aspx?Index=2"));

                string update = site.GetText("/Public/MyK3ShortcutUpdate.aspx?Name=x&Url=y&Code=null");
                site.PostBack("/Public/MyK3ShortcutUpdate.aspx?Name=x&Url=y&Code=null", update, new System.Collections.Generic.Dictionary<string, string>
                {
                    { "__EVENTTARGET", "lbUpdate" }, { "hdItemId", own }, { "hdFNameValue", WebUtility.UrlEncode("门户") },
                    { "hdFCode", "MH" }, { "hdFIcon", "ico_pxgl_1.gif" }, { "hdUrl", WebUtility.UrlEncode("http://portal.example/") }
                });
                Assert.Equal("门户", Site.Sql("SELECT FName FROM HR_MyK3Function WHERE FItemID = @p0", new Guid(own)));
                Assert.Equal("http://portal.example/", Site.Sql("SELECT FUrl FROM HR_MyK3Function WHERE FItemID = @p0", new Guid(own)));
            }
            using (Site site = new Site())
            {
                site.Login(stranger, "pw");
                Assert.Equal("false", Soap(site, "DeleteUserFunction", "<fItemID>" + own + "</fItemID>"));
                Assert.Equal("false", Soap(site, "UpdateUserFunction", "<fItemID>" + own + "</fItemID><fName>x</fName><fCode></fCode><fIcon></fIcon><fUrl></fUrl>"));
            }
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Equal("true", Soap(site, "DeleteUserFunction", "<fItemID>" + own + "</fItemID>"));
                Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_MyK3Function m JOIN HRMS_Users u ON u.ID = m.FUserID WHERE u.Account = @p0", account));
            }
        }

        [Fact]
        public void AShortcutIsCheckedAgainstTheFunctionPermissionOfItsSystemFunction()
        {
            Guid menu = Guid.NewGuid(), group = Guid.NewGuid();
            int function = new Random().Next(100000, 900000);
            Site.Sql("INSERT INTO HR_K3SysFunction (FFunctionID, FName, FUrl, FMenuID) VALUES (@p0, '合同管理', 'HumanManage/Contract.aspx', @p1)", function, menu);
            Site.Sql("INSERT INTO HRMS_Rights (ID, Name) VALUES (@p0, '合同管理')", menu);
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Equal("false", Dispose(site, "CheckRightByFunctionID", "<Data>" + function + "</Data>"));
                Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '合同专员')", group);
                Site.Sql("INSERT INTO HRMS_RightGroupRights (GroupID, RightID) VALUES (@p0, @p1)", group, menu);
                Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) SELECT ID, @p0 FROM HRMS_Users WHERE Account = @p1", group, account);
                Assert.Equal("true", Dispose(site, "CheckRightByFunctionID", "<Data>" + function + "</Data>"));
                Assert.Equal("false", Dispose(site, "CheckRightByFunctionID", "<Data>0</Data>"));
            }
        }

        [Fact]
        public void TheServicesLoginTokenCarriesWhatSingleSignOnReads()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string token = Soap(site, "GetEncryptLoginInfo", "<accountNum>1</accountNum><language>zh-chs</language><userID>" + account + "</userID>"
                    + "<userPassword>pw</userPassword><actPassword></actPassword>");
                HrWebUIV92.LoginModule login = new HrWebUIV92.LoginModule();
                login.ParseParameter(LoginLib.Decode(HttpUtility.UrlDecode(token)));
                Assert.Equal("1", login.GetParameterValue("ACCOUNT"));
                Assert.Equal(account, login.GetParameterValue("UID"));
                Assert.Equal("pw", login.GetParameterValue("PWD"));
                Assert.Equal("OtherSystem", login.GetParameterValue("FROM"));
                DateTime stamp = DateTime.ParseExact(login.GetParameterValue("TIMESTAMP"), "yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                Assert.True(Math.Abs((DateTime.Now - stamp).TotalSeconds) < 60);
            }
        }
    }
}
