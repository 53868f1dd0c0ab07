using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using Microsoft.Win32;
using Xunit;

namespace TALREVIK.Tests
{
    [Collection("DriverLib")]
    public class DriverLibRestoreTests : IDisposable
    {
        /// <summary>
        /// The backup's DriverKey points at this class key, whose date, version and provider are
        /// compared with the backup entry.
        /// </summary>
        private const string ClassKey = @"SYSTEM\CurrentControlSet\Control\Class\{4d36e972-e325-11ce-bfc1-08002be10318}\0042";

        public DriverLibRestoreTests()
        {
            // Writes under HKLM, so the tests need rights to it; Dispose removes the key.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ClassKey))
            {
                key.SetValue("DriverDate", "6-21-2021");
                key.SetValue("DriverVersion", "10.0.19041.1");
                key.SetValue("ProviderName", "Sample Corp");
            }
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(ClassKey, false);
            File.Delete(GlobalObjects.GetDriverScanResultPath());
            // Also clears the scan result file and status values the restore path can write.
            TestRegistry.DeleteCommonValue("OldMissingDrivers", "UpToDateDrivers", "Rescan");
        }

        private static BackupDriver Backup(string version)
        {
            return new BackupDriver
            {
                DriverName = "Sample adapter", DriverKey = @"{4d36e972-e325-11ce-bfc1-08002be10318}\0042", DriverDate = "6-21-2021",
                DriverVersion = version, Provider = "Sample Corp", InfFile = Path.Combine(Path.GetTempPath(), "no-such-backup-" + Guid.NewGuid())
            };
        }

        private static object[] Restore(BackupDriver backup, List<string> progress, DriverClassLibrary library = null)
        {
            library = library ?? new DriverClassLibrary();
            object[] completed = null;
            library.RestoreProgress += (pos, total, name) => progress.Add(pos + "/" + total + " " + name);
            library.RestoreComplete += (count, reboot, failed) => completed = new object[] { count, failed };
            BackgroundWorker worker = null;
            library.RestoreDriver(ref worker, IntPtr.Zero, new List<BackupDriver> { backup }, false);
            return completed;
        }

        [Fact]
        public void ADriverThatIsStillTheBackedUpOneIsNotRestoredAgain()
        {
            var progress = new List<string>();
            // Same version as installed: counted and reported in progress, zero failures, nothing
            // unpacked.
            Assert.Equal(new object[] { 1, 0 }, Restore(Backup("10.0.19041.1"), progress));
            Assert.Equal(new[] { "1/1 Sample adapter" }, progress);
        }

        [Fact]
        public void AChangedDriverWithoutItsBackupArchiveCountsAsAFailedRestore()
        {
            // A version different from the installed one, so a restore is tried and fails without
            // its archive.
            BackupDriver backup = Backup("9.0.0.1");
            var library = new DriverClassLibrary();
            // Tied to the backup through backupInfPath, which is the same path as InfFile.
            var device = new DriverInformation { DriverId = 6, backupInfPath = backup.InfFile, InstalledDate = new DateTime(2021, 6, 21), AvailableDate = new DateTime(2023, 1, 1) };
            library.DriverList.Add(device);

            Assert.Equal(new object[] { 1, 1 }, Restore(backup, new List<string>(), library));
            Assert.True(device.IsOutdated);
        }
    }
}
