/*
 * Holds one recipient of an HR index mail scheme and writes it to HR_IndexMailRecipient. Save only
 * inserts, so all properties should be set before it is called, once per recipient.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 人力指标邮件方案的一个接收人（表HR_IndexMailRecipient：SchemeID为方案，RecipientID为职员，Title为邮件中的称呼）
    /// </summary>
    public class HRIndexRecipient
    {
        public Guid ID { get; set; }

        /// <summary>
        /// Written to the table's SchemeID column.
        /// </summary>
        public Guid MailSettingID { get; set; }

        public Guid RecipientID { get; set; }

        public string Title { get; set; }

        public void Save()
        {
            // A null Title is stored as an empty string, and the parameter is sized to 100
            // characters.
            DbUtils.RunCommand("INSERT INTO HR_IndexMailRecipient (ID, SchemeID, RecipientID, Title) VALUES (@id, @scheme, @emp, @title)",
                DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeGuidInParam("scheme", MailSettingID), DbUtils.MakeGuidInParam("emp", RecipientID),
                DbUtils.MakeNVarCharInParam("title", Title ?? string.Empty, 100));
        }
    }
}
