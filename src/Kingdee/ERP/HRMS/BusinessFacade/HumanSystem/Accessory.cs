/*
 * Reads two kinds of stored files. GetPhotoContent returns an employee's photo bytes directly from
 * a scalar query. GetInstance loads an HR_Accessory row's file name and creation date into an
 * Accessory object, whose properties can only be set there.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 附件：职员照片（表HM_EM_Photo）；人事附件（表HR_Accessory）
    /// </summary>
    public class Accessory
    {
        /// <summary>职员照片的内容，没有照片时为null</summary>
        public static byte[] GetPhotoContent(Guid employeeId)
        {
            object content = DbUtils.RunScalarCommand("SELECT Content FROM HM_EM_Photo WHERE EM_ID = @id", DbUtils.MakeGuidInParam("id", employeeId));
            // The as cast turns a missing row or a NULL Content into null instead of throwing.
            return content as byte[];
        }

        public Guid ID { get; private set; }

        public string Filename { get; private set; }

        public DateTime CreateDate { get; private set; }

        /// <summary>按ID取人事附件，没有时为null</summary>
        public static Accessory GetInstance(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Filename, CreateDate FROM HR_Accessory WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            Accessory accessory = new Accessory();
            // ID is taken from the argument rather than from the row, since the WHERE clause
            // already matched it.
            accessory.ID = id;
            accessory.Filename = DbUtils.GetStringValue(dt.Rows[0]["Filename"]);
            accessory.CreateDate = (DateTime)dt.Rows[0]["CreateDate"];
            return accessory;
        }

        /// <summary>附件的名称（文件名）</summary>
        public string Name
        {
            // Returns the same value as Filename.
            get { return Filename; }
        }
    }
}
