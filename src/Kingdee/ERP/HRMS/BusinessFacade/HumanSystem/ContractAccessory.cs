/*
 * In its constructor, checks whether an HM_EM_ContractAccessory row with the given ID exists on
 * the given connection.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 合同附件（表HM_EM_ContractAccessory）
    /// </summary>
    public class ContractAccessory
    {
        public ContractAccessory(Guid accessoryId, string connectString)
        {
            ID = accessoryId;
            // count(*) is never NULL, so IsExists is true exactly when at least one row matches.
            IsExists = DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT count(*) FROM HM_EM_ContractAccessory WHERE ID = @id",
                connectString, DbUtils.MakeGuidInParam("id", accessoryId))) > 0;
        }

        public Guid ID { get; private set; }

        /// <summary>附件是否存在</summary>
        public bool IsExists { get; private set; }
    }
}
