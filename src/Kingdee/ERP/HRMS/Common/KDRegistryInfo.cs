/*
 * Opens read-only keys under HKEY_LOCAL_MACHINE through one shared instance, picking the KSE
 * subkey for the standard version.
 */
using Kingdee.ERP.HRMS.Data;
using Microsoft.Win32;

namespace Kingdee.ERP.HRMS.Common
{
    /// <summary>
    /// 本机（HKEY_LOCAL_MACHINE）的本程序注册表键：标准版（K3Version.STD）的键在同名键的KSE子键下，如Global读的WebConfig\KSE
    /// </summary>
    public class KDRegistryInfo
    {
        private static readonly KDRegistryInfo instance = new KDRegistryInfo();

        public static KDRegistryInfo Instance
        {
            get { return instance; }
        }

        /// <summary>打开键（只读），键不存在时为null</summary>
        public RegistryKey GetRegistryKey(string keyPath, K3Version version)
        {
            if (version == K3Version.STD)
            {
                // For example, Software\App with K3Version.STD opens Software\App\KSE. The
                // returned key belongs to the caller, who must dispose it.
                keyPath += @"\KSE";
            }
            return Registry.LocalMachine.OpenSubKey(keyPath);
        }
    }
}
