using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
    /// <summary>The product bundled with the installer (ITL Total Security or Bit Safe Anti-Malware): once it is installed, the bundle timer starts it.</summary>
    public class cInstallBundleApp
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BundleAppInstall()
        {
            try
            {
                string sExePath = GlobalObjects.GetInstalledProductValue("ITL Total Security", "DisplayIcon") ?? GlobalObjects.GetInstalledProductValue("Bit Safe Anti-Malware", "DisplayIcon");
                if (string.IsNullOrEmpty(sExePath))
                    return;
                sExePath = sExePath.Split(',')[0].Trim('"');
                GlobalObjects.AppLogger.WriteLogVerbose("Starting the bundled application {0}", sExePath);
                Process.Start(sExePath);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cInstallBundleApp.BundleAppInstall", ex);
            }
        }
    }
}
