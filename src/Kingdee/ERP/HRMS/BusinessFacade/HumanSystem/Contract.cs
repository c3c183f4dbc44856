/*
 * In its constructor, loads one contract's file reference from HM_EM_Contracts in the account
 * database named by the given connection string.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职员合同（表HM_EM_Contracts）
    /// </summary>
    public class Contract
    {
        /// <summary>按ID从该连接的账套取合同；合同不存在时ContractFile为空</summary>
        public Contract(Guid contractId, string connectString)
        {
            ID = contractId;
            // The query runs on connectString rather than the default connection, so the caller
            // picks which account database the ID is read from.
            ContractFile = DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT ContractFile FROM HM_EM_Contracts WHERE ID = @id",
                connectString, DbUtils.MakeGuidInParam("id", contractId)));
        }

        public Guid ID { get; private set; }

        /// <summary>合同文件（合同附件的ID），没有时为空</summary>
        public string ContractFile { get; private set; }
    }
}
