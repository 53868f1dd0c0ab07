using BelbeRio.Base;
using BelbeRio.Settings;
using TALREVIK.ViewModel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using static TALREVIK.ViewModel.Utils.cUIEnum;

namespace TALREVIK.Model.UC
{
    /// <summary>
    /// Scan result UI model
    /// </summary>
    public class ScanResultModel : BaseNotifyViewModel
    {
        #region Constructor Declaration

        /// <summary>
        /// Constructor
        /// </summary>
        public ScanResultModel()
        {
            // Assigning the backing field directly raises no change notification during
            // construction, and the stored value is a boxed bool. SystemBoosterExpander gets no
            // start value here, so it stays null until assigned.
            _DriverUpdaterExpander = true;
        }

        #endregion

        #region Delegate Declaration

        private BackgroundWorker bgLoadResult;

        #endregion

        #region Model Declaration

        #region Driver Updater Model Declaration

        /// <summary>
        /// This is null until assigned, so readers must allow for no result list yet.
        /// </summary>
        private List<ResultDriverItemModel> _DriverUpdaterResultDetail;
        /// <summary>
        /// Expander and listview data details
        /// </summary>
        public List<ResultDriverItemModel> DriverUpdaterResultDetail
        {
            get => _DriverUpdaterResultDetail; set
            {
                // The list is stored by reference, and List<T> raises no change events. Adding or
                // removing items in place is not seen by bindings; assign a new list to refresh.
                _DriverUpdaterResultDetail = value;
                // The string must match the property name exactly; renaming the property without
                // it stops bindings from seeing changes. There is no equality check, so assigning
                // the same list again still raises the change.
                OnPropertyChanged("DriverUpdaterResultDetail");
            }
        }

        private ICollectionView _DriverUpdateResultView;
        /// <summary>
        /// Driver Updater Result ListView
        /// </summary>
        public ICollectionView DriverUpdateResultView
        {
            get => _DriverUpdateResultView; set
            {
                // Only replacing the view raises this notification. Filtering, sorting or
                // refreshing the existing view goes through the view itself and does not pass
                // through this setter.
                _DriverUpdateResultView = value;
                OnPropertyChanged("DriverUpdateResultView");
            }
        }

        private List<ResultComponentItemModel> _ComponentResultDetail;
        /// <summary>
        /// Expander and List View details
        /// </summary>
        public List<ResultComponentItemModel> ComponentResultDetail
        {
            get => _ComponentResultDetail; set
            {
                // Like the driver list, in-place edits to this list are not announced; only
                // replacing the list notifies.
                _ComponentResultDetail = value;
                OnPropertyChanged("ComponentResultDetail");
            }
        }

        private ICollectionView _ComponentResultView;
        /// <summary>
        /// Component Result ListView
        /// </summary>
        public ICollectionView ComponentResultView
        {
            get => _ComponentResultView; set
            {
                _ComponentResultView = value;
                OnPropertyChanged("ComponentResultView");
            }
        }

        private ResultDriverItemModel _SelectedDriverItem;
        /// <summary>
        /// Selected DriverItem
        /// </summary>
        public ResultDriverItemModel SelectedDriverItem
        {
            get => _SelectedDriverItem; set
            {
                // The selection is stored as given and is not checked against the current list.
                // After the list is replaced, it may still refer to an item from the earlier list.
                _SelectedDriverItem = value;
                OnPropertyChanged("SelectedDriverItem");
            }
        }

        private ResultComponentItemModel _SelectedComponentItem;
        /// <summary>
        /// Selected Component Item
        /// </summary>
        public ResultComponentItemModel SelectedComponentItem
        {
            get => _SelectedComponentItem; set
            {
                _SelectedComponentItem = value;
                OnPropertyChanged("SelectedComponentItem");
            }
        }

        private object _DriverUpdaterExpander;
        /// <summary>
        /// Driver Updadater Expander Boolean value
        /// </summary>
        public object DriverUpdaterExpander
        {
            get => _DriverUpdaterExpander;
            set
            {
                // Both sides are typed object, so == compares references, not values. A boxed bool
                // arriving from a binding is a new object, so setting true over a stored true
                // still passes this check and raises the change. The early return fires only for
                // the same reference or when both sides are null.
                if (_DriverUpdaterExpander == value)
                    return;
                _DriverUpdaterExpander = value;
                OnPropertyChanged("DriverUpdaterExpander");
            }
        }

