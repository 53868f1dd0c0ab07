/*
 * Groups the enums used to tag commands and screen actions passed between view models; each enum
 * gives its members explicit values, and most reserve 0 for Unknown.
 */
namespace TALREVIK.ViewModel.Utils
{
    public class cEventHandler
    {
        public enum eOverview
        {
            Unknown = 00,
            StartScan = 01,
            CustomScan = 02,
            LoadLastScanResults = 03,
            Cleaning = 04
        };
        /// <summary>
        /// Unlike most of these enums, 0 here is a real screen, Overview, so an unassigned field of
        /// this type means Overview.
        /// </summary>
        public enum eResultChildScreen
        {
            Overview = 00,
            ScanResult = 01,
            Backup = 02,
            Restore = 03
        }
        public enum eScanResult
        {
            Unknown = 00,
            Finish = 01,
            Stop = 02,
            RemoveAll = 03,
            Activate = 04
        }
        public enum eActivateNow
        {
            Unknown = 00,
            ShowOverview = 01,
            SetActivateState = 02
        }

        public enum eScan
        {
            Unknown = 00,
            StopScan = 01,
            GBScore = 02,
            ScoreANdDevCount = 03
        }
        public enum eQuarantine
        {
            Unknown = 00,
            ShowOverview = 01,
            ShowTrialNag = 02
        }
        public enum ePrivacy
        {
            Unknown = 00,
            ShowOverview = 01
        }
        public enum eShieldType
        {
            Unknown = 00,
            WindowShieldEnable = 01,
            WindowShieldDisable = 02,
            InternetShieldEnable = 03,
            InternetShieldDisable = 04,
            StartupShieldEnable = 05,
            StartupShieldDisable = 06
        }
        public enum eSetting
        {
            Unknown = 00,
            ChangeLanguage = 01,
            StartCustomScan = 02,
            ShowOverview = 03
        }
        /// <summary>
        /// CloseNag and TrialNag share the value 1, so comparisons cannot tell them apart, and a
        /// switch that uses both as case labels does not compile.
        /// </summary>
        public enum eSliderNag
        {
            Unknown = 00,
            CloseNag = 01,
            TrialNag = 01
        }
        public enum eAboutUs
        {
            Unknown = 00,
            ShowOverview = 01
        }
        public enum eInAppAction
        {
            Unknown = 00,
            LoadInApp = 01,
            LoadStatus = 02,
            CartSkip = 03,
            CartView = 04
           
        }
        /// <summary>
        /// No member has the value 0, so a default or unassigned value of this type matches neither
        /// name.
        /// </summary>
        public enum eToolBox
        {
            StartupManager = 01,
            ToolBox = 02
        }
    }
}
