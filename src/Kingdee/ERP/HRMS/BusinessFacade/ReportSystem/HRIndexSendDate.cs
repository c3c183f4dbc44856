/*
 * Holds one send date of an HR index mail scheme and stores it in HR_IndexMailSendDate.
 * DeleteDateList clears all of a scheme's dates, so a new list can be written with Save, one row
 * per date.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 人力指标邮件方案的一个发送日期（发送方式为按具体日期时；表HR_IndexMailSendDate）
    /// </summary>
    public class HRIndexSendDate
    {
        public Guid ID { get; set; }

        /// <summary>
        /// Written to the table's SchemeID column.
        /// </summary>
        public Guid MailSettingID { get; set; }

        public DateTime SendDate { get; set; }

        public void Save()
        {
            // Only the date part is stored, so two values on the same day with different times are
            // saved as the same date.
            DbUtils.RunCommand("INSERT INTO HR_IndexMailSendDate (ID, SchemeID, SendDate) VALUES (@id, @scheme, @date)",
                DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeGuidInParam("scheme", MailSettingID), DbUtils.MakeDateTimeInParam("date", SendDate.Date));
        }

        /// <summary>删除方案的全部发送日期</summary>
        public static void DeleteDateList(Guid mailSettingId)
        {
            DbUtils.RunCommand("DELETE FROM HR_IndexMailSendDate WHERE SchemeID = @scheme", DbUtils.MakeGuidInParam("scheme", mailSettingId));
        }
    }
}
