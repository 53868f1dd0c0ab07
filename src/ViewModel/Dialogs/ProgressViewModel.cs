/*
 * Runs the progress dialog of the rescue wizard for driver backup and restore. The constructor
 * subscribes to the main scanner's BackupProgress and RestoreProgress events. Their handlers pass
 * the percentage, the progress label and the current driver text to the UI dispatcher for the
 * bound properties. When the operation ends, the owner calls SetBackupcompleteStatus or
 * SetRestoreCompleteStatus to fill in the summary counts and the status text. The cancel flag that
 * CancelClicked sets decides between a cancelled result and a finished one. A restore that needs a
 * reboot starts a one-second timer that counts down one minute and then forces a reboot, unless
 * the user has already chosen Start Scan or Close.
 */
using BelbeRio.Base;
using BelbeRio.DriverLib;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;
using Newtonsoft.Json;
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Timer = System.Timers.Timer;

namespace TALREVIK.ViewModel.Dialogs
{
    /// <summary>
    /// Rescue wizard forms progress window -> ViewModel
    /// </summary>
    public class ProgressViewModel : cBaseWindowModel
    {
        //Parent window of the dialog
        public System.Windows.Window parentWindow;
        /// <summary>
        /// Holds the position of the driver most recently reported by a backup progress event.
        /// SetBackupcompleteStatus resets it to 0 once the results are shown.
        /// </summary>
        public int successBackup { get; set; }

        #region Properties

        //TimerClass for restarting PC
        private Timer _pcRestartTimer;
        private TimeSpan _pcRestartTimerInterval;
        /// <summary>
        /// Time left before the forced reboot. SetRestoreCompleteStatus sets it to one minute, and
        /// each timer tick lowers it by one second until it reaches zero.
        /// </summary>
        private TimeSpan _pcRestartInterval;

        //Cancel click event
        public event EventHandler CancelClickEvent;

        //DiverStatusIcon
        string _DriverStatusIcon;
        /// <summary>
        /// Image file name chosen by the completion methods. It is the warning image after a
        /// confirmed cancel and the success image in every other case.
        /// </summary>
        public string DriverStatusIcon
        {
            get
            {
                return _DriverStatusIcon;
            }
            set
            {
                _DriverStatusIcon = value;
                OnPropertyChanged("DriverStatusIcon");
            }
        }

        //Cancel click flag
        bool _bCancelClick;
        /// <summary>
        /// Set to true only when the user confirms the cancel prompt. Both completion methods read
        /// it to choose the cancelled text, so it must be set before they run.
        /// </summary>
        public bool bCancelClick
        {
            get
            {
                return _bCancelClick;
            }
            set
            {
                _bCancelClick = value;
                OnPropertyChanged("bCancelClick");
            }
        }

        //Progress status
        cUIEnum.eRescueWizardOperation _eProgressStatus;
        /// <summary>
        /// Chooses the prompt text in CancelClicked. BackupProgress gets the backup cancel text,
        /// and any other value gets the restore cancel text.
        /// </summary>
        public cUIEnum.eRescueWizardOperation eProgressStatus
        {
            get
            {
                return _eProgressStatus;
            }
            set
            {
                _eProgressStatus = value;
                OnPropertyChanged("eProgressStatus");
            }
        }

        //Windows title.
        string _Title;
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

        //Driver name progress
        string _strDriverName;
        public string strDriverName
        {
            get
            {
                return _strDriverName;
            }
            set
            {
                _strDriverName = value;
                OnPropertyChanged("strDriverName");
            }
        }

        //Current backup progress
        string _CurrentProgress;
        /// <summary>
        /// Starts as the wait message from the constructor. Each progress event then replaces it
        /// with a label followed by a whole-number percentage, such as the backup label plus "42%".
        /// </summary>
        public string CurrentProgress
        {
            get
            {
                return _CurrentProgress;
            }
            set
            {
                _CurrentProgress = value;
                OnPropertyChanged("CurrentProgress");
            }
        }

        //Cancel button text
        string _Cancel;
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

