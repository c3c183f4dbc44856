using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 公共附件（表HR_Pub_AttachmentFile），按来源（所属单据的ID）存放
    /// </summary>
    public class PubAttachmentFile
    {
        /// <summary>来源的附件：FID、FFileName、FFileSize、FUploadDate；type为ALL时不论类别</summary>
        public static DataTable GetListBySourceId(string type, string sourceId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FID, FFileName, FFileSize, FUploadDate FROM HR_Pub_AttachmentFile"
                + " WHERE lower(FSourceID) = lower(@source) AND (@type = 'ALL' OR FType = @type) ORDER BY FUploadDate",
                out dt, DbUtils.MakeVarCharInParam("source", sourceId, 100), DbUtils.MakeVarCharInParam("type", type, 50));
            return dt;
        }
    }
}
