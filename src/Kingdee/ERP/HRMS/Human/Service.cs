/*
 * Represents one row of HRMS_Services. ServiceFactory builds instances through SelectSql and
 * FromRow, while the business table and the field handler are fetched only when they are read.
 */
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
        /// <summary>
        /// Ends in a space so callers can append a WHERE clause directly. Its four columns are
        /// exactly the ones FromRow reads.
        /// </summary>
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

        /// <summary>业务的业务表（存其单据的表单数据），没有时为空</summary>
        public string BizTable
        {
            // Runs a query on every read. Nothing is cached, so each access goes to the database
            // of the current connection.
            get { return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT BizTable FROM HRMS_Services WHERE ID = @id", DbUtils.MakeGuidInParam("id", ID))); }
        }

        /// <summary>业务的业务信息（业务数据项）</summary>
        public BizInfoHandler BizInfoHandler
        {
            // Returns a new handler on every read. The handler holds no state; the service is
            // passed to its methods explicitly.
            get { return new BizInfoHandler(); }
        }
    }
}
