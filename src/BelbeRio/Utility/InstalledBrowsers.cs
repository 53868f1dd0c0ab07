/*
 * Builds a list of the web browsers on the machine, with name, executable path, version and
 * whether each is the system default. GetInstalledBrowsers enumerates the StartMenuInternet client
 * registrations, turns each open command into an executable path via StripQuotes, and reads that
 * file's version. It asks IsSystemDefaultBrowser whether the http handler command mentions that
 * path. When no entry matches Chrome or IE, CheckGoogleChromeDetails and
 * CheckInternetExplorerDetails add them from locations supplied by GlobalObjects.
 * GetDefaultBrowser maps the current user's http UserChoice ProgId to an eBrowserType. Most
 * failures are logged through GlobalObjects.AppLogger and give partial or empty results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Holds no state: every call re-reads the registry and file system.
    /// </summary>
    public class cBrowsersInstalled
    {
        #region Methods

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<cInstalledBrowser> GetInstalledBrowsers()
        {
            // Created before the try so the catch can return whatever was gathered before a
            // failure.
            List<cInstalledBrowser> lstBrowsers = new List<cInstalledBrowser>();
            try
            {
                GetDefaultBrowser();
                // The WOW6432Node path holds 32-bit registrations on 64-bit Windows; the native
                // path is tried only when that key is absent. If neither exists, GetSubKeyNames is
                // called on null and the outer catch returns the empty list.
                RegistryKey rkWebClients = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Clients\StartMenuInternet");
                if (rkWebClients == null)
                {
                    rkWebClients = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet");
                }

                string[] sBrowserNames = rkWebClients.GetSubKeyNames();

                for (int count = 0; count < sBrowserNames.Length; count++)
                {
                    // Each registration has its own try, so one entry with a missing command key
                    // or value is logged and skipped without losing the rest.
                    try
                    {
                        //Utility class to hold the information about the browsers.
                        cInstalledBrowser browserInfo = new cInstalledBrowser();

                        // Browser Name
                        RegistryKey rkBrowser = rkWebClients.OpenSubKey(sBrowserNames[count]);
                        browserInfo.Name = (string)rkBrowser.GetValue(null);

                        // Browser Path
                        RegistryKey rkBrowserCommand = rkBrowser.OpenSubKey(@"shell\open\command");
                        // The default value of shell\open\command is the launch command line. Only
                        // a fully quoted value is unwrapped, so a command with arguments after the
                        // quoted path stays whole and fails the File.Exists test below.
                        browserInfo.Path = StripQuotes(rkBrowserCommand.GetValue(null).ToString());
                        
                        if (browserInfo.Path != null)
                        {
                            // An entry is added only if its executable exists or its command
                            // contains the IE executable name; otherwise it is built but dropped.
                            if (File.Exists(browserInfo.Path))
                            {
                                FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(browserInfo.Path);
                                browserInfo.MajorVersion = fileInfo.FileMajorPart;
                                browserInfo.Version = string.Format("{0}.{1}", fileInfo.FileMajorPart, fileInfo.FileMinorPart);
                                lstBrowsers.Add(browserInfo);
                            }
                            else if (browserInfo.Path.Contains(GlobalObjects.IEExecutableName()))
                            {
                                Version vVersion = GlobalObjects.IEVerion;
                                browserInfo.MajorVersion = vVersion.Major;
                                browserInfo.Version = string.Format("{0}.{1}", vVersion.Major, vVersion.MajorRevision);
                                lstBrowsers.Add(browserInfo);
                            }

                            // Type and default flag are set after Add, which still updates the
                            // listed entry because the list holds the same object. These checks
                            // are case-sensitive substring matches on the path.
                            if (browserInfo.Path.Contains(GlobalObjects.IEExecutableName()))
                            {
                                browserInfo.BrowserType = cEnumsAll.eBrowserType.InternetExplorer;
                            }
                            else if (browserInfo.Path.Contains(GlobalObjects.ChromeExecutableName()))
                            {
                                browserInfo.BrowserType = cEnumsAll.eBrowserType.GoogleChrome;
                            }
                            else if (browserInfo.Path.Contains(GlobalObjects.FirefoxExecutableName()))
                            {
                                browserInfo.BrowserType = cEnumsAll.eBrowserType.Firefox;
                            }

                            browserInfo.IsDefaultBrowser = IsSystemDefaultBrowser(browserInfo.Path);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Error getting installed web browsers", ex);
                    }
                }

                // To Add Google Chrome and IE from Application paths if not found ealier
                if (lstBrowsers.Where(X => X.Path.ToLower().Contains(GlobalObjects.ChromeExecutableName())).FirstOrDefault() == null)
                {
                    CheckGoogleChromeDetails(lstBrowsers);
                }
                if (lstBrowsers.Where(X => X.Path.ToLower().Contains(GlobalObjects.IEExecutableName())).FirstOrDefault() == null)
                {
                    CheckInternetExplorerDetails(lstBrowsers);
                }

                return lstBrowsers;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error getting installed web browsers", ex);
                return lstBrowsers;
            }
            finally
            {
                if (lstBrowsers != null)
                {
                    lstBrowsers = null;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsSystemDefaultBrowser(string sFilePath)
        {
            bool bReturn = false;
            RegistryKey RegKey = null;
            try
            {
                // Reads the command registered for http URLs under HKEY_CLASSES_ROOT, opened
                // read-only. A null default value makes ToString throw, which is logged and
                // returns false.
                RegKey = Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command\", false);
                if (RegKey != null)
                {
                    string sDefaultWebBrowserPath = RegKey.GetValue(null).ToString(); //This is where we are getting the key value
                    // For an existing file only its name is compared, ignoring case:
                    // C:\Apps\chrome.exe becomes chrome.exe, which is found in
                    // "C:\Other\chrome.exe" -- "%1". A path that does not exist, such as the bare
                    // IE executable name, is compared whole.
                    if (File.Exists(sFilePath))
                    {
                        if (sDefaultWebBrowserPath.ToLower().Contains(Path.GetFileName(sFilePath.ToLower())))
                        {
                            bReturn = true;
                        }
                    }
                    else if (sDefaultWebBrowserPath.ToLower().Contains(sFilePath.ToLower()))
                    {
                        bReturn = true;
                    }

                    RegKey.Close();
                }

            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("Error getting  text.", Ex);
            }
            finally
            {
                RegKey = null;
            }

            return bReturn;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string StripQuotes(string sInput)
        {
            // Quotes are removed only when both ends are quoted: "C:\b.exe" becomes C:\b.exe,
            // while "C:\b.exe" -x is returned unchanged.
            if (sInput.EndsWith(@"""") && sInput.StartsWith(@""""))
            {
                return sInput.Substring(1, sInput.Length - 2);
            }
            else
            {
                return sInput;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public cEnumsAll.eBrowserType GetDefaultBrowser()
        {
            // Reads the per-user ProgId chosen for http URLs; a missing key, a missing value or an
            // unrecognised ProgId all return None.
            string BrowserPath = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";
            using (RegistryKey userChoiceKey = Registry.CurrentUser.OpenSubKey(BrowserPath))
            {
                if (userChoiceKey == null)
                    return cEnumsAll.eBrowserType.None;

                object progIdValue = userChoiceKey.GetValue("Progid");
                if (progIdValue == null)
                    return cEnumsAll.eBrowserType.None;

                // The ProgId is upper-cased so matching ignores case. No try wraps this method, so
                // a registry exception reaches the caller; inside GetInstalledBrowsers that lands
                // in the outer catch before any browser is gathered, giving an empty list.
                switch (progIdValue.ToString().ToUpper())
                {
                    case "IEXPLORE.URL":
                        return cEnumsAll.eBrowserType.InternetExplorer;
                    case "FIREFOXURL":
                        return cEnumsAll.eBrowserType.Firefox;
                    case "CHROMEHTML":
                        return cEnumsAll.eBrowserType.GoogleChrome;
                    case "APPXQ0FEVEPJSJ2GD3KJ8Z1KPBJT8RQ94":
                        return cEnumsAll.eBrowserType.Edge;
                    case "OPERASTABLE":
                        return cEnumsAll.eBrowserType.Opera;
                    case "SAFARIHTML":
                        return cEnumsAll.eBrowserType.Safari;
                    default:
                        return cEnumsAll.eBrowserType.None;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckGoogleChromeDetails(List<cInstalledBrowser> lstBrowsers)
        {
            try
            {
                // Chrome is added only if both the application folder from GlobalObjects and the
                // executable inside it exist; the entry is appended to the caller's list in place.
                if (Directory.Exists(GlobalObjects.GetGoogleCromeApplicationPath()))
                {
                    if (File.Exists(Path.Combine(GlobalObjects.GetGoogleCromeApplicationPath(),GlobalObjects.ChromeExecutableName())))
                    {
                        cInstalledBrowser cChrome = new cInstalledBrowser();
                        cChrome.BrowserType = cEnumsAll.eBrowserType.GoogleChrome;
                        cChrome.Path = Path.Combine(GlobalObjects.GetGoogleCromeApplicationPath(), GlobalObjects.ChromeExecutableName());
                        FileVersionInfo fileInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(cChrome.Path);
                        cChrome.MajorVersion = fileInfo.FileMajorPart;
                        // Name comes from FileVersionInfo.FileName, not from a registry display
                        // name as for registry entries.
                        cChrome.Name = fileInfo.FileName;
                        cChrome.Version = string.Format("{0}.{1}", fileInfo.FileMajorPart, fileInfo.FileMinorPart);
                        cChrome.IsDefaultBrowser = IsSystemDefaultBrowser(cChrome.Path);
                        lstBrowsers.Add(cChrome);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error getting Google Chrome details.", ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckInternetExplorerDetails(List<cInstalledBrowser> lstBrowsers)
        {
            try
            {
                // IE is added without checking for a file. Path holds only the executable name, so
                // IsSystemDefaultBrowser does its whole-string comparison unless a file of that
                // name exists in the working directory.
                cInstalledBrowser cIE = new cInstalledBrowser();
                cIE.BrowserType = cEnumsAll.eBrowserType.InternetExplorer;
                cIE.Path = GlobalObjects.IEExecutableName();
                cIE.Name = "Internet Explorer";
                cIE.MajorVersion = GlobalObjects.IEVerion.Major;
                cIE.Version = string.Format("{0}.{1}", GlobalObjects.IEVerion.Major, GlobalObjects.IEVerion.Minor);
                cIE.IsDefaultBrowser = IsSystemDefaultBrowser(GlobalObjects.IEExecutableName());
                lstBrowsers.Add(cIE);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error getting ieExplore details.", ex);
            }
        }
        #endregion
    }

    public class cInstalledBrowser
    {
        #region Property
        public string Name { get; set; }
        public string Path { get; set; }
        public string Version { get; set; }
        public int MajorVersion { get; set; }
        public bool IsDefaultBrowser { get; set; }
        public cEnumsAll.eBrowserType BrowserType { get; set; }
        #endregion

        /// <summary>
        /// Strings start empty rather than null, so ToLower and Contains on Path in the fallback
        /// checks do not throw. BrowserType keeps its enum default when no executable name matches.
        /// </summary>
        public cInstalledBrowser()
        {
            Name = "";
            Path = "";
            Version = "";
            MajorVersion = 0;
        }
    }
}
