/*
 * Reads, adds and deletes employees in per-owner recipient lists in HR_MS_RecipientList, each list
 * identified by category and owner. Every read shares one SELECT that adds the employee's name,
 * primary position name and e-mail. Caller ID lists are turned by InList into numbered parameters
 * for the IN clauses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 收件人列表（表HR_MS_RecipientList）：所有者的某类列表中的职员。
    /// 列表的行：FID、RecipientName（职员姓名）、PositionName（主要职位）、EMail。
    /// </summary>
    public class RecipientList
    {
        /// <summary>
        /// The LEFT JOINs keep an employee who has no primary position, with PositionName as empty
        /// text; an employee with several primary positions appears once per position.
        /// </summary>
        private const string SelectSql = "SELECT r.FID, e.Name AS RecipientName, coalesce(pos.Name, '') AS PositionName, e.EMail"
            + " FROM HR_MS_RecipientList r JOIN HM_Employees e ON e.EM_ID = r.FEmID"
            + " LEFT JOIN ORG_Position_Employee pe ON pe.EmID = e.EM_ID AND pe.IsPrimary = 1 LEFT JOIN ORG_Position pos ON pos.ID = pe.PositionID ";

        /// <summary>所有者的某类列表</summary>
        public static DataTable GetRecipient(RecipientListCategory category, Guid ownerId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE r.FCategory = @category AND r.FOwnerID = @owner ORDER BY e.Name",
                out dt, DbUtils.MakeIntInParam("category", (int)category), DbUtils.MakeGuidInParam("owner", ownerId));
            return dt;
        }

        /// <summary>按行ID（以逗号分隔）取列表的行</summary>
        public static DataTable GetRecipient(string idList)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            string names = InList(idList, parameters);
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE r.FID IN (" + names + ") ORDER BY e.Name", out dt, parameters.ToArray());
            return dt;
        }

        /// <summary>把职员（ID以逗号或分号分隔）加入所有者的某类列表，已在列表中的不重复加入</summary>
        public static void AddRecipient(RecipientListCategory category, Guid ownerId, string employeeIds)
        {
            // Accepts commas or semicolons and skips empty pieces; each ID is trimmed, and a
            // malformed one makes new Guid throw.
            foreach (string id in employeeIds.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // The row is inserted only when the same category, owner and employee are not
                // already listed, so an ID repeated in the input adds one row; each new row gets a
                // fresh FID.
                DbUtils.RunCommand("INSERT INTO HR_MS_RecipientList (FID, FCategory, FOwnerID, FEmID) SELECT @fid, @category, @owner, @emp"
                    + " WHERE NOT EXISTS (SELECT 1 FROM HR_MS_RecipientList WHERE FCategory = @category AND FOwnerID = @owner AND FEmID = @emp)",
                    DbUtils.MakeGuidInParam("fid", Guid.NewGuid()), DbUtils.MakeIntInParam("category", (int)category),
                    DbUtils.MakeGuidInParam("owner", ownerId), DbUtils.MakeGuidInParam("emp", new Guid(id.Trim())));
            }
        }

        /// <summary>删除列表的行（ID以逗号分隔）</summary>
        public static void DeleteRecipient(string idList)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            string names = InList(idList, parameters);
            DbUtils.RunCommand("DELETE FROM HR_MS_RecipientList WHERE FID IN (" + names + ")", parameters.ToArray());
        }

        // 逗号分隔的ID改为参数@id0、@id1…；没有ID时为NULL（不取任何行）
        private static string InList(string idList, List<IDbDataParameter> parameters)
        {
            List<string> names = new List<string>();
            // Example: "g1, g2" gives "@id0, @id1" with two GUID parameters. A null or blank list
            // gives NULL, and IN (NULL) matches no row, so nothing is read or deleted.
            foreach (string id in (idList ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = "id" + names.Count;
                names.Add("@" + name);
                parameters.Add(DbUtils.MakeGuidInParam(name, new Guid(id.Trim())));
            }
            return names.Count == 0 ? "NULL" : string.Join(", ", names.ToArray());
        }
    }
}
