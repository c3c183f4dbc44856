using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Kingdee.ERP.HRMS.BusinessFacade.HistorySystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Npgsql;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// A backup is a copy made with the account set's database as template, which needs that no
    /// other session is connected to it: these tests run alone, after the others.
    /// </summary>
    [CollectionDefinition("Backups", DisableParallelization = true)]
    public class BackupCollection
    {
    }

    /// <summary>Backups and history: wizard, switch into a backup and back, delete.</summary>
    [Collection("Backups")]
    public class BackupTests : IDisposable
    {
        private readonly List<string> databases = new List<string>();

        public BackupTests()
        {
            HRMSRuntime.DbSetting = new TestDbSetting();
        }

        /// <summary>Backs up through the wizard's last step as the user logged in on site.</summary>
        private Guid Backup(Site site, string name, string description = "")
        {
            string path = "/DataImport/CreateBackup_step3.aspx?name=" + Uri.EscapeDataString(name) + "&description=" + Uri.EscapeDataString(description);
            string page = site.GetText(path);
            // The template database must have no other session: this process's idle ones go first.
            NpgsqlConnection.ClearAllPools();
            HttpResponseMessage done = site.PostBack(path, page, new Dictionary<string, string> { { "__EVENTTARGET", "lbBackup" } });
            Assert.Contains("self.navigate('CreateBackup_step4.aspx');", Site.Text(done));
            return Recorded(name);
        }

        private Guid Recorded(string name)
        {
            Guid id = (Guid)Site.Sql("SELECT ID FROM ORG_HistoryData WHERE Name = @p0", name);
            databases.Add((string)Site.Sql("SELECT BaseName FROM ORG_HistoryData WHERE ID = @p0", id));
            return id;
        }

        private static string BaseName(Guid id)
        {
            return (string)Site.Sql("SELECT BaseName FROM ORG_HistoryData WHERE ID = @p0", id);
        }

        private static bool DatabaseExists(string name)
        {
            return Site.Sql("SELECT 1 FROM pg_database WHERE datname = @p0", name) != null;
        }

        [Fact]
        public void WizardBacksUpTheAccountSetIntoANewDatabase()
        {
            string account = Site.CreateUser("pw");
            string name = "月末备份" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Contains("最后一次备份时间", site.GetText("/DataImport/CreateBackup_step1.aspx"));
                Assert.Contains("value=\"" + account + "\"", site.GetText("/DataImport/CreateBackup_step2.aspx"));

                Guid id = Backup(site, name, "年底");
                Assert.Contains("备份完成", site.GetText("/DataImport/CreateBackup_step4.aspx"));

                Assert.Equal("年底", Site.Sql("SELECT Description FROM ORG_HistoryData WHERE ID = @p0", id));
                Assert.Equal(Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account), Site.Sql("SELECT BackupPerson FROM ORG_HistoryData WHERE ID = @p0", id));
                string baseName = BaseName(id);
                Assert.StartsWith((Environment.GetEnvironmentVariable("HR_DB") ?? "hr") + "_bak_", baseName);
                using (NpgsqlConnection copy = new NpgsqlConnection(new NpgsqlConnectionStringBuilder(Site.ConnectionString) { Database = baseName, Pooling = false }.ConnectionString))
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT count(*) FROM HRMS_Users WHERE Account = @a", copy))
                {
                    cmd.Parameters.AddWithValue("a", account);
                    copy.Open();
                    Assert.Equal(1L, cmd.ExecuteScalar());
                }
                Assert.DoesNotContain("目前还没有备份记录", site.GetText("/DataImport/CreateBackup_step1.aspx"));

                // Step 3 opened without a name goes to the error page.
                HttpResponseMessage noName = site.Get("/DataImport/CreateBackup_step3.aspx?name=");
                Assert.Equal(HttpStatusCode.Found, noName.StatusCode);
                Assert.Contains("HumanSystemError.aspx", noName.Headers.Location.OriginalString);
            }
        }

        [Fact]
        public void SwitchIntoABackupReadsItsDataAndSwitchingBackRestoresTheCurrentOne()
        {
            string account = Site.CreateUser("pw");
            Guid user = (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
            Guid group = Guid.NewGuid(), top = Guid.NewGuid(), item = Guid.NewGuid();
            Site.Sql("INSERT INTO HRMS_RightGroups (ID, Name) VALUES (@p0, '历史查询')", group);
            Site.Sql("INSERT INTO HRMS_Rights (ID, TreeLevel, Name, SortIndex) VALUES (@p0, 1, '历史报表', 800)", top);
            Site.Sql("INSERT INTO HRMS_Rights (ID, ParentID, TreeLevel, Name, SortIndex) VALUES (@p0, @p1, 2, '职员花名册', 801)", item, top);
            Site.Sql("INSERT INTO HRMS_RightGroupRights (GroupID, RightID) VALUES (@p0, @p1), (@p0, @p2)", group, top, item);
            Site.Sql("INSERT INTO HRMS_UserRightGroups (UserID, GroupID) VALUES (@p0, @p1)", user, group);
            string name = "年中备份" + Guid.NewGuid().ToString("N").Substring(0, 6);

            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Guid id = Backup(site, name);
                Site.Sql("INSERT INTO MS_Message (ID, RecieverID, Subject) VALUES (@p0, @p1, '备份后的通知')", Guid.NewGuid(), user);
                string path = "/DataImport/BackupSwitch.aspx?id=" + id;
                string page = site.GetText(path);
                Assert.Contains(name, page);
                HttpResponseMessage switched = site.PostBack(path, page, new Dictionary<string, string> { { "imgBtnSure", "确定" } });
                Assert.Contains("m_dictReturn = true;window.close();", Site.Text(switched));
                Assert.Equal(BaseName(id), Site.Sql("SELECT BaseName FROM Org_HistoryLogin WHERE UserID = @p0", user));
                Assert.Equal(1, Site.Sql("SELECT Counter FROM ORG_HistoryData WHERE ID = @p0", id));

                Assert.Contains("History_Menu.aspx?sysId=8", site.GetText("/History_Default.aspx"));
                Assert.Contains(name, site.GetText("/History_Banner.aspx"));
                string menu = site.GetText("/History_Menu.aspx");
                Assert.Contains("addTitle(sortIndex,'历史报表','" + top + "','');", menu);
                Assert.Contains("addItem(sortIndex,'职员花名册','" + item + "','')", menu);
                Assert.DoesNotContain("备份后的通知", site.GetText("/Public/_Default.aspx"));

                path = "/DataImport/SwitchToNewDB.aspx?from=historymenu";
                HttpResponseMessage back = site.PostBack(path, site.GetText(path), new Dictionary<string, string> { { "imgBtnSure", "确定" } });
                Assert.Contains("m_dictReturn = true;window.close();", Site.Text(back));
                Assert.Null(Site.Sql("SELECT BaseName FROM Org_HistoryLogin WHERE UserID = @p0", user));
                Assert.Equal(0, Site.Sql("SELECT Counter FROM ORG_HistoryData WHERE ID = @p0", id));
                Assert.Contains("备份后的通知", site.GetText("/Public/_Default.aspx"));
            }
        }

        [Fact]
        public void SwitchToAnUnknownOrMissingBackupFails()
        {
            string account = Site.CreateUser("pw");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                Assert.Equal(HttpStatusCode.InternalServerError, site.Get("/DataImport/BackupSwitch.aspx?id=" + Guid.NewGuid()).StatusCode);
                Assert.Equal(HttpStatusCode.InternalServerError, site.Get("/DataImport/BackupSwitch.aspx").StatusCode);
            }
        }

        [Fact]
        public void DropDeletesFreeBackupsAndRefusesOneInUse()
        {
            string account = Site.CreateUser("pw");
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            Guid free, used;
            string freeBase;

            using (Site site = new Site())
            {
                site.Login(account, "pw");
                free = Backup(site, "旧备份" + suffix);
                used = Backup(site, "在用备份" + suffix);
                Site.Sql("UPDATE ORG_HistoryData SET Counter = 1 WHERE ID = @p0", used);
                freeBase = BaseName(free);
                string path = "/DataImport/DropBackup.aspx?DeleteItemsID=" + free + "," + used;
                string page = site.GetText(path);
                Assert.Contains("旧备份" + suffix + ",在用备份" + suffix, page);
                string done = Site.Text(site.PostBack(path, page, new Dictionary<string, string> { { "imgBtnSure", "确定" } }));
                Assert.Contains("alert('在用备份" + suffix + "正被其他用户使用，不能删除！')", done);
                Assert.Contains("m_dictReturn = true;window.close();", done);
            }
            Assert.Null(Site.Sql("SELECT ID FROM ORG_HistoryData WHERE ID = @p0", free));
            Assert.False(DatabaseExists(freeBase));
            Assert.NotNull(Site.Sql("SELECT ID FROM ORG_HistoryData WHERE ID = @p0", used));
            Assert.True(DatabaseExists(BaseName(used)));
        }

        [Fact]
        public void ListsAreBehindTheLicenceAndListTheBackupsWithTheirPerson()
        {
            string account = Site.CreateUser("pw");
            string name = "季度备份" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Guid id;
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                id = Backup(site, name);
                foreach (string list in new[] { "/DataImport/BackupList.aspx", "/DataImport/BackupViewList.aspx" })
                {
                    HttpResponseMessage refused = site.Get(list);
                    Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
                    Assert.Contains("ErrHandle/ErrorInfo.aspx", refused.Headers.Location.OriginalString);
                }
            }
            System.Data.DataRow row = HistoryData.List().Select("ID = '" + id + "'")[0];
            Assert.Equal(name, row["Name"]);
            Assert.Equal(account, row["BackupPerson"]);
        }

        [Fact]
        public void SwitchingAgainReplacesTheUsersEarlierSwitch()
        {
            string account = Site.CreateUser("pw");
            Guid user = (Guid)Site.Sql("SELECT ID FROM HRMS_Users WHERE Account = @p0", account);
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            Guid first, second;
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                first = Backup(site, "甲" + suffix);
                second = Backup(site, "乙" + suffix);
            }

            HistoryData.SwitchToOldDB(first, Site.ConnectionString, user);
            string connection = HistoryData.SwitchToOldDB(second, Site.ConnectionString, user);

            Assert.Equal(BaseName(second), new NpgsqlConnectionStringBuilder(connection).Database);
            Assert.Equal(0, Site.Sql("SELECT Counter FROM ORG_HistoryData WHERE ID = @p0", first));
            Assert.Equal(1, Site.Sql("SELECT Counter FROM ORG_HistoryData WHERE ID = @p0", second));
            Assert.Equal(1L, Site.Sql("SELECT count(*) FROM Org_HistoryLogin WHERE UserID = @p0", user));
        }

        public void Dispose()
        {
            NpgsqlConnection.ClearAllPools();
            foreach (string database in databases)
            {
                Site.Sql("DROP DATABASE IF EXISTS \"" + database + "\" WITH (FORCE)");
            }
        }
    }

    /// <summary>Employee import from a workbook and attachments.</summary>
    public class ImportAttachmentTests
    {
        /// <summary>A workbook (xlsx) with one sheet of text cells.</summary>
        private static string Workbook(string sheet, params string[][] rows)
        {
            StringBuilder data = new StringBuilder();
            for (int r = 0; r < rows.Length; r++)
            {
                data.Append("<row r=\"" + (r + 1) + "\">");
                for (int c = 0; c < rows[r].Length; c++)
                {
                    data.Append("<c r=\"" + (char)('A' + c) + (r + 1) + "\" t=\"inlineStr\"><is><t>" + WebUtility.HtmlEncode(rows[r][c]) + "</t></is></c>");
                }
                data.Append("</row>");
            }
            const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            string path = Path.Combine(Path.GetTempPath(), "hr-import-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                Dictionary<string, string> parts = new Dictionary<string, string>
                {
                    { "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>" },
                    { "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>" },
                    { "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + rel + "\"><sheets><sheet name=\"" + sheet + "\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>" },
                    { "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>" },
                    { "xl/worksheets/sheet1.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" + data + "</sheetData></worksheet>" }
                };
                foreach (KeyValuePair<string, string> part in parts)
                {
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(part.Key).Open(), new UTF8Encoding(false)))
                    {
                        writer.Write(part.Value);
                    }
                }
            }
            return path;
        }

        [Fact]
        public void ImportEmployeesFromAWorkbookThenSetAPrimaryPosition()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            string file = Workbook("职员",
                new[] { "姓名", "身份证号码", "电子邮件" },
                new[] { "张三" + tag, "110101199001011234", "zs" + tag + "@example.com" },
                new[] { "李四" + tag, "", "" },
                new[] { "", "", "" });
            string account = Site.CreateUser("pw");
            Guid position = Site.CreateOrg("导入测试公司" + tag, "会计" + tag, Site.LookupFramework());
            try
            {
                using (Site site = new Site())
                {
                    site.Login(account, "pw");
                    const string path = "/DataImport/EmployeeDataImport.aspx";
                    string page = site.GetText(path);
                    string wrong = Site.Text(site.PostBack(path, page, new Dictionary<string, string> { { "txtFilePath", file }, { "txtSheetName", "Sheet9" }, { "imgBtnSure", "确定" } }));
                    Assert.Contains("数据导入有误，请确认文件路径或工作表名是否有误！", wrong);
                    Assert.Contains("工作簿中没有工作表“Sheet9”", wrong);

                    string imported = Site.Text(site.PostBack(path, page, new Dictionary<string, string> { { "txtFilePath", file }, { "txtSheetName", "职员" }, { "imgBtnSure", "确定" } }));
                    Assert.Contains("<td>张三" + tag + "</td>", imported);
                    Assert.Contains("<td>李四" + tag + "</td>", imported);
                    Assert.Equal(2L, Site.Sql("SELECT count(*) FROM HM_Employees WHERE Name LIKE '%' || @p0 AND Code = ''", tag));
                    Assert.Equal("110101199001011234", Site.Sql("SELECT IDCardID FROM HM_Employees WHERE Name = @p0", "张三" + tag));

                    Guid emp = (Guid)Site.Sql("SELECT EM_ID FROM HM_Employees WHERE Name = @p0", "张三" + tag);
                    // The primary position is picked in the position lookup.
                    site.GetText("/Public/F7Select.aspx?SelectType=position&AllowMultiSelect=false");
                    string[] picked = Site.LookupKeys(site.LookupFrame("/Public/F7Content.aspx?type=position&searchType=fuzzy&InParam=&displayField=&Field=ORG_Position.Name&Compare=fuzzy&FieldValue=会计" + tag, ""));
                    Assert.Equal(new[] { position.ToString() }, picked);
                    Dictionary<string, string> assign = new Dictionary<string, string> { { "psinfo", emp + ",张三" + tag + ",," + picked[0] }, { "__EVENTTARGET", "lbsubmit" } };
                    string set = Site.Text(site.PostBack(path, imported, assign));
                    Assert.Contains("var message = '设职成功！'", set);
                    Assert.DoesNotContain("<td>张三" + tag + "</td>", set);
                    Assert.Contains("<td>李四" + tag + "</td>", set);
                    Assert.Equal(position, Site.Sql("SELECT PositionID FROM ORG_Position_Employee WHERE EmID = @p0 AND IsPrimary = 1", emp));

                    Assert.Contains("设职失败，请确认职位编制是否已满！", Site.Text(site.PostBack(path, imported, assign)));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void WorkbookWithoutANameColumnImportsNothing()
        {
            string file = Workbook("Sheet1", new[] { "员工", "电子邮件" }, new[] { "王五", "" });
            try
            {
                Exception e = Assert.ThrowsAny<Exception>(() => Employee.DataImport(file, "Sheet1"));
                Assert.Contains("没有“姓名”列", e.Message);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>Posts the upload form (multipart, the file name in UTF-8 as a browser sends it).</summary>
        private static HttpResponseMessage Upload(Site site, string path, string page, string fileName, byte[] content)
        {
            const string boundary = "----HrWebTestsBoundary";
            MemoryStream body = new MemoryStream();
            Action<string> write = text => { byte[] b = Encoding.UTF8.GetBytes(text); body.Write(b, 0, b.Length); };
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\"", RegexOptions.IgnoreCase))
            {
                fields[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            }
            fields["__EVENTTARGET"] = "lbUpload";
            foreach (KeyValuePair<string, string> f in fields)
            {
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
            }
            write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"UploadedFile\"; filename=\"" + fileName + "\"\r\nContent-Type: text/plain\r\n\r\n");
            body.Write(content, 0, content.Length);
            write("\r\n--" + boundary + "--\r\n");
            ByteArrayContent form = new ByteArrayContent(body.ToArray());
            form.Headers.TryAddWithoutValidation("Content-Type", "multipart/form-data; boundary=" + boundary);
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = site.Cookies, AllowAutoRedirect = false }))
            {
                return client.PostAsync(Site.BaseUrl + path, form).Result;
            }
        }

        [Fact]
        public void UploadAnAttachmentDownloadItAndDeleteIt()
        {
            string account = Site.CreateUser("pw");
            Guid source = Guid.NewGuid();
            string path = "/Public/AttachmentFileUpLoad.aspx?type=EMP&sourceid=" + source;
            byte[] content = Encoding.UTF8.GetBytes("工作经历：2020-2024 会计");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string uploaded = Site.Text(Upload(site, path, site.GetText(path), "简历.txt", content));
                Assert.Contains("上传成功！", uploaded);
                Assert.Contains("<td>简历.txt</td>", uploaded);
                Guid id = (Guid)Site.Sql("SELECT FID FROM HR_Pub_AttachmentFile WHERE FSourceID = @p0", source);
                Assert.Equal(Site.EmployeeOf(account), Site.Sql("SELECT FEM_ID FROM HR_Pub_AttachmentFile WHERE FID = @p0", id));

                HttpResponseMessage download = site.Get("/Public/AttachmentFileDownload.aspx?FileID=" + id);
                Assert.Equal(content, download.Content.ReadAsByteArrayAsync().Result);
                Assert.Contains("filename=\"%E7%AE%80%E5%8E%86.txt\"", string.Join(";", download.Content.Headers.GetValues("Content-Disposition")));

                string emptied = Site.Text(Upload(site, path, uploaded, "empty.txt", new byte[0]));
                Assert.Contains("文件大小为0，上传失败！", emptied);
                string deleted = Site.Text(site.PostBack(path, emptied, new Dictionary<string, string> { { "selectedids", id.ToString() }, { "__EVENTTARGET", "lbDelete" } }));
                Assert.DoesNotContain("简历.txt", deleted);
            }
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_Pub_AttachmentFile WHERE FSourceID = @p0", source));
        }

        [Fact]
        public void AFileOverFourMegabytesIsRefused()
        {
            string account = Site.CreateUser("pw");
            Guid source = Guid.NewGuid();
            string path = "/Public/AttachmentFileUpLoad.aspx?type=EMP&sourceid=" + source;
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string refused = Site.Text(Upload(site, path, site.GetText(path), "big.bin", new byte[4 * 1024 * 1024 + 1]));
                Assert.Contains("文件大小超过4兆，上传失败！", refused);
            }
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_Pub_AttachmentFile WHERE FSourceID = @p0", source));
        }
    }
}
