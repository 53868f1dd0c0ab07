/*
 * Backs a WPF settings window covering general options, driver folders, scan scheduling, network
 * proxy, driver and component ignore lists, system restore points, driver update history and
 * troubleshooting entries. Each tab follows the same cycle: a Load method copies values from the
 * shared GlobalObjects.GENERAL_SETTINGS, the task scheduler wrapper or the main window's driver
 * scanner into bindable properties. The UI edits those properties, and a Save method validates
 * them and writes them back, reporting through cDialogNotifier. Choosing a tab through SelectedTab
 * triggers that tab's Load method. LoadAllSettings fills most tabs at once and must run before the
 * driver options are read, because it sets IsRegisteredVersion. Exceptions are caught and logged
 * inside each handler rather than passed to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using BelbeRio.Base;
using BelbeRio.DBObjects;
using BelbeRio.DriverLib;
using BelbeRio.Settings;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Utils;
using Microsoft.VisualBasic.ApplicationServices;
using Newtonsoft.Json;
using TAFactory.IconPack;
using Window = System.Windows.Window;
using Application = System.Windows.Application;
using TaskScheduler = Microsoft.Win32.TaskScheduler;
using BelbeRio.Utility;
using TALREVIK.ViewModel.FRMS;

namespace TALREVIK.ViewModel.UC.GenSettings
{
    /// <summary>
    /// View model for the settings window. Every public property raises PropertyChanged when set,
    /// so bound controls follow it. Values are only copied back into GlobalObjects.GENERAL_SETTINGS
    /// or the scheduler when the matching Save command runs, so edits made in the window stay local
    /// until then.
    /// </summary>
    public class GeneralSettingsViewModel : cBaseWindowModel
    {
        #region declaration

        /// <summary>
        /// Owner window for the message dialogs shown by this class. It is taken in the constructor
        /// and again at the end of LoadAllSettings, and it is passed to every
        /// cDialogNotifier.ShowDialog call as the owner.
        /// </summary>
        Window oCurrentViewModelView;

        private string _UpdateHistory_Setting;
        public string UpdateHistory_Setting { get => _UpdateHistory_Setting; set { _UpdateHistory_Setting = value; OnPropertyChanged(nameof(UpdateHistory_Setting)); } }

        private string _LoaderDisplayText;
        public string LoaderDisplayText { get => _LoaderDisplayText; set { _LoaderDisplayText = value; OnPropertyChanged(nameof(LoaderDisplayText)); } }

        private bool _IsVisibleLoader;
        public bool IsVisibleLoader { get => _IsVisibleLoader; set { _IsVisibleLoader = value; OnPropertyChanged(nameof(IsVisibleLoader)); } }

        private object _GeneralSettingUserControl;
        public object GeneralSettingUserControl { get => _GeneralSettingUserControl; set { _GeneralSettingUserControl = value; OnPropertyChanged(nameof(GeneralSettingUserControl)); } }

        private GeneralSettings _GenSettings;
        public GeneralSettings GenSettings { get => _GenSettings; set { _GenSettings = value; OnPropertyChanged(nameof(GenSettings)); } }

        private int _SelectedIndex;
        public int SelectedIndex { get => _SelectedIndex; set { _SelectedIndex = value; OnPropertyChanged(nameof(SelectedIndex)); } }

        private bool _IsEnableDisableExclusion;
        public bool IsEnableDisableExclusion { get => _IsEnableDisableExclusion; set { _IsEnableDisableExclusion = value; OnPropertyChanged(nameof(IsEnableDisableExclusion)); } }

        private bool _IsEnableDisableIgnoreList;
        public bool IsEnableDisableIgnoreList { get => _IsEnableDisableIgnoreList; set { _IsEnableDisableIgnoreList = value; OnPropertyChanged(nameof(IsEnableDisableIgnoreList)); } }

        private bool _IsEnabledisableRegistry;
        public bool IsEnabledisableRegistry { get => _IsEnabledisableRegistry; set { _IsEnabledisableRegistry = value; OnPropertyChanged(nameof(IsEnabledisableRegistry)); } }

        private Effect _SettingsBlurEffect;
        public Effect SettingsBlurEffect { get => _SettingsBlurEffect; set { _SettingsBlurEffect = value; OnPropertyChanged(nameof(SettingsBlurEffect)); } }

        private int _SelectedTab;

        /// <summary>
        /// Selecting a tab reloads that tab's data on every set, even when the index does not
        /// change, so unsaved edits on the newly selected tab are replaced by the stored values.
        /// Indexes outside the listed enum cases set the value but load nothing.
        /// </summary>
        public int SelectedTab
        {
            get => _SelectedTab;
            set
            {
                _SelectedTab = value;
                OnPropertyChanged(nameof(SelectedTab));
                switch ((cUIEnum.eSettingTabIndex)SelectedTab)
                {
                    case cUIEnum.eSettingTabIndex.GeneralSetting:
                        LoadGeneralSettings();
                        break;
                    case cUIEnum.eSettingTabIndex.DriverSetting:
                        LoadDriverSettings();
                        break;
                    // The ignore tab shows two lists, so both are rebuilt. Each loader recomputes
                    // IsEnableDisableIgnoreList from both collections, so the flag is correct
                    // whichever loader runs last.
                    case cUIEnum.eSettingTabIndex.IgnoreSetting:
                        LoadIgnoreList();
                        LoadComponentIgnoreList();
                        break;
                    case cUIEnum.eSettingTabIndex.ScheduleSetting:
                        LoadScheduleSettings();
                        break;
                    case cUIEnum.eSettingTabIndex.NetworkSetting:
                        LoadUpdateSettings();
                        break;
                    case cUIEnum.eSettingTabIndex.SysRestorePtSetting:
                        LoadSystemRestorePoints();
                        break;
                }
            }
        }

        private List<Scan_Type_Results> _LsSecurityList;
        public List<Scan_Type_Results> LsSecurityList
        {
            get
            {
                return _LsSecurityList;
            }
            set
            {
                _LsSecurityList = value;
                OnPropertyChanged(nameof(LsSecurityList));
            }
        }

        private object _GeneralSelectedExpander;
        /// <summary>
        /// Tracks which expander in the general group is open. The == test compares object
        /// references, so two separately boxed equal numbers count as different and still raise a
        /// notification.
        /// </summary>
        public object GeneralSelectedExpander
        {
            get => _GeneralSelectedExpander;
            set
            {
                if (_GeneralSelectedExpander == value)
                    return;
                _GeneralSelectedExpander = value;
                OnPropertyChanged(nameof(GeneralSelectedExpander));
            }
        }

        private object _ScanSettSelectedExpander;
        public object ScanSettSelectedExpander
        {
            get => _ScanSettSelectedExpander;
            set
            {
                if (_ScanSettSelectedExpander == value)
                    return;
                _ScanSettSelectedExpander = value;
                OnPropertyChanged(nameof(ScanSettSelectedExpander));
            }
        }
        private object _BackupSelectedExpander;
        public object BackupSelectedExpander
        {
            get => _BackupSelectedExpander;
            set
            {
                if (_BackupSelectedExpander == value)
                    return;
                _BackupSelectedExpander = value;
                OnPropertyChanged(nameof(BackupSelectedExpander));
            }
        }

        private object _ExclusionSelectedExpander;
        public object ExclusionSelectedExpander
        {
            get => _ExclusionSelectedExpander;
            set
            {
                if (_ExclusionSelectedExpander == value)
                    return;
                _ExclusionSelectedExpander = value;
                OnPropertyChanged(nameof(ExclusionSelectedExpander));
            }
        }
        private object _ScheduleSelectedExpander;
        public object ScheduleSelectedExpander
        {
            get => _ScheduleSelectedExpander;
            set
            {
                if (_ScheduleSelectedExpander == value)
                    return;
                _ScheduleSelectedExpander = value;
                OnPropertyChanged(nameof(ScheduleSelectedExpander));
            }
        }
        private object _NetworkSelectedExpander;
        public object NetworkSelectedExpander
        {
            get => _NetworkSelectedExpander;
            set
            {
                if (_NetworkSelectedExpander == value)
                    return;
                _NetworkSelectedExpander = value;
                OnPropertyChanged(nameof(NetworkSelectedExpander));
            }
        }

        #region scheduleSetting Variable
        private string _ScheduleString;
        public string ScheduleString { get => _ScheduleString; set { _ScheduleString = value; OnPropertyChanged(nameof(ScheduleString)); } }

        private bool _IsRadioButtonRunOnce;
        /// <summary>
        /// Choosing Run once passes !value, which disables the day checkboxes and clears them.
        /// Turning it off re-enables them. Date and time fields are left alone because a one-time
        /// trigger still needs them.
        /// </summary>
        public bool IsRadioButtonRunOnce { get => _IsRadioButtonRunOnce; set { _IsRadioButtonRunOnce = value; OnPropertyChanged(nameof(IsRadioButtonRunOnce)); EnableDays(!value); } }

        private bool _IsRadioButtonDaily;
        /// <summary>
        /// Daily behaves like Run once for the day checkboxes: selected means the days are disabled
        /// and unchecked, because a daily trigger repeats every day and ignores weekdays.
        /// </summary>
        public bool IsRadioButtonDaily { get => _IsRadioButtonDaily; set { _IsRadioButtonDaily = value; OnPropertyChanged(nameof(IsRadioButtonDaily)); EnableDays(!value); } }

        private bool _IsRadioButtonWeekly;
        /// <summary>
        /// Weekly is the only mode that passes its value straight through, so selecting it enables
        /// the seven day checkboxes without changing which ones are ticked.
        /// </summary>
        public bool IsRadioButtonWeekly { get => _IsRadioButtonWeekly; set { _IsRadioButtonWeekly = value; OnPropertyChanged(nameof(IsRadioButtonWeekly)); EnableDays(value); } }

        private bool _IsRadioButtonNon;
        /// <summary>
        /// None disables the date, the time and the days together through EnableDateTime.
        /// Deselecting it re-enables all of them.
        /// </summary>
        public bool IsRadioButtonNon { get => _IsRadioButtonNon; set { _IsRadioButtonNon = value; OnPropertyChanged(nameof(IsRadioButtonNon)); EnableDateTime(!value); } }

        private bool _IsRadioButton_SystemIdle;
        /// <summary>
        /// System idle also disables the date, time and day controls when selected. The saved idle
        /// trigger still gets a start boundary built from the date and time values.
        /// </summary>
        public bool IsRadioButton_SystemIdle { get => _IsRadioButton_SystemIdle; set { _IsRadioButton_SystemIdle = value; OnPropertyChanged(nameof(IsRadioButton_SystemIdle)); EnableDateTime(!value); } }

        private bool _IsCheckBoxMonday;
        public bool IsCheckBoxMonday { get => _IsCheckBoxMonday; set { _IsCheckBoxMonday = value; OnPropertyChanged(nameof(IsCheckBoxMonday)); } }

        private bool _IsCheckBoxTuesday;
        public bool IsCheckBoxTuesday { get => _IsCheckBoxTuesday; set { _IsCheckBoxTuesday = value; OnPropertyChanged(nameof(IsCheckBoxTuesday)); } }

        private bool _IsCheckBoxWednesday;
        public bool IsCheckBoxWednesday { get => _IsCheckBoxWednesday; set { _IsCheckBoxWednesday = value; OnPropertyChanged(nameof(IsCheckBoxWednesday)); } }

        private bool _IsCheckBoxThursday;
        public bool IsCheckBoxThursday { get => _IsCheckBoxThursday; set { _IsCheckBoxThursday = value; OnPropertyChanged(nameof(IsCheckBoxThursday)); } }

        private bool _IsCheckBoxFriday;
        public bool IsCheckBoxFriday { get => _IsCheckBoxFriday; set { _IsCheckBoxFriday = value; OnPropertyChanged(nameof(IsCheckBoxFriday)); } }

        private bool _IsCheckBoxSaturday;
        public bool IsCheckBoxSaturday { get => _IsCheckBoxSaturday; set { _IsCheckBoxSaturday = value; OnPropertyChanged(nameof(IsCheckBoxSaturday)); } }

        private bool _IsCheckBoxSunday;
        public bool IsCheckBoxSunday { get => _IsCheckBoxSunday; set { _IsCheckBoxSunday = value; OnPropertyChanged(nameof(IsCheckBoxSunday)); } }

        private bool _IsCheckBoxMondayEnable;
        public bool IsCheckBoxMondayEnable { get => _IsCheckBoxMondayEnable; set { _IsCheckBoxMondayEnable = value; OnPropertyChanged(nameof(IsCheckBoxMondayEnable)); } }

        private bool _IsCheckBoxTuesdayEnable;
        public bool IsCheckBoxTuesdayEnable { get => _IsCheckBoxTuesdayEnable; set { _IsCheckBoxTuesdayEnable = value; OnPropertyChanged(nameof(IsCheckBoxTuesdayEnable)); } }

        private bool _IsCheckBoxWednesdayEnable;
        public bool IsCheckBoxWednesdayEnable { get => _IsCheckBoxWednesdayEnable; set { _IsCheckBoxWednesdayEnable = value; OnPropertyChanged(nameof(IsCheckBoxWednesdayEnable)); } }

        private bool _IsCheckBoxThursdayEnable;
        public bool IsCheckBoxThursdayEnable { get => _IsCheckBoxThursdayEnable; set { _IsCheckBoxThursdayEnable = value; OnPropertyChanged(nameof(IsCheckBoxThursdayEnable)); } }

        private bool _IsCheckBoxFridayEnable;
        public bool IsCheckBoxFridayEnable { get => _IsCheckBoxFridayEnable; set { _IsCheckBoxFridayEnable = value; OnPropertyChanged(nameof(IsCheckBoxFridayEnable)); } }

        private bool _IsCheckBoxSaturdayEnable;
        public bool IsCheckBoxSaturdayEnable { get => _IsCheckBoxSaturdayEnable; set { _IsCheckBoxSaturdayEnable = value; OnPropertyChanged(nameof(IsCheckBoxSaturdayEnable)); } }

        private bool _IsCheckBoxSundayEnable;
        public bool IsCheckBoxSundayEnable { get => _IsCheckBoxSundayEnable; set { _IsCheckBoxSundayEnable = value; OnPropertyChanged(nameof(IsCheckBoxSundayEnable)); } }

        /// <summary>
        /// The properties from here to DateValue hold the schedule form. DateValue and
        /// CurrentDateTime are strings that SaveScheduleSettings parses back into a DateTime
        /// through extension methods.
        /// </summary>
        private string _DateEnable;
        public string DateEnable { get => _DateEnable; set { _DateEnable = value; OnPropertyChanged(nameof(DateEnable)); } }

        private bool _IsDateEnable;
        public bool IsDateEnable { get => _IsDateEnable; set { _IsDateEnable = value; OnPropertyChanged(nameof(IsDateEnable)); } }

        private bool _IsTimeEnable;
        public bool IsTimeEnable { get => _IsTimeEnable; set { _IsTimeEnable = value; OnPropertyChanged(nameof(IsTimeEnable)); } }

        private string _CurrentDateTime;
        public string CurrentDateTime { get => _CurrentDateTime; set { _CurrentDateTime = value; OnPropertyChanged(nameof(CurrentDateTime)); } }

        private string _DateValue;

        public string DateValue
        {
            get => _DateValue;
            set
            {
                _DateValue = value;
                OnPropertyChanged(nameof(DateValue));
            }
        }
        #endregion

        #region Network Variable
        private bool _IsAuthenticationRequired;
        public bool IsAuthenticationRequired { get => _IsAuthenticationRequired; set { _IsAuthenticationRequired = value; OnPropertyChanged(nameof(IsAuthenticationRequired)); } }

        private bool _IsEnableProxySetting;
        public bool IsEnableProxySetting { get => _IsEnableProxySetting; set { _IsEnableProxySetting = value; OnPropertyChanged(nameof(IsEnableProxySetting)); } }

        private bool _IsCheckBoxDetectInternetSetting;
        public bool IsCheckBoxDetectInternetSetting { get => _IsCheckBoxDetectInternetSetting; set { _IsCheckBoxDetectInternetSetting = value; OnPropertyChanged(nameof(IsCheckBoxDetectInternetSetting)); } }

        private bool _IsCheckBoxProxySetting;
        public bool IsCheckBoxProxySetting { get => _IsCheckBoxProxySetting; set { _IsCheckBoxProxySetting = value; OnPropertyChanged(nameof(IsCheckBoxProxySetting)); } }

        private string _Proxy;
        public string Proxy { get => _Proxy; set { _Proxy = value; OnPropertyChanged(nameof(Proxy)); } }

        private string _Port;
        public string Port { get => _Port; set { _Port = value; OnPropertyChanged(nameof(Port)); } }

        private string _UserName;
        public string UserName { get => _UserName; set { _UserName = value; OnPropertyChanged(nameof(UserName)); } }

        private string _Password;
        /// <summary>
        /// While auto-detect is ticked, any incoming password is dropped. The field is blanked
        /// later on the dispatcher at ContextIdle priority, after the binding update that set it
        /// has finished, and the change notification makes the password box show an empty value.
        /// When auto-detect is off, the value is stored normally.
        /// </summary>
        public string Password
        {
            get => _Password;
            set
            {
                if (_IsCheckBoxDetectInternetSetting)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _Password = "";
                        OnPropertyChanged(nameof(Password));
                    }), DispatcherPriority.ContextIdle);
                    return;
                }
                _Password = value;
                OnPropertyChanged(nameof(Password));
            }
        }
        #endregion

        #region  DriverSetting Variable
        private string _DownloadFolderLoc;
        public string DownloadFolderLoc { get => _DownloadFolderLoc; set { _DownloadFolderLoc = value; OnPropertyChanged(nameof(DownloadFolderLoc)); } }

        private string _BackupFolderLoc;
        public string BackupFolderLoc { get => _BackupFolderLoc; set { _BackupFolderLoc = value; OnPropertyChanged(nameof(BackupFolderLoc)); } }

        private bool _IsCheckBoxAutoRestorePtSetting;
        public bool IsCheckBoxAutoRestorePtSetting { get => _IsCheckBoxAutoRestorePtSetting; set { _IsCheckBoxAutoRestorePtSetting = value; OnPropertyChanged(nameof(IsCheckBoxAutoRestorePtSetting)); } }

        private bool _IsAccelerateDownload;
        public bool IsAccelerateDownload { get => _IsAccelerateDownload; set { _IsAccelerateDownload = value; OnPropertyChanged(nameof(IsAccelerateDownload)); } }

        private bool _IsAutoDriverUpdate;
        public bool IsAutoDriverUpdate { get => _IsAutoDriverUpdate; set { _IsAutoDriverUpdate = value; OnPropertyChanged(nameof(IsAutoDriverUpdate)); } }

        private bool _IsCreateFullDrivers;
        public bool IsCreateFullDrivers { get => _IsCreateFullDrivers; set { _IsCreateFullDrivers = value; OnPropertyChanged(nameof(IsCreateFullDrivers)); } }
        #endregion

        #region SimpleBackup/OneClickRestore Variable

        private ObservableCollection<SystemRestoreInfo> _LstSystemRestorPt;
        public ObservableCollection<SystemRestoreInfo> LstSystemRestorPt { get { return _LstSystemRestorPt; } set { _LstSystemRestorPt = value; OnPropertyChanged(nameof(LstSystemRestorPt)); } }

        private SystemRestoreInfo _SelectedExItemRestoreInfo;
        public SystemRestoreInfo SelectedExItemRestoreInfo { get { return _SelectedExItemRestoreInfo; } set { _SelectedExItemRestoreInfo = value; OnPropertyChanged(nameof(SelectedExItemRestoreInfo)); } }

        private bool _IsEnableRemoveRestoreSytemRpt;
        public bool IsEnableRemoveRestoreSytemRpt { get { return _IsEnableRemoveRestoreSytemRpt; } set { _IsEnableRemoveRestoreSytemRpt = value; OnPropertyChanged(nameof(IsEnableRemoveRestoreSytemRpt)); } }

        /// <summary>
        /// The check-all boxes are tri-state. true means every item is checked, null means a mixed
        /// selection (set by the per-item handlers), and false means none or cleared.
        /// </summary>
        private bool? _IsIgnoreListCheckAll = false;
        public bool? IsIgnoreListCheckAll { get { return _IsIgnoreListCheckAll; } set { _IsIgnoreListCheckAll = value; OnPropertyChanged(nameof(IsIgnoreListCheckAll)); } }

        private bool? _IsComponentIgnoreListCheckAll = false;
        public bool? IsComponentIgnoreListCheckAll { get { return _IsComponentIgnoreListCheckAll; } set { _IsComponentIgnoreListCheckAll = value; OnPropertyChanged(nameof(IsComponentIgnoreListCheckAll)); } }

        private object _IgnoreDriverListExpander;
        public object IgnoreDriverListExpander { get => _IgnoreDriverListExpander; set { _IgnoreDriverListExpander = value; OnPropertyChanged(nameof(IgnoreDriverListExpander)); } }

        #endregion

        #endregion

        #region Commands
        /// <summary>
        /// Each command getter builds a new DelegateCommand on every read. Commands given the
        /// CanExecute predicate are enabled according to the CanExecute flag of the base class. The
        /// others are always enabled.
        /// </summary>
        public ICommand SaveGeneralSettingsCommand
        {
            get
            {
                return new DelegateCommand(SaveGeneralSettingsMain, param => this.CanExecute);
            }
        }
        public ICommand RunOnceCommand
        {
            get
            {

                return new DelegateCommand(RunOnce);
            }

        }
        public ICommand DailyCommand
        {
            get
            {

                return new DelegateCommand(Daily);
            }
        }
        public ICommand WeeklyCommand
        {
            get
            {
                return new DelegateCommand(Weekly);

            }
        }
        public ICommand NonCommand
        {
            get
            {

                return new DelegateCommand(Non);
            }
        }

        public ICommand SystemIdleCommand
        {
            get
            {
                return new DelegateCommand(SystemIdle);
            }
        }
        public ICommand SaveUpdateSettingCommand
        {
            get
            {

                return new DelegateCommand(SaveUpdateSetting);
            }
        }
        public ICommand DetectInternetSettingCommand
        {
            get
            {

                return new DelegateCommand(DetectInternetSetting);
            }
        }
        public ICommand ProxySettingCommand
        {
            get
            {

                return new DelegateCommand(ProxySetting);
            }
        }

        public ICommand AuthenticationRequiredCommand
        {
            get
            {

                return new DelegateCommand(AuthenticationRequired);
            }
        }
        public ICommand BrowseCommand
        {
            get
            {
                return new DelegateCommand(BrowseFolder, param => this.CanExecute);
            }
        }

        public ICommand DefaultDriverSettingCommand
        {
            get
            {
                return new DelegateCommand(DefaultDriverSetting);
            }
        }
        public ICommand SaveDriverSettingCommand
        {
            get
            {
                return new DelegateCommand(SaveDriverSetting);
            }
        }
        public ICommand RemoveIgnoreItemCommand
        {
            get
            {
                return new DelegateCommand(RemoveIgnoreItem);
            }
        }
        public ICommand RemoveSystemRestorePtCommand
        {
            get
            {
                return new DelegateCommand(RemoveSystemRestorePt);
            }
        }
        public ICommand RestoreSystemRestorePtCommand
        {
            get
            {
                return new DelegateCommand(RestoreSystemRestorePt);
            }
        }
        public ICommand CheckAllIgnoreListItemsCommand
        {
            get
            {
                return new DelegateCommand(CheckAllIgnoreListItems, param => this.CanExecute);
            }
        }
        public ICommand CheckAllIgnoreComponentListItemsCommand
        {
            get
            {
                return new DelegateCommand(CheckAllIgnoreComponentListItems, param => this.CanExecute);
            }
        }
        public ICommand CheckAllCommand_IgnoreTreeBrowser
        {
            get
            {
                return new DelegateCommand(IgnoreTreeBrowserCheckAll, param => this.CanExecute);
            }
        }
        public ICommand CheckAllCommand_IgnoreCompntTreeItem
        {
            get
            {
                return new DelegateCommand(IgnoreTreeComponentCheckAll, param => this.CanExecute);
            }
        }

        #endregion

        #region commands-Handler

        #region BrowseFolder
        /// <summary>
        /// Lets the user pick an existing folder, rooted at My Computer, with no New Folder button.
        /// The command parameter chooses which location receives the path, and cancelling leaves
        /// both locations unchanged.
        /// </summary>
        private void BrowseFolder(object oCommandParameter)
        {
            FolderBrowserDialog oFolderBrowserDialog = null;
            try
            {
                oFolderBrowserDialog = new FolderBrowserDialog();
                oFolderBrowserDialog.Reset();
                oFolderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                oFolderBrowserDialog.ShowNewFolderButton = false;
                var Result = oFolderBrowserDialog.ShowDialog();
                if (Result == DialogResult.OK)
                {
                    // A parameter of 0 (or null, which Convert.ToInt32 turns into 0) sets the
                    // download folder, and any other number sets the backup folder. For example,
                    // "1" selects the backup folder. A non-numeric parameter throws and is logged,
                    // and no folder is set.
                    if (Convert.ToInt32(oCommandParameter) == 0)
                        DownloadFolderLoc = oFolderBrowserDialog.SelectedPath;
                    else
                        BackupFolderLoc = oFolderBrowserDialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BrowseFolder", ex);
            }
            finally
            {
                oFolderBrowserDialog = null;
            }
        }
        #endregion

        #region SaveGeneralSettings
        /// <summary>
        /// Routes one Save button to the save method of the section named by the command parameter.
        /// The parameter must be a boxed int. A string, such as a plain XAML literal, makes the
        /// method return without saving anything.
        /// </summary>
        private void SaveGeneralSettingsMain(object oCommandParameter)
        {
            if (!(oCommandParameter is int))
                return;
            switch ((cEnumsAll.eGeneralSetting)(int)oCommandParameter)
            {
                case cEnumsAll.eGeneralSetting.GeneralSettings:
                    SaveGeneralSettings(oCommandParameter);
                    break;
                case cEnumsAll.eGeneralSetting.Drivers:
                    SaveDriverSetting(oCommandParameter);
                    break;
                case cEnumsAll.eGeneralSetting.Schedule:
                    SaveScheduleSettings(oCommandParameter);
                    break;
                case cEnumsAll.eGeneralSetting.Network:
                    SaveUpdateSetting(oCommandParameter);
                    break;
            }
        }
        #endregion

        #region schedule settings

        /// <summary>
        /// Reflects the existing scheduled scan in the form. It selects the matching radio button,
        /// restores the weekday ticks for weekly triggers, and fills the date, time and caption.
        /// When no schedule exists, it selects None and shows the not-available caption.
        /// </summary>
        private void LoadScheduleSettings()
        {
            cTaskScheduleSettngs oSchedule = null;
            try
            {
                oSchedule = GlobalObjects.oTaskScheduler.GetScheduleDetails();
                DateTime dtNow = DateTime.Now;
                if (oSchedule != null)
                {
                    switch (oSchedule.oScheduleType)
                    {
                        case TaskScheduler.TaskTriggerType.Daily:
                            dtNow = oSchedule.dailyTrigger.StartBoundary;
                            // Daily(null) is called before the checkboxes are cleared. Its radio
                            // setters run EnableDays(false), so the days end up both unticked and
                            // disabled.
                            Daily(null);
                            IsCheckBoxTuesday = IsCheckBoxWednesday = IsCheckBoxThursday = IsCheckBoxFriday = IsCheckBoxSaturday = IsCheckBoxSunday = IsCheckBoxMonday = false;
                            break;
                        case TaskScheduler.TaskTriggerType.Weekly:
                            {
                                dtNow = oSchedule.weeklyTrigger.StartBoundary;
                                // Weekly(null) enables the day checkboxes first. Each weekday flag
                                // from the stored trigger is then copied into its checkbox. For
                                // example, a mask of Monday|Friday ticks exactly those two.
                                Weekly(null);
                                TaskScheduler.DaysOfTheWeek oDaysofWeek = oSchedule.weeklyTrigger.DaysOfWeek;
                                IsCheckBoxMonday = oDaysofWeek.IsFlagSet(TaskScheduler.DaysOfTheWeek.Monday);
                                IsCheckBoxTuesday = oDaysofWeek.IsFlagSet(TaskScheduler.DaysOfTheWeek.Tuesday);
                                IsCheckBoxWednesday = oDaysofWeek.IsFlagSet(TaskScheduler.DaysOfTheWeek.Wednesday);
                                IsCheckBoxThursday = oDaysofWeek.IsFlagSet(TaskScheduler.DaysOfTheWeek.Thursday);
                                IsCheckBoxFriday = oDaysofWeek.IsFlagSet(TaskScheduler.DaysOfTheWeek.Friday);
                                IsCheckBoxSaturday = oDaysofWeek.IsFlagSet(TaskScheduler.DaysOfTheWeek.Saturday);
                                IsCheckBoxSunday = oDaysofWeek.IsFlagSet(TaskScheduler.DaysOfTheWeek.Sunday);
                            }
                            break;
                        case TaskScheduler.TaskTriggerType.Time:
                            dtNow = oSchedule.timeTrigger.StartBoundary;
                            RunOnce(null);
                            IsCheckBoxTuesday = IsCheckBoxWednesday = IsCheckBoxThursday = IsCheckBoxFriday = IsCheckBoxSaturday = IsCheckBoxSunday = IsCheckBoxMonday = false;
                            break;
                        // Idle schedules keep dtNow at the current time, so the date field shows
                        // today rather than a stored start boundary.
                        case TaskScheduler.TaskTriggerType.Idle:
                            SystemIdle(null);
                            break;
                        default:
                            break;
                    }
                    CurrentDateTime = DateTime.Now.GetDateTimeToString();
                    ScheduleString = GetScheduleCaption(oSchedule);
                }
                else
                {
                    Non(null);
                    ScheduleString = string.Format(StringLoader.GetString("TabSchedule"), StringLoader.GetString("Global_Na"));
                }
                // dtNow is the trigger's start boundary for daily, weekly and one-time schedules,
                // and the current moment otherwise. It is formatted into the date string that
                // SaveScheduleSettings parses again.
                DateValue = dtNow.GetDateTimeToFormateString();
                CurrentDateTime = DateTime.Now.GetDateTimeToString();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadScheduleSettings", ex);
            }
            finally
            {
                oSchedule = null;
            }
        }
        /// <summary>
        /// Builds a task from the selected mode and registers it through the scheduler wrapper.
        /// When None is selected, it deletes the existing schedule instead. Invalid input shows a
        /// dialog and returns without changing the stored schedule.
        /// </summary>
        private void SaveScheduleSettings(object oCommandParameter)
        {
            cTaskScheduleSettngs Settings = null;
            try
            {
                // Every scheduled task runs this executable with the scheduled-scan arguments.
                // Only the trigger differs between the modes.
                Settings = new cTaskScheduleSettngs { FileName = GlobalObjects.GetExecutablePath(), Args = GlobalObjects.GetScheduleScanUICommand() };
                var DateChoosed = DateValue.GetStringToDateTimeFormateString();
                var dtTime = CurrentDateTime.GetStringToDateTime();
                bool bSchRuning = false;
                // The start boundary takes the date part from DateValue and the time of day from
                // CurrentDateTime. For example, a chosen date of tomorrow with a time of 09:30:00
                // gives tomorrow at 09:30:00.
                var oStartBoundary = new DateTime(DateChoosed.Year, DateChoosed.Month, DateChoosed.Day, dtTime.Hour, dtTime.Minute, dtTime.Second);
                // TimeSpan.Days truncates toward zero, so this rejects only starts at least one
                // full day in the past. A start two hours ago gives Days == 0 and passes here. For
                // Run once, the stricter 30-second test below still catches it.
                if (oStartBoundary.Subtract(DateTime.Now).Days < 0 && !IsRadioButtonNon)
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ScheduleSched_IncorrectDate"), MessageDialogType.OK, oCurrentViewModelView);
                    return;
                }
                if (IsRadioButtonDaily)
                {
                    Settings.oScheduleType = TaskScheduler.TaskTriggerType.Daily;
                    // Runs every day (DaysInterval 1) from the combined start boundary. The
                    // trigger's ToString text is kept as the next-run description.
                    Settings.dailyTrigger = new TaskScheduler.DailyTrigger(1) { DaysInterval = 1, StartBoundary = oStartBoundary };
                    Settings.NextTaskRunDetails = Settings.dailyTrigger.ToString();
                    bSchRuning = true;
                }
                else if (IsRadioButtonRunOnce)
                {
                    // One-time triggers allow 30 seconds of slack for the time spent filling the
                    // form. A start 10 seconds ago is accepted, and one 40 seconds ago is
                    // rejected.
                    if (oStartBoundary < DateTime.Now.AddSeconds(-30))
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ScheduleSched_IncorrectDate"), MessageDialogType.OK, oCurrentViewModelView);
                        return;
                    }
                    Settings.oScheduleType = TaskScheduler.TaskTriggerType.Time;
                    Settings.timeTrigger = new TaskScheduler.TimeTrigger { Enabled = true, StartBoundary = oStartBoundary };
                    Settings.NextTaskRunDetails = Settings.timeTrigger.ToString();
                    bSchRuning = true;
                }
                else if (IsRadioButton_SystemIdle)
                {
                    Settings.oScheduleType = TaskScheduler.TaskTriggerType.Idle;
                    Settings.idleTrigger = new TaskScheduler.IdleTrigger { Enabled = true, StartBoundary = oStartBoundary };
                    Settings.NextTaskRunDetails = Settings.idleTrigger.ToString();
                    bSchRuning = true;
                }
                else if (IsRadioButtonWeekly)
                {
                    // Builds the weekday mask with the TaskScheduler DaysOfTheWeek bit values:
                    // Sunday 1, Monday 2, doubling up to Saturday 64. For example, Monday plus
                    // Wednesday gives 2|8 = 10. A mask of 0 means no day is ticked and is refused.
                    int wCheckedItems = 0;
                    if (IsCheckBoxMonday)
                        wCheckedItems = wCheckedItems | 2;
                    if (IsCheckBoxTuesday)
                        wCheckedItems = wCheckedItems | 4;
                    if (IsCheckBoxWednesday)
                        wCheckedItems = wCheckedItems | 8;
                    if (IsCheckBoxThursday)
                        wCheckedItems = wCheckedItems | 16;
                    if (IsCheckBoxFriday)
                        wCheckedItems = wCheckedItems | 32;
                    if (IsCheckBoxSaturday)
                        wCheckedItems = wCheckedItems | 64;
                    if (IsCheckBoxSunday)
                        wCheckedItems = wCheckedItems | 1;
                    if (wCheckedItems == 0)
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ScheduleSched_DayOfWeekMandatory"), MessageDialogType.OK, oCurrentViewModelView);
                        return;
                    }
                    Settings.oScheduleType = TaskScheduler.TaskTriggerType.Weekly;
                    // The constructor arguments are replaced by the initializer, so only the
                    // computed DaysOfWeek mask and the start boundary are used. The weekly
                    // interval stays at 1.
                    Settings.weeklyTrigger = new TaskScheduler.WeeklyTrigger(TaskScheduler.DaysOfTheWeek.Sunday, 1) { DaysOfWeek = (TaskScheduler.DaysOfTheWeek)wCheckedItems, StartBoundary = oStartBoundary };
                    Settings.NextTaskRunDetails = Settings.weeklyTrigger.ToString();
                    bSchRuning = true;
                }
                else if (IsRadioButtonNon || IsRadioButton_SystemIdle)
                    ScheduleString = StringLoader.GetString("Global_Na");
                else
                    bSchRuning = false;
                if (bSchRuning)
                {
                    // When SetSchedule returns false, nothing is shown and the caption keeps its
                    // previous text.
                    var Result = GlobalObjects.oTaskScheduler.SetSchedule(Settings);
                    if (Result)
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ScheduleSettingSaved"), MessageDialogType.OK, oCurrentViewModelView);
                        ScheduleString = GetScheduleCaption(Settings);
                    }
                }
                else
                {
                    // The None path removes the named scheduled-scan task and reports that
                    // scheduling is off. This runs even if no task existed.
                    GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetScheduleName());
                    ScheduleString = StringLoader.GetString("Global_Na");
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("SchedulingTurnedOff"), MessageDialogType.OK, oCurrentViewModelView);
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("SaveScheduleSettings", e);
            }
            finally
            {
                Settings = null;
            }

        }
        /// <summary>
        /// Builds the human-readable caption for a schedule. One-time triggers show the full date
        /// and time in the current culture's long pattern. Daily and idle triggers show only the
        /// short time. Weekly triggers use their own template that includes the localized days.
        /// Other trigger types, or a failure, give the not-available text.
        /// </summary>
        private string GetScheduleCaption(cTaskScheduleSettngs oSettings)
        {
            string sschString = StringLoader.GetString("Global_Na");
            try
            {
                switch (oSettings.oScheduleType)
                {
                    case TaskScheduler.TaskTriggerType.Daily:
                        sschString = string.Format(StringLoader.GetString("ScheduleStringTemplate"), StringLoader.GetString("ScheduleStringDaily"), oSettings.dailyTrigger.StartBoundary.ToShortTimeString(), StringLoader.GetString("ScheduleEnabledString"));
                        break;
                    case TaskScheduler.TaskTriggerType.Time:
                        var strDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;
                        sschString = string.Format(StringLoader.GetString("ScheduleStringTemplate"), StringLoader.GetString("ScheduleStringOnce"), oSettings.timeTrigger.StartBoundary.ToString(strDateFormat), StringLoader.GetString("ScheduleEnabledString"));
                        break;
                    case TaskScheduler.TaskTriggerType.Weekly:
                        string econdays = string.Empty;
                        econdays = GetWeekDaysLocalString(oSettings.weeklyTrigger.DaysOfWeek);
                        sschString = string.Format(StringLoader.GetString("ScheduleStringOnceWeekly"), StringLoader.GetString("ScheduleWeekly"), oSettings.weeklyTrigger.StartBoundary.ToShortTimeString(), econdays, StringLoader.GetString("ScheduleEnabledString"));
                        break;
                    case TaskScheduler.TaskTriggerType.Idle:
                        sschString = string.Format(StringLoader.GetString("ScheduleStringTemplate"), StringLoader.GetString("ScheduleStringOnceIdle"), oSettings.idleTrigger.StartBoundary.ToShortTimeString(), StringLoader.GetString("ScheduleEnabledString"));
                        break;
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, e);
            }
            return sschString;
        }
        /// <summary>
        /// Turns a weekday mask into localized day names joined by " , ". For example,
        /// Monday|Wednesday has the enum text "Monday, Wednesday", which is split, parsed back one
        /// name at a time and mapped through StringLoader. All seven days use the ScheduleEvery
        /// template instead. If parsing fails, the raw enum text is returned.
        /// </summary>
        public string GetWeekDaysLocalString(TaskScheduler.DaysOfTheWeek oDaysofWeek)
        {
            string sLocalizedFormat = oDaysofWeek.ToString();
            try
            {
                if (oDaysofWeek == TaskScheduler.DaysOfTheWeek.AllDays)
                {
                    sLocalizedFormat = string.Format(StringLoader.GetString("ScheduleEvery"), StringLoader.GetString("Monday"), StringLoader.GetString("Tuesday"), StringLoader.GetString("Wednesday"), StringLoader.GetString("Thursday"), StringLoader.GetString("Friday"), StringLoader.GetString("Saturday"), StringLoader.GetString("Sunday"));
                }
                else
                {
                    var arrLocalizedDays = new List<string>();
                    // All() with a lambda that always returns true is used to visit every piece of
                    // the split text. Its boolean result is ignored.
                    sLocalizedFormat.Split(',').All(x =>
                    {
                        switch ((TaskScheduler.DaysOfTheWeek)Enum.Parse(typeof(TaskScheduler.DaysOfTheWeek), x))
                        {
                            case TaskScheduler.DaysOfTheWeek.Friday:
                                arrLocalizedDays.Add(StringLoader.GetString("Friday"));
                                break;
                            case TaskScheduler.DaysOfTheWeek.Monday:
                                arrLocalizedDays.Add(StringLoader.GetString("Monday"));
                                break;
                            case TaskScheduler.DaysOfTheWeek.Saturday:
                                arrLocalizedDays.Add(StringLoader.GetString("Saturday"));
                                break;
                            case TaskScheduler.DaysOfTheWeek.Sunday:
                                arrLocalizedDays.Add(StringLoader.GetString("Sunday"));
                                break;
                            case TaskScheduler.DaysOfTheWeek.Thursday:
                                arrLocalizedDays.Add(StringLoader.GetString("Thursday"));
                                break;
                            case TaskScheduler.DaysOfTheWeek.Tuesday:
                                arrLocalizedDays.Add(StringLoader.GetString("Tuesday"));
                                break;
                            case TaskScheduler.DaysOfTheWeek.Wednesday:
                                arrLocalizedDays.Add(StringLoader.GetString("Wednesday"));
                                break;
                        }
                        return true;
                    });
                    if (arrLocalizedDays.Count > 0)
                        sLocalizedFormat = string.Join(" , ", arrLocalizedDays.ToArray());
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, e);
            }
            return sLocalizedFormat;
        }
        /// <summary>
        /// Disabling also unticks every day, so a mode that ignores weekdays never keeps hidden
        /// ticks that could be saved later. Enabling leaves the current ticks as they are.
        /// </summary>
        private void EnableDays(bool bIsEnable)
        {
            if (!bIsEnable)
            {
                IsCheckBoxSaturday = IsCheckBoxSunday = IsCheckBoxFriday = IsCheckBoxThursday = IsCheckBoxWednesday = IsCheckBoxTuesday = IsCheckBoxMonday = bIsEnable;
            }
            IsCheckBoxSaturdayEnable = IsCheckBoxSundayEnable = IsCheckBoxFridayEnable = IsCheckBoxThursdayEnable = IsCheckBoxWednesdayEnable = IsCheckBoxTuesdayEnable = IsCheckBoxMondayEnable = bIsEnable;
        }
        /// <summary>
        /// Used by None and System idle. These modes need neither a weekday nor an editable date or
        /// time, so all three groups switch together.
        /// </summary>
        private void EnableDateTime(bool bIsEnable)
        {
            EnableDays(bIsEnable);
            IsDateEnable = IsTimeEnable = bIsEnable;
        }
        /// <summary>
        /// Each mode handler clears the other four radios and then sets its own. The chained
        /// assignments run right to left, and every setter calls EnableDays or EnableDateTime. The
        /// final assignment of the selected radio runs last, so it decides the resulting enabled
        /// state. For example, Run once ends with the days disabled while the date and time stay
        /// enabled.
        /// </summary>
        private void RunOnce(object oCommandParameter)
        {
            try
            {
                IsRadioButtonWeekly = IsRadioButtonNon = IsRadioButtonDaily = IsRadioButton_SystemIdle = false;
                IsRadioButtonRunOnce = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RunOnce", ex);
            }
        }
        private void Daily(object oCommandParameter)
        {
            try
            {
                IsRadioButtonRunOnce = IsRadioButtonWeekly = IsRadioButtonNon = IsRadioButton_SystemIdle = false;
                IsRadioButtonDaily = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Daily", ex);
            }
        }
        /// <summary>
        /// Weekly is set last, so its setter's EnableDays(true) leaves the day checkboxes enabled,
        /// overriding the disabling done while the other radios were cleared.
        /// </summary>
        private void Weekly(object oCommandParameter)
        {
            try
            {
                IsRadioButtonRunOnce = IsRadioButtonDaily = IsRadioButtonNon = IsRadioButton_SystemIdle = false;
                IsRadioButtonWeekly = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Weekly", ex);
            }
        }
        private void Non(object oCommandParameter)
        {
            try
            {
                IsRadioButtonRunOnce = IsRadioButtonDaily = IsRadioButtonWeekly = IsRadioButton_SystemIdle = false;
                IsRadioButtonNon = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Non", ex);
            }
        }


        /// <summary>
        /// Selecting idle ends with EnableDateTime(false), which disables the date, the time and
        /// the days and clears the day ticks.
        /// </summary>
        public void SystemIdle(object oCommandParameter)
        {
            try
            {
                IsRadioButtonRunOnce = IsRadioButtonDaily = IsRadioButtonWeekly = IsRadioButtonNon = false;
                IsRadioButton_SystemIdle = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SystemIdle", ex);
            }
        }
        #endregion schedule settings

        #region general settings

        /// <summary>
        /// Copies the edited general options into the shared settings and updates the logon and
        /// skip-UAC scheduled tasks to match. The settings are then persisted. If the language
        /// changed, the user chooses between restarting now or keeping the old language.
        /// </summary>
        private void SaveGeneralSettings(object oCommandParameter)
        {
            try
            {
                LanguageSettings previous_selected_Language = null;
                bool is_language_changed = false;
                GlobalObjects.GENERAL_SETTINGS.AutoScan = GenSettings.AutoScan;
                GlobalObjects.GENERAL_SETTINGS.AutoLaunch = GenSettings.AutoLaunch;
                GlobalObjects.GENERAL_SETTINGS.CloseOnExist = GenSettings.CloseOnExist;
                GlobalObjects.GENERAL_SETTINGS.PlaySound = GenSettings.PlaySound;
                GlobalObjects.GENERAL_SETTINGS.TurnOffNotification = GenSettings.TurnOffNotification;
                GlobalObjects.GENERAL_SETTINGS.SkipUAC = GenSettings.SkipUAC;
                // Languages are compared by eLangId. When they differ, the old entry is looked up
                // before LangID is overwritten so it can be restored if the user declines. First()
                // throws when no entry matches, and the outer catch logs it before anything is
                // persisted.
                if (GenSettings.CurrentLanguage.eLangId != GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId)
                {
                    is_language_changed = true;
                    previous_selected_Language = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.First(x => (int)x.eLangId == GlobalObjects.GENERAL_SETTINGS.LangID);
                    GlobalObjects.GENERAL_SETTINGS.LangID = (int)GenSettings.CurrentLanguage.eLangId;
                    GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.First(x => (int)x.eLangId == GlobalObjects.GENERAL_SETTINGS.LangID);
                }
                // Auto-launch is kept in sync with a logon-triggered task that starts the
                // executable with the logon arguments. Turning the option off deletes that task.
                if (GlobalObjects.GENERAL_SETTINGS.AutoLaunch)
                { GlobalObjects.oTaskScheduler.SetSchedule(new cTaskScheduleSettngs { FileName = GlobalObjects.GetExecutablePath(), Args = GlobalObjects.GetScheduleLogonUICommand(), oScheduleType = TaskScheduler.TaskTriggerType.Logon }); }
                else
                { GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleName(), true); }
                // Skip UAC is represented by a separately named task that is registered with a
                // disabled time trigger two seconds ahead. Turning the option off deletes that
                // task.
                if (GlobalObjects.GENERAL_SETTINGS.SkipUAC)
                    GlobalObjects.oTaskScheduler.SetSchedule(new cTaskScheduleSettngs
                    {
                        FileName = GlobalObjects.GetExecutablePath(),
                        oScheduleType = TaskScheduler.TaskTriggerType.Time,
                        timeTrigger = new TaskScheduler.TimeTrigger
                        {
                            Enabled = false,
                            StartBoundary = DateTime.Now.AddSeconds(2),
                        },
                        ScheduleName = GlobalObjects.GetLogonScheduleSkipUAC()
                    }, true);
                else
                    GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleSkipUAC(), true);
                // The scheduled tasks above are already updated before this prompt, so declining
                // the restart does not undo them.
                if (is_language_changed)
                {
                    var oResult = cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ChangeStyleManifestInfo"), MessageDialogType.YesNo, cWindowsUtils.GetCorresponingWindow(this));
                    if (MessageDialogResult.Yes == oResult)
                    {
                        try
                        {
                            GlobalObjects.GENERAL_SETTINGS.SetGeneralSettings();
                            // Before relaunching, the settings are saved and a restart flag is
                            // written to the registry as a DWORD of 1. A new process is started
                            // with "-auxRestarting", and the current process is then killed, so no
                            // code after this line runs.
                            GlobalObjects.SetCommonRegValue(cConstants.STR_RESTART_APP, 1, Microsoft.Win32.RegistryValueKind.DWord);
                            Process.Start(Application.ResourceAssembly.Location, "-auxRestarting");
                            Process.GetCurrentProcess().Kill();
                        }
                        catch (Exception exc)
                        {
                            GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, exc);
                        }
                    }
                    else
                    {
                        try
                        {
                            // Declining reverts only the language fields. The other options copied
                            // above are still persisted, and GenSettings is rebuilt so the window
                            // shows the restored language.
                            GlobalObjects.GENERAL_SETTINGS.LangID = (int)previous_selected_Language.eLangId;
                            GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = previous_selected_Language;
                            GlobalObjects.GENERAL_SETTINGS.SetGeneralSettings();
                            ReloadLoadGeneralSettings();
                        }
                        catch (Exception exc)
                        {
                            GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, exc);
                        }
                    }
                }
                else
                {
                    GlobalObjects.GENERAL_SETTINGS.SetGeneralSettings();
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("Generalsettings_Savedsuccessfully"), MessageDialogType.OK, oCurrentViewModelView);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SaveGeneralSettings", ex);
            }
        }

        #endregion

        #region UserAccounts setting
        /// <summary>
        /// Runs from the authentication checkbox. When the flag reads false, the user name and
        /// password are cleared so credentials are not kept for a proxy that no longer needs them.
        /// </summary>
        private void AuthenticationRequired(object obj)
        {
            try
            {
                if (IsAuthenticationRequired == false)
                    this.UserName = this.Password = string.Empty;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("AuthenticationRequired", ex);
            }
        }
        #endregion
        #region Network setting

        /// <summary>
        /// Fills the network tab from the stored update settings. Proxy address, port and
        /// credentials are loaded only when a proxy is in use. Auto-detect is set before Password,
        /// so when it is on, the loaded password is blanked by the Password setter.
        /// </summary>
        private void LoadUpdateSettings()
        {
            try
            {
                IsCheckBoxDetectInternetSetting = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.AutoDetectIESettings;
                IsCheckBoxProxySetting = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseProxy;
                if (IsCheckBoxProxySetting)
                {
                    Proxy = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.IPAddress;
                    Port = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Port.ToString();
                    UserName = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UserName;
                    Password = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Passoword;
                }
                IsAuthenticationRequired = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseAuthenication;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadUpdateSettings", ex);
            }
        }
        /// <summary>
        /// Copies the network choices into the shared update settings and validates the proxy
        /// fields when a manual proxy is chosen. It then persists the settings. Every failure path
        /// shows a message and calls GetUpdateSettings before returning.
        /// </summary>
        private void SaveUpdateSetting(object oCommandParameter)
        {
            try
            {
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.AutoUpdate = IsCheckBoxDetectInternetSetting;
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.AutoDetectIESettings = IsCheckBoxDetectInternetSetting;
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseProxy = IsCheckBoxProxySetting;
                // The stored retry count is the UI value plus 3. For example, a retry setting of 2
                // is saved as 5.
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.m_FailedRetry = this.GenSettings.iRetryDwnload + 3;
                GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseAuthenication = IsAuthenticationRequired;
                if (IsCheckBoxProxySetting)
                {
                    if (string.IsNullOrEmpty(Proxy) || string.IsNullOrEmpty(Port))
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("IPAndPortMandatory"), MessageDialogType.OK, oCurrentViewModelView);
                        GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                        return;
                    }
                    int Port_Val = 0;
                    // A port that does not parse leaves Port_Val at 0, and a parsed value of 0 or
                    // less is also refused. For example, "8080" is accepted, while "abc" and "-1"
                    // show the port error.
                    if (Int32.TryParse(Port.Trim(), out Port_Val))
                    {
                        GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Port = Port_Val;
                    }
                    if (Port_Val > 0)
                    {
                        GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Port = Port_Val;
                    }
                    else
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("PortError"), MessageDialogType.OK, oCurrentViewModelView);
                        GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                        return;
                    }
                    IPAddress ipAddress = null;
                    if (IsValidIP(Proxy))
                    {
                        if (!IPAddress.TryParse(Proxy, out ipAddress) && Uri.CheckHostName(Proxy) != UriHostNameType.Dns)
                        {
                            cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ProxyURLFormatError"), MessageDialogType.OK, oCurrentViewModelView);
                            GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                            return;
                        }
                    }
                    else
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ProxyURLFormatError"), MessageDialogType.OK, oCurrentViewModelView);
                        GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                        return;
                    }
                    if (this.IsAuthenticationRequired)
                    {
                        // Credentials are trimmed before the test, so a user name or password made
                        // only of spaces counts as missing. Null values are treated as empty.
                        if (string.IsNullOrEmpty((UserName ?? "").Trim()) || string.IsNullOrEmpty((Password ?? "").Trim()))
                        {
                            cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("UserAcntRequired"), MessageDialogType.OK, oCurrentViewModelView);
                            GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                            return;
                        }
                    }
                    // The proxy address, port and credentials are written only after every check
                    // has passed. The untrimmed user name and password are stored.
                    GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.IPAddress = Proxy;
                    GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Port = Port_Val;
                    GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UserName = UserName;
                    GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Passoword = Password;
                }
                if(GlobalObjects.GENERAL_SETTINGS.SetUpdateSettings(GlobalObjects.GENERAL_SETTINGS.oUpdateSettings))
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("NetworkSettingSave"), MessageDialogType.OK, oCurrentViewModelView);
                else
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("NetworkSettingSaveSettingsError"), MessageDialogType.OK, oCurrentViewModelView);
                    GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SaveUpdateSetting", ex);
            }
        }
        /// <summary>
        /// validate IP address
        /// </summary>
        /// <param name="sIpAddress"></param>
        /// <returns></returns>
        private bool IsValidIP(string sIpAddress)
        {
            bool isValid = false;
            try
            {
                String pattern = @"^([01]?[0-9]?[0-9]|2[0-4][0-9]|25[0-5])\.([01]?[0-9]?[0-9]|2[0-4][0-9]|25[0-5])\.([01]?[0-9]?[0-9]|2[0-4][0-9]|25[0-5])\.([01]?[0-9]?[0-9]|2[0-4][0-9]|25[0-5])$" + @"|^((([a-z]|[A-Z]|[0-9]|[a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9]|[a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9]|([a-z]|[A-Z]|[0-9]|[a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9])*([a-z]|[A-Z]|[0-9]|[a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9]))\.)+(([a-z]|[A-Z]|[a-z]|[A-Z][a-z]|[A-Z]|[a-z]|[A-Z])([a-z]|[A-Z]|[a-z]|[A-Z][a-z]|[A-Z]|[a-z]|[A-Z])*([a-z]|[A-Z]|[a-z]|[A-Z][a-z]|[A-Z]|[a-z]|[A-Z]))(\.(([a-z]|[A-Z]|[a-z]|[A-Z][a-z]|[A-Z]|[a-z]|[A-Z])([a-z]|[A-Z]|[a-z]|[A-Z][a-z]|[A-Z]|[a-z]|[A-Z])*([a-z]|[A-Z]|[a-z]|[A-Z][a-z]|[A-Z]|[a-z]|[A-Z])))*)$" + "|^(([a-z]|[A-Z]|[0-9]|[a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9]|[a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9]|([a-z]|[A-Z]|[0-9]|[a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9])*([a-z]|[A-Z]|[0-9]|[a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9][a-z]|[A-Z]|[0-9])).)+(([a-z]|[A-Z]|[a-z]|[A-Z][a-z]|[A-Z]|[a-z]|[A-Z])([a-z]|[A-Z]|[a-z]|[A-Z][a-z]|[A-Z]|[a-z]|[A-Z])*([a-z]|[A-Z]|[a-z]|[A-Z][a-z]|[A-Z]|[a-z]|[A-Z]))$";
                Regex check = new Regex(pattern, RegexOptions.None, TimeSpan.FromSeconds(1));
                if (string.IsNullOrEmpty(sIpAddress))
                    isValid = false;
                else
                {
                    isValid = check.IsMatch(sIpAddress, 0);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("IsValidIP", ex);
            }
            return isValid;
        }
        #endregion

        #region DetectInternetSetting
        /// <summary>
        /// Switches to automatic proxy detection. The address, port and credentials are cleared
        /// first, while the detect flag may still be false, so the Password setter stores the empty
        /// string directly. Manual proxy and authentication are then turned off.
        /// </summary>
        private void DetectInternetSetting(object oCommandParameter)
        {
            try
            {
                Proxy = Port = this.UserName = this.Password = string.Empty;
                IsEnableProxySetting = false;
                IsCheckBoxDetectInternetSetting = true;
                IsCheckBoxProxySetting = false;
                this.IsAuthenticationRequired = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DetectInternetSetting", ex);
            }
        }

        #endregion DetectInternetSetting

        #region ProxySetting
        /// <summary>
        /// Switches to a manual proxy and re-enables its fields. The stored address, port,
        /// credentials and retry count are brought back only when the saved settings already use a
        /// proxy. Otherwise the fields keep their current, possibly cleared, values.
        /// </summary>
        private void ProxySetting(object oCommandParameter)
        {
            try
            {
                IsCheckBoxDetectInternetSetting = false;
                IsEnableProxySetting = true;
                IsCheckBoxProxySetting = true;
                if (GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UseProxy)
                {
                    Proxy = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.IPAddress;
                    Port = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Port.ToString();
                    UserName = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.UserName;
                    Password = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.Passoword;
                    GenSettings.iRetryDwnload = GlobalObjects.GENERAL_SETTINGS.oUpdateSettings.m_FailedRetry;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ProxySetting", ex);
            }
        }
        #endregion ProxySetting

        #region SaveDriverSetting
        /// <summary>
        /// Folder locations and the auto restore point option are always loaded. The three licensed
        /// driver options are read only for registered copies, so for other copies they keep
        /// whatever values the properties already hold.
        /// </summary>
        private void LoadDriverSettings()
        {
            try
            {
                DownloadFolderLoc = GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder;
                BackupFolderLoc = GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder;
                IsCheckBoxAutoRestorePtSetting = GlobalObjects.GENERAL_SETTINGS.AutoRestorePoint;
                if (IsRegisteredVersion)
                {
                    IsAccelerateDownload = GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.AccelerateDownload;
                    IsAutoDriverUpdate = GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.AutoDriverUpdate;
                    IsCreateFullDrivers = GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.CreateFullDrivers;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadDriverSettings", ex);
            }
        }
        /// <summary>
        /// Writes the driver tab back with the same licensing gate as LoadDriverSettings, so an
        /// unregistered copy never changes the stored licensed options. Both SetDriverSettings
        /// overloads are then called, and a success message is shown.
        /// </summary>
        private void SaveDriverSetting(object oCommandParameter)
        {
            try
            {
                GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder = DownloadFolderLoc;
                GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder = BackupFolderLoc;
                GlobalObjects.GENERAL_SETTINGS.AutoRestorePoint = IsCheckBoxAutoRestorePtSetting;
                if (IsRegisteredVersion)
                {
                    GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.AccelerateDownload = IsAccelerateDownload;
                    GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.AutoDriverUpdate = IsAutoDriverUpdate;
                    GlobalObjects.GENERAL_SETTINGS.ocDriverSetting.CreateFullDrivers = IsCreateFullDrivers;
                }
                GlobalObjects.GENERAL_SETTINGS.SetDriverSettings();
                GlobalObjects.GENERAL_SETTINGS.SetDriverSettings(GlobalObjects.GENERAL_SETTINGS.ocDriverSetting);
                cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("Generalsettings_Savedsuccessfully"), MessageDialogType.OK, oCurrentViewModelView);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadDriverSettings", ex);
            }
        }

        /// <summary>
        /// Resets only the form, to the default folders and options. Nothing is persisted until
        /// SaveDriverSetting runs. Unregistered copies get the licensed options set to false.
        /// </summary>
        private void DefaultDriverSetting(object oCommandParameter)
        {
            try
            {
                DownloadFolderLoc = GlobalObjects.GetDriverDownloadFolderDir();
                BackupFolderLoc = GlobalObjects.GetDriverBackupStoreDir();
                IsCheckBoxAutoRestorePtSetting = true;
                if (IsRegisteredVersion)
                {
                    IsAccelerateDownload = IsAutoDriverUpdate = IsCreateFullDrivers = true;
                }
                else
                    IsAccelerateDownload = IsAutoDriverUpdate = IsCreateFullDrivers = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadDriverSettings", ex);
            }
        }

        #endregion

        #region Restore/Remove System Restore points
        /// <summary>
        /// Deletes the selected restore point after confirmation and reloads the list. With no
        /// selection, a prompt is shown. An empty list skips both the confirmation and the delete.
        /// </summary>
        private void RemoveSystemRestorePt(object sender)
        {
            try
            {
                if (SelectedExItemRestoreInfo == null)
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("Driverrollback_Click_PleaseSelectRestorePoint"), MessageDialogType.OK, oCurrentViewModelView);
                    return;
                }
                if (LstSystemRestorPt.Count > 0)
                {
                    var oDialogResult = cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ConfirmDelete"), MessageDialogType.YesNo, oCurrentViewModelView);
                    if (oDialogResult == MessageDialogResult.Yes)
                    {
                        // The restore point's sequence number is cast to int for the native
                        // removal call.
                        NativeWin32Calls.SRRemoveRestorePoint((int)SelectedExItemRestoreInfo.SequenceNumber);
                        LoadSystemRestorePoints();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(RemoveSystemRestorePt), ex);
            }
        }

        /// <summary>
        /// Starts a system restore to the selected point after confirmation. A sequence number of 0
        /// is refused in the same way as no selection.
        /// </summary>
        private void RestoreSystemRestorePt(object sender)
        {
            try
            {
                if (SelectedExItemRestoreInfo == null)
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("Driverrollback_Click_PleaseSelectRestorePoint"), MessageDialogType.OK, oCurrentViewModelView);
                    return;
                }
                if (LstSystemRestorPt.Count > 0)
                {
                    if (SelectedExItemRestoreInfo.SequenceNumber == 0)
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("Driverrollback_Click_PleaseSelectRestorePoint"), MessageDialogType.OK, oCurrentViewModelView);
                        return;
                    }
                    var oDialogResult = cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("ConfirmRestore"), MessageDialogType.YesNo, oCurrentViewModelView);
                    if (oDialogResult == MessageDialogResult.Yes)
                    {
                        var restoreResult = SysRestore.Restore(SelectedExItemRestoreInfo.SequenceNumber);
                        // A nonzero result from SysRestore.Restore is treated as a started restore
                        // and reported. A result of 0 shows nothing.
                        if (restoreResult != 0)
                        {
                            cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("RestoreInitiated"), MessageDialogType.OK, oCurrentViewModelView);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(RestoreSystemRestorePt), ex);
            }
        }


        private void LoadSystemRestorePoints()
        {
            try
            {
                // Only restore points whose description contains the product name are listed.
                // Contains is case-sensitive, so a description using different letter case is left
                // out.
                LstSystemRestorPt = new ObservableCollection<SystemRestoreInfo>(SysRestore.GetAllRestorePoints().Where(x => x.Description.Contains(GlobalObjects.GetProductName())).ToList());
                RefreshSystemRPtActionButtons();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(LoadSystemRestorePoints), ex);
            }
        }
        /// <summary>
        /// Enables the remove and restore actions when at least one listed restore point exists,
        /// and disables them otherwise.
        /// </summary>
        internal void RefreshSystemRPtActionButtons()
        {
            try
            {
                if ((LstSystemRestorPt.Count > 0) && (LstSystemRestorPt != null)) { IsEnableRemoveRestoreSytemRpt = true; } else { IsEnableRemoveRestoreSytemRpt = false; }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nameof(RefreshSystemRPtActionButtons), ex);
            }
        }

        #endregion SimpleBackup/OneClickRestore
        #endregion

        public GeneralSettingsViewModel()
        {
            try
            {
                oCurrentViewModelView = cWindowsUtils.GetCorresponingWindow(this);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("GeneralSettingsViewModel", ex);
            }
        }
        /// <summary>
        /// Fills most tabs in one pass. IsRegisteredVersion is set first because LoadDriverSettings
        /// reads it. All expander selectors are set to 1 so each group starts with the same
        /// expander state. Restore points, history and troubleshooting entries are not loaded here.
        /// </summary>
        public void LoadAllSettings()
        {
            try
            {

                IsRegisteredVersion = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered;
                LoadGeneralSettings();
                ScheduleSelectedExpander = NetworkSelectedExpander = ExclusionSelectedExpander = BackupSelectedExpander = ScanSettSelectedExpander = GeneralSelectedExpander = 1;
                LoadDriverSettings();
                LoadScheduleSettings();
                LoadUpdateSettings();
                LoadIgnoreList();
                LoadComponentIgnoreList();
                oCurrentViewModelView = cWindowsUtils.GetCorresponingWindow(this);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadAllSettings", ex);
            }
        }
        public void LoadTroubleShoot() { }
        /// <summary>
        /// Creates the editable copy of the general options only the first time. Later calls keep
        /// the existing GenSettings, so unsaved edits survive switching back to the tab.
        /// </summary>
        private void LoadGeneralSettings()
        {
            try
            {

                if (GenSettings == null)
                    GenSettings = new GeneralSettings
                    {
                        AutoLaunch = GlobalObjects.GENERAL_SETTINGS.AutoLaunch,
                        AutoScan = GlobalObjects.GENERAL_SETTINGS.AutoScan,
                        CloseOnExist = GlobalObjects.GENERAL_SETTINGS.CloseOnExist,
                        PlaySound = GlobalObjects.GENERAL_SETTINGS.PlaySound,
                        SkipUAC = GlobalObjects.GENERAL_SETTINGS.SkipUAC,
                        TurnOffNotification = GlobalObjects.GENERAL_SETTINGS.TurnOffNotification,
                        LsLanguageSettings = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings,
                        CurrentLanguage = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage,
                        LangID = GlobalObjects.GENERAL_SETTINGS.LangID
                    };
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadGeneralSettings", ex);
            }
        }
        /// <summary>
        /// Closes the window passed as the parameter on the UI dispatcher. Any other parameter type
        /// is ignored.
        /// </summary>
        void Close(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () => ((Window)oCommandParameter).Close());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }


        #region  Exclusion
        /// <summary>
        /// Plain holder pairing display text with a tag object. Its setters raise no change
        /// notifications, so bound views do not see later edits.
        /// </summary>
        public class exclusionDataCombined
        {
            string _DisplayValue;
            public string DisplayValue
            {
                get => _DisplayValue;
                set
                {
                    _DisplayValue = value;
                }
            }
            object _exTag;
            public object exTag
            {
                get => _exTag;
                set
                {
                    _exTag = value;
                }
            }
        }
        private ObservableCollection<exclusionDataCombined> _lsExclusiondata;
        public ObservableCollection<exclusionDataCombined> LsExclusiondata { get { return _lsExclusiondata; } set { _lsExclusiondata = value; OnPropertyChanged(nameof(LsExclusiondata)); } }

        private exclusionDataCombined _SelectedExItem;
        public exclusionDataCombined SelectedExItem { get { return _SelectedExItem; } set { _SelectedExItem = value; OnPropertyChanged(nameof(SelectedExItem)); } }

        #region ExclusionAdd
        private void btnnExclusionAdd_Click(object sender, EventArgs e)
        {
        }
        #endregion
        #endregion
        #region  ignori listdriver
        #region declaration

        private ObservableCollection<IgnoreListDataItem> _lsIgnoreListdata;
        public ObservableCollection<IgnoreListDataItem> LsIgnoreListdata { get { return _lsIgnoreListdata; } set { _lsIgnoreListdata = value; OnPropertyChanged(nameof(LsIgnoreListdata)); } }

        private ObservableCollection<IgnoreListDataItem> _lsComponentIgnoreListdata;
        public ObservableCollection<IgnoreListDataItem> LsComponentIgnoreListdata { get { return _lsComponentIgnoreListdata; } set { _lsComponentIgnoreListdata = value; OnPropertyChanged(nameof(LsComponentIgnoreListdata)); } }

        private IgnoreListDataItem _SelectedIgnoreExItem;
        public IgnoreListDataItem SelectedIgnoreExItem { get { return _SelectedIgnoreExItem; } set { _SelectedIgnoreExItem = value; OnPropertyChanged(nameof(SelectedIgnoreExItem)); } }

        /// <summary>
        /// One row in an ignore list. exTag holds the source object: a DriverInformation for
        /// ignored drivers or a ComponentInformation for ignored components. RemoveIgnoreItem casts
        /// it back to get the id. Only bIsSelected raises change notifications, and it is
        /// tri-state.
        /// </summary>
        public class IgnoreListDataItem : cBaseWindowModel
        {
            string _strClassGuid;
            public string strClassGuid
            {
                get => _strClassGuid;
                set
                {
                    _strClassGuid = value;
                }
            }
            string _DisplayDriverName;
            public string DisplayDriverName
            {
                get => _DisplayDriverName;
                set
                {
                    _DisplayDriverName = value;
                }
            }
            object _exTag;
            public object exTag
            {
                get => _exTag;
                set
                {
                    _exTag = value;
                }
            }
            private bool? _bIsSelected = false;
            public bool? bIsSelected { get { return _bIsSelected; } set { _bIsSelected = value; OnPropertyChanged(nameof(bIsSelected)); } }
        }
        #endregion

        #region IgnoreListDriverMethods

        /// <summary>
        /// Load Ignore List Data
        /// </summary>
        public void LoadIgnoreList()
        {
            // Rebuilds the driver ignore list from the driver scanner of the main window's view
            // model. The main window's DataContext must be a MainWindowViewModel, or the cast
            // throws and the failure is logged. Each ignored driver becomes one unselected row.
            try
            {
                LsIgnoreListdata = new ObservableCollection<IgnoreListDataItem>();
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.IgnoredDrivers.All(x =>
                {
                    LsIgnoreListdata.Add(new IgnoreListDataItem
                    {
                        strClassGuid = x.ClassGUID,
                        DisplayDriverName = x.DriverName,
                        exTag = x
                    });
                    return true;
                });
                // The ignore tab counts as having content when either list has rows, so the flag
                // is computed from both collections.
                if (((LsIgnoreListdata != null) && (LsIgnoreListdata.Count > 0)) || ((LsComponentIgnoreListdata != null) && (LsComponentIgnoreListdata.Count > 0))) { IsEnableDisableIgnoreList = true;} else { IsEnableDisableIgnoreList = false;}


            }


            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Load Ignore Components List Data
        /// </summary>
        public void LoadComponentIgnoreList()
        {
            // Same as LoadIgnoreList, for ignored components. Each row takes the component's Guid
            // and DisplayName, and the component itself goes into exTag.
            try
            {
                LsComponentIgnoreListdata = new ObservableCollection<IgnoreListDataItem>();
                ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.IgnoredComponents.All(x =>
                {
                    LsComponentIgnoreListdata.Add(new IgnoreListDataItem
                    {
                        strClassGuid = x.Guid,
                        DisplayDriverName = x.DisplayName,
                        exTag = x
                    });
                    return true;
                });
                if (((LsComponentIgnoreListdata != null) && (LsComponentIgnoreListdata.Count > 0)) || ((LsIgnoreListdata != null) && (LsIgnoreListdata.Count > 0))) { IsEnableDisableIgnoreList = true; } else { IsEnableDisableIgnoreList = false; }


            }


            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Remove Item from Ignore List
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void RemoveIgnoreItem(object oCommandParameter)
        {
            // A row counts as selected only when bIsSelected is true, so null (indeterminate)
            // counts as unselected.
            try
            {
                if ((LsIgnoreListdata.Count(x => x.bIsSelected.HasValue && x.bIsSelected.Value) > 0) || (LsComponentIgnoreListdata.Count(x => x.bIsSelected.HasValue && x.bIsSelected.Value) > 0))
                {
            
                    // After one confirmation, selected drivers and selected components are each
                    // removed through the scanner, and each list is reloaded.
                    if (MessageDialogResult.Yes == cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("DeleteIgnoreListConfirm"), MessageDialogType.YesNo, oCurrentViewModelView))
                    {
                        if (LsIgnoreListdata.Count(x => x.bIsSelected.HasValue && x.bIsSelected.Value) > 0)
                        {
                            List<int> driverIds = new List<int>();
                            LsIgnoreListdata.Where(x => x.bIsSelected.HasValue && x.bIsSelected.Value).All(x =>
                            {
                                // exTag is expected to be a DriverInformation here. The DriverId
                                // of every ticked row is collected into one batch for the scanner
                                // call.
                                DriverInformation currentDrv = x.exTag as DriverInformation;
                                driverIds.Add(currentDrv.DriverId);
                                return true;
                            });
                            ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.RemoveDriversFromIgnoreList(driverIds);
                            LoadIgnoreList();
                        }
                        if (LsComponentIgnoreListdata.Count(x => x.bIsSelected.HasValue && x.bIsSelected.Value) > 0)
                        {
                            List<int> componentIds = new List<int>();
                            LsComponentIgnoreListdata.Where(x => x.bIsSelected.HasValue && x.bIsSelected.Value).All(x =>
                            {
                                ComponentInformation currentDrv = x.exTag as ComponentInformation;
                                componentIds.Add(currentDrv.Id);
                                return true;
                            });
                            ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.RemoveComponentsFromIgnoreList(componentIds);
                            LoadComponentIgnoreList();
                        }
                        // The driver list's check-all box is reset to false once the removal has
                        // run.
                        IsIgnoreListCheckAll = false;

                    }
                }
                else
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("SelectItemForRemove"), MessageDialogType.OK, oCurrentViewModelView);

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }


        #region WPFCommandsIgnoreList

        /// <summary>
        /// CheckAll all Ignored Driver Items
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void CheckAllIgnoreListItems(object oCommandParameter)
        {
            try
            {
                // Applies the header checkbox state to every row: true ticks every row, and false
                // or null unticks them. A null header is then normalized to false, so a third
                // click on the header clears the rows instead of staying indeterminate.
                foreach (IgnoreListDataItem xCurrent in LsIgnoreListdata)
                {
                    if (xCurrent != null)
                        xCurrent.bIsSelected = IsIgnoreListCheckAll.HasValue && IsIgnoreListCheckAll.Value;
                }
                if (!IsIgnoreListCheckAll.HasValue)
                    IsIgnoreListCheckAll = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// CheckAll Component Items
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void CheckAllIgnoreComponentListItems(object oCommandParameter)
        {
            // Component-list counterpart of CheckAllIgnoreListItems, using
            // IsComponentIgnoreListCheckAll and the component rows.
            try
            {
                foreach (IgnoreListDataItem xCurrent in LsComponentIgnoreListdata)
                {
                    if (xCurrent != null)
                        xCurrent.bIsSelected = IsComponentIgnoreListCheckAll.HasValue && IsComponentIgnoreListCheckAll.Value;
                }
                if (!IsComponentIgnoreListCheckAll.HasValue)
                    IsComponentIgnoreListCheckAll = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// CheckAll Child Checked event for tree Browser view items
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void IgnoreTreeBrowserCheckAll(object oCommandParameter)
        {
            try
            {
                // Runs when a single row's checkbox changes. A row left in the null state is
                // forced to false. The header becomes true only when every row is ticked and null
                // otherwise. For example, with 3 rows of which 2 are ticked, the header shows
                // indeterminate. An empty list yields true because All() on no items returns true.
                var oDriverListItemData = oCommandParameter as IgnoreListDataItem;
                if (!oDriverListItemData.bIsSelected.HasValue)
                    oDriverListItemData.bIsSelected = false;
                IsIgnoreListCheckAll = LsIgnoreListdata.All(x => x.bIsSelected != null && x.bIsSelected == true) ? (bool?)true : null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// CheckAll Child Checked event for component view items
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void IgnoreTreeComponentCheckAll(object oCommandParameter)
        {
            try
            {
                // Same per-row update for the component list, recomputing
                // IsComponentIgnoreListCheckAll from every component row.
                var oDriverListItemData = oCommandParameter as IgnoreListDataItem;
                if (!oDriverListItemData.bIsSelected.HasValue)
                    oDriverListItemData.bIsSelected = false;
                IsComponentIgnoreListCheckAll = LsComponentIgnoreListdata.All(x => x.bIsSelected != null && x.bIsSelected == true) ? (bool?)true : null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }




        #endregion

        #endregion DriverIgnoreList
        #endregion

        #region  History Setting

        private ObservableCollection<DriverHistoryDetails> _lsHistoryListdata;
        public ObservableCollection<DriverHistoryDetails> lsHistoryListdata { get { return _lsHistoryListdata; } set { _lsHistoryListdata = value; OnPropertyChanged(nameof(lsHistoryListdata)); } }

        private bool _IsExpended;
        public bool IsExpended { get => _IsExpended; set { _IsExpended = value; OnPropertyChanged(nameof(IsExpended)); } }

        private bool _IsDriverHistoryFound;
        public bool IsDriverHistoryFound { get => _IsDriverHistoryFound; set { _IsDriverHistoryFound = value; OnPropertyChanged(nameof(IsDriverHistoryFound)); } }

        private ICollectionView _DriverUpdateResultView;
        public ICollectionView DriverUpdateResultView { get => _DriverUpdateResultView; set { _DriverUpdateResultView = value; OnPropertyChanged(nameof(DriverUpdateResultView)); } }

        /// <summary>
        /// Loads the driver update history from the scanner and copies each entry into a new
        /// DriverHistoryDetails. The default view of the new collection is grouped by CategoryName
        /// and sorted by DtRecordTime with the newest entries first. Each call creates a new
        /// collection, so it gets a fresh view and the group and sort descriptions are not stacked.
        /// With no history, only IsDriverHistoryFound is cleared, and the previous list is kept.
        /// </summary>
        public void LoadUpdateDriverHistory()
        {
            try
            {
                var lsDriverHists = ((MainWindowViewModel)App.oMainWindowReference.DataContext).oMainScanner.oDriverScanner.GetDriverHistoryData();
                if (lsDriverHists.Count > 0)
                {
                    IsDriverHistoryFound = true;
                    lsHistoryListdata = new ObservableCollection<DriverHistoryDetails>();
                    foreach (DriverHistoryDetails OcHist in lsDriverHists)
                    {
                        lsHistoryListdata.Add(new DriverHistoryDetails
                        {
                            CategoryName = OcHist.CategoryName,
                            DriverName = OcHist.DriverName,
                            Date = OcHist.Date,
                            Type = OcHist.Type,
                            CategoryGUID = OcHist.CategoryGUID,
                            DtRecordTime = OcHist.DtRecordTime
                        });
                    }
                    var view = CollectionViewSource.GetDefaultView(lsHistoryListdata);
                    view.GroupDescriptions.Add(new PropertyGroupDescription("CategoryName"));
                    view.SortDescriptions.Add(new SortDescription("DtRecordTime", ListSortDirection.Descending));
                    DriverUpdateResultView = view;
                }
                else { IsDriverHistoryFound = false; }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadDriverUpdateHistory", ex);
            }
        }
        #endregion

        #region HistoryClassConfiguration

        private string _strClassGuidFix;
        public string strClassGuidFix
        {
            get => _strClassGuidFix;
            set
            {
                _strClassGuidFix = value;
                OnPropertyChanged(nameof(strClassGuidFix));
            }
        }
        private string _TroubleShootTitleFix;
        public string TroubleShootTitleFix
        {
            get => _TroubleShootTitleFix;
            set
            {
                _TroubleShootTitleFix = value;
                OnPropertyChanged(nameof(TroubleShootTitleFix));
            }
        }
        private string _TroubleShootDescFix;
        public string TroubleShootDescFix
        {
            get => _TroubleShootDescFix;
            set
            {
                _TroubleShootDescFix = value;
                OnPropertyChanged(nameof(TroubleShootDescFix));
            }
        }
        private string _strClassGuidClean;
        public string strClassGuidClean
        {
            get => _strClassGuidClean;
            set
            {
                _strClassGuidClean = value;
                OnPropertyChanged(nameof(strClassGuidClean));
            }
        }
        private string _TroubleShootTitleClean;
        public string TroubleShootTitleClean
        {
            get => _TroubleShootTitleClean;
            set
            {
                _TroubleShootTitleClean = value;
                OnPropertyChanged(nameof(TroubleShootTitleClean));
            }
        }

        private string _TroubleShootDescClean;
        public string TroubleShootDescClean
        {
            get => _TroubleShootDescClean;
            set
            {
                _TroubleShootDescClean = value;
                OnPropertyChanged(nameof(TroubleShootDescClean));
            }
        }

        private string _strClassGuidSystem;
        public string strClassGuidSystem
        {
            get => _strClassGuidSystem;
            set
            {
                _strClassGuidSystem = value;
                OnPropertyChanged(nameof(strClassGuidSystem));
            }
        }

        private string _TroubleShootTitleSystem;
        public string TroubleShootTitleSystem
        {
            get => _TroubleShootTitleSystem;
            set
            {
                _TroubleShootTitleSystem = value;
                OnPropertyChanged(nameof(TroubleShootTitleSystem));
            }
        }
        private string _TroubleShootDescSystem;
        public string TroubleShootDescSystem
        {
            get => _TroubleShootDescSystem;
            set
            {
                _TroubleShootDescSystem = value;
                OnPropertyChanged(nameof(TroubleShootDescSystem));
            }
        }
        /// <summary>
        /// Fills the three troubleshooting entries. GeneralOf supplies each entry's identifier
        /// directly, while TitleOf and DescriptionOf give resource keys that StringLoader turns
        /// into localized text.
        /// </summary>
        public void LoadTroubleShootList()
        {
            try
            {
                strClassGuidFix = cUIEnum.eTroubleShoot.FixDeviceError.GeneralOf();
                TroubleShootTitleFix = StringLoader.GetString(cUIEnum.eTroubleShoot.FixDeviceError.TitleOf());
                TroubleShootDescFix = StringLoader.GetString(cUIEnum.eTroubleShoot.FixDeviceError.DescriptionOf());
                strClassGuidClean = cUIEnum.eTroubleShoot.CleanUnplugged.GeneralOf();
                TroubleShootTitleClean = StringLoader.GetString(cUIEnum.eTroubleShoot.CleanUnplugged.TitleOf());
                TroubleShootDescClean = StringLoader.GetString(cUIEnum.eTroubleShoot.CleanUnplugged.DescriptionOf());
                strClassGuidSystem = cUIEnum.eTroubleShoot.SystemInformation.GeneralOf();
                TroubleShootTitleSystem = StringLoader.GetString(cUIEnum.eTroubleShoot.SystemInformation.TitleOf());
                TroubleShootDescSystem = StringLoader.GetString(cUIEnum.eTroubleShoot.SystemInformation.DescriptionOf());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LoadTroubleShoot", ex);
            }
        }
        #endregion

        public ICommand TroubleShootDetailsCommand
        {
            get
            {
                return new DelegateCommand(TroubleShootDetecting, param => this.CanExecute);
            }
        }
        /// <summary>
        /// Opens the blurred detecting-problem dialog with the command parameter as its argument. A
        /// null parameter throws on ToString, and that exception is caught and logged.
        /// </summary>
        private void TroubleShootDetecting(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter.ToString() != null)
                {
                    cDialogNotifier.ShowBlurDialog(eNotifierDialogName.DetectingProblem, true, oCommandParameter);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("TroubleShootDetecting", ex);
            }
        }
        /// <summary>
        /// Unlike LoadGeneralSettings, this always replaces GenSettings with a fresh copy of the
        /// stored options, discarding any unsaved edits. SaveGeneralSettings uses it after the user
        /// declines a language change.
        /// </summary>
        private void ReloadLoadGeneralSettings()
        {
            try
            {
                GenSettings = new GeneralSettings
                {
                    AutoLaunch = GlobalObjects.GENERAL_SETTINGS.AutoLaunch,
                    AutoScan = GlobalObjects.GENERAL_SETTINGS.AutoScan,
                    CloseOnExist = GlobalObjects.GENERAL_SETTINGS.CloseOnExist,
                    PlaySound = GlobalObjects.GENERAL_SETTINGS.PlaySound,
                    TurnOffNotification = GlobalObjects.GENERAL_SETTINGS.TurnOffNotification,
                    LsLanguageSettings = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings,
                    CurrentLanguage = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage,
                    LangID = GlobalObjects.GENERAL_SETTINGS.LangID,
                    SkipUAC = GlobalObjects.GENERAL_SETTINGS.SkipUAC
                };
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ReloadLoadGeneralSettings", ex);
            }
        }
    }
}
