/*
 * Looks up a workflow package by ID through one shared factory instance, and returns null when
 * T_WF_defpackage has no matching row.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 取流程包
    /// </summary>
    public class PackageFactory
    {
        private static readonly PackageFactory instance = new PackageFactory();

        public static PackageFactory Instance
        {
            get { return instance; }
        }

        /// <summary>按ID取流程包，没有时为null</summary>
        public Package GetPackage(Guid packageId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FPackageID, FName FROM T_WF_defpackage WHERE FPackageID = @id", out dt, DbUtils.MakeGuidInParam("id", packageId));
            // The package takes its ID from the argument, not from the row, and only the first
            // row's FName is read.
            return dt.Rows.Count == 0 ? null : new Package(packageId, DbUtils.GetStringValue(dt.Rows[0]["FName"]));
        }
    }
}
