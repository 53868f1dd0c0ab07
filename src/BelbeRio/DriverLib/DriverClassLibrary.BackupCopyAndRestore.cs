/*
 * Backs up the files an INF install section names into a backup folder, and restores drivers from
 * such backups. On the backup side, CopyInfSectionToBackup reads the CopyFiles entries of an
 * install section and its .CoInstallers section. It resolves each file through per-section
 * destination directories or a list of candidate directories, and sends every copy through
 * CopyToBackup and CopyFileWithPermission; any file that cannot be copied sets the shared
 * bIsCurrBkpfileMissing flag. On the restore side, RestoreDriver walks the backup list and skips
 * entries whose registry values still match. For each remaining entry it extracts the archive,
 * stages the files with CheckDriverPrecondition and runs DpInst, then falls back to InstallDriver
 * depending on the result code, and finally rescans hardware and saves DriverList.
 */
using BelbeRio.Base;
using BelbeRio.DriverLib.Helper;
using BelbeRio.DriverLib.InfParser;
using BelbeRio.Utility;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using Path = System.IO.Path;

namespace BelbeRio.DriverLib
{
    public partial class DriverClassLibrary
    {
        #region CreateBackup IniFileParser

        /// <summary>
        /// Returns false when the install section is missing or has no CopyFiles values. Otherwise
        /// it returns true once copying has been attempted, whatever the outcome of each individual
        /// copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CopyInfSectionToBackup(InfFile infFileParsed, string infSectionName, string backupPath, string defaultDestDirPath, Dictionary<string, string> destinationDirs, List<string> uniqueDestinationDirs)
        {
            // Section names are stored with their brackets, so the lookups compare against the
            // bracketed form.
            string SECTION = "[" + infSectionName + "]";
            string COINSTALLERSSECTION = "[" + infSectionName + ".CoInstallers" + "]";

            InfSection infSection = infFileParsed.InfSections.Where(it =>
            {
                return string.Equals(SECTION, it.Name, StringComparison.OrdinalIgnoreCase);
            }).FirstOrDefault();

            InfSection infCoInstallerSection = infFileParsed.InfSections.Where(it =>
            {
                return string.Equals(COINSTALLERSSECTION, it.Name, StringComparison.OrdinalIgnoreCase);
            }).FirstOrDefault();

            // A .CoInstallers section on its own is not enough; without the main section nothing
            // is backed up.
            if (infSection == null)
            {
                return false;
            }

            // Only entries named exactly "copyfiles" in lower case match here. Each value is
            // treated as an INF file name under directory path 17, which CopyInfFileToBackup
            // re-parses once per manufacturer value.
            IEnumerable<string> copyFileSectionNamesFound = infSection.InfEntries.Where(itEntries =>
            {
                return string.Equals("copyfiles", itEntries.Name, StringComparison.Ordinal);
            }).SelectMany(itEntries => itEntries.Values);

            var manufactureSectionNames = infSection.InfEntries.Where(itEntries =>
            {
                return string.Equals("manufacturer", itEntries.Name, StringComparison.Ordinal);
            }).SelectMany(itEntries => itEntries.Values).Select(itEntries => itEntries).ToArray();

            foreach (var infFileName in copyFileSectionNamesFound)
            {
                var path = Path.Combine(driverHelper.GetDirectoryPath(17), infFileName);
                CopyInfFileToBackup(path, manufactureSectionNames, backupPath);
            }

            // This query ignores case. It is deferred, so every Count, Where and Union below
            // re-enumerates the entries.
            var values = infSection.InfEntries.Where(itEntries =>
            {
                return string.Equals("copyfiles", itEntries.Name, StringComparison.OrdinalIgnoreCase);
            }).SelectMany(itEntries => itEntries.Values);

            if (infCoInstallerSection != null)
            {
                // Union drops values that appear in both the install section and the .CoInstallers
                // section, so a shared file list is processed once.
                values = values.Union(infCoInstallerSection.InfEntries.Where(itEntries =>
                {
                    return string.Equals("copyfiles", itEntries.Name, StringComparison.OrdinalIgnoreCase);
                }).SelectMany(itEntries => itEntries.Values));
            }

            if (values.Count() == 0)
            {
                return false;
            }

            // A value containing a comma is an inline file list. For example, "a.sys,b.dll"
            // becomes "a.sys" and "b.dll", and each is looked up in uniqueDestinationDirs and
            // backed up under its own name.
            var names = values.Where(it =>
            {
                return it.Contains(",");
            }).SelectMany(it =>
            {
                return it.Split(',');
            }).Select(it =>
            {
                return it;
            }).ToArray();

            if (names.Count() > 0)
            {
                foreach (var ddc in names)
                {
                    CopyFromUniqueDestinationDirsToBackup(uniqueDestinationDirs, ddc, backupPath, ddc);
                }
            }

            // A value without a comma names one or more copy sections separated by spaces. For
            // example, "Drv.Copy Drv.Dll" yields two names, which are matched case-insensitively
            // against section names with their brackets trimmed.
            var copyFileSectionNames = values.Where(it =>
            {
                return !it.Contains(",");
            }).SelectMany(it =>
            {
                return it.Split(' ');
            }).Select(it =>
            {
                return it;
            }).ToArray();

            List<InfSection> copyFileSections = infFileParsed.InfSections.Where(it =>
            {
                return copyFileSectionNames.Contains(it.Name.Trim('[', ']'), StringComparer.OrdinalIgnoreCase);
            }).ToList();

            if (copyFileSections.Count() > 0)
            {
                foreach (var itSections in copyFileSections)
                {
                    // Only the first entry that has values is taken from each copy section.
                    InfEntry copyFileEntry = itSections.InfEntries.FirstOrDefault(it =>
                    {
                        return it.Values.Count() > 0;
                    });

                    if (copyFileEntry != null)
                    {
                        // destinationDirs is keyed by the bracketed section name. A section that
                        // is not in the map, or a null map, falls back to defaultDestDirPath.
                        string destinationDir = (destinationDirs != null && destinationDirs.ContainsKey(itSections.Name)) ? destinationDirs[itSections.Name] : defaultDestDirPath;
                        foreach (var ddc in copyFileEntry.Values)
                        {
                            // val[0] is the file name on disk; val[1] is an optional second name.
                            // With val ["a.sys","b.sys"], the file destinationDir\a.sys is copied
                            // to backup\b.sys and again to backup\a.sys, so the backup holds it
                            // under both names.
                            var val = ddc.Split(valuesSplitter);
                            if (destinationDir != null)
                            {
                                string path = Path.Combine(destinationDir, val[0]);
                                string dest = Path.Combine(backupPath, (val.Length > 1 && val[1].Trim().Length > 0) ? val[1] : val[0]);
                                CopyToBackup(path, dest);

                                if (val.Length > 1 && val[1].Trim().Length > 0)
                                {
                                    dest = Path.Combine(backupPath, val[0]);
                                    CopyToBackup(path, dest);
                                }
                            }
                            else
                            {
                                // With no destination directory, the file is searched for in
                                // uniqueDestinationDirs and copied under val[1] when that is
                                // given. It is then always copied under val[0].
                                if (val.Length > 1 && val[1].Trim().Length > 0)
                                {
                                    CopyFromUniqueDestinationDirsToBackup(uniqueDestinationDirs, val[0], backupPath, val[1]);
                                }
                                CopyFromUniqueDestinationDirsToBackup(uniqueDestinationDirs, val[0], backupPath, val[0]);
                            }
                        }
                    }
                }
            }

            return true;
        }
        #endregion CreateBackup IniFileParser

