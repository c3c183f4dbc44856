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
        Originator = 3
    }
}
