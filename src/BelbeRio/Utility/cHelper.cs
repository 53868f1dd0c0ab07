/*
 * Helper methods for a Windows desktop program. They launch external processes and collect their
 * output, shut the machine down through WMI or the shutdown command, and test the OS version. They
 * also move and delete files, show or hide a Start menu shortcut depending on the licence state,
 * and check whether a file path or registry key is present, including the 32-bit registry view.
 * Most methods catch exceptions and report them through GlobalObjects.AppLogger, then return a
 * default instead of rethrowing. Shared state comes only from GlobalObjects (licence details,
 * paths, logger); the class itself keeps no fields.
 */
namespace BelbeRio.Utility
{
    using BelbeRio.Base;
    using ICSharpCode.SharpZipLib.Zip;
    using Microsoft.VisualBasic.Devices;
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Data;
    using System.Data.SQLite;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Management;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.ServiceProcess;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public class cHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateShortcut(string folder, string name, string target, string description, string iconPath)
        {
        }

        /// <summary>
        /// Starts FileName with Args and returns its exit code when waitforexit is true; without
        /// waiting, the result is always 0 because the process may still be running. Shell
        /// execution is on by default here, unlike RunProcessStd.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int RunProcess(string FileName, string Args, bool waitforexit = true, bool ShellExecute = true, bool createNoWindow = true)
        {
            int exitCode = 0;
            Process p = new Process();
            p.StartInfo.FileName = FileName;
            p.StartInfo.Arguments = Args;
            p.StartInfo.UseShellExecute = ShellExecute;
            p.StartInfo.CreateNoWindow = createNoWindow;
            if (createNoWindow)
            {
                // Hidden window style is applied together with CreateNoWindow, so a hidden launch
                // stays hidden whether or not the shell is used.
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            }
            p.Start();
            if (waitforexit)
            {
                p.WaitForExit();
                exitCode = p.ExitCode;
            }
            return exitCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string RunProcessStd(string FileName, string Args, bool waitforexit = true, bool ShellExecute = false, bool createNoWindow = true)
        {
            StringBuilder proc_out = new StringBuilder();
            Process p = new Process();
            p.StartInfo.FileName = FileName;
            p.StartInfo.Arguments = Args;
            p.StartInfo.UseShellExecute = ShellExecute;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.Start();
            p.BeginErrorReadLine();
            StreamReader stdOut = p.StandardOutput;
            // ReadToEnd blocks until the child closes its output stream, so the text is complete
            // before the optional wait below.
            proc_out.Append(stdOut.ReadToEnd());
            if (waitforexit)
            {
                p.WaitForExit();
            }
            return proc_out.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Shutdown(cEnumsAll.eShutDownType oType)
        {
            try
            {
                ManagementClass osClass = new ManagementClass("Win32_OperatingSystem");
                osClass.Get();
                // Privileges are enabled on the scope because Win32Shutdown needs the shutdown
                // privilege to succeed.
                osClass.Scope.Options.EnablePrivileges = true;
                ManagementBaseObject inParams = osClass.GetMethodParameters("Win32Shutdown");
                inParams["Flags"] = ((int) oType).ToString();
                inParams["Reserved"] = "0";
                foreach (ManagementObject obj2 in osClass.GetInstances())
                {
                    obj2.InvokeMethod("Win32Shutdown", inParams, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Issue on Shutdown(..)", ex);
                GlobalObjects.AppLogger.WriteLogVerbose("Issue on Shutdown(..): Trying Alt method", new object[0]);
                this.ShutdownAltMethod();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ShutdownAltMethod()
        {
            try
            {
                string sAppExe = "shutdown";
                string sAppArgs = "-s";
                ProcessStartInfo pInfo = new ProcessStartInfo(sAppExe, sAppArgs) {
                    CreateNoWindow = true,
                    UseShellExecute = false
                };
                Process.Start(pInfo);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Issue on Shutdown(..)", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsWindowsXp()
        {
            return (Environment.OSVersion.Version.Major <= 5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsWindowsXpOrAbove() => 
            (Environment.OSVersion.Version.Major >= 5);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsWindows8Above()
        {
            OperatingSystem os = Environment.OSVersion;
            return ((os.Platform == PlatformID.Win32NT) && ((os.Version.Major > 6) || ((os.Version.Major == 6) && (os.Version.Minor >= 2))));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveFile(string source, string destination)
        {
            try
            {
                if ((!string.IsNullOrEmpty(source) && !string.IsNullOrEmpty(destination)) && File.Exists(source))
                {
                    if (File.Exists(destination))
                    {
                        // Attributes are reset to Normal first because File.Delete fails on
                        // read-only files.
                        File.SetAttributes(destination, FileAttributes.Normal);
                        File.Delete(destination);
                    }
                    // The source is also made Normal so that a read-only source can still be moved
                    // and the moved file carries no read-only flag.
                    File.SetAttributes(source, FileAttributes.Normal);
                    File.Move(source, destination);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Issue on MoveFile(..):", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public cEnumsAll.ePhoneTabStatus GetPhoneTabStatus(bool TopTab = false)
        {
            if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
            {
                return cEnumsAll.ePhoneTabStatus.ShowRegisteredStatus;
            }
            if (TopTab)
            {
                return (GlobalObjects.GetPhoneDisplayStatus() ? cEnumsAll.ePhoneTabStatus.ShowPhoneTab : cEnumsAll.ePhoneTabStatus.ShowActivateNow);
            }
            return (!GlobalObjects.GetPhoneDisplayStatus() ? cEnumsAll.ePhoneTabStatus.ShowActivateNow : cEnumsAll.ePhoneTabStatus.ShowPhoneTab);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateStartMenuBuyNow()
        {
            try
            {
                string buyNowPath = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_COMMON_PROGRAMS), GlobalObjects.GetProductNameDesc());
                string buyNowFile = Path.Combine(buyNowPath, "Buy Now - " + GlobalObjects.GetProductNameDesc() + ".url");
                string bitdrvPath = Path.Combine(Application.StartupPath, Path.GetFileName(buyNowFile));
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    if (File.Exists(buyNowFile))
                    {
                        // If a parked copy already exists, the Start menu copy is simply deleted,
                        // because moving onto an existing file would throw.
                        if (File.Exists(bitdrvPath))
                        {
                            File.Delete(buyNowFile);
                        }
                        else
                        {
                            File.Move(buyNowFile, bitdrvPath);
                        }
                    }
                }
                else if ((File.Exists(bitdrvPath) && Directory.Exists(buyNowPath)) && !File.Exists(buyNowFile))
                {
                    File.Move(bitdrvPath, buyNowFile);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(" Issue fixing Buy Now: ", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearSavedIcons()
        {
            try
            {
                (from file in Directory.GetFiles(GlobalObjects.GetIconSavePath()) select file).ToList<string>().ForEach(delegate (string x) {
                    File.Delete(x);
                });
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(" Issue ClearSavedIcons ", exception);
            }
        }

        private Capture[] ExtractFilePathsFromString(string commandline)
        {
            string rx = @"[^\s""]*\""(?<File>[^\""]+?)\"""           // Match anything followed by quote, and store quoted argument in named group 'File'
            + @"|[^\s""]*[\""\s](?<File>[^\""]+?)[\""\s][^\s""]*"   // Match anything  followed by a whitespace or a quote, then the quoted argument, then a whitespace or quote and then any character(s), and store argument in named group 'File'
            + @"|(?<File>[^\s""]+)";                                 // Match a chunk without quotes or spaces, and store it in named group 'File'
            Match matchResults = Regex.Match(commandline, rx);

            var combinedCaptures = matchResults.Groups[1].Captures.Cast<Capture>()
                .Concat(matchResults.Groups[2].Captures.Cast<Capture>()).OrderBy(x => x.Index);
            return combinedCaptures.ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsValidFile(string sPth)
        {
            bool bRet = false;
            try
            {
                bRet = sPth.IndexOfAny(Path.GetInvalidPathChars()) == -1;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("IsValidFile", ex);
            }
            return bRet;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FetchMinDiskSpace(bool bCloseMain, ulong SizeMb = 0x0)
        {
            if (SizeMb == 0L)
            {
                SizeMb = 600L;
            }
            string sDrive = Directory.GetDirectoryRoot(GlobalObjects.GetUserAppData());
            if (NativeWin32Calls.IsMinDiskAvalaible(sDrive, SizeMb))
            {
                return true;
            }
            try
            {
                if (bCloseMain)
                {
                    MessageBox.Show(string.Format(StringLoader.GetString("_LowerDiskSpaceClosingBitDriver"), SizeMb.ToString()), GlobalObjects.GetProductNameDesc(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // Environment.Exit(0) ends the process here, so the return below is reached
                    // only in the non-closing branch.
                    Environment.Exit(0);
                }
                else
                {
                    MessageBox.Show(string.Format(StringLoader.GetString("_LowerDiskSpaceClosingBitDriver"), SizeMb.ToString()), GlobalObjects.GetProductNameDesc(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FetchMinDiskSpace", ex);
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ContentParser(string sInputContent)
        {
            string sdataAfter = string.Empty;
            KeywordManager keywordmanager = null;
            try
            {
                keywordmanager = new KeywordManager();
                Regex regex = new Regex(string.Join("|", keywordmanager.KeywordList.Keys.ToArray<string>()));
                sdataAfter = regex.Replace(sInputContent, m => keywordmanager.KeywordList[m.Value].ToString());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ContentParser", ex);
            }
            finally
            {
                keywordmanager = null;
            }
            return sdataAfter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckPathInstalled(string sPath, int isReg, bool CheckPathAsExists)
        {
            bool bRet = false;
            try
            {
                bool boolPathAsExists = CheckPathAsExists;
                if (isReg == 1)
                {
                    // The text before the first backslash is the hive and the rest is the subkey.
                    // For example, "HKLM\Software\App" gives hive "HKLM" and subkey
                    // "Software\App".
                    string regHive = sPath.Substring(0, sPath.IndexOf("\\"));
                    string regPath = sPath.Substring(sPath.IndexOf(@"\") + 1);
                    if (!boolPathAsExists)
                    {
                        bRet = KeyExists(GetRootKeyFromString(regHive), regPath);
                        // When the default view does not find the key and the platform reports
                        // X86, the 32-bit registry view is checked as well.
                        if (!bRet && NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X86)
                        {
                            bRet = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootHiveFromString(regHive), RegistryExtensions.RegistryHiveType.X86).OpenSubKey(regPath, false) != null;
                        }
                        return bRet;
                    }
                    // Inverted mode: true when the key is absent from the default view, falling
                    // back to asking whether it is absent from the 32-bit view.
                    bRet = !KeyExists(GetRootKeyFromString(regHive), regPath);
                    if (!bRet && NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X86)
                    {
                        bRet = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootHiveFromString(regHive), RegistryExtensions.RegistryHiveType.X86).OpenSubKey(regPath, false) == null;
                    }
                    return bRet;
                }
                if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X86)
                {
                    if (sPath.LastIndexOf(@"\") > -1)
                    {
                        string[] splits = new string[] { sPath.Substring(0, sPath.LastIndexOf(@"\") + 1), sPath.Substring(sPath.LastIndexOf(@"\") + 2) };
                        // For paths under %programfiles%, the 32-bit Program Files folder is tried
                        // first and then the native Program Files folder, before falling back to
                        // the plain expanded path.
                        if (splits[0].ToLower().Contains("%programfiles%\\"))
                        {
                            string excludeProgFiles = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILESX86), splits[1]);
                            string includeProgFiles = Path.Combine(NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_PROGRAM_FILES), splits[1]);
                            bRet = cFileSystemHelper.FileExists(excludeProgFiles);
                            if (!bRet)
                            {
                                bRet = cFileSystemHelper.FileExists(includeProgFiles);
                            }
                        }
                    }
                    if (!bRet)
                    {
                        bRet = cFileSystemHelper.FileExists(Environment.ExpandEnvironmentVariables(sPath));
                    }
                }
                else
                {
                    bRet = cFileSystemHelper.FileExists(Environment.ExpandEnvironmentVariables(sPath));
                }
                // The file result is returned as is, or negated when the caller asked whether the
                // path is absent.
                if (!boolPathAsExists)
                {
                    return bRet;
                }
                return !bRet;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CheckPathInstalled: Issue checking if path file exist", ex);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool KeyExists(RegistryKey RootKey, string SubKey)
        {
            using (RegistryKey subKey = RootKey.OpenSubKey(SubKey, false))
            {
                return (subKey != null);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] FleReadAllByte(string sFle)
        {
            byte[] buffers = null;
            try
            {
                if (this.IsValidFile(sFle))
                {
                    using (FileStream stream = new FileStream(Path.Combine(sFle, ""), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // The buffer is sized from the stream length, and that length is cast to
                        // int for Read, so the file is read in a single call.
                        buffers = new byte[stream.Length];
                        stream.Read(buffers, 0, (int) stream.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(" c() ", ex);
            }
            return buffers;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetShortcutTargetFile(string shortcutFilename)
        {
            return string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetInternetShortcut(string filePath)
        {
            string fileContents = "";
            using (TextReader reader = new StreamReader(filePath))
            {
                string lineContents;
                while ((lineContents = reader.ReadLine()) != null)
                {
                    if (lineContents.StartsWith("URL"))
                    {
                        string[] strSplit = lineContents.Split(new char[] { '=' }, 2);
                        if (strSplit.Length > 1)
                        {
                            fileContents = strSplit[1];
                            break;
                        }
                    }
                }
            }
            return fileContents;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BringProcessToFront(string sProcName)
        {
            Process[] proc = Process.GetProcessesByName(sProcName);
            if (proc.Length == 0)
            {
                return false;
            }
            IntPtr mainWindow = proc[0].MainWindowHandle;
            if (NativeWin32Calls.IsIconic(mainWindow))
            {
                // A minimized window is restored first (show command 9 is the Win32 SW_RESTORE
                // value), because bringing forward a minimized window would leave it minimized.
                NativeWin32Calls.ShowWindowAsync(mainWindow, 9);
            }
            NativeWin32Calls.SetForegroundWindow(mainWindow);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KillProcess(string sProcessName)
        {
            Process.GetProcessesByName(sProcessName.ToLower()).All<Process>(x => {
                try
                {
                    x.Kill();
                }
                catch (Exception)
                {
                }
                return true;
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegistryKey GetRootKeyFromString(string sHive)
        {
            sHive = sHive.ToLower();
            RegistryKey tmpKey = null;
            if (sHive == "hkey_classes_root")
            {
                tmpKey = Registry.ClassesRoot;
            }
            else if (sHive == "hkey_current_user")
            {
                tmpKey = Registry.CurrentUser;
            }
            else if (sHive == "hkey_local_machine")
            {
                tmpKey = Registry.LocalMachine;
            }
            else if (sHive == "hkey_users")
            {
                tmpKey = Registry.Users;
            }
            else if (sHive == "hkcr")
            {
                tmpKey = Registry.ClassesRoot;
            }
            else if (sHive == "hkcu")
            {
                tmpKey = Registry.CurrentUser;
            }
            else if (sHive == "hklm")
            {
                tmpKey = Registry.LocalMachine;
            }
            else if (sHive == "hku")
            {
                tmpKey = Registry.Users;
            }
            return tmpKey;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegistryHive GetRootHiveFromString(string sHive)
        {
            sHive = sHive.ToLower();
            RegistryHive tmpKey = RegistryHive.LocalMachine;
            if (sHive == "hkey_classes_root")
            {
                tmpKey = RegistryHive.ClassesRoot;
            }
            else if (sHive == "hkey_current_user")
            {
                tmpKey = RegistryHive.CurrentUser;
            }
            else if (sHive == "hkey_local_machine")
            {
                tmpKey = RegistryHive.LocalMachine;
            }
            else if (sHive == "hkey_users")
            {
                tmpKey = RegistryHive.Users;
            }
            else if (sHive == "hkcr")
            {
                tmpKey = RegistryHive.ClassesRoot;
            }
            else if (sHive == "hkcu")
            {
                tmpKey = RegistryHive.CurrentUser;
            }
            else if (sHive == "hklm")
            {
                tmpKey = RegistryHive.LocalMachine;
            }
            else if (sHive == "hku")
            {
                tmpKey = RegistryHive.Users;
            }
            return tmpKey;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegistryKey GetRootRegKeyFromEnumROOT(cRegMainLight.ROOT_KEY eHive)
        {
            RegistryKey tmpKey = null;
            switch (eHive)
            {
                case cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE:
                    tmpKey = Registry.LocalMachine;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_USERS:
                    tmpKey = Registry.Users;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_CLASSESROOT:
                    tmpKey = Registry.ClassesRoot;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_CURRENT:
                    tmpKey = Registry.CurrentUser;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_CURRENT_CONFIG:
                    tmpKey = Registry.CurrentConfig;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_DYN_DATA:
                    tmpKey = Registry.DynData;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_PERFORMANCE_DATA:
                    tmpKey = Registry.PerformanceData;
                    break;
            }
            return tmpKey;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegistryHive GetRootRegHiveFromEnumROOT(cRegMainLight.ROOT_KEY eHive)
        {
            RegistryHive tmpKey = RegistryHive.LocalMachine;
            switch (eHive)
            {
                case cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE:
                    tmpKey = RegistryHive.LocalMachine;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_USERS:
                    tmpKey = RegistryHive.Users;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_CLASSESROOT:
                    tmpKey = RegistryHive.ClassesRoot;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_CURRENT:
                    tmpKey = RegistryHive.CurrentUser;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_CURRENT_CONFIG:
                    tmpKey = RegistryHive.CurrentConfig;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_DYN_DATA:
                    tmpKey = RegistryHive.DynData;
                    break;

                case cRegMainLight.ROOT_KEY.HKEY_PERFORMANCE_DATA:
                    tmpKey = RegistryHive.PerformanceData;
                    break;
            }
            return tmpKey;
        }

        /// <summary>
        /// Key/value pair whose equality and hash code depend only on Key, so collections treat two
        /// pairs with the same key as duplicates whatever their values. A null Key throws a
        /// NullReferenceException in Equals and GetHashCode.
        /// </summary>
        public class cKeyVal<TKey, TValue>
        {
            public TKey Key { get; set; }

            public TValue Value { get; set; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool Equals(object obj)
            {
                if (!(obj is cKeyVal<TKey, TValue>))
                {
                    return false;
                }
                return this.Key.Equals((obj as cKeyVal<TKey, TValue>).Key);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetHashCode()
            {
                return this.Key.GetHashCode();
            }
        }
    }
}
