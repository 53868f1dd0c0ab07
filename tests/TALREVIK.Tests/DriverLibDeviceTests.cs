using System.IO;
using BelbeRio.DriverLib;
using Xunit;

namespace TALREVIK.Tests
{
    [Collection("DriverLib")]
    public class DriverLibDeviceTests
    {
        [Fact]
        public void RollBackAndUninstallReachTheDeviceAndReportItsAnswer()
        {
            const string graphics = @"PCI\VEN_8086&DEV_9A49&SUBSYS_22D817AA&REV_01\3&11583659&0&10";
            // Use returns the path of the log where each device call is written with its answer.
            string log = DeviceHost.Use();
            var library = new DriverClassLibrary();
            library.DriverList.Add(new DriverInformation { DriverId = 1, DriverName = "Intel(R) Iris(R) Xe Graphics", InstallId = graphics });
            // reboot starts true so the assertion shows that the rollback clears it.
            bool reboot = true;

            // the device file answers ok to the display adapter's roll back and fail to its uninstall
            Assert.True(library.RollbackDriver(graphics, ref reboot));
            Assert.False(reboot);
            Assert.False(library.UninstallDriver(graphics, ref reboot));
            // One line per call, in call order, with the answer each got.
            Assert.Equal(new[] { "DiRollbackDriver " + graphics + " -> ok", "DiUninstallDevice " + graphics + " -> fail" }, File.ReadAllLines(log));
        }
    }
}
