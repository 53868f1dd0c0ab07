using System.Collections.Generic;
using System.ComponentModel;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Utility;
using Xunit;

namespace TALREVIK.Tests
{
    [Collection("DriverLib")]
    public class DriverLibScanTests
    {
        [Fact]
        public void FoundDriversAndComponentsAreCollectedOnceAndRaisedToTheScanner()
        {
            var library = new DriverClassLibrary();
            var drivers = new List<ScanResult>();
            var components = new List<ScanResult>();
            library.OutdatedDriverItemFound += drivers.Add;
            library.GameComponentItemFound += components.Add;
            var driver = new DriverInformation { DriverId = 1, IsOutdated = true };
            var component = new ComponentInformation { Id = 2 };

            library.AddFoundItems(driver);
            library.AddFoundItems(driver);
            library.AddFoundItems(component);

            Assert.Equal(2, library.LsDriversFoundItems.Count);
            Assert.Equal(2, drivers.Count);
            Assert.Same(driver, drivers[0].DriverFoundItem);
            Assert.Equal(eSubTypes.Driver_Updater, drivers[0].SubCategory);
            Assert.Same(component, components[0].GameComponentFoundItem);
            Assert.Equal(eSubTypes.Game_Components, component.SubType);
        }

        [Fact]
        public void ScanOnAHostWithoutTheDeviceApiEndsWithAnError()
        {
            var library = new DriverClassLibrary();
            library.DriverList.Add(new DriverInformation { DriverId = 5 });
            bool started = false;
            ServiceReturnCode? result = null;
            library.DriverScanStart += () => started = true;
            library.DriverScanComplete += (code, cancelled) => result = code;
            var worker = new BackgroundWorker { WorkerSupportsCancellation = true };

            List<DriverInformation> list = library.ScanDrivers(ref worker);

            Assert.True(started);
            Assert.Equal(ServiceReturnCode.Error, result);
            Assert.Equal(5, Assert.Single(list).DriverId);
        }
    }
}
