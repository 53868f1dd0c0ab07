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
            WritePackage(package, "sample", "sample.sys", "07/21/2021,10.0.19041.1");
            // another package beside it, whose INF name holds '_' as Intel's do
            WritePackage(Path.Combine(Path.GetDirectoryName(package), "iigd_dch.inf_amd64_4567cdef"), "iigd_dch", "igdkmd64.sys", "03/14/2024,31.0.101.5333");
            backupFolder = Path.Combine(root, "C:", "Backup"); // a colon in the folder as in a Windows drive letter
            GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder = backupFolder;
        }

        private static void WritePackage(string folder, string name, string sys, string driverVer)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name + ".inf"),
                "[Version]\r\nSignature=\"$WINDOWS NT$\"\r\nCatalogFile=" + name + ".cat\r\nDriverVer=" + driverVer + "\r\n" +
                "[SourceDisksFiles]\r\n" + sys + "=1\r\n");
            File.WriteAllText(Path.Combine(folder, sys), "driver binary");
            File.WriteAllText(Path.Combine(folder, name + ".cat"), "catalogue");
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
                InstalledInf = Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), "INF", "sample.inf"),
                InstalledDate = new DateTime(2021, 7, 21),
                InstalledVersion = "10.0.19041.1",
                HardwareIds = new List<string> { @"PCI\VEN_8086&DEV_1234" }
            };
        }

        [Fact]
        public void BackupSelectedDriversPacksTheDriverStorePackageThatRestoreDriverOpens()
        {
            var library = new DriverClassLibrary();
            DriverInformation device = Device("Sample: Network Adapter");
            DriverInformation graphics = Device("Intel graphics");
            graphics.DriverId = 4;
            graphics.InstallId = @"PCI\VEN_8086&DEV_9A49\3&11583659&0&10";
            graphics.InstalledInf = Path.Combine(Path.GetDirectoryName(device.InstalledInf), "iigd_dch.inf");
            graphics.InstalledDate = new DateTime(2024, 3, 14);
            graphics.InstalledVersion = "31.0.101.5333";
            library.DriverList.Add(device);
            library.DriverList.Add(graphics);
            var progress = new List<string>();
            object[] completed = null;
            library.BackupProgress += (pos, total, name) => progress.Add(pos + "/" + total + " " + name);
            library.BackupComplete += (count, date, failed, succeeded, aborted) => completed = new object[] { count, date, failed, succeeded, aborted };

            BackgroundWorker worker = null;
            library.BackupSelectedDrivers(ref worker, new List<DriverInformation> { device, graphics });

            Assert.Equal(new[] { "1/2 Sample: Network Adapter", "2/2 Intel graphics" }, progress);
            Assert.NotNull(completed);
            Assert.Equal(new object[] { 2, completed[1], 0, 2, false }, completed);
            string dateFolder = (string)completed[1];
            Assert.Equal(backupFolder, Path.GetDirectoryName(dateFolder));

            // each driver's archive holds its own package
            Assert.Equal(3, Directory.GetFileSystemEntries(dateFolder).Length);
            string archive = Path.ChangeExtension(device.backupInfPath, Helper_Ext);
            Assert.Equal(new[] { "sample.cat", "sample.inf", "sample.sys" }, ArchiveFiles(archive));
            Assert.Equal(new[] { "igdkmd64.sys", "iigd_dch.cat", "iigd_dch.inf" }, ArchiveFiles(Path.ChangeExtension(graphics.backupInfPath, Helper_Ext)));

            Backup backup = InfFileParser.XmlDeSerialize<Backup>(Path.Combine(dateFolder, "Driver.xml"));
            BackupDriver entry = backup.Drivers.First();
            Assert.Equal(device.InstallId, entry.InstId);
            Assert.Equal(@"PCI\VEN_8086&DEV_1234", entry.HardwareId);
            Assert.Equal(Path.ChangeExtension(archive, null), entry.InfFile);
            Assert.Equal(entry.InfFile, device.backupInfPath);

            // as the restore page hands on the entries of Driver.xml; here it stops after the unpacking, at the '\\' path split
            library.RestoreProgress += (pos, total, name) => { };
            library.RestoreComplete += (count, reboot, failed) => { };
            library.RestoreDriver(ref worker, IntPtr.Zero, backup.Drivers, false);
            Assert.True(File.Exists(Path.Combine(entry.InfFile, "sample.inf")));
        }

        [Fact]
        public void ASecondBackupInTheSameMinuteAddsItsDriverToTheDateFoldersIndex()
        {
            while (DateTime.Now.Second > 50) // both backups within one minute, so they share the date folder
                System.Threading.Thread.Sleep(500);
            var library = new DriverClassLibrary();
            DriverInformation device = Device("Sample: Network Adapter");
            library.DriverList.Add(device);
            var folders = new List<string>();
            library.BackupProgress += (pos, total, name) => { };
            library.BackupComplete += (count, date, failed, succeeded, aborted) => folders.Add(date);

            BackgroundWorker worker = null;
            library.BackupSelectedDrivers(ref worker, new List<DriverInformation> { device });
            library.BackupSelectedDrivers(ref worker, new List<DriverInformation> { device });

            Assert.Equal(folders[0], folders[1]);
            Backup backup = InfFileParser.XmlDeSerialize<Backup>(Path.Combine(folders[0], "Driver.xml"));
            Assert.Equal(2, backup.Drivers.Count);
            Assert.NotEqual(backup.Drivers[0].InfFile, backup.Drivers[1].InfFile);
        }

        private static List<string> ArchiveFiles(string archive)
        {
            using (var zip = new ZipFile(archive))
                return zip.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n).ToList();
        }

        private const string Helper_Ext = BelbeRio.DriverLib.Helper.DriverHelper.BACKUP_FILE_EXT;

        [Fact]
        public void BackupOfADeviceWithoutAPackageCountsAFailureAndLeavesNoBackupFolder()
        {
            Directory.Delete(Path.GetDirectoryName(package), true);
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
