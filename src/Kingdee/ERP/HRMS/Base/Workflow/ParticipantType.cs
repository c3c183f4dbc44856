/*
 * Lists the participant kinds stored in FParticipantType. Absolute and Role are aliases with the
 * same numbers as Employee and Position, and the values 5 to 11 resolve to no employee in
 * Participant.GetEmployeeIds.
 */
namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 活动参与者的类型（T_WF_defparticipant.FParticipantType）
    /// </summary>
    public enum ParticipantType
    {
        /// <summary>指定职员</summary>
        Employee = 1,
        /// <summary>任某职位的职员</summary>
        Position = 2,
        /// <summary>流程的发起人</summary>
        Originator = 3,
        /// <summary>流程变量所指的职员（FParticipantID为流程变量T_WF_defvariant的ID，变量值为职员ID），如面试流程的面试人</summary>
        Relative = 4,
        /// <summary>指定职员（同Employee）</summary>
        Absolute = Employee,
        /// <summary>角色：任某职位的职员（同Position）</summary>
        Role = Position,
        // 以下为审批列表按参与者显示时区分的其它类型；本系统的流程定义不用它们，解析不出职员
        Group = 5,
        AuditedEmpSupervisor = 6,
        AuditedEmpTeamLeader = 7,
        Actor = 8,
        Actors = 9,
        PreActors = 10,
        PreviousActors = 11
    }
}
