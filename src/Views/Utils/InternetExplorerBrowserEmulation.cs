using System;
using System.Diagnostics;
using System.IO;
using BelbeRio.Base;
using Microsoft.Win32;

namespace TALREVIK.ViewModel.Utils
{
    /// <summary>
    /// The Internet Explorer document mode the WebBrowser control uses for this program (FEATURE_BROWSER_EMULATION)
    /// </summary>
    public enum BrowserEmulationVersion
    {
        Default = 0,
        Version7 = 7000,
        Version8 = 8000,
        Version8Standards = 8888,
        Version9 = 9000,
        Version9Standards = 9999,
        Version10 = 10000,
        Version10Standards = 10001,
        Version11 = 11000,
        Version11Edge = 11001
    }

    /// <summary>
    /// Reads and sets the WebBrowser control's emulation mode for this program under HKCU, so the in-app checkout page
    /// renders with the installed Internet Explorer rather than IE7
    /// </summary>
    public static class InternetExplorerBrowserEmulation
    {
        private const string sInternetExplorerRootKey = @"Software\Microsoft\Internet Explorer";
        private const string sBrowserEmulationKey = sInternetExplorerRootKey + @"\Main\FeatureControl\FEATURE_BROWSER_EMULATION";

        // the program's file name: the value name the WebBrowser control looks up
        private static string GetProgramName()
        {
            return Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
        }

        public static int GetInternetExplorerMajorVersion()
        {
            int nResult = 0;
            try
            {
                using (RegistryKey oKey = Registry.LocalMachine.OpenSubKey(sInternetExplorerRootKey))
                {
                    if (oKey != null)
                    {
                        object oValue = oKey.GetValue("svcVersion", null) ?? oKey.GetValue("Version", null);
                        if (oValue != null)
                        {
                            string sVersion = oValue.ToString();
                            int nSeparator = sVersion.IndexOf('.');
                            if (nSeparator != -1)
                                int.TryParse(sVersion.Substring(0, nSeparator), out nResult);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("InternetExplorerBrowserEmulation - GetInternetExplorerMajorVersion", ex);
            }
            return nResult;
        }

        public static BrowserEmulationVersion GetBrowserEmulationVersion()
        {
            BrowserEmulationVersion oResult = BrowserEmulationVersion.Default;
            try
            {
                using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(sBrowserEmulationKey, false))
                {
                    if (oKey != null)
                    {
                        object oValue = oKey.GetValue(GetProgramName(), null);
                        if (oValue != null)
                            oResult = (BrowserEmulationVersion)Convert.ToInt32(oValue);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("InternetExplorerBrowserEmulation - GetBrowserEmulationVersion", ex);
            }
            return oResult;
        }

        public static bool SetBrowserEmulationVersion(BrowserEmulationVersion oBrowserEmulationVersion)
        {
            bool bResult = false;
            try
            {
                using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(sBrowserEmulationKey))
                {
                    if (oKey != null)
                    {
                        string sProgramName = GetProgramName();
                        if (oBrowserEmulationVersion != BrowserEmulationVersion.Default)
                            oKey.SetValue(sProgramName, (int)oBrowserEmulationVersion, RegistryValueKind.DWord);
                        else
                            oKey.DeleteValue(sProgramName, false);
                        bResult = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("InternetExplorerBrowserEmulation - SetBrowserEmulationVersion", ex);
            }
            return bResult;
        }

        // the mode of the Internet Explorer installed
        public static bool SetBrowserEmulationVersion()
        {
            int nIEVersion = GetInternetExplorerMajorVersion();
            BrowserEmulationVersion oBrowserEmulationVersion;
            if (nIEVersion >= 11)
                oBrowserEmulationVersion = BrowserEmulationVersion.Version11;
            else if (nIEVersion == 10)
                oBrowserEmulationVersion = BrowserEmulationVersion.Version10;
            else if (nIEVersion == 9)
                oBrowserEmulationVersion = BrowserEmulationVersion.Version9;
            else if (nIEVersion == 8)
                oBrowserEmulationVersion = BrowserEmulationVersion.Version8;
            else
                oBrowserEmulationVersion = BrowserEmulationVersion.Version7;
            return SetBrowserEmulationVersion(oBrowserEmulationVersion);
        }
    }
}
