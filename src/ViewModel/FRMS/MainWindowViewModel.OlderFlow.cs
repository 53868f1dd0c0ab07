// The older product version's backup and restore completion handlers (Finish screen, SpeedUpPro, AnalyticsService, INI
// bookkeeping), moved out of MainWindowViewModel.Constructor.cs. Left out of the build: they use members that exist in no
// file of this program; the handlers the constructor wires are in MainWindowViewModel.Commands.cs (BackupCompletedClosure, RestoreCompletedClosure).
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;
using TALREVIK.Model.Common;
using TALREVIK.Views.UC;
using System.Threading;
using System.Runtime.InteropServices;
using System.Media;
using System.ServiceProcess;
using System.Windows.Shapes;
using TALREVIK.ViewModel.UC;
using TALREVIK.ViewModel.UC.GenSettings;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Upgrader;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Model.FRMS;
using TALREVIK.Views.Dialogs;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TALREVIK.Views.FRMS;
using BelbeRio.NagBase;
using BelbeRio.Shield;
using TALREVIK.ViewModel.Dialogs;
using System.Xml.XPath;
using Microsoft.VisualBasic;
using System.Security.Cryptography;
using System.Timers;
using System.Windows.Forms;
using BelbeRio.Utility;
using TALREVIK.UIClasses;
using System.Drawing;
using System.Runtime;
using Newtonsoft.Json;
using TALREVIK.Views.Splash;
using System.Diagnostics;


