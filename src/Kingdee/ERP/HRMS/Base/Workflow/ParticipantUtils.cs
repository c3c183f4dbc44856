using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 参与者的显示
    /// </summary>
    public class ParticipantUtils
    {
        /// <summary>参与者的名称：职员名、职位名或“发起人”；其它类型为类型名</summary>
        public static string GetParticipantName(Participant participant)
        {
            switch (participant.Type)
            {
                case ParticipantType.Employee:
                    Employee employee = Employee.GetEmployee(participant.ID);
                    return employee == null ? string.Empty : employee.Name;
                case ParticipantType.Position:
                    return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT Name FROM ORG_Position WHERE ID = @id", DbUtils.MakeGuidInParam("id", participant.ID)));
                case ParticipantType.Originator:
                    return "发起人";
                default:
                    return participant.Type.ToString();
            }
        }
    }
}
