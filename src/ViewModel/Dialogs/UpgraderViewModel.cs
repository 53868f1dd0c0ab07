/*
 * Runs the upgrade dialog: a caller hands an UpgradeManager to InitializeUpgrader, which
 * subscribes this model to its download and install events, and then calls StartUpgradeAsync so
 * DownloadUpdates runs on a BackgroundWorker. Per-file events write byte counts into the shared
 * oProgress object, and DislpayUI turns them into bound text properties via cUIThread.UIThread
 * with the application dispatcher. A successful download leads straight to InstallUpdates, while
 * failure, partial download, abort or install completion closes the window named DownloaderWindow.
 * Most methods log exceptions through GlobalObjects.AppLogger instead of rethrowing them.
 */
using BelbeRio.Base;
using BelbeRio.Upgrader;
using BelbeRio.Utility;
using TALREVIK.ViewModel.Utils;
using System;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace TALREVIK.ViewModel.Dialogs
{
    public class UpgraderViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Null until InitializeUpgrader runs; CancelClicked and the worker dereference it, so
        /// calling them first ends in a logged NullReferenceException.
        /// </summary>
        private UpgradeManager oUpgradeManager;
        private BackgroundWorker bgUpgrader;
        /// <summary>
        /// Holds the current file's name and byte counts; the download handlers write it and
        /// DislpayUI reads it to build the displayed text.
        /// </summary>
        private cProgressArgs oProgress;

        /// <summary>
        /// Read by the worker when it calls DownloadUpdates, so it must be set before
        /// StartUpgradeAsync.
        /// </summary>
        public bool bVerifyHash;

        private string _Title;
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }

        private string _DownloadName;
        public string DownloadName
        {
            get
            {
                return _DownloadName;
            }
            set
            {
                _DownloadName = value;
                OnPropertyChanged("DownloadName");
            }
        }

        private string _DownloadPercentage;
        public string DownloadPercentage
        {
            get
            {
                return _DownloadPercentage;
            }
            set
            {
                _DownloadPercentage = value;
                OnPropertyChanged("DownloadPercentage");
            }
        }

        private string _Cancel;
        public string Cancel
        {
            get
            {
                return _Cancel;
            }
            set
            {
                _Cancel = value;
                OnPropertyChanged("Cancel");
            }
        }

        private bool _bIsIndeterminate;
        public bool bIsIndeterminate
        {
            get
            {
                return _bIsIndeterminate;
            }
            set
            {
                _bIsIndeterminate = value;
                OnPropertyChanged("bIsIndeterminate");
            }
        }

        private double _MinProgressValue;
        public double MinProgressValue
        {
            get
            {
                return _MinProgressValue;
            }
            set
            {
                _MinProgressValue = value;
                OnPropertyChanged("MinProgressValue");
            }
        }

        private double _MaxProgressValue;
        public double MaxProgressValue
        {
            get
            {
                return _MaxProgressValue;
            }
            set
            {
                _MaxProgressValue = value;
                OnPropertyChanged("MaxProgressValue");
            }
        }

        private string _ProgressValue;
        public string ProgressValue
        {
            get
            {
                return _ProgressValue;
            }
            set
            {
                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        private bool _IsVisibleLoader;
        public bool IsVisibleLoader
        {
            get
            {
                return _IsVisibleLoader;
            }
            set
            {
                _IsVisibleLoader = value;
                OnPropertyChanged("IsVisibleLoader");
            }
        }

        /// <summary>
        /// Loads the title and cancel text from string keys and fixes the progress range at 0 to
        /// 100, because ProgressValue is shown as a percentage. The worker handlers are attached
        /// here, once per instance. An exception is only logged, leaving any later field unset.
        /// </summary>
        public UpgraderViewModel()
            : base()
        {
            try
            {
                Title = StringLoader.GetString("D001");
                Cancel = StringLoader.GetString("I011");

                oProgress = new cProgressArgs();

                bIsIndeterminate = false;
                MinProgressValue = 0;
                MaxProgressValue = 100;

                IsVisibleLoader = true;

                bgUpgrader = new BackgroundWorker();
                bgUpgrader.DoWork += new DoWorkEventHandler(bgUpgrader_DoWork);
                bgUpgrader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgUpgrader_RunWorkerCompleted);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-Constructor", ex);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                // A new command is built on each read; its enabled state comes from CanExecute
                // whenever the predicate is evaluated.
                return new DelegateCommand(new Action<object>(CancelClicked), new Predicate<object>(Window => { return CanExecute; }));
            }
        }

        private void CancelClicked(object oCommandParameter)
        {
            try
            {
                // PauseDownload stays true only while the confirmation is shown and is reset
                // afterwards whatever the answer; StopDownload is raised only on Yes and only if
                // the worker is still busy.
                oUpgradeManager.PauseDownload = true;
                if (bgUpgrader.IsBusy)
                {
                    if (MessageDialogResult.Yes == cDialogNotifier.ShowDialog(StringLoader.GetString("D005"), StringLoader.GetString("D006"), MessageDialogType.YesNo, null))
                    {
                        oUpgradeManager.StopDownload = true;
                    }
                }
                oUpgradeManager.PauseDownload = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-CancelClicked", ex);
            }
        }

        /// <summary>
        /// Must be called once before StartUpgradeAsync; calling it again with the same manager
        /// would attach every handler a second time.
        /// </summary>
        internal void InitializeUpgrader(UpgradeManager oUpgrade)
        {
            try
            {
                oUpgradeManager = oUpgrade;
                oUpgradeManager.TotalDownloadInitiated += new UpgradeManager.delTotalUpdatedDownloadInitiated(oUpgradeManager_TotalDownloadInitiated);
                oUpgradeManager.TotalDownloadProgress += new UpgradeManager.delTotalUpdatedDownloadProgress(oUpgradeManager_TotalDownloadProgress);
                oUpgradeManager.TotalDownloadComplete += new UpgradeManager.delTotalUpdatedDownloadCompleted(oUpgradeManager_TotalDownloadComplete);
                oUpgradeManager.DownloadInitiated += new DownloadManager.delDownloadInitiated(oUpgradeManager_DownloadInitiated);
                oUpgradeManager.DownloadProgress += new DownloadManager.delDownloadProgress(oUpgradeManager_DownloadProgress);
                oUpgradeManager.DownloadCompleted += new DownloadManager.delDownloadCompleted(oUpgradeManager_DownloadCompleted);
                oUpgradeManager.InstallInitiated += new UpgradeManager.delUpdateInstallInitated(oUpgradeManager_InstallInitiated);
                oUpgradeManager.InstallComplete += new UpgradeManager.delUpdateInstallComplete(oUpgradeManager_InstallComplete);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-InitializeUpgrader", ex);
            }
        }

        internal void StartUpgradeAsync()
        {
            try
            {
                // RunWorkerAsync throws InvalidOperationException if the worker is already busy;
                // that case is logged and the running download continues.
                bgUpgrader.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-StartUpgradeAsync", ex);
            }
        }

        private void bgUpgrader_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {

                // Runs on the worker thread and blocks until DownloadUpdates returns; the per-file
                // events below are raised from inside this call.
                oUpgradeManager.DownloadUpdates(bVerifyHash);

                // Marks the result cancelled only if a cancellation was requested on the worker.
                if (bgUpgrader.CancellationPending) e.Cancel = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-bgDownloader_DoWork", ex);
            }
        }

        private void bgUpgrader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void oUpgradeManager_TotalDownloadInitiated(int updateCount)
        {
        }

        private void oUpgradeManager_TotalDownloadProgress(cProgressArgs CurrProgress)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-oUpgradeManager_TotalDownloadProgress", ex);
            }
        }

        private void oUpgradeManager_TotalDownloadComplete(bool bSuccess)
        {
        }

        private void oUpgradeManager_DownloadInitiated(cUpgrade oUpdate)
        {
            try
            {
                // Resets the counters for the new file, taking its expected size from FileLength
                // before any progress event arrives.
                oProgress.CurrentProgressValue = 0;
                oProgress.TotalProgressValue = oUpdate.FileLength;
                oProgress.CurrentScanPath = oUpdate.UpgradeName;

                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    // The bar range is reset to 0–100 for each file, matching the clamped
                    // percentage that DislpayUI produces.
                    MinProgressValue = 0;
                    MaxProgressValue = 100;
                    DownloadName = oUpdate.UpgradeName;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-oUpgradeManager_DownloadInitiated", ex);
            }
        }

        private void oUpgradeManager_DownloadProgress(long totalFileSize, long downloadFileSize)
        {
            try
            {
                // The total is overwritten with the size reported by the manager, which may differ
                // from the FileLength stored at initiation.
                oProgress.TotalProgressValue = totalFileSize;
                oProgress.CurrentProgressValue = downloadFileSize;

                DislpayUI();               
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-oUpgradeManager_DownloadProgress", ex);
            }
        }

        private void oUpgradeManager_DownloadCompleted(cUpgrade oUpdate, eDownloadStatus DownloadStatus)
        {
            try
            {
                switch (DownloadStatus)
                {
                    case eDownloadStatus.Success:

                        // Setting both counters to the file length makes the final display show
                        // the full size before installation starts.
                        oProgress.TotalProgressValue = oUpdate.FileLength;
                        oProgress.CurrentProgressValue = oUpdate.FileLength;

                        DislpayUI();

                        // Pauses the thread that raised the event for one second before
                        // InstallUpdates is called on that same thread.
                        System.Threading.Thread.Sleep(1 * 1000);

                        oUpgradeManager.InstallUpdates(oUpdate);

                        break;

                    case eDownloadStatus.Failed:

                        // The message key depends on GetPhoneDisplayStatus: true picks D008, false
                        // picks D004; the window closes after the user dismisses the dialog.
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus() ? "D008" : "D004"), MessageDialogType.OK, null);
                        CloseThis();
                        break;

                    case eDownloadStatus.PartialDownload:

                        // Same pattern as a failure, with D009 or D007 chosen by
                        // GetPhoneDisplayStatus.
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus() ? "D009" : "D007"), MessageDialogType.OK, null);
                        CloseThis();
                        break;

                    case eDownloadStatus.DownloadAborted:

                        // An aborted download, such as one stopped by the Cancel confirmation,
                        // closes the window without a message.
                        CloseThis();
                        break;

                    case eDownloadStatus.NotStarted:

                        // NotStarted leaves the window open and does nothing.
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-oUpgradeManager_DownloadCompleted", ex);
            }
        }

        private void oUpgradeManager_InstallInitiated()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    // Installation reports no byte progress, so the bar switches to indeterminate
                    // mode.
                    bIsIndeterminate = true;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-oUpgradeManager_InstallInitiated", ex);
            }
        }

        private void oUpgradeManager_InstallComplete(bool bSucess)
        {
            try
            {
                // The window closes whether or not the install succeeded, since the flag is not
                // checked.
                CloseThis();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-oUpgradeManager_InstallComplete", ex);
            }
        }

        private void DislpayUI()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    // The percentage is capped at 100 but has no lower bound; for example, a
                    // computed 104 becomes 100, then shows as "100" followed by the T003 text.
                    int ProgressPercentage = Convert.ToInt32(oProgress.CurrentProgressPercent);
                    if (ProgressPercentage > 100) ProgressPercentage = 100;
                    ProgressValue = string.Format("{0} {1}", ProgressPercentage, StringLoader.GetString("T003"));
                    DownloadName = oProgress.CurrentScanPath;
                    // The D003 format string receives two formatted sizes, the bytes downloaded so
                    // far and the total bytes.
                    DownloadPercentage = string.Format(StringLoader.GetString("D003"), NativeWin32Calls.GetFormattedSize(oProgress.CurrentProgressValue), NativeWin32Calls.GetFormattedSize(oProgress.TotalProgressValue));
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgraderviewModel-DislpayUI", ex);
            }
        }

        private void CloseThis()
        {
            try
            {
                // The window is looked up by its name, so the dialog must be registered as
                // DownloaderWindow for any of the close paths to work.
                cWindowsUtils.CloseSpecificWindow("DownloaderWindow");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DownloaderViewModel-CloseThisWindow", ex);
            }
        }
    }
}
