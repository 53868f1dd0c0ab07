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
    /// <summary>
    /// Tests in the "DriverLib" collection run one at a time, since they change process-wide
    /// environment variables and shared device data.
    /// </summary>
    [Collection("DriverLib")]
    public class DriverLibScanTests : IDisposable
    {
        /// <summary>
        /// Captured when the instance is built, so Dispose can put back whatever the process had
        /// before, including an unset variable.
        /// </summary>
        private readonly string oldDevices = Environment.GetEnvironmentVariable("DEVICEAPI_DEVICES");
        private readonly string oldLog = Environment.GetEnvironmentVariable("DEVICEAPI_LOG");

        public void Dispose()
        {
            // xUnit calls Dispose after each test; setting a null value removes the variable, so a
            // variable that was unset becomes unset again.
            Environment.SetEnvironmentVariable("DEVICEAPI_DEVICES", oldDevices);
            Environment.SetEnvironmentVariable("DEVICEAPI_LOG", oldLog);
        }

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

            // The same driver is added twice to check that it is collected only once.
            library.AddFoundItems(driver);
            library.AddFoundItems(driver);
            library.AddFoundItems(component);

            // Two entries: the driver once and the component; the repeated add isn't collected a
            // second time.
            Assert.Equal(2, library.LsDriversFoundItems.Count);
            // The event still fires on each add, so the driver is raised twice.
            Assert.Equal(2, drivers.Count);
            Assert.Same(driver, drivers[0].DriverFoundItem);
            Assert.Equal(eSubTypes.Driver_Updater, drivers[0].SubCategory);
            Assert.Same(component, components[0].GameComponentFoundItem);
            // AddFoundItems also sets the component's own SubType, not only the ScanResult that
            // wraps it.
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

            // The worker is taken by ref; cancellation is enabled but never asked for here.
            List<DriverInformation> list = library.ScanDrivers(ref worker);

            // the device file's drivers (with the one of the device with a problem code) are read, but the catalogue (the server
            // stand-in, not started for this collection) doesn't answer
            Assert.Equal(new[] { "Intel(R) Iris(R) Xe Graphics", "Realtek High Definition Audio", "Realtek PCIe GbE Family Controller (2)" }, scanned);
            Assert.Equal(ServiceReturnCode.NoInternet, result);
            // On NoInternet the returned list is the one already in DriverList, so the preset
            // driver 5 is its only entry.
            Assert.Equal(5, Assert.Single(list).DriverId);
        }


        [Fact]
        public void DeviceErrorsAreTheDevicesWithAProblemCode()
        {
            DeviceHost.Use();
            var library = new DriverClassLibrary();
            // as the main window's constructor leaves the list, then as the troubleshooter asks
            library.RefreshDrivers();

            DriverInformation error = Assert.Single(library.ScanDeviceErrors());
            Assert.Equal(@"PCI\VEN_10EC&DEV_8168&SUBSYS_86771043&REV_15\4&1B9C1D4E&0&00E5", error.InstallId);
            Assert.Equal(10, error.nodeStatus);
            // the scan's results take only the devices that pass this check
            Assert.False(library.IsValidDriverKeyAndNodeStatus(error.DriverKey, error.IsConnected, error.nodeStatus));
        }

        [Fact]
        public void ADeviceIsListableWithAnInstalledInfOrWhenConnectedAndProblemFree()
        {
            // Created under HKLM, so the test needs write access there; the finally removes the
            // key even when an assertion fails.
            const string key = @"SYSTEM\CurrentControlSet\Control\Class\{4d36e96c-e325-11ce-bfc1-08002be10318}\0077";
            var library = new DriverClassLibrary();
            using (RegistryKey driverKey = Registry.LocalMachine.CreateSubKey(key))
                driverKey.SetValue("InfPath", "oem12.inf");
            try
            {
                // The driver key is relative to the Class key. An installed InfPath makes the
                // device listable even when it isn't connected.
                Assert.True(library.IsValidDriverKeyAndNodeStatus(@"{4d36e96c-e325-11ce-bfc1-08002be10318}\0077", false, 0));
                // A non-zero status rules the device out even though the key has an InfPath.
                Assert.False(library.IsValidDriverKeyAndNodeStatus(@"{4d36e96c-e325-11ce-bfc1-08002be10318}\0077", true, 28));
                // With no driver key, only a connected device with status 0 passes.
                Assert.True(library.IsValidDriverKeyAndNodeStatus("", true, 0));
                Assert.False(library.IsValidDriverKeyAndNodeStatus("", false, 0));
                // A key that doesn't exist in the registry fails.
                Assert.False(library.IsValidDriverKeyAndNodeStatus(@"{4d36e96c-e325-11ce-bfc1-08002be10318}\0078", false, 0));
            }
            finally
            {
                // false: no exception if the key is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }
    }
}