        /// <summary>
        /// A null or empty section list gives one parse with a null section; otherwise the INF is
        /// parsed once per section name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyInfFileToBackup(string infPath, string[] infSectionNames, string backupPath)
        {
            if (infSectionNames == null || infSectionNames.Length == 0)
            {
                ParseInfBackup(infPath, null, backupPath, false);
            }
            else
            {
                foreach (string SECTION in infSectionNames)
                {
                    ParseInfBackup(infPath, SECTION, backupPath, false);
                }
            }
        }

        /// <summary>
        /// Each entry name in [SourceDisksFiles] is treated as a file name. The file is backed up
        /// from the first directory in sourceDirs that holds it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopySourceDisksFilesToBackup(InfFile infFileParsed, List<string> sourceDirs, string backupPath)
        {

            InfSection manufacturerSection = infFileParsed.InfSections.FirstOrDefault(it => string.Equals(it.Name, "[SourceDisksFiles]", StringComparison.OrdinalIgnoreCase));
            if (manufacturerSection != null)
            {
                var manufacturerSectionNames = manufacturerSection.InfEntries.Select(it => it.Name);
                foreach (string manufactureSectionName in manufacturerSectionNames)
                {
                    CopyFromUniqueDestinationDirsToBackup(sourceDirs, manufactureSectionName, backupPath, manufactureSectionName);
                }
            }
        }

