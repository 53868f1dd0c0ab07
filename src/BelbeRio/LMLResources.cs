namespace BelbeRio
{
    /// <summary>
    /// Licence-manager texts and the digit table of cEncryptDecrypt's 16-character hashes.
    /// </summary>
    public static class LMLResources
    {
        public const string MIS_SETTINGS = "LicenseManager: reading or writing the activation details failed";

        public static readonly char[] HEX_NUMBERLIST = "0123456789ABCDEF".ToCharArray();
    }
}
