using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职称类别（表HM_EM_Speciality_Category）
    /// </summary>
    [Serializable]
    public class SpecialCategory
    {
        public SpecialCategory(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }
    }
}
