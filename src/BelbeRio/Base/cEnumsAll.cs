/*
 * Shared enums and string-carrying attributes, plus EnumHelper, which turns an enum value into
 * text using reflection. Each helper finds the field named by the value's ToString and reads the
 * Value of the first attribute of the wanted type on that field. It falls back to the member name
 * when there is no such attribute. Several enums repeat Win32 constants: window animation,
 * MoveFileEx and process access flags, shell folder IDs and shutdown modes. Others attach Title
 * keys or Description codes for the helpers to return. The attribute classes are internal, so only
 * this assembly can apply them.
 */
using System;
namespace BelbeRio.Base
{
    /// <summary>
    /// Container for the nested enums, which are referenced as cEnumsAll.eName, and for one shared
    /// string constant.
    /// </summary>
    public class cEnumsAll
    {
        // common registry value of the install notice's "don't show again" box: the one GlobalObjects.GetImpInstdlgValue reads
        public const string g_UpdateOnExit = "ImpInstdlg";

        /// <summary>
        /// Win32 AnimateWindow flags, each a single bit, so they combine with OR. Example: AW_SLIDE
        /// | AW_HOR_POSITIVE = 262144 + 1 = 262145.
        /// </summary>
        [Flags]
        public enum AnimateWindowFlags
        {
            AW_HOR_POSITIVE = 1,
            AW_HOR_NEGATIVE = 2,
            AW_VER_POSITIVE = 4,
            AW_VER_NEGATIVE = 8,
            AW_CENTER = 16,
            AW_HIDE = 65536,
            AW_ACTIVATE = 131072,
            AW_SLIDE = 262144,
            AW_BLEND = 524288
        }
        /// <summary>
        /// Win32 MoveFileEx flags. MOVEFILE_DELAY_UNTIL_REBOOT (4) defers the operation until the
        /// next system start.
        /// </summary>
        [Flags]
        public enum RebootMoveFileFlags
        {
            MOVEFILE_REPLACE_EXISTING = 1,
            MOVEFILE_COPY_ALLOWED = 2,
            MOVEFILE_DELAY_UNTIL_REBOOT = 4,
            MOVEFILE_WRITE_THROUGH = 8,
            MOVEFILE_CREATE_HARDLINK = 16,
            MOVEFILE_FAIL_IF_NOT_TRACKABLE = 32
        }
        public enum DriverUpdateStatus
        {
            NotScanned,
            UpdateComplete,
            CompletePending
        }
        /// <summary>
        /// Win32 process access rights, combined with OR. Example: PROCESS_TERMINATE |
        /// PROCESS_QUERY_INFORMATION = 1 + 1024 = 1025.
        /// </summary>
        [Flags]
        public enum ProcessAccessType
        {
            PROCESS_TERMINATE = 1,
            PROCESS_CREATE_THREAD = 2,
            PROCESS_SET_SESSIONID = 4,
            PROCESS_VM_OPERATION = 8,
            PROCESS_VM_READ = 16,
            PROCESS_VM_WRITE = 32,
            PROCESS_DUP_HANDLE = 64,
            PROCESS_CREATE_PROCESS = 128,
            PROCESS_SET_QUOTA = 256,
            PROCESS_SET_INFORMATION = 512,
            PROCESS_QUERY_INFORMATION = 1024
        }
        public enum PROC_ARCHITECTURE
        {
            X64,
            X86,
            IA64,
            Unknown
        }
        /// <summary>
        /// Shell folder IDs sit below 256, while the CSIDL_FLAG_ values are bits inside
        /// CSIDL_FLAG_MASK (65280, the high byte of the low word) and are ORed onto an ID. Example:
        /// CSIDL_APPDATA | CSIDL_FLAG_CREATE = 26 + 32768 = 32794.
        /// </summary>
        public enum CSIDL
        {
            CSIDL_ADMINTOOLS = 48,
            CSIDL_ALTSTARTUP = 29,
            CSIDL_APPDATA = 26,
            CSIDL_BITBUCKET = 10,
            CSIDL_CDBURN_AREA = 59,
            CSIDL_COMMON_ADMINTOOLS = 47,
            CSIDL_COMMON_ALTSTARTUP = 30,
            CSIDL_COMMON_APPDATA = 35,
            CSIDL_COMMON_DESKTOPDIRECTORY = 25,
            CSIDL_COMMON_DOCUMENTS = 46,
            CSIDL_COMMON_FAVORITES = 31,
            CSIDL_COMMON_MUSIC = 53,
            CSIDL_COMMON_OEM_LINKS = 58,
            CSIDL_COMMON_PICTURES = 54,
            CSIDL_COMMON_PROGRAMS = 23,
            CSIDL_COMMON_STARTMENU = 22,
            CSIDL_COMMON_STARTUP = 24,
            CSIDL_COMMON_TEMPLATES = 45,
            CSIDL_COMMON_VIDEO = 55,
            CSIDL_COMPUTERSNEARME = 61,
            CSIDL_CONNECTIONS = 49,
            CSIDL_CONTROLS = 3,
            CSIDL_COOKIES = 33,
            CSIDL_DESKTOP = 0,
            CSIDL_DESKTOPDIRECTORY = 16,
            CSIDL_DRIVES = 17,
            CSIDL_FAVORITES = 6,
            CSIDL_FLAG_CREATE = 32768,
            CSIDL_FLAG_DONT_VERIFY = 16384,
            CSIDL_FLAG_MASK = 65280,
            CSIDL_FLAG_NO_ALIAS = 4096,
            CSIDL_FLAG_PER_USER_INIT = 2048,
            CSIDL_FONTS = 20,
            CSIDL_HISTORY = 34,
            CSIDL_INTERNET = 1,
            CSIDL_INTERNET_CACHE = 32,
            CSIDL_LOCAL_APPDATA = 28,
            CSIDL_MYDOCUMENTS = 12,
            CSIDL_MYMUSIC = 13,
            CSIDL_MYPICTURES = 39,
            CSIDL_MYVIDEO = 14,
            CSIDL_NETHOOD = 19,
            CSIDL_NETWORK = 18,
            CSIDL_PERSONAL = 5,
            CSIDL_PRINTERS = 4,
            CSIDL_PRINTHOOD = 27,
            CSIDL_PROFILE = 40,
            CSIDL_PROGRAM_FILES = 38,
            CSIDL_PROGRAM_FILES_COMMON = 43,
            CSIDL_PROGRAM_FILES_COMMONX86 = 44,
            CSIDL_PROGRAM_FILESX86 = 42,
            CSIDL_PROGRAMS = 2,
            CSIDL_RECENT = 8,
            CSIDL_RESOURCES = 56,
            CSIDL_RESOURCES_LOCALIZED = 57,
            CSIDL_SENDTO = 9,
            CSIDL_STARTMENU = 11,
            CSIDL_STARTUP = 7,
            CSIDL_SYSTEM = 37,
            CSIDL_SYSTEMX86 = 41,
            CSIDL_TEMPLATES = 21,
            CSIDL_WINDOWS = 36
        }
        /// <summary>
        /// The numbers are explicit and not consecutive, so they must not be renumbered.
        /// DescriptionOf returns the culture code. Example: Portuguese_Brazil gives "pt-br".
        /// </summary>
        public enum LangId
        {
            [Description("ar-sa")]
            Arabic__Saudi_Arabia_ = 15,
            [Description("ca")]
            Catalan = 22,
            [Description("zh-cn")]
            Chinese_PRC = 23,
            [Description("zh-hk")]
            Chinese_Hong_Kong_SAR = 24,
            [Description("zh-tw")]
            Chinese__Taiwan_ = 26,
            [Description("da")]
            Danish = 29,
            [Description("nl")]
            Dutch_Standard = 30,
            [Description("en")]
            English = 33,
            [Description("fi")]
            Finnish = 47,
            [Description("fr")]
            French_Standard = 48,
            [Description("de")]
            German_Standard = 54,
            [Description("el")]
            Greek = 59,
            [Description("hu")]
            Hungarian = 62,
            [Description("it")]
            Italian_Standard = 66,
            [Description("ja")]
            Japanese = 68,
            [Description("ko")]
            Korean = 69,
            /// <summary>
            /// Has no Description, so DescriptionOf returns the member name "Norwegian_Nynorsk"
            /// rather than a culture code.
            /// </summary>
            Norwegian_Nynorsk = 76,
            [Description("no")]
            Norwegian_Bokmal = 77,
            [Description("pl")]
            Polish = 78,
            [Description("pt")]
            Portuguese_Portugal = 79,
            [Description("pt-br")]
            Portuguese_Brazil = 80,
            [Description("ro")]
            Romanian = 82,
            [Description("ru")]
            Russian = 84,
            [Description("sl")]
            Slovenian = 90,
            [Description("es")]
            Spanish_Spain = 92,
            [Description("sv")]
            Swedish = 112,
            [Description("sv-fi")]
            Swedish_Finland = 113,
            [Description("tr")]
            Turkish = 117,
            [Description("uk")]
            Ukrainian = 118
        }
        public enum eAccountActions
        {
            Unknown,
            SignIn,
            SignUp,
            ExportSignIn,
            ExportSignUp
        }
        /// <summary>
        /// Flag values, so both flows together are CHECKOUTINAPP | CHECKOUTWEB = 3, and None (0)
        /// means neither.
        /// </summary>
        [Flags]
        public enum eActivationFlow
        {
            None = 0,
            CHECKOUTINAPP = 1,
            CHECKOUTWEB = 2
        }
        public enum eAppModelType
        {
            None,
            PAID,
            TRIAL,
            PAIDSKIPSINGIN
        }
        /// <summary>
        /// Each member carries a short tag that TitleOf returns. Example: From_MainWindow gives
        /// "mainwdw". Members take implicit values 0 upward, so inserting one shifts the numbers
        /// after it but not their tags.
        /// </summary>
        public enum eAppNagTracking
        {
            [Title("none")]
            None,
            [Title("tnpnp")]
            From_PNPDetectNag,
            [Title("trappcrs")]
            From_AppCrashNag,
            [Title("cunow")]
            From_CenterUpgradeNow,
            [Title("cunowinfo")]
            From_CenterUpgradeNowInfo,
            [Title("tnnrml")]
            From_TrayNotifierNormal,
            [Title("tnupgrd")]
            From_TrayNotifierUpgraded,
            [Title("tndisng")]
            From_TrayNotifierDiscountNag,
            [Title("rstwin")]
            From_ResultWindow,
            [Title("actwnd")]
            From_ActivateWindow,
            [Title("cstactwnd")]
            From_CustomActivateWindow,
            [Title("rstsgldrvwin")]
            From_SingleResultWindow,
            [Title("bkpactwin")]
            From_BackupActivateWindow,
            [Title("rstractwin")]
            From_RestoreActivateWindow,
            [Title("strtmenu")]
            From_StartMenuCommand,
            [Title("overactv")]
            From_OverviewActivateCommand,
            [Title("scnngwin")]
            From_ScanNAGCompleteWindow,
            [Title("mainwdw")]
            From_MainWindow,
            [Title("mainttle")]
            From_MainWindowTitle,
            [Title("mainwdwgift")]
            From_MainWindowGiftBox,
            [Title("scnrsltact")]
            From_ScanResultActivate,
            [Title("instlwdw")]
            From_DriverInstallWindow,
            [Title("overdscnt")]
            From_OverviewDiscountWindow,
            [Title("finishdscnt")]
            From_FinishScreenDiscWindow,
            [Title("cppping")]
            From_CenterPPINag
        }
        public enum eAstroReportType
        {
            None,
            AstroReport,
            LoveReport
        }
        public enum eBrowserType
        {
            None,
            InternetExplorer,
            Firefox,
            GoogleChrome,
            Edge,
            Opera,
            Safari
        }
        public enum eCheckOutType
        {
            None,
            SINGLEPLAN,
            MULTIPLEPLAN
        }
        /// <summary>
        /// TitleOf returns a resource-style key per rating, for example Fair gives
        /// "IDS_OVERVIEWHEAD1_FAIR".
        /// </summary>
        public enum eCompletePending
        {
            [Title("IDS_OVERVIEWHEAD1_POOR")]
            Poor,
            [Title("IDS_OVERVIEWHEAD1_FAIR")]
            Fair,
            [Title("IDS_OVERVIEWHEAD1_GOOD")]
            Good
        }
        /// <summary>
        /// CompletePending (1) and PartialCleaning (4) share the key IDS_OVERVIEWHEAD1. TitleOf
        /// gives both the same text, while their numeric values stay distinct.
        /// </summary>
        public enum eCleanStatus
        {
            [Title("IDS_NOTSCANNED_TITLE")]
            NotScanned,
            [Title("IDS_OVERVIEWHEAD1")]
            CompletePending,
            [Title("IDS_OVERVIEWHEAD2")]
            NoTracesFound,
            [Title("IDS_OVERVIEWHEAD3")]
            CleanComplete,
            [Title("IDS_OVERVIEWHEAD1")]
            PartialCleaning
        }
        public enum eCustomActivation
        {
            ACTIVATION_SCREEN,
            BACKUP_SCREEN,
            RESTORE_SCREEN
        }
        public enum eExtDownloadStatus
        {
            Unknown,
            DownloadReady,
            DownloadFailed,
            DownloadUnknownError,
            DownloadedAndInstalled
        }
        public enum eExtensionActions
        {
            Unknown,
            InternetExplorerInstall,
            InternetExplorerExtensionInstall,
            InternetExplorerExtensionLaunch,
            FirefoxInstall,
            FirefoxExtensionInstall,
            FirefoxExtensionLaunch,
            ChromeInstall,
            ChromeExtensionInstall,
            ChromeExtensionLaunch
        }
        /// <summary>
        /// A flags enum whose None (0) means no section selected; TitleOf(None) gives "IDS_NONE".
        /// </summary>
        [Flags]
        public enum eFreeCleanSection
        {
            [Title("IDS_NONE")]
            None = 0,
            [Title("IDS_DRIVER_UPDATER")]
            DriverUpdater = 1
        }
        public enum eGeneralSetting
        {
            GeneralSettings,
            Drivers,
            IgnoreDriver,
            Schedule,
            Network,
            SystemRestorePoint
        }
        public enum eInAppPurchasePaddleSreen
        {
            None,
            PlanScreen,
            InAppScreen,
            ThankYouScreen
        }
        public enum eInstallStatus
        {
            NA,
            InstalledEnabled,
            InstalledDisabled,
            NotInstalled
        }
        /// <summary>
        /// None is -1, so the real tabs number from Overview = 0 to ActivateNow = 5.
        /// </summary>
        public enum eMainMenuTabs
        {
            None = -1,
            Overview,
            Scan,
            Backup,
            Restore,
            Settings,
            ActivateNow
        }
        /// <summary>
        /// Cleaning takes 16 implicitly. TbSummary is fixed at 19, so no member has the values 17
        /// or 18. The members after it continue from 20 (TbSystem) to 31 (PurchaseNag).
        /// </summary>
        public enum eMainScreen
        {
            Unknown,
            Overview,
            Scan,
            ScanResult,
            Finish,
            ActivateNow,
            Help,
            MessageDialog,
            Settings,
            FeedBack,
            EnterLicense,
            CheckForUpdate,
            TechnicalSuport,
            FAQs,
            WebSite,
            AboutUs,
            Cleaning,
            TbSummary = 19,
            TbSystem,
            TbWeb,
            BuyNowSlider,
            BuyNow,
            AddExclusion,
            OverviewWithPurchaseNag,
            Backup,
            Restore,
            UpdateHistory,
            TroubleShoot,
            ActivateNowCustom,
            PurchaseNag
        }
        public enum ePCNetworkSC
        {
            Firewall,
            Antivirus,
            GuestAccount,
            RemoteDesktop,
            RemoteAssistance,
            WinSharedResource
        }
        public enum ePPINagContent
        {
            First,
            Second,
            Third,
            Fourth,
            Repeat
        }
        public enum eLanguageShortName
        {
            en
        }
        public enum eScanType
        {
            Driver,
            BITCPComponent
        }
        public enum eScanResultStatus
        {
            UpToDate,
            OutDated,
            NotFound,
            ToBeUpdated,
            Updated,
            FixingFailed
        }
        public enum eBITDrvSeverity
        {
            Sev_Normal,
            Drv_Outdated,
            Sev_Critical
        }
        public enum ePPINagType
        {
            None,
            TrayNag,
            CenterNag
        }
        /// <summary>
        /// Members take implicit values in order, NONE = 0 up to COMECERO = 15. Inserting or
        /// reordering a member changes every stored number after it.
        /// </summary>
        public enum ePaymentGetWay
        {
            NONE,
            PAYPRO,
            FASTSPRING,
            UPCLICK,
            PADDLE,
            UNKNOWN,
            STRIPE,
            CCAVENUE,
            TEST,
            NEXWAY,
            GOOGLE_INAPP,
            IOS_INAPP,
            UNKNOWN1,
            AMAZONPAY_INAPP,
            RAZORPAY,
            COMECERO
        }
        public enum ePhoneTabStatus
        {
            None,
            ShowPhoneTab,
            ShowActivateNow,
            ShowRegisteredStatus,
            ShowRecommended,
            ShowWebOffer,
            Tipoftheday
        }
        public enum ePsychicUserType
        {
            None,
            Your,
            YourPartener
        }
        public enum eRealtimeMonitorType
        {
            None,
            WindowsHostFile,
            BrowserStartPage,
            StartupItem,
            ApplicationEventLog,
            RecycleBinItem
        }
        /// <summary>
        /// LogOff, Shutdown and Reboot are 0 to 2, and each forced variant adds 4. Example:
        /// ForcedReboot = 2 + 4 = 6, and ForcedPowerOff = 8 + 4 = 12.
        /// </summary>
        public enum eShutDownType
        {
            LogOff,
            Shutdown,
            Reboot,
            ForcedLogOff = 4,
            ForcedShutdown = 5,
            ForcedReboot = 6,
            PowerOff = 8,
            ForcedPowerOff = 12
        }
        public enum eStatus
        {
            Excellent,
            Low,
            Medium,
            High,
            Severe
        }
        /// <summary>
        /// Numbering starts at 1, so DrivePartition is 1 and BasicHardwareDetails is 11; no member
        /// has 0, the default of an unset field.
        /// </summary>
        [Serializable]
        public enum eSubSection
        {
            DrivePartition = 1,
            CPUSpeed,
            CPUUsage,
            TotalPhysicalMemory,
            UsedPhysicalMemory,
            FreePhysicalMemory,
            Temperature,
            NetworkDetails,
            WindowServices,
            DriveDetails,
            BasicHardwareDetails
        }
        public enum eWebBrowserSettings
        {
            ENABLE_SCRIPTING = 1400,
            ENABLE__PROGRAMATIC_CLIPBROARD = 1407,
            ENABLE_WEBBROSWER_SCRIPT = 1206,
            ENABLE_ACTIVEX = 1200
        }
    }
    /// <summary>
    /// Holds one string fixed at construction; TitleOf reads it through Value.
    /// </summary>
    internal class TitleAttribute : Attribute
    {
        private string _value;

