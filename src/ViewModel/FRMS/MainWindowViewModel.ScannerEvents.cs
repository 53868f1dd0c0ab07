/*
 * Turns driver-scanner events into state on the scan and cleaning view models. Scan events go to
 * oScanViewModel and the overview model: start resets them, progress moves the bar and adds rows,
 * each found item bumps the counters, and complete finishes the bar. Install events go to
 * oCleaningViewModel and CurrentCleanProgress: start swaps in a fresh row list, and each progress
 * event adds a row, extends the install summary and maps the stage to a percentage. The start
 * handlers replace lstItems, which the progress handlers then append to. Most handlers catch and
 * log their own exceptions.
 */
using TALREVIK.ViewModel.Utils;
using TALREVIK.Utils;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.UC;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Settings;
using BelbeRio.Upgrader;
using BelbeRio.Utility;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using TAFactory.IconPack;

namespace TALREVIK.ViewModel.FRMS
{
  public partial class MainWindowViewModel : cBaseWindowModel
  {
    /// <summary>
    /// Builds two texts per install event. strDescToDisplay becomes the current path and a new
    /// cleaning-list row, and strProgressText becomes the section caption. It also extends the
    /// install summary, updates the remaining selected counts when an install ends, and maps the
    /// stage to a 0 to 100 progress value. Any exception is logged and the event is dropped.
    /// </summary>
    private void oDriverScanner_DriverInstallProgress(int CurDrvPos, int TotalCount, string DriverName, INSTALL_STAGES stage
      , INSTALL_TYPE installType, int stagePercentage, int driverID, long totalFileSize = 0L, long downloadFileSize = 0L, int retry = 0, int errorCode = 0)
    {
      try
      {
        string strDescToDisplay = string.Empty;
        string strProgressText = string.Empty;
        // TotalDriver and ScannedDriver use the same format resource, filled with the total count
        // and the current position.
        this.oCleaningViewModel.TotalDriver = string.Format(StringLoader.GetString("E2_00286"), TotalCount);
        this.oCleaningViewModel.ScannedDriver = string.Format(StringLoader.GetString("E2_00286"), CurDrvPos);
        this.oCleaningViewModel.DriverName = DriverName;
        switch (stage)
        {
          case INSTALL_STAGES.CONNECT_TO_SERVER:
            strDescToDisplay = StringLoader.GetString("E2_00334");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.DOWNLOADING:
            strDescToDisplay = DriverName + string.Format(StringLoader.GetString("E2_00386"), stagePercentage, NativeWin32Calls.GetFormattedSize(downloadFileSize), NativeWin32Calls.GetFormattedSize(totalFileSize));
            strProgressText = strDescToDisplay;
            // On a retried download, both texts are wrapped in the retry format, with the attempt
            // number as the first argument and the plain text as the second.
            if (retry > 0)
            {
              strDescToDisplay = string.Format(StringLoader.GetString("E2_00416"), retry, strDescToDisplay);
              strProgressText = string.Format(StringLoader.GetString("E2_00416"), retry, strProgressText);
              break;
            }
            break;
          case INSTALL_STAGES.DOWNLOAD_SUCCESS:
            strDescToDisplay = DriverName + " - " + StringLoader.GetString("E2_00422");
            strProgressText = strDescToDisplay;
            if (retry > 0)
            {
              strDescToDisplay = string.Format(StringLoader.GetString("E2_00416"), retry, strDescToDisplay);
              strProgressText = string.Format(StringLoader.GetString("E2_00416"), retry, strProgressText);
              break;
            }
            break;
          case INSTALL_STAGES.DOWNLOAD_FAILURE:
            // The status starts as its enum name, so a status not listed below is shown by that
            // name. The listed statuses are replaced with localized text.
            string downloadError = ((eDownloadStatus)errorCode).ToString();
            switch ((eDownloadStatus)errorCode)
            {
              case eDownloadStatus.DownloadAborted:
                downloadError = StringLoader.GetString("E2_06060");
                break;

              case eDownloadStatus.UnknownError:
              case eDownloadStatus.InSufficientMemory:
              case eDownloadStatus.InvalidURL:
              case eDownloadStatus.ConnectError:
              case eDownloadStatus.TimeOutError:
                downloadError = StringLoader.GetString("E2_06061");
                break;
            }
            // Both strings get the same failure text, with the driver name first and the status
            // text second.
            strDescToDisplay = strProgressText = string.Format(StringLoader.GetString("E2_00452"), DriverName, downloadError);
            if (retry > 0)
            {
              strDescToDisplay = string.Format(StringLoader.GetString("E2_00416"), retry, strDescToDisplay);
              strProgressText = string.Format(StringLoader.GetString("E2_00416"), retry, strProgressText);
            }
            break;
          case INSTALL_STAGES.ALREADY_DOWNLOADED:
            // Game components and drivers use different resources for this message, chosen by
            // installType.
            strDescToDisplay = DriverName + " - " + StringLoader.GetString((installType == INSTALL_TYPE.GAME_COMPONENT) ? "E2_06063" : "E2_06062");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.BACKUP_STARTED:
            strDescToDisplay = StringLoader.GetString("E2_00496");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.BACKUP_PROGRESS:
            strDescToDisplay = string.Format(StringLoader.GetString("E2_00536"), DriverName);
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.BACKUP_SUCCESS:
            strDescToDisplay = string.Format(StringLoader.GetString("E2_00558"), DriverName);
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.BACKUP_FAILURE:
            strDescToDisplay = string.Format(StringLoader.GetString("E2_00578"), DriverName);
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.BACKUP_FINISHED:
            strDescToDisplay = StringLoader.GetString("E2_00598");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.CREATING_SYSTEM_RESTORE_POINT:
            strDescToDisplay = StringLoader.GetString("E2_00646");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.CREATED_SYSTEM_RESTORE_POINT:
            strDescToDisplay = StringLoader.GetString("E2_00716");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.FAILED_SYSTEM_RESTORE_POINT:
            strDescToDisplay = StringLoader.GetString("E2_00784");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.INTEGRITY_CHECK_STARTED:
            strDescToDisplay = StringLoader.GetString("E2_00850");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.INTEGRITY_CHECK_FINISHED:
            strDescToDisplay = StringLoader.GetString("E2_00884");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.INSTALLING:
            // While installing, the description carries the driver name and the percentage, but
            // the progress caption holds only the driver or game-component label.
            strDescToDisplay = StringLoader.GetString((installType == INSTALL_TYPE.GAME_COMPONENT) ? "E2_06065" : "E2_06064") + " - " + DriverName + ": " + stagePercentage + "%";
            strProgressText = StringLoader.GetString((installType == INSTALL_TYPE.GAME_COMPONENT) ? "E2_06065" : "E2_06064");
            break;
          case INSTALL_STAGES.INSTALL_SUCCESS:
            strDescToDisplay = DriverName + " - " + StringLoader.GetString("E2_00902");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.INSTALL_FAILURE:
            strDescToDisplay = DriverName + " - " + StringLoader.GetString("E2_00902");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.CLEANING:
            strDescToDisplay = StringLoader.GetString("E2_00978");
            strProgressText = strDescToDisplay;
            break;
          case INSTALL_STAGES.FINISHED:
            strDescToDisplay = StringLoader.GetString("E2_01018");
            strProgressText = strDescToDisplay;
            break;
        }
        // Download events are kept out of the summary, so it gets no line for each percentage
        // update.
        if (stage != INSTALL_STAGES.DOWNLOADING)
        {
          string strInstallSummary = strDescToDisplay;
          if (stage == INSTALL_STAGES.DOWNLOAD_FAILURE)
          {
            // For download failures, the summary records the raw status enum name, not the
            // localized text shown on screen.
            strInstallSummary = ((eDownloadStatus)errorCode).ToString();
          }
          else if (stage == INSTALL_STAGES.INSTALL_FAILURE)
          {
            strInstallSummary = StringLoader.GetString("E2_01058");
          }
          // Each non-download event appends one line to the scanner's summary string. If there is
          // no driver scanner, the summary is skipped.
          if (this.oMainScanner.oDriverScanner != null)
          {
            DriverClassLibrary oDriverScanner = this.oMainScanner.oDriverScanner;
            oDriverScanner.strInstallSummary = oDriverScanner.strInstallSummary + strInstallSummary + Environment.NewLine;
          }
        }
        // A finished install, successful or not, takes one off each selected counter that is above
        // zero. Both counters can drop in the same event, and neither goes below zero.
        // TotalCleanValue is then recomputed as their sum.
        if (stage == INSTALL_STAGES.INSTALL_SUCCESS | stage == INSTALL_STAGES.INSTALL_FAILURE)
        {
          if (this.oCleaningViewModel.SelectedOutdatedDriverCount > 0)
          {
            this.oCleaningViewModel.SelectedOutdatedDriverCount--;
          }
          if (this.oCleaningViewModel.SelectedOutdatedGameCount > 0)
          {
            this.oCleaningViewModel.SelectedOutdatedGameCount--;
          }
          this.oCleaningViewModel.TotalCleanValue = this.oCleaningViewModel.SelectedOutdatedDriverCount + this.oCleaningViewModel.SelectedOutdatedGameCount;
          // ToList takes a snapshot, and All with a delegate that always returns true visits every
          // item. This clears Check on every scan result whose status is not OutDated.
          this.oMainScanner.Data.Where((ScanResult x) => x.scanResultStatus != cEnumsAll.eScanResultStatus.OutDated).ToList().All(delegate (ScanResult x)
          {
            x.Check = false;
            return true;
          });
        }
        // Every event, download updates included, adds a row whose name is the description text.
        CleaningListDrivers oInformation = new CleaningListDrivers();
        oInformation.oDriver.DriverName = strDescToDisplay;
        // Only the list add goes through the dispatcher. The progress properties below are set on
        // the calling thread.
        cUIThread.UIThread(Application.Current.Dispatcher, delegate
        {
          this.oCleaningViewModel.lstItems.Add(oInformation);
        });
        oInformation = null;
        this.CurrentCleanProgress.CurrentScanPath = strDescToDisplay;
        this.CurrentCleanProgress.ScanSectionText = strProgressText;
        DisplayCleanProgress(eClProgType.DriverInstall_Progress);
        // The branches below compare stages with <, so they depend on the numeric order of
        // INSTALL_STAGES, and the first match wins. The equality tests further down are reached
        // only by stages that no earlier < test caught.
        if (stage == INSTALL_STAGES.INIT_PROGRESS)
        {
          this.oCleaningViewModel.InitializeProgressValue = 0.0;
        }
        else if (stage < INSTALL_STAGES.CONNECT_TO_SERVER)
        {
          int tcount = TotalCount;
          // A zero total is treated as one so the division below cannot fail.
          if (tcount == 0)
          {
            tcount = 1;
          }
          // This band runs from 0 to 11 with integer division. For example, 4 drivers, position 3
          // at 50 percent gives 11/4 = 2, then 2*2 + 2*50/100 = 4 + 1 = 5.
          int val = 11 / tcount * (CurDrvPos - 1) + 11 / tcount * stagePercentage / 100;
          // The value is only ever raised here, so a later driver reporting a lower stage
          // percentage does not move the bar back.
          if (this.oCleaningViewModel.InitializeProgressValue <= val)
          {
            this.oCleaningViewModel.InitializeProgressValue = (double)val;
          }
        }
        else if (stage < INSTALL_STAGES.INSTALLING)
        {
          this.oCleaningViewModel.InitializeProgressValue = 22.0;
        }
        else if (stage < INSTALL_STAGES.INDIVIDUAL_INSTALL_FINISHED)
        {
          this.oCleaningViewModel.InitializeProgressValue = 33.0;
        }
        else if (stage == INSTALL_STAGES.FAILED_SYSTEM_RESTORE_POINT)
        {
          this.oCleaningViewModel.InitializeProgressValue = 44.0;
        }
        else if (stage == INSTALL_STAGES.CREATED_SYSTEM_RESTORE_POINT)
        {
          this.oCleaningViewModel.InitializeProgressValue = 55.0;
        }
        else if (stage == INSTALL_STAGES.INTEGRITY_CHECK_STARTED || stage == INSTALL_STAGES.INTEGRITY_CHECK_FINISHED)
        {
          this.oCleaningViewModel.InitializeProgressValue = 66.0;
        }
        else if (stage < INSTALL_STAGES.ALL_INSTALL_FINISHED)
        {
          if (TotalCount > 0)
          {
            // The bar moves from 66 toward 77 as drivers finish. For example, position 3 of 4
            // gives 66 + 33/4 = 66 + 8 = 74.
            this.oCleaningViewModel.InitializeProgressValue = 66 + 11 * CurDrvPos / TotalCount;
          }
          else
          {
            this.oCleaningViewModel.InitializeProgressValue = 77.0;
          }
        }
        else if (stage == INSTALL_STAGES.CLEANING)
        {
          this.oCleaningViewModel.InitializeProgressValue = 88.0;
        }
        else
        {
          this.oCleaningViewModel.InitializeProgressValue = 100.0;
        }
        // Caps the bar at 100 if a position past TotalCount pushes the computed value over.
        if (this.oCleaningViewModel.InitializeProgressValue > 100.0)
        {
          this.oCleaningViewModel.InitializeProgressValue = 100.0;
        }
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException("DriverInstallProgress", ex);
      }
    }

