/*
 * Loads warning projects, each just an ID and a name, from the project table. The well-known IDs
 * declared here are what PreviseRule compares against to choose which built-in query a rule runs.
 * Both list methods return the IsSystem = 1 projects in SortIndex then Name order: one as a
 * DataTable, the other as PreviseProject objects built by FromRow from the same rows. A single
 * project is fetched by ID, and an unknown ID throws rather than returning null.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 预警项目（表HR_MS_PreviseProject）：内置预警（IsSystem 1：生日祝福、合同到期、证件到期、离退休）各有其预警规则，
    /// 自定义预警（CustomProjectID）的规则另有其业务表和字段（PreviseRuleCustom）
    /// </summary>
    [Serializable]
    public class PreviseProject
    {
        /// <summary>自定义预警</summary>
        public static readonly Guid CustomProjectID = new Guid("D2F74236-22CD-4BEE-9F57-EB8EB7C1BC5C");
        /// <summary>生日祝福</summary>
        public static readonly Guid BirthdayProjectID = new Guid("0F026F0D-704C-434E-B76C-1083362EA8F9");
        /// <summary>合同到期</summary>
        public static readonly Guid ContractProjectID = new Guid("6B2E0C9A-3D57-4F1B-8A64-2C9E71D0B5F3");
        /// <summary>证件到期</summary>
        public static readonly Guid CertificateProjectID = new Guid("C5E30888-D1F0-4372-9688-7435598B7B11");
        /// <summary>离退休</summary>
        public static readonly Guid RetireProjectID = new Guid("49147766-3FAA-4574-BFD7-43379E692E98");

        /// <summary>
        /// Ends in a space so a WHERE clause can be appended directly.
        /// </summary>
        private const string SelectSql = "SELECT ID, Name FROM HR_MS_PreviseProject ";

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>按ID取预警项目；没有该项目时抛出异常</summary>
        public static PreviseProject GetPreviseProject(Guid id)
        {
            DataTable dt;
            // Unlike PreviseRule.GetByJob, which returns null, a missing row is an error here.
            DbUtils.RunSelectCommand(SelectSql + "WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new Exception("预警项目不存在：" + id);
            }
            return FromRow(dt.Rows[0]);
        }

        /// <summary>内置预警项目（PreviseProject），按顺序</summary>
        public static ArrayList GetPreviseProjectList()
        {
            ArrayList list = new ArrayList();
            // Built from GetSystemPreviseProjectList, so the list holds the same rows in the same
            // order.
            foreach (DataRow row in GetSystemPreviseProjectList().Rows)
            {
                list.Add(FromRow(row));
            }
            return list;
        }

        /// <summary>内置预警项目：ID、Name，按顺序</summary>
        public static DataTable GetSystemPreviseProjectList()
        {
            DataTable dt;
            DbUtils.RunSelectCommand(SelectSql + "WHERE IsSystem = 1 ORDER BY SortIndex, Name", out dt);
            return dt;
        }

        /// <summary>
        /// Only the ID and Name columns are read, so any query passed in must select both.
        /// </summary>
        private static PreviseProject FromRow(DataRow row)
        {
            PreviseProject project = new PreviseProject();
            project.ID = DbUtils.GetGuidValue(row["ID"]);
            project.Name = DbUtils.GetStringValue(row["Name"]);
            return project;
        }
    }
}
