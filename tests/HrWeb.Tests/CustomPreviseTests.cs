using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>Custom early-warning rules: rule types and their owners, rules on an information table, recipients.</summary>
    [Collection("AlertMail")]
    public class CustomPreviseTests
    {
        private const string TypeClass = "C4C847A4-E239-40DD-AA8E-0424BFE64CE8";

        /// <summary>Registers HM_EM_WorkInfo as an information table (employee, probation months, entry date); returns its ID.</summary>
        private static Guid WorkInfoTable(out Guid employeeField, out Guid monthsField, out Guid dateField)
        {
            Guid table = Guid.NewGuid();
            employeeField = Guid.NewGuid();
            monthsField = Guid.NewGuid();
            dateField = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_Tables (ID, Name, sys_table_name, Category) VALUES (@p0, '任职信息', 'HM_EM_WorkInfo', 'Human.Employee')", table);
            Site.Sql("INSERT INTO HRMS_Fields (ID, TableID, Name, sys_field_name_, DataType, Sequence_) VALUES (@p0, @p3, '职员', 'EM_ID', 'uniqueidentifier', 1),"
                + " (@p1, @p3, '试用期', 'ProbationTerm', 'int', 2), (@p2, @p3, '入职日期', 'EnterDate', 'datetime', 3)", employeeField, monthsField, dateField, table);
            return table;
        }

        private static HttpResponseMessage PostXml(Site site, string path, string ids)
        {
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies }))
            {
                return client.PostAsync(Site.BaseUrl + path, new StringContent("<root>" + ids + "</root>", Encoding.UTF8, "text/xml")).Result;
            }
        }

        [Fact]
        public void CustomTypeAndNumericRuleFromTheirPagesAlertRecipientsAndOwners()
        {
            string hr = Site.CreateUser("pw"), owner = Site.CreateUser("pw");
            Guid dept;
            string code;
            Guid position = PreviseTests.Org(out dept, out code);
            Site.GrantRanges(hr, code, PreviseTests.PreviseRange);
            Guid longer = PreviseTests.NewEmployee("长试用", position), shorter = PreviseTests.NewEmployee("短试用", position);
            Site.Sql("INSERT INTO HM_EM_WorkInfo (EM_ID, Type_, ProbationTerm) VALUES (@p0, 2, 6), (@p1, 2, 3)", longer, shorter);
            Guid employeeField, monthsField, dateField;
            Guid table = WorkInfoTable(out employeeField, out monthsField, out dateField);
            string number = "T" + Guid.NewGuid().ToString("N").Substring(0, 5), name = "试用期长" + number;
            using (Site site = new Site())
            {
                site.Login(hr, "pw");
                Assert.Equal(HttpStatusCode.Found, site.Get("/MessageCenter/PerviseCustomFrameset.aspx").StatusCode);

                string path = "/MessageCenter/PreviseCustomNewType.aspx?FItemClassID=" + TypeClass, page = site.GetText(path);
                string saved = Site.Text(site.PostBack(path, page, new Dictionary<string, string>
                {
                    { "txtTypeNumber", number }, { "txtTypeName", "试用管理" + number }, { "txtDesc", "试用期" }, { "__EVENTTARGET", "lbsubmit" }
                }));
                Assert.Contains("m_dictReturn=true;window.close()", saved);
                Guid type = (Guid)Site.Sql("SELECT FItemID FROM HR_Base_Item WHERE FNumber = @p0", number);
                // The creator (its employee) owns the type and sees it in the trees.
                Assert.Contains("试用管理" + number + "[" + number + "]", site.GetText("/MessageCenter/PreviseLeftTree.aspx?FItemClassID=" + TypeClass));
                Assert.Contains("试用管理" + number + "[" + number + "]", site.GetText("/Trees/PublicBaseItemTree.aspx?FItemClassID=" + TypeClass));

                string fields = site.GetText("/MessageCenter/PreviseCustomProject.aspx?source=int&tableid=" + table + "&categoryid=" + table);
                Assert.Contains("parent.SetRelationType('1');", fields);
                Assert.Contains("id=\"hdWhere\" type=\"hidden\" value=\"" + monthsField + "\"", fields);

                path = "/MessageCenter/PreviseCustomCreateRule.aspx?Mode=add&FNumber=" + number;
                page = site.GetText(path);
                saved = Site.Text(site.PostBack(path, page, new Dictionary<string, string>
                {
                    { "txtName", name }, { "type", "rbnNumPrevise" }, { "numRelation", "1" }, { "txtNumPrevise", "6" }, { "txtAheadNum", "0" }, { "txtNumSpan", "0" },
                    { "hdTableId", table.ToString() }, { "hdWhereID", monthsField.ToString() }, { "hdRelationID", employeeField.ToString() }, { "ddlRelationType", "1" },
                    { "hdProjectXml", "<root><item><tableid>v_report_relation</tableid><fieldid>employeename</fieldid></item></root>" },
                    { "hdRecipientIds", Site.EmployeeOf(hr).ToString() }, { "hdUnitIds", dept.ToString() }, { "txtStatisticFrequency", "1" },
                    { "ddlFreqPreviseUnit", "0" }, { "ddlAheadPreviseUnit", "0" }, { "ddlDateSpan", "0" }, { "txtAheadDays", "0" }, { "txtDateSpan", "0" }, { "btnOk", "确定" }
                }));
                Assert.Contains("window.returnValue=true;window.close();", saved);
                Guid rule = (Guid)Site.Sql("SELECT ID FROM HR_MS_PreviseRule WHERE Name = @p0", name);
                Assert.Equal(">=", Site.Sql("SELECT linkType FROM HR_MS_PreviseRuleCustom WHERE RuleID = @p0", rule));
                string list = site.GetText("/MessageCenter/PreviseCustomRuleList.aspx?FNumber=" + number);
                Assert.Contains(name, list);
                Assert.Contains("<td>试用管理" + number + "</td>", list);

                // A recipient object (the other user's employee) is added to the rule.
                string owners = "/MessageCenter/CreatePresiveCustomOwner.aspx?ruleId=" + rule;
                Guid custom = (Guid)Site.Sql("SELECT ID FROM HR_MS_PreviseRuleCustom WHERE RuleID = @p0", rule);
                Assert.Contains("customRuleID=" + custom, site.GetText(owners));
                PostXml(site, "/MessageCenter/ClientGetData.aspx?source=zjyyz&type=employee&customRuleID=" + custom, Site.EmployeeOf(owner).ToString());
                Assert.Contains(owner, site.GetText(owners));

                Assert.Equal("1", PreviseTests.Test(site, Site.Sql("SELECT JobID FROM HR_MS_PreviseRule WHERE ID = @p0", rule).ToString()));
                string body = PreviseTests.Message(hr, name);
                Assert.Contains("<td>姓名</td><td>试用期</td></tr><tr class='DataRow'><td>长试用</td><td>6</td></tr>", body);
                Assert.DoesNotContain("短试用", body);
                Assert.Contains("长试用", PreviseTests.Message(owner, name));

                PostXml(site, "/MessageCenter/ClientGetData.aspx?source=scyyz&customRuleID=" + custom, Site.EmployeeOf(owner).ToString());
                Assert.DoesNotContain(owner, site.GetText(owners));

                // A type with rules is not deleted; deleting the rule deletes its custom part and recipients.
                Assert.Contains("中还有预警规则", Site.Text(site.Get("/MessageCenter/ClientGetData.aspx?source=deletePreviseItem&ItemID=" + type)));
                string drop = "/MessageCenter/PreviseRuleDrop.aspx?source=previsecustomrule&DeleteItemsID=" + rule;
                site.PostBack(drop, site.GetText(drop), new Dictionary<string, string> { { "deleteDialogBox1$btnDelete", "删除" } });
                Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_MS_PreviseRuleCustom WHERE RuleID = @p0", rule));
                Assert.Equal("1", Site.Text(site.Get("/MessageCenter/ClientGetData.aspx?source=deletePreviseItem&ItemID=" + type)));
            }
        }

        [Fact]
        public void RuleTypesKeepNumbersUniqueUnderTheirParentAndShowToTheirOwners()
        {
            string hr = Site.CreateUser("pw"), stranger = Site.CreateUser("pw");
            Guid classId = new Guid(TypeClass), hrId = Site.EmployeeOf(hr);
            string number = "R" + Guid.NewGuid().ToString("N").Substring(0, 5);
            Guid parent = new Guid(PresiveCustomRuleType.CreateFolder("考勤" + number, number, "", classId, hrId, "employee"));
            Assert.Equal("代码“" + number + "”已经存在", PresiveCustomRuleType.CreateFolder("考勤2" + number, number, "", classId, hrId, "employee"));
            Assert.Equal("上级类别“" + number + "X”不存在。", PresiveCustomRuleType.CreateFolder("迟到" + number, number + "X.01", "", classId, hrId, "employee"));
            Guid child = new Guid(PresiveCustomRuleType.CreateFolder("迟到" + number, number + ".01", "", classId, hrId, "employee"));
            Assert.Equal(2, PresiveCustomRuleType.GetRuleTypeByItemId(child).Rows[0]["FLevel"]);

            // Renumbering the parent renumbers its child; a taken number is refused ("true").
            Assert.Equal("false", PresiveCustomRuleType.UpdateFolder(parent, "考勤" + number, number + "Z", "说明"));
            Assert.Equal(number + "Z.01", PresiveCustomRuleType.GetRuleTypeByItemId(child).Rows[0]["FNumber"]);
            Assert.Equal("true", PresiveCustomRuleType.UpdateFolder(child, "迟到" + number, number + "Z", ""));

            // Owners: the creator sees both; a stranger none until his position is made an owner.
            Assert.Equal(2, PresiveCustomRuleType.GetRuleTypeList(classId, hrId).Select("FNumber LIKE '" + number + "Z%'").Length);
            Guid strangerId = Site.EmployeeOf(stranger);
            Assert.Empty(PresiveCustomRuleType.GetRuleTypeList(classId, strangerId).Select("FNumber LIKE '" + number + "Z%'"));
            Guid position = Site.CreateOrg("外部公司", "顾问");
            Site.Sql("INSERT INTO ORG_Position_Employee (EmID, PositionID) VALUES (@p0, @p1)", strangerId, position);
            new PresiveCustomRuleType().AddOwner(parent, position, "position");
            Assert.Equal(2, PresiveCustomRuleType.GetRuleTypeList(classId, strangerId).Select("FNumber LIKE '" + number + "Z%'").Length);
            using (Site site = new Site())
            {
                site.Login(hr, "pw");
                // A taken number keeps the dialog open with the warning.
                string create = "/MessageCenter/PreviseCustomNewType.aspx?FItemClassID=" + classId;
                string taken = Site.Text(site.PostBack(create, site.GetText(create), new Dictionary<string, string>
                    { { "__EVENTTARGET", "lbsubmit" }, { "txtTypeName", "考勤3" + number }, { "txtTypeNumber", number + "Z" } }));
                Assert.Contains("已经存在", taken);
                Assert.DoesNotContain("m_dictReturn=true", taken);
                Assert.Contains("顾问", site.GetText("/MessageCenter/PresiveCustomTypeOwner.aspx?ItemID=" + parent));
                Guid ownerRow = (Guid)Site.Sql("SELECT ID FROM HR_MS_PresiveCustomTypeOwner WHERE ItemID = @p0 AND OwnerType = 'position'", parent);
                PostXml(site, "/MessageCenter/ClientGetData.aspx?source=DelOwner", ownerRow.ToString());
                Assert.DoesNotContain("顾问", site.GetText("/MessageCenter/PresiveCustomTypeOwner.aspx?ItemID=" + parent));
            }
        }

        [Fact]
        public void DateRuleOnATableAlertsWithinItsWindowAndRefusesAValueThatIsNoNumber()
        {
            string hr = Site.CreateUser("pw");
            Guid dept;
            string code;
            Guid position = PreviseTests.Org(out dept, out code);
            Guid soon = PreviseTests.NewEmployee("下周入职", position), later = PreviseTests.NewEmployee("下月入职", position);
            Site.Sql("INSERT INTO HM_EM_WorkInfo (EM_ID, EnterDate) VALUES (@p0, @p1), (@p2, @p3)", soon, DateTime.Today.AddDays(6), later, DateTime.Today.AddDays(40));
            Guid employeeField, monthsField, dateField;
            Guid table = WorkInfoTable(out employeeField, out monthsField, out dateField);
            string name = "入职" + Guid.NewGuid().ToString("N").Substring(0, 6);

            PreviseRuleCustom rule = new PreviseRuleCustom { ID = Guid.NewGuid(), DataType = 1, RelationType = 1, TableID = table, FieldID = dateField, RelationFieldID = employeeField,
                ProjectXml = "<root><item><tableid>v_report_relation</tableid><fieldid>empcode</fieldid></item><item><tableid>" + table + "</tableid><fieldid>" + dateField + "</fieldid></item></root>" };
            rule.SaveWithTrans(new Guid("D2F74236-22CD-4BEE-9F57-EB8EB7C1BC5C"), name, "", dept.ToString(), Site.EmployeeOf(hr).ToString(), false, 1, 1, DateTime.Today,
                Guid.Empty, "", "", Guid.Empty, Guid.Empty, 1, 0, 0, 0, "KD01", "");
            new PreviseRuleJob().Execute(Kingdee.ERP.HRMS.Common.Schedule.SimpleSchedulerService.Instance.GetJob(PreviseRule.GetPreviseRule(rule.RuleID).JobID));
            string body = PreviseTests.Message(hr, name);
            Assert.Contains("<td>职员代码</td><td>入职日期</td><td>入职日期</td>", body);
            Assert.Contains(DateTime.Today.AddDays(6).ToString("yyyy-MM-dd"), body);
            Assert.DoesNotContain(DateTime.Today.AddDays(40).ToString("yyyy-MM-dd"), body);

            PreviseRuleCustom numeric = new PreviseRuleCustom { ID = Guid.NewGuid(), DataType = 0, FieldValue = "六", linkType = ">=" };
            Exception refused = Assert.Throws<Exception>(() => numeric.SaveWithTrans(new Guid("D2F74236-22CD-4BEE-9F57-EB8EB7C1BC5C"), "非数值", "", "", "", false, 0, 1,
                DateTime.Today, Guid.Empty, "", "", Guid.Empty, Guid.Empty, 0, 0, 0, 0, "KD01", ""));
            Assert.Equal("预警值不是数值：六", refused.Message);
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_MS_PreviseRule WHERE Name = '非数值'"));
        }
    }
}