        /// <summary>
        /// Until assigned, this holds the enum's zero member, so a fresh model reports that level
        /// before any scan result is applied.
        /// </summary>
        private eScanCompletedlevel _eDriverupdaterLevel;
        /// <summary>
        /// Driver Updater Critical Issue Found indicator
        /// </summary>
        public eScanCompletedlevel EDriverupdaterLevel
        {
            get => _eDriverupdaterLevel; set
            {
                _eDriverupdaterLevel = value;
                OnPropertyChanged("EDriverupdaterLevel");
            }
        }

        /// <summary>
        /// This defaults to false. Nothing in this class derives it from DriverUpdaterResultDetail,
        /// so it must be set alongside the list to stay in step.
        /// </summary>
        private bool _IsOutdatedDriverFnd;
        /// <summary>
        /// Flag to indicate if theres outdated driver found
        /// </summary>
        public bool IsOutdatedDriverFnd
        {
            get => _IsOutdatedDriverFnd; set
            {
                _IsOutdatedDriverFnd = value;
                OnPropertyChanged("IsOutdatedDriverFnd");
            }
        }

        private bool _IsGameComponentFnd;
        /// <summary>
        /// Flag to indicate if theres Game Component Found
        /// </summary>
        public bool IsGameComponentFnd
        {
            get => _IsGameComponentFnd; set
            {
                _IsGameComponentFnd = value;
                OnPropertyChanged("IsGameComponentFnd");
            }
        }

        /// <summary>
        /// This is a separate flag from IsOutdatedDriverFnd, and neither one sets the other.
        /// </summary>
        private bool _IsOutdatedFinishBtnFnd;
        /// <summary>
        /// Flag to indicate if theres Outdated Finish Button to Appear
        /// </summary>
        public bool IsOutdatedFinishBtnFnd
        {
            get => _IsOutdatedFinishBtnFnd; set
            {
                _IsOutdatedFinishBtnFnd = value;
                OnPropertyChanged("IsOutdatedFinishBtnFnd");
            }
        }

        private string _strOutdatedDriverstatus;
        /// <summary>
        /// Outdated Driver Status Text Block Message
        /// </summary>
        public string strOutdatedDriverstatus
        {
            get => _strOutdatedDriverstatus; set
            {
                _strOutdatedDriverstatus = value;
                OnPropertyChanged("strOutdatedDriverstatus");
            }
        }


        #endregion

        #region System Booster Model Declaration

        private object _SystemBoosterExpander;
        /// <summary>
        /// System Booster Expander Boolean value
        /// </summary>
        public object SystemBoosterExpander
        {
            get => _SystemBoosterExpander;
            set
            {
                // This uses the same reference comparison as DriverUpdaterExpander. Only an
                // identical object or two nulls skip the notification; equal boxed values still
                // raise it.
                if (_SystemBoosterExpander == value)
                    return;
                _SystemBoosterExpander = value;
                OnPropertyChanged("SystemBoosterExpander");
            }
        }

        /// <summary>
        /// This has the same zero-member default until set. Nothing here ties it to
        /// ESystemSpeedupLevel1 or ESystemSpeedupLevel2.
        /// </summary>
        private eScanCompletedlevel _eSystemBoosterLevel;
        /// <summary>
        /// System boost Critical Issue Found indicator
        /// </summary>
        public eScanCompletedlevel ESystemBoosterLevel
        {
            get => _eSystemBoosterLevel; set
            {
                _eSystemBoosterLevel = value;
                OnPropertyChanged("ESystemBoosterLevel");
            }
        }

        /// <summary>
        /// Level1 and Level2 are separate values. This class keeps them in no order or agreement
        /// with each other or with ESystemBoosterLevel, so callers set each one.
        /// </summary>
        private eScanCompletedlevel _eSystemSpeedupLevel1;
        /// <summary>
        /// System boost Critical Issue Found indicator level 1 - Text Block red color indicator
        /// </summary>
        public eScanCompletedlevel ESystemSpeedupLevel1
        {
            get => _eSystemSpeedupLevel1; set
            {
                _eSystemSpeedupLevel1 = value;
                OnPropertyChanged("ESystemSpeedupLevel1");
            }
        }

        private eScanCompletedlevel _eSystemSpeedupLevel2;
        /// <summary>
        /// System boost Critical Issue Found indicator level 2 - Text Block orange color indicator
        /// </summary>
        public eScanCompletedlevel ESystemSpeedupLevel2
        {
            get => _eSystemSpeedupLevel2; set
            {
                _eSystemSpeedupLevel2 = value;
                OnPropertyChanged("ESystemSpeedupLevel2");
            }
        }

