/*
 * Base for business records approved through a workflow. The constructor reads one row's name,
 * status and approval date from a table and status column chosen by the subclass, and Save writes
 * status and date back to the same row. Status is protected so each subclass decides how to expose
 * it.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 审批流程所批的业务数据（经Wf_ServiceData连到流程实例）的一行：名称Name、审批状态（列statusColumn）和审批日期ApproveDate
    /// </summary>
    public abstract class ServiceDataRecord
    {
        private readonly Guid id;
        private readonly string table;
        private readonly string statusColumn;

        /// <summary>按ID取表table中的一行；没有时抛出异常（kind为数据的名称）</summary>
        protected ServiceDataRecord(Guid id, string table, string statusColumn, string kind)
        {
            DataTable dt;
            // The status column is aliased as Status so the read below works for any column name.
            DbUtils.RunSelectCommand("SELECT Name, " + statusColumn + " AS Status, ApproveDate FROM " + table + " WHERE ID = @id", out dt,
                DbUtils.MakeGuidInParam("id", id));
            // The row is checked before any field is set, so a failed lookup throws an
            // ArgumentException naming kind and the ID.
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException(kind + "不存在：" + id);
            }
            this.id = id;
            this.table = table;
            this.statusColumn = statusColumn;
            Name = DbUtils.GetStringValue(dt.Rows[0]["Name"]);
            Status = DbUtils.GetIntValue(dt.Rows[0]["Status"]);
            ApproveDate = DbUtils.GetDateTimeValue(dt.Rows[0]["ApproveDate"]);
        }

        public string Name { get; private set; }

        /// <summary>审批状态</summary>
        protected int Status { get; set; }

        public DateTime ApproveDate { get; set; }

        /// <summary>保存审批状态和审批日期</summary>
        public void Save()
        {
            // Name is never written back. NULLIF(@date, @min) saves an ApproveDate left at
            // DateTime.MinValue as NULL.
            DbUtils.RunCommand("UPDATE " + table + " SET " + statusColumn + " = @status, ApproveDate = NULLIF(@date, @min) WHERE ID = @id",
                DbUtils.MakeIntInParam("status", Status), DbUtils.MakeDateTimeInParam("date", ApproveDate),
                DbUtils.MakeDateTimeInParam("min", DateTime.MinValue), DbUtils.MakeGuidInParam("id", id));
        }
    }
}
