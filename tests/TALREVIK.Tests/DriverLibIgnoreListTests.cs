using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Settings;
using Xunit;

namespace TALREVIK.Tests
{
    [Collection("DriverLib")]
    public class DriverLibIgnoreListTests : IDisposable
    {
        /// <summary>
        /// Registry values the scan status is saved under; clearing them before and after each test
        /// makes counts start from nothing.
        /// </summary>
        private static readonly string[] StatusValues =
            { "OldMissingDrivers", "IgnoredDrivers", "UpToDateDrivers", "DevicesScanned", "ScanDate", "DriverUpdateStatus", "UpdateDate", "Rescan" };

        public DriverLibIgnoreListTests()
        {
            Cleanup();
        }

        public void Dispose()
        {
            Cleanup();
        }

        private static void Cleanup()
        {
            // Both saved lists are deleted too, so a reload only sees what the test saved.
            File.Delete(GlobalObjects.GetDriverScanResultPath());
            File.Delete(GlobalObjects.GetComponentScanResultPath());
            TestRegistry.DeleteCommonValue(StatusValues);
        }

        /// <summary>
        /// Three drivers, two of them outdated, plus one component that is outdated and already
        /// ignored.
        /// </summary>
        private static DriverClassLibrary ScannedLibrary()
        {
            var library = new DriverClassLibrary();
            library.DriverList.AddRange(new[]
            {
                new DriverInformation { DriverId = 1, DriverName = "Display", InstallId = "PCI\\1", IsOutdated = true },
                new DriverInformation { DriverId = 2, DriverName = "Audio", InstallId = "HDAUDIO\\2", IsOutdated = true },
                new DriverInformation { DriverId = 3, DriverName = "Mouse", InstallId = "HID\\3" }
            });
            library.ComponentList.Add(new ComponentInformation { Id = 7, DisplayName = "Runtime", IsOutdated = true, IsIgnored = true });
            // Records the scan; the later loads depend on it, as NothingLoadsBeforeTheFirstScan
            // shows.
            library.UpdateScanStausAfterScan();
            return library;
        }

        [Fact]
        public void IgnoringADriverUpdatesCountsStatusAndSavedList()
        {
            DriverClassLibrary library = ScannedLibrary();
            ScanStatus status = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
            // Counts: 3 scanned, 2 outdated, 1 up to date, 0 ignored.
            Assert.Equal(new[] { 3, 2, 1, 0 }, new[] { status.DevicesScanned, status.OldMissingDrivers, status.UpToDateDrivers, status.IgnoredDrivers });
            Assert.Equal(cEnumsAll.DriverUpdateStatus.CompletePending, status.DriverUpdateStatus);

            // Ignoring driver 2 moves it from outdated to ignored: 2 - 1 = 1 outdated and 0 + 1 =
            // 1 ignored, in memory and in the saved status.
            Assert.True(library.AddDriverToIgnoreList(2));

            Assert.Equal(1, library.OutdatedDriversCount);
            Assert.Equal(1, library.IgnoredDriversCount);
            status = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
            Assert.Equal(new[] { 1, 1 }, new[] { status.OldMissingDrivers, status.IgnoredDrivers });

            var reloaded = new DriverClassLibrary();
            // The ignore state is saved with the driver list, so a new library reads driver 2 back
            // as ignored.
            Assert.True(reloaded.LoadDriverList());
            Assert.Equal(new[] { 2 }, reloaded.IgnoredDrivers.Select(d => d.DriverId));
        }

        [Fact]
        public void IgnoreListRulesForUnknownOrAlreadyIgnoredDrivers()
        {
            DriverClassLibrary library = ScannedLibrary();
            Assert.True(library.AddDriverToIgnoreList(1));

            // A second add or an unknown id returns false and leaves the ignored count at 1;
            // removing only unknown ids also returns false.
            Assert.False(library.AddDriverToIgnoreList(1));
            Assert.False(library.AddDriverToIgnoreList(99));
            Assert.False(library.RemoveDriversFromIgnoreList(new List<int> { 99 }));
            Assert.Equal(1, GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus().IgnoredDrivers);
        }

        [Fact]
        public void RemovingFromTheIgnoreListAsksForARescan()
        {
            DriverClassLibrary library = ScannedLibrary();
            library.AddDriverToIgnoreList(2);
            // Saves the components so the reloaded library finds component 7 still ignored.
            library.SaveComponentList();

            // One known id is enough for true and 99 is skipped. Driver 2 goes back to outdated (2
            // outdated, 0 ignored), and Rescan is set to 1.
            Assert.True(library.RemoveDriversFromIgnoreList(new List<int> { 2, 99 }));
            Assert.True(library.RefreshScanResult);
            ScanStatus status = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
            Assert.Equal(new[] { 2, 0, 1 }, new[] { status.OldMissingDrivers, status.IgnoredDrivers, status.Rescan });

            var reloaded = new DriverClassLibrary();
            Assert.True(reloaded.LoadComponentList());
            Assert.Equal(1, reloaded.IgnoredComponentsCount);
            Assert.True(reloaded.RemoveComponentsFromIgnoreList(new List<int> { 7 }));
            Assert.Equal(0, reloaded.IgnoredComponentsCount);
            // An un-ignored component counts as outdated again; an unknown id returns false.
            Assert.Equal(1, reloaded.OutdatedComponentsCount);
            Assert.False(reloaded.RemoveComponentsFromIgnoreList(new List<int> { 8 }));
        }

        [Fact]
        public void NothingLoadsBeforeTheFirstScan()
        {
            // A list saved without a recorded scan is not loaded: LoadDriverList returns false and
            // the list stays empty.
            new DriverClassLibrary { DriverList = new List<DriverInformation> { new DriverInformation { DriverId = 1 } } }.SaveDriverList();

            var library = new DriverClassLibrary();
            Assert.False(library.LoadDriverList());
            Assert.Empty(library.DriverList);
        }
    }
}
