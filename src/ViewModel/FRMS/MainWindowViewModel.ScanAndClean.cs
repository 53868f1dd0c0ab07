/*
 * Finishes a scan or a clean: stops the tray animation, stores results, tells the user through the
 * tray icon, a popup or the main window, and may offer a purchase dialog to unregistered users.
 * The scan results live in oMainScanner.Data. SaveLastScanResults writes a filtered copy of that
 * list to XML and a summary record to the general settings, and LoadLastScanResults reads them
 * back. A clean runs FixAllIssues on a BackgroundWorker, and the scanner calls back into
 * StartClean, DisplayCleanProgress and CompleteCleanAll. CompleteCleanAll saves with IsScan false,
 * reloads the results and switches to the Finish screen. The selected counts that
 * DisplayCleanProgress sets when driver install starts are later compared by SaveLastScanResults
 * to decide between a complete and a partial clean.
 */
using BelbeRio.Base;
using BelbeRio.Settings;
using Delimon.Win32.IO;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using TALREVIK.UIClasses;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using BelbeRio.Utility;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.UC;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Upgrader;
using Microsoft.Win32;
using System.Windows.Controls;

namespace TALREVIK.ViewModel.FRMS
{
	public partial class MainWindowViewModel : cBaseWindowModel
	{
		#region "Scanner Code"

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void oMainScannner_ScanComplete()
		{
			cLastScanSettings LastScanRecord = null;
			try
			{
				// The running flag is cleared and the progress is set to 100 before the summary is
				// saved, so the counts read below come from the record that SaveLastScanResults
				// has just stored.
				StopShellTrayAnimation();
				GlobalObjects.SCAN_RUNNING = false;
				oScanViewModel.InitializeProgressValue = 100;
				Thread.Sleep(107);
				SaveLastScanResults();
				cUIThread.UIThread(Application.Current.Dispatcher, (Action)(() => Splash_OnScan(false)));

				oScanViewModel.ScanCompleted();
				cWindowsUtils.SetEnableDisableControls(true);
				ChangeScreen(cEnumsAll.eMainScreen.ScanResult, cEventHandler.eResultChildScreen.Overview, true, null, true);

				LastScanRecord = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
				// The sound and the tray balloon appear only when result data exists and the
				// stored record has at least one outdated driver or game component.
				if ((oMainScanner.Data != null && LastScanRecord.DriverOutdatedCount > 0) ||
					(oMainScanner.Data != null && LastScanRecord.GameOutdatedCount > 0))
				{
					StartSound((int)LastScanRecord.DriverOutdatedCount, (int)LastScanRecord.GameOutdatedCount);
					string displayStr = string.Format(StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(113516)),
						LastScanRecord.GameOutdatedCount, LastScanRecord.DriverOutdatedCount);
					// The format string is chosen by which counts are non-zero. With both above
					// zero, the two-value format stays. With GameOutdatedCount 3 and
					// DriverOutdatedCount 0, the game-only format is used with the single value 3.
					// The reverse case uses the driver-only format.
					if (LastScanRecord.GameOutdatedCount > 0 && LastScanRecord.DriverOutdatedCount == 0)
						displayStr = string.Format(StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(113586)),
							LastScanRecord.GameOutdatedCount);
					else if (LastScanRecord.GameOutdatedCount == 0 && LastScanRecord.DriverOutdatedCount > 0)
						displayStr = string.Format(StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(113666)),
							LastScanRecord.DriverOutdatedCount);
					ShowShellTrayIcon(3, GlobalObjects.GetProductNameDesc(), displayStr,
						System.Windows.Forms.ToolTipIcon.Info,
						string.Format(StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(113750)),
							LastScanRecord.DriverOutdatedCount));
				}

				// In silent mode, with the window not requested on completion, a popup is chosen
				// by nag type only when a given command-line parameter is present and drivers are
				// outdated. Every other path shows the main window.
				if (GlobalObjects.SILENT_APP && !bShowWindowOnScanComplete)
				{
					if (GlobalObjects.GetCommandLineParams().Contains(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(17896)) &&
						LastScanRecord.DriverOutdatedCount > 0)
					{
						switch (GlobalObjects.GetShowPPINagType())
						{
							case cEnumsAll.ePPINagType.None:
							case cEnumsAll.ePPINagType.TrayNag:
								UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.StartupToaster2);
								break;
							case cEnumsAll.ePPINagType.CenterNag:
								UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.PPINag);
								break;
							default:
								ShowMainWindow();
								break;
						}
					}
					else ShowMainWindow();
				}
				else
					ShowMainWindow();
				ShowBottomIssueStatus();
				if (!GlobalObjects.IsHideNONCompliantGUI())
				{
					// && binds tighter than ||, so two cases pass. In the first, the app is not
					// silent, unregistered, the scan was not stopped (Stop != 1) and a connection
					// exists. In the second, the app is silent with a given command-line
					// parameter, unregistered, not stopped and connected.
					if (!GlobalObjects.SILENT_APP && GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered &&
						oMainScanner.Stop != 1 && NativeWin32Calls.IsConnectionAvailable() ||
						GlobalObjects.SILENT_APP && GlobalObjects.GetCommandLineParams().Contains(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(69410)) &&
						GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered && oMainScanner.Stop != 1 &&
						NativeWin32Calls.IsConnectionAvailable())
					{
						// The payment flow starts only for the discount result. Any other dialog
						// result just closes the dialog.
						if (cDialogNotifier.ShowBlurDialog(eNotifierDialogName.ScanCompletePopup, true) == eNotifierDlgResult.BuyNowWithDiscount)
						{
							GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_ScanNAGCompleteWindow;
							UIGlobalObjects.DecidePaymentFlow("", App.oDiscountCoupon, eUtmContentType.Unknown, AppPurchasePlan.PremiumPlus);
						}
					}
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException($"Exception : ScanComplete ", ex);
			}
			finally
			{
				LastScanRecord = null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CreateCustomIcon(bool bIScan = false)
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void oMainScannner_StatusChange(eSubTypes oCat)
		{
		}

		/// <summary>
		/// The oMainScannner_ ProcessCompleted.
		/// </summary>
		/// <param name="sender">The sender<see cref="object" /></param>
		/// <param name="e">The e<see cref="RunWorkerCompletedEventArgs" /></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void oMainScannner_ProcessCompleted(object sender, RunWorkerCompletedEventArgs e)
		{

		}

		/// <summary>
		/// The oMainScannner_ ProcessChange.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void oMainScannner_ProcessChange()
		{

		}

		/// <summary>
		/// The DisplayProgress.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DisplayProgress()
		{
		}

		/// <summary>
		/// The SaveLastScanResults.
		/// </summary>
		/// <param name="IsScan">The IsScan<see cref="bool" /></param>
		/// <returns>The <see cref="bool" /></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool SaveLastScanResults(bool IsScan = true, bool bIsUpdateForExclusion = false)
		{
			// The return value reflects only the XML write. It is false when Data is null or
			// serialization fails, even if the summary record was stored.
			bool bres = false;
			try
			{
				bool bActionStopped = false;
				// Only items with status OutDated, NotFound, ToBeUpdated, UpToDate or Updated are
				// written. Items in any other status, such as FixingFailed, are left out of the
				// file that LoadLastScanResults reads.
				if (oMainScanner.Data != null)
					bres = GlobalObjects.SERIALIZE_DATA.SerializeObjToXML(
						oMainScanner.Data.Where(o =>
							o.scanResultStatus == cEnumsAll.eScanResultStatus.OutDated ||
							o.scanResultStatus == cEnumsAll.eScanResultStatus.NotFound ||
							o.scanResultStatus == cEnumsAll.eScanResultStatus.ToBeUpdated ||
							o.scanResultStatus == cEnumsAll.eScanResultStatus.UpToDate||
							o.scanResultStatus == cEnumsAll.eScanResultStatus.Updated
						).ToList(),
						GlobalObjects.GetLastScanResultPath(), true);

				// The totals are captured from the stored record before it is replaced. When the
				// scan or clean was stopped, they are written back instead of counts taken from
				// the partial Data.
				int TotalDriverScanCount = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalDriverScanCount;
				int TotalComponentScanCount = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().TotalComponentScanCount;

				cLastScanSettings oLastscanData = null;

				// There are three cases. A fresh scan starts a new record as CompletePending. An
				// exclusion update reuses the stored record and leaves bActionStopped false. A
				// clean reuses the stored record and adds the clean counts and date.
				if (IsScan)
				{
					if (bIsUpdateForExclusion)
					{
						oLastscanData = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
					}
					else
					{
						oLastscanData = new cLastScanSettings();
						oLastscanData.CleanStatus = cEnumsAll.eCleanStatus.CompletePending;
						oLastscanData.ScanDate = DateTime.Now;
						bActionStopped = (oMainScanner.Stop == 1);
					}
				}
				else
				{
					bActionStopped = oMainScanner.StopClean;
					oLastscanData = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
					oLastscanData.CleanDriverOutdatedCount = oCleaningViewModel.driveInstallSuccessCount;
					oLastscanData.CleanGameComponentCount = oCleaningViewModel.gameCompntInstallSuccessCount;
					oLastscanData.CleanDate = DateTime.Now;
					oLastscanData.CleanTotalCount = oLastscanData.CleanDriverOutdatedCount + oLastscanData.CleanGameComponentCount;

					if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
					{
						if (!bActionStopped)
						{
							//Clean Complete As Well As Clean Update					
							if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
							{
								// Each clause marks the clean as partial. With 5 outdated drivers
								// and 3 selected, the first clause holds. With 5 outdated, 5
								// selected and 4 installed, the third clause holds. The game
								// clauses work the same way with the game component counts.
								if ((oLastscanData.DriverOutdatedCount > 0 && oLastscanData.DriverOutdatedCount != oCleaningViewModel.driverSelectedCount) ||
									(oLastscanData.DriverOutdatedCount > 0 && oCleaningViewModel.driverSelectedCount > 0 && oLastscanData.CleanDriverOutdatedCount == 0) ||
									(oLastscanData.DriverOutdatedCount > 0 && oLastscanData.DriverOutdatedCount == oCleaningViewModel.driverSelectedCount && oLastscanData.CleanDriverOutdatedCount != oLastscanData.DriverOutdatedCount) ||
									(oLastscanData.GameOutdatedCount > 0 && oCleaningViewModel.gameSelectedCount > 0 && oLastscanData.CleanGameComponentCount == 0) ||
									(oLastscanData.GameOutdatedCount > 0 && oLastscanData.GameOutdatedCount == oCleaningViewModel.gameSelectedCount && oLastscanData.CleanGameComponentCount != oLastscanData.GameOutdatedCount))
								{
									//If Errors exist, mark Cleanstatus as PartialCleaning
									oLastscanData.CleanStatus = cEnumsAll.eCleanStatus.PartialCleaning;
								}
								else
								{
									oLastscanData.CleanStatus = cEnumsAll.eCleanStatus.CleanComplete;
								}

								// The selected counts are reset once they have been used. They are
								// set again at the next DriverInstall_Start in
								// DisplayCleanProgress.
								oCleaningViewModel.driverSelectedCount = 0;
								oCleaningViewModel.gameSelectedCount = 0;

							}
							else
							{
								oLastscanData.CleanStatus = cEnumsAll.eCleanStatus.CleanComplete;
							}
						}

						//if Action is Stopped and Reg && CleanCount > 0
						if (bActionStopped && GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered && oLastscanData.CleanDriverOutdatedCount > 0)
						{
							//If Total driverOutdated on last scanRecord == Cleaned Driver count
							if (oLastscanData.DriverOutdatedCount == oLastscanData.CleanDriverOutdatedCount)
								oLastscanData.CleanStatus = cEnumsAll.eCleanStatus.CleanComplete;
							else
								//If Errors exist, mark Cleanstatus as PartialCleaning.
								oLastscanData.CleanStatus = cEnumsAll.eCleanStatus.PartialCleaning;
						}
					}
					else
					{
						// For unregistered users, the status becomes CleanComplete only when the
						// free clean count equals the recorded TotalErrorCount and the clean was
						// not stopped. Otherwise it keeps the stored value.
						int FreeCleancount = GlobalObjects.GetFreeCleanCount();
						if (FreeCleancount == oLastscanData.TotalErrorCount && !bActionStopped)
						{
							oLastscanData.CleanStatus = cEnumsAll.eCleanStatus.CleanComplete;
						}
					}
				}


				// Only pending or partial records are recounted from Data. Any other status falls
				// to the else branch, which zeroes the error counts.
				if (oLastscanData.CleanStatus == cEnumsAll.eCleanStatus.CompletePending ||
					oLastscanData.CleanStatus == cEnumsAll.eCleanStatus.PartialCleaning)
				{
					if (oMainScanner.Data != null && oMainScanner.Data.Count > 0)
					{
						// The totals count every item of each type, whatever its status. A stopped
						// action keeps the totals captured earlier.
						oLastscanData.TotalDriverScanCount = bActionStopped
						? TotalDriverScanCount
						: oMainScanner.Data.Count(x => x.type == cEnumsAll.eScanType.Driver);
						oLastscanData.TotalComponentScanCount = bActionStopped
						? TotalComponentScanCount
						: oMainScanner.Data.Count(x => x.type == cEnumsAll.eScanType.BITCPComponent);
						oLastscanData.DriverOutdatedCount = oMainScanner.Data.Count(x => x.scanResultStatus == cEnumsAll.eScanResultStatus.OutDated && x.type == cEnumsAll.eScanType.Driver);
						oLastscanData.GameOutdatedCount = oMainScanner.Data.Count(x => x.scanResultStatus == cEnumsAll.eScanResultStatus.OutDated && x.type == cEnumsAll.eScanType.BITCPComponent);
						// The severity flag is true when any item, of any type, is marked
						// Drv_Outdated or Sev_Critical.
						oLastscanData.bDriverSeverity = oMainScanner.Data.Count(x => x.Severity == cEnumsAll.eBITDrvSeverity.Drv_Outdated || x.Severity == cEnumsAll.eBITDrvSeverity.Sev_Critical) > 0;
						oScanViewModel.OutdatedDriverSeverity = oLastscanData.bDriverSeverity;
						oScanViewModel.DriverOutdateTotalValue = oLastscanData.DriverOutdatedCount;
						oLastscanData.DriverPercent = (int)oScanViewModel.DriverFoundPercent;
						oLastscanData.GamePercent = (int)oScanViewModel.GameComponentFoundPercent;

						// The NotFound and FixingFailed counts include items of every type. For
						// example, 2 outdated drivers, 1 NotFound, 3 outdated components and 1
						// FixingFailed give 7.
						oLastscanData.TotalErrorCount =
							oLastscanData.DriverOutdatedCount +
							oMainScanner.Data.Count(x => x.scanResultStatus == cEnumsAll.eScanResultStatus.NotFound) +
							oLastscanData.GameOutdatedCount +
							oMainScanner.Data.Count(x => x.scanResultStatus == cEnumsAll.eScanResultStatus.FixingFailed);

						if (oLastscanData.TotalErrorCount > 0)
							GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(oLastscanData);
						else
						{
							// With no errors, the same record is passed on, so its totals survive
							// while its status, percents and error count are overwritten.
							GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(GetNoTracesFoundStatus(bActionStopped, oLastscanData));
						}
					}
					else
					{
						// With no results, a new record is built, and its totals come from the
						// overview counts unless the action was stopped.
						cLastScanSettings oTemp = GetNoTracesFoundStatus(bActionStopped);
						oTemp.TotalDriverScanCount = bActionStopped ? TotalDriverScanCount : oOverviewViewModel.iTotalDrvcount;
						oTemp.TotalComponentScanCount = bActionStopped ? TotalComponentScanCount : oOverviewViewModel.iTotalGamecount;
						GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(oTemp);
					}
				}
				else
				{
					// A non-pending status, such as CleanComplete or NoTracesFound, stores zero
					// errors and 25 for both percents, the same percent value that
					// GetNoTracesFoundStatus uses.
					oLastscanData.DriverOutdatedCount = oLastscanData.GameOutdatedCount = oLastscanData.TotalErrorCount = 0;
					oLastscanData.DriverPercent = oLastscanData.GamePercent = 25;
					oLastscanData.CleanDate = DateTime.Now;
					oLastscanData.TotalDriverScanCount = bActionStopped ? TotalDriverScanCount : oMainScanner.Data.Count(x => x.type == cEnumsAll.eScanType.Driver);
					oLastscanData.TotalComponentScanCount = bActionStopped ? TotalComponentScanCount : oMainScanner.Data.Count(x => x.type == cEnumsAll.eScanType.BITCPComponent);
					GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(oLastscanData);
				}

				// CreateCustomIcon gets true only for a scan that is not an exclusion update. A
				// clean passes false.
				bool bIsUpdate = IsScan;
				if (bIsUpdateForExclusion)
					bIsUpdate = false;

				CreateCustomIcon(bIsUpdate);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("SaveLastScanResults : ", ex);
			}

			return bres;
		}

		/// <summary>
		/// The GetNoTracesFoundStatus.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private cLastScanSettings GetNoTracesFoundStatus(bool bActionStop, cLastScanSettings oRes = null)
		{
			// Reuses the caller's record when one is given, so fields this method does not set,
			// such as the totals, keep their values.
			if (oRes == null)
				oRes = new cLastScanSettings();

			oRes.DriverOutdatedCount = 0;
			oRes.GamePercent = oRes.DriverPercent = 25;
			oRes.DriverPercent = 25;


			// A stopped action is recorded as NotScanned and a finished one as NoTracesFound. Both
			// set the error count to zero and the scan date to now.
			if (bActionStop)
			{
				oRes.CleanStatus = cEnumsAll.eCleanStatus.NotScanned;
				oRes.TotalErrorCount = 0;
				oRes.ScanDate = DateTime.Now;
			}
			else
			{
				oRes.CleanStatus = cEnumsAll.eCleanStatus.NoTracesFound;
				oRes.TotalErrorCount = 0;
				oRes.ScanDate = DateTime.Now;
				oRes.GamePercent = oRes.DriverPercent = 25;
			}

			return oRes;
		}

		/// <summary>
		/// The LoadLastScanResults.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public cEnumsAll.eCleanStatus LoadLastScanResults()
		{
			cEnumsAll.eCleanStatus CleanStatus = cEnumsAll.eCleanStatus.NotScanned;
			try
			{
				// The in-memory results are cleared first, so after any early return or failed
				// read the list stays empty rather than stale.
				if (oMainScanner.Data != null)
				{
					oMainScanner.Data.Clear();
				}

				CleanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().CleanStatus;

				// A completed clean returns at once, so the XML file is not read and the
				// backup/restore check is skipped.
				if (CleanStatus == cEnumsAll.eCleanStatus.CleanComplete)
					return CleanStatus;

				List<ScanResult> listLastResult = null;
				// On a successful read the list is copied into a new List. If the read fails, Data
				// stays as cleared above.
				if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref listLastResult, GlobalObjects.GetLastScanResultPath()))
				{
					oMainScanner.Data = new List<ScanResult>(listLastResult);
				}
				oOverviewViewModel.CheckLastResult_BackupRestore_Activate();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException($"Exception : LoadLastScanResults ", ex);
			}

			// NotScanned is returned if an exception occurs before the stored status is read.
			return CleanStatus;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void bgRegCleaner_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				cEnumsAll.eFreeCleanSection oSection = cEnumsAll.eFreeCleanSection.None;
				// The worker argument is optional. Anything that is not an eFreeCleanSection
				// leaves the section as None.
				if (e.Argument != null && e.Argument is cEnumsAll.eFreeCleanSection)
				{
					oSection = (cEnumsAll.eFreeCleanSection)e.Argument;
				}

				GlobalObjects.ISREBOOTCLEANINGREQUIRED = false;
				oCleaningViewModel.driveInstallSuccessCount = 0;

				// The busy flag and disabled controls set here are undone in
				// bgRegCleaner_RunWorkerCompleted.
				GlobalObjects.APP_BUSY = true;
				cWindowsUtils.SetEnableDisableControls(false);
				cSoundManager.StopSystemSound();
				oMainScanner.initVars();
				// A new progress object must exist before FixAllIssues, because
				// oMainScanner_StartClean returns early when CurrentCleanProgress is null.
				CurrentCleanProgress = new cProgressArgs();
				oCleaningViewModel.FullResetScanstatus();
				EnableCancelCleanButton();
				// The splash change is dispatched to the UI thread because DoWork runs on a
				// BackgroundWorker thread.
				cUIThread.UIThread(Application.Current.Dispatcher, (Action)(() => Splash_OnClean(false)));

				// Runs the whole clean on this worker thread, so the trace below is written only
				// after FixAllIssues returns.
				oMainScanner.FixAllIssues(oSection);
				Trace.WriteLine("Cleaning on clean all clicked : AllDone ");
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException($"CleanDriverResults DriverOutOfDate List Clean all exception : ", ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void bgRegCleaner_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			GlobalObjects.APP_BUSY = false;
			cWindowsUtils.SetEnableDisableControls(true);
			ShowBottomIssueStatus();
		}
		/// <summary>
		/// The oMainScanner_ StartClean.
		/// </summary>
		/// <param name="nTotalItemCount">The nTotalItemCount<see cref="int" /></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void oMainScanner_StartClean(int nTotalItemCount)
		{
			try
			{
				if (CurrentCleanProgress == null)
					return;

				oCleaningViewModel.FullResetScanstatus();
				// The total counts every driver and component item, whatever its status or
				// selection.
				oCleaningViewModel.TotalCleanValue = oMainScanner.Data.Count(o => o.type == cEnumsAll.eScanType.Driver) +
													 oMainScanner.Data.Count(o => o.type == cEnumsAll.eScanType.BITCPComponent);
				CurrentCleanProgress.CurrentProgressValue = 0;
				CurrentCleanProgress.CurrentScanPath = string.Empty;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException($"MainScanner_StartClean ", ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void oMainScanner_CompleteCleanAll(bool RebootRequired)
		{
			try
			{
				// The summary is saved on the clean path (IsScan false) first, so the reload below
				// sees the new CleanStatus. A CleanComplete status leaves Data empty.
				SaveLastScanResults(false);
				LoadLastScanResults();
				GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
				// The screen change is dispatched to the UI thread because this callback may
				// arrive from the cleaning worker.
				cUIThread.UIThread(Application.Current.Dispatcher, (Action)(() => ChangeScreen(cEnumsAll.eMainScreen.Finish, cEventHandler.eResultChildScreen.Overview, false, null, false)));
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException($"CompleteCleanAll  ", ex);
			}
		}

		/// <summary>
		/// The DisplayCleanProgress.
		/// </summary>
		/// <param name="oCurrentStatus">The oCurrentStatus<see cref="eClProgType" /></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DisplayCleanProgress(eClProgType oCurrentStatus)
		{
			try
			{
				switch (oCurrentStatus)
				{
					case eClProgType.DriverInstall_Start:
						oFinishViewModel.bDriverAborted = false;
						oFinishViewModel.bDriverFailed = false;
						oCleaningViewModel.eDriverScanStatus = cUIEnum.eScanStatus.DriverInstallStarted;
						oCleaningViewModel.CurrentScanPath = StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(101142));
						// Counts only outdated items that are selected and not deferred with
						// fixLater. SaveLastScanResults compares these counts with the installed
						// counts.
						oCleaningViewModel.driverSelectedCount = oCleaningViewModel.SelectedOutdatedDriverCount =
						oMainScanner.Data.Count(o => o.type == cEnumsAll.eScanType.Driver &&
													 o.scanResultStatus == cEnumsAll.eScanResultStatus.OutDated &&
													 o.selected && !o.fixLater);
						oCleaningViewModel.gameSelectedCount = oCleaningViewModel.SelectedOutdatedGameCount =
						oMainScanner.Data.Count(o => o.type == cEnumsAll.eScanType.BITCPComponent &&
													 o.scanResultStatus == cEnumsAll.eScanResultStatus.OutDated &&
													 o.selected && !o.fixLater);
						break;

					case eClProgType.DriverInstall_Progress:
						// Progress updates copy the current path and section text from
						// CurrentCleanProgress. Other progress types are ignored.
						oCleaningViewModel.CurrentScanPath = CurrentCleanProgress.CurrentScanPath;
						oCleaningViewModel.eDriverScanStatus = cUIEnum.eScanStatus.DriverInstallStarted;
						oCleaningViewModel.SuperScanSectionText = CurrentCleanProgress.ScanSectionText;
						break;
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException($"DisplayCleanProgress : ", ex);
			}
		}
		#endregion

		#region "Main View Model Code"

		/// <summary>Gets or sets a value indicating whether Show_Splash.</summary>
		private bool Show_Splash
		{
			[MethodImpl(MethodImplOptions.NoInlining)] get { return bShowSplash; }
			[MethodImpl(MethodImplOptions.NoInlining)] set { bShowSplash = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadAllSettings()
		{
			try
			{
				// Loads the settings before the languages and strings, and reads the driver
				// history last.
				GlobalObjects.GENERAL_SETTINGS.GetAllSettings();
				LoadLanguages();

				StringLoader oStrLd = new StringLoader();
				oStrLd.GetStringsFromINI();
				try
				{
					// A driver-history failure is logged under its own tag, while errors in the
					// earlier steps go to the outer catch.
					oStrLd.GetDriverHistoryIntialize();
				}
				catch (Exception e)
				{
					GlobalObjects.AppLogger.LogException($"DriverHistoryInitialization", e);
				}
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException($"LoadAllSettings ", ex);
			}
		}
		#endregion
	}
}
