namespace TALREVIK.Utils
{
    /// <summary>
    /// cConstants: command-line switches and fixed names of the UI.
    /// </summary>
    internal static class cConstants
    {
        // Command-line switches, in the form of GlobalObjects.FLAG_* (the silent activation switch is FLAG_SILENTACTIVATION).
        internal const string C_GET_COUNTRY_PARAM = "/getcountry";

        internal const string C_SILENT_PARAM = "/silent";

        internal const string C_SILENT_ACTIVATION_PARAM = BelbeRio.Base.GlobalObjects.FLAG_SILENTACTIVATION;

        internal const string C_SILENT_ACTIVATION_PARAM_BGMGR = "/silentactivationbgmgr";

        internal const string C_UNINSTALL_PARAM = "/uninstall";

        internal const string C_UNINSTALL_TRACK_PARAM = "/uninstalltrack";

        internal const string C_BUNDLE_PARAM = "/bundle";

        // Common registry value set before the language restart ("-auxRestarting"); the main window writes the same flag on a language change.
        internal const string STR_RESTART_APP = "IsLanguageChange";

        internal const string STRING_COLON = ":";
    }
}
