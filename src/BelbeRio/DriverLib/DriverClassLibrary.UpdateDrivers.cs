/*
 * Downloads, checks and installs a requested set of driver and game component packages, reporting
 * stages through OnDownloadInstallProgress and polling pause and stop flags between items.
 * UpdateDrivers joins the requested ids with DriverList and ComponentList. It fills each package
 * from a valid local file, a sibling with the same hash, a cached archive or a fresh download. It
 * then backs up drivers, may create a restore point, and reads catalogs to set each driver's trust
 * flag. Drivers install trusted-first through ExecuteDpInst with InstallDriver as fallback, and
 * components through ExecuteComponentInst. Results go back into the shared lists, are saved, and
 * are reported through InstallationComplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Runtime.Remoting;
using System.Data;
using System.IO;
using System.Security.Permissions;
using System.Data.Sql;
using BelbeRio.Base;
using BelbeRio.Upgrader;
using BelbeRio.Settings;
using BelbeRio.Utility;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.Security.Policy;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace BelbeRio.DriverLib
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Runs the whole pass on the calling thread. Its busy waits on PauseInstall and
        /// InstallUntrustedConfirmed depend on another thread changing those fields. Returns true
        /// only when the pass reaches its end, which includes a stop requested during the install
        /// loops. It returns false for a stop requested earlier, when nothing could be downloaded,
        /// or after an exception. workerThread is only copied into the backgroundWorker field, so
        /// later assignments of null to that field leave the caller's variable unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateDrivers(IntPtr hwndParent, List<int> driverIds, List<int> componentsIds, ref BackgroundWorker workerThread)
        {
            // Set when the user stops during verification or installation, or when an untrusted
            // driver fails to install. It is passed to InstallationComplete in the same argument
            // slot where the cancel paths pass true. The later stop checks also accept it, so they
            // keep working after backgroundWorker has been set to null.
            bool driversUpdated = false;

            // Only ever switched from false to true: either by InstallDriver's bSkipRetry output
            // in the fallback path, or by an ExecuteDpInst error field of 02 or 03. Its final
            // value goes to InstallationComplete.
            bool rebootRequired = false;

            // Working folder for this pass. It is replaced by a product-named folder under the
            // temp path if copying the DP file is refused. Whichever value it ends with is passed
            // to CreateDpInstXMlFile and is the folder deleted during cleanup.
            string strInstallPath;
            string strDpInstXMLDrvLocalPath;
            string strDPDestinationPath;

            List<DriverUpdate> driverUpdates;
            List<ComponentUpdate> componentUpdates;

            try
            {
                // The keep-awake timer started here is stopped in the finally block, which runs on
                // every exit, including the early cancel returns.
                OnInstallStarted();

                StartKeepAwakeTimer();

                ScanStatus lastScanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();

                // A missing scan status, or one whose UpdateDate is null or DateTime.MinValue, is
                // treated as the first update. In that case firstUpdate is set, the summary text
                // is rebuilt from the hardware details, and the application log is pointed at the
                // install log path.
                if ((lastScanStatus == null) || (lastScanStatus.UpdateDate == null) || (lastScanStatus.UpdateDate == DateTime.MinValue))
                {
                    firstUpdate = true;
                    strInstallSummary = Environment.NewLine + "Driver Installation Summary" + Environment.NewLine;
                    strInstallSummary = strInstallSummary + "IMPORTANT  NOTE:  First driver information installation updates only driver information in the database." + Environment.NewLine + Environment.NewLine;
                    strInstallSummary = strInstallSummary + StringLoader.GetString("Computer") + "    :  " + GlobalObjects.oHardwareDetails.ComputerName + Environment.NewLine;
                    strInstallSummary = strInstallSummary + "Windows Installed    :  " + GlobalObjects.oHardwareDetails.OS + Environment.NewLine;
                    strInstallSummary = strInstallSummary + "Processor   :  " + GlobalObjects.oHardwareDetails.processorDetails.ProcessorName + Environment.NewLine;
                    strInstallSummary = strInstallSummary + StringLoader.GetString("Memory") + "    :  " + GlobalObjects.oHardwareDetails.PhysicalMemory + Environment.NewLine + Environment.NewLine;
                    strInstallSummary = strInstallSummary + "Driver and Game Component Installed" + Environment.NewLine;
                    strInstallSummary = strInstallSummary + "IMPORTANT  NOTE:  First driver information installation updates only driver information in the database." + Environment.NewLine + Environment.NewLine;
                    GlobalObjects.AppLogger.SetLogPath(GlobalObjects.GetInstallLogPath());
                }

                // Only the driver ids are written by this message; component ids are not logged
                // here.
                GlobalObjects.AppLogger.WriteLogVerbose("Install drivers/components with Id's : {0}", string.Join(",", driverIds.Select(c => c.ToString()).ToArray()));

                // Per-pass state reset: the untrusted-driver question must be answered again, the
                // retry count restarts, and the text collected for the restore log starts empty.
                InstallUntrustedConfirmed = false;
                InstallUntrustedDrivers = false;
                retry = 0;

                strLogDetails = string.Empty;

                // These totals are counts of requested ids and serve as denominators for
                // percentages: the third driver of eight reports (3 * 100) / 8 = 37 by integer
                // division. A zero count never reaches those divisions, because an empty id list
                // yields an empty join and the dividing loops are skipped.
                totalOutDatedDriverCnt = driverIds.Count;

                totalOutDatedCompnentCnt = componentsIds.Count;

                // Stored in a field so the stop checks below can test it. Every stop path later
                // sets this field to null, and the stop checks are only honoured while it is set
                // or while driversUpdated is true.
                backgroundWorker = workerThread;

                // The first progress report carries only the requested driver count and the
                // CONNECT_TO_SERVER stage, before any path or list work is done.
                OnDownloadInstallProgress(0, driverIds.Count, "", INSTALL_STAGES.CONNECT_TO_SERVER, INSTALL_TYPE.DRIVER, 0, -1, 0L, 0L, 0, 0);

                strInstallPath = GlobalObjects.GetInstallTempPath();

                strDpInstXMLDrvLocalPath = GlobalObjects.GetDPInstallationPath();
                strDPDestinationPath = GlobalObjects.GetDPDestinationPath(true, strInstallPath);

                // The DP file is copied into the destination derived from the working folder only
                // if it exists at its installation path; if it is absent nothing is copied and the
                // pass continues.
                if (File.Exists(strDpInstXMLDrvLocalPath))
                {
                    try
                    {
                        CopyFileWithPermission(strDpInstXMLDrvLocalPath, strDPDestinationPath);
                        GlobalObjects.AppLogger.WriteLogVerbose("Copy DP file - Source {0} Destination {1}", strDpInstXMLDrvLocalPath, strDPDestinationPath);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        // If the copy is refused, the working folder moves to a product-named
                        // folder under Path.GetTempPath and the copy is retried there. A second
                        // failure is not caught here and ends in the outer catch, as do other
                        // exception types from the first copy.
                        GlobalObjects.AppLogger.LogException("DriverClassLibrary.UpdateDrivers() ", ex);
                        strInstallPath = Path.Combine(Path.GetTempPath(), GlobalObjects.GetProductName());
                        strDPDestinationPath = GlobalObjects.GetDPDestinationPath(true, strInstallPath);

                        if (File.Exists(strDpInstXMLDrvLocalPath))
                        {
                            CopyFileWithPermission(strDpInstXMLDrvLocalPath, strDPDestinationPath);
                            GlobalObjects.AppLogger.WriteLogVerbose("Copy DP file - Source {0} Destination {1}", strDpInstXMLDrvLocalPath, strDPDestinationPath);
                        }
                    }
                }

                UpdateAmazonDriverUrls();

                // store each driverid in List
                GlobalObjects.AppLogger.WriteLogVerbose("Creating driver upate object...");

                // Inner join of requested ids with DriverList. Ids without a matching entry are
                // dropped without notice. An id that matches several entries, or appears several
                // times in driverIds, produces several DriverUpdate objects with the same
                // DriverId, which the renaming step in the download loop separates.
                driverUpdates = (from id in driverIds
                                 join drv in DriverList on id equals drv.DriverId
                                 select new DriverUpdate(id, drv)).ToList<DriverUpdate>();
                GlobalObjects.AppLogger.WriteLogVerbose("Created {0} driver upate object...", driverUpdates.Count);

                GlobalObjects.AppLogger.WriteLogVerbose("Creating component upate object...");

                // Same inner join for components, keyed by Id: unmatched ids are dropped and
                // repeated matches produce several ComponentUpdate objects.
                componentUpdates = (from id in componentsIds
                                    join cmp in ComponentList on id equals cmp.Id
                                    select new ComponentUpdate(id, cmp)).ToList<ComponentUpdate>();

                GlobalObjects.AppLogger.WriteLogVerbose("Created {0} component upate object...", componentUpdates.Count);

                // A new DownloadManager is created for each pass, and its events are bound to this
                // class's handlers before any download starts. The progress and completed handlers
                // are detached again after both download loops.
                fileDownloader = new DownloadManager();
                fileDownloader.DownloadProgress += new DownloadManager.delDownloadProgress(fileDownloader_DownloadProgress);
                fileDownloader.DownloadCompleted += new DownloadManager.delDownloadCompleted(fileDownloader_DownloadCompleted);
                fileDownloader.DownloadRetry += new DownloadManager.delDownloadRetry(fileDownloader_DownloadRetry);

                // download driver updates
                if (driverUpdates.Count > 0)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Starting driver download...");

                    // create destination folder if it does not exists
                    if (!Directory.Exists(GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder))
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Creating folder to store the driver installation files {0} if it's not exists ", GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder);

                        GlobalObjects.AppLogger.WriteLogVerbose("downloadFailedDrivers = driverIds");

                        Directory.CreateDirectory(GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder);
                    }

                    // Snapshot of previously cached archives: each file under the download folder
                    // whose name matches *.?ip and whose full path contains DRV_ or CMP_, paired
                    // with its bare file name. It is taken once before the loop, so packages
                    // fetched during this loop are not in it. A later item with the same MD5 finds
                    // those through the sibling search instead.
                    List<KeyValuePair<string, string>> zipFiles = Directory.GetFiles(GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder, "*.?ip", SearchOption.AllDirectories).Where(f => f.IndexOf("DRV_") >= 0 || f.IndexOf("CMP_") >= 0).Select(f => new KeyValuePair<string, string>(f, new FileInfo(f).Name)).ToList();

                    GlobalObjects.AppLogger.WriteLogVerbose("Retrieved package list using {0}");

                    // counter numbers items from 1 for progress reports. bIsComponentInstalling
                    // records which kind of item is being downloaded: false here, true in the
                    // component loop.
                    counter = 1;

                    bIsComponentInstalling = false;

                    GlobalObjects.AppLogger.WriteLogVerbose("Iterating drivers one by one...");

                    foreach (DriverUpdate driverUpdate in driverUpdates)
                    {
                        // The retry count is per item, so each package starts from zero retries.
                        retry = 0;

                        // Renaming runs once per DriverId, on the first update that carries it.
                        // All updates sharing that id get distinct folders by suffixing
                        // InstallerPath, so two entries in folder F become F_1 and F_2. This
                        // happens before LocalSavePath is built, which keeps duplicates from
                        // writing into the same folder.
                        if (driverUpdates.Count(p => p.DriverInfo.DriverId == driverUpdate.DriverInfo.DriverId) > 1 && driverUpdates.First(p => p.DriverInfo.DriverId == driverUpdate.DriverInfo.DriverId) == driverUpdate)
                        {
                            List<DriverUpdate> dupDriverUpdates = driverUpdates.Where(p => p.DriverInfo.DriverId == driverUpdate.DriverInfo.DriverId).ToList();
                            int index = 1;
                            foreach (DriverUpdate du in dupDriverUpdates)
                            {
                                du.InstallerPath = du.InstallerPath + "_" + index.ToString();
                                index++;
                            }
                        }

                        GlobalObjects.AppLogger.WriteLogVerbose("Found Driver : {0}", driverUpdate.DriverInfo.DriverName);

                        // Pause is a polling wait in 250 ms steps. A stop request is only honoured
                        // when a BackgroundWorker was supplied.
                        while (PauseInstall)
                        {
                            Thread.Sleep(250);
                        }

                        // A stop here appends the localized cancel message to the collected text
                        // and writes it all to the restore log as Unicode. It then reports a
                        // cancelled completion with reboot false and returns false before anything
                        // is installed.
                        if ((backgroundWorker != null) && StopInstall)
                        {
                            strLogDetails += DateTime.Now.ToString() + "  :  " + StringLoader.GetString("IQ1000-45") + Environment.NewLine;
                            File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), strLogDetails, Encoding.Unicode);

                            InstallationComplete(driverUpdates, componentUpdates, false, true);
                            backgroundWorker = null;
                            GlobalObjects.AppLogger.WriteLogVerbose("Operation Cancelled By User : {0}", driverUpdate.DriverInfo.DriverName);
                            return false;
                        }

                        try
                        {
                            // The current id and name are kept in fields so that the download
                            // event handlers and the progress calls refer to this driver while its
                            // download runs.
                            curDriverDownloadId = driverUpdate.DriverInfo.DriverId;

                            curDownloadDriverName = driverUpdate.DriverInfo.DriverName;

                            // The save path is InstallerPath plus InstallerName, the same path
                            // later used for backup, catalog extraction and installation. A file
                            // already there is reused only if its MD5 matches the expected hash,
                            // compared case-insensitively. A truncated or empty leftover therefore
                            // fails the check and is fetched again.
                            cUpgrade upgradeInfo = new cUpgrade()
                            {
                                LocalSavePath = Path.Combine(driverUpdate.InstallerPath, driverUpdate.InstallerName),
                                UpgradeUrl = driverUpdate.DriverInfo.Url,
                                Md5Hash = driverUpdate.DriverInfo.Md5
                            };

                            // Create the driver path if not avaialble
                            if (!Directory.Exists(driverUpdate.InstallerPath))
                            {
                                Directory.CreateDirectory(driverUpdate.InstallerPath);
                            }

                            // Check if file exists else download it.
                            // experienced cases where .e exists but there are 0 bytes only.
                            if ((!File.Exists(upgradeInfo.LocalSavePath)) || string.Compare(ControlExtensions.GetMD5Hash(upgradeInfo.LocalSavePath), driverUpdate.DriverInfo.Md5, true) != 0)
                            {
                                // Check if the driver was already downloaded for another language.
                                DriverUpdate existingUpdate = driverUpdates.FirstOrDefault(d => d.DriverInfo.Md5 == driverUpdate.DriverInfo.Md5 && File.Exists(Path.Combine(d.InstallerPath, d.InstallerName)));

                                // Sibling search: the first update in the whole list with the same
                                // MD5 whose package file exists supplies a copy, so one package
                                // can serve several entries. The cached archive list is consulted
                                // only when no sibling is found.
                                string existingFile = existingUpdate == null ? null : Path.Combine(existingUpdate.InstallerPath, existingUpdate.InstallerName);

                                // check if this driver is available in already downloaded package
                                if (existingUpdate == null)
                                {
                                    // A cached archive matches when its file name equals the
                                    // expected MD5 followed by the URL's extension: an expected
                                    // hash abc with a URL ending in .zip looks for abc.zip. With
                                    // no match, FirstOrDefault returns a default pair whose Key is
                                    // null, which the emptiness check below treats as no
                                    // candidate.
                                    KeyValuePair<string, string> existingZipFile = zipFiles.FirstOrDefault(d => d.Value == (driverUpdate.DriverInfo.Md5 + Path.GetExtension(driverUpdate.DriverInfo.Url)));
                                    existingFile = existingZipFile.Key;
                                }

                                if (!string.IsNullOrEmpty(existingFile))
                                {
                                    try
                                    {
                                        // A successful copy counts as downloaded. The continue
                                        // skips the increment at the end of the loop, so counter
                                        // is advanced here to keep the numbering in step.
                                        CopyFileWithPermission(existingFile, upgradeInfo.LocalSavePath);

                                        GlobalObjects.AppLogger.WriteLogVerbose("Using Existing Downlaoded driver  : {0} Copied to : {1}", existingFile, upgradeInfo.LocalSavePath);

                                        driverUpdate.IsPackageDownloaded = true;

                                        OnDownloadInstallProgress(counter, totalOutDatedDriverCnt, curDownloadDriverName, INSTALL_STAGES.ALREADY_DOWNLOADED, INSTALL_TYPE.DRIVER, (counter * 100) / totalOutDatedDriverCnt, curDriverDownloadId, 0L, 0L, 0, 0);

                                        Thread.Sleep(500);

                                        counter++;

                                        continue;
                                    }
                                    catch (Exception copyEx)
                                    {
                                        // A failed copy is only logged, and execution falls
                                        // through to a fresh download of the same package.
                                        GlobalObjects.AppLogger.LogException("Problem in Copying existing downloaded driver : {0} from : {1}.Downloading freshly..", copyEx);
                                    }
                                }

                                GlobalObjects.AppLogger.WriteLogVerbose("Starting to download from : {0}  to : {1}...", upgradeInfo.UpgradeUrl, upgradeInfo.LocalSavePath);

                                // The download result alone sets IsPackageDownloaded. Any status
                                // other than eDownloadStatus.Success leaves the item out of
                                // backup, verification and installation, which all filter on that
                                // flag.
                                eDownloadStatus downloadStatus = fileDownloader.DownloadResumableFileWithRetry(upgradeInfo, true, true, true);

                                driverUpdate.IsPackageDownloaded = downloadStatus == eDownloadStatus.Success;
                            }
                            else
                            {
                                // A valid package is already in place, so it is marked downloaded
                                // and reported as ALREADY_DOWNLOADED. This branch does not
                                // continue, so the shared increment below advances counter.
                                GlobalObjects.AppLogger.WriteLogVerbose("Driver Package already present on hard disk : {0}", upgradeInfo.LocalSavePath);

                                driverUpdate.IsPackageDownloaded = true;

                                OnDownloadInstallProgress(counter, totalOutDatedDriverCnt, curDownloadDriverName, INSTALL_STAGES.ALREADY_DOWNLOADED, INSTALL_TYPE.DRIVER, (counter * 100) / totalOutDatedDriverCnt, curDriverDownloadId, 0L, 0L, 0, 0);

                                Thread.Sleep(500);
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception for one item marks only that item as not downloaded,
                            // and the loop moves on to the next package.
                            driverUpdate.IsPackageDownloaded = false;
                            GlobalObjects.AppLogger.LogException("Error Downloading From Server", ex);
                        }

                        counter++;
                        GlobalObjects.AppLogger.WriteLogVerbose("Completed download of {0}", driverUpdate.DriverInfo.DriverName);
                    }

                    GlobalObjects.AppLogger.WriteLogVerbose("Drivers download completed for : {0}");
                }

                // download component updates
                if (componentUpdates.Count > 0)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Starting driver download...");

                    // create destination folder if it does not exists
                    if (!Directory.Exists(GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder))
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Creating folder to store the driver installation files {0} if it's not exists ", GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder);

                        GlobalObjects.AppLogger.WriteLogVerbose("downloadFailedDrivers = driverIds");

                        Directory.CreateDirectory(GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder);
                    }

                    // Built again from the same folder, so archives that the driver loop above
                    // saved there are included when matching components.
                    List<KeyValuePair<string, string>> zipFiles = Directory.GetFiles(GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder, "*.?ip", SearchOption.AllDirectories).Where(f => f.IndexOf("DRV_") >= 0 || f.IndexOf("CMP_") >= 0).Select(f => new KeyValuePair<string, string>(f, new FileInfo(f).Name)).ToList();

                    GlobalObjects.AppLogger.WriteLogVerbose("Retrieved package list using {0}");

                    counter = 1;

                    // Set before the component downloads start, so the shared state reports
                    // components for the rest of this loop.
                    bIsComponentInstalling = true;

                    GlobalObjects.AppLogger.WriteLogVerbose("Iterating drivers one by one...");

                    foreach (ComponentUpdate componentUpdate in componentUpdates)
                    {
                        retry = 0;

                        // Components that share an Id get _1, _2 and so on appended to
                        // InstallerPath, so their packages are saved in separate folders.
                        if (componentUpdates.Count(p => p.ComponentInfo.Id == componentUpdate.ComponentInfo.Id) > 1)
                        {
                            List<ComponentUpdate> dupDriverUpdates = componentUpdates.Where(p => p.ComponentInfo.Id == componentUpdate.ComponentInfo.Id).ToList();
                            int index = 1;
                            foreach (ComponentUpdate du in dupDriverUpdates)
                            {
                                du.InstallerPath = du.InstallerPath + "_" + index.ToString();
                                index++;
                            }
                        }

                        GlobalObjects.AppLogger.WriteLogVerbose("Found Driver : {0}", componentUpdate.ComponentInfo.DisplayName);

                        while (PauseInstall)
                        {
                            Thread.Sleep(250);
                        }

                        if ((backgroundWorker != null) && StopInstall)
                        {
                            strLogDetails += DateTime.Now.ToString() + "  :  " + StringLoader.GetString("IQ1000-45") + Environment.NewLine;
                            File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), strLogDetails, Encoding.Unicode);

                            InstallationComplete(driverUpdates, componentUpdates, false, true);
                            backgroundWorker = null;
                            GlobalObjects.AppLogger.WriteLogVerbose("Operation Cancelled By User : {0}", componentUpdate.ComponentInfo.DisplayName);
                            return false;
                        }

                        try
                        {
                            // As in the driver loop, the id and name fields point at the component
                            // being fetched while its download runs.
                            curComponentDownloadId = componentUpdate.ComponentInfo.Id;

                            curDownloadComponentName = componentUpdate.ComponentInfo.DisplayName;

                            cUpgrade upgradeInfo = new cUpgrade()
                            {
                                LocalSavePath = Path.Combine(componentUpdate.InstallerPath, componentUpdate.InstallerName),
                                UpgradeUrl = componentUpdate.ComponentInfo.url,
                                Md5Hash = componentUpdate.ComponentInfo.Hash
                            };

                            // Create the driver path if not avaialble
                            if (!Directory.Exists(componentUpdate.InstallerPath))
                            {
                                Directory.CreateDirectory(componentUpdate.InstallerPath);
                            }

                            // Check if file exists else download it.
                            // experienced cases where .e exists but there are 0 bytes only.
                            if ((!File.Exists(upgradeInfo.LocalSavePath)) || string.Compare(ControlExtensions.GetMD5Hash(upgradeInfo.LocalSavePath), componentUpdate.ComponentInfo.Hash, true) != 0)
                            {
                                // Check if the driver was already downloaded for another language.
                                ComponentUpdate existingUpdate = componentUpdates.FirstOrDefault(d => d.ComponentInfo.Hash == componentUpdate.ComponentInfo.Hash && File.Exists(Path.Combine(d.InstallerPath, d.InstallerName)));

                                string existingFile = existingUpdate == null ? null : Path.Combine(existingUpdate.InstallerPath, existingUpdate.InstallerName);

                                // check if this component is available in already downloaded package
                                if (existingUpdate == null)
                                {
                                    KeyValuePair<string, string> existingZipFile = zipFiles.FirstOrDefault(d => d.Value == (componentUpdate.ComponentInfo.Hash + Path.GetExtension(componentUpdate.ComponentInfo.url)));
                                    existingFile = existingZipFile.Key;
                                }

                                if (!string.IsNullOrEmpty(existingFile))
                                {
                                    try
                                    {
                                        CopyFileWithPermission(existingFile, upgradeInfo.LocalSavePath);

                                        GlobalObjects.AppLogger.WriteLogVerbose("Using Existing Downlaoded driver  : {0} Copied to : {1}", existingFile, upgradeInfo.LocalSavePath);

                                        componentUpdate.IsPackageDownloaded = true;

                                        OnDownloadInstallProgress(counter, totalOutDatedCompnentCnt, curDownloadComponentName, INSTALL_STAGES.ALREADY_DOWNLOADED, INSTALL_TYPE.GAME_COMPONENT, (counter * 100) / totalOutDatedCompnentCnt, curComponentDownloadId, 0L, 0L, 0, 0);

                                        Thread.Sleep(500);

                                        counter++;

                                        continue;
                                    }
                                    catch (Exception copyEx)
                                    {
                                        GlobalObjects.AppLogger.LogException("Problem in Copying existing downloaded driver : {0} from : {1}.Downloading freshly..", copyEx);
                                    }
                                }

                                GlobalObjects.AppLogger.WriteLogVerbose("Starting to download from : {0}  to : {1}...", upgradeInfo.UpgradeUrl, upgradeInfo.LocalSavePath);

                                // Same rule as for drivers: only eDownloadStatus.Success marks the
                                // component as downloaded.
                                eDownloadStatus downloadStatus = fileDownloader.DownloadResumableFileWithRetry(upgradeInfo, true, true, true);

                                componentUpdate.IsPackageDownloaded = downloadStatus == eDownloadStatus.Success;
                            }
                            else
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Driver Package already present on hard disk : {0}", upgradeInfo.LocalSavePath);

                                componentUpdate.IsPackageDownloaded = true;

                                OnDownloadInstallProgress(counter, totalOutDatedCompnentCnt, curDownloadComponentName, INSTALL_STAGES.ALREADY_DOWNLOADED, INSTALL_TYPE.GAME_COMPONENT, (counter * 100) / totalOutDatedCompnentCnt, curComponentDownloadId, 0L, 0L, 0, 0);

                                Thread.Sleep(500);
                            }
                        }
                        catch (Exception ex)
                        {
                            componentUpdate.IsPackageDownloaded = false;
                            GlobalObjects.AppLogger.LogException("Error Downloading From Server", ex);
                        }

                        counter++;

                        GlobalObjects.AppLogger.WriteLogVerbose("Completed download of {0}", componentUpdate.ComponentInfo.DisplayName);
                    }

                    GlobalObjects.AppLogger.WriteLogVerbose("Drivers download completed for : {0}");
                }

                // Detach the progress and completed handlers and drop the manager; no downloads
                // take place after this point.
                if (fileDownloader != null)
                {
                    fileDownloader.DownloadProgress -= new DownloadManager.delDownloadProgress(fileDownloader_DownloadProgress);
                    fileDownloader.DownloadCompleted -= new DownloadManager.delDownloadCompleted(fileDownloader_DownloadCompleted);
                    fileDownloader = null;
                }

                while (PauseInstall)
                {
                    Thread.Sleep(250);
                }

                // Stop check between the download and backup stages, with the same pattern: write
                // the restore log, report a cancelled completion, and return false.
                if ((backgroundWorker != null) && StopInstall)
                {
                    strLogDetails += DateTime.Now.ToString() + "  :  " + StringLoader.GetString("IQ1000-45") + Environment.NewLine;
                    File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), strLogDetails, Encoding.Unicode);
                    InstallationComplete(driverUpdates, componentUpdates, false, true);
                    backgroundWorker = null;
                    GlobalObjects.AppLogger.WriteLogVerbose("Operation Cancelled By User");
                    return false;
                }

                // When neither list has a single downloaded package, the pass ends here with
                // InstallationComplete(…, false, false) and returns false, which is not reported
                // as a cancellation. One downloaded item of either kind is enough to continue.
                if (driverUpdates.Count(d => d.IsPackageDownloaded) == 0)
                {
                    if (componentUpdates.Count(c => c.IsPackageDownloaded) == 0)
                    {
                        this.InstallationComplete(driverUpdates, componentUpdates, false, false);
                        return false;
                    }
                }

                // Backup selected updates
                if (driverUpdates.Count > 0)
                {
                    // Backup covers only drivers whose package was downloaded; components are not
                    // backed up. BACKUP_STARTED and BACKUP_FINISHED bracket the call.
                    OnDownloadInstallProgress(0, totalOutDatedDriverCnt, "", INSTALL_STAGES.BACKUP_STARTED, INSTALL_TYPE.DRIVER, 0, 0, 0L, 0L, 0, 0);

                    this.BackupSelectedDrivers(ref backgroundWorker, driverUpdates.Where(d => d.IsPackageDownloaded).Select(d => d.DriverInfo).ToList<DriverInformation>(), true);

                    OnDownloadInstallProgress(0, totalOutDatedDriverCnt, "", INSTALL_STAGES.BACKUP_FINISHED, INSTALL_TYPE.DRIVER, 0, 0, 0L, 0L, 0, 0);
                }

                while (PauseInstall)
                {
                    Thread.Sleep(250);
                }

                if ((backgroundWorker != null) && StopInstall)
                {
                    strLogDetails += DateTime.Now.ToString() + "  :  " + StringLoader.GetString("IQ1000-45") + Environment.NewLine;
                    File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), strLogDetails, Encoding.Unicode);
                    InstallationComplete(driverUpdates, componentUpdates, false, true);
                    backgroundWorker = null;
                    GlobalObjects.AppLogger.WriteLogVerbose("Operation Cancelled By User");
                    return false;
                }

                // Create Restore Point if need
                if (GlobalObjects.GENERAL_SETTINGS.AutoRestorePoint == true)
                {
                    // A restore point is attempted only when AutoRestorePoint is on, after
                    // enabling system restore protection. A failed attempt is reported as
                    // FAILED_SYSTEM_RESTORE_POINT but does not stop the installation.
                    OnDownloadInstallProgress(0, totalOutDatedDriverCnt, "", INSTALL_STAGES.CREATING_SYSTEM_RESTORE_POINT, INSTALL_TYPE.DRIVER, 0, 0, 0L, 0L, 0, 0);

                    SysRestore.EnableSystemResoreProtection();

                    bool bRestorePointCreateSuccess = this.CreateSystemRestorePoint();

                    if (bRestorePointCreateSuccess)
                    {
                        OnDownloadInstallProgress(0, totalOutDatedDriverCnt, "", INSTALL_STAGES.CREATED_SYSTEM_RESTORE_POINT, INSTALL_TYPE.DRIVER, 0, 0, 0L, 0L, 0, 0);
                    }
                    else
                    {
                        OnDownloadInstallProgress(0, totalOutDatedDriverCnt, "", INSTALL_STAGES.FAILED_SYSTEM_RESTORE_POINT, INSTALL_TYPE.DRIVER, 0, 0, 0L, 0L, 0, 0);
                    }
                }

                // extract the updates that we have
                if (driverUpdates.Count > 0)
                {
                    // Trust check: each downloaded driver's catalog files are extracted from its
                    // package one at a time and passed to bIsCatFileTrusted, which sets
                    // DriverInfo.bTrustedPublisher. One try surrounds the whole loop, so an
                    // exception skips the remaining drivers, leaves their flags as they were, and
                    // lets the pass go on.
                    GlobalObjects.AppLogger.WriteLogVerbose("Starting to verify the drivers...");

                    OnDownloadInstallProgress(0, totalOutDatedDriverCnt, "", INSTALL_STAGES.INTEGRITY_CHECK_STARTED, INSTALL_TYPE.DRIVER, 0, 0, 0L, 0L, 0, 0);

                    try
                    {
                        foreach (var driverUpdate in driverUpdates.Where(d => d.IsPackageDownloaded))
                        {
                            while (PauseInstall)
                            {
                                Thread.Sleep(250);
                            }

                            // A stop here only breaks out of the loop after clearing
                            // backgroundWorker and setting driversUpdated. The check after sorting
                            // then picks the stop up again through driversUpdated.
                            if ((backgroundWorker != null) && StopInstall)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Operation Cancelled By User : {0}", driverUpdate.DriverInfo.DriverName);
                                backgroundWorker = null;
                                driversUpdated = true;
                                break;
                            }

                            string sFiles = driverUpdate.DriverInfo.AvailableCatFile;

                            if (!string.IsNullOrEmpty(sFiles))
                            {
                                // AvailableCatFile holds catalog names separated by '|'. Each is
                                // looked up in the INF's folder, which is the part of AvailableInf
                                // up to and including its last backslash. For example, x64\foo.inf
                                // gives x64\, so foo.cat is expected at Extracted\x64\foo.cat. An
                                // INF path without a backslash gives an empty folder, because
                                // LastIndexOf returns -1.
                                string[] FileNamesList = sFiles.Split('|');

                                foreach (var catFileName in FileNamesList)
                                {
                                    string catFilePath = driverUpdate.DriverInfo.AvailableInf.Substring(0, driverUpdate.DriverInfo.AvailableInf.LastIndexOf(@"\") + 1);

                                    string strTempExtPath = Path.Combine(GlobalObjects.GetInstallTempExtractPath(), "Extracted");

                                    if (!Directory.Exists(strTempExtPath))
                                    {
                                        Directory.CreateDirectory(strTempExtPath);
                                    }

                                    string archivePath = Path.Combine(driverUpdate.InstallerPath, driverUpdate.InstallerName);

                                    // The extractor receives the catalog name, the package path
                                    // and the scratch folder. Its return value is not used here,
                                    // so the File.Exists test below decides whether a trust result
                                    // is recorded.
                                    Helper.FileExtractor fe = new Helper.FileExtractor(catFileName, archivePath, strTempExtPath);

                                    fe.Extract(null);

                                    string strCatFileFullPath = Path.Combine(strTempExtPath, Path.Combine(catFilePath, catFileName));
                                    // With several catalogs, the last one found sets the flag. A
                                    // catalog missing after extraction leaves the flag at its
                                    // previous value.
                                    if (File.Exists(strCatFileFullPath))
                                    {
                                        bool bTrustedPublisher = driverHelper.bIsCatFileTrusted(strCatFileFullPath);
                                        driverUpdate.DriverInfo.bTrustedPublisher = bTrustedPublisher;
                                        GlobalObjects.AppLogger.WriteLogVerbose("Driver: {0} Is trusted publisher: {1}", driverUpdate.DriverInfo.DriverName, bTrustedPublisher.ToString());
                                    }
                                    // The scratch folder is deleted after every catalog, so the
                                    // next lookup cannot see a file left by an earlier package. A
                                    // failed delete is logged and ignored.
                                    try
                                    {
                                        Helper.FileExtractor.DeleteDirectory(strTempExtPath);
                                    }
                                    catch (Exception exp)
                                    {
                                        GlobalObjects.AppLogger.LogException("Unable to perform delete on directory - exception - DriverClassLibrary.UpdateDrivers()", exp);
                                    }
                                }
                            }
                            else
                            {
                                // With no catalog names, bTrustedPublisher keeps whatever value
                                // DriverInfo already had.
                                GlobalObjects.AppLogger.WriteLogVerbose("This driver does not have any Cat files, so assuming its trusted publisher");
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        GlobalObjects.AppLogger.LogException("Unable to perform driver verification exception - DriverClassLibrary.UpdateDrivers()", exp);
                    }

                    OnDownloadInstallProgress(0, totalOutDatedDriverCnt, "", INSTALL_STAGES.INTEGRITY_CHECK_FINISHED, INSTALL_TYPE.DRIVER, 0, 0, 0L, 0L, 0, 0);
                }

                // list digitally signed first.
                driverUpdates = driverUpdates.OrderByDescending(d => d.DriverInfo.bTrustedPublisher).ToList<DriverUpdate>();

                // The list was just reordered so trusted drivers come first: OrderByDescending on
                // a bool puts true before false and keeps the original order within each group.
                // The stop check that follows also accepts driversUpdated, because a stop during
                // verification has already cleared backgroundWorker.
                while (PauseInstall)
                {
                    Thread.Sleep(250);
                }

                if (((backgroundWorker != null) || driversUpdated) && StopInstall)
                {
                    strLogDetails += DateTime.Now.ToString() + "  :  " + StringLoader.GetString("IQ1000-45") + Environment.NewLine;
                    File.AppendAllText(GlobalObjects.GetInstallRestoreLogPath(), strLogDetails, Encoding.Unicode);
                    InstallationComplete(driverUpdates, componentUpdates, false, true);
                    backgroundWorker = null;
                    GlobalObjects.AppLogger.WriteLogVerbose("Operation Cancelled By User");
                    return false;
                }

                // setupapi.app.log in the Windows INF folder is moved to setupapi.app_gh.log
                // before installing. After each ExecuteDpInst run, the newly written log is moved
                // to the restore log path and the saved copy is moved back into place.
                string logPath = Path.Combine(driverHelper.GetDirectoryPath((int)SpecialDirectories.Windows), @"INF\setupapi.app.log");
                string logPath_gh = Path.Combine(driverHelper.GetDirectoryPath((int)SpecialDirectories.Windows), @"INF\setupapi.app_gh.log");
                GlobalObjects.oHelper.MoveFile(logPath, logPath_gh);

                // Hardware is rescanned before the install loops and again after them, before
                // results are saved.
                ScanForHardwareChanges();

                // counter restarts at 1 for install numbering, and rebootRequired starts from
                // false for the install loops.
                counter = 1;

                rebootRequired = false;

                GlobalObjects.AppLogger.WriteLogVerbose("Installing drivers...");

                {
                    {
                        if (driverUpdates.Count > 0)
                        {
                            foreach (DriverUpdate driverUpdate in driverUpdates.Where(p => p.IsPackageDownloaded))
                            {
                                while (PauseInstall)
                                {
                                    Thread.Sleep(250);
                                }

                                // A stop here breaks out of the driver loop without returning.
                                // driversUpdated is set so the component loop's check also stops.
                                // The pass still saves results, calls InstallationComplete and
                                // returns true.
                                if ((backgroundWorker != null) && StopInstall)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("Operation Cancelled By User : {0}", driverUpdate.DriverInfo.DriverName);
                                    backgroundWorker = null;
                                    driversUpdated = true;
                                    break;
                                }

                                GlobalObjects.AppLogger.WriteLogVerbose("Installing Driver : {0}", driverUpdate.DriverInfo.DriverName);

                                // The first untrusted driver reached while no answer is stored
                                // raises OnWarningPopup with the downloaded count. The thread then
                                // waits in 250 ms steps until another thread sets
                                // InstallUntrustedConfirmed. Because trusted drivers were sorted
                                // first, all of them are installed before this prompt. Once
                                // confirmed, the prompt is not raised again in this pass. A
                                // declined prompt marks the driver NotNow and skips it without
                                // advancing counter.
                                if (driverUpdate.DriverInfo.bTrustedPublisher == false && InstallUntrustedConfirmed == false)
                                {
                                    OnWarningPopup(driverUpdates.Count(d => d.IsPackageDownloaded), driverUpdates.Count(d => d.IsPackageDownloaded));

                                    GlobalObjects.AppLogger.WriteLogVerbose("OnWarningPopup raised. InstallUntrustedDrivers : {0}", InstallUntrustedDrivers);

                                    while (InstallUntrustedConfirmed == false)
                                    {
                                        Thread.Sleep(250);
                                    }

                                    if (InstallUntrustedDrivers == false)
                                    {
                                        driverUpdate.NotNow = true;
                                        continue;
                                    }
                                }

                                if (driverUpdate.IsPackageDownloaded)
                                {
                                    bool bDriverIsAlreadyDownloaded = false;

                                    GlobalObjects.AppLogger.WriteLogVerbose("FileIntegrity-Verification-Start : {0}", Path.Combine(driverUpdate.InstallerPath, driverUpdate.InstallerName));

                                    // result starts at 1, meaning success. A driver skipped as
                                    // already present, or one whose ExecuteDpInst status sends it
                                    // neither to the fallback nor to failure, therefore counts as
                                    // installed.
                                    int result = 1;
                                    // The installed-version check applies only when more than one
                                    // driver is downloaded and this one has a DriverKey. It reads
                                    // InstallDate under the Uninstall key plus DriverKey, with
                                    // Path.Combine inserting the backslash. It skips the install
                                    // when that value parses as yyyyMMdd to exactly AvailableDate.
                                    // The parsed value is at midnight, so a matching AvailableDate
                                    // must carry no time of day.
                                    if (driverUpdates.Where(d => d.IsPackageDownloaded).ToList().Count > 1 && !string.IsNullOrEmpty(driverUpdate.DriverInfo.DriverKey))
                                    {
                                        GlobalObjects.AppLogger.WriteLogVerbose("This driver is an alternative option");
                                        GlobalObjects.AppLogger.WriteLogVerbose("Checking if this specific driver is already present in the system");

                                        object keyValue = Registry.GetValue(Path.Combine(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", driverUpdate.DriverInfo.DriverKey), "InstallDate", null);

                                        if (keyValue != null)
                                        {
                                            // DateTimeFormatInfo only supplies the pattern string,
                                            // and parsing uses the invariant culture. A value not
                                            // in exact yyyyMMdd form fails TryParseExact, and the
                                            // driver is then installed.
                                            DateTimeFormatInfo shortDatePatern = new DateTimeFormatInfo();
                                            shortDatePatern.ShortDatePattern = "yyyyMMdd";

                                            if (DateTime.TryParseExact(Convert.ToString(keyValue), shortDatePatern.ShortDatePattern, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dtInstallDate) && dtInstallDate == driverUpdate.DriverInfo.AvailableDate)
                                            {
                                                GlobalObjects.AppLogger.WriteLogVerbose("Skipping because this driver is already installed");
                                                bDriverIsAlreadyDownloaded = true;
                                            }
                                        }
                                    }

                                    this.curDriverDownloadId = driverUpdate.DriverInfo.DriverId;
                                    if (bDriverIsAlreadyDownloaded == false)
                                    {
                                        try
                                        {
                                            string strDownloadURL = driverUpdate.DriverInfo.Url;

                                            // Install progress uses the same integer percentage as
                                            // the download stage, based on the requested driver
                                            // count.
                                            OnDownloadInstallProgress(counter, totalOutDatedDriverCnt, driverUpdate.DriverInfo.DriverName, INSTALL_STAGES.INSTALLING, INSTALL_TYPE.DRIVER, (counter * 100) / totalOutDatedDriverCnt, this.curDriverDownloadId, 0L, 0L, 0, 0);

                                            string archivePath = Path.Combine(driverUpdate.InstallerPath, driverUpdate.InstallerName);
                                            // filePath is the bare INF file name, the text after
                                            // the last backslash of AvailableInf. It goes to the
                                            // extractor with the package path and the driver's
                                            // ExtractionPath.
                                            string filePath = driverUpdate.DriverInfo.AvailableInf.Substring(driverUpdate.DriverInfo.AvailableInf.LastIndexOf(@"\") + 1);
                                            string destinationDir = driverUpdate.ExtractionPath;

                                            GlobalObjects.AppLogger.WriteLogVerbose("ExtractPackage-Start : {0}", driverUpdate.DriverInfo.DriverName);
                                            Helper.FileExtractor fe = new Helper.FileExtractor(filePath, archivePath, destinationDir);

                                            // If extraction fails, installation is skipped. Any
                                            // extractor errors are joined into the restore-log
                                            // text, and result becomes 0.
                                            if (fe.Extract(null))
                                            {
                                                string extName = string.Empty;

                                                // CreateDpInstXMlFile receives the driver name after
                                                // RemoveSpecialChar, with spaces replaced by
                                                // underscores, together with the working folder.
                                                CreateDpInstXMlFile(
                                                    RemoveSpecialChar(driverUpdate.DriverInfo.DriverName, driverUpdate.DriverInfo.DriverId.ToString()).Replace(" ", "_"), strInstallPath, false);

                                                string strInstallStatus = string.Empty;

                                                // if driver is not signed or vendor is new, lets not use DPINST.EXE to install driver.
                                                if (driverUpdate.DriverInfo.bTrustedPublisher == false)
                                                {
                                                    GlobalObjects.AppLogger.WriteLogVerbose("Driver is not digitally signed or publisher is new: {0}.. Hence not using .exe to install driver, instead using custom code", driverUpdate.DriverInfo.DriverName);

                                                    GlobalObjects.AppLogger.WriteLogVerbose("Install_Stage User Intervention may be required If any messages popup...");

                                                    // Untrusted drivers skip ExecuteDpInst and get the
                                                    // fixed status 01000000. The flag check below splits
                                                    // this into error 01 and result 00, which sends them
                                                    // straight to the InstallDriver fallback.
                                                    strInstallStatus = "01000000";
                                                }
                                                else
                                                {
                                                    // ExecuteDpInst returns an eight-character status,
                                                    // which is split below into four two-character
                                                    // fields.
                                                    strInstallStatus = ExecuteDpInst(strDPDestinationPath, false);

                                                    // delete old log so we are sure we are reading latest log.
                                                    if (File.Exists(GlobalObjects.GetInstallRestoreLogPath()))
                                                    {
                                                        // The previous restore log is deleted before the
                                                        // setupapi log written during this run is moved into
                                                        // its place. Its text is then copied into the
                                                        // application log.
                                                        File.Delete(GlobalObjects.GetInstallRestoreLogPath());
                                                    }

                                                    GlobalObjects.oHelper.MoveFile(logPath, GlobalObjects.GetInstallRestoreLogPath());
                                                    GlobalObjects.oHelper.MoveFile(logPath_gh, logPath);

                                                    GlobalObjects.AppLogger.WriteLogVerbose("Windows Update Log Before Driver Installation for : {0}", driverUpdate.DriverInfo.DriverName);

                                                    GlobalObjects.AppLogger.WriteLogVerbose(File.ReadAllText(GlobalObjects.GetInstallRestoreLogPath(), Encoding.Unicode));

                                                    GlobalObjects.AppLogger.WriteLogVerbose("Windows Update Log After Driver Installation for : {0}", driverUpdate.DriverInfo.DriverName);

                                                    GlobalObjects.AppLogger.WriteLogVerbose("{0}", strInstallStatus);
                                                }

                                                // Fields by position: characters 0–1 are the error
                                                // flag, 2–3 install, 4–5 reboot and 6–7 result. A
                                                // status shorter than eight characters makes
                                                // Substring throw, and the catch below turns that
                                                // into a failed install.
                                                string _ErrorFlag = strInstallStatus.Substring(0, 2);
                                                string _InstallFlag = strInstallStatus.Substring(2, 2);
                                                string _RebootFlag = strInstallStatus.Substring(4, 2);
                                                string _ResultFlag = strInstallStatus.Substring(6, 2);

                                                // The manual fallback runs when the error flag is 01
                                                // with result 00, when a non-00 reboot flag comes
                                                // with result 00, or when the whole status is
                                                // 00000000. For example, 00010000 matches none of
                                                // these and keeps result at 1. Error 02 or 03
                                                // without a fallback only marks a reboot.
                                                if ((_ErrorFlag == "01" && _ResultFlag == "00") || (_RebootFlag != "00" && _ResultFlag == "00") || strInstallStatus == "00000000")
                                                {
                                                    GlobalObjects.AppLogger.WriteLogVerbose("Process Exit Code For Driver: {0} : Install Failed", driverUpdate.DriverInfo.DriverName);

                                                    GlobalObjects.AppLogger.WriteLogVerbose("Manually deploying driver using driver store found in : {0}");

                                                    result = 0;

                                                    // The first attempt uses the INF path inside
                                                    // ExtractionPath. Only a return of 1 counts as
                                                    // success, and bSkipRetry then decides whether a
                                                    // reboot is needed.
                                                    string filePath1 = Path.Combine(driverUpdate.ExtractionPath, driverUpdate.DriverInfo.AvailableInf);

                                                    bool j = false;

                                                    if (File.Exists(filePath1))
                                                    {
                                                        bool bSkipRetry = false;
                                                        result = InstallDriver(hwndParent, filePath1, driverUpdate.DriverInfo.AvailableHardwareId, ref bSkipRetry, true, driverUpdate.DriverInfo.bTrustedPublisher);

                                                        if (result == 1)
                                                        {
                                                            j = true;

                                                            if (rebootRequired == false)
                                                            {
                                                                rebootRequired = bSkipRetry;
                                                            }
                                                        }
                                                    }

                                                    if (!j)
                                                    {
                                                        // If the INF is missing or InstallDriver fails,
                                                        // every file the extractor produced is tried in turn
                                                        // with the same hardware id. result ends as the
                                                        // value from the last file, and any attempt that
                                                        // sets bSkipRetry marks a reboot. An empty Files
                                                        // list leaves result at 0.
                                                        foreach (string s3 in fe.Files)
                                                        {
                                                            OnDownloadInstallProgress(counter, totalOutDatedDriverCnt, driverUpdate.DriverInfo.DriverName, INSTALL_STAGES.INSTALLING, INSTALL_TYPE.DRIVER, (counter * 100) / totalOutDatedDriverCnt, this.curDriverDownloadId, 0L, 0L, 0, 0);

                                                            bool bSkipRetry = false;
                                                            result = InstallDriver(hwndParent, s3, driverUpdate.DriverInfo.AvailableHardwareId, ref bSkipRetry, true, driverUpdate.DriverInfo.bTrustedPublisher);
                                                            if (rebootRequired == false)
                                                            {
                                                                rebootRequired = bSkipRetry;
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (_ErrorFlag == "02" || _ErrorFlag == "03")
                                                {
                                                    // The error flag reports a reboot, so the driver
                                                    // stays counted as installed with result 1 and a
                                                    // reboot is requested.
                                                    rebootRequired = true;
                                                }
                                            }
                                            else
                                            {
                                                string error = string.Empty;

                                                if (fe != null && fe.Errors != null && fe.Errors.Count > 0)
                                                {
                                                    error = string.Join(Environment.NewLine, fe.Errors.ToArray());
                                                }

                                                strLogDetails += DateTime.Now.ToString() + "  :  " + string.Format(StringLoader.GetString("IQ1000-44"), archivePath) + Environment.NewLine + error + Environment.NewLine;

                                                result = 0;

                                                GlobalObjects.AppLogger.WriteLogVerbose("ExtractPackage - Failed : {0}", archivePath);
                                                GlobalObjects.AppLogger.WriteLogVerbose("Error Details {0}", error);
                                            }

                                            // The parent of the extraction folder is deleted
                                            // whether extraction worked or not.
                                            Helper.FileExtractor.DeleteDirectory(Path.GetDirectoryName(driverUpdate.ExtractionPath));
                                        }
                                        catch (Exception ex)
                                        {
                                            // Any exception from extraction, status parsing or
                                            // installation adds the full exception text to the
                                            // restore-log details and counts as a failure.
                                            strLogDetails += DateTime.Now.ToString() + "  :  " + ex.ToString() + Environment.NewLine;

                                            result = 0;

                                            GlobalObjects.AppLogger.LogException("DriverClassLibrary.UpdateDrivers()", ex);
                                        }
                                    }

                                    // On success, the driver is added to history and flagged
                                    // installed, and every DriverList entry with its id has
                                    // ExcludedMd5 emptied.
                                    if (result == 1)
                                    {
                                        OnDownloadInstallProgress(counter, totalOutDatedDriverCnt, driverUpdate.DriverInfo.DriverName, INSTALL_STAGES.INSTALLING, INSTALL_TYPE.DRIVER, 100, this.curDriverDownloadId, 0L, 0L, 0, 0);

                                        this.AddInformationToHistory(driverUpdate.DriverInfo, OPERATION_TYPE.INSTALL);

                                        driverUpdate.IsPackageInstalled = true;

                                        // update the install successful status to the LDriverData object.
                                        (from lDriver in DriverList where lDriver.DriverId == driverUpdate.DriverInfo.DriverId select lDriver).ToList<DriverInformation>().ForEach(drv => drv.ExcludedMd5 = string.Empty);

                                        OnDownloadInstallProgress(counter, totalOutDatedDriverCnt, driverUpdate.DriverInfo.DriverName, INSTALL_STAGES.INSTALL_SUCCESS, INSTALL_TYPE.DRIVER, 0, this.curDriverDownloadId, 0L, 0L, 0, 0);
                                    }
                                    else
                                    {
                                        // On failure, an untrusted driver sets driversUpdated,
                                        // which InstallationComplete receives. A trusted driver
                                        // instead records its package MD5 as ExcludedMd5 on the
                                        // first DriverList entry with its id.
                                        if (!driverUpdate.DriverInfo.bTrustedPublisher)
                                        {
                                            driversUpdated = true;
                                        }

                                        strLogDetails += DateTime.Now.ToString() + "  :  " + StringLoader.GetString("IQ1000-50") + driverUpdate.DriverInfo.DriverName + Environment.NewLine;

                                        if (driverUpdate.DriverInfo.bTrustedPublisher == true)
                                        {
                                            GlobalObjects.AppLogger.WriteLogVerbose("Driver Install Failed For : {0}", driverUpdate.DriverInfo.DriverName);

                                            (from lDriver in DriverList where lDriver.DriverId == driverUpdate.DriverInfo.DriverId select lDriver).FirstOrDefault().ExcludedMd5 = driverUpdate.DriverInfo.Md5;
                                        }

                                        OnDownloadInstallProgress(counter, totalOutDatedDriverCnt, driverUpdate.DriverInfo.DriverName, INSTALL_STAGES.INSTALL_FAILURE, INSTALL_TYPE.DRIVER, 0, this.curDriverDownloadId, 0L, 0L, 0, 0);
                                    }

                                    // Independent of result, CheckStatusRestoreDriver can also
                                    // record the package MD5 as ExcludedMd5, even after a success.
                                    if (CheckStatusRestoreDriver(driverUpdate))
                                    {
                                        GlobalObjects.AppLogger.WriteLogVerbose("Driver Install Failed Because the driver does not get selected automatically after install: {0}", driverUpdate.DriverInfo.DriverName);

                                        (from lDriver in DriverList where lDriver.DriverId == driverUpdate.DriverInfo.DriverId select lDriver).FirstOrDefault().ExcludedMd5 = driverUpdate.DriverInfo.Md5;
                                    }
                                }
                                else
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("Install skipped because driver is not downloaded : {0} ", driverUpdate.DriverInfo.DriverName);
                                }

                                counter++;

                                GlobalObjects.AppLogger.WriteLogVerbose("Install completed for Driver : {0} ", driverUpdate.DriverInfo.DriverName);
                            }
                        }

                        // Component installation numbers items from 1 again. Components have no
                        // trust check, no already-installed check and no fallback.
                        counter = 1;

                        if (componentUpdates.Count > 0)
                        {
                            foreach (ComponentUpdate componentUpdate in componentUpdates.Where(p => p.IsPackageDownloaded))
                            {
                                while (PauseInstall)
                                {
                                    Thread.Sleep(250);
                                }

                                // Same stop rule as the driver loop. Because it also accepts
                                // driversUpdated, a stop that broke out of the driver loop ends
                                // this loop before its first item.
                                if (((backgroundWorker != null) || driversUpdated) && StopInstall)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("Operation Cancelled By User : {0}", componentUpdate.ComponentInfo.DisplayName);
                                    backgroundWorker = null;
                                    driversUpdated = true;
                                    break;
                                }

                                GlobalObjects.AppLogger.WriteLogVerbose("Installing Driver : {0}", componentUpdate.ComponentInfo.DisplayName);

                                if (componentUpdate.IsPackageDownloaded)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("FileIntegrity-Verification-Start : {0}", Path.Combine(componentUpdate.InstallerPath, componentUpdate.InstallerName));

                                    int result = 1;

                                    curComponentDownloadId = componentUpdate.ComponentInfo.Id;

                                    try
                                    {
                                        string strDownloadURL = componentUpdate.ComponentInfo.url;

                                        // The component is looked up again in ComponentList to get
                                        // its InstallCommandLine.
                                        ComponentInformation componentInformation = (from lcmp in ComponentList where lcmp.Id == componentUpdate.ComponentInfo.Id select lcmp).FirstOrDefault();

                                        OnDownloadInstallProgress(counter, totalOutDatedCompnentCnt, componentUpdate.ComponentInfo.DisplayName, INSTALL_STAGES.INSTALLING, INSTALL_TYPE.GAME_COMPONENT, (counter * 100) / totalOutDatedCompnentCnt, curComponentDownloadId, 0L, 0L, 0, 0);

                                        string archivePath = Path.Combine(componentUpdate.InstallerPath, componentUpdate.InstallerName);

                                        // ExecuteComponentInst runs the package with that command
                                        // line. For components, only 00000000 counts as success,
                                        // the opposite of the driver check where that value
                                        // triggers the fallback. Any other status records the hash
                                        // as ExcludedMd5 and fails the item.
                                        string ExecuteCmpRslt = ExecuteComponentInst(archivePath, componentInformation.InstallCommandLine);

                                        if (ExecuteCmpRslt != "00000000")
                                        {
                                            (from lcmp in ComponentList where lcmp.Id == componentUpdate.ComponentInfo.Id select lcmp).FirstOrDefault().ExcludedMd5 = componentUpdate.ComponentInfo.Hash;
                                            result = 0;
                                        }

                                        GlobalObjects.AppLogger.WriteLogVerbose("ExtractPackage-Start : {0}", componentUpdate.ComponentInfo.DisplayName);
                                    }
                                    catch (Exception ex)
                                    {
                                        strLogDetails += DateTime.Now.ToString() + "  :  " + ex.ToString() + Environment.NewLine;

                                        result = 0;

                                        GlobalObjects.AppLogger.LogException("DriverClassLibrary.UpdateDrivers()", ex);
                                    }

                                    if (result == 1)
                                    {
                                        OnDownloadInstallProgress(counter, totalOutDatedCompnentCnt, componentUpdate.ComponentInfo.DisplayName, INSTALL_STAGES.INSTALLING, INSTALL_TYPE.GAME_COMPONENT, 100, curComponentDownloadId, 0L, 0L, 0, 0);

                                        this.AddGameComponentInformationToHistory(componentUpdate.ComponentInfo, OPERATION_TYPE.INSTALL);

                                        componentUpdate.IsPackageInstalled = true;

                                        OnDownloadInstallProgress(counter, totalOutDatedCompnentCnt, componentUpdate.ComponentInfo.DisplayName, INSTALL_STAGES.INSTALL_SUCCESS, INSTALL_TYPE.GAME_COMPONENT, 0, curComponentDownloadId, 0L, 0L, 0, 0);
                                    }
                                    else
                                    {
                                        strLogDetails += DateTime.Now.ToString() + "  :  " + StringLoader.GetString("IQ1000-50") + componentUpdate.ComponentInfo.DisplayName + Environment.NewLine;

                                        OnDownloadInstallProgress(counter, totalOutDatedCompnentCnt, componentUpdate.ComponentInfo.DisplayName, INSTALL_STAGES.INSTALL_FAILURE, INSTALL_TYPE.GAME_COMPONENT, 0, curComponentDownloadId, 0L, 0L, 0, 0);

                                        GlobalObjects.AppLogger.WriteLogVerbose("Driver Install Failed Because the driver does not get selected automatically after install: {0}", componentUpdate.ComponentInfo.DisplayName);
                                    }
                                }
                                else
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("Install skipped because driver is not downloaded : {0} ", componentUpdate.ComponentInfo.DisplayName);
                                }

                                counter++;

                                GlobalObjects.AppLogger.WriteLogVerbose("Install completed for Driver : {0} ", componentUpdate.ComponentInfo.DisplayName);
                            }
                        }

                        // This runs only when no stop or untrusted failure was flagged and no
                        // driver is left with IsPackageInstalled false.
                        if (!driversUpdated)
                        {
                            if (driverUpdates.Count(d => d.IsPackageInstalled == false) == 0)
                            {
                                driverUpdates.Where(d => d.IsPackageDownloaded == false).ToList().ForEach(iD => iD.IsPackageInstalled = true);
                            }
                        }

                        ScanForHardwareChanges();

                        // Installed drivers are passed to MarkDriverUpdated before the driver list
                        // is saved; the component list is saved without a separate marking step.
                        driverUpdates.Where(d => d.IsPackageInstalled).ToList().ForEach(MarkDriverUpdated);
                        this.SaveDriverList();

                        this.SaveComponentList();

                        // A copy of the driver list is also written to a fixed path on drive C.
                        this.SaveDriverListForDebugOnly("C:\\DriverList.xml");

                        this.UpdateScanStausAfterUpdate();

                        OnDownloadInstallProgress(0, 0, "", INSTALL_STAGES.CLEANING, INSTALL_TYPE.DRIVER, 0, 0, 0L, 0L, 0, 0);

                        // Cleanup deletes the working folder, which may be the temp-path folder
                        // chosen after a refused DP copy.
                        if (Directory.Exists(strInstallPath))
                        {
                            Helper.FileExtractor.DeleteDirectory(strInstallPath);
                        }

                        OnDownloadInstallProgress(0, 0, "", INSTALL_STAGES.FINISHED, INSTALL_TYPE.DRIVER, 0, 0, 0L, 0L, 0, 0);

                        // Final report: the reboot flag from either install path, and
                        // driversUpdated from a stop or an untrusted failure.
                        this.InstallationComplete(driverUpdates, componentUpdates, rebootRequired, driversUpdated);
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception that escapes reports a result through OnUpdateResult, with an
                // empty downloaded-driver list and OutdatedDriversCount, then returns false.
                // InstallationComplete is not called on this path.
                List<int> downloadedDrivers = new List<int>();

                OnUpdateResult(0, OutdatedDriversCount, OutdatedDriversCount, false, false, false, downloadedDrivers, componentsIds);

                GlobalObjects.AppLogger.LogException("Problem in Copying existing downloaded driver : {0} from : {1}.Downloading freshly..", exp);

                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns: stops the keep-awake timer
                // started at the beginning and updates the rescan status.
                StopKeepAwakeTimer();
                UpdateRescanScanStaus();
            }

            // Reached only after the final InstallationComplete, including when the user stopped
            // during the install loops.
            return true;
        }
    }
}
