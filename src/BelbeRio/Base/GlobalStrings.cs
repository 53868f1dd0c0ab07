namespace BelbeRio.Base
{
    /// <summary>
    /// Registry names the PPI nag reads: the common-key value that holds the partner (as the trial nag's twin code reads
    /// "SEUploadInfo") and its default.
    /// </summary>
    public static class GlobalStrings
    {
        public const string REGKEY_COMMON_REG_KEY = "SEUploadInfo";
        public const string REGKEY_LASTSCAN_PROGNAME_s = "DefaultPartner";
    }
}
