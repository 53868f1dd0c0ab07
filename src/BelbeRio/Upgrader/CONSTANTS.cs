namespace BelbeRio.Upgrader
{
    /// <summary>
    /// app.config keys of the upgrader: the count of update XML urls and their keys (UPDATE_URL_1 .. UPDATE_URL_n),
    /// the action centre and phone urls, and the url part swapped on Windows 7 (no TLS 1.2 by default there).
    /// </summary>
    public static class CONSTANTS
    {
        public const string STR_UPDATE_COUNT = "UPDATE_URL_COUNT";
        public const string STR_UPDATE_URL_PREFIX = "UPDATE_URL_";
        public const string STR_UPDATE_ACTCENTER_URL = "ACTCENTER_URL";
        public const string STR_UPDATE_PHONE_URL = "PHONE_URL";
        public const string STR_OS_PRE_WIN7_REPLACE_URL = "https://";
        public const string STR_OS_PRE_WIN7_URL = "http://";
    }
}
