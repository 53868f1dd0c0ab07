using BelbeRio.DriverLib;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// The catalogue side that runs without a server: the component version shown to the user.
    /// (The round trip to product/getklist and product/getstatus needs the server stand-in.)
    /// </summary>
    [Collection("DriverLib")]
    public class DriverLibCatalogueTests
    {
        [Fact]
        public void AvailableVersionDropsATrailingZeroPartOnly()
        {
            var library = new DriverClassLibrary();
            Assert.Equal("2.1.0", library.UpdateAvailableVersion("2.1.0.0"));
            Assert.Equal("2.1.0.7", library.UpdateAvailableVersion("2.1.0.7"));
            Assert.Equal("beta", library.UpdateAvailableVersion("beta"));
        }
    }
}
