/*
 * Reads the ID of the framework row flagged IsBase; every access to ID runs the query again, so a
 * loop repeats it.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework
{
    /// <summary>
    /// 基本组织架构（ORG_Framework中IsBase为1的架构）
    /// </summary>
    public class BaseFramework
    {
        /// <summary>基本组织架构的ID，没有时为Guid.Empty</summary>
        public static Guid ID
        {
            get { return DbUtils.GetGuidValue(DbUtils.RunScalarCommand("SELECT ID FROM ORG_Framework WHERE IsBase = 1")); }
        }
    }
}
