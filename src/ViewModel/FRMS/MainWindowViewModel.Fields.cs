using TALREVIK.Model.FRMS;
using BelbeRio;
using BelbeRio.Base;
using BelbeRio.Upgrader;
using BelbeRio.Utility;
using TALREVIK.Views;
using TALREVIK.Common;
using TALREVIK.Model;
using TALREVIK.Model.Common;
using TALREVIK.Views;
using TALREVIK.Views.FRMS;
using TALREVIK.Views.Splash;
using TALREVIK.Views.UC;
using TALREVIK.ViewModel.UC.GenSettings;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using TALREVIK.ViewModel.Utils;
using TALREVIK.ViewModel.UC;
using static TALREVIK.ViewModel.Utils.cUIEnum;
using System.Timers;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;
using System.Windows.Threading;

namespace TALREVIK.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region NoticeManager


        /// <summary>
        /// Notifier Timer to show notification if any in the windows in WindowsTray
        /// </summary> 
        System.Timers.Timer oShellTrayAnimaton_Timer;

        /// <summary>
        /// Notifier Timer to perform notifier action
        /// </summary>
        System.Windows.Forms.Timer TimerShowNotification;

        /// <summary>
        /// Timer to Perform an auto update check and notify that a new version is avilable,
        /// if auto updates setting is set to false
        /// </summary>
        System.Windows.Forms.Timer TimerCheckForUpdate;

        /// <summary>
        /// USB Timer used to show up notification of the available external driver. 
        /// </summary>
        System.Windows.Forms.Timer TimerShowUSBNotification;

        /// <summary>
        /// Created in the constructor.
        /// </summary>
        System.Windows.Forms.Timer TimerCheckForDatabaseUpdate;

        /// <summary>
        /// Ticks every 2 min once enabled; interval set in the constructor.
        /// </summary>
        System.Windows.Forms.Timer TimerBundleApp;

        /// <summary>
        /// Ticks every 12 h once enabled.
        /// </summary>
        System.Windows.Forms.Timer TimerSilentActivation;

        /// <summary>
        /// Ticks every 45 min; its Tag carries a list of cNagTimerTag.
        /// </summary>
        System.Windows.Forms.Timer TimerNagNotifier;
        #endregion

        BackgroundWorker bgToastNotification;

        BackgroundWorker bgShowNotification;

        BackgroundWorker bgCheckActivation;

        BackgroundWorker bgCheckForUpdate;

        BackgroundWorker bgRegCleaner;

        BackgroundWorker bgDownloadSystemImage;

        BackgroundWorker bgSilentActivation;

        BackgroundWorker bgSilentOneMonthActivation;

        /// <summary>
        /// Public so other classes can check IsBusy or start it; the constructor starts it only
        /// when it is not busy.
        /// </summary>
        public BackgroundWorker bgGetPlans;

        System.Windows.Forms.NotifyIcon notifyIconShellTray;

        System.Windows.Forms.ContextMenuStrip oContextMenuShellTray;


        /// <summary>
        /// Win32 AddFontResourceW returns the number of fonts added, 0 on failure. The font stays
        /// available to the session until removed or logoff.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "AddFontResourceW", SetLastError = true)]
        public static extern int AddFontResource(
            [In][MarshalAs(UnmanagedType.LPWStr)]
             string lpFileName);

        /// <summary>
        /// Returns nonzero on success. The name must match the one used when the font was added.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "RemoveFontResourceW", SetLastError = true)]
        public static extern int RemoveFontResource(
            [In][MarshalAs(UnmanagedType.LPWStr)]
             string lpFileName);

        /// <summary>
        /// Kernel32 ExitProcess ends the process at once, without normal .NET shutdown or pending
        /// finalizers.
        /// </summary>
        [DllImport("Kernel32.dll")]
        public static extern void ExitProcess(uint uExitCode);
        /// <summary>
        /// Builds the path under %windir%\Fonts and skips the GDI call when that file is missing.
        /// </summary>
        private void RemoveFont()
        {
            string systemFontsDir = System.IO.Path.Combine(Environment.GetEnvironmentVariable("windir"), "Fonts");
            var myFontFilename = System.IO.Path.Combine(systemFontsDir, "BMoroccoMNI610CG-BoldItalic.ttf");
            if (File.Exists(myFontFilename))
            {
                RemoveFontResource(myFontFilename);
            }
        }
        private void AddFont()
        {
            // Passes only a file name, with no directory.
            AddFontResource("BMoroccoMNI610CG-BoldItalic.ttf");
        }

        /// <summary>
        /// UI View model for the main window,
        /// </summary>        
        public MainWindowModel oMainWindowModel
        {
            get;
            set;
        }

        /// <summary>
        /// Current Main Screen Visible in MainWindow
        /// </summary>
        private cEnumsAll.eMainScreen oCurrentMainScreen;

        /// <summary>
        /// Current Main Screen menu index selected
        /// </summary>        
        private int _MainMenuTabIndex;
        /// <summary>
        /// Each setter raises PropertyChanged with a literal name. Renaming a property without
        /// changing that string breaks its bindings silently.
        /// </summary>
        public int MainMenuTabIndex
        {
            get
            {
                return _MainMenuTabIndex;
            }
            set
            {
                _MainMenuTabIndex = value;
                OnPropertyChanged("MainMenuTabIndex");

            }
        }

        /// <summary>
        /// Main Menu tab index Selected in UI by clicking it
        /// </summary>
        cEnumsAll.eMainMenuTabs MainMenuClickedTabIndex = cEnumsAll.eMainMenuTabs.Backup;


        /// <summary>
        /// Returns True if User control for Sari is in priview Mode i.e after clicking review sari button.
        /// </summary>        
        private bool _IsVisisbleClose;
        public bool IsVisisbleClose
        {
            get
            {
                return _IsVisisbleClose;
            }

            set
            {
                _IsVisisbleClose = value;
                OnPropertyChanged("IsVisisbleClose");
            }
        }

        private string sManufacturerLogo;

        /// <summary>
        /// Returns True if User control for Sari, Can be expanded or collapsed
        /// </summary>        
        private bool _IsTabSelection;
        public bool IsTabSelection
        {
            get
            {
                return _IsTabSelection;
            }

            set
            {
                _IsTabSelection = value;
                OnPropertyChanged("IsTabSelection");
            }
        }

        /// <summary>
        /// Returns True if Expander is visible or not visible
        /// </summary>        
        private bool _IsTabSelectionExpender;
        public bool IsTabSelectionExpender
        {
            get
            {
                return _IsTabSelectionExpender;
            }

            set
            {
                _IsTabSelectionExpender = value;
                OnPropertyChanged("IsTabSelectionExpender");
            }
        }

        /// <summary>
        /// Returns True if its first launch of application
        /// </summary>        
        private bool _bIsFirstLaunch;
        public bool bIsFirstLaunch
        {
            get
            {
                return _bIsFirstLaunch;
            }

            set
            {
                _bIsFirstLaunch = value;
                OnPropertyChanged("bIsFirstLaunch");
            }
        }

        /// <summary>
        /// Main Screen selected in the left menu
        /// </summary>
        private cEnumsAll.eMainScreen _oLeftMenuMainScreen;
        public cEnumsAll.eMainScreen oLeftMenuMainScreen
        {
            get
            {
                return _oLeftMenuMainScreen;
            }

            set
            {
                _oLeftMenuMainScreen = value;
                OnPropertyChanged("oLeftMenuMainScreen");
            }
        }


        /// <summary>
        /// Assigned and wired in the constructor before any scanner work starts. Null if
        /// construction failed earlier.
        /// </summary>
        public MainScanner oMainScanner;


        /// <summary>
        /// Uprgrade Engine who's ResQ BITD update check es
        /// </summary>
        private UpgradeManager oUpgradeManager;

        /// <summary>
        /// To Select Icon in Context menu and Mock UI
        /// </summary>
        private int _IconImage = 0;

        /// <summary>
        /// If COde is called using UI, there is some difference flow to be followed, so to mark it i have taken it
        /// </summary>
        private bool bCalledUpdateFromUI = false;

        /// <summary>
        /// WHen the Scan is complete, if this value is TRUE, SHow UI is called,
        /// If it is FALSE, Not To Show UI.
        /// USed In Scan Driver Function
        /// </summary>
        private bool bShowWindowOnScanComplete = false;


        //To store the current Dialog State.
        internal eNotifierDlgResult oNotifierDlgResult = eNotifierDlgResult.Unknown;

        // To limit the maximum no of access of the notification component
        public int MaxNOOfNotifications = 0;

        /// <summary>
        /// Not assigned in the constructor.
        /// </summary>
        private cGetSystemImage oGetSystemImage;

        //Nag Manager, To Control When, Which Nag Window To Be Shown.
        private BelbeRio.NagBase.cNagBase oNagBase;


        #region User Controls
        private TALREVIK.Views.UC.ucOverview oOverview;
        private TALREVIK.Views.UC.ucScaning oScan;
        TALREVIK.Views.UC.ucScanResult oScanResult;
        private TALREVIK.Views.UC.ucFinish oFinish;
        private TALREVIK.Views.UC.ucBackupHome oBackupHome;
        TALREVIK.Views.UC.ucRestore oRestoreDlg;
        private TALREVIK.Views.UC.wGeneralSettings oGeneralSettings;
        private TALREVIK.Views.UC.ucActivateNow oActivateNow;
        private TALREVIK.Views.UC.ucAboutUs oAboutUs;

        private TALREVIK.Views.UC.ucCleaning oCleaning;

        UserControl oSliderUserControl;

        /// <summary>
        /// Public because other code reaches the purchase window directly. Its DataContext is cast
        /// to InAppPurchaseViewModel in the constructor.
        /// </summary>
        public TALREVIK.Views.UC.wInAppPurchase owInAppPurchase;

        #endregion User Controls

        #region ViewModel class

        private TALREVIK.ViewModel.UC.OverviewViewModel oOverviewViewModel;
        internal TALREVIK.ViewModel.UC.ScanResultViewModel oScanResultViewModel;

        TALREVIK.ViewModel.UC.ScanViewModel oScanViewModel;

        private GeneralSettingsViewModel oGeneralSettingsViewModel;

        private TALREVIK.ViewModel.UC.ActivateNowViewModel oActivateNowViewModel;
        private TALREVIK.ViewModel.UC.CleaningViewModel oCleaningViewModel;
        private TALREVIK.ViewModel.UC.FinishViewModel oFinishViewModel;
        private TALREVIK.ViewModel.UC.BackupHomeViewModel oBackupHomeViewModel;
        private TALREVIK.ViewModel.UC.RestoreViewModel oRestoreViewModel;
        private TALREVIK.ViewModel.UC.AboutUsViewModel oAboutUsViewModel;

        SplashViewModel oSplashViewModel;
        /// <summary>
        /// Stays eNone until a backup or restore operation changes it.
        /// </summary>
        cUIEnum.eRescueWizardOperation eBackupRestoreStatus = cUIEnum.eRescueWizardOperation.eNone;

        internal TALREVIK.ViewModel.UC.InAppPurchaseViewModel oInAppPurchaseViewModel;


        #endregion ViewModel class


        #region UI_Params       

        private bool _IsActivation_IconMove;
        
        #region Telephone_Count_On_TaskBar
        private int _TotalIssueCount;
        public int TotalIssueCount
        {
            get
            {
                return _TotalIssueCount;
            }
            set
            {
                _TotalIssueCount = value;
                OnPropertyChanged("TotalIssueCount");
            }
        }
        #endregion


        /// <summary>
        /// To Select Window state of mian window
        /// </summary>
        private WindowState _windowState;
        /// <summary>
        /// The silent start-up branches set this to Minimized before the window exists.
        /// </summary>
        public WindowState windowState
        {
            get
            {
                return _windowState;
            }
            set
            {
                _windowState = value;
                OnPropertyChanged("windowState");
            }
        }

        /// <summary>
        /// To Select User Control to show, that is showing in the main window
        /// </summary>
        private object _ShowUserControl;
        /// <summary>
        /// Typed as object: the constructor assigns an empty List&lt;Object&gt;, while other code
        /// assigns a user control.
        /// </summary>
        public object ShowUserControl
        {
            get
            {
                return _ShowUserControl;
            }
            set
            {
                _ShowUserControl = value;
                OnPropertyChanged("ShowUserControl");
            }
        }

        /// <summary>
        /// To Select User Control to show,in tab view box
        /// </summary>
        private object _ChildUserControl;
        public object ChildUserControl
        {
            get
            {
                return _ChildUserControl;
            }
            set
            {
                _ChildUserControl = value;
                OnPropertyChanged("ChildUserControl");
            }
        }

        /// <summary>
        /// Store the Count to Show on the StartUp Manager tab
        /// </summary>
        private int _RedIconCount;
        public int RedIconCount
        {
            get
            {
                return _RedIconCount;
            }
            set
            {
                _RedIconCount = value;
                OnPropertyChanged("RedIconCount");
            }
        }

        private int _xMousePos;
        public int xMousePos
        {
            get
            {
                return _xMousePos;
            }
            set
            {
                _xMousePos = value;
                OnPropertyChanged("xMousePos");
            }
        }

        private int _xMouseMovePos;
        public int xMouseMovePos
        {
            get
            {
                return _xMouseMovePos;
            }
            set
            {
                _xMouseMovePos = value;
                OnPropertyChanged("xMouseMovePos");
            }
        }

        /// <summary>
        /// To Maintain the LanguageSelection
        /// </summary>
        private CountryNameModel _SelectedLanguage;
        /// <summary>
        /// The first assignment, while the backing field is null, only stores the value. Later
        /// changes go through ChangeApplicationLanguage. A null value throws once a language is
        /// set.
        /// </summary>
        public CountryNameModel SelectedLanguage
        {
            get
            {
                return _SelectedLanguage;
            }

            set
            {
                // Captured before any change so the old selection can be put back from the
                // dispatcher.
                var origValue = _SelectedLanguage;
                if (_SelectedLanguage != null && SelectedLanguage.ID != value.ID)
                {
                    // On failure the new value is never stored and no PropertyChanged is raised.
                    // The old value is re-assigned at ContextIdle.
                    if (!ChangeApplicationLanguage(value, true))
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
                        {
                            _SelectedLanguage = origValue;
                        }, DispatcherPriority.ContextIdle);
                        return;
                    }
                }
                _SelectedLanguage = value;
                OnPropertyChanged("SelectedLanguage");
            }
        }

        /// <summary>
        /// To Select Start UP move UI
        /// </summary>
        private bool _IsStartupManager_RedIconMove;
        public bool IsStartupManager_RedIconMove
        {
            get
            {
                return _IsStartupManager_RedIconMove;
            }
            set
            {
                _IsStartupManager_RedIconMove = value;
                OnPropertyChanged("IsStartupManager_RedIconMove");
            }
        }

        /// <summary>
        /// To Indicate Discount for limited time user Offer
        /// </summary>
        private eDiscount _oOfferDiscount;
        public eDiscount oOfferDiscount
        {
            get
            {
                return _oOfferDiscount;
            }
            set
            {
                _oOfferDiscount = value;
                OnPropertyChanged("oOfferDiscount");
            }
        }

        private cEnumsAll.ePhoneTabStatus _oOfferType;
        public cEnumsAll.ePhoneTabStatus oOfferType
        {
            get
            {
                return _oOfferType;
            }
            set
            {
                _oOfferType = value;
                OnPropertyChanged("oOfferType");
            }
        }

        /// <summary>
        /// To Indicate Registration Button view type i.e; Trial or Buy Now Button
        /// </summary>
        private bool _IsTrialVersion;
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


        private bool _IsShowRecommendedButton;
        public bool IsShowRecommendedButton
        {
            get
            {
                return _IsShowRecommendedButton;
            }
            set
            {
                _IsShowRecommendedButton = value;
                OnPropertyChanged("IsShowRecommendedButton");
            }
        }


        /// <summary>
        /// Setting the search Filter
        /// </summary>
        private bool _IsSearchTxtFilter;
        public bool IsSearchTxtFilter
        {
            get
            {
                return _IsSearchTxtFilter;
            }

            set
            {
                _IsSearchTxtFilter = value;
                OnPropertyChanged("IsSearchTxtFilter");
            }
        }


        private bool _IsExpandButton;
        public bool IsExpandButton
        {
            get
            {
                return _IsExpandButton;
            }
            set
            {
                _IsExpandButton = value;
                OnPropertyChanged("IsExpandButton");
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


        private bool _IsVisibleBackButton;
        public bool IsVisibleBackButton
        {
            get
            {
                return _IsVisibleBackButton;
            }
            set
            {
                _IsVisibleBackButton = value;
                OnPropertyChanged("IsVisibleBackButton");
            }
        }

        private string _LoaderDisplayText;
        public string LoaderDisplayText
        {
            get
            {
                return _LoaderDisplayText;
            }
            set
            {
                _LoaderDisplayText = value;
                OnPropertyChanged("LoaderDisplayText");
            }
        }


        private string _TelephoneTooltipText;
        public string TelephoneTooltipText
        {
            get
            {
                return _TelephoneTooltipText;
            }
            set
            {
                _TelephoneTooltipText = value;
                OnPropertyChanged("TelephoneTooltipText");
            }
        }


        /// <summary>
        /// To check if settings is visible or not 
        /// </summary>
        public bool IsSettingsVisible
        {
            get
            {
                // True only when a grid is set and has been laid out with a height above zero. A
                // grid that was never measured reads as hidden.
                return SettingsGrid != null && SettingsGrid is Grid && ((Grid)SettingsGrid).ActualHeight > 0;
            }
        }

        /// <summary>
        /// Settings Blur effect
        /// </summary>
        private Effect _SettingsBlurEffect;
        public Effect SettingsBlurEffect
        {
            get
            {
                return _SettingsBlurEffect;
            }
            set
            {
                _SettingsBlurEffect = value;
                OnPropertyChanged("SettingsBlurEffect");
            }
        }

        /// <summary>
        /// Settings Grid
        /// </summary>        
        private Grid _SettingsGrid;
        public Grid SettingsGrid
        {
            get
            {
                return _SettingsGrid;
            }
            set
            {
                _SettingsGrid = value;
                OnPropertyChanged("SettingsGrid");
            }
        }

        /// <summary>
        /// Right side Grid
        /// </summary>
        public object _RightSideGrid;
        /// <summary>
        /// The backing field is public, so writes to _RightSideGrid bypass the change notification.
        /// </summary>
        public object RightSideGrid
        {
            get
            {
                return _RightSideGrid;
            }
            set
            {
                _RightSideGrid = value;
                OnPropertyChanged("RightSideGrid");
            }
        }

        /// <summary>
        /// To Select Activation UI
        /// </summary>
        public bool IsActivation_IconMove
        {
            get
            {
                return _IsActivation_IconMove;
            }
            set
            {
                _IsActivation_IconMove = value;
                OnPropertyChanged("IsActivation_IconMove");
            }
        }




        #endregion UI_Params

        /// <summary>
        /// Wired in the constructor with DoWork and RunWorkerCompleted, but not started there.
        /// </summary>
        private BackgroundWorker bgInstallApp;

        private cProgressArgs CurrentCleanProgress;

        private cDateRangeConfig oFoundRange;

        private int nCounter;

    }
}
