/*
 * Stores attachment files, content included, as rows in HR_Pub_AttachmentFile, grouped by owning
 * object and category. An instance is either loaded whole by ID or filled through its setters and
 * written with Save. Delete removes the row by ID alone. GetListBySourceId lists an owner's
 * attachments without their content, oldest upload first.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;
using Npgsql;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 附件（表HR_Pub_AttachmentFile）：文件内容存在数据库中，按来源（SourceID）和类别（Type）归属
    /// </summary>
    public class PubAttachmentFile
    {
        public PubAttachmentFile()
        {
        }

        /// <summary>按ID读出附件（没有这个附件时只有ID）</summary>
        public PubAttachmentFile(Guid id)
        {
            // ID is set before the query, so a missing row still leaves an object carrying the
            // requested ID with every other property at its default.
            ID = id;
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FName, FFileName, FFileSize, FContent, FContentType, FUploadDate, FSourceID, FType, FEM_ID FROM HR_Pub_AttachmentFile WHERE FID = @id",
                out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                Name = DbUtils.GetStringValue(row["FName"]);
                FileName = DbUtils.GetStringValue(row["FFileName"]);
                FileSize = DbUtils.GetIntValue(row["FFileSize"]);
                // The as cast gives null instead of failing when the column holds NULL.
                Content = row["FContent"] as byte[];
                ContentType = DbUtils.GetStringValue(row["FContentType"]);
                // Direct cast: the row must hold a non-null upload date.
                UploadDate = (DateTime)row["FUploadDate"];
                SourceID = DbUtils.GetGuidValue(row["FSourceID"]);
                Type = DbUtils.GetStringValue(row["FType"]);
                EM_ID = DbUtils.GetGuidValue(row["FEM_ID"]);
            }
        }

        public Guid ID { get; set; }

        public string Name { get; set; }

        public string FileName { get; set; }

        public int FileSize { get; set; }

        public byte[] Content { get; set; }

        public string ContentType { get; set; }

        public DateTime UploadDate { get; set; }

        /// <summary>附件所属对象的ID</summary>
        public Guid SourceID { get; set; }

        /// <summary>附件类别</summary>
        public string Type { get; set; }

        /// <summary>上传人（职员）</summary>
        public Guid EM_ID { get; set; }

        /// <summary>
        /// Only inserts, never updates; the caller must set ID, since nothing here generates one.
        /// </summary>
        public void Save()
        {
            DbUtils.RunCommand("INSERT INTO HR_Pub_AttachmentFile (FID, FName, FFileName, FFileSize, FContent, FContentType, FUploadDate, FSourceID, FType, FEM_ID)"
                + " VALUES (@id, @name, @file, @size, @content, @ctype, @date, @source, @type, @emp)",
                DbUtils.MakeGuidInParam("id", ID),
                DbUtils.MakeNVarCharInParam("name", Name, 255),
                DbUtils.MakeNVarCharInParam("file", FileName, 255),
                DbUtils.MakeIntInParam("size", FileSize),
                new NpgsqlParameter("content", Content),
                DbUtils.MakeVarCharInParam("ctype", ContentType, 200),
                new NpgsqlParameter("date", UploadDate),
                DbUtils.MakeGuidInParam("source", SourceID),
                DbUtils.MakeVarCharInParam("type", Type, 50),
                DbUtils.MakeGuidInParam("emp", EM_ID));
        }

        public void Delete()
        {
            DbUtils.RunCommand("DELETE FROM HR_Pub_AttachmentFile WHERE FID = @id", DbUtils.MakeGuidInParam("id", ID));
        }

        /// <summary>
        /// 来源sourceId的附件列表（FID、FFileName、FFileSize（字节）、FUploadDate）；type为ALL时不分类别
        /// </summary>
        public static DataTable GetListBySourceId(string type, string sourceId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FID, FFileName, FFileSize, FUploadDate FROM HR_Pub_AttachmentFile"
                + " WHERE lower(FSourceID::text) = @source AND (@type = 'ALL' OR FType = @type) ORDER BY FUploadDate",
                out dt,
                DbUtils.MakeVarCharInParam("source", (sourceId ?? string.Empty).ToLower(), 100),
                DbUtils.MakeVarCharInParam("type", type ?? "ALL", 50));
            return dt;
        }
    }
}
