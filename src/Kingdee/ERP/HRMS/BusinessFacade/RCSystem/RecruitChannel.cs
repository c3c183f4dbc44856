/*
 * Represents a recruitment channel by ID and name, and builds the list of channels for one channel
 * type by copying each selected row into a new object.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 招聘渠道（表REC_Channel），属于一个渠道类型（TypeID，REC_ChannelType.ID）
    /// </summary>
    public class RecruitChannel
    {
        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>渠道类型下的渠道，按名称排列</summary>
        public static ArrayList GetListByType(Guid typeId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name FROM REC_Channel WHERE TypeID = @type ORDER BY Name", out dt, DbUtils.MakeGuidInParam("type", typeId));
            // The untyped ArrayList holds RecruitChannel objects in name order, and callers must
            // cast each item. An unknown type yields an empty list.
            ArrayList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                // ID and Name have private setters, so they can only be filled inside this class,
                // as done here for each row.
                RecruitChannel channel = new RecruitChannel();
                channel.ID = DbUtils.GetGuidValue(row["ID"]);
                channel.Name = DbUtils.GetStringValue(row["Name"]);
                list.Add(channel);
            }
            return list;
        }
    }
}