    /// <summary>
    /// Resets install state before any progress event arrives. A new row list replaces the old one
    /// and the success count is zeroed. The outdated total is taken from the last saved scan
    /// details, and the clean section is switched to the driver updater before the start screen is
    /// shown.
    /// </summary>
    private void oDriverScanner_DriverInstallStart()
    {
      try
      {
        this.oCleaningViewModel.lstItems = new BindingList<CleaningListDrivers>();
        cLastScanSettings oLastScan = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
        this.oCleaningViewModel.driveInstallSuccessCount = 0;
        this.oScanViewModel.DriverOutdateTotalValue = oLastScan.DriverOutdatedCount;
        this.CurrentCleanProgress.SuperScanSection = eSuperSections.DriverUpdater;
        DisplayCleanProgress(eClProgType.DriverInstall_Start);
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException("DriverInstallStart", ex);
      }
    }

    /// <summary>
    /// Fills the scan bar and sets the driver status to ScanCompletedFound. The 500 ms sleep blocks
    /// the calling thread between the SSL/TLS check and the status change.
    /// </summary>
    private void oDriverScanner_DriverScanComplete(ServiceReturnCode returnCode, bool userCancelled)
    {
      try
      {
        this.oScanViewModel.InitializeProgressValue = 100.0;
        GlobalObjects.oSSLTLSUtils.IsOpenInInternetExplorer();
        System.Threading.Thread.Sleep(500);
        this.oScanViewModel.eDriverScanStatus = TALREVIK.ViewModel.Utils.cUIEnum.eScanStatus.ScanCompletedFound;
        this.oScanViewModel.DriverOutdateTotalValue = this.oScanViewModel.DriverOutdateTotalValue;
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException("DriverScanComplete", ex);
      }
    }

