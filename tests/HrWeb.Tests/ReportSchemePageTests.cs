/*
 * Covers two scheme-list dialogs end to end. The first files a listed scheme under the user's 常用报表
 * category, picked from the favourites tree. The second confirms the removal of scheme owners when
 * only some of the picked employees own the scheme. Scheme inserts a scheme owned by the account's
 * user and files it under the root category, so the list page shows it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace HrWeb.Tests
{
    /// <summary>
    /// The scheme list pages and the dialogs they open for the chosen scheme, with the pickers that fill
    /// the dialogs' hidden fields.
    /// </summary>
    public class ReportSchemePageTests
    {
        private const string Root = "BDC25650-8BDE-1698-BA8C-169888169888";

        private static Guid Scheme(string account, string name)
        {
            Guid id = Guid.NewGuid();
            // INSERT ... SELECT takes the owner id from HRMS_Users by account. No row is inserted
            // if the account does not exist.
            Site.Sql("INSERT INTO HR_RPT_Schema (ID, Name, ReportName, OwnerID, Content) SELECT @p0, @p1, 'EmpNewInfoRpt', ID, '<Schema/>' FROM HRMS_Users WHERE Account = @p2",
                id, name, account);
            Site.Sql("INSERT INTO HR_RPT_CategorySchemes (ID, CategoryID, SchemeID, SortCode) VALUES (gen_random_uuid(), @p0, @p1, 1)", new Guid(Root), id);
            return id;
        }

        private static string ScriptVar(string page, string name)
        {
            // Reads a single-quoted script assignment such as ownerId = '...' and gives an empty
            // string when it is absent.
            return Regex.Match(page, name + " = '([^']*)'").Groups[1].Value;
        }

        [Fact]
        public void MyReportsFileTheChosenSchemeInTheCategoryItsPickerHandsBack()
        {
            string account = Site.CreateUser("pw");
            Guid scheme = Scheme(account, "丁方案");
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string list = site.GetText("/Report/MySchemeList.aspx?isfav=0&type=0&parentid=" + Root);
                Assert.Contains("value=\"" + scheme + "\"", list);
                // The owner id is passed along a chain: from the list's script into the dialog
                // URL, then from the dialog's script into the tree URL.
                string dialogPath = "/Report/SetFavSchemeType.aspx?schemaId=" + scheme + "&ownerId=" + ScriptVar(list, "ownerId");
                string dialog = site.GetText(dialogPath);
                string tree = site.GetText("/Report/SchemeFavTypeTrees.aspx?action=set&ownerid=" + ScriptVar(dialog, "ownerId"));
                // Takes the nodeid of the tree node whose span text begins with 常用报表.
                string often = Regex.Match(tree, "nodeid=\"([^\"]*)\"[^>]*>\\s*<span>常用报表").Groups[1].Value;
                // Posts the category the picker would have written into hdCategoryID, together
                // with the OK button's name and value.
                string done = Site.Text(site.PostBack(dialogPath, dialog, new Dictionary<string, string> { { "hdCategoryID", often }, { "imgBtnOk", "确定" } }));
                Assert.Contains("pageReturnValue=true", done);
                Assert.Equal(1L, Site.Sql("SELECT count(*) FROM HR_RPT_CategorySchemes WHERE SchemeID = @p0 AND CategoryID = @p1", scheme, new Guid(often)));
            }
        }

        [Fact]
        public void RemovingOwnersSkipsThosePickedWhoOwnNothing()
        {
            string account = Site.CreateUser("pw");
            Guid scheme = Scheme(account, "戊方案");
            string owner = Site.CreateUser("pw"), stranger = Site.CreateUser("pw");
            Site.Sql("INSERT INTO HR_RPT_SchemaOwner (SchemaID, OwnerID, OwnerType) VALUES (@p0, @p1, 0)", scheme, Site.EmployeeOf(owner));
            // DeleteItemsID lists the stranger first and the owner second. Only the owner has a
            // row in HR_RPT_SchemaOwner.
            string path = "/Report/SchemaOwnerDelete.aspx?schemaId=" + scheme + "&DeleteItemsID=" + Site.EmployeeOf(stranger) + "," + Site.EmployeeOf(owner);
            using (Site site = new Site())
            {
                site.Login(account, "pw");
                string confirm = site.GetText(path);
                // The confirmation names only the owner's account; the stranger, who owns nothing,
                // is left out of it.
                Assert.Contains("确实要删除拥有者：" + owner + "？", confirm);
                Assert.Contains("m_dictReturn = true", Site.Text(site.PostBack(path, confirm, new Dictionary<string, string> { { "imgBtnSure", "确定" } })));
                // After confirming, no owner rows remain, so the single real owner was removed and
                // the stranger's id caused no failure.
                Assert.Equal(0L, Site.Sql("SELECT count(*) FROM HR_RPT_SchemaOwner WHERE SchemaID = @p0", scheme));
            }
        }
    }
}
