/*
 * Holds the users assigned to one work item, starting with the single user passed to the
 * constructor.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 工作项：活动实例分派给一个参与者（T_WF_RunAssignment中待处理的一行）的工作
    /// </summary>
    [Serializable]
    public class WorkItem
    {
        private readonly UserCollection participants = new UserCollection();

        internal WorkItem(User user)
        {
            participants.Add(user);
        }

        /// <summary>处理该工作项的用户</summary>
        public UserCollection Participants
        {
            // Returns the stored collection itself, so changes made through it stay with this work
            // item.
            get { return participants; }
        }
    }
}
