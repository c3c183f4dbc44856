/*
 * Copies one row of a training or recruitment table so that the copy, not the original, goes
 * through approval. Each public method only names its table and hands off to Copy. Copy runs a
 * single INSERT ... SELECT and returns the new row's ID, or Guid.Empty when the source row does
 * not exist.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.TrainingSystem
{
    /// <summary>
    /// 送审的培训、招聘单据的副本：提交审批时把单据复制一份，审批的是副本
    /// </summary>
    public class ActivityBase
    {
        /// <summary>培训规划（TR_Program）</summary>
        public static Guid TR_ProgramCopy(Guid rowId, Guid dataId)
        {
            return Copy("TR_Program", rowId, dataId);
        }

        /// <summary>培训计划（培训活动，TR_Plan）</summary>
        public static Guid TR_PlanCopy(Guid rowId, Guid dataId)
        {
            return Copy("TR_Plan", rowId, dataId);
        }

        /// <summary>培训需求（TR_Requirement）</summary>
        public static Guid TR_RequirementCopy(Guid rowId, Guid dataId)
        {
            return Copy("TR_Requirement", rowId, dataId);
        }

        /// <summary>个人外出培训申请（TR_Personal）</summary>
        public static Guid TR_PersonalCopy(Guid rowId, Guid dataId)
        {
            return Copy("TR_Personal", rowId, dataId);
        }

        /// <summary>人力规划（RC_ComRmApp）</summary>
        public static Guid RC_ComRmAppCopy(Guid rowId, Guid dataId)
        {
            return Copy("RC_ComRmApp", rowId, dataId);
        }

        /// <summary>部门用工（临时用工）申请（RC_DeptRequirementApplication）</summary>
        public static Guid RC_DeptRequirementApplicationCopy(Guid rowId, Guid dataId)
        {
            return Copy("RC_DeptRequirementApplication", rowId, dataId);
        }

        /// <summary>招聘计划（RC_RecruitPlan）</summary>
        public static Guid RC_RecruitPlanCopy(Guid rowId, Guid dataId)
        {
            return Copy("RC_RecruitPlan", rowId, dataId);
        }

        /// <summary>把表中ID为dataId的行复制为ID为rowId（为Guid.Empty时新建ID）的行，返回其ID；没有该行时为Guid.Empty</summary>
        private static Guid Copy(string table, Guid rowId, Guid dataId)
        {
            // Guid.Empty as rowId asks for a fresh ID. Any other value is used as it is, so the
            // caller must make sure that ID is not already in the table.
            Guid id = rowId == Guid.Empty ? Guid.NewGuid() : rowId;
            // The source row becomes JSON, and its id key is overwritten with the new ID, because
            // the right side of || wins. jsonb_populate_record then turns the JSON back into a row
            // of the same table, so every other column is copied without naming any of them. This
            // relies on the key column appearing as lower-case id, which is how PostgreSQL folds
            // the unquoted name ID. Example: source row (A, X) with rowId Empty inserts (N, X)
            // under a new ID N.
            int copied = DbUtils.RunCommand("INSERT INTO " + table + " SELECT (jsonb_populate_record(NULL::" + table + ", to_jsonb(t) || jsonb_build_object('id', @id))).*"
                + " FROM " + table + " t WHERE t.ID = @data", DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("data", dataId));
            // The value of RunCommand is read as the number of inserted rows. Zero means no row
            // had ID dataId, and then Guid.Empty is returned even when a rowId was given.
            return copied == 0 ? Guid.Empty : id;
        }
    }
}
