using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职务的职等（表ORG_JobLevel）
    /// </summary>
    [Serializable]
    public class JobLevel
    {
        public JobLevel(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }
    }
}
