namespace BelbeRio.Base
{
    /// <summary>
    /// Registry value names of the licence details (LicenseManager).
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>The encrypted registration details (binary) under the activation key.</summary>
        public const string ACTIVATIONVERIFYREGVALUE = "RegDetails";
        /// <summary>The key hash a pre-registered build stores as its activation key.</summary>
        public const string BVANYPRODUCTKEYHASH = "PREREGISTERED-BUILD";
        /// <summary>1 when registered, read by the uninstaller (product key).</summary>
        public const string APPCOMMONISREGISTRATIONVALUENAME = "IsRegistered";
        /// <summary>1 when the trial or subscription expired, read by the uninstaller (product key).</summary>
        public const string APPCOMMONISEXPIRED = "IsExpired";
    }
}
