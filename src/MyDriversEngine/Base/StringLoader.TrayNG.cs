namespace BelbeRio.Base
{
    /// <summary>
    /// The obfuscator's named strings that the tray notifier view models (activation reminder, application event monitor,
    /// device detect) read from StringLoader: property names they raise, log texts, formats and language-string ids.
    /// </summary>
    public partial class StringLoader
    {
        #region WindowTrayActRemViewModel
        public const string s33377djmVuCCSAr = "Tag";
        public const string s4oELQdlLUOZ724 = "DisplayMsgwitInfo";
        public const string object_model_WindowTrayActRemViewModel_display_removal_message_with_info = "M_LOC_TRAY_NAG_ACTIVATION_REMINDER_TEXT";
        public const string s4oELVsprqXHGwyI9c = "M_LOC_TRAY_NAG_ACTIVATION_REMINDER_INFO_TEXT";
        public const string s4oELCilnjMW44h77 = "G";
        public const string s4oELOaenf96ZfVPik = "WindowTrayActRemViewModel : WindowTrayActRemViewModel";
        public const string s4oELDYOk09ZwljFwQ = "WindowTrayActRemViewModel : BindData";
        #endregion

        #region Shared by the tray notifier view models
        public const string s4oELKzGuIsfjgsaKw = "TrayNotifier : InitializeTimer";
        public const string s4oELPRcS2ltQdGFoR = "TrayNotifier : oCloseTimer_Tick";
        public const string sO3IlTAIvPfhmDGi4 = "IconBase64";
        #endregion

        #region WindowTrayAppEventMonitorViewModel
        public const string sKcPtcPN8ZaVD82Z = "AppCrashTitle";
        public const string sO3IlTRG2lZT5F1p7 = "AppCrashDesc";
        public const string sKcPtlcYscCujpFWd = "AppCrashDate";
        public const string sKcPtlF4ovAd2xpiw = "ProviderName";
        public const string sO3Il4YjMzZEsD3aL = "EventId";
        public const string sKcPtlm67uRmNX6Zp = "Logged";
        public const string O3ILxy3yolOraQV = "SystemRoot";
        public const string s4oEL7IxZ6LQbOdi = "\\";
        public const string KcPtRIajpJQHzYRe = "/l:{0}\\Windows\\System32\\winevt\\Logs\\{1}";
        public const string KcPtRIajpJWnCSPK = "Application.evtx";
        public const string KcPtRIajpJwmIJdH = "eventvwr.exe";
        public const string KcPtRIajpJMMnLQr = "M_LOC_TRAY_NAG_APP_CRASH_TITLE";
        public const string KcPtRIajpJdSFMsC = "M_LOC_TRAY_NAG_APP_CRASH_DESC";
        public const string KcPtRIajpJlyHtal = "d";
        public const string KcPtRIajpJFhfWrL = "WindowTrayAppEventMonitorViewModel : WindowTrayAppEventMonitorViewModel";
        public const string KcPtRIajpJQNicDt = "WindowTrayAppEventMonitorViewModel : ViewEventLog";
        public const string KcPtRIajRuXBsqFz = "WindowTrayAppEventMonitorViewModel : AcceptClicked";
        public const string s4oELPRcS2BcGlXfW = "WindowTrayAppEventMonitorViewModel : ResetData";
        public const string KcPtRIajZN3Cp9zDYPrHRqdqG3qzCA = "WindowTrayAppEventMonitorViewModel : CloseThis (UI thread)";
        public const string KcPtRIajpJCloseThis = "WindowTrayAppEventMonitorViewModel : CloseThis";
        #endregion

        #region WindowTrayDeviceDetectViewModel
        public const string sKcPtQbBPrvy1xyX = "Tag";
        public const string KcPtUZ3TrxOzc2Zt = "WindowTrayDeviceDetectViewModel : AcceptClicked";
        public const string KcPtUZ3TrxUUJBZ3 = "WindowTrayDeviceDetectViewModel : WindowTrayDeviceDetectViewModel";
        public const string KcPtUZ3TrxTZkDHCg = "WindowTrayDeviceDetectViewModel : BindData";
        public const string KcPtUZ3TrxLaRHJj3YwHHMdYcTsyTTE0u7 = "WindowTrayDeviceDetectViewModel : CloseThis (UI thread)";
        public const string KcPtUZ3TrxCloseThis = "WindowTrayDeviceDetectViewModel : CloseThis";
        #endregion
    }
}