namespace TALREVIK.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Restore completion handler for the older flow. It records the counts on the Finish view
        /// model and may offer the SpeedUpPro window. It switches to the Finish screen only when a
        /// restart is required; otherwise the current screen stays. APP_BUSY is cleared in the
        /// finally block on every path, including a caught exception.
        /// </summary>
        private void oDriverScanner_RestoreComplete(int count, bool bRestartReq, int failedcount)
        {
            try
            {
                // The body runs through cUIThread on the application dispatcher because it sets
                // bound view-model properties and creates WPF windows, which has to happen on the
                // UI thread.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () => 
                {
                    // The completion time is stamped before GetDriverInstallRestoreDetails reads
                    // from oCleaningViewModel on the next lines.
                    oCleaningViewModel.iDriverInstallCompletedTime = GlobalObjects.GetCurrentEpochTime();
                    oFinishViewModel.iRestoreSuccessCount = count;
                    oFinishViewModel.iRestoreFailedCount = failedcount;
                    oFinishViewModel.strDriverInstallRestoreDetails = oCleaningViewModel.GetDriverInstallRestoreDetails();
                    // Send Analytics for Wifi Restore
                    Task.Factory.StartNew(() => AnalyticsService.TrackExperienceWiFiRestore(oCleaningViewModel));
                    if (oInAppPurchaseViewModel != null)
                    {
                        // The flag is computed from the success and failure counts stored just
                        // above, so those must be set first.
                        oInAppPurchaseViewModel.IsShowSpeedUpPro = BelbeRio.Base.GlobalObjects.GetSpeedupProIsExists(oFinishViewModel.iRestoreSuccessCount, oFinishViewModel.iRestoreFailedCount);

                        // Skipped while a blur dialog is up, so the modal SpeedUpPro window is not
                        // stacked on another overlay. A visible notification window is hidden
                        // first and is not shown again here.
                        if (BelbeRio.Base.GlobalObjects.IsSpeedUpPro && !UIGlobalObjects.bIsBlurDialogPresent)
                        {
                            if (UIGlobalObjects.NotificationWindow != null && UIGlobalObjects.NotificationWindow.IsVisible)
                            {
                                UIGlobalObjects.NotificationWindow.Hide();
                            }
                            // bIsDlgNotifierVisible is true for as long as the modal window is
                            // open: it is set before ShowDialog and cleared after it returns.
                            UIGlobalObjects.bIsDlgNotifierVisible = true;                        
                            TALREVIK.Views.FRMS.SpeedUpProWindow oSpeedUpProWindow = new TALREVIK.Views.FRMS.SpeedUpProWindow();
                            UIGlobalObjects.SpeedUpProNotificationWindow = oSpeedUpProWindow;
                            // ShowDialog blocks until the window closes. Only StartTrialNow goes
                            // on to the trial plan selection; any other result just closes the
                            // window.
                            eNotifierDlgResult eReturn = (eNotifierDlgResult)UIGlobalObjects.ShowDialog(oSpeedUpProWindow,true);
                            if (eReturn == eNotifierDlgResult.StartTrialNow)
                            {
                                oInAppPurchaseViewModel.IsTrialPlanPopUp = true;
                                oInAppPurchaseViewModel.mtdChangeSelection(oInAppPurchaseViewModel.TabContent.oSelectedPlans);
                                oInAppPurchaseViewModel.WIPTemp.Show();
                            }
                            UIGlobalObjects.bIsDlgNotifierVisible = false;
                        }
                    }

                    if (bRestartReq == true)
                    {
                        if (oInAppPurchaseViewModel != null)
                        {
                            // With a restart pending, SpeedUpPro is switched off even if the
                            // window above was just shown.
                            oInAppPurchaseViewModel.IsShowSpeedUpPro = false;
                        }

                        // Finish screen state for the restart case: restore requested, neither
                        // abort flag set, restart required. The two global flags are set in the
                        // same step so they agree with the screen.
                        oCleaningViewModel.eDriverScanStatus = cUIEnum.eScanStatus.ScanStopped;
                        oFinishViewModel.bDriverRestoreReq = true;
                        oFinishViewModel.bDriverAborted = false;
                        oFinishViewModel.bDriverRestoreAborted = false;
                        oFinishViewModel.bRestartReq = true;
                        GlobalObjects.ISREBOOT = true;
                        GlobalObjects.BACKUP_DRIVER = false;

                        ShowMainWindowUserControl(win_FinishControl, cEnumsAll.eMainMenuTabs.None);                      
                    }
                });
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Exception while working on Restore Process ---> oDriverScanner_RestoreComplete()", e);
            }
            finally
            {
                // Runs whether the dispatched work completed or threw.
                BelbeRio.Base.GlobalObjects.APP_BUSY = false;
            }
        }
        /// <summary>
        /// This method will be called when backup process is completed.
        /// </summary>
        /// <param name="count"></param>
        /// <param name="BackupDate"></param>
        /// <param name="bkpFailCount"></param>
        /// <param name="backupSuccess"></param>
        private void oDriverScanner_BackupComplete(int count, string BackupDate, int bkpFailCount, int backupSuccess, bool bAbort)
        {
            // Backup completion handler. backupSuccess, count, bkpFailCount and bAbort together
            // pick one of three endings: the disk-space message, a return to the home screen, or
            // the Finish screen. Nothing happens when oBackupHomeViewModel is null.
            try
            {
                if (oBackupHomeViewModel != null)
                {
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        Dictionary<string, StringBuilder> bkpInfo = null;

                        #region Write code to read backup log if backup is aborted.

                        // Abort path. It is taken only when an abort was reported and the backup
                        // folder still holds the backup log INI.
                        if (bAbort == true && Directory.Exists(GlobalObjects.GENERAL_SETTINGS.strBackupLocation) && File.Exists(GlobalObjects.GENERAL_SETTINGS.strBackupLocation + System.IO.Path.DirectorySeparatorChar + TALREVIK.Utils.cConstants.C_CONST_BACKUP_LOG_INI))
                        {
                            // The installer thread is stopped and joined before the selection is
                            // cleared and before the backup folder can be deleted below, so it is
                            // no longer writing there.
                            if (bgDriverInstallerJOB.IsAlive == true)
                            {
                                bgDriverInstallerJOB.Abort();
                                bgDriverInstallerJOB.Join();
                            }

                            oMainScanner.oDriverScanner.ClearSelection(false);
                            // bkpInfo becomes non-null here. If the folder is deleted below, the
                            // rewrite block is skipped and bkpInfo stays non-null. An aborted run
                            // then falls through to the home-screen branch rather than the
                            // disk-space message.
                            bkpInfo = GlobalObjects.SERIALIZE_DATA.LoadIniFileContent(GlobalObjects.GENERAL_SETTINGS.strBackupLocation + System.IO.Path.DirectorySeparatorChar + TALREVIK.Utils.cConstants.C_CONST_BACKUP_LOG_INI);

                            // Whenever the log names an "Existing Backup Dir", the current backup
                            // folder is deleted, whatever the value or size says. The recorded
                            // size is also carried over only when that folder exists and "Size Of
                            // Files In MB" passes IsPositiveNumber. Without the key, nothing is
                            // deleted.
                            if (bkpInfo.ContainsKey("Existing Backup Dir"))
                            {
                                StringBuilder strbkplocal = null;
                                bkpInfo.TryGetValue("Existing Backup Dir", out strbkplocal);

                                if (strbkplocal != null && strbkplocal.Length > 0)
                                {
                                    if (Directory.Exists(strbkplocal.ToString()))
                                    {
                                        if (bkpInfo.ContainsKey("Size Of Files In MB"))
                                        {
                                            StringBuilder sbSize = null;
                                            bkpInfo.TryGetValue("Size Of Files In MB", out sbSize);

                                            if (sbSize != null && GlobalObjects.IsPositiveNumber(sbSize.ToString()) == true)
                                            {
                                                if (Directory.Exists(GlobalObjects.GENERAL_SETTINGS.strBackupLocation))
                                                {
                                                    Directory.Delete(GlobalObjects.GENERAL_SETTINGS.strBackupLocation, true);
                                                }
                                                oFinishViewModel.fDriverBackupSize = Convert.ToDouble(sbSize.ToString());
                                            }
                                            else
                                            {
                                                if (Directory.Exists(GlobalObjects.GENERAL_SETTINGS.strBackupLocation))
                                                {
                                                    Directory.Delete(GlobalObjects.GENERAL_SETTINGS.strBackupLocation, true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (Directory.Exists(GlobalObjects.GENERAL_SETTINGS.strBackupLocation))
                                            {
                                                Directory.Delete(GlobalObjects.GENERAL_SETTINGS.strBackupLocation, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (Directory.Exists(GlobalObjects.GENERAL_SETTINGS.strBackupLocation))
                                        {
                                            Directory.Delete(GlobalObjects.GENERAL_SETTINGS.strBackupLocation, true);
                                        }
                                    }
                                }
                                else
                                {
                                    if (Directory.Exists(GlobalObjects.GENERAL_SETTINGS.strBackupLocation))
                                    {
                                        Directory.Delete(GlobalObjects.GENERAL_SETTINGS.strBackupLocation, true);
                                    }
                                }
                            }
                        }

                        #endregion

                        #region Edit for Driver Information

                        // Rewrite of the backup log. Each of the five keys is removed before it is
                        // added again, because Dictionary.Add throws on a key that is already
                        // present.
                        if (Directory.Exists(GlobalObjects.GENERAL_SETTINGS.strBackupLocation) && File.Exists(GlobalObjects.GENERAL_SETTINGS.strBackupLocation + System.IO.Path.DirectorySeparatorChar + TALREVIK.Utils.cConstants.C_CONST_BACKUP_LOG_INI))
                        {
                            bkpInfo = GlobalObjects.SERIALIZE_DATA.LoadIniFileContent(GlobalObjects.GENERAL_SETTINGS.strBackupLocation + System.IO.Path.DirectorySeparatorChar + TALREVIK.Utils.cConstants.C_CONST_BACKUP_LOG_INI);

                            if (bkpInfo.ContainsKey("Version"))
                            {
                                bkpInfo.Remove("Version");
                            }
                            if (bkpInfo.ContainsKey("Driver Path"))
                            {
                                bkpInfo.Remove("Driver Path");
                            }
                            if (bkpInfo.ContainsKey("File Count"))
                            {
                                bkpInfo.Remove("File Count");
                            }
                            if (bkpInfo.ContainsKey("Existing Backup Dir"))
                            {
                                bkpInfo.Remove("Existing Backup Dir");
                            }
                            if (bkpInfo.ContainsKey("Size Of Files In MB"))
                            {
                                bkpInfo.Remove("Size Of Files In MB");
                            }

                            StringBuilder version = new StringBuilder(GlobalObjects.GetProductVersion("BIT_DU.exe"));
                            bkpInfo.Add("Version", version);
                            StringBuilder DriverPath = new StringBuilder(GlobalObjects.GENERAL_SETTINGS.strBackupLocation);
                            bkpInfo.Add("Driver Path", DriverPath);
                            // "File Count" takes backupSuccess, not count.
                            StringBuilder size = new StringBuilder(backupSuccess.ToString());
                            bkpInfo.Add("File Count", size);

                            // The key is written only when the previous backup folder exists. A
                            // later abort then finds no key and leaves the current folder in
                            // place.
                            if (Directory.Exists(GlobalObjects.GENERAL_SETTINGS.strPrevBackupLocation))
                            {
                                StringBuilder strbkplocal = new StringBuilder(GlobalObjects.GENERAL_SETTINGS.strPrevBackupLocation);
                                bkpInfo.Add("Existing Backup Dir", strbkplocal);
                            }

                            // Both branches measure strBackupLocation with the same call, so the
                            // starting value from fDriverBackupSize is always replaced.
                            double doubletSize = oFinishViewModel.fDriverBackupSize;
                            if (GlobalObjects.GENERAL_SETTINGS.bBackUpWinDrive == true)
                            {
                                doubletSize = GlobalObjects.GetDirectorySize(BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.strBackupLocation, GlobalObjects.GENERAL_SETTINGS.strBackupLocation, true);
                            }
                            else
                            {
                                doubletSize = GlobalObjects.GetDirectorySize(GlobalObjects.GENERAL_SETTINGS.strBackupLocation, GlobalObjects.GENERAL_SETTINGS.strBackupLocation, true);
                            }

                            // Two divisions by 1024 for the "In MB" key: 52428800 gives 50. The
                            // text comes from double.ToString and follows the current culture.
                            string sSize = ((doubletSize / 1024f) / 1024f).ToString();
                            StringBuilder strSize = new StringBuilder(sSize);
                            bkpInfo.Add("Size Of Files In MB", strSize);

                            GlobalObjects.SERIALIZE_DATA.WriteIniFromDictionary(GlobalObjects.GENERAL_SETTINGS.strBackupLocation + System.IO.Path.DirectorySeparatorChar + TALREVIK.Utils.cConstants.C_CONST_BACKUP_LOG_INI, bkpInfo);

                            // A copy of the updated log goes to the previous backup folder,
                            // overwriting any copy already there.
                            if (Directory.Exists(GlobalObjects.GENERAL_SETTINGS.strPrevBackupLocation))
                            {
                                System.IO.File.Copy(GlobalObjects.GENERAL_SETTINGS.strBackupLocation + System.IO.Path.DirectorySeparatorChar + TALREVIK.Utils.cConstants.C_CONST_BACKUP_LOG_INI, GlobalObjects.GENERAL_SETTINGS.strPrevBackupLocation + System.IO.Path.DirectorySeparatorChar + TALREVIK.Utils.cConstants.C_CONST_BACKUP_LOG_INI, true);
                                // SetAttributes replaces all attributes, so the copy ends up with
                                // Hidden alone.
                                System.IO.File.SetAttributes(GlobalObjects.GENERAL_SETTINGS.strPrevBackupLocation + System.IO.Path.DirectorySeparatorChar + TALREVIK.Utils.cConstants.C_CONST_BACKUP_LOG_INI, System.IO.FileAttributes.Hidden);
                            }
                        }
                        #endregion

                        oCleaningViewModel.iDriverInstallCompletedTime = GlobalObjects.GetCurrentEpochTime();
                        oFinishViewModel.iSuccessfullyBackedupCount = count;
                        oFinishViewModel.iUnableToBackupCount = bkpFailCount;
                        oFinishViewModel.strDriverInstallRestoreDetails = oCleaningViewModel.GetDriverInstallRestoreDetails();
                        // Send Analytics for Wifi Backup
                        Task.Factory.StartNew(() => AnalyticsService.TrackExperienceWiFiBackup(oCleaningViewModel));
                        // && binds tighter than ||, so the check is bkpInfo == null ||
                        // (backupSuccess == 0 && bBackUpWinDrive). bkpInfo is null only when no
                        // backup log was found by either block above.
                        if (bkpInfo == null || backupSuccess == 0 && BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.bBackUpWinDrive == true)
                        {
                            TALREVIK.ViewModel.Dialogs.cDialogNotifier.ShowBlurDialog(eNotifierDialogName.InformationBox, true, new object[] { "Insufficient disk space for backing up critical Windows drive drivers." });
                            return;
                        }
                        else if (count == 0 || bAbort == true)
                        {
                            // A zero count or an abort returns to the home screen; the Finish
                            // screen is not shown.
                            oMainScanner.oDriverScanner.ClearSelection(false);
                            ShowMainWindowUserControl(win_MenuHomeControl, cEnumsAll.eMainMenuTabs.None);                            
                            return;
                        }
                        else
                        {

                            if (oInAppPurchaseViewModel != null)
                            {
                                oInAppPurchaseViewModel.IsShowSpeedUpPro = BelbeRio.Base.GlobalObjects.GetSpeedupProIsExists(oFinishViewModel.iSuccessfullyBackedupCount, oFinishViewModel.iUnableToBackupCount);
                                if (BelbeRio.Base.GlobalObjects.IsSpeedUpPro && !UIGlobalObjects.bIsBlurDialogPresent)
                                {
                                    if (UIGlobalObjects.NotificationWindow != null && UIGlobalObjects.NotificationWindow.IsVisible)
                                    {
                                        UIGlobalObjects.NotificationWindow.Hide();
                                    }
                                    UIGlobalObjects.bIsDlgNotifierVisible = true;
                                    TALREVIK.Views.FRMS.SpeedUpProWindow oSpeedUpProWindow = new TALREVIK.Views.FRMS.SpeedUpProWindow();
                                    UIGlobalObjects.SpeedUpProNotificationWindow = oSpeedUpProWindow;
                                    eNotifierDlgResult eReturn = (eNotifierDlgResult)UIGlobalObjects.ShowDialog(oSpeedUpProWindow,true);
                                    if (eReturn == eNotifierDlgResult.StartTrialNow)
                                    {
                                        oInAppPurchaseViewModel.IsTrialPlanPopUp = true;
                                        oInAppPurchaseViewModel.mtdChangeSelection(oInAppPurchaseViewModel.TabContent.oSelectedPlans);
                                        oInAppPurchaseViewModel.WIPTemp.Show();
                                    }
                                    UIGlobalObjects.bIsDlgNotifierVisible = false;
                                } 
                            }

                            oCleaningViewModel.eDriverScanStatus = cUIEnum.eScanStatus.ScanCompletedFound;
                            // A negative backupSuccess matches neither branch and leaves
                            // bDriverAborted and bDriverBkpReq as they were.
                            if (backupSuccess == 0)
                            {
                                oFinishViewModel.bDriverAborted = false;
                                oFinishViewModel.bDriverBkpReq = false;
                                TALREVIK.ViewModel.Dialogs.cDialogNotifier.ShowBlurDialog(eNotifierDialogName.InformationBox, true, new object[] { cUIMessages.crBackupCouldNotUpdryInfo });                                               
                            }                                 
                            else if (backupSuccess > 0)
                            {
                                oFinishViewModel.bDriverAborted = false;
                                oFinishViewModel.bDriverBkpReq = true;                             
                            }
                            // Restore and restart flags are cleared on every path that reaches the
                            // Finish screen here.
                            oFinishViewModel.bDriverRestoreReq = false;
                            oFinishViewModel.bRestartReq = false;
                            GlobalObjects.BACKUP_DRIVER = false;
                            ShowMainWindowUserControl(win_FinishControl, cEnumsAll.eMainMenuTabs.None);                           
                        }
                    });
                }
                else
                    return;
                    
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Exception while working on Backup Process ---> oDriverScanner_BackupComplete()", e);
            }

        }
    }
}
