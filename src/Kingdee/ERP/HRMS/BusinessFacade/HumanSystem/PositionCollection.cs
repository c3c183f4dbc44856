using System.Collections;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职位的集合
    /// </summary>
    public class PositionCollection : CollectionBase
    {
        public Position this[int index]
        {
            get { return (Position)List[index]; }
        }

        public int Add(Position position)
        {
            return List.Add(position);
        }
    }
}
