using System;
using System.Collections.Generic;
using System.ComponentModel;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Utility;
using Microsoft.Win32;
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
        public void ScanWithoutTheCatalogueKeepsTheLastListAndSaysNoInternet()
        {
            DeviceHost.Use();
            var library = new DriverClassLibrary();
            library.DriverList.Add(new DriverInformation { DriverId = 5 });
            var scanned = new List<string>();
            ServiceReturnCode? result = null;
            library.DriverScanProgress += (pos, total, name, stage, driver) => { if (stage == 0) scanned.Add(name); };
            library.DriverScanComplete += (code, cancelled) => result = code;
            var worker = new BackgroundWorker { WorkerSupportsCancellation = true };

            List<DriverInformation> list = library.ScanDrivers(ref worker);

            // the device file's drivers are read, but the catalogue (the server stand-in, not started for this collection) doesn't answer
            Assert.Equal(new[] { "Intel(R) Iris(R) Xe Graphics", "Realtek High Definition Audio" }, scanned);
            Assert.Equal(ServiceReturnCode.NoInternet, result);
            Assert.Equal(5, Assert.Single(list).DriverId);
        }


        [Fact]
        public void DeviceErrorsAreTheDevicesWithAProblemCode()
        {
            // the device list can't be read here, so the list kept is the one filtered (once read, RefreshDrivers drops the
            // devices that have a problem code before this filter sees them)
            Environment.SetEnvironmentVariable("DEVICEAPI_DEVICES", "missing.txt");
            var library = new DriverClassLibrary();
            library.DriverList.Add(new DriverInformation { DriverId = 1, DriverName = "Working" });
            library.DriverList.Add(new DriverInformation { DriverId = 2, DriverName = "Disabled", nodeStatus = 22 });

            Assert.Equal(2, Assert.Single(library.ScanDeviceErrors()).DriverId);
        }

        [Fact]
        public void ADeviceIsListableWithAnInstalledInfOrWhenConnectedAndProblemFree()
        {
            const string key = @"SYSTEM\CurrentControlSet\Control\Class\{4d36e96c-e325-11ce-bfc1-08002be10318}\0077";
            var library = new DriverClassLibrary();
            using (RegistryKey driverKey = Registry.LocalMachine.CreateSubKey(key))
                driverKey.SetValue("InfPath", "oem12.inf");
            try
            {
                Assert.True(library.IsValidDriverKeyAndNodeStatus(@"{4d36e96c-e325-11ce-bfc1-08002be10318}\0077", false, 0));
                Assert.False(library.IsValidDriverKeyAndNodeStatus(@"{4d36e96c-e325-11ce-bfc1-08002be10318}\0077", true, 28));
                Assert.True(library.IsValidDriverKeyAndNodeStatus("", true, 0));
                Assert.False(library.IsValidDriverKeyAndNodeStatus("", false, 0));
                Assert.False(library.IsValidDriverKeyAndNodeStatus(@"{4d36e96c-e325-11ce-bfc1-08002be10318}\0078", false, 0));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }
    }
}
