/*
 * Groups the enums the UI layer uses for dialog answers, popup kinds, tab indexes, wizard steps
 * and scan states, all nested in one class. Several enums carry Title, Description or General
 * attributes with IDS_ identifiers. A number of members are aliases that share a value with
 * another member.
 */
using System.Windows.Markup;
using System.ComponentModel;
using System.Web;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;

namespace TALREVIK.ViewModel.Utils
{
    public class cUIEnum
    {
        /// <summary>
        /// Members take the values 0 to 6 in declared order, so inserting one shifts the values of
        /// all those after it.
        /// </summary>
        public enum MessageDialog_Confirmation
        {
            OK,
            Cance,
            Yes,
            No,
            OKCancel,
            YesNo,
            YesNoCancel

        }
        public enum UpdatorDialog_Confirmation
        {
            Searching,
            Installing,
            Downloading,

        }
        /// <summary>
        /// Each troubleshooting entry carries a title identifier, a description identifier and a
        /// one-character General value.
        /// </summary>
        public enum eTroubleShoot
        {
            [BelbeRio.Base.Title("IDS_TROUBLE_FIXDEVICE_TITLE")]
            [BelbeRio.Base.Description("IDS_TROUBLE_FIXDEVICE_DESC")]
            [BelbeRio.Base.General(">")]
            FixDeviceError,

            [BelbeRio.Base.Title("IDS_TROUBLE_CLEAN_UNPLUG_TITLE")]
            [BelbeRio.Base.Description("IDS_TROUBLE_CLEAN_UNPLUG_DESC")]
            [BelbeRio.Base.General("?")]
            CleanUnplugged,

            [BelbeRio.Base.Title("IDS_TROUBLE_SYSTEM_INFORMATION_TITLE")]
            [BelbeRio.Base.Description("IDS_TROUBLE_SYSTEM_INFORMATION_DESC")]
            [BelbeRio.Base.General("<")]
            SystemInformation
        }

        /// <summary>
        /// Values are set explicitly to 0 to 3, so each member keeps its number even if members are
        /// reordered.
        /// </summary>
        public enum ePrivacyTabIndex
        {
            WindowShield = 0,
            InternetShield = 1,
            StartupManager = 2,
            BrowserCleaner = 3
        }

        /// <summary>
        /// None is declared first, so it is the value 0 that an unset field of this type holds.
        /// </summary>
        public enum ePopupNAGS
        {
            //NAGS
            None,
            INSTALL_NOTICE,
            TRUSTED_PUBLISHER,

            DRIVER_ITEM_DETAIL,

            DetectingProblem,

            DetectingErrors,

            ActivateNowCustom,

            System_Information,

            SINGLE_DRV_UPDATE,
            NAG_AFTER_SCANCOMPLETE,
            COMPONENT_ITEM_DETAIL
        }
        /// <summary>
        /// eNone aliases NotStarted (0), BackupCompleted aliases BackupResult (2) and
        /// RestoreCompleted aliases RestoreResult (4). Aliases compare equal to their targets, and
        /// ToString on such a value may return either name.
        /// </summary>
        public enum eRescueWizardOperation
        {
            NotStarted = 0,
            BackupProgress,
            BackupResult,
            RestoreProgress,
            RestoreResult,
            eNone = NotStarted,
            BackupCompleted = BackupResult,
            RestoreCompleted = RestoreResult
        };
        /// <summary>
        /// Numbering starts at GeneralSetting = 0, so SysRestorePtSetting ends up as 5.
        /// </summary>
        public enum eSettingTabIndex
        {
            GeneralSetting =0,
            DriverSetting,
            IgnoreSetting,
            ScheduleSetting,
            NetworkSetting,
            SysRestorePtSetting

        };
        public enum eQuarantineTabIndex
        {
            QuarantineList = 0,
            IgnoreList
        };

        public enum eScanStatus
        {
            [BelbeRio.Base.Title("IDS_STATUS_UNK")]
            NotStarted,
            [BelbeRio.Base.Title("IDS_NOTIFY_TITLE2")]
            ScanStarted,
            [BelbeRio.Base.Title("IDS_POOR")]
            ScanCompletedFound,
            [BelbeRio.Base.Title("IDS_NOTIFY_TITLE3")]
            CleanStarted,
            [BelbeRio.Base.Title("IDS_NOTIFY_TITLE4")]
            DriverInstallStarted,
            [BelbeRio.Base.Title("IDS_STATUS_UNK")]
            ToDO = NotStarted
        };
        /// <summary>
        /// Levels step by 25 from 0 to 100, for example 75 is Ancient. Critical equals Severe
        /// (100), NonCritical equals UptoDate (25), and Ancient, Severe and Critical share one
        /// Title identifier.
        /// </summary>
        public enum eDriverScanCompletedlevel
        {
            [BelbeRio.Base.Title("IDS_STATUS_UNK")]
            None = 0,
            [BelbeRio.Base.Title("IDS_UP_TO_DATE")]
            UptoDate = 25,
            [BelbeRio.Base.Title("IDS_IGNORED_STATUS")]
            Ignored = 50,
            [BelbeRio.Base.Title("IDS_SCAN_RESULT_STATUS_UPDATE")]
            Ancient = 75,
            [BelbeRio.Base.Title("IDS_SCAN_RESULT_STATUS_UPDATE")]
            Severe = 100,
            [BelbeRio.Base.Title("IDS_SCAN_RESULT_STATUS_UPDATE")]
            Critical = Severe,
            [BelbeRio.Base.Title("IDS_UP_TO_DATE")]
            NonCritical = UptoDate
        };
        /// <summary>
        /// Uses the same 0 to 100 scale in steps of 25. WeakCompleted aliases None, and High and
        /// Severe share one Title identifier.
        /// </summary>
        public enum eScanCompletedlevel
        {
            [BelbeRio.Base.Title("IDS_STATUS_UNK")]
            None = 0,
            [BelbeRio.Base.Title("IDS_LOW")]
            Low = 25,
            [BelbeRio.Base.Title("IDS_MEDIUM")]
            Moderate = 50,
            [BelbeRio.Base.Title("IDS_HIGH")]
            High = 75,
            [BelbeRio.Base.Title("IDS_HIGH")]
            Severe = 100,
            [BelbeRio.Base.Title("IDS_STATUS_UNK")]
            WeakCompleted = None
        };
        /// <summary>
        /// Collapsed is 0 and Expanded is 1.
        /// </summary>
        public enum eExpanderState
        {
            Collapsed,
            Expanded
        }
        /// <summary>
        /// None comes first, so it is the default value (0).
        /// </summary>
        public enum eMainEngineState
        {
            None,
            DriverInstallStopping
        }
        /// <summary>
        /// ShowOfferFinish is explicitly 0, so RestartFinish is 1.
        /// </summary>
        public enum eRecommendFinishOffer
        {
            ShowOfferFinish = 0,
            RestartFinish
        }

    }
}
