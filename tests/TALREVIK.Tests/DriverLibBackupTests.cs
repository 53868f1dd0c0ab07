using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.DriverLib.InfParser;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace TALREVIK.Tests
{
    [Collection("DriverLib")]
    public class DriverLibBackupTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "dlbk_" + Guid.NewGuid().ToString("N"));
        private readonly string oldSystemRoot = Environment.GetEnvironmentVariable("SystemRoot");
        private readonly string oldBackupFolder = GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder;
        private readonly string backupFolder;
        private readonly string package;

        public DriverLibBackupTests()
        {
            // a host without devices (no device file for the device API stand-in): the backup takes the list's driver details
            Environment.SetEnvironmentVariable("DEVICEAPI_DEVICES", null);
            string windows = Path.Combine(root, "Windows");
            Environment.SetEnvironmentVariable("SystemRoot", windows);
            package = Path.Combine(windows, "System32", Constants.DRIVER_STORE_FOLDER_NAME, "sample.inf_amd64_0123abcd");
            Directory.CreateDirectory(package);
            File.WriteAllText(Path.Combine(package, "sample.inf"),
                "[Version]\r\nSignature=\"$WINDOWS NT$\"\r\nCatalogFile=sample.cat\r\nDriverVer=07/21/2021,10.0.19041.1\r\n" +
                "[SourceDisksFiles]\r\nsample.sys=1\r\n");
            File.WriteAllText(Path.Combine(package, "sample.sys"), "driver binary");
            File.WriteAllText(Path.Combine(package, "sample.cat"), "catalogue");
            backupFolder = Path.Combine(root, "Backup");
            GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder = backupFolder;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SystemRoot", oldSystemRoot);
            GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder = oldBackupFolder;
            Directory.Delete(root, true);
        }

        private static DriverInformation Device(string name)
        {
            return new DriverInformation
            {
                DriverId = 3,
                DriverName = name,
                InstallId = @"PCI\VEN_8086&DEV_1234\3&11583659&0&10",
                ClassGUID = "{4d36e972-e325-11ce-bfc1-08002be10318}",
                CategoryName = "Network adapters",
                InstalledInf = Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), "INF", "oem7.inf"),
                InstalledVersion = "10.0.19041.1",
                HardwareIds = new List<string> { @"PCI\VEN_8086&DEV_1234" }
            };
        }

        [Fact]
        public void BackupSelectedDriversPacksTheDriverStorePackageAndWritesTheBackupList()
        {
            var library = new DriverClassLibrary();
            DriverInformation device = Device("Sample: Network Adapter");
            library.DriverList.Add(device);
            var progress = new List<string>();
            object[] completed = null;
            library.BackupProgress += (pos, total, name) => progress.Add(pos + "/" + total + " " + name);
            library.BackupComplete += (count, date, failed, succeeded, aborted) => completed = new object[] { count, date, failed, succeeded, aborted };

            BackgroundWorker worker = null;
            library.BackupSelectedDrivers(ref worker, new List<DriverInformation> { device });

            Assert.Equal(new[] { "1/1 Sample: Network Adapter" }, progress);
            Assert.NotNull(completed);
            Assert.Equal(new object[] { 1, completed[1], 0, 1, false }, completed);
            string dateFolder = (string)completed[1];
            Assert.Equal(backupFolder, Path.GetDirectoryName(dateFolder));

            Assert.Equal(2, Directory.GetFileSystemEntries(dateFolder).Length);
            string archive = Directory.GetFiles(dateFolder, "*" + Helper_Ext).Single();
            using (var zip = new ZipFile(archive))
            {
                Assert.Equal(new[] { "sample.cat", "sample.inf", "sample.sys" }, zip.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n));
            }

            Backup backup = InfFileParser.XmlDeSerialize<Backup>(Path.Combine(dateFolder, "Driver.xml"));
            BackupDriver entry = backup.Drivers.Single();
            Assert.Equal(device.InstallId, entry.InstId);
            Assert.Equal(@"PCI\VEN_8086&DEV_1234", entry.HardwareId);
            Assert.Equal(Path.Combine(dateFolder, "oem7.inf"), entry.InfFile);
            Assert.Equal(entry.InfFile, device.backupInfPath);
        }

        private const string Helper_Ext = BelbeRio.DriverLib.Helper.DriverHelper.BACKUP_FILE_EXT;

        [Fact]
        public void BackupOfADeviceWithoutAPackageCountsAFailureAndLeavesNoBackupFolder()
        {
            Directory.Delete(package, true);
            var library = new DriverClassLibrary();
            DriverInformation device = Device("Ghost device");
            device.InstalledInf = Path.Combine(root, "missing", "oem9.inf");
            library.DriverList.Add(device);
            object[] completed = null;
            library.BackupProgress += (pos, total, name) => { };
            library.BackupComplete += (count, date, failed, succeeded, aborted) => completed = new object[] { count, failed, succeeded, aborted };

            BackgroundWorker worker = null;
            library.BackupSelectedDrivers(ref worker, new List<DriverInformation> { device });

            Assert.Equal(1, completed[1]);
            Assert.Equal(false, completed[3]);
            Assert.False(Directory.Exists(backupFolder) && Directory.GetFiles(backupFolder, "*", SearchOption.AllDirectories).Any());
        }

        [Fact]
        public void CancelledBackupStopsBeforeTheFirstDriverAndReportsTheAbort()
        {
            var library = new DriverClassLibrary();
            DriverInformation device = Device("Sample adapter");
            library.DriverList.Add(device);
            object[] completed = null;
            library.BackupProgress += (pos, total, name) => { };
            library.BackupComplete += (count, date, failed, succeeded, aborted) => completed = new object[] { count, failed, succeeded, aborted };
            var worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            worker.CancelAsync();

            library.BackupSelectedDrivers(ref worker, new List<DriverInformation> { device });

            Assert.Equal(new object[] { 1, 0, 0, true }, completed);
        }
    }
}