        //ProgressBar is indeterminate
        bool _bIsIndeterminate;
        /// <summary>
        /// The constructor sets this to false, so the bar shows real values between
        /// MinProgressValue and MaxProgressValue.
        /// </summary>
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

        //ProgressBar minimum progress value
        double _MinProgressValue;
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

        //ProgressBar maximum progress value
        double _MaxProgressValue;
        /// <summary>
        /// Fixed at 100 by the constructor, which matches the percentage scale that the progress
        /// handlers write into ProgressValue.
        /// </summary>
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

        //ProgressBar current progress value
        double _ProgressValue;
        /// <summary>
        /// Written only on the dispatcher by the progress handlers, as a whole percentage from 0 up
        /// to 100.
        /// </summary>
        public double ProgressValue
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

        //Backup result / status
        string _strBackupOperationStatus;
        public string strBackupOperationStatus
        {
            get
            {
                return _strBackupOperationStatus;
            }
            set
            {
                _strBackupOperationStatus = value;
                OnPropertyChanged("strBackupOperationStatus");
            }
        }

        //Total driver count found
        string _TotalDriverCount;
        /// <summary>
        /// Filled from the size of the scanner's BackupDrivers list when the backup finishes. It is
        /// the number of drivers found, not the number selected.
        /// </summary>
        public string TotalDriverCount
        {
            get
            {
                return _TotalDriverCount;
            }
            set
            {
                _TotalDriverCount = value;
                OnPropertyChanged("TotalDriverCount");
            }
        }

        //No. of Drivers selected
        string _DriverSelectedBkpcount;
        public string DriverSelectedBkpcount
        {
            get
            {
                return _DriverSelectedBkpcount;
            }
            set
            {
                _DriverSelectedBkpcount = value;
                OnPropertyChanged("DriverSelectedBkpcount");
            }
        }

        //No of Drivers Completeded
        string _DriverBkpCompletedcount;
        public string DriverBkpCompletedcount
        {
            get
            {
                return _DriverBkpCompletedcount;
            }
            set
            {
                _DriverBkpCompletedcount = value;
                OnPropertyChanged("DriverBkpCompletedcount");
            }
        }

        //No of Drivers failed
        string _DriverBkpFailedcount;
        public string DriverBkpFailedcount
        {
            get
            {
                return _DriverBkpFailedcount;
            }
            set
            {
                _DriverBkpFailedcount = value;
                OnPropertyChanged("DriverBkpFailedcount");
            }
        }

        //Controls the cancel/finish button clickable or not
        bool _EnableDisableButton;
        /// <summary>
        /// True from the constructor. It becomes false after a confirmed cancel, so the cancel
        /// button cannot be pressed a second time.
        /// </summary>
        public bool EnableDisableButton
        {
            get
            {
                return _EnableDisableButton;
            }
            set
            {
                _EnableDisableButton = value;
                OnPropertyChanged("EnableDisableButton");
            }
        }

        //Restore result / status
        string _strRestoreOperationStatus;
        public string strRestoreOperationStatus
        {
            get
            {
                return _strRestoreOperationStatus;
            }
            set
            {
                _strRestoreOperationStatus = value;
                OnPropertyChanged("strRestoreOperationStatus");
            }
        }

        //No. of Drivers selected
        string _DriverSelectedCount;
        public string DriverSelectedCount
        {
            get
            {
                return _DriverSelectedCount;
            }
            set
            {
                _DriverSelectedCount = value;
                OnPropertyChanged("DriverSelectedCount");
            }
        }

        //No of Drivers Completeded
        string _DriverRestoredcount;
        public string DriverRestoredcount
        {
            get
            {
                return _DriverRestoredcount;
            }
            set
            {
                _DriverRestoredcount = value;
                OnPropertyChanged("DriverRestoredcount");
            }
        }

        //No of Drivers failed
        string _DriverFailedRestoredcount;
        public string DriverFailedRestoredcount
        {
            get
            {
                return _DriverFailedRestoredcount;
            }
            set
            {
                _DriverFailedRestoredcount = value;
                OnPropertyChanged("DriverFailedRestoredcount");
            }
        }

