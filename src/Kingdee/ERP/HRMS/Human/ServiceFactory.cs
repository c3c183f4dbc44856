using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Human
{
    /// <summary>
    /// 取业务
    /// </summary>
    public class ServiceFactory
    {
        private static readonly ServiceFactory instance = new ServiceFactory();

        public static ServiceFactory Instance
        {
            get { return instance; }
        }

        /// <summary>人事业务（FTopClassID为40）</summary>
        public ServiceCollection GetHumanServices()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, Name, IsUseWorkflow FROM HRMS_Services WHERE FTopClassID = 40 ORDER BY Name", out dt);
            ServiceCollection services = new ServiceCollection();
            foreach (DataRow row in dt.Rows)
            {
                Service service = new Service();
                service.ID = DbUtils.GetGuidValue(row["ID"]);
                service.Name = DbUtils.GetStringValue(row["Name"]);
                service.IsUseWorkflow = DbUtils.GetIntValue(row["IsUseWorkflow"]);
                services.Add(service);
            }
            return services;
        }
    }
}
