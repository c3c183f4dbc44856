/*
 * Keeps small string values in HR_Pub_TmpDataStore, keyed by a source and a category, with a
 * unique ID per row. Rows are read singly by ID, which throws when the row is absent, or all
 * together for one source and category. They are written back through Save, which inserts a new ID
 * or overwrites every column of an existing one.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 公共临时数据（表HR_Pub_TmpDataStore）：按来源（如职员ID）和类别存放的值，如消息中心的自动刷新偏好
    /// </summary>
    public class PubTmpDataStore
    {
        public PubTmpDataStore()
        {
        }

        /// <summary>按ID取一条，没有时抛出异常</summary>
        public PubTmpDataStore(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FID, FSourceID, FType, FName, FValue FROM HR_Pub_TmpDataStore WHERE FID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                // Throws a plain Exception carrying the requested ID, so a missing row cannot be
                // mistaken for an empty one.
                throw new Exception("临时数据不存在：" + id);
            }
            DataRow row = dt.Rows[0];
            FID = id;
            FSourceID = DbUtils.GetStringValue(row["FSourceID"]);
            FType = DbUtils.GetStringValue(row["FType"]);
            FName = DbUtils.GetStringValue(row["FName"]);
            FValue = DbUtils.GetStringValue(row["FValue"]);
        }

        public Guid FID { get; set; }

        public string FSourceID { get; set; }

        public string FType { get; set; }

        public string FName { get; set; }

        public string FValue { get; set; }

        /// <summary>来源的某类数据：FID、FSourceID、FType、FName、FValue</summary>
        public static DataTable GetValueByType(string sourceId, string type)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FID, FSourceID, FType, FName, FValue FROM HR_Pub_TmpDataStore WHERE FSourceID = @source AND FType = @type",
                out dt, DbUtils.MakeVarCharInParam("source", sourceId, 100), DbUtils.MakeVarCharInParam("type", type, 100));
            return dt;
        }

        /// <summary>保存（新增或修改）</summary>
        public void Save()
        {
            // Upsert on FID: the first save inserts, and a later save with the same FID replaces
            // source, type, name and value. A null FName is stored as an empty string; other
            // values are passed as given.
            DbUtils.RunCommand("INSERT INTO HR_Pub_TmpDataStore (FID, FSourceID, FType, FName, FValue) VALUES (@id, @source, @type, @name, @value)"
                + " ON CONFLICT (FID) DO UPDATE SET FSourceID = EXCLUDED.FSourceID, FType = EXCLUDED.FType, FName = EXCLUDED.FName, FValue = EXCLUDED.FValue",
                DbUtils.MakeGuidInParam("id", FID), DbUtils.MakeVarCharInParam("source", FSourceID, 100), DbUtils.MakeVarCharInParam("type", FType, 100),
                DbUtils.MakeVarCharInParam("name", FName ?? string.Empty, 100), DbUtils.MakeNVarCharInParam("value", FValue, 4000));
        }
    }
}
