/*
 * Builds per-language report data dictionaries as XML from the table and field catalogues, keeps
 * them in HR_RPT_HrdbXml, and writes them out as files. Upgrade builds or patches the stored XML
 * for one language and raises Changed. GetHrdbXml reads the stored XML back, and UpdateHrdbXml
 * writes it to the path from GetDbXmlPath, so Upgrade must have run for a language before its file
 * can be written. CultureKey folds language strings into three keys, which select both the stored
 * row and, through NameColumn, the catalogue column that holds display names. GetIssueFailedInfo
 * checks a report format against the same catalogues.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Common.Exceptions;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.DataAccess.ReportDB;
using Microsoft.Win32;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 自定义报表的数据字典（hrdb.xml、hrdbCHT.xml、hrdbEN.xml）：由表目录（HRMS_Tables）和字段目录（HRMS_Fields）按语言生成，
    /// 存在表HR_RPT_HrdbXml中，再写成文件放到注册表SOFTWARE\KINGDEE\VALRINOR的Path所指安装目录下的SiteFile\WebUI\XML中。
    /// 格式：FILE（VERSION、DATE、DATABASE/GROUP/TABLE）；TABLE有NAME（表名）、TABLE_NAME（表）和各FIELD，
    /// FIELD有NAME（字段名）、FIELD_NAME（字段）、DATA_TYPE（STRING、DATETIME、INTEGER、FLOAT、BOOLEAN、GUID）、
    /// REF_NAME（引用：引用表.显示字段，公共代码为HR_Base_PublicCode.显示字段.业务类型）
    /// </summary>
    public class DictReport
    {
        /// <summary>
        /// Together with ChangedKey, this addresses the t_SystemProfile row behind Changed.
        /// </summary>
        private const string ProfileCategory = "HRReport";
        private const string ChangedKey = "HrdbXmlChanged";
        /// <summary>
        /// References to this table get the field's business type appended to REF_NAME. The table
        /// name is compared without regard to case.
        /// </summary>
        private const string PublicCodeTable = "HR_Base_PublicCode";

        /// <summary>数据字典有变化、文件要重写（存在系统参数HRReport/HrdbXmlChanged中）</summary>
        public bool Changed
        {
            get
            {
                // Any stored value other than "1", or no row at all, reads as false.
                return Convert.ToString(DbUtils.RunScalarCommand("SELECT FValue FROM t_SystemProfile WHERE FCategory = @c AND FKey = @k",
                    DbUtils.MakeVarCharInParam("c", ProfileCategory, 50), DbUtils.MakeVarCharInParam("k", ChangedKey, 100))) == "1";
            }
            set
            {
                // Upsert on the (FCategory, FKey) pair, so the first write creates the row. true
                // is stored as "1" and false as "0".
                DbUtils.RunCommand("INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES (@c, @k, @v) ON CONFLICT (FCategory, FKey) DO UPDATE SET FValue = @v",
                    DbUtils.MakeVarCharInParam("c", ProfileCategory, 50), DbUtils.MakeVarCharInParam("k", ChangedKey, 100),
                    DbUtils.MakeVarCharInParam("v", value ? "1" : "0", 10));
            }
        }

        #region 语言
        /// <summary>语言的键：zh-chs（简体，默认）、zh-cht（cht也是）、en</summary>
        private static string CultureKey(string culture)
        {
            // A null culture becomes empty, and the value is trimmed and lowercased. Examples:
            // "zh-CHT" and "CHT" give zh-cht, and "en-US" gives en. "zh-CN", an empty string and
            // anything else give zh-chs. The cht test runs first, so a value that starts with en
            // and ends with cht counts as traditional Chinese.
            culture = (culture ?? string.Empty).Trim().ToLower();
            if (culture.EndsWith("cht"))
            {
                return "zh-cht";
            }
            return culture.StartsWith("en") ? "en" : "zh-chs";
        }

        /// <summary>名称列：简体Name，繁体Name_CHT，英文Name_EN</summary>
        private static string NameColumn(string cultureKey)
        {
            // Callers splice the returned name into SQL text. Whatever the input, the result is
            // one of three fixed column names.
            switch (cultureKey)
            {
                case "zh-cht":
                    return "Name_CHT";
                case "en":
                    return "Name_EN";
                default:
                    return "Name";
            }
        }
        #endregion

        #region 文件
        /// <summary>账套（数据库名catalog）该语言的数据字典文件：安装目录\SiteFile\WebUI\XML\{catalog}hrdb[CHT|EN].xml</summary>
        public string GetDbXmlPath(string culture, string catalog)
        {
            RegistryKey key = KDRegistryInfo.Instance.GetRegistryKey(@"SOFTWARE\KINGDEE\VALRINOR", HRMSRuntime.DbSetting.K3Version);
            // GetValue returns null when there is no Path value, and the ToString call then
            // throws.
            string root = key.GetValue("Path").ToString().Trim();
            // Example: culture "en-US" and catalog "HR01" give the file name HR01hrdbEN.xml under
            // SiteFile\WebUI\XML. Simplified Chinese has no suffix.
            string suffix = CultureKey(culture) == "zh-cht" ? "CHT" : CultureKey(culture) == "en" ? "EN" : string.Empty;
            return Path.Combine(root, "SiteFile", "WebUI", "XML", catalog + "hrdb" + suffix + ".xml");
        }

        /// <summary>把该语言的数据字典写到账套的数据字典文件</summary>
        public void UpdateHrdbXml(string culture, string catalog)
        {
            // GetHrdbXml throws when this language has not been generated, so no file is written
            // in that case.
            string xml = GetHrdbXml(culture);
            string path = GetDbXmlPath(culture, catalog);
            // Creates the XML folder if it is absent. The file is replaced whole and written as
            // UTF-8 without a byte-order mark.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, xml, new UTF8Encoding(false));
        }
        #endregion

        #region 数据字典
        /// <summary>该语言的数据字典（XML）；还没有生成时抛出BaseDBArgumentNullException</summary>
        public string GetHrdbXml(string culture)
        {
            // The culture is folded by CultureKey, so "zh-CHT" and "cht" read the same row.
            object xml = DbUtils.RunScalarCommand("SELECT Content FROM HR_RPT_HrdbXml WHERE Culture = @culture",
                DbUtils.MakeVarCharInParam("culture", CultureKey(culture), 10));
            if (xml == null || xml == DBNull.Value)
            {
                throw new BaseDBArgumentNullException("hrdb", "数据字典还没有生成，请先生成数据字典！");
            }
            return (string)xml;
        }

        /// <summary>
        /// 由表目录和字段目录生成该语言的数据字典。mode为1全部重新生成；为0只重新生成有异动的表（还没有数据字典时全部生成）。
        /// DATE为表目录的日期（ReportDB.GetXmlDateTime）。之后数据字典文件要重写（Changed）
        /// </summary>
        public void Upgrade(string culture, int mode)
        {
            string key = CultureKey(culture);
            XmlDocument doc = null;
            // In mode 0 the stored dictionary is loaded so that it can be patched. If none exists,
            // doc stays null and the code falls through to a full build, the same as mode 1. Every
            // mode other than 0 rebuilds everything.
            if (mode == 0)
            {
                object stored = DbUtils.RunScalarCommand("SELECT Content FROM HR_RPT_HrdbXml WHERE Culture = @culture",
                    DbUtils.MakeVarCharInParam("culture", key, 10));
                if (stored != null && stored != DBNull.Value)
                {
                    doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml((string)stored);
                }
            }

            List<Guid> tableIds = new List<Guid>();
            // Full build: a fresh FILE skeleton is created, VERSION comes from the HR/DBVersion
            // profile value, and DATE stays empty until the end. Every catalogue table is queued
            // in sys_table_name order.
            if (doc == null)
            {
                doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                XmlElement file = doc.CreateElement("FILE");
                doc.AppendChild(file);
                AppendText(file, "VERSION", Convert.ToString(DbUtils.RunScalarCommand("SELECT FValue FROM t_SystemProfile WHERE FCategory = 'HR' AND FKey = 'DBVersion'")));
                AppendText(file, "DATE", string.Empty);
                file.AppendChild(doc.CreateElement("DATABASE")).AppendChild(doc.CreateElement("GROUP"));
                DataTable all;
                DbUtils.RunSelectCommand("SELECT ID FROM HRMS_Tables ORDER BY sys_table_name", out all);
                foreach (DataRow row in all.Rows)
                {
                    tableIds.Add(DbUtils.GetGuidValue(row["ID"]));
                }
            }
            else
            {
                // Patch: each table returned by ReportDB.HaTableChanged loses its old TABLE
                // element, found by the ID attribute that BuildTable writes, and is queued for
                // rebuilding. Rebuilt tables are appended at the end of GROUP, so their position
                // in the file changes.
                foreach (DataRow row in ReportDB.HaTableChanged().Rows)
                {
                    Guid id = DbUtils.GetGuidValue(row["ID"]);
                    XmlNode old = doc.SelectSingleNode("//DATABASE/GROUP/TABLE[@ID='" + id + "']");
                    if (old != null)
                    {
                        old.ParentNode.RemoveChild(old);
                    }
                    tableIds.Add(id);
                }
            }

            XmlNode group = doc.SelectSingleNode("//DATABASE/GROUP");
            foreach (Guid id in tableIds)
            {
                // BuildTable returns null for a table that is no longer in the catalogue. In a
                // patch, that table's old element was removed above and nothing replaces it, so
                // the table drops out.
                XmlElement table = BuildTable(doc, id, key);
                if (table != null)
                {
                    group.AppendChild(table);
                }
            }
            // DATE is refreshed on every run, full or partial, from ReportDB.GetXmlDateTime in
            // 24-hour yyyy-MM-dd HH:mm:ss form.
            doc.SelectSingleNode("//FILE/DATE").InnerText = ReportDB.GetXmlDateTime().ToString("yyyy-MM-dd HH:mm:ss");

            // Stores the whole document as one row per culture key, then raises Changed to record
            // that the files need rewriting. The files themselves are not written here.
            DbUtils.RunCommand("INSERT INTO HR_RPT_HrdbXml (Culture, Content) VALUES (@culture, @content) ON CONFLICT (Culture) DO UPDATE SET Content = @content",
                DbUtils.MakeVarCharInParam("culture", key, 10), DbUtils.MakeNVarCharInParam("content", doc.OuterXml, 0));
            Changed = true;
        }

        /// <summary>表的TABLE元素（表已不在表目录中时为null）</summary>
        private static XmlElement BuildTable(XmlDocument doc, Guid tableId, string cultureKey)
        {
            // The name column follows the language, so NAME differs between dictionaries.
            // TABLE_NAME and FIELD_NAME always hold the physical names.
            string name = NameColumn(cultureKey);
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT " + name + " AS TableTitle, sys_table_name FROM HRMS_Tables WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", tableId));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            XmlElement table = doc.CreateElement("TABLE");
            table.SetAttribute("ID", tableId.ToString());
            AppendText(table, "NAME", DbUtils.GetStringValue(dt.Rows[0]["TableTitle"]));
            AppendText(table, "TABLE_NAME", DbUtils.GetStringValue(dt.Rows[0]["sys_table_name"]));

            // Fields come in Sequence_ order, then by name. RefTable is the table of the
            // referenced field. The shown field is the one given by RefShowFieldID when set,
            // otherwise the referenced field itself.
            DbUtils.RunSelectCommand("SELECT f." + name + " AS FieldTitle, f.sys_field_name_, f.DataType, f.FbusinessTypeID, rt.sys_table_name AS RefTable,"
                + " coalesce(sf.sys_field_name_, rf.sys_field_name_) AS RefShowField FROM HRMS_Fields f"
                + " LEFT JOIN HRMS_Fields rf ON rf.ID = f.RefFieldID LEFT JOIN HRMS_Tables rt ON rt.ID = rf.TableID"
                + " LEFT JOIN HRMS_Fields sf ON sf.ID = f.RefShowFieldID"
                + " WHERE f.TableID = @id ORDER BY f.Sequence_, f.sys_field_name_", out dt, DbUtils.MakeGuidInParam("id", tableId));
            foreach (DataRow row in dt.Rows)
            {
                XmlElement field = doc.CreateElement("FIELD");
                AppendText(field, "NAME", DbUtils.GetStringValue(row["FieldTitle"]));
                AppendText(field, "FIELD_NAME", DbUtils.GetStringValue(row["sys_field_name_"]));
                AppendText(field, "DATA_TYPE", DataType(DbUtils.GetStringValue(row["DataType"])));
                string refName = string.Empty;
                string refTable = DbUtils.GetStringValue(row["RefTable"]);
                // Fields that are not references get an empty REF_NAME. A reference to another
                // table gives Table.ShowField. A reference to HR_Base_PublicCode shown by FName
                // gives HR_Base_PublicCode.FName followed by a dot and the field's business type
                // ID.
                if (refTable != string.Empty)
                {
                    refName = refTable + "." + DbUtils.GetStringValue(row["RefShowField"]);
                    if (string.Equals(refTable, PublicCodeTable, StringComparison.OrdinalIgnoreCase))
                    {
                        refName += "." + DbUtils.GetStringValue(row["FbusinessTypeID"]);
                    }
                }
                AppendText(field, "REF_NAME", refName);
                table.AppendChild(field);
            }
            return table;
        }

        /// <summary>字段目录的数据类型（T-SQL类型名）在数据字典中的类型</summary>
        private static string DataType(string dbType)
        {
            // Type names are trimmed and lowercased first. Anything not listed, such as varchar,
            // nvarchar, text or an empty string, becomes STRING.
            switch (dbType.Trim().ToLower())
            {
                case "datetime":
                case "smalldatetime":
                case "date":
                    return "DATETIME";
                case "int":
                case "smallint":
                case "tinyint":
                case "bigint":
                    return "INTEGER";
                case "decimal":
                case "numeric":
                case "float":
                case "real":
                case "money":
                    return "FLOAT";
                case "bit":
                    return "BOOLEAN";
                case "uniqueidentifier":
                    return "GUID";
                default:
                    return "STRING";
            }
        }

        private static void AppendText(XmlElement parent, string name, string text)
        {
            // Creates the child element and sets its text in one step. Setting InnerText stores
            // the value as text, so characters such as & or < are escaped on output.
            parent.AppendChild(parent.OwnerDocument.CreateElement(name)).InnerText = text;
        }
        #endregion

        /// <summary>表目录中各表在数据字典中的异动标记都设为value（0为都已刷新）</summary>
        public static void SetTableXmlChanged(int value)
        {
            // A single statement with no condition, so every catalogue table gets the same flag
            // value.
            DbUtils.RunCommand("UPDATE HRMS_Tables SET HrdbXmlChanged = @value", DbUtils.MakeIntInParam("value", value));
        }

        /// <summary>该语言中部门代码（DepartmentCode）、公司代码（CompanyCode）字段的名称：[0]部门代码，[1]公司代码（没有的为空串）</summary>
        public string[] GetDeptComCodeForReport(string culture)
        {
            // Both slots start empty, so a field that is not found leaves an empty string in its
            // slot.
            string[] names = new string[] { string.Empty, string.Empty };
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT sys_field_name_, " + NameColumn(CultureKey(culture)) + " AS FieldTitle FROM HRMS_Fields"
                + " WHERE sys_field_name_ IN ('DepartmentCode', 'CompanyCode') ORDER BY Sequence_", out dt);
            foreach (DataRow row in dt.Rows)
            {
                // Rows arrive in Sequence_ order and only the first title per field is kept. If
                // several tables have a DepartmentCode field, the one with the lowest Sequence_
                // wins.
                int index = DbUtils.GetStringValue(row["sys_field_name_"]) == "DepartmentCode" ? 0 : 1;
                if (names[index] == string.Empty)
                {
                    names[index] = DbUtils.GetStringValue(row["FieldTitle"]);
                }
            }
            return names;
        }

        /// <summary>
        /// 报表格式中引用的、表目录（字段目录）中已没有的表和字段：格式XML中有table（及field）属性的元素所引用的，
        /// 以“表”或“表.字段”列出，逗号分隔；都在时为空串
        /// </summary>
        public static string GetIssueFailedInfo(Guid reportId)
        {
            object contents = DbUtils.RunScalarCommand("SELECT Contents FROM HR_RPT_WebReport WHERE ID = @id", DbUtils.MakeGuidInParam("id", reportId));
            // A missing report, a NULL format or an all-blank format gives an empty result without
            // any parsing.
            if (contents == null || contents == DBNull.Value || ((string)contents).Trim() == string.Empty)
            {
                return string.Empty;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml((string)contents);
            List<string> failed = new List<string>();
            // Every element that has a table attribute is checked, at any depth. GetAttribute
            // returns an empty string for an absent field attribute, so the field is checked only
            // when present, and only after its table exists. A missing table is therefore reported
            // once as the table name alone.
            foreach (XmlElement element in doc.SelectNodes("//*[@table]"))
            {
                string table = element.GetAttribute("table");
                string field = element.GetAttribute("field");
                int tables = Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HRMS_Tables WHERE sys_table_name = @table",
                    DbUtils.MakeNVarCharInParam("table", table, 100)));
                string missing = null;
                if (tables == 0)
                {
                    missing = table;
                }
                else if (field != string.Empty && Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HRMS_Fields f JOIN HRMS_Tables t ON t.ID = f.TableID"
                    + " WHERE t.sys_table_name = @table AND f.sys_field_name_ = @field",
                    DbUtils.MakeNVarCharInParam("table", table, 100), DbUtils.MakeNVarCharInParam("field", field, 100))) == 0)
                {
                    missing = table + "." + field;
                }
                // Duplicates are skipped and first-seen order is kept. Example: two elements
                // referencing a missing table Emp, plus one referencing Dept.Code where Dept has
                // no such field, give "Emp,Dept.Code".
                if (missing != null && !failed.Contains(missing))
                {
                    failed.Add(missing);
                }
            }
            return string.Join(",", failed.ToArray());
        }
    }
}
