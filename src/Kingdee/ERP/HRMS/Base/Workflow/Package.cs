/*
 * Holds a process package's ID and name, and only the same assembly can construct it.
 * GetProcessList queries the package's process definitions on every call.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程包（表T_WF_defpackage），包中的流程为T_WF_defprocess.FPackageID为其ID的流程
    /// </summary>
    [Serializable]
    public class Package
    {
        internal Package(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>包中的流程定义</summary>
        public ProcessCollection GetProcessList()
        {
            return Process.Load("WHERE FPackageID = @package", DbUtils.MakeGuidInParam("package", ID));
        }
    }
}