        public string Value
        {
            get { return _value; }
        }

        public TitleAttribute(string value)
        {
            _value = value;
        }
    }
    /// <summary>
    /// Holds one string fixed at construction; GeneralOf reads it through Value.
    /// </summary>
    internal class GeneralAttribute : Attribute
    {
        private string _value;

        public string Value
        {
            get { return _value; }
        }

        public GeneralAttribute(string value)
        {
            _value = value;
        }
    }
    /// <summary>
    /// This file does not import System.ComponentModel, so [Description("...")] on LangId binds to
    /// this class. DescriptionOf reads Value, the constructor argument. The settable Description
    /// property is separate and is not read by DescriptionOf.
    /// </summary>
    internal class DescriptionAttribute : Attribute
    {
        private string _value;
        private string _description;

        public string Value
        {
            get { return _value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public DescriptionAttribute(string value)
        {
            _value = value;
        }
    }
    /// <summary>
    /// Holds one string fixed at construction; URLOf reads it through Value.
    /// </summary>
    internal class URLAttribute : Attribute
    {
        private string _value;

        public string Value
        {
            get { return _value; }
        }

        public URLAttribute(string value)
        {
            _value = value;
        }
    }
    /// <summary>
    /// Each helper resolves the enum field by the name ToString gives, so a value that equals a
    /// single named member maps to that member's field. Each returns the first attribute's Value,
    /// or the member name when there is none. TitleOf, GeneralOf and DescriptionOf are extension
    /// methods; TGenOf and URLOf must be called as EnumHelper methods.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// T names the attribute type to look for. Its Value property is found by name through
        /// reflection and cast to string, so any attribute used here needs a string property called
        /// Value. Inherited attributes are not searched.
        /// </summary>
        public static string TGenOf<T>(Enum value)
        {
            var fieldInfo = value.GetType().GetField(value.ToString());

            var attribs = fieldInfo.GetCustomAttributes(typeof(T), false);
            return (attribs.Length > 0) ? (string)attribs[0].GetType().GetProperty("Value").GetValue(attribs[0], null) : value.ToString();
        }
        public static string GeneralOf(this Enum value)
        {
            var fieldInfo = value.GetType().GetField(value.ToString());

            var attribs = fieldInfo.GetCustomAttributes(typeof(GeneralAttribute), false) as GeneralAttribute[];
            // An empty array means the member has no GeneralAttribute, so the member name is
            // returned. Example: a member named Network without the attribute gives "Network".
            return (attribs.Length > 0) ? attribs[0].Value : value.ToString();
        }
        public static string TitleOf(this Enum value)
        {
            var fieldInfo = value.GetType().GetField(value.ToString());

            var attribs = fieldInfo.GetCustomAttributes(typeof(TitleAttribute), false) as TitleAttribute[];
            return (attribs.Length > 0) ? attribs[0].Value : value.ToString();
        }
        public static string DescriptionOf(this Enum value)
        {
            var fieldInfo = value.GetType().GetField(value.ToString());

            var attribs = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
            return (attribs.Length > 0) ? attribs[0].Value : value.ToString();
        }
        public static string URLOf(Enum value)
        {
            var fieldInfo = value.GetType().GetField(value.ToString());

            var attribs = fieldInfo.GetCustomAttributes(typeof(URLAttribute), false) as URLAttribute[];
            return (attribs.Length > 0) ? attribs[0].Value : value.ToString();
        }
    }
}
