/*
 * Keeps the driver and component install flow going. It refreshes expiring download URLs through
 * the site's geturlsnew service and restores a driver whose device reports a problem after an
 * update. It also relays file-downloader events as install progress, sums up the results of a run,
 * and starts external helper processes. These methods share the instance's state: counter, the
 * outdated counts, bIsComponentInstalling, the current download names and ids, retry, StopInstall,
 * fileDownloader and backgroundWorker. The download callbacks read that state when they report
 * progress. Install results go to driverInstallComplete, and the first completion also writes the
 * install summary and starts the log upload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Web;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;
using BelbeRio.Base;
using BelbeRio.DriverLib.Helper;
using BelbeRio.DriverLib.InfParser;
using BelbeRio.Upgrader;
using BelbeRio.Utility;

namespace BelbeRio.DriverLib
{
    public partial class DriverClassLibrary
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateDriverUrls()
        {
            // Only the first outdated driver's URL is checked, and its expiry decides whether the
            // whole list is refreshed.
            if (OutdatedDrivers != null && OutdatedDrivers.Count > 0)
            {
                var urlToParse = OutdatedDrivers.First().Url;
                // If the URL has no '?', IndexOf returns -1, so the +1 makes the whole URL the
                // query.
                var query = urlToParse.Substring(urlToParse.IndexOf('?') + 1);
                bool urlExpired = false;

                // The expiry is read from the first query parameter: the text before the first
                // '&', minus its first two characters (a one-letter name and '='). For example,
                // "e=1700000000&sig=x" gives 1700000000. With no '&' or a non-numeric value,
                // Remove or Convert throws, and this method has no catch of its own.
                int intTime = Convert.ToInt32(query.Remove(query.IndexOf('&')).Substring(2));
                // Both sides are Unix seconds, and 900 seconds are added to now, so a URL counts
                // as expired 15 minutes early. With now = 1,000,000 the limit is 1,000,900, so an
                // expiry of 1,000,500 triggers a refresh.
                if (intTime < ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + 900))
                {
                    urlExpired = true;
                }

                if (urlExpired)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(@"Getting updated urls for the drivers list.");

                    var driverUpdateUrls = new DriverUrlsViewModel();
                    // The request carries the id and current URL of every outdated driver, not
                    // only the first one.
                    driverUpdateUrls.DriverUrls = (from driver in OutdatedDrivers
                                                   select new DriverUrl
                                                   {
                                                       DrvId = driver.DriverId,
                                                       Url = driver.Url
                                                   }).ToList();

                    // The payload is XML, despite the variable name. It is encrypted and sent as
                    // the Drivers string of a DriversModel.
                    var strurlsJson_New = InfFileParser.XmlSerialize(driverUpdateUrls);

                    var encryptedText = GlobalObjects.CryptographyHelper.EncryptText(strurlsJson_New);

                    var strWebSite = GlobalObjects.GetKeyFromConfig<string>(@"SiteUrl") + @"/aserv/geturlsnew.aspx";
                    DriversModel json = new DriversModel { Drivers = encryptedText };

                    NetHelper netHelper = new NetHelper();
                    ServiceReturnCode serviceCode;
                    // PostDataToWeb returns the deserialized response and reports the outcome
                    // through serviceCode.
                    DriversModel respText = netHelper.PostDataToWeb<DriversModel, DriversModel>(strWebSite, json,
                        out serviceCode);

                    // URLs change only when the call succeeded and the response carries a
                    // non-empty payload. Otherwise the old URLs are kept without further logging.
                    if ((serviceCode == ServiceReturnCode.Success) && !string.IsNullOrEmpty(respText.Drivers))
                    {
                        // Surrounding double quotes are trimmed from the payload before it is
                        // decrypted and deserialized back into a DriverUrlsViewModel.
                        var streamedText =
                            GlobalObjects.CryptographyHelper.DecryptText(respText.Drivers.Trim(new char[] { '"' }));
                        var driverUrls = InfFileParser.XmlUpdateDeSerialize<DriverUrlsViewModel>(streamedText);

                        DriverInformation driver = null;
                        foreach (var driverUpdate in driverUrls.DriverUrls)
                        {
                            // Returned ids are matched against DriverList, not OutdatedDrivers.
                            // Ids that are not found are skipped, and with duplicate ids only the
                            // first matching entry is updated.
                            driver = DriverList.FirstOrDefault(m => m.DriverId == driverUpdate.DrvId);
                            if (driver != null)
                            {
                                driver.Url = driverUpdate.Url;
                            }
                        }
                        // Persists the changed URLs. This runs even if no id matched.
                        SaveDriverList();

                        GlobalObjects.AppLogger.WriteLogVerbose(@"Got the updated urls for the drivers list.");

                    }
                }
            }
        }

        /// <summary>
        /// Does the same refresh as UpdateDriverUrls but reads the expiry from named query
        /// parameters. Any failure is logged instead of thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateAmazonDriverUrls()
        {
            try
            {
                if (OutdatedDrivers != null && OutdatedDrivers.Count > 0)
                {
                    var parameter = "Expires";
                    var secondParameter = "Expire";
                    // new Uri throws on a relative or malformed URL; the catch below handles it.
                    var urlToParse = new Uri(OutdatedDrivers.First().Url);
                    var query = urlToParse.Query;

                    // ParseQueryString2 turns the query into a name/value dictionary, so parameter
                    // order does not matter here.
                    Dictionary<string, string> dictQueryEntries = driverHelper.ParseQueryString2(query);
                    bool urlExpired = false;
                    // "Expires" is checked before "Expire". Its value is converted to a DateTime
                    // by UnixTimeStampToDateTime, and the URL expires only once now has passed it,
                    // with no 15-minute margin.
                    if (dictQueryEntries.ContainsKey(parameter))
                    {
                        double unixTime = Convert.ToDouble(dictQueryEntries[parameter]);
                        DateTime expiryDate = driverHelper.UnixTimeStampToDateTime(unixTime);
                        if (DateTime.UtcNow > expiryDate)
                            urlExpired = true;
                    }
                    else if(dictQueryEntries.ContainsKey(secondParameter))
                    {
                        // For "Expire", the same 900-second early margin as UpdateDriverUrls
                        // applies.
                        if (Convert.ToInt32(dictQueryEntries[secondParameter]) <
                              ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + 900))
                        {
                            urlExpired = true;
                        }
                    }
                    else
                    {
                        // A URL with neither parameter is always treated as expired, so it is
                        // refreshed every time.
                        urlExpired = true;
                    }
                    if (urlExpired)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(@"Getting updated urls for the drivers list.");
                        var driverUpdateUrls = new DriverUrlsViewModel();
                        driverUpdateUrls.DriverUrls = (from driver in OutdatedDrivers
                                                       select new DriverUrl
                                                       {
                                                           DrvId = driver.DriverId,
                                                           Url = driver.Url
                                                       }).ToList();
                        var strurlsJson_New = InfFileParser.XmlSerialize(driverUpdateUrls);
                        var encryptedText = GlobalObjects.CryptographyHelper.EncryptText(strurlsJson_New);
                        var strWebSite = GlobalObjects.GetKeyFromConfig<string>(@"SiteUrl") + @"/aserv/geturlsnew.aspx";
                        DriversModel json = new DriversModel { Drivers = encryptedText };
                        NetHelper netHelper = new NetHelper();
                        ServiceReturnCode serviceCode;
                        DriversModel respText = netHelper.PostDataToWeb<DriversModel, DriversModel>(strWebSite, json,
                            out serviceCode);

                        if ((serviceCode == ServiceReturnCode.Success) && !string.IsNullOrEmpty(respText.Drivers))
                        {
                            var streamedText =
                                GlobalObjects.CryptographyHelper.DecryptText(respText.Drivers.Trim(new char[] { '"' }));
                            var driverUrls = InfFileParser.XmlUpdateDeSerialize<DriverUrlsViewModel>(streamedText);

                            DriverInformation driver = null;
                            // As in UpdateDriverUrls, matching is by DriverId against DriverList,
                            // and unmatched ids are ignored.
                            foreach (var driverUpdate in driverUrls.DriverUrls)
                            {
                                driver = DriverList.FirstOrDefault(m => m.DriverId == driverUpdate.DrvId);
                                if (driver != null)
                                {
                                    driver.Url = driverUpdate.Url;
                                }
                            }
                            SaveDriverList();
                            
                            GlobalObjects.AppLogger.WriteLogVerbose(@"Got the updated urls for the drivers list.");

                        }
                    }
                }
            }
            catch (Exception ex)
            {
               // Exceptions from parsing, posting, decrypting or saving are logged and swallowed.
               // If the failure happens inside the loop, drivers updated so far keep their new
               // URLs in memory without being saved.
               GlobalObjects.AppLogger.LogException(@"Hit an error trying to update the amazon driver url", ex);
            }
        }

        /// <summary>
        /// Checks whether the updated device reports a problem and, if so, rolls it back through
        /// RestoreDriver. It returns true only when RestoreDriver was called and returned. A
        /// missing device set, a device without a problem, or any exception gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckStatusRestoreDriver(DriverUpdate driverUpdate)
        {
            bool bRestored = false;
            try
            {
                // When AllowAllDevices is 0, the set is narrowed to devices present in the current
                // hardware profile. Any other value lists all devices, including ones not present.
                int intDriverStatus = GlobalObjects.GetKeyFromConfig<int>(@"AllowAllDevices");
                SetupAPIDriver.ClassDevsFlags flags = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;
                if (intDriverStatus == 0)
                    flags = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES | SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT | SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE;

                // ClassGUID must parse as a Guid, or this throws and the method returns false.
                // Because DIGCF_ALLCLASSES is always set, SetupAPI ignores this class GUID and
                // returns devices of every class.
                Guid classGuid = new Guid(driverUpdate.DriverInfo.ClassGUID);
                var deviceInfoSet = SetupAPIDriver.SetupDiGetClassDevs(ref classGuid, IntPtr.Zero, IntPtr.Zero, flags);
                // -1 is INVALID_HANDLE_VALUE, returned when the device set could not be built.
                if (deviceInfoSet.ToInt64() == -1)
                    return bRestored;

                SetupAPIDriver.SP_DEVINFO_DATA deviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();

                // SetupAPI requires cbSize to equal the structure size before
                // SetupDiEnumDeviceInfo fills it.
                deviceInfoData.cbSize = (UInt32)Marshal.SizeOf(deviceInfoData);

                // DriverId is passed as the zero-based member index into the device set, and the
                // return value is not checked.
                SetupAPIDriver.SetupDiEnumDeviceInfo(deviceInfoSet, driverUpdate.DriverInfo.DriverId, ref deviceInfoData);
                uint pulStatus;
                uint pulProblemNumber;

                // The configuration manager reports the devnode's status flags and problem number;
                // only the problem number is used. A value of zero means the device reports no
                // problem, so no restore happens.
                SetupAPIDriver.CM_Get_DevNode_Status(out pulStatus, out pulProblemNumber, deviceInfoData.DevInst, 0);
                if (pulProblemNumber != 0)
                {
                    List<BackupDriver> drvRestorelist = new List<BackupDriver>();
                    BackupDriver driver = new BackupDriver();
                    driver.DriverName = driverUpdate.DriverInfo.DriverName;
                    driver.CatgryDesc = driverUpdate.DriverInfo.CategoryName;
                    driver.Provider = driverUpdate.DriverInfo.InstalledPublisher;
                    // HardwareIds must have at least one entry. When the first hardware id is
                    // empty, the first compatible id is used instead.
                    driver.HardwareId = driverUpdate.DriverInfo.HardwareIds[0].ToString();
                    if (string.IsNullOrEmpty(driver.HardwareId))
                    {
                        driver.HardwareId = driverUpdate.DriverInfo.CompatibleIds[0].ToString();
                    }
                    driver.DriverDate = driverUpdate.DriverInfo.InstalledDate.ToShortDateString();
                    driver.DriverVersion = driverUpdate.DriverInfo.InstalledVersion;
                    driver.ClassGUID = driverUpdate.DriverInfo.ClassGUID;
                    driver.Index = driverUpdate.DriverInfo.IconIndex;
                    driver.InfFile = driverUpdate.DriverInfo.backupInfPath;
                    string drvRepositoryfilePath = Application.StartupPath;
                    // The repository helper is expected in a DrvHelper folder beside the
                    // application, under the name held in strDrvRpositoryPathExeNme.
                    drvRepositoryfilePath = Path.Combine(Path.Combine(drvRepositoryfilePath, @"DrvHelper"), strDrvRpositoryPathExeNme);
                    string tempFilePath = string.Empty;
                    // The helper runs only on Windows major version 6 or later and only when its
                    // file exists; otherwise BkpFolder stays empty.
                    if (Environment.OSVersion.Version.Major >= 6 && File.Exists(drvRepositoryfilePath))
                        tempFilePath = GetFileRepositoryPath(drvRepositoryfilePath, driverUpdate.DriverInfo.InstalledInf);

                    if (!string.IsNullOrEmpty(tempFilePath))
                    {
                        // BkpFolder becomes the name of the folder that holds the returned file.
                        // For output "C:\Repo\pkg_1\x.inf" it is "pkg_1". Output without a
                        // backslash makes Substring throw, which the catch turns into false.
                        string pathToExtract = tempFilePath.Substring(0, tempFilePath.LastIndexOf(@"\"));
                        driver.BkpFolder = pathToExtract.Substring(pathToExtract.LastIndexOf(@"\") + 1);
                    }
                    else
                        driver.BkpFolder = string.Empty;

                    drvRestorelist.Add(driver);
                    BackgroundWorker backgroundWorker = null;
                    // A one-item list is restored with no background worker and no window handle;
                    // the worker is passed by ref as null.
                    RestoreDriver(ref backgroundWorker, IntPtr.Zero, drvRestorelist, true);
                    bRestored = true;

                }
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(@"Failed to check restore driver", exception);
            }
            return bRestored;
        }

        #region InstallComplete
        /// <summary>
        /// Totals the run's results and passes them to driverInstallComplete along with the ids of
        /// every driver and component in the batch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InstallationComplete(List<DriverUpdate> driverUpdates, List<ComponentUpdate> componentsIds, bool restartRequired, bool aborted)
        {
           
            // Drivers and components are summed together. For example, 3 succeeded drivers and 1
            // succeeded component give totalSucceeded = 4.
            int totalSucceeded = driverUpdates.Count(m => m.Succeeded) + componentsIds.Count(m => m.Succeeded);
            int totalFailed = driverUpdates.Count(m => m.Failed) + componentsIds.Count(m => m.Failed);
            int totalNotnow = driverUpdates.Count(m => m.NotNow) + componentsIds.Count(m => m.NotNow);
            // The flag is cleared before anything else, so only the first completion writes the
            // summary, switches the log and starts the upload.
            if (firstUpdate)
            {
                firstUpdate = false;
                GlobalObjects.AppLogger.WriteToFile(strInstallSummary, GlobalObjects.GetInstallLogPath(), true);

                // After the summary goes to the install log, the logger is pointed at the error
                // log path for the rest of the run.
                GlobalObjects.AppLogger.SetLogPath(GlobalObjects.GetErrorLogPath());
                _backgroundWorkerUploadlogs = new BackgroundWorker();
                _backgroundWorkerUploadlogs.DoWork +=new DoWorkEventHandler(_backgroundWorkerUploadLogs_DoWork);
                // The upload runs on a BackgroundWorker thread, so this method returns without
                // waiting for it.
                _backgroundWorkerUploadlogs.RunWorkerAsync();
            }

            // A rescan status update is made only when an aborted run still installed something.
            if (aborted && totalSucceeded > 0)
            {
                UpdateRescanScanStaus();
            }

            bool showThanksAlert = false;
            // The thanks alert is shown when items were deferred with "not now", nothing
            // succeeded, and the run was not aborted.
            if (totalNotnow != 0 && totalSucceeded == 0 && !aborted)
            {
                showThanksAlert = true;
            }
            var driverTempIds = new List<int>();

            // All with a predicate that always returns true works as a foreach here, copying each
            // id in list order.
            driverUpdates.All(cur =>
            {
                driverTempIds.Add(cur.DriverInfo.DriverId);
                return true;
            });

            var componentsTempIds = new List<int>();

            componentsIds.All(cur =>
            {
                componentsTempIds.Add(cur.ComponentInfo.Id);
                return true;
            });
            // The second argument is OutdatedDriversCount, the overall outdated count, not the
            // size of this batch.
            driverInstallComplete(totalSucceeded, OutdatedDriversCount, totalFailed, restartRequired, aborted, showThanksAlert, driverTempIds, componentsTempIds);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void _backgroundWorkerUploadLogs_DoWork(object sender, DoWorkEventArgs e)
        {
            UploadDriverLogs();
        }
        
        #endregion

        #region PauseDownload
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PauseDownload(bool pause)
        {
            if (fileDownloader != null)
            {
                fileDownloader.PauseDownload = pause;
            }
        }
        #endregion

        #region FileDownloader
        /// <summary>
        /// Turns the downloader's byte counts into a percentage and reports it as the DOWNLOADING
        /// stage of the current item.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void fileDownloader_DownloadProgress(long totalFileSize, long downloadFileSize)
        {
            try
            {
                int percent = 0;
                // Equal sizes report 100. This also covers 0 of 0 bytes without dividing by zero.
                if (totalFileSize == downloadFileSize)
                    percent = 100;
                else
                    percent = (int)(downloadFileSize * 100 / totalFileSize);
                
              
                // The item name and id come from the component or driver fields, depending on
                // bIsComponentInstalling. The current retry count is sent along.
                driverInstallProgress(counter, (totalOutDatedDriverCnt + totalOutDatedCompnentCnt),
                                                  (bIsComponentInstalling) ? curDownloadComponentName : curDownloadDriverName,
                                                   INSTALL_STAGES.DOWNLOADING, (bIsComponentInstalling) ? INSTALL_TYPE.GAME_COMPONENT : INSTALL_TYPE.DRIVER,
                                                   percent,
                                                   (bIsComponentInstalling) ? curComponentDownloadId : curDriverDownloadId, totalFileSize, downloadFileSize, retry, 0);

                // A stop request reaches the downloader only while a backgroundWorker is set. The
                // same check follows every downloader event.
                if (backgroundWorker != null && StopInstall)
                   fileDownloader.StopDownload = StopInstall;


            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(@"Error in Install Progress", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void fileDownloader_DownloadCompleted(cUpgrade oUpdate, eDownloadStatus DownloadStatus)
        {
            try
            {
                var totalCount = totalOutDatedDriverCnt + totalOutDatedCompnentCnt;
                // A download counts as successful only if the status is Success and the saved file
                // actually exists on disk.
                if (DownloadStatus == eDownloadStatus.Success && File.Exists(oUpdate.LocalSavePath))
                {
                    // The overall percentage is counter * 100 / totalCount in integer math, so
                    // item 2 of 5 gives 40. A zero total throws and is logged.
                    driverInstallProgress(counter, totalCount,
                                                      (bIsComponentInstalling) ? curDownloadComponentName : curDownloadDriverName,
                                                      INSTALL_STAGES.DOWNLOAD_SUCCESS, (bIsComponentInstalling) ? INSTALL_TYPE.GAME_COMPONENT : INSTALL_TYPE.DRIVER,
                                                      ((counter * 100 / (totalCount))),
                                                      (bIsComponentInstalling) ? curComponentDownloadId : curDriverDownloadId, 0, 0, retry, 0);
                }
                else
                {
                    // When the install is being stopped, the failure is reported as
                    // DownloadAborted whatever status the downloader gave.
                    if (StopInstall)
                        DownloadStatus = eDownloadStatus.DownloadAborted;
                    
                    // On failure, the last argument carries the numeric download status, which is
                    // 0 in the success report.
                    driverInstallProgress(counter, totalCount,
                                                      (bIsComponentInstalling) ? curDownloadComponentName : curDownloadDriverName,
                                                      INSTALL_STAGES.DOWNLOAD_FAILURE, (bIsComponentInstalling) ? INSTALL_TYPE.GAME_COMPONENT : INSTALL_TYPE.DRIVER,
                                                      ((counter * 100 / (totalCount))),
                                                      (bIsComponentInstalling) ? curComponentDownloadId : curDriverDownloadId, 0, 0, retry, (int) DownloadStatus);
                }
                if (backgroundWorker != null && StopInstall)
                    fileDownloader.StopDownload = StopInstall;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(@"Error in Install Progress", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void fileDownloader_DownloadRetry(cUpgrade oUpdate, eDownloadStatus DownloadStatus, int retryCount)
        {
            try
            {
                // Stores the attempt number so later progress and completion reports include it.
                retry = retryCount;
                if (backgroundWorker != null && StopInstall)
                    fileDownloader.StopDownload = StopInstall;

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(@"Error in Install Progress", ex);
            }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CreateSystemRestorePoint()
        {
            long seqNumber = 0;
            try
            {
                if (SysRestore.NeedSystemRestorePoint() && SysRestore.SysRestoreAvailable())
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(@"Trying to create a restore point");

                    // StartRestore opens a restore point of type DeviceDriverInstall, and
                    // EndRestore closes it using the sequence number StartRestore returned.
                    SysRestore.StartRestore(GlobalObjects.GetProductName() + @" Driver Updates",
                        SysRestore.RestoreType.DeviceDriverInstall, out seqNumber);
                    SysRestore.EndRestore(seqNumber);
                    GlobalObjects.AppLogger.WriteLogVerbose(@"Created the restore point succesfully");
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(@"Error creating system restore point", ex);
                return false;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateDpInstXMlFile(string DriverFolderName, string strXMLPath, bool bRestore = false)
        {
            try
            {
                var dpinstXMLText = @"<?xml version='1.0' encoding='UTF-8' standalone='yes'?>";
                string style = string.Empty;
                style += @"<dpinst version='1.0'>";
                style += @"<driver path='" + DriverFolderName + @"' />";
                style += @"</dpinst>";

                dpinstXMLText += style;

                string sXMLSaveFIle = Path.Combine(strXMLPath, @"dpinst.xml");

                // Any existing file is deleted first because AppendAllText would otherwise add to
                // the old content.
                if (File.Exists(sXMLSaveFIle))
                {
                    File.Delete(sXMLSaveFIle);
                }

                GlobalObjects.AppLogger.WriteLogVerbose("Creating configuration file {0}", sXMLSaveFIle);
                File.AppendAllText(sXMLSaveFIle, dpinstXMLText);
                GlobalObjects.AppLogger.WriteLogVerbose("Created configuration file {0}", sXMLSaveFIle);

            }
            catch (Exception ex)
            {
                // Failures are only logged. Callers get no signal and may find no file or an old
                // one.
                GlobalObjects.AppLogger.LogException(@"Error Creating Dpinst.XML file", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetFileRepositoryPath(string strExeLocation, string strinf)
        {
            GlobalObjects.AppLogger.WriteLogVerbose(@"Trying to get the file repository path by Running {0} using process.Start()", strExeLocation);

            var process = new Process
            {
                StartInfo =
                {
                    FileName = strExeLocation,
                    Arguments = strinf,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };

            process.Start();
            // Standard error is drained asynchronously while standard output is read to its end
            // before WaitForExit. This keeps the child from blocking on a full pipe.
            process.BeginErrorReadLine();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            GlobalObjects.AppLogger.WriteLogVerbose(@"Got the file repository path for inf file {0}, path {1}", strinf, output);
            return output;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ExecuteComponentInst(string strExeLocation, string insCmdArg)
        {
            var oProcessStartInfo = new Process();
            oProcessStartInfo.StartInfo.FileName = strExeLocation;
            oProcessStartInfo.StartInfo.Arguments = insCmdArg;
            oProcessStartInfo.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            oProcessStartInfo.StartInfo.RedirectStandardOutput = true;
            oProcessStartInfo.StartInfo.RedirectStandardError = true;
            oProcessStartInfo.StartInfo.UseShellExecute = false;
            oProcessStartInfo.StartInfo.CreateNoWindow = true;
            oProcessStartInfo.Start();
            oProcessStartInfo.BeginErrorReadLine();

            oProcessStartInfo.StandardOutput.ReadToEnd();
            oProcessStartInfo.WaitForExit();
            // The calling thread blocks a further 30 seconds after the process has exited, before
            // the exit code is read.
            Thread.Sleep(30000);
            var exitCode = oProcessStartInfo.ExitCode.ToString(@"X");

            GlobalObjects.AppLogger.WriteLogVerbose(@"The Process of Running {0} Ended succesfully with exit code {1}", strExeLocation, exitCode);

            GlobalObjects.AppLogger.WriteLogVerbose(@"Closing the process instance and releasing resources");
            if (oProcessStartInfo != null)
            {
                oProcessStartInfo.Close();
            }
            return exitCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ExecuteDpInst(string strExeLocation, bool bRestore = false)
        {
            GlobalObjects.AppLogger.WriteLogVerbose(@"Creating a restore point");

            GlobalObjects.AppLogger.WriteLogVerbose(@"Trying to create a restore point by Running {0} using Process.Start()", strExeLocation);

            var process = new Process();
            process.StartInfo.FileName = strExeLocation;

            if (bRestore)
            {
                // The interval is set to 10 minutes before a restore run and reset to 10 minutes
                // afterwards, so every run starts from the same value.
                _restoreProcessInterval = TimeSpan.FromMinutes(10);
                process.StartInfo.Arguments = @"/q /new /restore /sw";
            }
            else
            {
                process.StartInfo.Arguments = @"/c /path ..\Drivers /q";
            }
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;

            process.Start();
            process.BeginErrorReadLine();
            if (bRestore)
            {
                GlobalObjects.AppLogger.WriteLogVerbose(@"Starting the restore point timer");
                // The timer fires every second on a thread pool thread while the process runs.
                // currentRestoreProcess gives its handler access to the running process.
                _restoreProcessTimer = new System.Timers.Timer { Enabled = true, Interval = 1000 };
                _restoreProcessTimer.Elapsed += _restoreProcessTimer_Elapsed;
                _restoreProcessTimer.Start();

                currentRestoreProcess = process;
            }

            // Reading standard output to its end blocks until the child closes the stream; only
            // then is WaitForExit called.
            process.StandardOutput.ReadToEnd();

            process.WaitForExit();

            if (bRestore)
            {
                // Stops the watchdog once the process has exited, so the handler fires no more for
                // this run.
                _restoreProcessTimer.Stop();
                _restoreProcessInterval = TimeSpan.FromMinutes(10);
            }

            var exitCode = process.ExitCode.ToString(@"X");
            GlobalObjects.AppLogger.WriteLogVerbose(@"The Process of Running {0} Ended succesfully with exit code {1}", strExeLocation, exitCode);

            GlobalObjects.AppLogger.WriteLogVerbose(@"Closing the process instance and releasing resources");
            if (process != null)
            {
                process.Close();
            }
            return exitCode;
        }

    }
}