    /// <summary>
    /// Counts an item only when it is outdated, not ignored and has no excluded MD5 value. Each
    /// counted item adds one to DriverOutdateTotalValue and one to the TotalOutdateDriver string.
    /// </summary>
    private void oDriverScanner_OutdatedDriverItemFound(ScanResult oFoundItem)
    {
      try
      {
        if (oFoundItem != null && oFoundItem.DriverFoundItem != null && oFoundItem.DriverFoundItem.IsOutdated && !oFoundItem.DriverFoundItem.IsIgnored && string.IsNullOrEmpty(oFoundItem.DriverFoundItem.ExcludedMd5))
        {
          ScanViewModel scanModel = this.oScanViewModel;
          int count = scanModel.DriverOutdateTotalValue;
          scanModel.DriverOutdateTotalValue = count + 1;
          ScanViewModel totalModel = this.oScanViewModel;
          // TotalOutdateDriver is kept as text and parsed on each increment. Convert.ToInt32 reads
          // a null string as 0, and non-numeric text throws, which the catch logs.
          count = System.Convert.ToInt32(this.oScanViewModel.TotalOutdateDriver) + 1;
          totalModel.TotalOutdateDriver = count.ToString();
        }
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException("OutdatedDriverItemFound", ex);
      }
    }

