using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using Xunit;

namespace TALREVIK.Tests
{
    [Collection("StandIn")]
    public class MainScannerTests
    {
        [Fact]
        public void AsyncScanRunsOnAWorkerAndReportsItsEnd()
        {
            // Each run points the scanner at the tests' device file and forgets the last update
            // date, so the scan does not skip the catalogue.
            DeviceHost.Use();
            // With no last scan's list on disk, the scanner starts with none.
            File.Delete(GlobalObjects.GetDriverScanResultPath());
            var oScanner = new MainScanner();
            // as the main window's constructor leaves a new install: no last scan's list, every device of the device file, none outdated
            oScanner.oDriverScanner.LoadDriverList();
            oScanner.oDriverScanner.LoadComponentList();
            oScanner.oDriverScanner.RefreshDrivers();
            var lsEvents = new List<string>();
            var oDone = new ManualResetEventSlim();
            oScanner.MainScanInitiated += () => lsEvents.Add("initiated");
            // The driver scanner's event carries its result code, and only that code goes into the
            // list.
            oScanner.oDriverScanner.DriverScanComplete += (eCode, bCancelled) => lsEvents.Add("driver scan " + eCode);
            oScanner.ProcessCompleted += (s, e) => lsEvents.Add("completed");
            oScanner.ScanComplete += () => { lsEvents.Add("scan complete"); oDone.Set(); };

            // The scan runs on a worker thread, so the test waits on the last event rather than on
            // the call returning.
            oScanner.AsyncScan();
            // The wait lasts up to 60 seconds; a false return means ScanComplete never fired.
            Assert.True(oDone.Wait(60000));
            Assert.Equal(new[] { "initiated", "driver scan Success", "completed", "scan complete" }, lsEvents.ToArray());
            // the device file's display and audio drivers are older than the catalogue's; the network adapter, whose INF is missing, is left out
            Assert.Equal(new[] { "Intel(R) Iris(R) Xe Graphics", "Realtek High Definition Audio" },
                oScanner.Data.Where(x => x.DriverFoundItem != null && x.DriverFoundItem.IsOutdated).Select(x => x.DriverFoundItem.DriverName).ToArray());
            // Stop reads 0 once the scan has ended on its own.
            Assert.Equal(0, oScanner.Stop);
        }

        [Fact]
        public void FixAllIssuesTakesOnlyCheckedOutdatedItemsAndAlwaysReportsTheEnd()
        {
            var oScanner = new MainScanner();
            // Only the first row is outdated, checked and not ignored. The second is unchecked,
            // the third is ignored, and the fourth is a component row that is removed below.
            oScanner.Data.AddRange(new[]
            {
                new ScanResult { DriverFoundItem = new DriverInformation { DriverId = 1, IsOutdated = true, IsOutdateItemChecked = true } },
                new ScanResult { DriverFoundItem = new DriverInformation { DriverId = 2, IsOutdated = true } },
                new ScanResult { DriverFoundItem = new DriverInformation { DriverId = 3, IsOutdated = true, IsOutdateItemChecked = true, IsIgnored = true } },
                new ScanResult { GameComponentFoundItem = new ComponentInformation { Id = 4, IsOutdated = true, IsOutdateItemComponentChecked = true } },
            });
            // Removing the component row leaves only driver rows, so the count below concerns
            // drivers alone.
            oScanner.RemoveData(oScanner.Data[3]);
            int nToClean = -1, nCompleted = 0;
            oScanner.StartClean += n => nToClean = n;
            oScanner.CompleteCleanAll += bReboot => nCompleted++;

            // Cleaning is stopped before it starts, and CompleteCleanAll must still fire exactly
            // once.
            oScanner.StopCleaning();
            oScanner.FixAllIssues(cEnumsAll.eFreeCleanSection.DriverUpdater);
            // StartClean receives the number of items taken, which is 1.
            Assert.Equal(1, nToClean);
            Assert.Equal(1, nCompleted);
        }

        [Fact]
        public void SubCategoriesBelongToTheirSections()
        {
            var oScanner = new MainScanner();
            Assert.Equal(eSuperSections.DriverUpdater, oScanner.GetSuperCategoryfomSubCategory(eSubTypes.Driver_Updater));
            Assert.Equal(eSuperSections.Game_Components, oScanner.GetSuperCategoryfomSubCategory(eSubTypes.Game_Components));
            // None maps to no section.
            Assert.Equal(eSuperSections.None, oScanner.GetSuperCategoryfomSubCategory(eSubTypes.None));
        }
    }
}
