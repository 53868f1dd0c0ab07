/*
 * Drives the main window's commands and helpers: screen switching, closing to the tray, slider nag
 * panels, language and theme changes, and the start of a system scan. Window commands such as
 * Close, Minimize, Maximize and ShowScreen lead into ChangeScreen, MinimizeToSystemTray or
 * ShowSliderNags. These share the oSliderUserControl field, which holds whichever slider panel is
 * open, so that Maximize and CloseOpenSlider can act on it later. The scan path resets counters
 * through ResetVars, starts oMainScanner.AsyncScan, and then fills the progress bar from the
 * ScanCount callback. Nearly every method catches and logs its own exceptions, so a failure stops
 * that method's remaining steps but is not passed to the caller.
 */
#region Namespaces...

using TALREVIK.ViewModel.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;

#endregion

namespace TALREVIK.ViewModel.FRMS
{
	public partial class MainWindowViewModel : cBaseWindowModel
	{
		#region Methods...

		/// <summary>
		/// Shows any requested Slider NAG panel.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ShowSliderNags(TALREVIK.ViewModel.eNotifierDialogName oNotifierDialogName)
		{
			// The field is cleared before the switch, so a dialog name with no matching case
			// leaves no panel recorded, and later Maximize or CloseOpenSlider calls skip it.
			oSliderUserControl = null;
			try
			{
				// These locals are the defaults that each case may override before jumping to the
				// shared Unknown case; none of the cases changes bIsBottom or bIsClearExisting.
				bool bIsBottom = false;
				TALREVIK.ViewsModel.Utils.cSliderUtils.eDiplayMargin oDisplayMargin =
					TALREVIK.ViewsModel.Utils.cSliderUtils.eDiplayMargin.None;
				bool bIsClearExisting = true;
				switch (oNotifierDialogName)
				{
					#region Activate Now...
					//-----------------------------------
					case TALREVIK.ViewModel.eNotifierDialogName.ActivateNow:
						oDisplayMargin = TALREVIK.ViewsModel.Utils.cSliderUtils.eDiplayMargin.TopMarginOnly;
						// Each case sets only its own control and margin, then uses goto to reach
						// the single OpenCloseSliderNag call under Unknown, so the open call is
						// written once.
						oSliderUserControl = oActivateNow;
						goto case TALREVIK.ViewModel.eNotifierDialogName.Unknown;

					//-----------------------------------

					#endregion

					#region About Us...
					//-----------------------------------
					case TALREVIK.ViewModel.eNotifierDialogName.AboutUs:
						oSliderUserControl = oAboutUs;
						// The About Us controls and their language strings are prepared before the
						// shared open call, so the panel slides in already filled.
						oAboutUsViewModel.IntializeControls();
						oAboutUsViewModel.oAboutUsModel.LoadLanguageStrings();
						oDisplayMargin =
							TALREVIK.ViewsModel.Utils.cSliderUtils.eDiplayMargin.TopBottomMargin;
						goto case TALREVIK.ViewModel.eNotifierDialogName.Unknown;

					//-----------------------------------

					#endregion

					#region Finish...
					//-----------------------------------
					case TALREVIK.ViewModel.eNotifierDialogName.Finish:
						oSliderUserControl = oFinish;
						// Finish data is loaded before the panel opens.
						oFinishViewModel.InitData();
						oDisplayMargin =
							TALREVIK.ViewsModel.Utils.cSliderUtils.eDiplayMargin.TopBottomMargin;
						goto case TALREVIK.ViewModel.eNotifierDialogName.Unknown;

					//-----------------------------------

					#endregion

					#region Scan Result...

					//-----------------------------------
					case TALREVIK.ViewModel.eNotifierDialogName.ScanResult:
						oDisplayMargin = TALREVIK.ViewsModel.Utils.cSliderUtils.eDiplayMargin.TopBottomMargin;
						oSliderUserControl = oScanResult;
						goto case TALREVIK.ViewModel.eNotifierDialogName.Unknown;

					//-----------------------------------

					#endregion

					#region Minimize To Tray...
					//-----------------------------------
					case TALREVIK.ViewModel.eNotifierDialogName.MinimizeToTray:
						// Unlike the other cases, which reuse stored panel instances, this creates
						// a new tray control on every call.
						oSliderUserControl = new TALREVIK.Views.UC.ucMinimizeToTray();
						goto case TALREVIK.ViewModel.eNotifierDialogName.Unknown;

					//-----------------------------------

					#endregion

					#region All remaining cases, one common place to do it and return
					//-----------------------------------
					case TALREVIK.ViewModel.eNotifierDialogName.Unknown:
						// When Unknown is passed directly, oSliderUserControl is still null here,
						// so the null control is passed on as it stands. Enum values without a
						// case leave the switch and return without opening anything.
						TALREVIK.ViewsModel.Utils.cSliderUtils.OpenCloseSliderNag(oSliderUserControl, bIsBottom, oDisplayMargin, null, bIsClearExisting);
						return;

					//-----------------------------------

					#endregion
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'ShowSliderNags'", ex);
			}
		}

		/// <summary>
		/// Loads first load screen.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadInitialScreen()
		{
			BelbeRio.Settings.cLastScanSettings oLastScan = null;
			try
			{
				// Last scan results and the offer count are loaded before the switch to Overview,
				// so that screen is built with current data.
				LoadLastScanResults();
				ShowOfferCount();
				ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Overview,
					TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false);
				// The local oLastScan is passed as it stands; the finally block only clears the
				// local again.
				oOverviewViewModel.LoadLanguageStrings(oLastScan);
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'LoadInitialScreen'", ex);
			}
			finally
			{
				oLastScan = null;
			}
		}

