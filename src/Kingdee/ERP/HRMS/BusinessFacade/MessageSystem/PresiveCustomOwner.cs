/*
 * Stores the recipients of a custom warning rule and supplies two SQL fragments that other classes
 * splice into their queries. MemberCondition is written against an owner row aliased o and a
 * placeholder for the employee, and tests whether that owner covers the employee. OwnerName
 * resolves o's display name from whichever table its OwnerType points to. Save adds a recipient at
 * most once per rule and owner. The static methods delete recipients by rule or by a caller's
 * condition, or list them with resolved names.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 自定义预警规则的收件对象（表HR_MS_PresiveCustomOwner）：职员（employee）、职位（position，任该职位的职员）、
    /// 职务（job，任该职务的职位的职员）或组织单元（orgunit，其中及下级的职员）
    /// </summary>
    public class PresiveCustomOwner
    {
        /// <summary>
        /// 收件对象o（OwnerType、OwnerID）包含职员{0}（SQL表达式）的条件
        /// </summary>
        internal const string MemberCondition = "(o.OwnerType = 'employee' AND o.OwnerID = {0})"
            + " OR (o.OwnerType = 'position' AND o.OwnerID IN (SELECT pe.PositionID FROM ORG_Position_Employee pe WHERE pe.EmID = {0}))"
            + " OR (o.OwnerType = 'job' AND o.OwnerID IN (SELECT p.JobID FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID WHERE pe.EmID = {0}))"
            + " OR (o.OwnerType = 'orgunit' AND EXISTS (SELECT 1 FROM ORG_Position_Employee pe JOIN ORG_Position p ON p.ID = pe.PositionID"
            + " JOIN ORG_Unit pu ON pu.ID = p.UnitID JOIN ORG_Unit ou ON ou.ID = o.OwnerID WHERE pe.EmID = {0} AND pu.Code LIKE ou.Code || '%'))";

        /// <summary>对象的名称（o为收件对象或拥有者）</summary>
        internal const string OwnerName = "CASE o.OwnerType WHEN 'employee' THEN (SELECT Name FROM HM_Employees WHERE EM_ID = o.OwnerID)"
            + " WHEN 'orgunit' THEN (SELECT Name FROM ORG_Unit WHERE ID = o.OwnerID) WHEN 'position' THEN (SELECT Name FROM ORG_Position WHERE ID = o.OwnerID)"
            + " WHEN 'job' THEN (SELECT Name FROM ORG_Job WHERE ID = o.OwnerID) END";

        /// <summary>
        /// Save writes this value as given and never generates one, so the caller must set it
        /// before saving.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>自定义预警规则（PreviseRuleCustom的ID）</summary>
        public Guid CustomRuleID { get; set; }

        public Guid OwnerID { get; set; }

        /// <summary>employee、position、job或orgunit</summary>
        public string OwnerType { get; set; }

        /// <summary>保存；规则已有该对象时不重复保存</summary>
        public void Save()
        {
            // The NOT EXISTS guard turns the insert into a no-op when the rule already has this
            // OwnerID, whatever the OwnerType. A repeated Save leaves the first row and its ID
            // unchanged.
            DbUtils.RunCommand("INSERT INTO HR_MS_PresiveCustomOwner (ID, CustomRuleID, OwnerID, OwnerType) SELECT @id, @rule, @owner, @type"
                + " WHERE NOT EXISTS (SELECT 1 FROM HR_MS_PresiveCustomOwner WHERE CustomRuleID = @rule AND OwnerID = @owner)",
                DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeGuidInParam("rule", CustomRuleID), DbUtils.MakeGuidInParam("owner", OwnerID),
                DbUtils.MakeVarCharInParam("type", OwnerType, 20));
        }

        /// <summary>删除满足条件（SQL条件，列CustomRuleID、OwnerID）的收件对象</summary>
        public static void DeleteByOwnerid(string filter)
        {
            // filter is appended as raw SQL after WHERE, so it must be a complete condition over
            // this table's columns.
            DbUtils.RunCommand("DELETE FROM HR_MS_PresiveCustomOwner WHERE " + filter);
        }

        /// <summary>删除规则的全部收件对象</summary>
        public static void DeleteCustomRule(Guid customRuleId)
        {
            DbUtils.RunCommand("DELETE FROM HR_MS_PresiveCustomOwner WHERE CustomRuleID = @rule", DbUtils.MakeGuidInParam("rule", customRuleId));
        }

        /// <summary>规则的收件对象：ID、ownerId、OwnerType、Owner（名称）</summary>
        public static DataTable GetPresiveCustomOwnerList(Guid customRuleId)
        {
            DataTable dt;
            // Owner falls back to an empty string when OwnerName finds no row or OwnerType is none
            // of the four values. Rows sort by type, then by that name.
            DbUtils.RunSelectCommand("SELECT o.ID, o.OwnerID AS ownerId, o.OwnerType, coalesce(" + OwnerName + ", '') AS Owner FROM HR_MS_PresiveCustomOwner o"
                + " WHERE o.CustomRuleID = @rule ORDER BY o.OwnerType, Owner", out dt, DbUtils.MakeGuidInParam("rule", customRuleId));
            return dt;
        }
    }
}