        /// <summary>
        /// Directories are tried in list order and the first hit wins. When no directory holds the
        /// file, only a log line is written; bIsCurrBkpfileMissing is set only through
        /// CopyToBackup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyFromUniqueDestinationDirsToBackup(List<string> sourceDirs, string sourceFileName, string backupPath, string destinationFileName)
        {
            string sourcePath = null;
            foreach (var sourceDir in sourceDirs)
            {
                if (File.Exists(Path.Combine(sourceDir, sourceFileName)))
                {
                    sourcePath = Path.Combine(sourceDir, sourceFileName);
                    break;
                }
            }
            if (sourcePath != null)
            {
                CopyToBackup(sourcePath, Path.Combine(backupPath, destinationFileName));
            }
            else
            {
                GlobalObjects.AppLogger.WriteLogVerbose(String.Format(@"Skipping Backup: Couldn't find file: {0} on disk to backup. (CopyFromUniqueDestinationDirsToBackup)", sourceFileName));
            }
        }

        /// <summary>
        /// The missing-file flag is set when the source is absent, when access is denied twice, or
        /// when a directory is not found. Other exceptions pass to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyToBackup(String source, String destination)
        {
            if (File.Exists(source))
            {
                try
                {
                    CopyFileWithPermission(source, destination);
                    // Resets attributes such as read-only on the backup copy, so later backups can
                    // overwrite it.
                    File.SetAttributes(destination, FileAttributes.Normal);
                    GlobalObjects.AppLogger.WriteLogVerbose(String.Format(@"Backedup: {0} (CopyToBackup)", source));
                }
                catch (UnauthorizedAccessException)
                {
                    // The retry first clears the destination's attributes, so a read-only file
                    // left by an earlier backup no longer blocks the overwrite.
                    try
                    {
                        File.SetAttributes(destination, FileAttributes.Normal);
                        CopyFileWithPermission(source, destination);
                        File.SetAttributes(destination, FileAttributes.Normal);
                        GlobalObjects.AppLogger.WriteLogVerbose(String.Format(@"Backedup: {0} (CopyToBackup)", source));
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        bIsCurrBkpfileMissing = true;
                        GlobalObjects.AppLogger.WriteLogVerbose(string.Format("Skipping backup: {0} {1} (CopyToBackup)", source, e.Message));
                    }
                }
                catch (System.IO.DirectoryNotFoundException ex)
                {
                    bIsCurrBkpfileMissing = true;
                    GlobalObjects.AppLogger.WriteLogVerbose(string.Format("Skipping Backup: Path: {0} {1} not found. (CopyToBackup)", source, ex.Message));
                }
            }
            else
            {
                bIsCurrBkpfileMissing = true;
                GlobalObjects.AppLogger.WriteLogVerbose(String.Format(@"Skipping Backup: Couldn't find file: {0} on disk to backup. (CopyToBackup)", source));
            }
        }

