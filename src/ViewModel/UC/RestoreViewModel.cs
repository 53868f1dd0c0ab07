/*
 * A WPF view model for a driver-restore screen. LoadRestoreSettings scans the backup folder for
 * serialized Backup files and builds a three-level tree in LsRestoreDrivers: backup date, then
 * driver category, then individual driver. The check-all handlers keep each parent's tri-state
 * check consistent with its children, and clear any selection under other backup dates so the user
 * works within one date at a time. RestoreDriver checks the license, asks for confirmation, starts
 * bgRestoreDriverBackup with the main scanner and shows a modal progress dialog, which the
 * worker's completion handler closes. SetRestoreCompleteStatus fills the result strings and, when
 * a restart is required, starts a one-minute countdown that forces a reboot unless CancelRestart
 * sets bStartScan first.
 */
#pragma warning disable CS0169
#pragma warning disable CS0108
#pragma warning disable CS0649
#pragma warning disable CS1587
#pragma warning disable CS1591
#pragma warning disable CS1573
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.UC;
using TALREVIK.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using System.Windows.Input;
using BelbeRio.Utility;

namespace TALREVIK.ViewModel.UC
{
    public class RestoreViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Runs the restore off the UI thread. It is created once in the constructor with
        /// cancellation enabled, so CancelAsync in the cancel handler does not throw.
        /// RunWorkerAsync throws if the worker is still busy from an earlier run.
        /// </summary>
        private BackgroundWorker bgRestoreDriverBackup;
        /// <summary>
        /// The modal progress dialog is created in RestoreDriver and closed in
        /// bgRestoreBackup_RunWorkerCompleted. While it is null, SetRestoreCompleteStatus does
        /// nothing.
        /// </summary>
        private ProgressDialog oProgressDialog;
        private ProgressViewModel oProgressViewModel;
        /// <summary>
        /// The countdown timer for the forced reboot. It is created in SetRestoreCompleteStatus,
        /// and it is disposed and set to null either when the countdown ends or when CancelRestart
        /// runs. A null value therefore means no countdown is active.
        /// </summary>
        private System.Windows.Forms.Timer _pcRestartTimer;
        private TimeSpan _pcRestartTimerInterval;
        /// <summary>
        /// Time left before the forced reboot. It starts at one minute and each timer tick
        /// subtracts one second. UpdateRestartCounter formats it for the restart labels.
        /// </summary>
        private TimeSpan _pcRestartInterval;
        /// <summary>
        /// When true, the timer's final tick skips the reboot. CancelRestart sets it to true, and
        /// RestoreDriver resets it to false before each restore. The bStartScan property below has
        /// no change notification.
        /// </summary>
        private bool _bStartScan;
        private string _strBackupLocation;
        private string _strBackupDate;
        private string _strBackupTime;
        private string _strRestartLabel;
        private string _strVendorImage;
        /// <summary>
        /// The root of the restore tree. Each date node holds categories in ParentMembers, and each
        /// category holds drivers in Members. Every child keeps a Parent reference, which the check
        /// handlers use to walk upward.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<RestoreDriverDateNewModel> _LsRestoreDrivers;
        private bool _IsEnableDriverRestoreButton;
        private TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation _eRestoreStatus;
        private string _strRestoreOperationStatus;
        private string _strBackupSelectedCount;
        private string _strBackupRestoreCount;
        private string _strRestoreFailedCount;
        private string _strRestoreDate;
        private string _RestartText;
        private bool _IsTrialVersion;
        private string _strVendorName;
        private string _strWindowsVersion;
        private string _strComputerName;
        private string _strProcessorInfo;
        private string _strRAMInfo;
        private string _strGraphicsInfo;
        /// <summary>
        /// Mirrors the progress dialog's cancel flag once the restore result is known. The view can
        /// then tell a cancelled restore from a finished one.
        /// </summary>
        private bool _bRestoreProcessCancel;
        public bool bStartScan
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _bStartScan;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _bStartScan = value;
            }
        }
        /// <summary>
        /// Holds the folder of the backup selected in the tree. SelectRestoreTreeItem sets it, and
        /// DeleteBackup resets it to its default after a deletion.
        /// </summary>
        public string strBackupLocation
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strBackupLocation;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strBackupLocation = value;
                // Raises the change notification so bound controls pick up the new value. The
                // sibling setters below follow the same pattern.
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(73748));
            }
        }
        public string strBackupDate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strBackupDate;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strBackupDate = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(73786));
            }
        }
        public string strBackupTime
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strBackupTime;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strBackupTime = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(73816));
            }
        }
        public string strRestartLabel
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strRestartLabel;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strRestartLabel = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(66296));
            }
        }
        public string strVendorImage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strVendorImage;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strVendorImage = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(61542));
            }
        }
        /// <summary>
        /// Assigning a new collection here raises a notification for the whole tree. Items added to
        /// the collection afterwards notify through ObservableCollection itself.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<RestoreDriverDateNewModel> LsRestoreDrivers
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _LsRestoreDrivers;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _LsRestoreDrivers = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(73846));
            }
        }
        /// <summary>
        /// Set at the end of LoadRestoreSettings: true only when the tree holds at least one backup
        /// date.
        /// </summary>
        public bool IsEnableDriverRestoreButton
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _IsEnableDriverRestoreButton;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _IsEnableDriverRestoreButton = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(73882));
            }
        }
        /// <summary>
        /// The current wizard stage. The constructor sets NotStarted and RestoreDriver sets
        /// RestoreProgress when the worker starts.
        /// </summary>
        public TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation eRestoreStatus
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _eRestoreStatus;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _eRestoreStatus = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(73940));
            }
        }
        public string strRestoreOperationStatus
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strRestoreOperationStatus;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strRestoreOperationStatus = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(73972));
            }
        }
        public string strBackupSelectedCount
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strBackupSelectedCount;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strBackupSelectedCount = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74026));
            }
        }
        public string strBackupRestoreCount
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strBackupRestoreCount;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strBackupRestoreCount = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74074));
            }
        }
        /// <summary>
        /// Computed in SetRestoreCompleteStatus together with the selected and successful counts,
        /// so these three always come from the same call.
        /// </summary>
        public string strRestoreFailedCount
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strRestoreFailedCount;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strRestoreFailedCount = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74120));
            }
        }
        public string strRestoreDate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strRestoreDate;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strRestoreDate = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74166));
            }
        }
        public string RestartText
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _RestartText;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _RestartText = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(66270));
            }
        }
        /// <summary>
        /// True for any registration status other than Registered. It is computed in the
        /// constructor and again in LoadRestoreSettings, and RestoreDriver checks the same
        /// condition before it restores anything.
        /// </summary>
        public bool IsTrialVersion
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _IsTrialVersion;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _IsTrialVersion = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(61820));
            }
        }
        public string strVendorName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strVendorName;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strVendorName = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(61852));
            }
        }
        public string strWindowsVersion
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strWindowsVersion;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strWindowsVersion = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(61882));
            }
        }
        public string strComputerName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strComputerName;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strComputerName = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(61920));
            }
        }
        public string strProcessorInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strProcessorInfo;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strProcessorInfo = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(61954));
            }
        }
        public string strRAMInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strRAMInfo;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strRAMInfo = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(61990));
            }
        }
        public string strGraphicsInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _strGraphicsInfo;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _strGraphicsInfo = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62014));
            }
        }
        public bool bRestoreProcessCancel
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _bRestoreProcessCancel;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _bRestoreProcessCancel = value;
                OnPropertyChanged(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74198));
            }
        }
        /// <summary>
        /// The default strings are assigned to the fields directly, before the try block, so no
        /// notifications are raised. If anything inside the try then fails, every property still
        /// has a value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RestoreViewModel()
        {
            _strBackupLocation = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
            _strBackupDate = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
            _strBackupTime = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
            _strVendorImage = "";
            _strVendorName = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
            _strWindowsVersion = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
            _strComputerName = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
            _strProcessorInfo = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
            _strRAMInfo = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
            _strGraphicsInfo = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
            try
            {
                // The worker is wired before the hardware query. A failure in the hardware lookup
                // is caught below and still leaves the restore worker usable.
                bgRestoreDriverBackup = new BackgroundWorker();
                bgRestoreDriverBackup.WorkerSupportsCancellation = true;
                bgRestoreDriverBackup.DoWork += new DoWorkEventHandler(bgRestoreBackup_DoWork);
                bgRestoreDriverBackup.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgRestoreBackup_RunWorkerCompleted);
                // Hardware details are cached in GlobalObjects, so the potentially slow system
                // query runs only the first time any instance of this view model is constructed.
                if (GlobalObjects.oHardwareDetails == null)
                {
                    GlobalObjects.oHardwareDetails = new cHardwareManager().GetAllSystemDetails();
                }
                // The vendor line joins the board maker and the board details with a looked-up
                // separator. If either value is null, string.Join treats it as empty.
                strVendorName = string.Join(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(54336), GlobalObjects.oHardwareDetails.motherboardDetails.BoardMaker, GlobalObjects.oHardwareDetails.motherboardDetails.BoardDetails);
                strWindowsVersion = GlobalObjects.oHardwareDetails.OS;
                // The computer name and RAM lines are a localized label, a looked-up separator and
                // the raw value. The RAM label is upper-cased, and the computer-name label is used
                // as returned.
                strComputerName = StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(54394)) + PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62056) + GlobalObjects.oHardwareDetails.ComputerName;
                strProcessorInfo = GlobalObjects.oHardwareDetails.processorDetails.ProcessorName;
                strRAMInfo = StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62064)).ToUpper() + PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62056) + GlobalObjects.oHardwareDetails.PhysicalMemory;
                strGraphicsInfo = GlobalObjects.oHardwareDetails.GraphicCard.AdapterRam;
                eRestoreStatus = TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.NotStarted;
                bRestoreProcessCancel = false;
                IsTrialVersion = GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74244), ex);
            }
        }
        /// <summary>
        /// Each read of a command property creates a new DelegateCommand instance. Bindings that
        /// read the property once keep that instance.
        /// </summary>
        public ICommand RestoreDriversCommand
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new DelegateCommand(new System.Action<object>(RestoreDriver));
            }
        }
        public ICommand DeleteBackupCommand
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new DelegateCommand(new System.Action<object>(DeleteBackup));
            }
        }
        public ICommand CheckAllCommand_BkpDateTreeBrowser
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The command parameter is expected to be the date node that was clicked. Commands
                // with a CanExecute predicate defer to the base class CanExecute flag.
                return new DelegateCommand(new System.Action<object>(TreeBrowserCheckAll), new System.Predicate<object>(CanTreeBrowserCheckAll));
            }
        }
        public ICommand CheckAllCommand_RestoreCategory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new DelegateCommand(new System.Action<object>(RestoreCategoryCheckAll), new System.Predicate<object>(CanRestoreCategoryCheckAll));
            }
        }
        public ICommand CheckAllCommand_RestoreItems
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new DelegateCommand(new System.Action<object>(RestoreItemCheckAll), new System.Predicate<object>(CanRestoreItemCheckAll));
            }
        }
        public ICommand RestartCommand
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new DelegateCommand(new System.Action<object>(RestartMachine), new System.Predicate<object>(CanRestartMachine));
            }
        }
        public ICommand CancelRestartCommand
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new DelegateCommand(new System.Action<object>(CancelRestart), new System.Predicate<object>(CanCancelRestart));
            }
        }
        public ICommand GoToRestoreHomeCommand
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return new DelegateCommand(new System.Action<object>(GoToRestoreHome));
            }
        }
        /// <summary>
        /// Pushes a date node's check state down to all of its categories and drivers. The incoming
        /// parameter is expected to be a RestoreDriverDateNewModel, and any other type ends in the
        /// catch block through a null dereference.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TreeBrowserCheckAll(object oCommandParameter)
        {
            try
            {
                RestoreDriverDateNewModel dateItem = oCommandParameter as RestoreDriverDateNewModel;
                // When a tri-state click leaves the date indeterminate, the state is forced to
                // false. The cascade below then unchecks everything, so children never inherit a
                // null state.
                if (!dateItem.bIsSelected.HasValue)
                {
                    dateItem.bIsSelected = new System.Nullable<bool>(false);
                }
                // Selections under other backup dates are cleared first, so only this date keeps
                // checked items.
                unselectAllRestoreItems(dateItem);
                foreach (RestoreDriverModel category in dateItem.ParentMembers)
                {
                    // Categories receive a definite true or false here, never null, because the
                    // date value was made non-null above.
                    category.bIsSelected = new System.Nullable<bool>(dateItem.bIsSelected.Value);
                    foreach (DriverRestoreItemModel driverItem in category.Members)
                    {
                        driverItem.bIsSelected = dateItem.bIsSelected.Value;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74314), e);
            }
        }
        /// <summary>
        /// Handles a click on a category checkbox. It copies the category's state to its drivers,
        /// then recomputes the owning date's tri-state check from all of its sibling categories.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RestoreCategoryCheckAll(object oCommandParameter)
        {
            try
            {
                RestoreDriverModel category = oCommandParameter as RestoreDriverModel;
                // An indeterminate category is treated as unchecked, for the same reason as at the
                // date level.
                if (!category.bIsSelected.HasValue)
                {
                    category.bIsSelected = new System.Nullable<bool>(false);
                }
                unselectAllRestoreItems(category.Parent as RestoreDriverDateNewModel);
                foreach (DriverRestoreItemModel driverItem in category.Members)
                {
                    driverItem.bIsSelected = category.bIsSelected.Value;
                }
                RestoreDriverDateNewModel dateItem = category.Parent as RestoreDriverDateNewModel;
                System.Nullable<bool> ischecked;
                // The date is true only if every category is true, and false only if every
                // category is false; any mix gives null. For example, categories true, true, false
                // give null. With no categories, both All checks pass on an empty sequence, so the
                // first branch sets the date to true.
                if (dateItem.ParentMembers.All(((RestoreDriverModel c) => c.bIsSelected.HasValue && c.bIsSelected.Value))) 
                    ischecked = new System.Nullable<bool>(true);
                else 
                    if (dateItem.ParentMembers.All(((RestoreDriverModel c) => c.bIsSelected.HasValue && !c.bIsSelected.Value))) 
                        ischecked = new System.Nullable<bool>(false);
                    else 
                        ischecked = new System.Nullable<bool>();
                dateItem.bIsSelected = ischecked;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74384), e);
            }
        }
        /// <summary>
        /// Handles a click on a driver checkbox. The driver's bool has already changed through its
        /// binding, so this handler only recomputes the category state and then the date state from
        /// their children.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RestoreItemCheckAll(object oCommandParameter)
        {
            try
            {
                DriverRestoreItemModel driverItem = oCommandParameter as DriverRestoreItemModel;
                RestoreDriverModel category = driverItem.Parent as RestoreDriverModel;
                unselectAllRestoreItems(category.Parent as RestoreDriverDateNewModel);
                System.Nullable<bool> isallchecked;
                // With drivers true, false, true, neither All check holds, so the category becomes
                // null (indeterminate). A category with no drivers becomes true, because All is
                // true for an empty sequence.
                if (category.Members.All(((DriverRestoreItemModel c) => c.bIsSelected)))
                    isallchecked = new System.Nullable<bool>(true);
                else 
                    if (category.Members.All(((DriverRestoreItemModel c) => !c.bIsSelected))) 
                        isallchecked = new System.Nullable<bool>(false);
                    else 
                        isallchecked = new System.Nullable<bool>();
                category.bIsSelected = isallchecked;
                RestoreDriverDateNewModel dateItem = category.Parent as RestoreDriverDateNewModel;
                System.Nullable<bool> isdlallchecked;
                // The same tri-state rule is applied one level up. An indeterminate category makes
                // both checks fail, so it always leaves the date indeterminate.
                if (dateItem.ParentMembers.All(((RestoreDriverModel c) => c.bIsSelected.HasValue && c.bIsSelected.Value))) 
                    isdlallchecked = new System.Nullable<bool>(true);
                else 
                    if (dateItem.ParentMembers.All(((RestoreDriverModel c) => c.bIsSelected.HasValue && !c.bIsSelected.Value))) 
                        isdlallchecked = new System.Nullable<bool>(false);
                    else 
                        isdlallchecked = new System.Nullable<bool>();
                dateItem.bIsSelected = isdlallchecked;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74462), ex);
            }
        }
        /// <summary>
        /// Clears the checks of every other date whose state is true or indeterminate, together
        /// with all of its categories and drivers. Dates that are already false are skipped. Dates
        /// are matched by their strDriverBackupDate string, so any node sharing the current node's
        /// date string is left alone. A null argument throws, and the calling handler catches and
        /// logs the exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void unselectAllRestoreItems(RestoreDriverDateNewModel currentRestoreItem)
        {
            foreach (var dateItem in LsRestoreDrivers)
            {
                if (dateItem != null && dateItem.strDriverBackupDate != currentRestoreItem.strDriverBackupDate)
                {
                    System.Nullable<bool> ischecked = dateItem.bIsSelected;
                    bool flag = true;
                    // Proceeds to clear only when the date is true. Otherwise it continues to the
                    // next date if the state is false, and clears when the state is null.
                    if (!(ischecked.GetValueOrDefault() == flag & ischecked.HasValue))
                    {
                        ischecked = dateItem.bIsSelected;
                        if (ischecked.HasValue)
                            continue;
                    }
                    dateItem.bIsSelected = new System.Nullable<bool>(false);
                    foreach (var category in dateItem.ParentMembers)
                    {
                        if (category != null)
                        {
                            category.bIsSelected = new System.Nullable<bool>(false);
                            foreach (var driverItem in category.Members)
                            {
                                if (driverItem != null)
                                    driverItem.bIsSelected = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Deletes the backup folder whose path is stored in the clicked button's Tag, after a
        /// Yes/No confirmation. It then rebuilds the tree from disk. A non-Button sender does
        /// nothing, and a null Tag ends in the catch block.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeleteBackup(object sender)
        {
            try
            {
                Button button = sender as Button;
                if (button != null)
                {
                    string selectedBackupPath = button.Tag.ToString();
                    // Only the last path segment is shown in the confirmation text. For a path
                    // ending in a backslash this gives an empty name.
                    string folder = selectedBackupPath.Substring(selectedBackupPath.LastIndexOf('\\') + 1);
                    if (TALREVIK.ViewModel.Dialogs.MessageDialogResult.Yes == cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), string.Format(StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74532)), folder), MessageDialogType.YesNo, (Window)null))
                    {
                        // The delete is recursive and removes every file under the backup folder.
                        // If it throws (files in use, access denied), the catch logs the exception
                        // and the tree is not reloaded.
                        System.IO.Directory.Delete(selectedBackupPath.ToString(), recursive: true);
                        // The tree is rebuilt and the detail strings are reset on the dispatcher,
                        // so bound controls change on the UI thread. The reset is needed because
                        // the deleted folder may have been the one on display.
                        cUIThread.UIThread(Application.Current.Dispatcher, () =>
                        {
                            LoadRestoreSettings();
                            strBackupLocation = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
                            strBackupDate = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
                            strBackupTime = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62048);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74584), ex);
            }
        }
        /// <summary>
        /// Shows the details of whichever tree node was selected. From a category or driver node it
        /// walks up through Parent to the owning date node, and then takes the backup timestamp
        /// from that node's folder name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SelectRestoreTreeItem(object selectedItem)
        {
            try
            {
                RestoreDriverDateNewModel dateItem = selectedItem as RestoreDriverDateNewModel;
                if (dateItem == null)
                {
                    RestoreDriverModel category = selectedItem as RestoreDriverModel;
                    if (category != null)
                    {
                        dateItem = category.Parent as RestoreDriverDateNewModel;
                    }
                    else
                    {
                        DriverRestoreItemModel driverItem = selectedItem as DriverRestoreItemModel;
                        if (driverItem != null)
                        {
                            RestoreDriverModel parentCategory = driverItem.Parent as RestoreDriverModel;
                            if (parentCategory != null)
                            {
                                dateItem = parentCategory.Parent as RestoreDriverDateNewModel;
                            }
                        }
                    }
                }
                // A null or unrelated selection leaves dateItem null, and the displayed details
                // stay unchanged.
                if (dateItem != null)
                {
                    // The text after the last separator in the folder path must match the exact
                    // looked-up format under the invariant culture. Otherwise ParseExact throws a
                    // FormatException, and none of the three fields below are updated.
                    System.DateTime dt = System.DateTime.ParseExact(dateItem.strFolderLocation.Substring(dateItem.strFolderLocation.LastIndexOf(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(49034)) + 1), PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74646), System.Globalization.CultureInfo.InvariantCulture);
                    strBackupLocation = dateItem.strFolderLocation;
                    strBackupDate = dt.ToString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(56766));
                    strBackupTime = dt.ToString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74688));
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74708), e);
            }
        }
        /// <summary>
        /// Rebuilds the restore tree from the backup files on disk and updates the restore button
        /// state. It is public, and DeleteBackup also calls it after removing a folder.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadRestoreSettings()
        {
            try
            {
                IsTrialVersion = GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered;
                // The backup root comes from the general settings with a looked-up suffix
                // appended. The existence check uses that combined path.
                string driverBackupFolder = GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder + PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(49034);
                // When the folder does not exist, LsRestoreDrivers is not replaced. The button
                // state below then reflects whatever collection was already loaded, or null on
                // first use.
                if (System.IO.Directory.Exists(driverBackupFolder))
                {
                    LsRestoreDrivers = new System.Collections.ObjectModel.ObservableCollection<RestoreDriverDateNewModel>();
                    // The search is recursive, so a backup file found at any depth under the root
                    // produces its own date node.
                    foreach (var backupFile in System.IO.Directory.GetFiles(driverBackupFolder, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74788), System.IO.SearchOption.AllDirectories))
                    {
                        Backup driverBkpList = new Backup();
                        // Files that fail to deserialize are skipped silently. Each successful
                        // file contributes one date node.
                        if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<Backup>(ref driverBkpList, backupFile))
                        {
                            // One category node is made per distinct CatgryDesc, taking the
                            // ClassGUID of the first driver seen with that description. Each
                            // category starts unchecked.
                            var filteredList = driverBkpList.Drivers.DistinctBy((BackupDriver x) => x.CatgryDesc).Select<BackupDriver, RestoreDriverModel>((BackupDriver x) => new RestoreDriverModel
                            {
                                strCategoryDesc = x.CatgryDesc, 
                                strCategoryGuid = x.ClassGUID, 
                                bIsSelected = new System.Nullable<bool>(false)
                            }).ToList<RestoreDriverModel>();
                            // All is used here as a loop: the lambda always returns true, so every
                            // driver is visited. Each driver is attached to the category with the
                            // same description as an unchecked item whose Parent points back to
                            // that category.
                            driverBkpList.Drivers.All<BackupDriver>(((System.Func<BackupDriver, bool>)((BackupDriver v) =>
                            {
                                RestoreDriverModel lsCatgoryGroup = System.Linq.Enumerable.FirstOrDefault(filteredList, ((RestoreDriverModel c) => c.strCategoryDesc == v.CatgryDesc));
                                if (lsCatgoryGroup != null)
                                {
                                    lsCatgoryGroup.Members.Add(new DriverRestoreItemModel
                                    {
                                        Item = v, 
                                        Parent = lsCatgoryGroup, 
                                        bIsSelected = false
                                    });
                                }
                                return true;
                            })));
                            // The date node is added before its categories are linked. Its folder
                            // is the directory containing the backup file, which
                            // SelectRestoreTreeItem later parses for the timestamp.
                            LsRestoreDrivers.Add(new RestoreDriverDateNewModel
                            {
                                strDriverBackupDate = driverBkpList.BackupDate, 
                                strFolderLocation = new System.IO.FileInfo(backupFile).DirectoryName
                            });
                            // Each category is linked to the first date node whose date string
                            // equals this file's BackupDate. If two files share a BackupDate
                            // string, the later file's categories are also gathered under the node
                            // added first.
                            filteredList.All<RestoreDriverModel>(((System.Func<RestoreDriverModel, bool>)((RestoreDriverModel x) =>
                            {
                                RestoreDriverDateNewModel lsDateGroup = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where(LsRestoreDrivers, ((RestoreDriverDateNewModel y) => y.strDriverBackupDate == driverBkpList.BackupDate)));
                                if (lsDateGroup != null)
                                {
                                    x.Parent = lsDateGroup;
                                    lsDateGroup.ParentMembers.Add(x);
                                }
                                return true;
                            })));
                        }
                    }
                }
                // The restore button is enabled only when at least one backup date was loaded.
                // Even when the folder is missing, the button state is set from the collection
                // already held.
                if (LsRestoreDrivers != null && LsRestoreDrivers.Count > 0)
                    IsEnableDriverRestoreButton = true;
                else 
                    IsEnableDriverRestoreButton = false;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74814), e);
            }
        }
        /// <summary>
        /// Entry point of the restore command. The command parameter is expected to be the
        /// UserControl hosting the view, and the progress dialog's owner window is resolved from
        /// it. Unregistered users get the activation dialog instead of a restore.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RestoreDriver(object sender)
        {
            try
            {
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    if (LsRestoreDrivers != null)
                    {
                        // This count takes every driver in any category that is checked or
                        // indeterminate, whatever each driver's own check state. It is zero only
                        // when no category in any date is checked or partly checked. For example,
                        // one indeterminate category with three drivers counts 3 even if only one
                        // of them is ticked.
                        int selectedRestoreDriverCount = LsRestoreDrivers.SelectMany((RestoreDriverDateNewModel d) => d.ParentMembers).Where((RestoreDriverModel p) => !p.bIsSelected.HasValue || p.bIsSelected.Value)
                            .SelectMany((RestoreDriverModel p) => p.Members)
                            .Select<DriverRestoreItemModel, BackupDriver>((DriverRestoreItemModel x) => x.Item)
                            .Count();
                        if (selectedRestoreDriverCount == 0)
                        {
                            cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74882)), MessageDialogType.OK, (Window)null);
                            return;
                        }
                    }
                    // The worker starts only after the user confirms, and the scanner is taken
                    // from the main window's view model.
                    if (TALREVIK.ViewModel.Dialogs.MessageDialogResult.Yes == cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74936)), MessageDialogType.YesNo, (Window)null))
                    {
                        MainScanner oMainScanner = ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner;
                        eRestoreStatus = TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.RestoreProgress;
                        bStartScan = false;
                        bRestoreProcessCancel = false;
                        // The worker starts before the dialog is shown, so the restore may already
                        // be running, or even finished, by the time the dialog opens.
                        bgRestoreDriverBackup.RunWorkerAsync(oMainScanner);
                        // ShowDialog blocks inside this dispatcher call until the worker's
                        // completion handler closes the dialog. The blur is removed only after
                        // that.
                        cUIThread.UIThread(Application.Current.Dispatcher, delegate
                        {
                            Window win = Window.GetWindow(sender as UserControl);
                            win.Effect = new BlurEffect();
                            oProgressDialog = new ProgressDialog(win);
                            oProgressViewModel = (ProgressViewModel)oProgressDialog.DataContext;
                            // The progress view model is reset so that a cancel flag from an
                            // earlier run is not carried into this one.
                            oProgressViewModel.bCancelClick = false;
                            oProgressViewModel.bStartScan = false;
                            oProgressViewModel.parentWindow = win;
                            oProgressViewModel.CancelClickEvent += new System.EventHandler(oProgressViewModel_CancelClickEvent);
                            oProgressViewModel.eProgressStatus = TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.RestoreProgress;
                            oProgressDialog.ShowDialog();
                            win.Effect = null;
                        });
                    }
                }
                else
                {
                    // The nag source is recorded only if no earlier screen has already set it, so
                    // an existing value is kept.
                    if (GlobalObjects.oAppNagTracking == 0)
                    {
                        GlobalObjects.oAppNagTracking = BelbeRio.Base.cEnumsAll.eAppNagTracking.From_RestoreActivateWindow;
                    }
                    cDialogNotifier.ShowBlurDialog(eNotifierDialogName.ActivateNowCustom, true, BelbeRio.Base.cEnumsAll.eCustomActivation.RESTORE_SCREEN);
                }
            }
            catch (Exception e)
            {
                // On failure the cleanup runs on the UI thread. It clears the busy flag, and if a
                // progress dialog exists it switches the dialog to the result stage with the
                // selected driver count, a restart flag of true and zero failures. Any blur is
                // then removed from the owner window.
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // The sender may be the window itself or any element inside it. Otherwise win
                    // stays null and the blur reset is skipped.
                    Window win = sender as Window ?? (sender is DependencyObject ? Window.GetWindow((DependencyObject)sender) : null);
                    GlobalObjects.APP_BUSY = false;
                    // Unlike the pre-check count, this one keeps only drivers whose own check is
                    // set, matching the selection the worker restores.
                    int selectedDriverCount2 = LsRestoreDrivers.SelectMany((RestoreDriverDateNewModel d) => d.ParentMembers).Where((RestoreDriverModel p) => !p.bIsSelected.HasValue || p.bIsSelected.Value)
                       .SelectMany((RestoreDriverModel p) => p.Members)
                       .Where((DriverRestoreItemModel p) => p.bIsSelected)
                       .Select<DriverRestoreItemModel, BackupDriver>((DriverRestoreItemModel x) => x.Item)
                       .Count<BackupDriver>();
                    if (oProgressViewModel != null)
                    {
                        oProgressViewModel.SetRestoreCompleteStatus(selectedDriverCount2, true, 0);
                        oProgressViewModel.eProgressStatus = TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.RestoreResult;
                    }
                    if (win != null)
                        win.Effect = null;
                });
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(74992), e);
            }
        }
        /// <summary>
        /// Runs on the thread that started the worker when the restore ends, whether it finished,
        /// was cancelled or threw inside DoWork. It closes the progress dialog, which releases the
        /// blocking ShowDialog call in RestoreDriver.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void bgRestoreBackup_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (oProgressViewModel != null)
            {
                oProgressViewModel.CloseClicked(oProgressDialog);
                oProgressViewModel.CancelClickEvent += new System.EventHandler(oProgressViewModel_CancelClickEvent);
            }
        }
        /// <summary>
        /// Runs on a pool thread. The main scanner arrives as the worker argument, and a null
        /// argument leads to a null dereference that the catch block logs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void bgRestoreBackup_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                MainScanner oMainScanner = null;
                if (e.Argument != null)
                {
                    oMainScanner = (MainScanner)e.Argument;
                }
                // The application busy flag is raised here. The catch path in RestoreDriver is the
                // only place in this class that lowers it.
                GlobalObjects.APP_BUSY = true;
                List<BackupDriver> selectedBackupDrivers = new List<BackupDriver>();
                // The selection is the set of individually checked drivers, taken only from
                // categories that are checked or indeterminate. LsRestoreDrivers is read from this
                // background thread.
                selectedBackupDrivers.AddRange(LsRestoreDrivers.SelectMany((RestoreDriverDateNewModel d) => d.ParentMembers).Where((RestoreDriverModel p) => !p.bIsSelected.HasValue || p.bIsSelected.Value)
                     .SelectMany((RestoreDriverModel p) => p.Members)
                     .Where((DriverRestoreItemModel p) => p.bIsSelected)
                     .Select<DriverRestoreItemModel, BackupDriver>((DriverRestoreItemModel x) => x.Item));
                // The worker is passed by reference so the restore routine can see it; CancelAsync
                // only sets CancellationPending on it. Exceptions thrown by the routine are logged
                // here, and the completion handler still runs.
                oMainScanner.oDriverScanner.RestoreDriver(ref bgRestoreDriverBackup, System.IntPtr.Zero, selectedBackupDrivers, false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(75056), ex);
            }
        }
        /// <summary>
        /// Asks the running restore to stop. It acts only while the dialog is in the
        /// RestoreProgress stage and the worker is busy, so a cancel click on the result stage does
        /// nothing here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void oProgressViewModel_CancelClickEvent(object sender, System.EventArgs e)
        {
            try
            {
                if (oProgressViewModel == null)
                    return;
                if (oProgressViewModel.eProgressStatus == TALREVIK.ViewModel.Utils.cUIEnum.eRescueWizardOperation.RestoreProgress && bgRestoreDriverBackup != null && bgRestoreDriverBackup.IsBusy)
                {
                    bgRestoreDriverBackup.CancelAsync();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(63558), ex);
            }
        }
        /// <summary>
        /// Fills the summary strings on the UI thread and decides what follows. A cancelled run
        /// shows the cancel message and never starts the restart countdown. Otherwise the message
        /// depends on the balance of successes and failures, and the countdown starts only when a
        /// restart is required. Nothing happens while there is no progress dialog.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetRestoreCompleteStatus(int driverCount, bool bRestartRequired, int failedcount)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                     if (oProgressViewModel != null)
                     {
                         // Worked example: driverCount 5 and failedcount 2 give 3 successes. Since
                         // 3 >= 2, the first message is chosen. With 4 and 3, 1 < 3 selects the
                         // other message. A tie such as 2 and 2 counts as the first case.
                         int successfulCount = driverCount - failedcount;
                         strBackupSelectedCount = driverCount.ToString();
                         strBackupRestoreCount = successfulCount.ToString();
                         strRestoreFailedCount = failedcount.ToString();
                         strRestoreDate = System.DateTime.Now.ToLongDateString();
                         bRestoreProcessCancel = oProgressViewModel.bCancelClick;
                         if (oProgressViewModel.bCancelClick)
                         {
                             strRestoreOperationStatus = StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(123192));
                             return;
                         }
                         else if (successfulCount >= failedcount)
                         {
                             strRestoreOperationStatus = StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(247020));
                         }
                         else
                         {
                             strRestoreOperationStatus = StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(123300));
                         }
                         if (!bRestartRequired)
                         {
                             return;
                         }
                         _pcRestartTimerInterval = System.TimeSpan.FromSeconds(1d);
                         // The countdown starts at one minute. Because the label is updated before
                         // the timer is created, it first shows 1 minute and 0 seconds.
                         _pcRestartInterval = System.TimeSpan.FromMinutes(1d);
                         UpdateRestartCounter();
                         // Controls are disabled while the countdown runs. Each tick disables them
                         // again, and the final tick re-enables them.
                         cWindowsUtils.SetEnableDisableControls(false);
                         // This timer is created inside the dispatcher call, so its Tick events
                         // are raised on the UI thread that created it. At a 1000 ms interval each
                         // tick removes one second from the countdown.
                         _pcRestartTimer = new System.Windows.Forms.Timer();
                         _pcRestartTimer.Tick += (new System.EventHandler(_pcRestartTimer_Tick));
                         _pcRestartTimer.Interval = 1000;
                         _pcRestartTimer.Enabled = true;
                         _pcRestartTimer.Start();
                     }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(75140), ex);
            }
        }
        /// <summary>
        /// Each tick takes one second off the countdown and refreshes the labels. After 60 ticks
        /// the interval reaches zero, and the next tick (about 61 seconds after the start)
        /// re-enables the controls, disposes the timer and forces a reboot unless bStartScan is
        /// set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void _pcRestartTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                cWindowsUtils.SetEnableDisableControls(false);
                // The strict comparison means the tick that brings the interval to zero only
                // updates the label. The shutdown happens on the following tick.
                if (_pcRestartInterval > TimeSpan.Zero)
                {
                    _pcRestartInterval = _pcRestartInterval.Subtract(TimeSpan.FromSeconds(1));
                    UpdateRestartCounter();
                }
                else
                {
                    cWindowsUtils.SetEnableDisableControls(true);
                    // The timer is unhooked and disposed before the reboot request, so no further
                    // ticks can repeat the shutdown call.
                    if (_pcRestartTimer != null)
                    {
                        _pcRestartTimer.Enabled = false;
                        _pcRestartTimer.Tick -= new System.EventHandler(_pcRestartTimer_Tick);
                        _pcRestartTimer.Dispose();
                        _pcRestartTimer = null;
                    }
                    // A CancelRestart that has already run sets this flag. The flag blocks the
                    // reboot even if a tick arrives after it.
                    if (!bStartScan)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(75228));
                        GlobalObjects.oHelper.Shutdown(BelbeRio.Base.cEnumsAll.eShutDownType.ForcedReboot);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(75272), ex);
            }
        }
        /// <summary>
        /// Stops the reboot countdown and returns to the previous screen. The flag is set before
        /// the timer is torn down, so the final-tick check also refuses to reboot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CancelRestart(object oCommandParameter)
        {
            try
            {
                bStartScan = true;
                if (_pcRestartTimer != null)
                {
                    _pcRestartTimer.Enabled = false;
                    _pcRestartTimer.Stop();
                    _pcRestartTimer.Tick -= new System.EventHandler(_pcRestartTimer_Tick);
                    _pcRestartTimer.Dispose();
                    _pcRestartTimer = null;
                }
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).BackButton(null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(75358), ex);
            }
        }
        /// <summary>
        /// Reboots immediately, with no countdown. It closes the window first when the command
        /// parameter is a Window.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RestartMachine(object oCommandParameter)
        {
            try
            {                
                if (oCommandParameter is Window)
                    ((Window)oCommandParameter).Close();
                GlobalObjects.oHelper.Shutdown(BelbeRio.Base.cEnumsAll.eShutDownType.ForcedReboot);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(75424), ex);
            }
        }
        /// <summary>
        /// Rewrites both restart labels from the remaining interval, using its Minutes and Seconds
        /// components. For example, 59 seconds left gives 0 and 59, and one full minute gives 1 and
        /// 0. The update is marshalled to the UI thread.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void UpdateRestartCounter()
        {
            cUIThread.UIThread(Application.Current.Dispatcher, delegate
            {
                strRestartLabel = string.Format(StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(75492)), string.Format(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(69718),_pcRestartInterval.Minutes, _pcRestartInterval.Seconds));
                RestartText = string.Format(StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(75566)), string.Format(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(69718), _pcRestartInterval.Minutes, _pcRestartInterval.Seconds));
            });
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GoToRestoreHome(object sender)
        {
            // Navigates back through the main window's view model, the same navigation that
            // CancelRestart uses after it stops the timer.
            try
            {
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).BackButton(null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(62602), ex);
            }
        }
        /// <summary>
        /// All the CanExecute predicates below return the base class CanExecute flag, so these
        /// commands are enabled or disabled together.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CanTreeBrowserCheckAll(object param)
        {
            return CanExecute;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CanRestoreCategoryCheckAll(object param)
        {
            return CanExecute;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CanRestoreItemCheckAll(object param)
        {
            return CanExecute;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CanRestartMachine(object Window)
        {
            return CanExecute;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CanCancelRestart(object Window)
        {
            return CanExecute;
        }
    }
}
