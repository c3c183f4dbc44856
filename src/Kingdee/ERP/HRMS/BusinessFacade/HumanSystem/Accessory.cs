using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 附件：职员照片（表HM_EM_Photo）
    /// </summary>
    public class Accessory
    {
        /// <summary>职员照片的内容，没有照片时为null</summary>
        public static byte[] GetPhotoContent(Guid employeeId)
        {
            object content = DbUtils.RunScalarCommand("SELECT Content FROM HM_EM_Photo WHERE EM_ID = @id", DbUtils.MakeGuidInParam("id", employeeId));
            return content as byte[];
        }
    }
}
