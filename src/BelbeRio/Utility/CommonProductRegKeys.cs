namespace BelbeRio.Utility
{
    /// <summary>
    /// Registry names shared by the program's parts.
    /// </summary>
    public static class CommonProductRegKeys
    {
        /// <summary>Windows' font table (HKLM).</summary>
        public const string CommonUpdFontRegistryPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts";
        /// <summary>True until the application font is installed (product key).</summary>
        public const string CommonUpdFontSettingsChanged = "UpdFontSettingsChanged";
        /// <summary>The arguments a second instance hands to the running one (user key).</summary>
        public const string CommonAppStartupArgs = "AppStartupArgs";
    }
}
