/*
 * Runs the main window's system-tray side and a few background jobs. Tray menu and notify-icon
 * handlers share one gate: when GlobalObjects.IsAppBusy() is true they only show the main window
 * and a wait message; otherwise they either show a message for the reboot-cleaning flag or move to
 * a screen. Balloon tips, minimizing to the tray and a three-frame icon animation all act on
 * notifyIconShellTray, and the animation frame is kept in _IconImage and advanced by
 * oShellTrayAnimaton_Timer. Background workers launch a toast tool and fetch an upgrade list,
 * which is filtered to the user folder and handed to the updater on completion. USB arrivals
 * enable TimerShowUSBNotification, whose tick shows a device popup.
 */
using TALREVIK.UIClasses;
using System;
using System.Collections.Generic;
using System.Windows;
using TALREVIK.ViewModel.Dialogs;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Utility;
using System.IO;
using System.Windows.Threading;
using TALREVIK.ViewModel.Utils;
using System.Diagnostics;
using System.Windows.Forms;
using TALREVIK.ViewModel.UC;
using BelbeRio.Upgrader;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using TALREVIK.Views.UC;
using Microsoft.Win32.TaskScheduler;

namespace TALREVIK.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region Events

        //This event fires when Backup option has been chosen by user.
        void oMenuItem_Backup_Click(object sender, EventArgs e)
        {
            // Each of the three branches shows the main window before opening a dialog or changing
            // screen. Any exception is logged and not rethrown.
            try
            {
                // A busy application gets only the PROCESSFROMTRAYNOWAIT message. The backup
                // screen is not opened.
                if (!GlobalObjects.IsAppBusy())
                {
                    // When reboot cleaning is pending, the SafeToTakeBackup message is shown in
                    // place of the backup screen.
                    if (GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                    {
                        ShowMainWindow();
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("SafeToTakeBackup"), MessageDialogType.OK, null);
                    }
                    else
                    {
                        ShowMainWindow();
                        // Only the window named WinInstallPopup is closed before the switch to the
                        // Backup overview.
                        cWindowsUtils.CloseOtherWindows("WinInstallPopup");
                        ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Backup, cEventHandler.eResultChildScreen.Overview);
                    }
                }
                else
                {
                    ShowMainWindow();
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("PROCESSFROMTRAYNOWAIT"), MessageDialogType.OK, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Invoking after clicking Backup :", ex);
            }



        }

        //This event fires when Restore option has been chosen by user.
        void oMenuItem_Restore_Click(object sender, EventArgs e)
        {
            // Follows the same busy, reboot-cleaning and navigate order as the Backup handler, but
            // ends on the Restore overview.
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    // The Restore path checks the same reboot-cleaning flag and shows the same
                    // SafeToTakeBackup key.
                    if (GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                    {
                        ShowMainWindow();
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("SafeToTakeBackup"), MessageDialogType.OK, null);
                    }
                    else
                    {
                        ShowMainWindow();
                        cWindowsUtils.CloseOtherWindows("WinInstallPopup");
                        ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Restore, cEventHandler.eResultChildScreen.Overview);
                    }
                }
                else
                {
                    ShowMainWindow();
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("PROCESSFROMTRAYNOWAIT"), MessageDialogType.OK, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Invoking after clicking Restore :", ex);
            }

        }

        //This event fires when support option has been chosen by user
        void oMenuItem_Support_Click(object sender, EventArgs e)
        {
            // Uses the same busy and reboot-cleaning gates as Backup and Restore. Its final action
            // opens a page through the shell and does not change the main window's screen.
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    if (GlobalObjects.ISREBOOTCLEANINGREQUIRED)
                    {
                        ShowMainWindow();
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("SafeToTakeBackup"), MessageDialogType.OK, null);
                    }
                    else
                    {
                        // BuildUrl takes the help base URL and the page name "support.aspx".
                        // Process.Start then passes the result to the shell's default handler, so
                        // the main window is not shown on this branch.
                        Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetHelpURL(),false,0,"support.aspx"));
                    }

                }
                else
                {
                    ShowMainWindow();
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("PROCESSFROMTRAYNOWAIT"), MessageDialogType.OK, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Invoking after clicking Restore :", ex);
            }

        }

        //This event fires when show update option has been chosen by user.
        void oMenuItem_ShowUpdate_Click(object sender, EventArgs e)
        {

            // Unlike the other menu items, this item never changes screen and skips the
            // reboot-cleaning check. When idle it only shows the window and closes
            // WinInstallPopup.
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    ShowMainWindow();
                    cWindowsUtils.CloseOtherWindows("WinInstallPopup");
                }
                else
                {
                    ShowMainWindow();
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("PROCESSFROMTRAYNOWAIT"), MessageDialogType.OK, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Invoking after clicking Update :", ex);
            }
        }

        //This event fires when exit option has been chosen by user.
        void oMenuItem_Exit_Click(object sender, EventArgs e)
        {

            // Exit is refused while busy, and that case shows the FORUPDATINGDRIVER key, not the
            // wait message the other items use.
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    // Shutdown is passed to cUIThread.UIThread together with the WPF application's
                    // dispatcher.
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () => System.Windows.Application.Current.Shutdown());
                }
                else
                {
                    ShowMainWindow();
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("FORUPDATINGDRIVER"), MessageDialogType.OK, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Invoking after clicking Exit :", ex);
            }
        }

        //This event fires when user does double click on notify icon in Shell Tray
        void oNotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            // Closes the window that ClosePPINagWindow targets before showing the main window. The
            // balloon-click handler below does the same two steps.
            try
            {
                cWindowsUtils.ClosePPINagWindow();
                ShowMainWindow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Invoking after double clicking on notify icon in shell tray :", ex);
            }

        }

        /// <summary>
        /// Handles a click on a balloon tip raised by ShowShellTrayIcon. It behaves exactly like a
        /// double-click on the tray icon.
        /// </summary>
        void oNotifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            try
            {
                cWindowsUtils.ClosePPINagWindow();
                ShowMainWindow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Invoking after clicking on tooltip in shell tray:", ex);
            }


        }

       #endregion
        #region Shell Tray
        /// <summary>
        /// Shows a balloon tip only when the app is not silent and notifications are not turned
        /// off. In either case the icon's visibility and text are left unchanged. timeout is passed
        /// straight to ShowBalloonTip, which takes milliseconds.
        /// </summary>
        public void ShowShellTrayIcon(int timeout, string sTitle, string sText, ToolTipIcon oIcon, string sNotifyToolTopText = "")
        {
            try
            {
                /*Skip when notifications are turned off*/
                if (!GlobalObjects.SILENT_APP && !GlobalObjects.GENERAL_SETTINGS.TurnOffNotification)
                {
                    notifyIconShellTray.Visible = true;
                    if (!string.IsNullOrEmpty(sNotifyToolTopText))
                    {
                        // The tooltip is replaced only when a non-empty value is passed, so an
                        // empty sNotifyToolTopText keeps the text already on the icon.
                        notifyIconShellTray.SetNotifyIconText(sNotifyToolTopText);
                    }
                    notifyIconShellTray.BalloonTipText = sText;
                    notifyIconShellTray.BalloonTipTitle = sTitle;
                    notifyIconShellTray.BalloonTipIcon = oIcon;
                    notifyIconShellTray.ShowBalloonTip(timeout);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException($"Exception in method ShowShellTrayIcon().", ex);
            }
        }
        /// <summary>
        /// Minimizing application to System tray
        /// </summary>
        internal void MinimizeToSystemTray(bool bIsShowToolTip = true)
        {
            // The main window is hidden in both branches, and AppMinimizedToShellTray is set in
            // both. StopShellTrayAnimation later reads that flag to pick its tooltip.
            try
            {
                if (!GlobalObjects.SILENT_APP)
                {
                    App.oMainWindowReference.Hide();
                    notifyIconShellTray.Visible = true;
                    if (bIsShowToolTip)
                    {
                        // The balloon is shown with the APPRUNNING key as both body and tooltip.
                        // ShowShellTrayIcon can still suppress the balloon if notifications are
                        // off.
                        ShowShellTrayIcon(3, GlobalObjects.GetProductNameDesc(),StringLoader.GetString("APPRUNNING"), ToolTipIcon.Info,
                            StringLoader.GetString("APPRUNNING"));
                    }
                    GlobalObjects.AppMinimizedToShellTray = true;
                }
                else
                {
                    App.oMainWindowReference.Hide();
                    // In silent mode the icon is shown only when the first argument, compared in
                    // lower case, is "-silenttoshell". It is hidden when there are no arguments.
                    // Any other first argument leaves visibility as it was.
                    if (App.LOCAL_CURR_PARAMS.Count > 0)
                    {
                        if (App.LOCAL_CURR_PARAMS[0].ToLower() == "-silenttoshell")
                        {
                            notifyIconShellTray.Visible = true;
                        }
                    }
                    else
                    {
                        notifyIconShellTray.Visible = false;
                    }
                    GlobalObjects.AppMinimizedToShellTray = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException($"Exception in method MinimizeToSystemTray(). " + ex.Message, ex);
            }
        }
        #endregion

        #region Background worker function
        /// <summary>
        /// Runs on a background worker, so the blocking wait inside ShowToastNotification holds the
        /// worker and not the calling thread. Arguments that are not strings are ignored.
        /// </summary>
        void bgToastNotification_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (e.Argument is string) //If yes then its string
                {
                    string sMsg = (string)e.Argument;
                    ShowToastNotification(sMsg);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Show toast notification could not initiate due to exception. ", ex);
            }

        }

        #endregion

        #region Function Region

        /// <summary>
        /// (This will show nitification to user based on the download status)
        /// Invoke : private void bgToastNotification_DoWork(object sender, DoWorkEventArgs e) //Invoke fron background worker in main window
        /// </summary>
        /// <param name="strDescription"></param>
        private void ShowToastNotification(string strDescription)
        {
            // If the notifier executable is not in the startup folder, nothing happens and nothing
            // is logged.
            try
            {
                //Get tool path
                string strToast = Path.Combine(GlobalObjects.GetApplicationStartupPath(), "ToastNotifier.exe");
                if (File.Exists(strToast))
                {
                    Process oTostProcess = new Process();
                    oTostProcess.StartInfo.FileName = strToast;
                    // The running module's file name without folder or extension is worked out by
                    // hand. For example, C:\Apps\Tool.exe gives "Tool.exe" after the last
                    // backslash, and removing four characters leaves "Tool".
                    string strApplicationName = Process.GetCurrentProcess().MainModule.FileVersionInfo.FileName;
                    strApplicationName = strApplicationName.Substring(strApplicationName.LastIndexOf(@"\") + 1);
                    strApplicationName = strApplicationName.Substring(0, strApplicationName.Length - 4);
                    // The tool gets a single argument string, the application name and the
                    // description joined by a comma, e.g. "Tool,Download complete".
                    oTostProcess.StartInfo.Arguments = strApplicationName + "," + strDescription;
                    oTostProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    oTostProcess.StartInfo.RedirectStandardOutput = true;
                    oTostProcess.StartInfo.RedirectStandardError = true;
                    // Redirecting output and error requires UseShellExecute to be false. The
                    // asynchronous reads that follow keep both pipes drained while WaitForExit
                    // blocks until the tool ends.
                    oTostProcess.StartInfo.UseShellExecute = false;
                    oTostProcess.StartInfo.CreateNoWindow = true;
                    oTostProcess.Start();
                    oTostProcess.BeginOutputReadLine();
                    oTostProcess.BeginErrorReadLine();
                    oTostProcess.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in method ShowToastNotification().", ex);
            }
            finally
            {

            }
        }

        #endregion

        #region System Tray Animation
        public void InitializeShellTrayForAnimation()
        {
            try
            {
                // Must run once before AnimateShellTray enables the timer. Each call adds another
                // Elapsed subscription, and the 298 ms interval sets how long each frame is shown.
                _IconImage = 1;
                oShellTrayAnimaton_Timer.Interval = 298;
                oShellTrayAnimaton_Timer.Elapsed += new System.Timers.ElapsedEventHandler(oShellTrayAnimaton_Timer_Elapsed);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in method InitializeShellTrayForAnimation() :", ex);
            }

        }

        /// <summary>
        /// (This method keep changing the shell tray icon repedetly to show animation)
        /// Invoke : Directly from Timer object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void oShellTrayAnimaton_Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Frames cycle 1 → 2 → 3 → 1. State 1 shows resource _2, state 2 shows _1, and
                // state 3 shows _3, so a full loop takes about three intervals, roughly 894 ms.
                // Any other value of _IconImage leaves the icon unchanged.
                switch (_IconImage)
                {
                    case 1:
                        notifyIconShellTray.Icon = Properties.Resources._2;
                        _IconImage = 2;
                        break;
                    case 2:
                        notifyIconShellTray.Icon = Properties.Resources._1;
                        _IconImage = 3;
                        break;
                    case 3:
                        notifyIconShellTray.Icon = Properties.Resources._3;
                        _IconImage = 1;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in method oShellTrayAnimaton_Timer_Elapsed() :", ex);
            }
        }

        /// <summary>
        /// This will start the shell tray animation, if scan process is running ,it will show tooltip 1st.
        /// Invoke: public void AnimateShellTray(string sToolTip) //Invoke from Tab Overview/Restore/Driver Update 
        /// </summary>
        /// <param name="sToolTip"></param>
        public void AnimateShellTray(string sToolTip = "")
        {

            try
            {
                // The tooltip is trimmed and the balloon shown only when not silent. The frame
                // reset, tooltip, visibility and timer start below run in every mode.
                if (!GlobalObjects.SILENT_APP)
                {
                    //If Tooltip string excceed desireable length then trim it
                    if (!string.IsNullOrEmpty(sToolTip) && sToolTip.Length > 63)
                    {
                        // Texts longer than 63 characters are cut to 60 plus "...". For example, a
                        // 70-character text becomes 63 characters, and a text of exactly 63 is
                        // kept as is.
                        sToolTip = sToolTip.Substring(0, 60) + "...";
                    }
                    ShowShellTrayIcon(3, GlobalObjects.GetProductNameDesc(), sToolTip, ToolTipIcon.Info);
                }
                // Resetting to state 1 makes each new animation start on the same frame.
                _IconImage = 1;
                notifyIconShellTray.Text = sToolTip;
                notifyIconShellTray.Visible = true;
                oShellTrayAnimaton_Timer.Enabled = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in method AnimateShellTray() :", ex);
            }
        }

        /// <summary>
        /// (This method used to stop the animation of shell tray ).
        /// Invoke :  public void StopShellTrayAnimation() //Invoke Window close, After download driver/files
        /// </summary>
        public void StopShellTrayAnimation()
        {
            try
            {
                // Disabling the timer stops further frame changes. The static application icon
                // then replaces whichever frame was showing.
                oShellTrayAnimaton_Timer.Enabled = false;
                // The tooltip text depends on AppMinimizedToShellTray, which MinimizeToSystemTray
                // sets: APPRUNNING when minimized, otherwise the product description.
                notifyIconShellTray.Text = GlobalObjects.AppMinimizedToShellTray == true ? StringLoader.GetString("APPRUNNING") : GlobalObjects.GetProductNameDesc() ;
                notifyIconShellTray.Icon = Properties.Resources.application;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in method StopShellTrayAnimation() :", ex);
            }
        }
        #endregion
        #region InstallApp
        void bgInstallApp_DoWork(object sender, DoWorkEventArgs e)
        {
            // Any early return leaves e.Result null. The completed handler then only hides the
            // loader and opens no updater.
            UpgradeManager oUpgradeManager = null;
            List<cUpgrade> lstUpgrades = null;
            try
            {
                // Starts a loader with the SEARCHING_UPGRADE key. bgInstallApp_RunWorkerCompleted
                // is the handler that hides it again.
                ShowHideLoader(true, StringLoader.GetString("SEARCHING_UPGRADE"));
                oUpgradeManager = new UpgradeManager();
                //Get url from config file
                string strUrl = GlobalObjects.GetKeyFromConfig<string>("MainXMLFileUrl");
                if (string.IsNullOrEmpty(strUrl))
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Reading 'MainXMLFileUrl' key from config for auto update has been returned NULL.");
                    return;
                }
                string strWebPageContent = "";
                // A failed download shows the UNABLE_CONNECT_UPDATESERVER dialog. A successful
                // download with empty content only logs and returns.
                if (oUpgradeManager.fileDownloader.DownloadWebPage(strUrl, out strWebPageContent))
                {
                    if (string.IsNullOrEmpty(strWebPageContent))
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("xml update file downloaded from server is empty.");
                        return;
                    }
                    //Save the download file content to local xml file
                    GlobalObjects.AppLogger.WriteToFile(strWebPageContent, GlobalObjects.GetXmlA_P_MFile());
                    //Deserialize the downloaded file and store the properties to user defined object list
                    if (!GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref lstUpgrades, GlobalObjects.GetXmlA_P_MFile()))
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Deserializing the file(xml) has been returned NULL.");
                        return;
                    }
                    string strAppUserPath = GlobalObjects.GetAPP_USER_PATH();
                    // Each entry's Key is treated as a path relative to the user folder. Entries
                    // whose Key resolves outside that folder are dropped before any save path is
                    // built, and the number dropped is logged.
                    int iRemoved = lstUpgrades.RemoveAll(x => !IsTargetInsideFolder(strAppUserPath, x.Key));
                    if (iRemoved > 0)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("Skipped " + iRemoved + " upgrade entries with a target path outside the user folder.");
                    }
                    // Only the remaining entries get LocalSavePath, which is the user folder
                    // combined with their Key.
                    lstUpgrades.ForEach(x => x.LocalSavePath = Path.Combine(strAppUserPath, x.Key));
                    //Add to upgrade list
                    oUpgradeManager.LsUpdatesToDownload = lstUpgrades;
                    // The manager travels to the completed handler through e.Result. Nulling the
                    // local in finally drops only the local reference, not this one.
                    e.Result = oUpgradeManager;
                }
                else
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("UNABLE_CONNECT_UPDATESERVER"), MessageDialogType.OK, null);
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in method on bgInstallApp_DoWork() while downloading install.xml", ex);
            }
            finally
            {
                oUpgradeManager = null;//Not usefull now
            }
        }

        private static bool IsTargetInsideFolder(string strBaseFolder, string strTargetPath)
        {
            // An empty base folder falls back to the current directory. The base is normalized to
            // end with a separator, so a sibling such as C:\Data\AppOld does not pass as inside
            // C:\Data\App.
            string strFullBase = Path.GetFullPath(string.IsNullOrEmpty(strBaseFolder) ? "." : strBaseFolder);
            if (!strFullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                strFullBase += Path.DirectorySeparatorChar;
            }
            // The target is resolved against the base before comparing. For base C:\Data\App,
            // "sub\x.dll" gives C:\Data\App\sub\x.dll and is accepted, while "..\x.dll" gives
            // C:\Data\x.dll and is rejected. A rooted Key such as C:\Windows\x.dll replaces the
            // base in Path.Combine and is rejected.
            string strFullTarget = Path.GetFullPath(Path.Combine(strBaseFolder, strTargetPath));
            // The prefix comparison ignores case, so C:\DATA\APP\file is accepted for base
            // C:\Data\App.
            return strFullTarget.StartsWith(strFullBase, StringComparison.OrdinalIgnoreCase);
        }

        void bgInstallApp_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The loader is hidden whether or not the worker produced a manager.
                ShowHideLoader(false, "");
                if (e.Result != null && e.Result is UpgradeManager)
                {
                    // The updater opens only when DoWork stored an UpgradeManager, which happens
                    // only after a download and deserialization both succeed.
                    cWindowsUtils.ShowUpdator((UpgradeManager)e.Result);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException($"Exception in method bgInstallApp_RunWorkerCompleted(). ", ex);
            }
        }
        #endregion

        /// <summary>
        /// //This method will close child windows when main window lose activity 
        /// </summary>
        /// <param name="bActive"></param>
        public void WindowActiveInactive(bool bActive)
        {
            var d = new TALREVIK.Views.Controls.ucTimePicker();
            try
            {
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                   
                    
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException($"Exception in method WindowActiveInactive(). ",ex);
            }
        }

       

        #region Search Usage
        public void SearchScanResult(object strInputText)
        {
            try
            {
                // Switches to the ScanResult overview only when another screen is current, so
                // searching while already there keeps the current child screen.
                if (this.oCurrentMainScreen != BelbeRio.Base.cEnumsAll.eMainScreen.ScanResult)
                {
                    this.ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.ScanResult, cEventHandler.eResultChildScreen.Overview);
                }
                // The input is turned into text with ToString. A null input throws here and is
                // logged by the catch below.
                oScanResultViewModel.ShowSearchResult(strInputText.ToString());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception in method SearchScanResult() :", ex);
            }
        }
        #endregion

        #region Detect when a USB device is plugged in

        public void DeviceDetected(System.IntPtr lParam)
        {
            try
            {
                // Detection proceeds unless SkipNotifierIfVM is set and the machine is a virtual
                // machine. Either flag being false is enough to continue.
                if ((!GlobalObjects.SkipNotifierIfVM) || (!GlobalObjects.oHardwareDetails.IsVirtualMachine))
                {
                    // This method only enables the timer. The popup itself is shown later by
                    // TimerShowUSBNotification_Tick, and only if no scan is running and the app is
                    // not busy.
                    if (this.oMainScanner.oDriverScanner.IsPNPDeviceConencted(lParam) && !GlobalObjects.SCAN_RUNNING && !GlobalObjects.APP_BUSY)
                    {
                        TimerShowUSBNotification.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException($"Exception in method DeviceDetected() :", ex);
            }
        }

        private void TimerShowUSBNotification_Tick(object sender, EventArgs e)
        {
            try
            {
                // While the USB list is empty the timer is not disabled, so this check repeats on
                // every tick until an entry appears.
                if (this.oMainScanner.oDriverScanner._uSBDeviceInfo.Count > 0)
                {
                    string strSoundDeviceIDPath = string.Empty;
                    string strPortableDeviceIconPath = string.Empty;

                    this.oMainScanner.oDriverScanner.GetAllPortableSoundDevices();

                    // CheckPnpDeviceList fills the device name and icon path by reference. The
                    // scan and busy flags are checked again because they may have changed since
                    // detection.
                    if (this.oMainScanner.oDriverScanner.CheckPnpDeviceList(ref strSoundDeviceIDPath, ref strPortableDeviceIconPath) && !GlobalObjects.SCAN_RUNNING && !GlobalObjects.APP_BUSY)
                    {
                        if (cWindowsUtils.IsOtherWindowsOpened())
                        {
                            // Every open window except the main one is closed before the popup.
                            cWindowsUtils.CloseOtherWindows(App.oMainWindowReference.Name, false);

                            cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                            {

                            });
                        }
                        // The device popup is shown only when IsDTNInstalled() returns false.
                        if (!GlobalObjects.IsDTNInstalled())
                        {
                            UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotifierDeviceDetect, TALREVIK.ViewModel.eDiscount.Unknown, new BelbeRio.DriverLib.DetectedDeviceInfo
                            {
                                detDeviceName = strSoundDeviceIDPath,
                                detDeviceIconPath = strPortableDeviceIconPath
                            });
                        }
                    }

                    //Reset so that a device plugged in after a driver update is detected again.
                    TimerShowUSBNotification.Enabled = false;
                    // Replacing the list with a new empty one clears the devices just handled, so
                    // the next DeviceDetected starts from nothing.
                    this.oMainScanner.oDriverScanner._uSBDeviceInfo = new List<USBDeviceInfo>();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException($"Exception in method oMainWindow_DeviceDetected() :", ex);
            }

        }

        /// <summary>
        /// Regiser for USB device notification
        /// </summary>
        /// <param name="handle"></param>
        public void RegisterUSB(System.IntPtr handle)
        {

            try
            {
                // Registers the given window handle for device notifications on six interface
                // GUIDs. This must happen before DeviceDetected can be triggered for those device
                // classes.
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice);
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice1);
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice2);
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice3);
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice4);
                oMainScanner.oDriverScanner.RegisterUsbDeviceNotification(handle, oMainScanner.oDriverScanner.GuidDevinterfaceUSBDevice5);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException($"Exception in method RegisterUSB() :", ex);
            }
        }

        #endregion

        #region OS Icon
        public void OsIconLogo()
        {
            try
            {
                cUIThread.UIThread(oOverview, () =>
                {

                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException($"Exception in method OsIconLogo() :", ex);
            }
        }
        #endregion
    }
}
