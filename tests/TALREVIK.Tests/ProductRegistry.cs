using System;
using BelbeRio.Base;
using Microsoft.Win32;

namespace TALREVIK.Tests
{
    /// <summary>Empties the product's registry keys (HKLM, HKCU and the licence key) before and after a test.</summary>
    /// <remarks>Mono keeps a registry key as a directory holding values.xml and caches each key it has opened, per process;
    /// deleting the key's directory makes any other process that holds it fail its next write (values.xml has no folder left)
    /// and its next enumeration. So the keys stay and only their values and subkeys go, written through at once.</remarks>
    public class ProductRegistry : IDisposable
    {
        public ProductRegistry()
        {
            // xUnit builds a new instance for each test, so the keys are emptied before every test
            // and again in Dispose.
            Clear();
        }

        public static void Clear()
        {
            Empty(GlobalObjects.GetCommonAppDataKey());
            Empty(GlobalObjects.GetCommonVARAppDataKey());
            // The licence keys' paths come from LicenseManager rather than from GlobalObjects.
            Empty(new LicenseManager().GetCommonActivationRegKey());
            Empty(new LicenseManager().GetUserActivationRegKey());
        }

        private static void Empty(string sFullKey)
        {
            using (RegistryKey oKey = TestRegistry.OpenFullKey(sFullKey))
            {
                // A key that does not exist has nothing to empty.
                if (oKey == null)
                    return;
                // With false, a subkey that is already gone raises no error.
                foreach (string sSub in oKey.GetSubKeyNames())
                    oKey.DeleteSubKeyTree(sSub, false);
                foreach (string sValue in oKey.GetValueNames())
                    oKey.DeleteValue(sValue, false);
                // Mono writes a key's values.xml on a timer; a key opened again before then reads the file's old values.
                oKey.Flush();
            }
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