    /// <summary>
    /// Uses the same filter on the game-component part of the result and raises
    /// GameComponentTotalValue. It shares the TotalOutdateDriver string with driver items, so that
    /// string counts both kinds together.
    /// </summary>
    private void oDriverScanner_GameComponentItemFound(ScanResult oFoundItem)
    {
      try
      {
        if (oFoundItem != null && oFoundItem.GameComponentFoundItem != null && oFoundItem.GameComponentFoundItem.IsOutdated && !oFoundItem.GameComponentFoundItem.IsIgnored && string.IsNullOrEmpty(oFoundItem.GameComponentFoundItem.ExcludedMd5))
        {
          ScanViewModel scanModel = this.oScanViewModel;
          int count = scanModel.GameComponentTotalValue;
          scanModel.GameComponentTotalValue = count + 1;
          ScanViewModel totalModel = this.oScanViewModel;
          count = System.Convert.ToInt32(this.oScanViewModel.TotalOutdateDriver) + 1;
          totalModel.TotalOutdateDriver = count.ToString();
        }
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException("GameComponentItemFound", ex);
      }
    }

    /// <summary>
    /// Stage 0 is per-item progress, stages 1 to 5 are fixed steps from 75 to 95, and -1 is the end
    /// signal. The count and row updates before the try block are not covered by its catch.
    /// </summary>
    private void oDriverScanner_DriverScanProgress(int CurDrvPos, int TotalCount, string DriverName, int Stage, bool bDriver)
    {
      this.oScanViewModel.TotalDriver = string.Format(StringLoader.GetString("E2_00286"), TotalCount);
      // For a game scan, which has bDriver false, a nonzero position sets both the driver count
      // and the game count on the overview model.
      if (CurDrvPos != 0)
      {
        this.oOverviewViewModel.iTotalDrvcount = CurDrvPos;
        if (!bDriver)
        {
          this.oOverviewViewModel.iTotalGamecount = CurDrvPos;
        }
        this.oScanViewModel.ScannedDriver = CurDrvPos.ToString();
      }
      else if (CurDrvPos == 0 && Stage == -1 && !bDriver)
      {
        this.oOverviewViewModel.iTotalGamecount = TotalCount;
      }
      this.oScanViewModel.DriverName = DriverName;
      // A null name adds no row. Any other name adds a row through the dispatcher.
      if (DriverName != null)
      {
        ScanListDrivers driver = new ScanListDrivers();
        driver.oDriver.DriverName = DriverName;
        cUIThread.UIThread(Application.Current.Dispatcher, delegate
        {
          this.oScanViewModel.lstItems.Add(driver);
        });
        driver = null;
      }
      try
      {
        switch (Stage)
        {
          case 0:
            this.oScanViewModel.ProgressText = StringLoader.GetString("E2_01136");
            // Items fill 0 to 75 by integer division before rounding. For example, 10 of 40 gives
            // 750/40 = 18. A TotalCount of zero throws here, and the catch logs it.
            this.oScanViewModel.InitializeProgressValue = System.Math.Round(System.Convert.ToDouble(CurDrvPos * 75 / TotalCount));
            this.oScanViewModel.CurrentScanPath = DriverName;
            break;
          case 1:
            this.oScanViewModel.InitializeProgressValue = 75.0;
            this.oScanViewModel.ProgressText = StringLoader.GetString("E2_01174");
            break;
          case 2:
            this.oScanViewModel.InitializeProgressValue = 80.0;
            this.oScanViewModel.ProgressText = StringLoader.GetString("E2_01212");
            break;
          case 3:
            this.oScanViewModel.InitializeProgressValue = 85.0;
            this.oScanViewModel.ProgressText = StringLoader.GetString("E2_01250");
            break;
          case 4:
            this.oScanViewModel.InitializeProgressValue = 90.0;
            this.oScanViewModel.ProgressText = StringLoader.GetString("E2_01288");
            break;
          case 5:
            this.oScanViewModel.InitializeProgressValue = 95.0;
            this.oScanViewModel.ProgressText = StringLoader.GetString("E2_01326");
            break;
          case -1:
            // The offline dialog appears only when the app is not silent, the scan is a driver
            // scan and no connection is available.
            if (!GlobalObjects.SILENT_APP)
            {
              if (!NativeWin32Calls.IsConnectionAvailable() && bDriver)
              {
                cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("E2_00590"), MessageDialogType.OK);
              }
            }
            break;
        }
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException("DriverScanProgress", ex);
      }
    }

    /// <summary>
    /// Zeroes the bar and the scanned count through the dispatcher, then replaces the row list on
    /// the calling thread. This must happen before the first progress event, which appends to that
    /// list.
    /// </summary>
    private void oDriverScanner_DriverScanStart()
    {
      try
      {
        cUIThread.UIThread(Application.Current.Dispatcher, delegate
        {
          this.oScanViewModel.InitializeProgressValue = 0.0;
          this.oScanViewModel.ScannedDriver = 0.ToString();
        });
        this.oScanViewModel.lstItems = new BindingList<ScanListDrivers>();
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException("DriverScanStart", ex);
      }
    }

    /// <summary>
    /// Shows the main window when the splash raises its close event, and logs any failure.
    /// </summary>
    private void oWindowSplash_CloseThis(bool bIsClose)
    {
      try
      {
        this.ShowMainWindow();
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException("oWindowSplash_CloseThis", ex);
      }
    }
  }
}
