using System;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using BelbeRio.NagBase;
using BelbeRio.Upgrader;
using BelbeRio.Utility;
using Microsoft.Win32;
using Xunit;

namespace TALREVIK.Tests
{
    [Collection("StandIn")]
    public class UpgraderTests
    {
        private const string FileUrl = "http://127.0.0.1:8765/files/realtek_lan.cab";
        /// <summary>
        /// This is the same file the server sends, taken from the test output folder so its bytes
        /// and MD5 can be compared.
        /// </summary>
        private static readonly string ServerFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "files", "realtek_lan.cab");

        /// <summary>Runs the body with the given country code, then removes what CheckForUpdates saved.</summary>
        private static void WithCountry(string sCountry, Action fnBody)
        {
            // The country code decides whether the app update is offered: "us" gets it and "fr"
            // does not.
            GlobalObjects.SetCommonRegValue("App_CountryCode", sCountry, RegistryValueKind.String);
            try { fnBody(); }
            finally
            {
                TestRegistry.DeleteCommonValue("App_CountryCode");
                // File.Delete raises no error for a missing file, so all three are removed
                // whichever of them were saved.
                foreach (string sPath in new[] { GlobalObjects.GetUpdateXMlPath(), GlobalObjects.GetAppPathNotificationPath(), GlobalObjects.GePhoneNoPath() })
                    File.Delete(sPath);
            }
        }

        [Fact]
        public void CheckForUpdatesOffersTheNewerAppAndKeepsTheUpdateXml()
        {
            WithCountry("us", () =>
            {
                // the build's own version, older than the stand-in's offer
                Assert.Equal("8.0.0.0", GlobalObjects.GetApplicationVersion());
                var oManager = new UpgradeManager();
                Assert.Equal(eUpgradeStats.AppAvailable, oManager.CheckForUpdates());
                cUpgrade oUpdate = oManager.LsUpdatesToDownload.Single();
                Assert.Equal(eUpgradeType.ApplicationUpdate, oUpdate.UpdateType);
                Assert.Equal(Path.Combine(GlobalObjects.GetUpdateSavePath(), "bitdsetup.exe"), oUpdate.LocalSavePath);
                // the saved XML feeds the nag timer
                Assert.Equal(7, new cNagBase().GetTimerNagNotifier().TimerStartTime);

                // The file is removed first so the download starts from nothing.
                File.Delete(oUpdate.LocalSavePath);
                Assert.Equal(eDownloadStatus.Success, oManager.fileDownloader.DownloadResumableFile(oUpdate, false, true));
                // The downloaded installer is not kept.
                File.Delete(oUpdate.LocalSavePath);
            });
        }

        [Fact]
        public void AppUpdateForOtherCountriesIsSkippedAndOffersAndPhoneAreSaved()
        {
            WithCountry("fr", () =>
            {
                var oManager = new UpgradeManager();
                // For "fr" nothing is offered, yet the offers file and the phone file are still
                // saved.
                Assert.Equal(eUpgradeStats.UptoDate, oManager.CheckForUpdates());
                Assert.Empty(oManager.LsUpdatesToDownload);

                cNotifyInfo oOffers = null;
                Assert.True(GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML(ref oOffers, GlobalObjects.GetAppPathNotificationPath()));
                Assert.Equal(1, oOffers.LsNotifications.Single().OfferId);
                Assert.Equal(7, oOffers.DateRangeConfig.Single().EndDayRange);
                // The phone file's text is trimmed before comparing.
                Assert.Equal("1-800-555-0100", File.ReadAllText(GlobalObjects.GePhoneNoPath()).Trim());
            });
        }

        [Fact]
        public void PhoneNumberComesFromTheInstallSourceElseTheDefault()
        {
            WithCountry("us", () =>
            {
                var oManager = new UpgradeManager();
                oManager.CheckForUpdates();
                bool bShow;
                // Without a campaign source, the default number comes back and bShow is false.
                Assert.Equal("1-800-555-0100", oManager.CheckPhoneNo(out bShow));
                Assert.False(bShow);
                GlobalObjects.SetCommonRegValue("utm_source", "standin", RegistryValueKind.String);
                try
                {
                    // With utm_source "standin", the source's own number comes back and bShow is
                    // true.
                    Assert.Equal("1-800-555-0199", oManager.CheckPhoneNo(out bShow));
                    Assert.True(bShow);
                }
                finally { TestRegistry.DeleteCommonValue("utm_source"); }
            });
        }