        /// <summary>
        /// Searches depth-first, starting with rootPath and then each subdirectory. On a false
        /// result, actualPath is left holding the last path that was probed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool FileExistsRecursive(String rootPath, String filename, ref string actualPath)
        {
            actualPath = Path.Combine(rootPath, filename);

            try
            {
                if (File.Exists(actualPath))
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            // Exceptions from listing directories are not caught here and pass to the caller.
            foreach (var directory in Directory.GetDirectories(rootPath))
            {
                if (FileExistsRecursive(directory, filename, ref actualPath))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors the extracted backup folder into a per-driver folder under directory path 11,
        /// keeping relative subfolders. It then copies each INF, without its subfolders, into
        /// directory path 17. Files that already exist are never overwritten.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckDriverPrecondition(string strFileRepstryFolder, string strBackupFolderPath)
        {
            string destFileRepstryPath = Path.Combine(Path.Combine(driverHelper.GetDirectoryPath(11), "SoftPaq_GCS_driver-backup"), strFileRepstryFolder);
            if (!Directory.Exists(destFileRepstryPath))
            {
                Directory.CreateDirectory(destFileRepstryPath);
            }
            //Check File Exists Under FileRepistry Folder.
            var drvFiles = Directory.GetFiles(strBackupFolderPath, "*.*", SearchOption.AllDirectories);
            // The +1 skips the separator after the base path. With base "C:\b\x" and file
            // "C:\b\x\sub\a.inf", the relative part is "sub\a.inf", rootPath becomes "sub" and the
            // copy lands in dest\sub\a.inf.
            var basePath = strBackupFolderPath.Length + 1;

            var supportedExtensions = "*.inf,*.cat,*.cab,*.dll";
            // A file counts when its lower-cased extension appears within the comma-separated list
            // string.
            var testFilesExists = Directory.GetFiles(destFileRepstryPath, "*.*", SearchOption.AllDirectories).Where(file => supportedExtensions.Contains(Path.GetExtension(file).ToLower()));
            // Copying runs when the destination has no matching files, or when their count differs
            // from the total number of files in the backup folder.
            if (testFilesExists.Count() == 0 || testFilesExists.Count() != drvFiles.Length)
            {
                foreach (string file in drvFiles)
                {
                    string dest = destFileRepstryPath;
                    string rootPath = file.Substring(basePath);
                    rootPath = (rootPath.LastIndexOf('\\') == -1) ? null : rootPath.Remove(rootPath.LastIndexOf('\\'));
                    string destFile = Path.Combine(destFileRepstryPath, Path.GetFileName(file));

                    if (!string.IsNullOrEmpty(rootPath))
                    {
                        dest = Path.Combine(destFileRepstryPath, rootPath);
                        if (!Directory.Exists(dest))
                        {
                            Directory.CreateDirectory(dest);
                        }

                        destFile = Path.Combine(dest, Path.GetFileName(file));
                    }

                    if (!File.Exists(destFile))
                    {
                        CopyFileWithPermission(file, destFile);
                    }
                }
            }

            //Check INF files under the INF directory.
            var sysFiles = Directory.GetFiles(strBackupFolderPath, "*.inf", SearchOption.AllDirectories);
            foreach (string file in sysFiles)
            {
                String driverCopyFilePath = Path.GetFileName(file);
                driverCopyFilePath = Path.Combine(driverHelper.GetDirectoryPath(17), driverCopyFilePath);

                if (!File.Exists(driverCopyFilePath))
                {
                    CopyFileWithPermission(file, driverCopyFilePath);
                }
            }
        }

        /// <summary>
        /// The second parameter is a full destination file path. The source's security descriptor
        /// is read and marked to allow inheritance, the file is copied with overwrite, and the
        /// descriptor is then applied to the copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyFileWithPermission(String sourcefilePath, String destinationDirectory)
        {
            FileInfo sourceFileInfo = new FileInfo(sourcefilePath);
            // file ACLs exist only on Windows (Mono throws PlatformNotSupportedException for them)
            bool bHasAcl = Environment.OSVersion.Platform == PlatformID.Win32NT;

            FileSecurity fileSecurity = bHasAcl ? sourceFileInfo.GetAccessControl() : null;
            if (bHasAcl) fileSecurity.SetAccessRuleProtection(false, true);

            sourceFileInfo.CopyTo(destinationDirectory, true);

            FileInfo destFileInfo = new FileInfo(destinationDirectory);
            if (bHasAcl) destFileInfo.SetAccessControl(fileSecurity);
        }

        /// <summary>
        /// Returns true when any driver needs a reboot. Progress and completion callbacks fire only
        /// when bSilent is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RestoreDriver(ref BackgroundWorker workerThread, IntPtr hwndParent, List<BackupDriver> driverBackupList, bool bSilent)
        {
            int noOfDriverInstalled = 0;
            bool isRebootNeeded = false;
            try
            {
                // Keep-awake is stopped in the finally block, so it ends even when an exception
                // aborts the loop.
                StartKeepAwakeTimer();

                string dpSOurce = GlobalObjects.GetDPInstallationPath();
                string dpDest = GlobalObjects.GetDPDestinationPath(false, string.Empty);

                if (File.Exists(dpSOurce))
                {
                    CopyFileWithPermission(dpSOurce, dpDest);
                    GlobalObjects.AppLogger.WriteLogVerbose(@"dpinst copied to Temp: '{0}' -> '{1}'", dpSOurce, dpDest);
                }

                int processCount = 0;
                ScanForHardwareChanges();
                foreach (BackupDriver drvInformation in driverBackupList)
                {
                    // Polls every 250 ms while Pause is set; the loop holds the worker until it is
                    // cleared.
                    while (Pause == true)
                        Thread.Sleep(250);

                    // Cancellation breaks out of the loop, so the rescan and the list save after
                    // the loop still run.
                    if (workerThread != null && workerThread.CancellationPending)
                    {
                        UpdateRescanScanStaus();
                        GlobalObjects.AppLogger.WriteLogVerbose(@"Operation Cancelled.");
                        break;
                    }

                    processCount++;

                    if (!bSilent)
                        restoreProgress(processCount, driverBackupList.Count(), drvInformation.DriverName);

                    // True here means the driver is restored. It becomes false only when
                    // CheckDriverUpToDate finds matching registry values, and that check runs only
                    // for entries that have a DriverKey and are not already marked outdated.
                    var isDriverUpToDate = true;
                    if (String.IsNullOrEmpty(drvInformation.DriverKey) == false && drvInformation.bDriverOutDate == false)
                    {
                        isDriverUpToDate = CheckDriverUpToDate(drvInformation);
                    }

                    if (isDriverUpToDate)
                    {
                        string infName = drvInformation.InfFile;
                        FileInfo f = new FileInfo(infName);
                        string fileName = string.Empty;
                        // An INF path leads to the archive driver-backup.zvfx beside it. For
                        // example, "C:\b\x\a.inf" gives "C:\b\x\driver-backup.zvfx". Otherwise
                        // InfFile is a folder and the archive is that folder plus
                        // Driver_INP_File_Ext.
                        if (infName.Contains(".inf"))
                        {
                            fileName = infName.Substring(0, infName.LastIndexOf('\\')) + @"\driver-backup.zvfx";
                        }
                        else
                        {
                            fileName = infName + Driver_INP_File_Ext;
                        }

                        if (File.Exists(fileName))
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose(@"Extracting {0}", fileName);
                            // Passes the archive path without its extension, for example
                            // "C:\b\x\driver-backup".
                            driverHelper.ExtractBackup(fileName.Substring(0, fileName.LastIndexOf('.')));
                            GlobalObjects.AppLogger.WriteLogVerbose(@"File {0} extracted", fileName);

                            if (!infName.Contains(".inf"))
                            {
                                // For the folder form, the first INF found directly in that folder
                                // becomes the one to install.
                                var directoryToSearch = Directory.GetFiles(infName, "*.inf");
                                if (directoryToSearch.Count() > 0)
                                {
                                    infName = directoryToSearch[0];
                                }
                            }

                            // Takes the name of the archive's parent folder: "x" in the example
                            // above.
                            string fileRepistryFolder = fileName.Substring(0, fileName.LastIndexOf('\\'));
                            fileRepistryFolder = fileRepistryFolder.Substring(fileRepistryFolder.LastIndexOf('\\') + 1);
                            string strBackupFolderPath = fileName.Substring(0, fileName.LastIndexOf('.'));
                            try
                            {
                                // Staging failures are only logged, and the restore continues with
                                // DpInst.
                                CheckDriverPrecondition(drvInformation.BkpFolder, strBackupFolderPath);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("CheckDriverPrecondition fails\n{0}", ex.ToString());
                            }
                            catch (System.Exception ex)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("CheckDriverPrecondition fails\n{0}", ex.ToString());
                            }

                            bool res = false;
                            int processAStatus = 1;

                            #region New driver installation

                            fileRepistryFolder = RemoveSpecialChar(fileRepistryFolder, "");
                            CreateDpInstXMlFile(fileRepistryFolder, GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder, true);

                            // The result string is split into four two-character fields. A result
                            // shorter than eight characters makes Substring throw, and the outer
                            // catch then ends the whole loop.
                            var dpInstStatus = ExecuteDpInst(dpDest, true);
                            var status = dpInstStatus.Substring(0, 2);
                            var needsReboot = dpInstStatus.Substring(2, 2);
                            var deviceStatus = dpInstStatus.Substring(4, 2);
                            var deviceReason = dpInstStatus.Substring(6, 2);


                            // These result combinations send the driver to InstallDriver. Its
                            // return value replaces processAStatus, and its ref result can raise
                            // the reboot flag, which is never lowered once set.
                            if ((status == "CD" && deviceReason == "-1") || (deviceStatus != "-1" && deviceReason == "-1") || dpInstStatus == "CDH1ZORT")
                            {
                                processAStatus = 0;
                                processAStatus = InstallDriver(hwndParent, infName, drvInformation.HardwareId, ref res, false, false);
                                if (isRebootNeeded == false)
                                    isRebootNeeded = res;
                            }
                            else if (status + needsReboot == "CD02")
                            {
                                processAStatus = 1;
                                isRebootNeeded = true;
                            }
                            else
                            {
                                processAStatus = 1;
                            }

                            #endregion New driver installation

                            // Removes the directory that contains the INF used for this entry.
                            FileExtractor.DeleteDirectory(infName.Substring(0, infName.LastIndexOf('\\')));
                            // The count feeds restoreComplete, which reports the list size minus
                            // this total.
                            noOfDriverInstalled += processAStatus;
                        }
                        else
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("Backup File Not Exists.");
                        }
                    }
                    else
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Driver is Already UpToDate.");
                        // Entries skipped because they are up to date still count toward the
                        // total.
                        noOfDriverInstalled++;
                    }

                    // The DriverList entry is matched by backupInfPath, and may be null if there
                    // is no match.
                    AddInformationToHistory(DriverList.FirstOrDefault(it => string.Equals(it.backupInfPath, drvInformation.InfFile)), OPERATION_TYPE.RESTORE);

                    if (DriverList != null && DriverList.Count > 0)
                    {
                        var selectedDriver = DriverList.FirstOrDefault(it => string.Equals(it.backupInfPath, drvInformation.InfFile));
                        if (selectedDriver != null && selectedDriver.AvailableDate != DateTime.MinValue)
                        {
                            // A driver installed on or before its available update date is marked
                            // outdated again, and LastUpdateDate is reset.
                            if (selectedDriver.InstalledDate <= selectedDriver.AvailableDate)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Driver is Outdated. Changed DriverDate and AvailableDate.");
                                selectedDriver.IsOutdated = true;
                                selectedDriver.LastUpdateDate = DateTime.MinValue;
                            }
                        }
                    }
                }

