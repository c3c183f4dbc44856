using System;
using System.Collections.ObjectModel;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 岗位的集合
    /// </summary>
    [Serializable]
    public class PositionCollection : Collection<Position>
    {
    }
}
