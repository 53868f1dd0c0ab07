using BelbeRio.Base;
using Xunit;

namespace TALREVIK.Tests
{
    public class StringTableTests
    {
        // The device-information code reads the driver registry through string ids; ScanDrivers reads the same
        // keys and values through GlobalObjects. Both must name the same places.
        [Theory]
        [InlineData(173988, GlobalObjects.ClassRegistryStore)]
        [InlineData(174704, GlobalObjects.PnPRegistryStore)]
        [InlineData(174106, GlobalObjects.DriverInfPath)]
        [InlineData(151206, GlobalObjects.DriverDateValue)]
        [InlineData(151176, GlobalObjects.DriverVersionValue)]
        [InlineData(175796, GlobalObjects.DriverBootingValue)]
        [InlineData(87658, GlobalObjects.DriverPublisherNode1)]
        [InlineData(174804, GlobalObjects.DriverHardwareID)]
        [InlineData(174828, GlobalObjects.DriverCompatibleID)]
        [InlineData(147680, GlobalObjects.DateTimeShortFormatYMD)]
        [InlineData(211798, GlobalObjects.UnknownDeviceDescription)]
        [InlineData(212078, GlobalObjects.UnknownDeviceCategoryName)]
        public void DeviceInfoIdsNameTheRegistryPlacesScanDriversReads(int nId, string sTwin)
        {
            Assert.Equal(sTwin, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(nId));
        }
    }
}
