// Stand-in for the host platform's connection description, Kingdee.BOS.SystemFramework.KDConnectionInfo:
// the connection string of an account set with the culture, user and organisation it is used for, and the
// connection of the workflow repository. Plain values; nothing connects here.
using System.Globalization;

namespace Kingdee.BOS.SystemFramework
{
    public class KDConnectionInfo
    {
        private KDConnectionInfo repositoryConnInfo;

        public string ConnectionString { get; set; }

        public CultureInfo CurrentCultureInfo { get; set; }

        public DB DataBaseType { get; set; }

        public string UserID { get; set; }

        public string UserName { get; set; }

        public string OrgID { get; set; }

        public EmployeeDistributeInfo EmployeeOrgInfo { get; set; }

        /// <summary>The workflow repository's connection (created on first use).</summary>
        public KDConnectionInfo RepositoryConnInfo
        {
            get
            {
                if (repositoryConnInfo == null)
                {
                    repositoryConnInfo = new KDConnectionInfo();
                }
                return repositoryConnInfo;
            }
            set { repositoryConnInfo = value; }
        }
    }
}
