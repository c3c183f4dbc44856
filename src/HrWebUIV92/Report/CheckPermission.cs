/*
 * Provides a helper that turns the current user's permission layer ranges for one fixed permission
 * GUID into a collection of companies; when there are no ranges, the collection is empty.
 */
using System;
using System.Web;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;


namespace HrWebUIV92.Report
{
    public class CheckPermission
    {
        public CheckPermission()
        {
        }

        #region 权限Utilities
        internal static CompanyCollection GetCompanies(User user)
        {
            string[] layerRanges = WebUtils.GetUserPermissionLayerRanges(new Guid("8e786925-ec61-46ed-a4e4-532394e9c558"));
            CompanyCollection comps = new CompanyCollection();
            //先要过滤掉公共组织
            foreach (string id in layerRanges)
            {
                // The "KD01" entry is skipped. Every other ID is loaded as an organizational unit
                // and cast to Company, and the cast throws InvalidCastException if the unit is not
                // a Company.
                if (id != "KD01")
                {
                    OrganizationalUnit org = OrganizationalUnit.GetOrganizationalUnit(BaseFramework.ID, id);
                    Company comp = (Company)org;
                    comps.Add(comp);
                }
            }
            return comps;
        }
        #endregion
    }
}
