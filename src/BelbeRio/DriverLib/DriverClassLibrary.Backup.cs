/*
 * Backs up a chosen list of installed drivers, one at a time, into a folder named for the current
 * minute under the configured backup directory. For each driver it refreshes INF details through
 * GetDriverInformation and builds a BackupDriver record. It then copies the driver with
 * BackupDriver(...), compresses the copy into a single file and stores that file's path on the
 * matching DriverList entry. Progress goes through backupProgress, or through
 * driverInstallProgress with backup stages in silent mode. After the loop the records are merged
 * into Driver.xml in that folder, an empty folder is removed, and outside silent mode
 * backupComplete reports the totals.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using BelbeRio.Base;
using BelbeRio.DriverLib.Helper;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.ComponentModel.Design;
using System.Linq;
using SystemFile = System.IO.FileInfo;
using Newtonsoft.Json;
using System.Security.Permissions;
using BelbeRio.DriverLib.InfParser;

namespace BelbeRio.DriverLib
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Per-driver errors are caught inside the loop so one bad driver does not stop the rest;
        /// anything escaping is logged by the outer catch and never reaches the caller.
        /// workerThread may be null, in which case cancellation is never checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BackupSelectedDrivers(ref BackgroundWorker workerThread, List<DriverInformation> driverInformationList, bool bSilentBackup = false)
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("Entering BackupSelectedDrivers driverInformationList.Select(x => x.DriverId).ToArray(). Data [{0}]", string.Join(",", driverInformationList.Select(x => x.DriverId.ToString()).ToArray()));
                Backup backup = new Backup();
                // The name has minute resolution, so two runs in the same minute share one folder;
                // the Driver.xml merge after the loop keeps the earlier run's entries in that
                // case.
                backup.BackupDate = DateTime.Now.ToString("yyyy_MM_dd_HH_mm");

                String strDriverPath = System.IO.Path.Combine(GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder, backup.BackupDate);
                string strBackupDrvRepositoryPath = System.Windows.Forms.Application.StartupPath;
                // Builds StartupPath\Repository\Driver\ followed by strDrvRpositoryPathExeNme;
                // this path is only used if it exists as a file, as checked below.
                strBackupDrvRepositoryPath = System.IO.Path.Combine(strBackupDrvRepositoryPath, System.IO.Path.Combine("Repository", "Driver"), strDrvRpositoryPathExeNme);

                // Starts at 1 and is post-incremented once per driver that passes the pause and
                // cancel checks, so after the loop driverCountCounter - 1 is the number of drivers
                // processed.
                int driverCountCounter = 1;
                // Counts drivers that produced no backup or threw; each driver is counted at most
                // once.
                int nFailureDriverCount = 0;
                for (int i = 0; i < driverInformationList.Count; i++)
                {
                    DriverInformation driverInformation = driverInformationList[i];
                    bool bDelete = false;
                    String strBackupTempPath = string.Empty;
                    try
                    {
                        // Blocks in 250 ms steps while Pause is set; cancellation is not checked
                        // until the pause ends.
                        while (this.Pause)
                            System.Threading.Thread.Sleep(250);
                        if (null != workerThread)
                        {
                            if (workerThread.CancellationPending)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Backup thread cancelation pending. Breaking backup process. Exiting.");
                                break;
                            }
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose("Starting operation DriverID, DriverName,IntallId [{0}] [{1}] [{2}]", driverInformation.DriverId, driverInformation.DriverName, driverInformation.InstallId);
                        // Post-increment means the first driver is reported as 1. Silent mode
                        // reports against totalOutDatedDriverCnt instead of this list's size.
                        if (!bSilentBackup)
                            backupProgress(driverCountCounter++, driverInformationList.Count(), driverInformation.DriverName);
                        else
                            driverInstallProgress(driverCountCounter++, totalOutDatedDriverCnt, driverInformation.DriverName, INSTALL_STAGES.BACKUP_PROGRESS, INSTALL_TYPE.DRIVER,
                                                0, driverInformation.DriverId, 0, 0, 0, 0);
                        if (!string.IsNullOrEmpty(driverInformation.ClassGUID))
                        {
                            #region "Get INF information "
                            DriverInformation driverInfo = GetDriverInformation(driverInformation.ClassGUID, driverInformation.DriverId, driverInformation.IsConnected);
                            // The fresh details are adopted only when an INF was found and the
                            // device name matches case-insensitively, so a different device
                            // returned for the same id does not overwrite the caller's data.
                            // DriverKey and IsConnected always keep their incoming values.
                            if (!string.IsNullOrEmpty(driverInfo.InstalledInf) && string.Compare(driverInformation.DriverName, driverInfo.DriverName, true) == 0)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Validatated inf info for driverid {0} with the device manager info", driverInformation.DriverId);
                                GlobalObjects.AppLogger.WriteLogVerbose("Old Inf Info DriverInfId {0}, InstalledInf {1}, DriverKey {2}, IsConnected {3}, DriverName {4}, ClassGUID {5}",
                                                                        driverInformation.DriverId, driverInformation.InstalledInf, driverInformation.DriverKey, driverInformation.IsConnected,
                                                                        driverInformation.DriverName, driverInformation.ClassGUID);
                                driverInformation.InstalledInf = driverInfo.InstalledInf;
                                driverInformation.InstalledInfSection = driverInfo.InstalledInfSection;
                                driverInformation.InstalledDate = driverInfo.InstalledDate;
                                driverInformation.InstalledVersion = driverInfo.InstalledVersion;
                                driverInformation.InstalledPublisher = driverInfo.InstalledPublisher;
                                driverInformation.HardwareIds = driverInfo.HardwareIds;
                                driverInformation.CompatibleIds = driverInfo.CompatibleIds;
                                GlobalObjects.AppLogger.WriteLogVerbose("New Inf Info DriverInfId {0}, InstalledInf {1}, DriverKey {2}, IsConnected {3}, DriverName {4}, ClassGUID {5}",
                                                                        driverInfo.DriverId, driverInfo.InstalledInf, driverInfo.DriverKey, driverInfo.IsConnected,
                                                                        driverInfo.DriverName, driverInfo.ClassGUID);
                                GlobalObjects.AppLogger.WriteLogVerbose("Validateting with device manger for DriverID {0}", driverInformation.DriverId);
                            }
                            else
                                GlobalObjects.AppLogger.WriteLogVerbose("Validatated inf info for driverid {0} with the device manager info .. Not present", driverInformation.DriverId);
                            #endregion "Get INF information "
                        }
                        else
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("Unable to find ClassGuid for DriverId [{0}]", driverInformation.DriverId);
                        }

                        GlobalObjects.AppLogger.WriteLogVerbose("Creating BackupDriver Object DriverId [{0}]", driverInformation.DriverId);
                        BackupDriver backupDriver = new BackupDriver();
                        backupDriver.DriverName = driverInformation.DriverName;
                        backupDriver.CatgryDesc = driverInformation.CategoryName;
                        backupDriver.Provider = driverInformation.InstalledPublisher;
                        // Uses the first hardware id, falls back to the first compatible id, and
                        // otherwise leaves HardwareId unset. Both lists must be non-null here.
                        if (driverInformation.HardwareIds.Count > 0)
                            backupDriver.HardwareId = driverInformation.HardwareIds[0].ToString();
                        if (string.IsNullOrEmpty(backupDriver.HardwareId) && driverInformation.CompatibleIds.Count > 0)
                            backupDriver.HardwareId = driverInformation.CompatibleIds[0].ToString();
                        backupDriver.DriverDate = driverInformation.InstalledDate.ToString(GlobalObjects.oCultureInfo);
                        backupDriver.DriverVersion = driverInformation.InstalledVersion;
                        backupDriver.ClassGUID = driverInformation.ClassGUID;
                        backupDriver.Index = driverInformation.IconIndex;
                        backupDriver.DriverKey = driverInformation.DriverKey;
                        backupDriver.InstId = driverInformation.InstallId;

                        string strRepositoryPath = string.Empty;
                        // The repository lookup only runs on Windows NT 6.x or later and only when
                        // the file at strBackupDrvRepositoryPath exists. Otherwise
                        // strRepositoryPath stays empty and BkpFolder is blank.
                        if (Environment.OSVersion.Version.Major >= 6 && File.Exists(strBackupDrvRepositoryPath))
                        {
                            strRepositoryPath = GetFileRepositoryPath(strBackupDrvRepositoryPath, driverInformation.InstalledInf);
                        }

                        if (!string.IsNullOrEmpty(strRepositoryPath))
                        {
                            // Takes the name of the folder that directly contains the file, e.g.
                            // C:\A\B\x.inf gives C:\A\B and then B. A path without a backslash
                            // makes Substring throw, which the per-driver catch counts as a
                            // failure.
                            string strFolderPath = strRepositoryPath.Substring(0, strRepositoryPath.LastIndexOf(@"\"));
                            backupDriver.BkpFolder = strFolderPath.Substring(strFolderPath.LastIndexOf(@"\") + 1);
                        }
                        else
                        {
                            backupDriver.BkpFolder = string.Empty;
                        }

                        GlobalObjects.AppLogger.WriteLogVerbose("Validating if can be backed for DriverId {0}, driverInformation.InstalledInf {1}, driverInformation.DriverKey {2}, driverInformation.IsConnected {3}, driverInformation.nodeStatus {4}",
                            driverInformation.DriverId, driverInformation.InstalledInf, driverInformation.DriverKey, driverInformation.IsConnected, driverInformation.nodeStatus);
                        // A backup is only attempted for a driver with a known INF whose key and
                        // node status pass IsValidDriverKeyAndNodeStatus. Otherwise
                        // strBackupTempPath stays empty and the driver counts as failed below.
                        if (!string.IsNullOrEmpty(driverInformation.InstalledInf) &&
                            IsValidDriverKeyAndNodeStatus(driverInformation.DriverKey, driverInformation.IsConnected, driverInformation.nodeStatus))
                        {
                            // BackupDriver returns the folder holding the uncompressed copy, or an
                            // empty string when nothing was backed up.
                            strBackupTempPath = BackupDriver(driverInformation, strDriverPath, driverInformationList.Count(), strRepositoryPath);
                        }
                        if (!string.IsNullOrEmpty(strBackupTempPath))
                        {
                            // Records which mode produced the entry: true for silent backups,
                            // false for user-started ones.
                            if (bSilentBackup)
                                backupDriver.bDriverOutDate = true;
                            else
                                backupDriver.bDriverOutDate = false;

                            GlobalObjects.AppLogger.WriteLogVerbose("Backup Done DriverId {0},  strBackupTempPath {1}", driverInformation.DriverId, strBackupTempPath);

                            // Trailing backslashes are trimmed so the extension attaches to the
                            // folder name, e.g. ...\Net Adapter\ becomes ...\Net Adapter plus
                            // Driver_INP_File_Ext. If that file already exists, a space and a new
                            // GUID are inserted before the extension so the older file is not
                            // overwritten.
                            string backuppath = strBackupTempPath.TrimEnd(new char[] { '\\' }) + Driver_INP_File_Ext;
                            if (System.IO.File.Exists(backuppath))
                                backuppath = strBackupTempPath.TrimEnd(new char[] { '\\' }) + " " + System.Guid.NewGuid() + Driver_INP_File_Ext;

                            driverHelper.CompressBackup(strBackupTempPath, backuppath);

                            GlobalObjects.AppLogger.WriteLogVerbose("Compression Done DriverId {0}, backuppath {1}", driverInformation.DriverId, backuppath); 
                            // InfFile keeps the archive path without its extension, including any
                            // GUID suffix.
                            backupDriver.InfFile = Path.ChangeExtension(backuppath, null);
                            backup.Drivers.Add(backupDriver);
                        }
                        else
                        {
                            nFailureDriverCount++;
                            bDelete = true;
                        }
                        // Assumes DriverList holds an entry matching InstallId, DriverId and
                        // DriverName. When none matches, FirstOrDefault yields null, the next line
                        // throws, and the catch handles it as a failure.
                        var backupDriverInformation = DriverList.Where(driverObj => driverObj.InstallId == driverInformation.InstallId && driverObj.DriverId == driverInformation.DriverId && driverObj.DriverName == driverInformation.DriverName).FirstOrDefault();
                        backupDriverInformation.backupInfPath = backupDriver.InfFile;
                    }
                    catch (Exception exc)
                    {
                       GlobalObjects.AppLogger.LogException(string.Format("Error in BackupSelectedDrivers() for driver id {0} ",driverInformation.DriverId), exc);
                       // Guards against counting a driver twice when the failure branch above
                       // already set bDelete.
                       if (!bDelete)
                       {
                           nFailureDriverCount++;
                           bDelete = true;
                       }
                    }
                    finally
                    {
                        if (bDelete)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("Error in BackupSelectedDrivers() for driver id {0} ", driverInformation.DriverId);
                            // Recomputes a folder path under strDriverPath from the cleaned driver
                            // name, with dots and colons replaced by spaces, so any leftover
                            // folder of that name is deleted below.
                            string strDriverName = RemoveSpecialChar(driverInformation.DriverName, driverInformation.DriverId.ToString());
                            strBackupTempPath = Path.Combine(strDriverPath, strDriverName.Replace(".", " "));
                            strBackupTempPath = strBackupTempPath.Replace(":", " ");

                            // driverCountCounter was already incremented, so driverCountCounter -
                            // 1 is the same index this driver was reported with at the start.
                            if (bSilentBackup)
                                driverInstallProgress(driverCountCounter - 1, totalOutDatedDriverCnt, driverInformation.DriverName, INSTALL_STAGES.BACKUP_FAILURE, INSTALL_TYPE.DRIVER,
                                               0, driverInformation.DriverId, 0, 0, 0, 0);
                        }
                        else
                        {
                            // Reached whenever bDelete stayed false; the driver is written to
                            // history as a backup.
                            GlobalObjects.AppLogger.WriteLogVerbose("Backup Succeeded for InstallId {0} , Adding information to History", driverInformation.DriverId);
                            AddInformationToHistory(driverInformation, OPERATION_TYPE.BACKUP);
                            #region "Load Stage Interceptor"
                            if (bSilentBackup)
                                driverInstallProgress(driverCountCounter - 1, totalOutDatedDriverCnt, driverInformation.DriverName, INSTALL_STAGES.BACKUP_SUCCESS, INSTALL_TYPE.DRIVER,
                                               0, driverInformation.DriverId, 0, 0, 0, 0);
                            #endregion "Load Stage Interceptor"
                        }
                        // On success this removes the uncompressed copy, which now lives in the
                        // compressed file. On failure it removes the recomputed folder if present.
                        if (Directory.Exists(strBackupTempPath))
                            FileExtractor.DeleteDirectory(strBackupTempPath);
                    }
                    GlobalObjects.AppLogger.WriteLogVerbose("End of operation driverInfId {0}. Doing Same process for next driver{1}", driverInformation.DriverId, Environment.NewLine);
                }
                // Driver.xml is written only if at least one processed driver succeeded, e.g. 3
                // processed with 1 failure gives 3 > 1, while 3 processed with 3 failures gives 3
                // > 3, which is false.
                if (driverCountCounter - 1 > nFailureDriverCount)
                {
                    try
                    {
                        string strBackupXmlPath = System.IO.Path.Combine(strDriverPath, "Driver.xml");
                        // Entries from an existing Driver.xml go first, so records from an earlier
                        // run in the same minute stay ahead of this run's.
                        if (System.IO.File.Exists(strBackupXmlPath))
                            backup.Drivers.InsertRange(0, InfFileParser.XmlDeSerialize<Backup>(strBackupXmlPath).Drivers);
                        // The folder is not created here, so if no earlier step made it, no XML is
                        // written.
                        if (System.IO.Directory.Exists(strDriverPath))
                            System.IO.File.WriteAllText(strBackupXmlPath, InfFileParser.XmlSerialize(backup));
                    }
                    catch (Exception ex)
                    {
                       // A failed XML write does not undo the compressed backups already on disk.
                       GlobalObjects.AppLogger.LogException("Backup error while creating driver backup xml file. Ignoring ",ex);
                    }
                }
                // Directory.GetFiles only looks at the top level, so a folder holding only
                // subfolders still counts as empty and is deleted.
                if (Directory.Exists(strDriverPath) && Directory.GetFiles(strDriverPath).Length == 0)
                    FileExtractor.DeleteDirectory(strDriverPath);
                if (!bSilentBackup)
                {
                    // Cancellation is read again here so the completion report can tell a
                    // cancelled run from a finished one.
                    bool bBackupCancel = false;
                    if (null != workerThread)
                    {
                        if (workerThread.CancellationPending)
                            bBackupCancel = true;
                    }
                    // Reports the list size, the backup folder, the failure count, the number
                    // processed and the cancel flag. Silent mode gets no completion callback.
                    backupComplete(driverInformationList.Count, strDriverPath, nFailureDriverCount, driverCountCounter - 1, bBackupCancel);
                }
                GlobalObjects.AppLogger.WriteLogVerbose("Existing BackupSelectedDrivers");
            }
            catch (Exception exc)
            {
                // If an exception reaches here, backupComplete is skipped and the caller gets no
                // completion report.
                GlobalObjects.AppLogger.LogException("Error in BackupSelectedDrivers()", exc);
            }
        }
    }
}
