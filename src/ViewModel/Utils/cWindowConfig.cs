namespace TALREVIK.ViewModel.Utils
{
    /// <summary>
    /// Names (x:Name) of the main window and of its parts that cWindowsUtils looks up.
    /// </summary>
    internal static class MainWindowConfig
    {
        /// <summary>
        /// Must stay equal to the default sWindowName of CloseOtherWindows. Most lookups ignore
        /// case, but ShowHideControl, EnableDisableOnSlider and FindName compare names exactly.
        /// </summary>
        internal const string Name = "MainWindowWindow";

        internal const string MainWindowTabHeaderView = "MainWindowTabHeaderView";

        internal const string StatusBarButton = "StatusBarButton";

        internal const string ResultDataGrid = "ResultDataGrid";

        /// <summary>
        /// These grid names are matched with exact case in EnableDisableOnSlider.
        /// </summary>
        internal const string BaseGrid = "BaseGrid";

        internal const string MainWindowHostControl = "MainWindowHostControl";

        internal const string MainWindowHost = "MainWindowHost";

        internal const string TermThreatInfoHostControl = "TermThreatInfoHostControl";

        internal const string TermThreatInfoHost = "TermThreatInfoHost";
    }

    /// <summary>
    /// Names of the title-bar controls that stay enabled while the rest of a window is disabled.
    /// </summary>
    internal static class LocationConfig
    {
        /// <summary>
        /// IsControlAlwaysEnable keeps all five of these enabled. The Window and UserControl
        /// overloads of SetEnableDisableControls skip only four of them, not
        /// ChangeTabButtonControl.
        /// </summary>
        internal const string CloseAppButtonControl = "CloseAppButtonControl";

        internal const string MinimizeAppButtonControl = "MinimizeAppButtonControl";

        internal const string ChangeViewButtonControl = "ChangeViewButtonControl";

        internal const string ChangeTabButtonControl = "ChangeTabButtonControl";

        internal const string SearchTextBoxControl = "SearchTextBoxControl";
    }

    /// <summary>
    /// Window name of the PPI nag (WindowPPINag, x:Name="PPINag").
    /// </summary>
    internal static class PPIAlertConfig
    {
        internal const string Name = "PPINag";
    }

    /// <summary>
    /// Window name of the shield (event-monitor) toast, WindowTrayAppEventMonitor.
    /// </summary>
    internal static class ShieldNagConfig
    {
        internal const string Name = "AppEventMonitor";
    }
}
