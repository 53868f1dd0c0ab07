using System;
using BelbeRio.Base;
using Microsoft.Win32;

namespace TALREVIK.Tests
{
    /// <summary>Removes the product's registry keys (HKLM, HKCU and the licence key) before and after a test.</summary>
    public class ProductRegistry : IDisposable
    {
        public ProductRegistry()
        {
            Clear();
        }

        public static void Clear()
        {
            DeleteTree(GlobalObjects.GetCommonAppDataKey());
            DeleteTree(GlobalObjects.GetCommonVARAppDataKey());
            DeleteTree(new LicenseManager().GetCommonActivationRegKey());
            DeleteTree(new LicenseManager().GetUserActivationRegKey());
        }

        private static void DeleteTree(string sFullKey)
        {
            int nSep = sFullKey.IndexOf('\\');
            string sRoot = sFullKey.Substring(0, nSep).ToUpperInvariant();
            RegistryKey oRoot = sRoot == "HKEY_CURRENT_USER" ? Registry.CurrentUser : Registry.LocalMachine;
            oRoot.DeleteSubKeyTree(sFullKey.Substring(nSep + 1), false);
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