        //Restore date
        string _RestoreDate;
        /// <summary>
        /// Set to today's date in the current culture's long date form when the restore results are
        /// filled in.
        /// </summary>
        public string RestoreDate
        {
            get
            {
                return _RestoreDate;
            }
            set
            {
                _RestoreDate = value;
                OnPropertyChanged("RestoreDate");
            }
        }

        string _strRestartLabel;
        /// <summary>
        /// Countdown text shown before the forced reboot. UpdateRestartCounter rebuilds it at the
        /// start and on each timer tick.
        /// </summary>
        public string strRestartLabel
        {
            get
            {
                return _strRestartLabel;
            }
            set
            {
                _strRestartLabel = value;
                OnPropertyChanged("strRestartLabel");
            }
        }

        /// <summary>
        /// Set by StartScanNow. It stops the restart countdown from forcing a reboot when the
        /// countdown ends.
        /// </summary>
        public bool bStartScan { get; set; }

        /// <summary>
        /// Set by CloseFinishClicked. Like bStartScan, it stops the restart countdown from forcing
        /// a reboot.
        /// </summary>
        public bool bCloseClick { get; set; }

        #endregion

        #region Contructors

        /// <summary>
        /// Rescue wizard progress screen view model
        /// </summary>
        public ProgressViewModel()
        {
            // Assigned through the field, so no PropertyChanged is raised here. The buttons simply
            // start out enabled.
            _EnableDisableButton = true;

            // If any step here fails, the error is logged and every later step is skipped,
            // including the two event subscriptions. That would leave the bar and labels without
            // updates.
            try
            {
                Cancel = StringLoader.GetString("Cancel");
                Title = GlobalObjects.GetProductNameDesc();

                bIsIndeterminate = false;
                MinProgressValue = 0.0;
                MaxProgressValue = 100.0;
                ProgressValue = 0.0;
                // Shown until the first backup or restore progress event replaces it. After this
                // line, the two handlers below are attached to the scanner owned by the main
                // window's view model.
                CurrentProgress = StringLoader.GetString("strWaitMessage");
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.BackupProgress += new DriverClassLibrary.BackupProgressDelegate(driverClassLib_BackupProgress);
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.RestoreProgress += new DriverClassLibrary.RestoreProgressDelegate(oDriverScanner_RestoreProgress);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProgessViewModel class : ProgessViewModel() ", ex);
            }
        }
        #endregion

        #region Command Handlers

