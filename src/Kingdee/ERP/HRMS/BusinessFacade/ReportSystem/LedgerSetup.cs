/*
 * Keeps each user's default ledger scheme for each page in HR_LedgerSetup, one row per user and
 * URL. InsertDefaultSchema first checks that the scheme exists in HR_PageSetSchema and then
 * upserts the row. SaveDefaultSchema and DeletePublicDefaultSchema keep these rows in step when a
 * scheme is edited or deleted. GetDefaultSchema reads the stored settings back.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 台账的默认方案（表HR_LedgerSetup）：每人每个台账页面一个，记下所用的方案及其设置（XmlElse）
    /// </summary>
    public class LedgerSetup
    {
        /// <summary>把方案设为用户在该页面的默认方案；没有这个方案时为false</summary>
        public bool InsertDefaultSchema(string userId, string url, string xmlElse, string itemId)
        {
            // int.Parse throws on a non-numeric itemId before any database call is made.
            int id = int.Parse(itemId);
            if (Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HR_PageSetSchema WHERE FItemID = @id", DbUtils.MakeIntInParam("id", id))) == 0)
            {
                return false;
            }
            // ON CONFLICT on (FUserID, FURL) makes a second call for the same user and page
            // replace the scheme and settings instead of adding a row. excluded refers to the
            // values offered by this insert.
            DbUtils.RunCommand("INSERT INTO HR_LedgerSetup (FUserID, FURL, FSchemaID, FXmlElse) VALUES (@user, @url, @id, @else)"
                + " ON CONFLICT (FUserID, FURL) DO UPDATE SET FSchemaID = excluded.FSchemaID, FXmlElse = excluded.FXmlElse",
                DbUtils.MakeGuidInParam("user", new Guid(userId)), DbUtils.MakeNVarCharInParam("url", url, 400),
                DbUtils.MakeIntInParam("id", id), DbUtils.MakeNVarCharInParam("else", xmlElse, 0));
            return true;
        }

        /// <summary>方案改了以后，以它为默认的各处记下新的设置</summary>
        public void SaveDefaultSchema(string xmlElse, string itemId)
        {
            // Updates every user's row that uses this scheme, not only the editor's row.
            DbUtils.RunCommand("UPDATE HR_LedgerSetup SET FXmlElse = @else WHERE FSchemaID = @id",
                DbUtils.MakeNVarCharInParam("else", xmlElse, 0), DbUtils.MakeIntInParam("id", int.Parse(itemId)));
        }

        /// <summary>方案删除后，以它为默认的（包括把它当公共方案用的其他人）不再有默认方案</summary>
        public void DeletePublicDefaultSchema(string itemId)
        {
            DbUtils.RunCommand("DELETE FROM HR_LedgerSetup WHERE FSchemaID = @id", DbUtils.MakeIntInParam("id", int.Parse(itemId)));
        }

        /// <summary>
        /// 人（用户或职员的ID）在台账页面（页面类名或菜单ID）的默认方案的设置，没有时为空串
        /// </summary>
        public string GetDefaultSchema(string ownerId, string url)
        {
            // new Guid throws if ownerId is not a GUID string.
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT FXmlElse FROM HR_LedgerSetup WHERE FUserID = @user AND FURL = @url",
                DbUtils.MakeGuidInParam("user", new Guid(ownerId)), DbUtils.MakeNVarCharInParam("url", url, 400)));
        }
    }
}
