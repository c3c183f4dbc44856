using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Human
{
    /// <summary>
    /// 业务（服务，表HRMS_Services）：其流程为T_WF_defprocess中FServiceID为其ID的流程
    /// </summary>
    [Serializable]
    public class Service
    {
        internal const string SelectSql = "SELECT ID, Name, IsBuildIn, IsUseWorkflow FROM HRMS_Services ";

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>系统预置（否则为自定义业务）</summary>
        public bool IsBuildIn { get; private set; }

        /// <summary>0不走流程 1走流程 2可选</summary>
        public int IsUseWorkflow { get; private set; }

        internal static Service FromRow(DataRow row)
        {
            Service service = new Service();
            service.ID = DbUtils.GetGuidValue(row["ID"]);
            service.Name = DbUtils.GetStringValue(row["Name"]);
            service.IsBuildIn = DbUtils.GetBoolValue(row["IsBuildIn"]);
            service.IsUseWorkflow = DbUtils.GetIntValue(row["IsUseWorkflow"]);
            return service;
        }
    }
}
