using System;
using System.Collections.Generic;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>The scheme list pages' dialogs: removing the owners picked for a scheme.</summary>
    public class ReportSchemePageTests
    {
        private const string Root = "BDC25650-8BDE-1698-BA8C-169888169888";

        private static Guid Scheme(string account, string name)
        {
            Guid id = Guid.NewGuid();
            Site.Sql("INSERT INTO HR_RPT_Schema (ID, Name, ReportName, OwnerID, Content) SELECT @p0, @p1, 'EmpNewInfoRpt', ID, '<Schema/>' FROM HRMS_Users WHERE Account = @p2",
                id, name, account);
            Site.Sql("INSERT INTO HR_RPT_CategorySchemes (ID, CategoryID, SchemeID, SortCode) VALUES (gen_random_uuid(), @p0, @p1, 1)", new Guid(Root), id);
            return id;
        }

        [Fact]
        public void RemovingOwnersSkipsThosePickedWhoOwnNothing()
        {
            string account = Site.CreateUser("pw");
            Guid scheme = Scheme(account, "戊方案");
            string owner = Site.CreateUser("pw"), stranger = Site.CreateUser("pw");
            Site.Sql("INSERT INTO HR_RPT_SchemaOwner (SchemaID, OwnerID, OwnerType) VALUES (@p0, @p1, 0)", scheme, Site.EmployeeOf(owner));
            string path = "/Report/SchemaOwnerDelete.aspx?schemaId=" + scheme + "&DeleteItemsID=" + Site.EmployeeOf(stranger) + "," + Site.EmployeeOf(owner);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string confirm = site.GetText(path);
                Assert.Contains("确实要删除拥有者：" + owner + "？", confirm);
                Assert.Contains("m_dictReturn = true", Site.Text(site.PostBack(path, confirm, new Dictionary<string, string> { { "imgBtnSure", "确定" } })));
                Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_RPT_SchemaOwner WHERE SchemaID = @p0", scheme));
            }
        }
    }
}
