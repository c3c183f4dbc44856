using System.Data;
using System.Xml;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// 一种F7（选择框）的查询：F7Manager.GetF7Search按F7类型给出。
    /// 查询结果的列为主键（列名PrimaryKeyField）与F7定义（F7ProjectDoc的Project/Variable）中各字段（列名为其fieldName）。
    /// </summary>
    public interface IF7Manager
    {
        /// <summary>F7类型；基础资料代码表的F7为"fitem"（由F7Item按表名查询）</summary>
        string Type { get; }

        /// <summary>结果中主键列的列名</summary>
        string PrimaryKeyField { get; }

        /// <summary>
        /// 简单查询：字段field（"表.列"，如树节点的ORG_Unit.Code）的值为value（compare为空时以value开头，"exact"时等于，"fuzzy"时包含；
        /// 后两者value可以“,”或“;”分开多个值），在范围ranges（组织单元编码，含下级）内，另加条件paramSql
        /// </summary>
        DataTable GetSearchResult(string field, string value, XmlNode f7Doc, string[] ranges, string paramSql, string compare);

        /// <summary>高级查询：条件SQL（conditionSql，条件字段为conditionFields的"表.列"），在范围ranges内，另加条件paramSql</summary>
        DataTable GetAdvSearchResult(string[] conditionFields, string conditionSql, XmlNode f7Doc, string[] ranges, string paramSql);

        /// <summary>按保存的条件SQL（收藏夹、群组）查询，在范围ranges内</summary>
        DataTable GetLastSearchResult(string conditionSql, XmlNode f7Doc, string[] ranges);
    }
}
