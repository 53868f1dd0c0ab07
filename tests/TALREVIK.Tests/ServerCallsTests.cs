using System;
using System.IO;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Upgrader;
using BelbeRio.Utility;
using Microsoft.Win32;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>The other server calls: vendor picture, driver log upload, country and campaign parameters.</summary>
    [Collection("StandIn")]
    public class ServerCallsTests
    {
        private readonly StandInFixture oStandIn;

        /// <summary>
        /// The "StandIn" collection shares this fixture, so its server runs once for all of these
        /// tests.
        /// </summary>
        public ServerCallsTests(StandInFixture oFixture) { oStandIn = oFixture; }

        [Fact]
        public void VendorPictureIsFetchedForTheBoardMaker()
        {
            // The hardware details are global, and the finally puts the saved ones back.
            cHardwareDetails oSaved = GlobalObjects.oHardwareDetails;
            // From maker LENOVO and details ThinkPad, the expected names are "lenovo.png" and
            // "lenovo_thinkpad.png" under the user's app data.
            GlobalObjects.oHardwareDetails = new cHardwareDetails { systemType = "x64-based PC",
                motherboardDetails = new cMotherBoardDetails { BoardMaker = "LENOVO", BoardProductId = "20XW", BoardDetails = "ThinkPad" } };
            string sLogo = null, sImage = null;
            try
            {
                var oImage = new cGetSystemImage();
                oImage.ImgDownloadComplete += (l, i) => { sLogo = l; sImage = i; };
                oImage.GetSetSystemImage();
                Assert.Equal("lenovo.png", sLogo);
                Assert.Equal(Path.Combine(GlobalObjects.GetUserAppData(), "lenovo_thinkpad.png"), sImage);
                Assert.True(File.Exists(sImage));
            }
            finally
            {
                GlobalObjects.oHardwareDetails = oSaved;
                // These common values are cleared so later tests start without them.
                TestRegistry.DeleteCommonValue(RegKeys.strManufIconPath);
                TestRegistry.DeleteCommonValue(RegKeys.strBoardManufAviPath);
                if (sImage != null) File.Delete(sImage);
            }
        }

        [Fact]
        public void DriverInstallLogIsUploaded()
        {
            File.WriteAllText(GlobalObjects.GetInstallLogPath(), "install log of the upload test");
            // The server counts uploads across the whole collection, so the test compares against
            // the count taken before its own call.
            int nBefore = oStandIn.Server.nUploads;
            new DriverClassLibrary().UploadDriverLogs();
            Assert.Equal(nBefore + 1, oStandIn.Server.nUploads);
            // The upload must carry the log's text.
            Assert.Contains("install log of the upload test", oStandIn.Server.sLastUpload);
        }

        [Fact]
        public void CountryAndCampaignParamsComeFromTheParamServer()
        {
            // Each of these values is removed afterwards from both the common key and the VAR key,
            // so the next run starts without them.
            string[] saValues = { "App_CountryCode", "HonorParam_SRC", "CountryPhone", "App_TollFreePhoneCountryCode", "ShowTollFreePhone", "utm_medium",
                "X_at", "X_context", "X_plt", "X_var1", "X_lpid", "X_btnid", "X_var2", "X_var3", "X_referurl", "MSclkId", "GCLId", "DrvInstTime",
                "new_download_page", "hide_uninstall_page", "non_compliant_installer", "last_stat", "last_ip_address_received", "last_config_received_dt" };
            // The value is set before the download and removed with the others in the finally.
            GlobalObjects.SetCommonRegValue("HonorParam_SRC", 1, RegistryValueKind.DWord);
            try
            {
                new cParamManager().DownloadAllRuntimeParams();
                // The country code read back is the one the server answered.
                Assert.Equal("us", GlobalObjects.GetCountryCode(false));
                Assert.Equal("1", GlobalObjects.GetCommonRegValue("last_stat", string.Empty));
                // the parameters are kept as the server's INI; reading it (kernel32 profile calls) is the Windows host's part
                Assert.Contains("utm_source=standin", File.ReadAllText(GlobalObjects.GetParamSaveFile()));
            }
            finally
            {
                File.Delete(GlobalObjects.GetParamSaveFile());
                foreach (string sValue in saValues)
                {
                    TestRegistry.DeleteCommonValue(sValue);
                    TestRegistry.DeleteValue(GlobalObjects.GetCommonVARAppDataKey(), sValue);
                }
            }
        }
    }
}
