namespace BelbeRio.Base
{
    /// <summary>Value names under the product's registry key that the main window reads and writes.</summary>
    public static class cRegistryKeyValueStrings
    {
        /// <summary>1: closing the main window quits instead of going to the tray (the notifiers read it under this name too).</summary>
        public const string _CloseToSystemTray = "DoNotCloseToTray";

        /// <summary>1: the program restarts for a language change (cConstants.STR_RESTART_APP).</summary>
        public const string _IsLanguageChange = "IsLanguageChange";
    }
}
