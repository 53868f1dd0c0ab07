using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace TALREVIK.ViewModel.Utils
{
    /// <summary>
    /// Internet Explorer major version whose document mode the WebBrowser control of this program emulates.
    /// </summary>
    public enum BrowserEmulationVersion
    {
        Default = 0,
        Version7 = 7,
        Version8 = 8,
        Version9 = 9,
        Version10 = 10,
        Version11 = 11
    }

    /// <summary>
    /// Reads and writes this program's FEATURE_BROWSER_EMULATION value (per user), which tells the embedded
    /// WebBrowser control which Internet Explorer mode to render in (the value is the major version times 1000).
    /// </summary>
    public static class InternetExplorerBrowserEmulation
    {
        private const string C_BROWSER_EMULATION_KEY = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetProgramName()
        {
            return Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BrowserEmulationVersion GetBrowserEmulationVersion()
        {
            BrowserEmulationVersion eVersion = BrowserEmulationVersion.Default;
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(C_BROWSER_EMULATION_KEY, false))
            {
                if (oKey != null)
                {
                    object oValue = oKey.GetValue(GetProgramName(), null);
                    if (oValue != null)
                    {
                        eVersion = (BrowserEmulationVersion)(Convert.ToInt32(oValue) / 1000);
                    }
                }
            }
            return eVersion;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SetBrowserEmulationVersion(BrowserEmulationVersion eVersion)
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(C_BROWSER_EMULATION_KEY))
            {
                if (oKey == null)
                {
                    return false;
                }
                if (eVersion == BrowserEmulationVersion.Default)
                {
                    oKey.DeleteValue(GetProgramName(), false);
                }
                else
                {
                    oKey.SetValue(GetProgramName(), (int)eVersion * 1000, RegistryValueKind.DWord);
                }
                return true;
            }
        }

        /// <summary>
        /// Emulates the installed Internet Explorer's own mode (GlobalObjects.IEVerion, read at start; IE 7 when IE is older or unknown).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SetBrowserEmulationVersion()
        {
            int nMajor = BelbeRio.Base.GlobalObjects.IEVerion.Major;
            BrowserEmulationVersion eVersion = (nMajor >= 11) ? BrowserEmulationVersion.Version11 : (nMajor >= 7) ? (BrowserEmulationVersion)nMajor : BrowserEmulationVersion.Version7;
            return SetBrowserEmulationVersion(eVersion);
        }
    }
}