        /// <summary>
        /// This defaults to false and is not derived from RegResultDetail here.
        /// </summary>
        private bool _IsRegistryErrorFnd;
        /// <summary>
        /// Flag to indicate if theres Registry error found
        /// </summary>
        public bool IsRegistryErrorFnd
        {
            get => _IsRegistryErrorFnd; set
            {
                _IsRegistryErrorFnd = value;
                OnPropertyChanged("IsRegistryErrorFnd");
            }
        }

        private bool _IsSystemSpeedupIssue;
        /// <summary>
        /// Flag to indicate if theres System speedup issue found
        /// </summary>
        public bool IsSystemSpeedupIssue
        {
            get => _IsSystemSpeedupIssue; set
            {
                _IsSystemSpeedupIssue = value;
                OnPropertyChanged("IsSystemSpeedupIssue");
            }
        }

        #endregion

        #region Result Page Model Declaration

        /// <summary>
        /// This backing field is public. Writing it directly skips OnPropertyChanged, so bound text
        /// refreshes only when the value goes through LastScanStatusText.
        /// </summary>
        public string _LastScanStatusText;
        /// <summary>
        /// result page status text block text
        /// </summary>
        public string LastScanStatusText
        {
            get => _LastScanStatusText; set
            {
                _LastScanStatusText = value;
                OnPropertyChanged("LastScanStatusText");
            }
        }

        /// <summary>
        /// This has the same zero-member default as the section levels until the final result is
        /// set. It is not computed from the section levels here.
        /// </summary>
        private eScanCompletedlevel _eFinalLevel;
        /// <summary>
        /// Final scan Critical Issue Found indicator
        /// </summary>
        public eScanCompletedlevel EFinalLevel
        {
            get => _eFinalLevel; set
            {
                _eFinalLevel = value;
                OnPropertyChanged("EFinalLevel");
            }
        }

        /// <summary>
        /// The settings object is held by reference. Changes made inside it do not raise
        /// LastScanDetails; only assigning a new object does.
        /// </summary>
        private cLastScanSettings _LastScanDetails;
        /// <summary>
        /// Last Scan Details
        /// </summary>
        public cLastScanSettings LastScanDetails
        {
            get => _LastScanDetails; set
            {
                _LastScanDetails = value;
                OnPropertyChanged("LastScanDetails");
            }
        }

        private List<ResultChildItemModel> _SecResultDetail;
        /// <summary>
        /// Section Result detail
        /// </summary>
        public List<ResultChildItemModel> SecResultDetail
        {
            get => _SecResultDetail; set
            {
                _SecResultDetail = value;
                OnPropertyChanged("SecResultDetail");
            }
        }


        private List<ResultChildItemModel> _RegResultDetail;
        /// <summary>
        /// Reg Result detail
        /// </summary>
        public List<ResultChildItemModel> RegResultDetail
        {
            get => _RegResultDetail; set
            {
                _RegResultDetail = value;
                OnPropertyChanged("RegResultDetail");
            }
        }

        private ICollectionView _RegSystemResultView;
        /// <summary>
        /// Reg System Result ListView
        /// </summary>
        public ICollectionView RegSystemResultView
        {
            get => _RegSystemResultView; set
            {
                _RegSystemResultView = value;
                OnPropertyChanged("RegSystemResultView");
            }
        }

        private ICollectionView _RegSoftwareResultView;
        /// <summary>
        /// Reg Software Result ListView
        /// </summary>
        public ICollectionView RegSoftwareResultView
        {
            get => _RegSoftwareResultView; set
            {
                _RegSoftwareResultView = value;
                OnPropertyChanged("RegSoftwareResultView");
            }
        }

        private ICollectionView _RegUninsResultView;
        /// <summary>
        /// Reg UninsResult module
        /// </summary>
        public ICollectionView RegUninsResultView
        {
            get => _RegUninsResultView; set
            {
                _RegUninsResultView = value;
                OnPropertyChanged("RegUninsResultView");
            }
        }

        /// <summary>
        /// There is no range check. MinProgressValue is not compared with MaxProgressValue, so
        /// callers keep Min at or below Max.
        /// </summary>
        private double _MinProgressValue;
        /// <summary>
        /// Progress bar minimum pixel
        /// </summary>
        public double MinProgressValue
        {
            get => _MinProgressValue; set
            {
                _MinProgressValue = value;
                OnPropertyChanged("MinProgressValue");
            }
        }

