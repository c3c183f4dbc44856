using System;

namespace Kingdee.ERP.HRMS.Human
{
    /// <summary>
    /// 业务（表HRMS_Services）
    /// </summary>
    public class Service
    {
        public Guid ID { get; internal set; }

        public string Name { get; internal set; }

        /// <summary>0不走流程，1走流程，2流程与直接办理皆可</summary>
        public int IsUseWorkflow { get; internal set; }
    }
}
