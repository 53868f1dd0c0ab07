using System;
using System.IO;
using ServerStandIn;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>Starts the server stand-in on 127.0.0.1:8765 once for the tests that talk to it.</summary>
    public sealed class StandInFixture : IDisposable
    {
        /// <summary>
        /// Each fixture instance has one server, and the collection fixture makes that one per test
        /// run.
        /// </summary>
        public readonly StandInServer Server = new StandInServer();

        public StandInFixture()
        {
            // The server starts before the globals are filled and stops in Dispose.
            Server.Start();
            // what the main window fills at start (hardware details come from WMI on the Windows host)
            if (BelbeRio.Base.GlobalObjects.oHardwareDetails == null)
                BelbeRio.Base.GlobalObjects.oHardwareDetails = new BelbeRio.Utility.cHardwareDetails { OS = "Microsoft Windows 10 Pro", ComputerName = Environment.MachineName };
            // A language with no short name gets "En".
            if (BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv == null)
                BelbeRio.Base.GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv = "En";
        }

        public void Dispose() { Server.Stop(); }
    }

    /// <summary>
    /// Test classes marked with Collection("StandIn") share one StandInFixture and do not run in
    /// parallel with one another.
    /// </summary>
    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInFixture> { }
}

namespace TALREVIK.Tests
{
    /// <summary>Points the device API stand-in (stubs/DeviceApi) at the tests' device file (Devices/devices.txt) and a new
    /// call log, whose path it returns; and forgets the last update's date, within 48 hours of which a scan after an update
    /// that left nothing outdated skips the catalogue (ScanOptimize).</summary>
    internal static class DeviceHost
    {
        public static string Use()
        {
            // Every call gets a new log file name, so calls made by earlier tests do not show in
            // it.
            string sLog = Path.Combine(Path.GetTempPath(), "deviceapi_" + Guid.NewGuid().ToString("N") + ".log");
            // The device file sits in the test's output folder.
            Environment.SetEnvironmentVariable("DEVICEAPI_DEVICES", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices", "devices.txt"));
            Environment.SetEnvironmentVariable("DEVICEAPI_LOG", sLog);
            TestRegistry.DeleteCommonValue("UpdateDate");
            return sLog;
        }
    }

    internal static class TestRegistry
    {
        /// <summary>Deletes values of the product's HKLM key (GlobalObjects' "common" values).</summary>
        public static void DeleteCommonValue(params string[] sNames)
        {
            // Each name is removed on its own, and a missing value is no error.
            foreach (string sName in sNames)
                DeleteValue(BelbeRio.Base.GlobalObjects.GetCommonAppDataKey(), sName);
        }

        /// <summary>Deletes a value under a full HKEY_LOCAL_MACHINE\ or HKEY_CURRENT_USER\ key path.</summary>
        public static void DeleteValue(string sFullKey, string sName)
        {
            try
            {
                using (var oKey = OpenFullKey(sFullKey))
                    oKey?.DeleteValue(sName, false);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>Opens a full HKEY_LOCAL_MACHINE\ or HKEY_CURRENT_USER\ key path for writing, or gives null.</summary>
        public static Microsoft.Win32.RegistryKey OpenFullKey(string sFullKey)
        {
            // The licence key's path holds a doubled backslash ("SOFTWARE\\<hash>"); the registry API reads it as one, but Mono's
            // OpenSubKey opens another, empty handle for the raw text.
            sFullKey = sFullKey.Replace(@"\\", @"\");
            // The root is the text before the first backslash; a path with no backslash makes
            // Substring throw.
            int nSep = sFullKey.IndexOf('\\');
            // Any root other than HKEY_CURRENT_USER, in any letter case, is opened under
            // HKEY_LOCAL_MACHINE.
            var oRoot = sFullKey.Substring(0, nSep).ToUpperInvariant() == "HKEY_CURRENT_USER" ? Microsoft.Win32.Registry.CurrentUser : Microsoft.Win32.Registry.LocalMachine;
            // The key is opened writable, and the result is null when the subkey does not exist.
            return oRoot.OpenSubKey(sFullKey.Substring(nSep + 1), true);
        }
    }
}
