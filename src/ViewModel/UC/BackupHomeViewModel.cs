/*
 * A WPF view model for a driver backup screen. The constructor reads hardware details for the
 * header and wires a BackgroundWorker. LoadInstalledDrivers groups the scanner's connected backup
 * drivers into category nodes with tri-state check boxes. TakeDriverBackup checks the license, the
 * backup folder, free disk space and the selection. It then starts the worker and shows a modal
 * ProgressDialog, which the worker's completion handler closes. A cancel click on that dialog asks
 * the worker to stop, and SetBackupcompleteStatus turns the final counts into result text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using System.Text;
using System.Collections.ObjectModel;

using TALREVIK.Views.Dialogs;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.FRMS;
using TALREVIK.ViewModel.Utils;


using BelbeRio;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Utility;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Win32.TaskScheduler;

namespace TALREVIK.ViewModel.UC
{
    /// <summary>
    /// Bindable state for the backup page. Every public property setter except
    /// oDriverCategoryNewModel raises OnPropertyChanged with its own name, so the view refreshes on
    /// each assignment.
    /// </summary>
    public class BackupHomeViewModel : cBaseWindowModel
    {
        #region Private Members

        /// <summary>
        /// Detail fields for the driver highlighted in the tree. SelectBackupTreeItem fills them
        /// and clears them all together.
        /// </summary>
        string _strCurrtSelDrvName = string.Empty;
        string _strCurrtSelDate = string.Empty;
        string _strCurrtSelVersion = string.Empty;
        string _strCurrtSelPublisher = string.Empty;


        /// <summary>
        /// Category nodes shown in the backup tree. Each node's Members hold one DriverItemModel
        /// per connected driver in that category.
        /// </summary>
        ObservableCollection<DriverCategoryNewModel> _LsBackUpDrivers;
        bool _IsBackupCheckAll;
        /// <summary>
        /// Screen phase. It starts at NotStarted and is switched to BackupProgress once a backup
        /// has passed validation.
        /// </summary>
        cUIEnum.eRescueWizardOperation _eBackupStatus;
        string _strBackupOperationStatus;
        string _strBackupOperationDesc;

        string _strVendorImage = string.Empty;
        /// <summary>
        /// The counts are kept as strings because SetBackupcompleteStatus formats them with
        /// ToString before binding.
        /// </summary>
        string _TotalDriverCount;
        string _DriverSelectedBkpcount;
        string _DriverBkpCompletedcount;
        string _DriverBkpFailedcount;
        bool _IsBackupCompleted;
        bool _IsBackupFaled;
        bool _IsRegisteredVersion;
        bool _IsTrialVersion;

        /// <summary>
        /// Header text built once in the constructor from the shared hardware details.
        /// </summary>
        string _strVendorName = string.Empty;
        string _strWindowsVersion = string.Empty;
        string _strComputerName = string.Empty;
        string _strProcessorInfo = string.Empty;
        string _strRAMInfo = string.Empty;
        string _strGraphicsInfo = string.Empty;


        #endregion

        #region Public Members



        public string strCurrtSelDrvName
        {
            get
            {
                return _strCurrtSelDrvName;
            }
            set
            {
                _strCurrtSelDrvName = value;
                OnPropertyChanged("strCurrtSelDrvName");
            }
        }


        public string strCurrtSelDate
        {
            get
            {
                return _strCurrtSelDate;
            }
            set
            {
                _strCurrtSelDate = value;
                OnPropertyChanged("strCurrtSelDate");
            }
        }


        public string strCurrtSelVersion
        {
            get
            {
                return _strCurrtSelVersion;
            }
            set
            {
                _strCurrtSelVersion = value;
                OnPropertyChanged("strCurrtSelVersion");
            }
        }


        public string strCurrtSelPublisher
        {
            get
            {
                return _strCurrtSelPublisher;
            }
            set
            {
                _strCurrtSelPublisher = value;
                OnPropertyChanged("strCurrtSelPublisher");
            }
        }

        public ObservableCollection<DriverCategoryNewModel> LsBackUpDrivers
        {
            get
            {
                return _LsBackUpDrivers;
            }
            set
            {
                _LsBackUpDrivers = value;
                OnPropertyChanged("LsBackUpDrivers");
            }
        }

        public bool IsBackupCheckAll
        {
            get
            {
                return _IsBackupCheckAll;
            }
            set
            {
                _IsBackupCheckAll = value;
                OnPropertyChanged("IsBackupCheckAll");
            }
        }

        public cUIEnum.eRescueWizardOperation eBackupStatus
        {
            get
            {
                return _eBackupStatus;
            }
            set
            {
                _eBackupStatus = value;
                OnPropertyChanged("eBackupStatus");
            }
        }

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

        public string strBackupOperationDesc
        {
            get
            {
                return _strBackupOperationDesc;
            }
            set
            {
                _strBackupOperationDesc = value;
                OnPropertyChanged("strBackupOperationDesc");
            }
        }

        public string strVendorImage
        {
            get
            {
                return _strVendorImage;
            }
            set
            {
                _strVendorImage = value;
                OnPropertyChanged("strVendorImage");
            }
        }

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

        public bool IsBackupCompleted
        {
            get
            {
                return _IsBackupCompleted;
            }
            set
            {
                _IsBackupCompleted = value;
                OnPropertyChanged("IsBackupCompleted");
            }
        }

        public bool IsBackupFaled
        {
            get
            {
                return _IsBackupFaled;
            }
            set
            {
                _IsBackupFaled = value;
                OnPropertyChanged("IsBackupFaled");
            }
        }

        public bool IsRegisteredVersion
        {
            get
            {
                return _IsRegisteredVersion;
            }
            set
            {
                _IsRegisteredVersion = value;
                OnPropertyChanged("IsRegisteredVersion");
            }
        }

        public bool IsTrialVersion
        {
            get
            {
                return _IsTrialVersion;
            }
            set
            {
                _IsTrialVersion = value;
                OnPropertyChanged("IsTrialVersion");
            }
        }

        public string strVendorName
        {
            get
            {
                return _strVendorName;
            }
            set
            {
                _strVendorName = value;
                OnPropertyChanged("strVendorName");
            }
        }

        public string strWindowsVersion
        {
            get
            {
                return _strWindowsVersion;
            }
            set
            {
                _strWindowsVersion = value;
                OnPropertyChanged("strWindowsVersion");
            }
        }

        public string strComputerName
        {
            get
            {
                return _strComputerName;
            }
            set
            {
                _strComputerName = value;
                OnPropertyChanged("strComputerName");
            }
        }

        public string strProcessorInfo
        {
            get
            {
                return _strProcessorInfo;
            }
            set
            {
                _strProcessorInfo = value;
                OnPropertyChanged("strProcessorInfo");
            }
        }

        public string strRAMInfo
        {
            get
            {
                return _strRAMInfo;
            }
            set
            {
                _strRAMInfo = value;
                OnPropertyChanged("strRAMInfo");
            }
        }

        public string strGraphicsInfo
        {
            get
            {
                return _strGraphicsInfo;
            }
            set
            {
                _strGraphicsInfo = value;
                OnPropertyChanged("strGraphicsInfo");
            }
        }




        DriverCategoryNewModel _oDriverCategoryNewModel;
        /// <summary>
        /// Unlike the other properties, this setter raises no change notification, so rebinding it
        /// will not refresh the view.
        /// </summary>
        public DriverCategoryNewModel oDriverCategoryNewModel
        {
            get
            {
                return _oDriverCategoryNewModel;
            }
            set
            {
                _oDriverCategoryNewModel = value;
            }
        }

        /// <summary>
        /// Each get returns a new DelegateCommand bound to ManageBackupFolder. No CanExecute
        /// predicate is given.
        /// </summary>
        public ICommand ManageBackupFolderCommand
        {
            get
            {
                return new DelegateCommand(ManageBackupFolder);
            }
        }

        /// <summary>
        /// Wraps TakeDriverBackup. The command parameter arrives as the sender, and
        /// TakeDriverBackup uses it to find the parent window for the blur and the progress dialog.
        /// </summary>
        public ICommand TakeDriverBackupCommand
        {
            get
            {
                return new DelegateCommand(TakeDriverBackup);
            }
        }

        public ICommand GoToBackupHomeCommand
        {
            get
            {
                return new DelegateCommand(GoToBackupHome);
            }
        }


        /// <summary>
        /// Applies the header "check all" flag to every category and item, gated by CanExecute.
        /// </summary>
        public ICommand CheckAllBackupItemsCommand
        {
            get
            {
                // Command for Binding on Button Click Operation.
                return new DelegateCommand(CheckAllBackupItems,
                   x => CanExecute);
            }
        }


        /// <summary>
        /// Fired from a category check box. The command parameter must be that category's
        /// DriverCategoryNewModel.
        /// </summary>
        public ICommand CheckAllCommand_BackupTreeBrowser
        {
            get
            {
                // Command for Binding on Button Click Operation.
                return new DelegateCommand(BackuTreeBrowserCheckAll,
                   x => CanExecute);
            }
        }

        /// <summary>
        /// Fired from a driver check box. The command parameter must be the DriverItemModel whose
        /// box changed.
        /// </summary>
        public ICommand CheckAllCommand_BackupDriverItem
        {
            get
            {
                // Command for Binding on Button Click Operation.
                return new DelegateCommand(BackupDriverItemCheck,
                   x => CanExecute);
            }
        }



        #endregion

        #region Public Variables
        /// <summary>
        /// The worker is public and passed by ref into BackupSelectedDrivers. The cancel handler
        /// calls CancelAsync on it.
        /// </summary>
        public BackgroundWorker bgTakeDriverBackup;
        /// <summary>
        /// The dialog and its view model are created inside TakeDriverBackup and stay null until
        /// then. Handlers that use them check for null first.
        /// </summary>
        public ProgressDialog oProgressDialog;
        public ProgressViewModel oProgressViewModel;
        #endregion


        #region Constructor
        /// <summary>
        /// Any exception here is logged and swallowed. A failure part way leaves the later header
        /// fields and flags at their defaults.
        /// </summary>
        public BackupHomeViewModel()
        {
            try
            {

                this.oDriverCategoryNewModel = new DriverCategoryNewModel();
                // The worker must allow cancellation before it starts. Without this, the
                // CancelAsync call in the cancel handler throws InvalidOperationException.
                bgTakeDriverBackup = new BackgroundWorker();
                bgTakeDriverBackup.WorkerSupportsCancellation = true;
                bgTakeDriverBackup.DoWork += new DoWorkEventHandler(bgTakeBackup_DoWork);
                bgTakeDriverBackup.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgTakeBackup_RunWorkerCompleted);

                // Hardware details are gathered only once per process and shared through
                // GlobalObjects. Later view models reuse the cached object.
                if (BelbeRio.Base.GlobalObjects.oHardwareDetails == null)
                {
                    BelbeRio.Base.GlobalObjects.oHardwareDetails = new cHardwareManager().GetAllSystemDetails();
                }

                // Joins board maker and board details with one space. For example, "Maker" and
                // "B450" become "Maker B450".
                strVendorName = string.Join(" ", new string[] { BelbeRio.Base.GlobalObjects.oHardwareDetails.motherboardDetails.BoardMaker, BelbeRio.Base.GlobalObjects.oHardwareDetails.motherboardDetails.BoardDetails });

                strWindowsVersion = BelbeRio.Base.GlobalObjects.oHardwareDetails.OS;
                // The localized label is prefixed with a colon and space, for example "<label>:
                // PCNAME". The RAM line below also upper-cases its label.
                strComputerName = StringLoader.GetString("strTitleComputerName") + ": " + BelbeRio.Base.GlobalObjects.oHardwareDetails.ComputerName;
                strProcessorInfo = BelbeRio.Base.GlobalObjects.oHardwareDetails.processorDetails.ProcessorName;
                strRAMInfo = StringLoader.GetString("strRAMInfo").ToUpper() + ": " + BelbeRio.Base.GlobalObjects.oHardwareDetails.PhysicalMemory;

                strGraphicsInfo = BelbeRio.Base.GlobalObjects.oHardwareDetails.GraphicCard.AdapterRam;


                this.eBackupStatus = cUIEnum.eRescueWizardOperation.NotStarted;

                // Both flags are read again in LoadInstalledDrivers, so a license or settings
                // change is picked up on each reload.
                IsRegisteredVersion = BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.CreateFullDrivers;
                IsTrialVersion = BelbeRio.Base.GlobalObjects.LicManager.regDetails.RegStatus == BelbeRio.Base.eRegStats.Registered;



            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("BackUpHomeViewModel()", ex);
            }

        }
        #endregion

        /// <summary>
        /// Chooses the result title and description, then publishes the counts. It does nothing
        /// until a progress dialog has been created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBackupcompleteStatus(int strTotalSelected, int strBkpCompletedcount, int strDrvFailedcount)
        {
            try
            {
                if (this.oProgressViewModel != null)
                {

                    // A cancel click takes priority over the counts. A cancelled run shows the
                    // cancel strings even if some drivers were saved.
                    if (this.oProgressViewModel.bCancelClick == true)
                    {
                        this.strBackupOperationStatus = BelbeRio.Base.StringLoader.GetString("strBackupCompleTitleetTitle");
                        this.strBackupOperationDesc = BelbeRio.Base.StringLoader.GetString("strBackupCompletDescetDesc");
                    }
                    else if (strBkpCompletedcount > strDrvFailedcount)
                    {
                        this.strBackupOperationStatus = BelbeRio.Base.StringLoader.GetString("strTitleCompleted");
                        this.strBackupOperationDesc = BelbeRio.Base.StringLoader.GetString("strDescCompleted");

                    }
                    else
                    {
                        this.strBackupOperationStatus = BelbeRio.Base.StringLoader.GetString("strBackupCompleteFailedTitle");
                        this.strBackupOperationDesc = BelbeRio.Base.StringLoader.GetString("strBackupCompleteFailedDesc");
                    }


                    // The total is the scanner's whole BackupDrivers list, disconnected drivers
                    // included. It can therefore be larger than the number shown in the tree.
                    this.TotalDriverCount = ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.BackupDrivers.Count.ToString();
                    this.DriverSelectedBkpcount = strTotalSelected.ToString();
                    this.DriverBkpCompletedcount = strBkpCompletedcount.ToString();
                    this.DriverBkpFailedcount = strDrvFailedcount.ToString();
                }
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("SetBackupcompleteStatus()", ex);
            }
        }


        /// <summary>
        /// Navigate back to Backup Home
        /// </summary>
        /// <param name="sender"></param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GoToBackupHome(object sender)
        {
            // Delegates navigation to the main window view model's BackButton, passing no
            // argument.
            try
            {
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).BackButton(null);
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("DriverSearchResultViewModel>GoToUpdateSetup()", ex);
            }
        }

        /// <summary>
        /// Rebuilds the tree from the scanner each call. All earlier check-box states are discarded
        /// because new category and item objects are created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadInstalledDrivers()
        {
            try
            {
                // Returns early when the main window has no view model yet, leaving
                // LsBackUpDrivers unchanged.
                if (((MainWindowViewModel)App.oMainWindowReference.DataContext) == null)
                    return;

                IsRegisteredVersion = BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.CreateFullDrivers;
                IsTrialVersion = BelbeRio.Base.GlobalObjects.LicManager.regDetails.RegStatus == BelbeRio.Base.eRegStats.Registered;

                List<DriverInformation> lsDrivers = ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.BackupDrivers;

                // Makes one category per distinct CategoryName among connected drivers. The
                // ClassGUID comes from the first driver met with that name.
                this.LsBackUpDrivers = new ObservableCollection<DriverCategoryNewModel>(lsDrivers.Where(x => x.IsConnected).DistinctBy(x => x.CategoryName).Select(x => new DriverCategoryNewModel() { strCategorySections = x.CategoryName, strCategoryGuid = x.ClassGUID }));
                // All is used only to loop: the lambda always returns true, so every connected
                // driver is visited. The category lookup always finds a node because the
                // categories came from the same filtered list. Each driver is appended to that
                // category's Members with Parent set to it.
                lsDrivers.Where(x => x.IsConnected).All(x => { var lsFltCat = this.LsBackUpDrivers.Where(y => y.strCategorySections == x.CategoryName).FirstOrDefault(); lsFltCat.Members.Add(new DriverItemModel() { Item = x, Parent = lsFltCat }); return true; });

            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("BackupHomeViewModel > LoadInstalledDrivers", ex);
            }
        }


        /// <summary>
        /// Lets the user pick an existing folder under My Computer; the new-folder button is
        /// hidden. Only OK stores the path in the general settings and shows a confirmation. Cancel
        /// leaves the setting unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ManageBackupFolder(object sender)
        {
            FolderBrowserDialog oDlg = null;
            try
            {
                oDlg = new FolderBrowserDialog();
                // Reset is called before the properties are set, so they begin from their
                // defaults.
                oDlg.Reset();

                oDlg.RootFolder = System.Environment.SpecialFolder.MyComputer;
                oDlg.ShowNewFolderButton = false;

                var objResult = oDlg.ShowDialog();

                if (System.Windows.Forms.DialogResult.OK == objResult)
                {
                    BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder = oDlg.SelectedPath;
                    cDialogNotifier.ShowDialog(BelbeRio.Base.GlobalObjects.GetProductNameDesc(), BelbeRio.Base.StringLoader.GetString("strUpdatedPath"), (MessageDialogType.OK), null);
                }

            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("BackupHomeViewModel > ManageBackupFolder", ex);
            }
            finally
            {
                oDlg = null;
            }
        }


        /// <summary>
        /// Called with the tree's selected node. A category node or null is not a DriverItemModel
        /// and clears the details pane.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectBackupTreeItem(object selectedItem)
        {
            try
            {

                DriverItemModel oDriverItemModel = selectedItem as DriverItemModel;
                if (oDriverItemModel != null)
                {
                    // Details are fetched from the scanner by class GUID, driver id and connected
                    // flag rather than read from the tree item.
                    DriverInformation oDrvInfo = ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.GetDriverInformation(oDriverItemModel.Item.ClassGUID, oDriverItemModel.Item.DriverId, oDriverItemModel.Item.IsConnected);
                    strCurrtSelDrvName = oDrvInfo.DriverName;
                    // ToShortDateString uses the current culture's short date pattern.
                    strCurrtSelDate = oDrvInfo.InstalledDate.ToShortDateString();
                    strCurrtSelVersion = oDrvInfo.InstalledVersion;
                    strCurrtSelPublisher = oDrvInfo.InstalledPublisher;
                }
                else
                {
                    // The chained assignment sets all four fields to empty, each raising its own
                    // change notification.
                    strCurrtSelVersion = strCurrtSelPublisher = strCurrtSelDate = strCurrtSelDrvName = string.Empty;
                }

            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("DriverSearchResultViewModel > SelectCurrtTreeItem", ex);
            }
        }


        /// <summary>
        /// Copies IsBackupCheckAll onto every category and every member. Null entries are skipped,
        /// but a null LsBackUpDrivers throws and is only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        void CheckAllBackupItems(object oCommandParameter)
        {
            try
            {
                foreach (DriverCategoryNewModel oCount in this.LsBackUpDrivers)
                {
                    if (oCount != null)
                    {
                        oCount.bIsSelected = this.IsBackupCheckAll;
                        foreach (DriverItemModel oItem in oCount.Members)
                        {
                            if (oItem != null)
                            {
                                oItem.bIsSelected = IsBackupCheckAll;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("BackupHomeViewModel>CheckAllBackupItems()", ex);
            }
        }

        /// <summary>
        /// Pushes a category's state down to its members. A null parameter or non-category
        /// parameter ends in a logged NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void BackuTreeBrowserCheckAll(object oCommandParameter)
        {
            try
            {


                DriverCategoryNewModel oCategoryModel = oCommandParameter as DriverCategoryNewModel;

                // An indeterminate category (null) is treated as unchecked. Clicking a partly
                // selected category therefore clears all its drivers.
                if (oCategoryModel.bIsSelected == null) { oCategoryModel.bIsSelected = false; }


                foreach (DriverItemModel oItem in oCategoryModel.Members)
                {
                    oItem.bIsSelected = oCategoryModel.bIsSelected.Value;
                }

            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("BackupHomeViewModel>BackuTreeBrowserCheckAll()", ex);
            }
        }

        /// <summary>
        /// Recomputes the parent category's tri-state after one driver box changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        void BackupDriverItemCheck(object oCommandParameter)
        {
            try
            {
                DriverItemModel oDriverItemModel = oCommandParameter as DriverItemModel;
                // A null item state is normalized to false, so an item is only ever true or false
                // after a click.
                if (oDriverItemModel.bIsSelected == null) { oDriverItemModel.bIsSelected = false; }

                //Get the parentObject
                if (IsRegisteredVersion)
                {

                    DriverCategoryNewModel category = oDriverItemModel.Parent as DriverCategoryNewModel;
                    // All members true gives true, all false gives false, and a mix gives null.
                    // For example, true, false, true gives null. An empty Members list gives true,
                    // because All over no items is true.
                    category.bIsSelected = category.Members.All(c => c.bIsSelected == true) ? new bool?(true) : (category.Members.All(c => c.bIsSelected == false) ? new bool?(false) : null);
                }
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("BackupHomeViewModel>BackupDriverItemCheck()", ex);
            }
        }

        #region Driver Backup

        /// <summary>
        /// Only a Registered license runs a backup; any other status opens the activation dialog.
        /// The checks run in order (folder exists, free space, something selected), and each
        /// failure shows a message and returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void TakeDriverBackup(object sender)
        {
            try
            {

                if (BelbeRio.Base.GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    // The 600 MB minimum is checked on the root of the backup folder's drive, not
                    // the folder itself.
                    ulong minDiskSpacetoFreeInMb = 600;
                    if (Directory.Exists(BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder) == false)
                    {
                        cDialogNotifier.ShowDialog(BelbeRio.Base.GlobalObjects.GetProductNameDesc(), BelbeRio.Base.StringLoader.GetString("strErrDriveBackupPath"), MessageDialogType.OK, null);
                        return;
                    }
                    //to find if enough disk space is there in backup folder drive
                    if (NativeWin32Calls.IsMinDiskAvalaible(Directory.GetDirectoryRoot(BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder), minDiskSpacetoFreeInMb) == false)
                    {
                        cDialogNotifier.ShowDialog(BelbeRio.Base.GlobalObjects.GetProductNameDesc(), BelbeRio.Base.StringLoader.GetString("strErrLowDiskspaceBackUp"), MessageDialogType.OK, null);
                        return;
                    }

                    if (this.IsRegisteredVersion)
                    {
                        // Here a selection is any category whose state is not false, so a checked
                        // or partly checked category counts. Item states are only filtered later
                        // in DoWork.
                        if (this.LsBackUpDrivers.Where(x => x.bIsSelected != false).Count() == 0)
                        {
                            cDialogNotifier.ShowDialog(BelbeRio.Base.GlobalObjects.GetProductNameDesc(), BelbeRio.Base.StringLoader.GetString("strErrDriveBackupSelect"), MessageDialogType.OK, null);
                            return;
                        }
                    }
                    else
                    {
                        // Here categories are ignored, and any item that is true or null counts as
                        // selected.
                        if (this.LsBackUpDrivers.SelectMany(d => d.Members).Where(d => d.bIsSelected == true || d.bIsSelected == null).Select(x => x.Item).Count() == 0)
                        {
                            cDialogNotifier.ShowDialog(BelbeRio.Base.GlobalObjects.GetProductNameDesc(), BelbeRio.Base.StringLoader.GetString("strErrDriveBackupSelect"), MessageDialogType.OK, null);
                            return;
                        }
                    }

                    // Status is set before the worker starts so the view switches to its progress
                    // state.
                    eBackupStatus = cUIEnum.eRescueWizardOperation.BackupProgress;

                    MainScanner oMainScanner = ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner;
                    // The scanner is handed to the worker as its argument. DoWork reads it from
                    // e.Argument rather than the main window.
                    this.bgTakeDriverBackup.RunWorkerAsync(oMainScanner);


                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                                    {
                                        // The sender must be a UserControl inside a window. The
                                        // window is blurred while the modal progress dialog is up.
                                        Window oparentWindow = Window.GetWindow(sender as System.Windows.Controls.UserControl);
                                        oparentWindow.Effect = new System.Windows.Media.Effects.BlurEffect();


                                        oProgressDialog = new ProgressDialog(oparentWindow);
                                        oProgressViewModel = oProgressDialog.DataContext as ProgressViewModel;
                                        oProgressViewModel.parentWindow = oparentWindow;
                                        oProgressViewModel.bCancelClick = false;
                                        // The cancel handler is attached on each new dialog view
                                        // model. The completion handler detaches it again.
                                        oProgressViewModel.CancelClickEvent += new EventHandler(oProgressViewModel_CancelClickEvent);
                                        oProgressViewModel.eProgressStatus = cUIEnum.eRescueWizardOperation.BackupProgress;
                                        // Writes 1 as a DWORD under the common registry value
                                        // "bIsBackupOperation" before the dialog opens.
                                        BelbeRio.Base.GlobalObjects.SetCommonRegValue<int>("bIsBackupOperation", 1, Microsoft.Win32.RegistryValueKind.DWord);


                                        // ShowDialog blocks until the dialog closes, which the
                                        // worker's completion handler triggers through
                                        // CloseClicked. Only after that is the blur removed.
                                        oProgressDialog.ShowDialog();

                                        oparentWindow.Effect = null;


                                    });


                }
                else
                {
                    // Records where the activation prompt came from before showing the custom
                    // activation dialog for the backup screen.
                    BelbeRio.Base.GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_BackupActivateWindow;
                    cDialogNotifier.ShowBlurDialog(eNotifierDialogName.ActivateNowCustom, true, cEnumsAll.eCustomActivation.BACKUP_SCREEN);
                }
            }
            catch (Exception ex)
            {
                // On any exception it clears APP_BUSY and removes the blur. If a progress dialog
                // exists, it reports every selected driver as both selected and completed with 0
                // failures, shows the back button, and moves the dialog to BackupResult.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    Window oparentWindow = (sender as DependencyObject) != null ? Window.GetWindow((DependencyObject)sender) : null;
                    BelbeRio.Base.GlobalObjects.APP_BUSY = false;
                    if (this.oProgressViewModel != null)
                    {
                        // Uses the same filter as the registered branch in DoWork. For example,
                        // checked categories holding 3 true items and 1 false item give 3.
                        int iSelectedCount = this.LsBackUpDrivers.Where(x => x.bIsSelected != false).SelectMany(d => d.Members).Where(d => d.bIsSelected == true || d.bIsSelected == null).Select(x => x.Item).Count();
                        this.oProgressViewModel.SetBackupcompleteStatus(iSelectedCount, iSelectedCount, 0);
                        ((MainWindowViewModel)App.oMainWindowReference.DataContext).IsVisibleBackButton = true;
                        this.oProgressViewModel.eProgressStatus = cUIEnum.eRescueWizardOperation.BackupResult;
                    }
                    if (oparentWindow != null)
                        oparentWindow.Effect = null;
                });

                BelbeRio.Base.GlobalObjects.AppLogger.LogException("BackupHomeViewModel > TakeDriverBackup", ex);
            }
        }


        /// <summary>
        /// Runs on a worker thread. It builds the driver list from the current check states and
        /// hands it to the scanner's backup routine.
        /// </summary>
        void bgTakeBackup_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                MainScanner oMainScanner = null;
                if (e.Argument != null)
                {
                    // With no argument, oMainScanner stays null and the later call throws. That
                    // exception is caught and logged here.
                    oMainScanner = (MainScanner)e.Argument;
                }

                // Sets the global busy flag; this method does not reset it.
                GlobalObjects.APP_BUSY = true;



                List<BelbeRio.DriverLib.DriverInformation> LsSelectedBkpDrivers = new List<BelbeRio.DriverLib.DriverInformation>();
                if (this.IsRegisteredVersion)
                {
                    // Registered mode keeps only categories that are not false, then items in them
                    // that are true or null. Drivers inside an unchecked category are skipped even
                    // if their own box is set.
                    LsSelectedBkpDrivers.AddRange(this.LsBackUpDrivers.Where(x => x.bIsSelected != false).SelectMany(d => d.Members).Where(d => d.bIsSelected == true || d.bIsSelected == null).Select(x => x.Item));
                }
                else
                {
                    // Otherwise every item that is true or null is taken, whatever its category's
                    // state.
                    LsSelectedBkpDrivers.AddRange(this.LsBackUpDrivers.SelectMany(d => d.Members).Where(d => d.bIsSelected == true || d.bIsSelected == null).Select(x => x.Item));
                }



                // The worker is passed by ref along with the list and a false flag.
                oMainScanner.oDriverScanner.BackupSelectedDrivers(ref this.bgTakeDriverBackup, LsSelectedBkpDrivers, false);

            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("DriverBackup.bgBackup_DoWork()", ex);
            }
        }


        /// <summary>
        /// Closes the progress dialog through its view model and detaches the cancel handler, but
        /// only if both objects were created.
        /// </summary>
        void bgTakeBackup_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.oProgressViewModel != null && this.oProgressDialog != null)
            {
                this.oProgressViewModel.CloseClicked(this.oProgressDialog);
                this.oProgressViewModel.CancelClickEvent -= oProgressViewModel_CancelClickEvent;
            }
        }
        /// <summary>
        /// Cancel only requests a stop, and only while the dialog is still in BackupProgress and
        /// the worker is busy. A click after the result is shown does nothing here.
        /// </summary>
        void oProgressViewModel_CancelClickEvent(object sender, EventArgs e)
        {
            try
            {
                if (this.oProgressViewModel != null)
                {
                    if (this.oProgressViewModel.eProgressStatus == cUIEnum.eRescueWizardOperation.BackupProgress)
                    {
                        if (bgTakeDriverBackup != null && bgTakeDriverBackup.IsBusy)
                        {
                            bgTakeDriverBackup.CancelAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("BackupHomeViewModel > oProgressViewModel_CancelClickEvent", ex);
            }
        }





        #endregion




    }
}
