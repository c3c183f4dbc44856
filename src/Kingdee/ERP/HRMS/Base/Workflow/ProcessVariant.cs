/*
 * Holds the ID and name of one variable defined for a process; both are set once, by code in this
 * assembly such as ProcessVariantFactory.
 */
using System;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程变量（表T_WF_defvariant），如面试流程中各面试人的变量
    /// </summary>
    [Serializable]
    public class ProcessVariant
    {
        internal ProcessVariant(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }
    }
}
