/*
 * Manages interview records, which are tied to applicants and to workflow process instances. A row
 * is inserted when the process starts. It is later found either by process instance or as the
 * applicant's newest row by CreateTime. It then receives the exam grade and the final result,
 * while each interviewer's score goes into a separate table. An instance loaded by ID caches
 * ConfirmStatus and writes every change through to the database.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem
{
    /// <summary>
    /// 面试（表RC_Interview）：应聘人的一次面试流程（ProcessInstanceID），发起的用户，笔试成绩，
    /// 登记状态ConfirmStatus（6面试中）和面试结果Result（1可录用 2不录用 3转岗）；各面试人的评分见RC_InterviewScore
    /// </summary>
    public class InterView
    {
        private readonly Guid id;
        /// <summary>
        /// Cached copy of the ConfirmStatus column, refreshed only after the database write
        /// returns.
        /// </summary>
        private int confirmStatus;

        /// <summary>按ID取面试；没有时抛出异常</summary>
        public InterView(Guid id)
        {
            object status = DbUtils.RunScalarCommand("SELECT ConfirmStatus FROM RC_Interview WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
            // Only a null scalar counts as a missing interview.
            if (status == null)
            {
                throw new ArgumentException("面试不存在：" + id);
            }
            this.id = id;
            confirmStatus = DbUtils.GetIntValue(status);
        }

        /// <summary>面试登记的状态；设置时写入数据库</summary>
        public int ConfirmStatus
        {
            get { return confirmStatus; }
            set
            {
                // The database is written first, so if the update throws, the cached value stays
                // unchanged.
                DbUtils.RunCommand("UPDATE RC_Interview SET ConfirmStatus = @status WHERE ID = @id", DbUtils.MakeIntInParam("status", value), DbUtils.MakeGuidInParam("id", id));
                confirmStatus = value;
            }
        }

        /// <summary>为应聘人的面试流程（由用户发起）建立面试记录</summary>
        public static void CreateInterviewInitData(Guid applicantId, Guid userId, Guid processInstanceId)
        {
            // Each call generates a fresh GUID, so two calls for the same process insert two rows.
            // CreateTime is not set by this insert.
            DbUtils.RunCommand("INSERT INTO RC_Interview (ID, ApplicantID, InitiatorID, ProcessInstanceID) VALUES (@id, @applicant, @user, @process)",
                DbUtils.MakeGuidInParam("id", Guid.NewGuid()), DbUtils.MakeGuidInParam("applicant", applicantId),
                DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeGuidInParam("process", processInstanceId));
        }

        /// <summary>应聘人最近的面试的ID，没有时为Guid.Empty</summary>
        public static Guid GetInterView(Guid applicantId)
        {
            // The newest row by CreateTime is returned. For example, if an applicant has two
            // interviews, the later one's ID comes back.
            return DbUtils.GetGuidValue(DbUtils.RunScalarCommand("SELECT ID FROM RC_Interview WHERE ApplicantID = @applicant ORDER BY CreateTime DESC LIMIT 1",
                DbUtils.MakeGuidInParam("applicant", applicantId)));
        }

        /// <summary>面试流程的面试的ID，没有时为Guid.Empty</summary>
        public static Guid GetInterViewDataID(Guid processInstanceId)
        {
            // Matches on ProcessInstanceID, the link stored by CreateInterviewInitData.
            return DbUtils.GetGuidValue(DbUtils.RunScalarCommand("SELECT ID FROM RC_Interview WHERE ProcessInstanceID = @process",
                DbUtils.MakeGuidInParam("process", processInstanceId)));
        }

        /// <summary>面试流程的笔试成绩</summary>
        public static string GetExamGrade(Guid processInstanceId)
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT ExamGrade FROM RC_Interview WHERE ProcessInstanceID = @process",
                DbUtils.MakeGuidInParam("process", processInstanceId)));
        }

        /// <summary>记下面试流程的笔试成绩</summary>
        public static void UpdateInterviewGrade(string examGrade, Guid processInstanceId)
        {
            // The grade is sent as NVARCHAR with a size of 100 and is written to every interview
            // row of that process.
            DbUtils.RunCommand("UPDATE RC_Interview SET ExamGrade = @grade WHERE ProcessInstanceID = @process",
                DbUtils.MakeNVarCharInParam("grade", examGrade, 100), DbUtils.MakeGuidInParam("process", processInstanceId));
        }

        /// <summary>记下一个面试人（用户）在一个面试节点（活动定义）的评分：结果resultValue、评语和第几个节点</summary>
        public static void CreateInterviewScore(Guid interviewId, Guid activityId, Guid userId, string comment, int resultValue, int seq)
        {
            // Each call inserts a new row with its own GUID, so one interviewer scoring twice at
            // the same node produces two rows. The comment parameter is sized to 4000.
            DbUtils.RunCommand("INSERT INTO RC_InterviewScore (ID, InterviewID, ActivityID, UserID, Comment, ResultValue, Seq)"
                + " VALUES (@id, @interview, @activity, @user, @comment, @result, @seq)",
                DbUtils.MakeGuidInParam("id", Guid.NewGuid()), DbUtils.MakeGuidInParam("interview", interviewId), DbUtils.MakeGuidInParam("activity", activityId),
                DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeNVarCharInParam("comment", comment, 4000),
                DbUtils.MakeIntInParam("result", resultValue), DbUtils.MakeIntInParam("seq", seq));
        }

        /// <summary>记下应聘人最近的面试的结果：1可录用 2不录用 3转岗</summary>
        public static void UpdateInterviewResult(Guid applicantId, int result)
        {
            // The subquery picks the applicant's newest interview by CreateTime, the same row
            // GetInterView returns, so only that interview gets the result. An applicant with no
            // interviews has no row updated.
            DbUtils.RunCommand("UPDATE RC_Interview SET Result = @result WHERE ID = (SELECT ID FROM RC_Interview WHERE ApplicantID = @applicant ORDER BY CreateTime DESC LIMIT 1)",
                DbUtils.MakeIntInParam("result", result), DbUtils.MakeGuidInParam("applicant", applicantId));
        }
    }
}
