using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BelbeRio.Base;
using BelbeRio.DBObjects;
using BelbeRio.DriverLib;
using BelbeRio.Utility;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// Tests in this collection run one at a time: they rely on the local catalogue server and on
    /// shared global settings.
    /// </summary>
    [Collection("StandIn")]
    public class DriverUpdateTests
    {
        /// <summary>
        /// The GUID of the component picked out of the catalogue's answer below.
        /// </summary>
        private const string VcGuid = "{D992C12E-CAB2-426F-BDE3-FB8C53950B0D}";

        /// <summary>
        /// Builds a driver with one hardware id and one compatible id; the publisher is fixed, so
        /// only the id, date and version differ.
        /// </summary>
        private static DriverInformation Device(int nId, string sHwId, string sCompatId, DateTime dtInstalled, string sVersion)
        {
            return new DriverInformation { DriverId = nId, DriverName = "device " + nId, HardwareIds = new List<string> { sHwId },
                CompatibleIds = new List<string> { sCompatId }, InstalledDate = dtInstalled, InstalledVersion = sVersion, InstalledPublisher = "maker" };
        }

        [Fact]
        public void CatalogueMarksOutdatedDriversWithTheirDownloadUrls()
        {
            var lsDrivers = new List<DriverInformation>
            {
                Device(1, @"PCI\VEN_8086&DEV_9A49&SUBSYS_22D817AA", @"PCI\VEN_8086&DEV_9A49", new DateTime(2021, 5, 1), "27.20.100.9316"),
                Device(2, @"PCI\VEN_10EC&DEV_8168&SUBSYS_86771043", @"PCI\VEN_10EC&DEV_8168", new DateTime(2020, 2, 3), "10.38.1.2020"),
                Device(3, @"HDAUDIO\FUNC_01&VEN_10EC&DEV_0257", @"HDAUDIO\FUNC_01", new DateTime(2024, 2, 1), "6.0.9700.1"),
                Device(4, @"USB\VID_FFFF&PID_0001", @"USB\Class_FF", new DateTime(2019, 1, 1), "1.0.0.0"),
            };
            var oLib = new DriverClassLibrary();
            BackgroundWorker oWorker = null;
            object[] oArgs = { lsDrivers, oWorker };
            // GetLatestDrivers is non-public, so it's called through reflection; it marks the
            // drivers in the list in place.
            var eRet = (ServiceReturnCode)typeof(DriverClassLibrary).GetMethod("GetLatestDrivers", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oLib, oArgs);

            Assert.Equal(ServiceReturnCode.Success, eRet);
            // In list order: only devices 1 and 2 are marked outdated.
            Assert.Equal(new[] { true, true, false, false }, lsDrivers.Select(x => x.IsOutdated).ToArray());
            DriverInformation oGraphics = lsDrivers[0], oLan = lsDrivers[1];
            // The URL carries an expiry in its query, so only the part up to "e=" is fixed.
            Assert.StartsWith("http://127.0.0.1:8765/files/intel_graphics.cab?e=", oGraphics.Url);
            // The MD5 must equal the hash of the file in the test output folder, so the catalogue
            // reports the hash of the file it serves.
            Assert.Equal(ControlExtensions.GetMD5Hash(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "files", "intel_graphics.cab")), oGraphics.Md5);
            Assert.Equal(new DateTime(2024, 3, 14), oGraphics.AvailableDate);
            // the rank says which id matched: a hardware id below 0x2000, a compatible id from there
            Assert.Equal(oGraphics.HardwareIds[0], oGraphics.AvailableHardwareId);
            // The network device was matched through its compatible id, not its hardware id.
            Assert.Equal(oLan.CompatibleIds[0], oLan.AvailableHardwareId);
        }

        [Fact]
        public void CatalogueComponentsNotInstalledAreOfferedWithTheirUrls()
        {
            var lsComponents = new List<ComponentInformation>();
            BackgroundWorker oWorker = null;
            // Both arguments are passed by ref; the list starts empty and is filled.
            Assert.Equal(ServiceReturnCode.Success, new DriverClassLibrary().GetLatestComponents(ref lsComponents, ref oWorker));

            ComponentInformation oVc = lsComponents.Single(x => x.Guid == VcGuid);
            Assert.True(oVc.IsOutdated);
            Assert.Equal("Available", oVc.Severity);
            Assert.Equal("14.40.33810", oVc.AvailableVersion);
            Assert.StartsWith("http://127.0.0.1:8765/files/vc_redist.x64.exe?e=", oVc.url);
            // Two components in all, though only one is checked in detail.
            Assert.Equal(2, lsComponents.Count);
        }

        [Fact]
        public void ExpiredDownloadUrlsAreRenewedByTheServer()
        {
            DriverInformation oDriver = Device(7, @"PCI\VEN_8086&DEV_9A49", @"PCI\VEN_8086", new DateTime(2021, 5, 1), "1.0.0.0");
            oDriver.IsOutdated = true;
            // The expiry e=1000 is counted in seconds since 1970, as the check below reads it, so
            // this URL has long expired.
            oDriver.Url = "http://127.0.0.1:8765/files/intel_graphics.cab?e=1000&s=0";
            var oLib = new DriverClassLibrary { DriverList = new List<DriverInformation> { oDriver } };
            try
            {
                // Non-public and parameterless; it rewrites the URLs of the drivers in DriverList.
                // The finally removes the scan result file it leaves behind.
                typeof(DriverClassLibrary).GetMethod("UpdateAmazonDriverUrls", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oLib, null);
                Assert.StartsWith("http://127.0.0.1:8765/files/intel_graphics.cab?e=", oDriver.Url);
                // Splitting on '=' and '&' puts the e value at index 1.
                long nExpiry = long.Parse(oDriver.Url.Split('=', '&')[1]);
                // The renewed expiry must be later than now, in Unix seconds.
                Assert.True(nExpiry > (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
            }
            finally { File.Delete(GlobalObjects.GetDriverScanResultPath()); }
        }

        [Fact]
        public void AScannedOutdatedDriverIsDownloadedUnpackedAndInstalledOnItsDeviceAndABadMd5IsRefused()
        {
            string sCallLog = DeviceHost.Use();
            string sRoot = Path.Combine(Path.GetTempPath(), "dlup_" + Guid.NewGuid().ToString("N"));
            string sHistory = Path.Combine(GlobalObjects.GetDriverDataBasePath(), "DriverHistory.db");
            // Deleted first, so the history check below sees only the entries this test makes.
            File.Delete(sHistory);
            // Kept so the finally can put back the previous hardware details.
            cHardwareDetails oOldHardware = GlobalObjects.oHardwareDetails;
            // the main window's hardware details (WMI on the Windows host)
            GlobalObjects.oHardwareDetails = new cHardwareDetails { OS = "Windows 10 Pro", processorDetails = new cProcessorDetails() };
            // as the program starts: licence details, settings, history database; then the user turns restore points off
            GlobalObjects.LicManager.GetActivationDetailsFromReg();
            GlobalObjects.GENERAL_SETTINGS.GetAllSettings();
            new cSQliteCore().CreateDatabaseFile();
            GlobalObjects.GENERAL_SETTINGS.AutoRestorePoint = false;
            GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder = Path.Combine(sRoot, "Downloads");
            GlobalObjects.GENERAL_SETTINGS.urlDriverBackupFolder = Path.Combine(sRoot, "Backup");
            // Stores the folder choices; the finally deletes these values again.
            GlobalObjects.GENERAL_SETTINGS.SetDriverSettings();
            GlobalObjects.GENERAL_SETTINGS.SetUpdateSettings(new BelbeRio.Settings.cUpdateSettings { AutoDetectIESettings = true, FailedRetry = 0 });
            GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
            try
            {
                var oScanner = new MainScanner();
                var oDone = new ManualResetEventSlim();
                oScanner.ScanComplete += oDone.Set;
                oScanner.AsyncScan();
                // The wait is capped at 60 seconds, so a hung scan fails the test instead of
                // blocking it.
                Assert.True(oDone.Wait(60000));
                DriverInformation oAudio = oScanner.Data.Single(x => x.DriverFoundItem != null && x.DriverFoundItem.DriverName == "Realtek High Definition Audio").DriverFoundItem;
                DriverInformation oGraphics = oScanner.Data.Single(x => x.DriverFoundItem != null && x.DriverFoundItem.DriverName == "Intel(R) Iris(R) Xe Graphics").DriverFoundItem;
                // FixAllIssues installs only the checked items.
                oAudio.IsOutdateItemChecked = oGraphics.IsOutdateItemChecked = true;
                // the graphics package's MD5 as a faulty catalogue would give it
                oGraphics.Md5 = new string('0', 32);
                // the untrusted-driver warning answered as the main window does
                oScanner.oDriverScanner.DriverInstallUntrusted += (nUpdated, nRemaining) =>
                {
                    oScanner.oDriverScanner.InstallUntrustedDrivers = true;
                    oScanner.oDriverScanner.InstallUntrustedConfirmed = true;
                };
                // the progress the main window shows
                oScanner.oDriverScanner.DriverInstallProgress += (pos, total, name, stage, type, pct, id, size, done, retry, error) => { };
                int[] nResult = null;
                // Only the updated and failed counts are kept.
                oScanner.oDriverScanner.DriverInstallComplete += (nUpdated, nTotal, nFailed, bRestart, bAborted, bAllFailed, lsDrivers, lsComponents) => nResult = new[] { nUpdated, nFailed };

                oScanner.FixAllIssues(cEnumsAll.eFreeCleanSection.DriverUpdater);

                // one updated, one failed: the device stand-in was asked to install the unpacked audio INF on its hardware id only
                Assert.Equal(new[] { 1, 1 }, nResult);
                // Exactly one install call reaches the device; the graphics package, with its
                // wrong MD5, never gets that far.
                string sInstall = Assert.Single(File.ReadAllLines(sCallLog));
                Assert.StartsWith(@"UpdateDriverForPlugAndPlayDevices HDAUDIO\FUNC_01&VEN_10EC&DEV_0257 ", sInstall);
                Assert.EndsWith(Path.DirectorySeparatorChar + "hdxrt.inf flags=1 -> ok", sInstall);
                // history: the backup taken before the update, and the update
                Assert.Equal(new[] { oAudio.DriverName, oAudio.DriverName }, oScanner.oDriverScanner.GetDriverHistoryData().Select(h => h.DriverName));
                // the installed driver is marked updated, and a rescan (its device still reports the old driver) keeps it so
                Assert.False(oAudio.IsOutdated);
                Assert.NotEqual(DateTime.MinValue, oAudio.LastUpdateDate);
                // Reset first, or Wait would return at once on the Set left by the first scan.
                oDone.Reset();
                oScanner.AsyncScan();
                Assert.True(oDone.Wait(60000));
                DriverInformation oRescanned = oScanner.oDriverScanner.DriverList.Single(x => x.DriverName == oAudio.DriverName);
                Assert.False(oRescanned.IsOutdated);
                Assert.Equal(oAudio.LastUpdateDate, oRescanned.LastUpdateDate);
                // The graphics driver failed to install, so it is still outdated after the rescan.
                Assert.True(oScanner.oDriverScanner.DriverList.Single(x => x.DriverName == oGraphics.DriverName).IsOutdated);
                // the user stops while the packages are checked: the graphics package, now with its own MD5, isn't installed
                oScanner.Data.Single(x => x.DriverFoundItem != null && x.DriverFoundItem.DriverName == oGraphics.DriverName).DriverFoundItem.IsOutdateItemChecked = true;
                var lsStages = new List<INSTALL_STAGES>();
                // This handler is added alongside the earlier one; both run for every stage.
                oScanner.oDriverScanner.DriverInstallProgress += (pos, total, name, stage, type, pct, id, size, done, retry, error) =>
                {
                    lsStages.Add(stage);
                    if (stage == INSTALL_STAGES.INTEGRITY_CHECK_STARTED)
                        oScanner.StopCleaning();
                };
                oScanner.FixAllIssues(cEnumsAll.eFreeCleanSection.DriverUpdater);
                Assert.Contains(INSTALL_STAGES.INTEGRITY_CHECK_STARTED, lsStages);
                Assert.DoesNotContain(INSTALL_STAGES.INSTALLING, lsStages);
            }
            finally
            {
                // Every value this test stored is removed, then the settings are reloaded, so the
                // globals match the registry again.
                TestRegistry.DeleteCommonValue("UpdateSettings", "AutoRestorePoint", "urlDriverDownloadFolder", "urlDriverBackupFolder", "Rescan", "UpdateDate");
                GlobalObjects.GENERAL_SETTINGS.GetAllSettings();
                GlobalObjects.oHardwareDetails = oOldHardware;
                File.Delete(sHistory);
                File.Delete(sCallLog);
                File.Delete(GlobalObjects.GetDriverScanResultPath());
                if (Directory.Exists(sRoot))
                    Directory.Delete(sRoot, true);
            }
        }
    }
}