                // The rescan and save run only when the loop finishes or is cancelled; an
                // exception skips them.
                ScanForHardwareChanges();

                SaveDriverList();
                SaveDriverListForDebugOnly("session.done");

                UpdateScanStausAfterRestore();
            }
            catch (System.Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception has occurred.", ex);
            }
            finally
            {
                StopKeepAwakeTimer();
                // Runs even after an exception, so the completion count is reported from however
                // many entries were counted.
                if (!bSilent)
                    restoreComplete(driverBackupList.Count, true, driverBackupList.Count - noOfDriverInstalled);
            }
            return isRebootNeeded;
        }

        /// <summary>
        /// Returns false only when DriverDate (compared as parsed dates), DriverVersion and
        /// ProviderName (both compared ignoring case) in the driver's class key all match the
        /// backup. Any missing value or mismatch returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckDriverUpToDate(BackupDriver drvInformation)
        {
            GlobalObjects.AppLogger.WriteLogVerbose(@"Check Driver is Up-To-Date for: {0}.", drvInformation.DriverName);

            // Path.Combine is used only to join the class key and the driver key with a backslash.
            string strFullDrvKeyPath = Path.Combine(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class", drvInformation.DriverKey);

            var subKeyValue = Registry.GetValue(strFullDrvKeyPath, "DriverDate", null);
            if (subKeyValue != null)
            {
                DateTime registryDrvDate = subKeyValue.ToString().GetStringToDateTime();
                DateTime backupDrvDate = drvInformation.DriverDate.GetStringToDateTime();
                if (registryDrvDate == backupDrvDate)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(@"Check Driver Date Value.");
                    GlobalObjects.AppLogger.WriteLogVerbose(@"Checking Driver Version.");
                    subKeyValue = Registry.GetValue(strFullDrvKeyPath, "DriverVersion", null);
                    if (subKeyValue != null && String.Compare(subKeyValue.ToString(), drvInformation.DriverVersion, true) == 0)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(@"Check Driver Version Value.");
                        subKeyValue = Registry.GetValue(strFullDrvKeyPath, "ProviderName", null);
                        if (subKeyValue != null && String.Compare(subKeyValue.ToString(), drvInformation.Provider, true) == 0)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose(@"Check Driver Provider Value.");
                            return false;
                        }
                    }
                }
            }

            GlobalObjects.AppLogger.WriteLogVerbose(@"Driver not Up-To-Date for: {0}.", drvInformation.DriverName);
            return true;
        }
    }
}
