/*
 * Reads the variables defined for a process from T_WF_defvariant into a VariantCollection, one
 * ProcessVariant per row, in name order.
 */
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 取流程变量
    /// </summary>
    public class ProcessVariantFactory
    {
        private static readonly ProcessVariantFactory instance = new ProcessVariantFactory();

        public static ProcessVariantFactory Instance
        {
            get { return instance; }
        }

        /// <summary>流程的变量，按名称</summary>
        public VariantCollection GetProcessVariantList(Process process)
        {
            DataTable dt;
            // process must not be null, since its ID is read to build the query. A process with no
            // variables gives an empty collection.
            DbUtils.RunSelectCommand("SELECT FVariantID, FName FROM T_WF_defvariant WHERE FProcessID = @process ORDER BY FName",
                out dt, DbUtils.MakeGuidInParam("process", process.ID));
            VariantCollection variants = new VariantCollection();
            foreach (DataRow row in dt.Rows)
            {
                variants.Add(new ProcessVariant(DbUtils.GetGuidValue(row["FVariantID"]), DbUtils.GetStringValue(row["FName"])));
            }
            return variants;
        }
    }
}
