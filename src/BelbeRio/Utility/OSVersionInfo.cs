using System;
using System.Runtime.CompilerServices;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Name, edition and version of the running Windows, as the system reports them
    /// </summary>
    public static class OSVersionInfo
    {
        private const string CURRENT_VERSION_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        /// <summary>
        /// Product name, e.g. "Windows 10 Pro"; the OS description where the registry has none
        /// </summary>
        public static string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GlobalObjects.GetOSFriendlyName();
            }
        }

        /// <summary>
        /// Edition id, e.g. "Professional"
        /// </summary>
        public static string Edition
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ReadCurrentVersion("EditionID");
            }
        }

        /// <summary>
        /// Version as major.minor.build[.revision], with the service pack when there is one
        /// </summary>
        public static string VersionString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Version oVersion = Environment.OSVersion.Version;
                string sBuild = ReadCurrentVersion("CurrentBuildNumber");
                string sUbr = Convert.ToString(GlobalObjects.RegRead(CURRENT_VERSION_KEY, "UBR"));
                string sVersion = (!string.IsNullOrEmpty(sBuild) && !string.IsNullOrEmpty(sUbr))
                    ? string.Format("{0}.{1}.{2}.{3}", oVersion.Major, oVersion.Minor, sBuild, sUbr)
                    : oVersion.ToString();
                string sServicePack = Environment.OSVersion.ServicePack;
                return string.IsNullOrEmpty(sServicePack) ? sVersion : sVersion + " " + sServicePack;
            }
        }

        private static string ReadCurrentVersion(string sValueName)
        {
            return Convert.ToString(GlobalObjects.RegRead(CURRENT_VERSION_KEY, sValueName)) ?? string.Empty;
        }
    }
}
