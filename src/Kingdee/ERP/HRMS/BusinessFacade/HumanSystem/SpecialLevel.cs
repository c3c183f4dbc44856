using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职称级别（表HM_EM_Speciality_Level）
    /// </summary>
    [Serializable]
    public class SpecialLevel
    {
        public SpecialLevel(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }
    }
}