        private double _MaxProgressValue;
        /// <summary>
        /// Progress bar maximum pixel
        /// </summary>
        public double MaxProgressValue
        {
            get => _MaxProgressValue; set
            {
                _MaxProgressValue = value;
                OnPropertyChanged("MaxProgressValue");
            }
        }

        /// <summary>
        /// The value is stored as given, with no clamping to MinProgressValue..MaxProgressValue.
        /// For example, with Min 0 and Max 200, a value of 250 is kept as 250.
        /// </summary>
        private double _ProgressValue;
        /// <summary>
        /// Progress bar value
        /// </summary>
        public double ProgressValue
        {
            get => _ProgressValue; set
            {
                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        private string _CleanTitle;
        /// <summary>
        /// Clean title
        /// </summary>
        public string CleanTitle
        {
            get => _CleanTitle; set
            {
                _CleanTitle = value;
                OnPropertyChanged("CleanTitle");
            }
        }

        private string _DisplayItem;
        /// <summary>
        /// Displaying item being cleaned
        /// </summary>
        public string DisplayItem
        {
            get => _DisplayItem; set
            {
                _DisplayItem = value;
                OnPropertyChanged("DisplayItem");
            }
        }

        #endregion

        #endregion

        #region Driver - Updater Model Sub Declaration

        /// <summary>
        /// Result Driver Item Model result centralized User Declaration
        /// </summary>
        public class ResultDriverItemModel
        {
            /// <summary>
            /// Main category
            /// </summary>
            public eBaseSections eMainCategory { get; set; }

            /// <summary>
            /// Sub type of detection
            /// </summary>
            public eSubTypes eDetectionSubType { get; set; }

            /// <summary>
            /// Driver id found in web package
            /// </summary>
            public int DriverId { get; set; }

            /// <summary>
            /// Class guid in Device Manager or pnputil
            /// </summary>
            public string strClassGuid { get; set; }

            /// <summary>
            /// Category name
            /// </summary>
            /// <remarks>
            /// Category name in upper device manager or in lower category
            /// </remarks>
            public string strCategoryName { get; set; }

            /// <summary>
            /// Driver Name found
            /// </summary>
            public string strDriverName { get; set; }

            /// <summary>
            /// Available driver version
            /// </summary>
            /// <remarks>
            /// Available driver from the web package
            /// </remarks>
            public string strAvailbleVersion { get; set; }

            /// <summary>
            /// Installed driver version
            /// </summary>
            public string strInstalledVersion { get; set; }

            /// <summary>
            /// Available Driver date
            /// </summary>
            /// <remarks>
            /// Available driver publish from the web package
            /// </remarks>
            public string strAvailblePublisher { get; set; }

            /// <summary>
            /// installed driver release date
            /// </summary>
            public string strInstalledPublisher { get; set; }

            /// <summary>
            /// Device instance ID
            /// </summary>
            public string strDeviceInstanceId { get; set; }

            /// <summary>
            /// Release date from the web
            /// </summary>
            public DateTime availableDate { get; set; }

            /// <summary>
            /// Installed release date
            /// </summary>
            public DateTime installedDate { get; set; }

            /// <summary>
            /// Severity in Driver Level
            /// </summary>
            public eDriverScanCompletedlevel eDriverSeverity { get; set; }

            /// <summary>
            /// flag for WHQL Drivers
            /// </summary>
            public bool bCompliantGUI { get; set; }

            /// <summary>
            /// Detects if item is selected in Listview
            /// </summary>
            public bool bIsItemSelected { get; set; }

            /// <summary>
            /// ResultDriverItemModel raises no change events, so replacing this brush after the row
            /// is bound does not repaint it; set it before the list is assigned. SolidColorBrush is
            /// a WPF Freezable, and unless it is frozen it can only be used on the thread that
            /// created it.
            /// </summary>
            private SolidColorBrush _ListViewAlterNetRowBg;
            /// <summary>
            /// Alternate row background
            /// </summary>
            public SolidColorBrush ListViewAlterNetRowBg
            {
                get { return _ListViewAlterNetRowBg; }
                // Assigning here notifies nothing, unlike the setters on ScanResultModel.
                set { _ListViewAlterNetRowBg = value; }
            }
        }

        #endregion

        #region System Booster Model Sub Declaration

        /// <summary>
        /// Score Component Sample Data
        /// </summary>
        public class ResultComponentItemModel
        {
            /// <summary>
            /// Main category
            /// </summary>
            public eBaseSections eMainCategory { get; set; }

            /// <summary>
            /// Sub type of detection
            /// </summary>
            public eSubTypes eDetectionSubType { get; set; }

            /// <summary>
            /// installed driver Id
            /// </summary>
            public int Id { get; set; }

            /// <summary>
            /// Unique string Id from the web package
            /// </summary>
            public string Guid { get; set; }

            /// <summary>
            /// Release date from web package
            /// </summary>
            public string Date { get; set; }

            /// <summary>
            /// Available version build from web package
            /// </summary>
            public string AvailableVersion { get; set; }

            /// <summary>
            /// Download URL from web package
            /// </summary>
            public string url { get; set; }

            /// <summary>
            /// Command line from web package
            /// </summary>
            public string InstallCommandLine { get; set; }

            /// <summary>
            /// Package name from web package
            /// </summary>
            public string DisplayName { get; set; }

            /// <summary>
            /// Web package provider
            /// </summary>
            public string Publisher { get; set; }

            /// <summary>
            /// Size of the package
            /// </summary>
            public int Size { get; set; }

            /// <summary>
            /// Publisher of the installed component
            /// </summary>
            public string InstallPublisher { get; set; }

            /// <summary>
            /// Checking if component is active or not
            /// </summary>
            public bool IsActive { get; set; }

            /// <summary>
            /// Installed version build
            /// </summary>
            public string InstallVersion { get; set; }

            /// <summary>
            /// Web severity
            /// </summary>
            public string Severity { get; set; }

            /// <summary>
            /// Installed date
            /// </summary>
            public string InstallDate { get; set; }

            /// <summary>
            /// Web icon
            /// </summary>
            public string Icon { get; set; }

            /// <summary>
            /// MD5 setup
            /// </summary>
            public string ExcludeMd5Setup { get; set; }

            /// <summary>
            /// Sub type detection
            /// </summary>
            public eSubTypes SubType { get; set; }

            /// <summary>
            /// checkBox for any outdated driver
            /// </summary>
            public bool IsOutdateItemComponentChecked { get; set; }

            /// <summary>
            /// Indicator for Ignored driver
            /// </summary>
            public bool IsIgnored { get; set; }

            /// <summary>
            /// indicator for driver update
            /// </summary>
            public bool IsOutdated { get; set; }

            /// <summary>
            /// flag for WHQL Drivers
            /// </summary>
            public bool bCompliantGUI { get; set; }

            /// <summary>
            /// Severity in Driver Level
            /// </summary>
            public eDriverScanCompletedlevel eDriverSeverity { get; set; }

            /// <summary>
            /// Detects if item is selected in Listview
            /// </summary>
            public bool bIsItemSelected { get; set; }
        }

        #endregion

        #region Registry Result Model Sub Declaration

        /// <summary>
        /// Result Component
        /// </summary>
        public class ResultChildItemModel
        {
            /// <summary>
            /// Main category
            /// </summary>
            public eBaseSections eMainCategory { get; set; }

            /// <summary>
            /// Sub type
            /// </summary>
            public eSubTypes eDetectionSubType { get; set; }

            /// <summary>
            /// Title of items
            /// </summary>
            public string sTitle { get; set; }

            /// <summary>
            /// Full description of items
            /// </summary>
            public string sDesc { get; set; }

            /// <summary>
            /// Item found on each component
            /// </summary>
            public int ItemFound { get; set; }

            /// <summary>
            /// Item size found on each component
            /// </summary>
            public long ItemSize { get; set; }
        }

        #endregion

        #region Browser Extension Model Sub Declaration

        /// <summary>
        /// Web browser and extension results
        /// </summary>
        public class ResultWebItemModel
        {
            /// <summary>
            /// Main category
            /// </summary>
            public BelbeRio.Base.eBaseSections eMainCategory { get; set; }

            /// <summary>
            /// sub type of detection
            /// </summary>
            public BelbeRio.Base.eSubTypes eDetectionSubType { get; set; }

            /// <summary>
            /// Title of items
            /// </summary>
            public string sTitle { get; set; }

            /// <summary>
            /// Full description of items
            /// </summary>
            public string sDesc { get; set; }

            /// <summary>
            /// Item found on each component
            /// </summary>
            public int ItemFound { get; set; }

            /// <summary>
            /// extension detection state
            /// </summary>
            public int eExtensionState { get; set; }

            /// <summary>
            /// Browsers state
            /// </summary>
            public int eBrowserState { get; set; }
        }

        #endregion
    }
}
