/*
 * Drives the main window's startup and its recurring background work: it reads command-line flags
 * and licence state to decide between the uninstall prompt, silent activation, scanning or the
 * initial screen. WindowLoadCompleted runs the startup sequence. It arms the update, bundle and
 * silent-activation timers, writes or removes scheduled tasks from the general settings, and
 * starts the update and activation background workers. CallMainWindowEvent is a shared event sink
 * that treats the sender object as the payload and switches screens or actions by its runtime
 * type. The timer ticks and worker bodies handle later work: repeating update checks, capped
 * notification re-showing, spoken scan summaries and the activation reminder order check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Delimon.Win32.IO;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.VisualBasic.Devices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelbeRio.Base;
using BelbeRio.Settings;
using BelbeRio.Upgrader;
using BelbeRio.Utility;
using TALREVIK.DUEngine.UIClasses;
using TALREVIK.Model.Common;
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.UC;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Views.FRMS;
using TALREVIK.DUEngine.UIClasses;
using TALREVIK.Views.UC;
using static BelbeRio.Base.cEnumsAll;
using static TALREVIK.ViewModel.Utils.cEventHandler;
using static TALREVIK.UIClasses.cNotificationManager;

namespace TALREVIK.ViewModel.FRMS
{
	public partial class MainWindowViewModel : cBaseWindowModel
	{
		#region "UI Events"
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void WindowLoadCompleted()
        {
            try
            {
				GlobalObjects.GetCommonRegValue<int>("AppLaunched", 0);

				// Any status other than Registered, including Trial, counts as a trial version
				// here.
				IsTrialVersion = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? false : true;

                NativeWin32Calls.RefreshTaskbarArea();

                #region    --Validate for First Launch or not
                List<string> lstParams = GlobalObjects.GetCommandLineParams().ToList();
                                
                // Either first-launch flag or a registered licence marks this run as not the first
                // launch; only an unregistered launch without both flags is treated as first.
                if (lstParams.Contains(GlobalObjects.FLAG_FIRSTLAUNCH_1) || lstParams.Contains(GlobalObjects.FLAG_FIRSTLAUNCH_2) || GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    bIsFirstLaunch = false;
                }
                else
                {
                    bIsFirstLaunch = true;
                }
                #endregion

                // While a scan or other work is running, the rest of startup is skipped, so no
                // timers are armed and no schedules are touched on this load.
                if (GlobalObjects.SCAN_RUNNING || GlobalObjects.APP_BUSY)
                    return;

                // When launched with the uninstall-notifier flag, the app closes unless the user
                // picks Retry. If GetUninsNotifier returns false, enumResult stays Unknown and the
                // app exits with code 0.
                if (lstParams.Contains(GlobalObjects.FLAG_SHOWUNINSNOTIFIER))
                {
                    eNotifierDlgResult enumResult = eNotifierDlgResult.Unknown;
                    Boolean bCloseApp = true;
                    if (GlobalObjects.GetUninsNotifier() == true)
                    {
                        try
                        {
                            // The tray icon is hidden before the popup, so it does not stay in the
                            // tray while the app is shutting down.
                            if (notifyIconShellTray.Visible == true)
                            {
                                MinimizeToSystemTray(false);
                                notifyIconShellTray.Visible = false;
                            }
                        }
                        catch (Exception exInner)
                        {
                            GlobalObjects.AppLogger.LogException("Error in uninstall notifier", exInner);
                        }
                        enumResult = UIGlobalObjects.oNotificationManager.ShowPopup(ePopupType.Uninstall, eDiscount.Unknown, null, true);
                        // Retry starts the one-month silent activation in the background and keeps
                        // the app alive; no exit happens on this path.
                        if (enumResult == eNotifierDlgResult.Retry)
                        {
                            bgSilentOneMonthActivation.RunWorkerAsync();
                            bCloseApp = false;
                        }
                    }
                    if (bCloseApp == true)
                    {
                        // Exit code 1 signals that the user closed the popup; any other result,
                        // including Unknown when no popup was shown, gives 0.
                        Environment.ExitCode = (enumResult == eNotifierDlgResult.Close) ? 1 : 0;
                        ShutDownApplication(Environment.ExitCode);
                    }
                }              
                
                //set timer for updtae chks
                TimerCheckForUpdate.Enabled = true;

				// The bundle timer only runs when the bundled app is installed, and the install
				// time is recorded before the timer starts.
				if (GlobalObjects.GetBundleAppInstalledStatus())
				{
					SetBundleInstallTime();
					TimerBundleApp.Enabled = true;
					GlobalObjects.AppLogger.WriteLogVerbose("TimerBundleApp.Enabled = {0}", TimerBundleApp.Enabled.ToString());
				}

				// Silent activation is attempted only for an unregistered copy that was launched
				// with the silent-activation flag.
				if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered && lstParams.Contains(GlobalObjects.FLAG_SILENTACTIVATION))
				{
					#region --Registration - For silent activation
					DoSilentActivation();
					#endregion
				}

				if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered && !lstParams.Contains(GlobalObjects.FLAG_FIRSTLAUNCH_1))
				{
					#region --Set timers settings
					SetTimersRuntime(ref this.TimerSilentActivation, GlobalObjects.TIMER_SILENTACTIVATION_INT);
					// The timer is enabled unless both the skip-on-VM setting is on and the
					// machine is detected as virtual.
					TimerSilentActivation.Enabled = !GlobalObjects.SkipNotifierIfVM || !GlobalObjects.oHardwareDetails.IsVirtualMachine;
					#endregion	
                }
				UIGlobalObjects.oNotificationManager.ShowStartupPopups();
				#region    --System Notifier
                // With auto-launch on, a logon-triggered task runs the executable with the
                // silent-activation flag; with it off, that logon task is deleted.
                if (GlobalObjects.GENERAL_SETTINGS.AutoLaunch == true)
                {
                    GlobalObjects.oTaskScheduler.SetSchedule(new cTaskScheduleSettngs { FileName = GlobalObjects.GetExecutablePath(), Args = GlobalObjects.FLAG_SILENTACTIVATION, oScheduleType = TaskTriggerType.Logon });
                }
                else
                    GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleName(), true);
                #endregion

                #region    --Skip UAC Notifier
                try
                {
                    if (GlobalObjects.GENERAL_SETTINGS.SkipUAC == true)
                    {
                        // The normal skip-UAC schedule is removed before the skip-UAC task is
                        // written, so the two are not registered together.
                        if (GlobalObjects.oTaskScheduler.IsSpecificScheduleExists(GlobalObjects.GetLogonScheduleSkipUACNormal()))
                            GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleSkipUACNormal(), false);
                        // The time trigger is created disabled with a start of now, so the task
                        // does not fire on a timer; only the task entry itself is registered.
                        GlobalObjects.oTaskScheduler.SetSchedule(new cTaskScheduleSettngs { FileName = GlobalObjects.GetExecutablePath(), oScheduleType = TaskTriggerType.Time, timeTrigger = new TimeTrigger { Enabled = false, StartBoundary = DateTime.Now }, ScheduleName = GlobalObjects.GetLogonScheduleSkipUAC() }, true);
                    }
                    else
                        GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleSkipUAC(), true);
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("Skip UAC Notifier.", ex);
                }
                #endregion

				CloseSplash();

                #region    --Get Disk Space
                try
                {
                    // Errors while reading disk space are logged and swallowed, so startup
                    // continues to the screen selection below.
                    GlobalObjects.oHelper.FetchMinDiskSpace(true, 0);
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("Error in fetching disk space", ex);
                }
                #endregion

                
                ShowOfferCount();

				if (GlobalObjects.GetCommandLineParams().Contains(GlobalObjects.FLAG_AFTERACTIVATION))
				{
                    #region    --Task Bkgrnd Thread - Rearmember Skip UAC Notifier
                    try
					{
                        // After an activation launch, the one-off activation task is deleted so it
                        // does not run again.
                        GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetActivationScheduleName(), true);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("/act", ex);
                    }
                    #endregion
                }
                // The overview flag opens the scan screen directly, but only when the app is not
                // busy; otherwise nothing is shown from this branch.
                if (lstParams.Contains(GlobalObjects.FLAG_OVERVIEW_1))
				{
					if (!GlobalObjects.IsAppBusy())
					{
                        cWindowsUtils.ShowMainWindow();
                        ChangeScreen(eMainScreen.Scan, eResultChildScreen.Overview);
					}
                }
				else
				{
                    if (GlobalObjects.SILENT_APP)
                    {
                        MinimizeToSystemTray(false);
                    }

                    // A reboot-required launch deletes its logon reboot task and then opens the
                    // Finish screen.
                    if (GlobalObjects.GetCommandLineParams().Contains(GlobalObjects.FLAG_REBOOTREQUIRED))
                    {
                        try
                        {
                            GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonRebbotScheduleName(), true);
                            ShowMainWindow();
                            ChangeScreen(eMainScreen.Finish, eResultChildScreen.Overview);
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("/act", ex);
                        }
                    }
                    else if (GlobalObjects.GENERAL_SETTINGS.AutoScan || GlobalObjects.GetCommandLineParams().Contains(GlobalObjects.FLAG_FIRSTLAUNCH_1) || GlobalObjects.GetCommandLineParams().Contains(GlobalObjects.FLAG_SILENTINSTALL) || IsScheduleScanParam())
					{
                        ChangeScreen(eMainScreen.Scan, eResultChildScreen.Overview);
                    }
					else
					{
                        LoadInitialScreen();
					}
				}

				// Install tracking and the delay run for silent installs and both first-launch
				// flags, after the screen has been chosen.
				if (lstParams.Contains(GlobalObjects.FLAG_SILENTINSTALL) || lstParams.Contains(GlobalObjects.FLAG_FIRSTLAUNCH_1) || lstParams.Contains(GlobalObjects.FLAG_FIRSTLAUNCH_2))
				{
					TrackInstallForSilent();
					SetDelay();
				}

                // The IsBusy guard matters because BackgroundWorker.RunWorkerAsync throws if the
                // worker is still running, for example when a timer tick has already started it.
                if (!bgCheckForUpdate.IsBusy)
                    bgCheckForUpdate.RunWorkerAsync();

                if (!GlobalObjects.PREREGISTEREDBUILD)
                    bgCheckActivation.RunWorkerAsync();

				ShowBottomIssueStatus();

                // Monitoring starts only for a Trial licence; CallMainWindowEvent stops it again
                // once activation is reported.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Trial)
                    GlobalObjects.oShields.StartMonitoring();

			}
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Window load exception", ex);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowBottomIssueStatus()
		{
			try
			{
				// The status bar is updated through the application dispatcher so it runs on the
				// UI thread, whichever thread calls this method.
				cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
				{
					// The last scan's total issue count is passed with the Start and Update
					// members to build the trial bottom status.
					GlobalObjects.oTrialBottomStayus.ShowBottomIssueStatus(false, GlobalObjects.ulLastScanTotalIssue, Start, Update);
				});
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Error in ShowBottomIssueStatus", ex);
			}
		}
		#endregion

		#region "Private functions"
		/// <summary>
		/// Added for Change of Language of Main window home screen - started.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void oSettingsViewModel_ChangeLanguageMainWindowEvent(object sender, EventArgs e)
        {
            try
            {
                // The sender carries the selected language model; if it is another type, the as
                // cast yields null, and that null is passed on unchanged.
                CountryNameModel oModel = sender as TALREVIK.Model.Common.CountryNameModel;
                ChangeApplicationLanguage(oModel, false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in ChangeLanguageMainWindowEvent", ex);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        private void CallMainWindowEvent(object sender, EventArgs e)
        {
            try
            {
                if (sender is global::BelbeRio.Base.cEnumsAll.eMainScreen)
                {
                    ChangeScreen((global::BelbeRio.Base.cEnumsAll.eMainScreen)sender, eResultChildScreen.Overview, true);
                }
                else if (sender is eScan)
                {
                    eScan enumOperation = (eScan)sender;
                    switch (enumOperation)
                    {
                        case eScan.Unknown:
                            break;
                        case eScan.StopScan:
                            // A stop request cancels the scanner only after the user confirms with
                            // Yes; other scan values are ignored.
                            if (cDialogNotifier.ShowDialog(StringLoader.GetString("StopSrcConfirm"), StringLoader.GetString("BDUI_Confrmationtitle"), MessageDialogType.YesNo) == MessageDialogResult.Yes)
                            {
                                oMainScanner.CancelProcessAsync();
                            }
                            break;
                        case eScan.GBScore:
                            break;
                        case eScan.ScoreANdDevCount:
                            break;
                        default:
                            break;
                    }
                }
                else if(sender is eResultChildScreen)
                {
					ChangeScreen(eMainScreen.ScanResult, (eResultChildScreen)sender, true);
                }
                else if (sender is List<object>)
                {
					// The list must hold an eMainScreen at index 0 and an eDriverInstallationType
					// at index 1; another shape throws and falls through to the log.
					List<object> Values = (List<object>)sender;
                    eMainScreen amainSCreen = (eMainScreen)Values[0];
                    eDriverInstallationType oeDriverInstallationType = (eDriverInstallationType)Values[1];
                    ChangeScreen(amainSCreen, eResultChildScreen.Overview, false, oeDriverInstallationType);
                }
                else if (sender is eActivateNow)
                {
                    switch ((eActivateNow)sender)
                    {
                        case eActivateNow.Unknown:
                            ChangeScreen(eMainScreen.Overview, eResultChildScreen.Overview);
                            break;
                        case eActivateNow.ShowOverview:
                            ChangeScreen(eMainScreen.Overview, eResultChildScreen.Overview);
                            break;
                        // Activation success refreshes the bottom status, shows results if the
                        // last scan left errors (for example 3 errors opens ScanResult, 0 opens
                        // Overview), and then stops trial monitoring.
                        case eActivateNow.SetActivateState:
                            SetBottomStatus();
                            if (GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
                            {
                                ChangeScreen(eMainScreen.ScanResult, eResultChildScreen.Overview);
                            }
                            else
                            {
                                ChangeScreen(eMainScreen.Overview, eResultChildScreen.Overview);
                            }
                            GlobalObjects.oShields.StopMonitoring();
                            break;
                        default:
                            break;
                    }
                }
				else if (sender is eInAppAction)
				{
					string sInAppEvtScrUrl = string.Empty;
					switch ((eInAppAction)sender)
					{
						case eInAppAction.LoadStatus:
							// The handlers are attached before the page load starts, so events the
							// in-app page raises while loading reach the view model.
							owInAppPurchase.cHtmlInteropInternalTestClass.delsendInAppDataEve += oInAppPurchaseViewModel.cHtmlInteropInternalTestClass_delsendInAppDataEve;
							owInAppPurchase.InAppLoaded += oInAppPurchaseViewModel.cInAppLoaded;
							owInAppPurchase.InAppSubmit += oInAppPurchaseViewModel.cInAppSubmit;
							string InAppURL = oInAppPurchaseViewModel.BuildInAppURL();
							owInAppPurchase.LoadInAPP(InAppURL);
							break;
						case eInAppAction.LoadInApp:
							ShowInAppWindows(eDiscount.Unknown);                        
							break;
						case eInAppAction.CartView:
							// The tracking URL template is filled with the in-app source and the
							// cart-view code, then sent as a web pixel; CartSkip below does the
							// same with its own pair.
							sInAppEvtScrUrl = string.Format(GlobalObjects.APP_TRACK_EVTSRCURL, GlobalObjects.EVTSRCURL_INAPP, GlobalObjects.EVTSRCURL_IACV); ;
							FirePixelInWeb(sInAppEvtScrUrl);
							break;
						case eInAppAction.CartSkip:
							sInAppEvtScrUrl = string.Format(GlobalObjects.APP_TRACK_EVTSRCURL, GlobalObjects.EVTSRCURL_INAPP_SKIP, GlobalObjects.EVTSRCURL_IACS);
							FirePixelInWeb(sInAppEvtScrUrl);
							break;
						default:
							break;
					}                    
				}
			}
			catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException ("Error in CallMainWindowEvent", ex);
            }
        }

		/// <summary>
		/// Timer event to start check for the update based on actual seconds or minutes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void TimerCheckForUpdate_Tick(object sender, EventArgs e)
        {
            try
            {
                // After the first tick, the interval is fixed at 10800000 ms, which is 3 hours,
                // whatever the starting interval was.
                TimerCheckForUpdate.Interval = 10800000;
                // Clearing this flag marks the coming update check as timer-driven rather than
                // requested from the UI.
                bCalledUpdateFromUI = false;
                if (!bgCheckForUpdate.IsBusy)
                    bgCheckForUpdate.RunWorkerAsync();
                #region    --Bkgrnd Tasks.
				// An alive-tracking request goes out on every tick, even when the update worker
				// was already busy.
				FirePixelInWebhttps(GlobalObjects.GetAliveTrackURL());
				#endregion
			}
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in TimerCheckForUpdate_Tick", ex);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartSound(int nOutdatedDriver, int GameComponets)
        {
            try
            {
                // Sound plays only when enabled and the current language is English, since the
                // spoken strings are formatted from the language resources.
                if (GlobalObjects.GENERAL_SETTINGS.PlaySound == true && GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv == eLanguageShortName.en.ToString())
                {
                    string getOSFullName = OSVersionInfo.Name;
                    // When OSVersionInfo gives no name, the Visual Basic ComputerInfo OS name is
                    // used instead.
                    if (string.IsNullOrEmpty(getOSFullName))
                        getOSFullName = new ComputerInfo().OSFullName;
                    // The combined message takes the game component count before the driver count,
                    // e.g. 2 components and 5 drivers format as (2, 5, OS). If both counts are
                    // zero, nothing plays.
                    if (nOutdatedDriver > 0 && GameComponets > 0)
                    {
                        cSoundManager.PlaySystemSound(string.Format(StringLoader.GetString("SoundOutdateDrvAndGameComponents"), GameComponets, nOutdatedDriver, getOSFullName));
                    }
                    else if (nOutdatedDriver > 0 && GameComponets == 0)
                    {
                        cSoundManager.PlaySystemSound(string.Format(StringLoader.GetString("SoundOutdateDrv"), nOutdatedDriver, getOSFullName));
                    }
                    else if (nOutdatedDriver == 0 && GameComponets > 0)
                    {
                        cSoundManager.PlaySystemSound(string.Format(StringLoader.GetString("SoundOutdateGameComponents"), GameComponets, getOSFullName));
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in StartSound", ex);
            }
        }        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean CheckActReminder(out cCdnOrderParam pCdnOrderParam, Boolean bActivation = false, Boolean bCountryReq = false)
		{
			Boolean bActivateNow = false;
            cCdnOrderParam order = null;
            UpgradeManager upgradeManager = null;
			try
			{			
                pCdnOrderParam = order;
                upgradeManager = new UpgradeManager();
				if (GlobalObjects.LicManager == null)
					return bActivateNow;
				// Licence details are re-read from the registry first, so the trial check below
				// uses current data rather than the startup state.
				GlobalObjects.LicManager.GetActivationDetailsFromReg();
				if (bActivation == false &&  GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Trial)
					return bActivateNow;
                if (bCountryReq == true)
                {
                    // With bCountryReq set, only the country codes br, de and lv continue; any
                    // other code returns false.
                    if (GlobalObjects.GetCountryCode(true).ToLower() != "br"
                        && GlobalObjects.GetCountryCode(true).ToLower() != "de"
                        && GlobalObjects.GetCountryCode(true).ToLower() != "lv"
                        )
                    {
                        return bActivateNow;
                    }
                }

				string sPageHTML = string.Empty;
				// A downloaded, non-empty page overwrites the local XML file. If the download
				// fails, the file already on disk is still deserialised below.
				if (upgradeManager.fileDownloader.DownloadWebPage(GlobalObjects.GetRegNotifiationFilePath(), out sPageHTML))
				{
					if (string.IsNullOrEmpty(sPageHTML))
						return bActivateNow;
					GlobalObjects.AppLogger.WriteToFile(sPageHTML, GlobalObjects.GetRegNotifiationXMlPath(), false);
                }
                if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cCdnOrderParam>(ref order, GlobalObjects.GetRegNotifiationXMlPath()) == false)
				{
					GlobalObjects.AppLogger.WriteLogVerbose("{0}", "Unable to Deserialize");
					return bActivateNow;
				}
				if (order != null)
				{
					pCdnOrderParam = order;
					// The age is measured in UTC hours; an order placed 90 minutes ago gives 1.5,
					// which meets the threshold, while one 30 minutes old gives 0.5 and returns
					// false.
					return bActivateNow = (DateTime.UtcNow.Subtract(order.OrderDate).TotalHours >= 1);
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException(string.Format("{0} -", this) + GlobalObjects.GetLineNumber(ex), ex);
			}
            finally
            {
                // The finally block copies the order into the out parameter before clearing the
                // local, so the caller still receives the deserialised order.
                pCdnOrderParam = order;
                upgradeManager = null;
                order = null;
            }
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TimerShowNotification_Tick(object sender, EventArgs e)
		{
			try
			{
                GlobalObjects.AppLogger.WriteLogVerbose("TimerShowNotification_Tick");
				// The timer is stopped before the work runs so it cannot fire again mid-call; it
				// is re-enabled only below, when another showing is allowed.
				TimerShowNotification.Enabled = false;
				bgShowNotification_DoWork(sender, null);
				// A missing Tag is treated as 1, so the first comparison checks the impression
				// count against 1.
				TimerShowNotification.Tag = TimerShowNotification.Tag == null ? 1 : TimerShowNotification.Tag; 
				if (oFoundRange != null)
				{
					GlobalObjects.AppLogger.WriteLogVerbose("oFoundRange.NextShowTime : " + oFoundRange.NextShowTime);
					if (oFoundRange.Impressions < Convert.ToInt32(TimerShowNotification.Tag))
					{
						// 60000 = 1 Minutes
						TimerShowNotification.Interval = (60000 * oFoundRange.NextShowTime); //interval is in minutes
						TimerShowNotification.Enabled = true;
						GlobalObjects.AppLogger.WriteLogVerbose("oFoundRange.NextShowTime : " + oFoundRange.NextShowTime);
					}
					else
					{
						// Once the impression limit is reached or no date range is found, the
						// timer stays disabled and the notification is not shown again from here.
						GlobalObjects.AppLogger.WriteLogVerbose("Impression limit reached");
					}
				}
				else
				{
					GlobalObjects.AppLogger.WriteLogVerbose("Date Range not avaiable");
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Error in TimerShowNotification_Tick", ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void bgCheckActivation_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
                // This runs on the background worker's thread. Only an invalid, expired,
                // blacklisted or over-PC-limit serial switches the screen; all other statuses
                // leave the UI unchanged.
                CEnumServ.ESerialStats currentSerialStats = UIGlobalObjects.LicMWeb.CheckActivationStatus();
                switch (currentSerialStats)
                {
                    case CEnumServ.ESerialStats.InvalidSerial:
                    case CEnumServ.ESerialStats.ExpiredSerial:
                    case CEnumServ.ESerialStats.PCLimitExceeded:
                    case CEnumServ.ESerialStats.SerialBlkListed:
                        SetScreenAccordingToActivationStatus();
						break;
                    default:
						break;
                }
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("Error in bgCheckActivation_DoWork", ex);
			}
		}
        #endregion                    
    }		
}