		/// <summary>
		/// Sets Timer Runtime.
		/// </summary>
		/// <param name="oTimer">Timer</param>
		/// <param name="keyConfig">Key</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetTimersRuntime(ref System.Windows.Forms.Timer oTimer, string keyConfig)
		{
			try
			{
				// Reads a minute count from config. A zero or negative value leaves the timer's
				// existing interval unchanged.
				int _timer = TALREVIK.UIClasses.UIGlobalObjects.GetKeyFromConfig<int>(keyConfig);
				if (_timer > 0)
				{
					// Converts minutes to milliseconds; for example, 5 becomes 1000 × 60 × 5 =
					// 300000. The product stays within int range only up to 35791 minutes.
					oTimer.Interval = 1000 * 60 * _timer;
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'SetTimersRuntime'", ex);
			}
		}

		/// <summary>
		/// Sets NAG Timer Runtime.
		/// </summary>
		/// <param name="oTimer">Timer</param>
		/// <param name="nTime">Minutes</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetNAGTimersRuntime(ref System.Windows.Forms.Timer oTimer, int nTime)
		{
			try
			{
				if (nTime > 0)
				{
					// Same minute-to-millisecond conversion as SetTimersRuntime, but it takes the
					// minutes directly instead of reading them from config; 0 or less keeps the
					// current interval.
					oTimer.Interval = 1000 * 60 * nTime;
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'SetNAGTimersRuntime'", ex);
			}
		}

		/// <summary>
		/// Check if notification installed.
		/// </summary>
		/// <param name="oNotification">Notifier</param>
		/// <returns>TRUE if the notification is not installed, otherwise FALSE.</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool CheckIfNotificationInstalled(BelbeRio.Upgrader.Notifier oNotification)
		{
			try
			{
				if (oNotification == null)
				{
					// A null notifier is reported as false, the same result as an installed one,
					// and so is any exception below.
					return false;
				}
				List<BelbeRio.Upgrader.cPathItem> oLsInstallPath = oNotification.NotifierInstallLocation;
				// CheckAllPath decides whether every listed path must exist or whether a single
				// match is enough for the notifier to count as installed.
				bool bIsExists = false, bIsCheckAllFound = oNotification.CheckAllPath;

				List<bool> MatchedList = new List<bool>();
				oLsInstallPath.ForEach(oCPathItem =>
				{
					string strFullexepath = Path.Combine(oCPathItem.Path,
						oCPathItem.FileName);
					bool sIsExists = BelbeRio.Base.GlobalObjects.ExistsFileOrFolder(strFullexepath);
					if (sIsExists)
					{
						// Only hits are added, so MatchedList.Count is the number of paths that
						// exist.
						MatchedList.Add(sIsExists);
						Trace.WriteLine($"CheckIfNotificationInstalled Exists PathbItem {oCPathItem.Path} -- {oCPathItem.FileName}");
						Trace.WriteLine($"CheckIfNotificationInstalled Matched: {MatchedList.Count} Total: {oLsInstallPath.Count}");
					}
				});

				if (bIsCheckAllFound)
				{
					// In all-paths mode the result is true (not installed) unless every path
					// matched; for example, 2 of 3 found still gives true.
					bIsExists = MatchedList.Count != oLsInstallPath.Count;
				}
				else
				{
					// In any-path mode the result is true only when no path matched; for example,
					// 1 of 3 found gives false.
					bIsExists = MatchedList.Count <= 0;
				}

				MatchedList = null;
				oLsInstallPath = null;

				return bIsExists;
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'CheckIfNotificationInstalled'", ex);
				return false;
			}
		}

		/// <summary>
		/// Check the activation status to change the window screen accordingly.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetScreenAccordingToActivationStatus()
		{
			try
			{
				// ToList reads the command-line parameters on the calling thread, so the UI-thread
				// lambda works on a fixed copy.
				List<string> LSCOMMANDPARAMS = BelbeRio.Base.GlobalObjects.GetCommandLineParams().ToList();
				cUIThread.UIThread(Application.Current.Dispatcher
					, () =>
					{
						// The parameters are saved before SetStatusScreen runs on the UI thread,
						// so the status screen can depend on them.
						BelbeRio.Base.GlobalObjects.SaveCommandLineParams(LSCOMMANDPARAMS);
						oOverviewViewModel.SetStatusScreen();
					});

			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'SetScreenAccordingToActivationStatus'", ex);
			}
		}

		/// <summary>
		/// Shutdown the application.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ShutDownApplication(int nExitCode = 0)
		{
			try
			{
				// Shutdown asks WPF to close, and Environment.Exit then ends the process at once
				// with the same exit code.
				Application.Current.Shutdown(nExitCode);
				Environment.Exit(nExitCode);
			}
			catch (Exception eX)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException($"Error in 'ShutDownApplication'", eX);
			}
		}

		/// <summary>
		/// Shutdown the active scan.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void StopScan(object oCommandParameter)
		{
			try
			{
				// Stopping a scan is handed to the main window event handler as a CustomScan
				// overview event with no payload.
				base.OnCallMainWindowEvent(TALREVIK.ViewModel.Utils.cEventHandler.eOverview.CustomScan, null);
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'StopScan'", ex);
			}
		}

		/// <summary>
		/// Removes all the selected bugs.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Remove(object oCommandParameter)
		{
			try
			{
				// Removal is handed to the main window event handler as a RemoveAll scan-result
				// event.
				CallMainWindowEvent(TALREVIK.ViewModel.Utils.cEventHandler.eScanResult.RemoveAll, null);
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'Remove'", ex);
			}
		}

		/// <summary>
		/// Maximises/restores the window to initial state.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Maximize(object oCommandParameter)
		{
			try
			{
				// Toggles between Maximized and Normal. Any state other than Maximized, including
				// Minimized, becomes Maximized.
				if (windowState == WindowState.Maximized)
				{
					windowState = WindowState.Normal;
					// The new state is copied into App.oMainWindowState so that other code reading
					// the app-wide value sees the same state.
					App.oMainWindowState = WindowState.Normal;
				}
				else
				{
					windowState = WindowState.Maximized;
					App.oMainWindowState = WindowState.Maximized;
				}
				if (oSliderUserControl != null)
				{
					// An open slider panel is resized to follow the window's new state.
					TALREVIK.ViewsModel.Utils.cSliderUtils.MaximizeRestore(oSliderUserControl);
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'Maximize'", ex);
			}
		}

		/// <summary>
		/// Minimises the window and sends to system tray.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Minimize(object oCommandParameter)
		{
			try
			{
				// MinimizeToSystemTray is marshalled onto the UI dispatcher, so this command can
				// be invoked from any thread.
				cUIThread.UIThread(Application.Current.Dispatcher, () =>
				{
					MinimizeToSystemTray();
				});
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'Minimize'", ex);
			}
		}

		/// <summary>
		/// Closes the app.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Close(object oCommandParameter)
		{
			try
			{
				// While the app is busy, no slider nag is shown; either a message dialog appears
				// or the window goes to the tray.
				if (BelbeRio.Base.GlobalObjects.IsAppBusy())
				{
					// The close-to-tray registry value defaults to 0, and any nonzero value counts
					// as true.
					if (Convert.ToBoolean(BelbeRio.Base.GlobalObjects.GetCommonRegValue<int>(
						BelbeRio.Base.cRegistryKeyValueStrings._CloseToSystemTray, 0)))
					{
						TALREVIK.ViewModel.Dialogs.cDialogNotifier.ShowDialog(
							BelbeRio.Base.GlobalObjects.GetProductNameDesc(),
							BelbeRio.Base.StringLoader.GetString("J1NTIYB6TYA7OR2S8YZL2EQFV5JETU"),
							TALREVIK.ViewModel.Dialogs.MessageDialogType.OK,
							null);
					}
					else
					{
						// With the registry value at 0, a busy app is minimized to the tray
						// instead of being closed.
						MinimizeToSystemTray(true);
					}
				}
				else
				{
					// check for registered or not to show nag
					if (BelbeRio.Base.GlobalObjects.LicManager.regDetails.RegStatus ==
						BelbeRio.Base.eRegStats.Registered)
					{
						// When the app is idle, the same registry value chooses between a slider
						// nag and minimizing. Registered users get the tray nag and others get the
						// Activate Now nag.
						if (Convert.ToBoolean(BelbeRio.Base.GlobalObjects.GetCommonRegValue<int>(
						BelbeRio.Base.cRegistryKeyValueStrings._CloseToSystemTray, 0)))
						{
							cUIThread.UIThread(Application.Current.Dispatcher, () =>
							{
								ShowSliderNags(TALREVIK.ViewModel.eNotifierDialogName.MinimizeToTray);
							});
						}
						else
						{
							// Both idle branches minimize to the tray when the registry value is
							// 0, regardless of registration status.
							MinimizeToSystemTray(true);
						}
					}
					else
					{
						if (Convert.ToBoolean(BelbeRio.Base.GlobalObjects.GetCommonRegValue<int>(
						BelbeRio.Base.cRegistryKeyValueStrings._CloseToSystemTray, 0)))
						{
							cUIThread.UIThread(Application.Current.Dispatcher, () =>
							{
								ShowSliderNags(TALREVIK.ViewModel.eNotifierDialogName.ActivateNow);
							});
						}
						else
						{
							MinimizeToSystemTray(true);
						}
					}
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'Close'", ex);
			}
		}

		/// <summary>
		/// Shows the system tray nag or closes any open slider and minimises to the system tray.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void CloseApp()
		{
			try
			{
				// Same registry check as in Close, but with no busy or registration test; a
				// nonzero value always shows the tray nag.
				if (Convert.ToBoolean(BelbeRio.Base.GlobalObjects.GetCommonRegValue<int>(
						BelbeRio.Base.cRegistryKeyValueStrings._CloseToSystemTray, 0)))
				{
					cUIThread.UIThread(Application.Current.Dispatcher, () =>
					{
						ShowSliderNags(TALREVIK.ViewModel.eNotifierDialogName.MinimizeToTray);
					});
				}
				else
				{
					// Any open slider is closed before minimizing, so no panel is left sliding
					// when the window returns from the tray.
					if (TALREVIK.ViewsModel.Utils.cSliderUtils.bIsSliderNagOpen)
					{
						// Passes false for bIsClearExisting.
						this.CloseOpenSlider(false);
					}
					MinimizeToSystemTray(true);
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'CloseApp'", ex);
			}
		}

		/// <summary>
		/// Back Button click event.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void BackButton(object oCommandParameter)
		{
			try
			{
				// eBackupRestoreStatus records which result screen is showing, and that decides
				// where Back leads. Both the backup and restore statuses are reset so that neither
				// wizard reopens on its result page.
				if (TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.BackupResult == eBackupRestoreStatus)
				{
					if (TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.RestoreResult == oRestoreViewModel.eRestoreStatus)
					{
						oRestoreViewModel.eRestoreStatus = TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.NotStarted;
					}
					oBackupHomeViewModel.eBackupStatus = TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.NotStarted;
					ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Backup, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false);
				}
				else if (TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.RestoreResult == eBackupRestoreStatus)
				{
					if (TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.BackupResult == oBackupHomeViewModel.eBackupStatus)
					{
						oBackupHomeViewModel.eBackupStatus = TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.NotStarted;
					}
					oRestoreViewModel.eRestoreStatus = TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.NotStarted;
					ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Restore, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false);
				}
				else
				{
					// From any other screen, Back returns to Overview.
					ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Overview, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false);
				}
				// Both fields are reset after every branch, so the back button hides and the next
				// Back press starts from a clean state.
				eBackupRestoreStatus = TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.NotStarted;
				IsVisibleBackButton = false;
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'BackButton'", ex);
			}
		}

		/// <summary>
		/// Shows the requested Screen.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ShowScreen(object oCommandParameter)
		{
			try
			{
				// The command parameter is converted to a string and parsed as a screen name, so
				// XAML can pass the enum name as text.
				BelbeRio.Base.cEnumsAll.eMainScreen oEnumScreen = BelbeRio.Utility.ControlExtensions.ParseEnum<BelbeRio.Base.cEnumsAll.eMainScreen>(Convert.ToString(oCommandParameter));
				if (oEnumScreen == BelbeRio.Base.cEnumsAll.eMainScreen.Scan)
				{
					try
					{
						// If the last stored scan found errors, its results are shown and no new
						// scan starts; for example, a TotalErrorCount of 4 opens ScanResult.
						if (BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalErrorCount > 0)
						{
							ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.ScanResult,
								TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false);
						}
						else
						{
							// Controls are disabled and the Scan screen is shown before AsyncScan
							// starts, so the user cannot start a second action while it runs.
							TALREVIK.ViewModel.Utils.cWindowsUtils.SetEnableDisableControls(false);
							ChangeScreen(BelbeRio.Base.cEnumsAll.eMainScreen.Scan,
								TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false);
							oMainScanner.AsyncScan();
						}
					}
					catch (Exception ex)
					{
						BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'cBaseWindowModel.LoadLanguageStrings()'", ex);
					}
					finally
					{
					}
				}
				else if (oEnumScreen == BelbeRio.Base.cEnumsAll.eMainScreen.Help)
				{
					// Help does not change screens; it opens the help URL through Process.Start.
					System.Diagnostics.Process.Start(BelbeRio.Base.GlobalObjects.BuildUrl(
											BelbeRio.Base.GlobalObjects.GetHelpURL()));
				}
				else
				{
					ChangeScreen(oEnumScreen, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false);
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException($"Error in 'ShowScreen' {Environment.NewLine}", ex);
			}
		}

		/// <summary>
		/// This function is used to change the application language.
		/// </summary>
		/// <param name="oCountryNameModel">CountryNameModel</param>
		/// <param name="bIsShowMessage">Asks the user for confirmation first.</param>
		/// <returns>TRUE if the user confirmed the change, otherwise FALSE.</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool ChangeApplicationLanguage(TALREVIK.Model.Common.CountryNameModel oCountryNameModel,
			bool bIsShowMessage = true)
		{
			bool bLanguageChanged = false;
			try
			{
				bool bIsProceed = false;
				if (bIsShowMessage)
				{
					TALREVIK.ViewModel.Dialogs.MessageDialogResult oResult =
						TALREVIK.ViewModel.Dialogs.cDialogNotifier.ShowDialog(BelbeRio.Base.GlobalObjects.GetProductNameDesc(),
							BelbeRio.Base.StringLoader.GetString("OAQRYFUFMULK3GWKNUQIKCNJOO8RCY"),
							TALREVIK.ViewModel.Dialogs.MessageDialogType.YesNo,
							null);
					// On the confirm path, the result becomes true only after a Yes answer; a No
					// leaves both flags false and nothing changes.
					if (TALREVIK.ViewModel.Dialogs.MessageDialogResult.Yes == oResult)
					{
						bLanguageChanged = true;
						bIsProceed = true;
					}
				}
				else
				{
					// The silent path stores the selected language and applies it, but
					// bLanguageChanged stays false, so the method returns false on this path.
					_SelectedLanguage = oCountryNameModel;
					bIsProceed = true;
				}
				if (bIsProceed)
				{
					BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.LangID = oCountryNameModel.ID;
					// CurrentLanguage is looked up by matching eLangId to the chosen ID. With no
					// match, FirstOrDefault gives null.
					BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.CurrentLanguage =
						BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.FirstOrDefault(x => (int)x.eLangId == oCountryNameModel.ID);
					// The settings are saved and the registry language-change flag is set to 1
					// before the theme and strings reload.
					BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.SetGeneralSettings();
					BelbeRio.Base.GlobalObjects.SetCommonRegValue<int>(BelbeRio.Base.cRegistryKeyValueStrings._IsLanguageChange, 1, Microsoft.Win32.RegistryValueKind.DWord);
					ChangeThemeAccordingToLanguage();
					LoadLanguageStrings();
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'ChangeApplicationLanguage'", ex);
			}
			return bLanguageChanged;
		}

		/// <summary>
		/// Loads all the strings on all the screens.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadLanguageStrings()
		{
			try
			{
				BelbeRio.Base.StringLoader oStrLoader = new BelbeRio.Base.StringLoader();
				// The string table is reloaded from INI before any view model reads its strings.
				oStrLoader.GetStringsFromINI();
				oMainWindowModel.LoadLanguageStrings();
				// Single throws if the saved LangID matches no entry in LangCollection, or more
				// than one. The catch then logs it, and the Overview refresh below is skipped.
				oMainWindowModel.LangIndex = oMainWindowModel.LangCollection.IndexOf(oMainWindowModel.LangCollection.Single(x => x.ID == BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.LangID));
				// Of all screens, only Overview is refreshed here; the others keep their current
				// text until they are reloaded.
				switch (oCurrentMainScreen)
				{
					case BelbeRio.Base.cEnumsAll.eMainScreen.Overview:
						oOverviewViewModel.SetStatusScreen(false);
						break;
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'LoadLanguageStrings'", ex);
			}
		}

		/// <summary>
		/// Loads Themes accordingly to language
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void ChangeThemeAccordingToLanguage()
		{
			ResourceDictionary uiResource = null;
			try
			{
				uiResource = new ResourceDictionary();
				// This reads CurrentLanguage.eLangId, so it needs CurrentLanguage to be set, as
				// ChangeApplicationLanguage does first. A null value throws and is logged.
				BelbeRio.Base.cEnumsAll.LangId eLanguageID = BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId;
				switch (eLanguageID)
				{
					case BelbeRio.Base.cEnumsAll.LangId.English:
						uiResource.Source = new Uri("/Themes/GenericTheme.xaml", UriKind.Relative);
						// Both branches load the same theme file. Each call adds one more merged
						// dictionary, and in WPF resource lookup the dictionary added last takes
						// precedence.
						Application.Current.Resources.MergedDictionaries.Add(uiResource);
						break;
					default:
						uiResource.Source = new Uri("/Themes/GenericTheme.xaml", UriKind.Relative);
						Application.Current.Resources.MergedDictionaries.Add(uiResource);
						break;
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'ChangeThemeAccordingToLanguage'", ex);
			}
		}

		/// <summary>
		/// Closes any and all open nag
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void CloseOpenSlider(bool bIsClearExisting = false)
		{
			try
			{
				// Does nothing when no panel is recorded. Otherwise it closes the panel through
				// OpenCloseSliderNag with no margin, then clears the field so Maximize stops
				// resizing it.
				if (oSliderUserControl != null)
				{
					TALREVIK.ViewsModel.Utils.cSliderUtils.OpenCloseSliderNag(oSliderUserControl,
						true, TALREVIK.ViewsModel.Utils.cSliderUtils.eDiplayMargin.None, null, bIsClearExisting);
					oSliderUserControl = null;
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'CloseOpenSlider'", ex);
			}
		}

		/// <summary>
		/// Gets the selected state of that sub category.
		/// </summary>
		/// <param name="oCat">Sub Category</param>
		/// <returns>The selected state of the found category item, otherwise TRUE.</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal bool GetSubCategorySelectedState(BelbeRio.Base.eSubTypes oCat)
		{
			// True is the default, so a missing settings list, an empty list or an unknown sub
			// category all count as selected.
			bool bIsSelected = true;
			try
			{
				if (BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.LsScanSettings != null
					&& BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.LsScanSettings.Count > 0)
				{
					BelbeRio.Base.Scan_Type_Results oCategoryObject =
						BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.LsScanSettings.FirstOrDefault(x => x.SubCatagory == oCat);
					if (oCategoryObject != null)
					{
						bIsSelected = oCategoryObject.SelectedState;
					}
				}
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'GetSubCategorySelectedState'", ex);
			}
			return bIsSelected;
		}

		/// <summary>
		/// Resets all the vars to initial state.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ResetVars()
		{
			try
			{
				// Clears collected scan data and the progress counter so a new scan starts from
				// zero. A null oMainScanner throws here and is logged.
				if (oMainScanner.Data != null)
				{
					oMainScanner.Data.Clear();
				}
				nCounter = 0;
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException($"Error in 'ResetVars' {ex}", ex);
			}
		}

		/// <summary>
		/// Starts the system scan.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void StartSystemScan(bool ShowWindowOnScanComplete = false)
		{
			try
			{
				OsIconLogo();
				// The scanner is created on first use. It must exist before ResetVars and
				// AsyncScan below, which both use it.
				if (oMainScanner == null)
				{
					oMainScanner = new BelbeRio.Base.MainScanner();
				}

				BelbeRio.Utility.cSoundManager.StopSystemSound();
				TALREVIK.ViewModel.Utils.cWindowsUtils.SetEnableDisableControls(false);
				// The caller's choice is stored in a field so that code running when the scan
				// finishes can decide whether to show the window.
				bShowWindowOnScanComplete = ShowWindowOnScanComplete;
				// The global scan-running flag is set before the scan starts, so other code
				// checking it sees the scan as running from this point on.
				BelbeRio.Base.GlobalObjects.SCAN_RUNNING = true;
				AnimateShellTray(BelbeRio.Base.StringLoader.GetString("YYAPXAFLNRD8ZC7MEC5GD3CIOSETIF"));
				// Data and the counter are reset before the scan control is initialized and the
				// new scan begins, so old results do not mix with new ones.
				ResetVars();
				oScan.InitControls(null);
				if (oScanViewModel != null)
				{
					// The scan view model receives the last scan details before AsyncScan starts.
					oScanViewModel.LastScanSettings = BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
				}
				oMainScanner.AsyncScan();
				BelbeRio.Base.GlobalObjects.AppLogger.WriteLogVerbose("StartSystemScan-- FXs completed", new object[0]);
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'StartSystemScan'", ex);
			}
		}

		/// <summary>
		/// Invoked when the main scan is initiated
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void oMainScanner_MainScanInitiated()
		{
			cUIThread.UIThread(Application.Current.Dispatcher, () =>
			{
			});
		}

		/// <summary>
		/// Gives the scan item count which is used to populate the progressbar.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void oMainScannner_ScanCount(int count)
		{
			try
			{
				// The scanner reports the total item count here, and the progress bar is rebuilt
				// from it. For example, a count of 250 gives a bar that runs from 0 to 250.
				nCounter = 0;
				Trace.WriteLine("oMainScannner_ScanCount COUNT = " + count);
				// oScanViewModel is used without a null check; if it is null the exception is
				// logged and the progress values stay as they were.
				oScanViewModel.CurrentProgressValue = 0;
				oScanViewModel.TotalProgressValue = count;
			}
			catch (Exception ex)
			{
				BelbeRio.Base.GlobalObjects.AppLogger.LogException("Error in 'oMainScannner_ScanCount'", ex);
			}
		}
		#endregion
	}
}
