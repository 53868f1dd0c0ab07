using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Utility;
using Xunit;

namespace TALREVIK.Tests
{
    [Collection("DriverLib")]
    public class DriverLibUpdateTests : IDisposable
    {
        /// <summary>
        /// A unique folder for each test instance, so runs never share downloaded files.
        /// </summary>
        private readonly string downloads = Path.Combine(Path.GetTempPath(), "dlup_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor, so this holds the setting from before the
        /// constructor replaces it.
        /// </summary>
        private readonly string oldDownloads = GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder;

        public DriverLibUpdateTests()
        {
            // Saved first, then read back, so the in-memory update settings match what is stored.
            GlobalObjects.GENERAL_SETTINGS.SetUpdateSettings(new BelbeRio.Settings.cUpdateSettings { AutoDetectIESettings = true, FailedRetry = 0 });
            GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
            GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder = downloads;
            GlobalObjects.oHardwareDetails = new cHardwareDetails
            {
                ComputerName = "PC-1", OS = "Windows 10 Pro", PhysicalMemory = "8 GB",
                processorDetails = new cProcessorDetails { ProcessorName = "x64 CPU" }
            };
        }

        public void Dispose()
        {
            // The values this test stored are removed, then read again, so the global settings
            // return to their defaults.
            TestRegistry.DeleteCommonValue("UpdateSettings", "Rescan", "InternetConnection");
            GlobalObjects.GENERAL_SETTINGS.GetUpdateSettings();
            GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder = oldDownloads;
            GlobalObjects.oHardwareDetails = null;
            if (Directory.Exists(downloads))
                Directory.Delete(downloads, true);
        }

        [Fact]
        public void AnUpdateWhosePackageCannotBeDownloadedEndsAsFailedWithoutInstalling()
        {
            var library = new DriverClassLibrary();
            library.DriverList.Add(new DriverInformation
            {
                DriverId = 8, DriverName = "Sample adapter", IsOutdated = true, bTrustedPublisher = true,
                Url = "http://127.0.0.1:1/drivers/8/sample.zip", Md5 = "00", AvailableInf = "sample.inf"
            });
            bool started = false;
            var stages = new List<INSTALL_STAGES>();
            object[] result = null;
            library.DriverInstallStart += () => started = true;
            library.DriverInstallProgress += (pos, total, name, stage, type, pct, id, size, done, retry, error) => stages.Add(stage);
            library.DriverInstallComplete += (updated, total, failed, restart, aborted, allFailed, drivers, components) =>
                result = new object[] { updated, failed, restart, aborted, string.Join(",", drivers) };
            // A null worker is passed by ref; the update runs without one.
            BackgroundWorker worker = null;

            Assert.False(library.UpdateDrivers(IntPtr.Zero, new List<int> { 8 }, new List<int>(), ref worker));

            Assert.True(started);
            Assert.Equal(INSTALL_STAGES.CONNECT_TO_SERVER, stages[0]);
            Assert.DoesNotContain(INSTALL_STAGES.INSTALLING, stages);
            // Nothing updated, one failed, no restart, not aborted, and the failed ids listed as
            // "8".
            Assert.Equal(new object[] { 0, 1, false, false, "8" }, result);
        }
    }
}