        /// <summary>
        /// Handles the logic for initiatilizing the command.
        /// The command is passed with no properties.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of the property builds a new DelegateCommand. Whether the command can
                // run depends on the inherited CanExecute value, and the lambda ignores its
                // argument.
                return new DelegateCommand(CancelClicked, (Window) => this.CanExecute);
            }
        }

        /// <summary>
        /// Close / finish command
        /// </summary>
        /// <returns></returns>
        public ICommand CloseFinishCommand
        {
            get
            {
                // Bound to the close or finish button of the result view. CloseFinishClicked also
                // sets bCloseClick so a pending reboot is skipped.
                return new DelegateCommand(CloseFinishClicked, (Window) => this.CanExecute);
            }
        }

        /// <summary>
        /// Handles the logic for initiatilizing the command.
        /// The command is passed with no properties.
        /// </summary>
        public ICommand FinishCommand
        {
            get
            {
                // Only closes the window. Unlike the close command, it sets no flag, so a running
                // restart countdown is left as it is.
                return new DelegateCommand(FinishClicked, (Window) => this.CanExecute);
            }
        }

        /// <summary>
        /// Handles the logic for initiatilizing the command.
        /// The command is passed with no properties.
        /// </summary>
        public ICommand RestartCommand
        {
            get
            {
                // Closes the window and then asks for a forced reboot right away, without waiting
                // for the countdown.
                return new DelegateCommand(RestartMachine, (Window) => this.CanExecute);
            }
        }

        /// <summary>
        /// Start scan command
        /// </summary>
        /// <returns></returns>       
        public ICommand StartScanCommand
        {
            get
            {
                // Lets the user leave the restart countdown and go to the scan screen instead.
                return new DelegateCommand(StartScanNow, (Window) => this.CanExecute);
            }
        }

        #endregion

        #region Command Handler Methods

        /// <summary>
        /// Finish button clicked
        /// </summary>
        /// <param name="oCommandParameter"></param>
        void FinishClicked(object oCommandParameter)
        {
            try
            {
                // Only a Window parameter is closed. Any other parameter makes the command do
                // nothing.
                if (oCommandParameter is Window)
                {
                    ((Window)oCommandParameter).Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProgessViewModel class : FinishClicked() ", ex);
            }
        }

        /// <summary>
        /// Restart the machine
        /// </summary>
        /// <param name="oCommandParameter"></param>
        void RestartMachine(object oCommandParameter)
        {
            try
            {                
                // The window is closed first if one is passed. The reboot is requested whatever
                // the parameter is.
                if (oCommandParameter is Window)
                {
                    ((Window)oCommandParameter).Close();
                }

                GlobalObjects.oHelper.Shutdown(cEnumsAll.eShutDownType.ForcedReboot);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProgessViewModel class : RestartMachine() ", ex);
            }
        }

        /// <summary>
        /// Start Scan Now
        /// </summary>
        /// <param name="oCommandParameter"></param>
        void StartScanNow(object oCommandParameter)
        {
            try
            {
                // Set before anything else, so a running restart countdown sees it and skips the
                // reboot even if the rest of this method fails.
                bStartScan = true;
                if (oCommandParameter is Window)
                {
                    // The close is run through the dispatcher. After that, the main window
                    // switches to the Scan screen's Overview child, whatever the parameter was.
                    cUIThread.UIThread(Application.Current.Dispatcher, delegate
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }
            
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).ChangeScreen(cEnumsAll.eMainScreen.Scan, cEventHandler.eResultChildScreen.Overview, false, (string)null, false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProgessViewModel class : StartScanNow() ", ex);
            }
        }

        /// <summary>
        /// Cancel button click
        /// </summary>
        /// <param name="oCommandParameter"></param>
        void CancelClicked(object oCommandParameter)
        {
            try
            {
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.Pause = true;
                // The scanner is paused just before this line, so no work goes on while the prompt
                // is open. The result is cast to a WinForms DialogResult and compared with Yes.
                // The message text follows eProgressStatus.
                if ((System.Windows.Forms.DialogResult) cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), eProgressStatus == cUIEnum.eRescueWizardOperation.BackupProgress ? StringLoader.GetString("strCancelBkpPopText") : StringLoader.GetString("strCancelRstrPopText"), MessageDialogType.YesNo, parentWindow) == System.Windows.Forms.DialogResult.Yes)
                {
                    // The flag is set before the event is raised, so listeners and the later
                    // completion method see the cancel.
                    bCancelClick = true;
                    // Raised with a null sender and null arguments, and only when something has
                    // subscribed. The scanner is resumed only after the listeners have run.
                    if (CancelClickEvent != null)
                        CancelClickEvent(null, null);
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.Pause = false;
                    // Buttons are disabled after a confirmed cancel, while the scanner, now
                    // resumed, finishes or stops.
                    EnableDisableButton = false;
                }
                else
                {
                    // Answering No clears the flag and resumes the scanner, so the operation goes
                    // on as before.
                    bCancelClick = false;
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.Pause = false;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProgessViewModel class : CancelClicked() ", ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Event handler for backup progress event
        /// </summary>
        /// <param name="CurDrvPos"></param>
        /// <param name="TotalCount"></param>
        /// <param name="DriverName"></param>
        void driverClassLib_BackupProgress(int CurDrvPos, int TotalCount, string DriverName)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Integer arithmetic: with CurDrvPos 3 and TotalCount 7, 300 / 7 gives 42. The
                    // value is a whole number before it is stored as a double, so the bar and the
                    // label both show 42.
                    ProgressValue = ((CurDrvPos * 100) / TotalCount);
                    double Backupdone = ((CurDrvPos * 100) / TotalCount);
                    CurrentProgress = string.Format("{0} {1}%", StringLoader.GetString("strBkpProgress"), Backupdone);
                    // Builds text such as "3 of 7 : " followed by the driver name, with the
                    // position and total as reported by the scanner.
                    strDriverName = string.Format("{0} of {1} : {2}", CurDrvPos, TotalCount, DriverName);
                });

                // Runs on the thread that raised the event, outside the dispatcher delegate. It
                // keeps the last reported position for anything reading successBackup.
                successBackup = CurDrvPos;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProgessViewModel class : driverClassLib_BackupProgress() ", ex);
            }
        }

        /// <summary>
        /// Restoring the selected driver's
        /// </summary>
        /// <param name="CurDrvPos"></param>
        /// <param name="TotalCount"></param>
        /// <param name="DriverName"></param>
        void oDriverScanner_RestoreProgress(int CurDrvPos, int TotalCount, string DriverName)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Same whole-number percentage as the backup handler, for example 5 of 8 gives
                    // 500 / 8 = 62, but with the restoring label. It does not touch successBackup.
                    ProgressValue = ((CurDrvPos * 100) / TotalCount);
                    double Restoredone = ((CurDrvPos * 100) / TotalCount);
                    CurrentProgress = string.Format("{0} {1}%", StringLoader.GetString("strRestoringProgress"), Restoredone);
                    strDriverName = string.Format("{0} of {1} : {2}", CurDrvPos, TotalCount, DriverName);
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProgessViewModel class : oDriverScanner_RestoreProgress() ", ex);
            }
        }

        /// <summary>
        /// Set the backup results
        /// </summary>
        /// <param name="strTotalSelected"></param>
        /// <param name="strBkpCompletedcount"></param>
        /// <param name="strDrvFailedcount"></param>
        public void SetBackupcompleteStatus(int strTotalSelected, int strBkpCompletedcount, int strDrvFailedcount)
        {
            try
            {
                // A confirmed cancel takes priority over the counts: the warning icon and the
                // cancelled text are shown whatever the counts are.
                if (bCancelClick)
                {
                    DriverStatusIcon = "Status_Warning.png";
                    strBackupOperationStatus = StringLoader.GetString("strBackupCancelled");
                }
                else
                {
                    DriverStatusIcon = "Status_Success.png";
                    // Strictly greater. For example, 4 completed and 4 failed gives the failed
                    // text, and so does 0 and 0. The success icon set above stays in both cases.
                    if (strBkpCompletedcount > strDrvFailedcount)
                    {
                        strBackupOperationStatus = StringLoader.GetString("strBackupCompleted");
                    }
                    else
                    {
                        strBackupOperationStatus = StringLoader.GetString("strBackupFailed");
                    }
                }

                // Read from the scanner's BackupDrivers list. The other three counts come from the
                // caller's arguments.
                TotalDriverCount = ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.BackupDrivers.Count.ToString();
                DriverSelectedBkpcount = strTotalSelected.ToString();
                DriverBkpCompletedcount = strBkpCompletedcount.ToString();
                DriverBkpFailedcount = strDrvFailedcount.ToString();
                // Cleared so that a later backup starts counting from zero.
                successBackup = 0;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProgessViewModel class : SetBackupcompleteStatus() ", ex);
            }
        }

        /// <summary>
        /// Set Restore status
        /// </summary>
        /// <param name="driverCount"></param>
        /// <param name="bRestartRequired"></param>
        /// <param name="failedcount"></param>
        public void SetRestoreCompleteStatus(int driverCount, bool bRestartRequired, int failedcount)
        {
            try
            {
                // Failures are taken from the selected total. For example, 8 selected with 3
                // failed gives 5 restored, and all three counts are shown as text.
                int successcount = driverCount - failedcount;

                DriverSelectedCount = driverCount.ToString();
                DriverRestoredcount = successcount.ToString();
                DriverFailedRestoredcount = failedcount.ToString();
                RestoreDate = DateTime.Now.ToLongDateString();

                if (bCancelClick)
                {
                    DriverStatusIcon = "Status_Warning.png";
                    strRestoreOperationStatus = StringLoader.GetString("strRestoreCancelled");                    
                }
                else
                {                    
                    DriverStatusIcon = "Status_Success.png";

                    // Greater or equal. For example, 4 restored and 4 failed gives the success
                    // text, and 0 selected with 0 failed also counts as success.
                    if (successcount >= failedcount)
                    {
                        strRestoreOperationStatus = StringLoader.GetString("strRestoreSuccess");
                    }
                    else
                    {
                        strRestoreOperationStatus = StringLoader.GetString("strRestoreFailed");
                    }

                    // The restart countdown only starts when the restore was not cancelled and the
                    // caller reports that a restart is needed.
                    if (bRestartRequired)
                    {
                        _pcRestartTimerInterval = TimeSpan.FromSeconds(1);
                        // One minute of countdown. The timer below lowers this value by one second
                        // on each tick.
                        _pcRestartInterval = TimeSpan.FromMinutes(1);
                        // Shows the label as "1:00" before the first tick arrives.
                        UpdateRestartCounter();

                        // A 1000 ms interval, so each Elapsed call stands for one second of the
                        // countdown.
                        _pcRestartTimer = new Timer
                        {
                            Enabled = true,
                            Interval = 1000
                        };

                        // The handler is attached before Start so that the first tick is not
                        // missed.
                        _pcRestartTimer.Elapsed += _pcRestartTimer_Elapsed;
                        _pcRestartTimer.Start();
                    }
                }


            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProgessViewModel class : SetRestoreCompleteStatus() ", ex);
            }
        }

        /// <summary>
        /// Timer to restart the PC
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void _pcRestartTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Trace: starting from 60 seconds, ticks 1 to 60 bring it down to zero, and tick
                // 61 takes the else branch. The reboot therefore comes about 61 seconds after the
                // timer starts.
                if (_pcRestartInterval > TimeSpan.Zero)
                {
                    _pcRestartInterval = _pcRestartInterval.Subtract(TimeSpan.FromSeconds(1));
                    UpdateRestartCounter();
                }
                else
                {
                    // The timer is stopped, unhooked and disposed, and the field is cleared, so no
                    // further ticks can reach this branch.
                    if (_pcRestartTimer != null)
                    {
                        _pcRestartTimer.Stop();
                        _pcRestartTimer.Elapsed -= _pcRestartTimer_Elapsed;
                        _pcRestartTimer.Dispose();
                        _pcRestartTimer = null;
                    }

                    // The forced reboot happens only if the user pressed neither Start Scan nor
                    // Close during the countdown.
                    if (!this.bStartScan && !this.bCloseClick)
                    {
                        GlobalObjects.oHelper.Shutdown(cEnumsAll.eShutDownType.ForcedReboot);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProgessViewModel class : pcRestartTimer_Elapsed() ", ex);
            }
        }

        /// <summary>
        /// Update the restart counter
        /// </summary>
        internal void UpdateRestartCounter()
        {
            // The "#" format shows nothing for a zero value. So 1 minute 0 seconds shows as
            // "1:00", while 59 seconds shows as ":59". The result is placed into the localized
            // restart label.
            strRestartLabel = string.Format(StringLoader.GetString("strRestartLabel"), string.Format("{0:#}:{1:00}", _pcRestartInterval.Minutes, _pcRestartInterval.Seconds));
        }

        /// <summary>
        /// Close button click
        /// </summary>
        /// <param name="oCommandParameter"></param>
        void CloseFinishClicked(object oCommandParameter)
        {
            try
            {
                // Nothing is set or closed unless a Window is passed. In that case bCloseClick is
                // set first, so the countdown will not reboot.
                if (oCommandParameter is Window)
                {
                    bCloseClick = true;
                    // Records Close as the result in the inherited oNotifierDlgResults, so code
                    // that opened the dialog can tell how it was dismissed.
                    oNotifierDlgResults = eNotifierDlgResults.Close;
                    cUIThread.UIThread(Application.Current.Dispatcher, delegate
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProgessViewModel class : CloseFinishClicked() ", ex);
            }
        }

        #endregion
    }
}