        [Fact]
        public void PatchApplicationWritesTheServersRegistryValues()
        {
            WithCountry("fr", () =>
            {
                // This key is deleted with its whole tree in the finally.
                using (Registry.CurrentUser.CreateSubKey(@"Software\BITD UI StandIn")) { }
                try
                {
                    var oManager = new UpgradeManager();
                    oManager.CheckForUpdates();
                    oManager.PatchApplication();
                    Assert.Equal("patched", Registry.GetValue(@"HKEY_CURRENT_USER\Software\BITD UI StandIn", "PatchedValue", null));
                }
                finally { Registry.CurrentUser.DeleteSubKeyTree(@"Software\BITD UI StandIn", false); }
            });
        }

        [Fact]
        public void ActionCentreIsFetchedAndKept()
        {
            // The file is removed first so the data must be fetched and saved anew.
            File.Delete(GlobalObjects.GetACTXMlPath());
            try
            {
                cActCenterDetails oDetails = new UpgradeManager().GetDownloadedActData();
                Assert.Equal("PC Optimizer", oDetails.LsItems.Single().ProductName);
                Assert.True(File.Exists(GlobalObjects.GetACTXMlPath()));
            }
            finally { File.Delete(GlobalObjects.GetACTXMlPath()); }
        }

        [Fact]
        public void DownloadResumesAPartialFileAndRefusesABadMd5()
        {
            byte[] bServer = File.ReadAllBytes(ServerFile);
            string sMd5 = ControlExtensions.GetMD5Hash(ServerFile);
            string sLocal = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cab");
            var oDownloader = new DownloadManager();
            try
            {
                // a first part that is not the server's: only the rest is fetched and appended
                File.WriteAllBytes(sLocal, Enumerable.Repeat((byte)'x', 1000).ToArray());
                var oUpdate = new cUpgrade { UpgradeUrl = FileUrl, LocalSavePath = sLocal, Md5Hash = sMd5 };
                // Resuming is reported as PartialDownload. The 1000 local bytes plus the server's
                // length minus 1000 fetched bytes give exactly the server's length.
                Assert.Equal(eDownloadStatus.PartialDownload, oDownloader.DownloadResumableFile(oUpdate, false, true));
                byte[] bLocal = File.ReadAllBytes(sLocal);
                Assert.Equal(bServer.Length, bLocal.Length);
                Assert.Equal(bServer.Skip(1000), bLocal.Skip(1000));

                // a whole file already there with the right MD5 is taken as it is; from scratch it downloads whole
                File.WriteAllBytes(sLocal, bServer);
                Assert.Equal(eDownloadStatus.Success, oDownloader.DownloadResumableFile(oUpdate, false, true));
                File.Delete(sLocal);
                // From nothing, the whole file comes down and matches byte for byte.
                Assert.Equal(eDownloadStatus.Success, oDownloader.DownloadResumableFile(oUpdate, false, true));
                Assert.Equal(bServer, File.ReadAllBytes(sLocal));

                // stopped while it downloads, without the MD5 check: aborted, not downloaded
                oDownloader.DownloadProgress += (nTotal, nDone) => oDownloader.StopDownload = true;
                Assert.Equal(eDownloadStatus.DownloadAborted, oDownloader.DownloadResumableFile(oUpdate, true, false));
                // StopDownload is reset here, or the next download would stop too.
                oDownloader.StopDownload = false;

                oUpdate.UpgradeUrl = "http://127.0.0.1:8765/files/missing.cab";
                // A file the server does not have is reported as FailedNoInternetProtocalErr.
                Assert.Equal(eDownloadStatus.FailedNoInternetProtocalErr, oDownloader.DownloadResumableFile(oUpdate, false, false));
            }
            finally { File.Delete(sLocal); }
        }
    }
}
