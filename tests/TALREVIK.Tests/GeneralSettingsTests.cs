using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using BelbeRio.Base;
using BelbeRio.Settings;
using Microsoft.Win32;
using Xunit;

namespace TALREVIK.Tests
{
    public class GeneralSettingsTests : ProductRegistry
    {
        [Fact]
        public void SavedSettingsAndLastScanReloadAtTheNextStart()
        {
            GlobalObjects.LicManager.GetActivationDetailsFromReg();
            GeneralSettings oSaved = new GeneralSettings
            {
                AutoLaunch = false, AutoScan = true, SkipUAC = false, PlaySound = false, TurnOffNotification = true, CloseOnExist = true,
                AutoRestorePoint = false, ScanDriver = false, urlDriverDownloadFolder = "/tmp/dl", urlDriverBackupFolder = "/tmp/bk",
                CurrentLanguage = new LanguageSettings { ShortNameAbv = "De", eLangId = cEnumsAll.LangId.German_Standard }
            };
            try
            {
                Assert.True(oSaved.SetGeneralSettings());
                // the main window's close reads the checkbox under this name
                Assert.Equal(1, GlobalObjects.GetCommonRegValue<int>(cRegistryKeyValueStrings._CloseToSystemTray, 0));
                Assert.True(oSaved.SetDriverSettings());
                Assert.True(oSaved.SetUpdateSettings(new cUpdateSettings { AutoUpdate = true, UseProxy = true, IPAddress = "127.0.0.1", Port = 3128, FailedRetry = 5 }));
                Assert.True(oSaved.SetDriverSettings(new cDriverSetting { AccelerateDownload = true, CreateFullDrivers = true }));
                Assert.True(oSaved.SetScanSettings(new List<Scan_Type_Results> { new Scan_Type_Results { SubCatagory = eSubTypes.Game_Components, SelectedState = true } }));
                Assert.True(oSaved.SetLastScanDetails(new cLastScanSettings { TotalErrorCount = 7, DriverPercent = 40, ScanDate = new DateTime(2026, 1, 2) }));

                GeneralSettings oRead = new GeneralSettings();
                oRead.GetAllSettings();
                // the trial bar's issue count (ShowBottomIssueStatus) at the start and after a scan or an update
                Assert.Equal(7UL, GlobalObjects.ulLastScanTotalIssue);
                Assert.False(oRead.AutoLaunch);
                Assert.True(oRead.AutoScan);
                Assert.False(oRead.SkipUAC);
                Assert.False(oRead.PlaySound);
                Assert.True(oRead.TurnOffNotification);
                Assert.Equal(54, oRead.LangID);
                Assert.Equal("De", oRead.LangAbv);
                Assert.False(oRead.AutoRestorePoint);
                Assert.Equal("/tmp/dl", oRead.urlDriverDownloadFolder);
                Assert.Equal("/tmp/bk", oRead.urlDriverBackupFolder);
                Assert.True(oRead.oUpdateSettings.UseProxy);
                Assert.Equal(3128, oRead.oUpdateSettings.Port);
                Assert.Equal(5, oRead.oUpdateSettings.FailedRetry);
                Assert.True(oRead.ocDriverSetting.AccelerateDownload);
                Assert.False(oRead.ocDriverSetting.AutoDriverUpdate);
                Assert.False(oRead.ScanDriver);
                Assert.Equal(eSubTypes.Game_Components, Assert.Single(oRead.LsScanSettings).SubCatagory);

                int nIssues;
                Assert.Equal(40, oRead.GetTotalIssuesFound(out nIssues));
                Assert.Equal(7, nIssues);
                Assert.Equal(new DateTime(2026, 1, 2), oRead.GetLastScanDetails().ScanDate);
            }
            finally
            {
                File.Delete(GlobalObjects.GetAppPathSettingsPath());
            }
        }

        [Fact]
        public void MissingOrUnreadableValuesGiveTheDefaultsAndDriverDefaultsFollowTheLicence()
        {
            GlobalObjects.LicManager.GetActivationDetailsFromReg();
            GlobalObjects.SetCommonRegValue("UpdateSettings", new byte[] { 9, 9, 9 }, RegistryValueKind.Binary);
            GeneralSettings oRead = new GeneralSettings();
            oRead.GetAllSettings();

            Assert.True(oRead.AutoLaunch);
            Assert.True(oRead.SkipUAC);
            Assert.Equal("En", oRead.LangAbv);
            Assert.True(oRead.AutoRestorePoint);
            Assert.Equal(GlobalObjects.GetDriverDownloadFolderDir(), oRead.urlDriverDownloadFolder);
            Assert.True(oRead.oUpdateSettings.AutoDetectIESettings);
            Assert.False(oRead.oUpdateSettings.UseProxy);
            Assert.False(oRead.ocDriverSetting.AccelerateDownload);
            Assert.True(oRead.ScanDriver);
            Assert.Null(oRead.GetLastScanDetails().ScanDate);
            Assert.False(GlobalObjects.AvailableSusbscription.IsSubscribed);
        }

        [Fact]
        public void ACleanWithinTheLastDayCountsAsARecentScan()
        {
            GeneralSettings oSettings = GlobalObjects.GENERAL_SETTINGS;
            oSettings.SetLastScanDetails(new cLastScanSettings { CleanDate = DateTime.Now.AddHours(-2) });
            cCleanerBase oCleaner = new cCleanerBase();
            oCleaner.InitBaseForRecentScan();
            Assert.True(oCleaner.IgnoreAddingIfRecentScan(false));

            oSettings.SetLastScanDetails(new cLastScanSettings { CleanDate = DateTime.Now.AddDays(-2) });
            oCleaner.InitBaseForRecentScan();
            Assert.False(oCleaner.IgnoreAddingIfRecentScan(false));
        }

        [Fact]
        public void ScanStatusRoundTripsThroughSeparateValues()
        {
            GeneralSettings oSettings = new GeneralSettings();
            oSettings.SetLastScanStatus(new ScanStatus
            {
                OldMissingDrivers = 3, IgnoredDrivers = 1, UpToDateDrivers = 20, DevicesScanned = 24, Rescan = 1,
                ScanDate = new DateTime(2026, 3, 4, 5, 6, 7), DriverUpdateStatus = cEnumsAll.DriverUpdateStatus.CompletePending
            });
            ScanStatus oRead = oSettings.GetLastScanStaus();
            Assert.Equal(3, oRead.OldMissingDrivers);
            Assert.Equal(24, oRead.DevicesScanned);
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), oRead.ScanDate);
            Assert.Equal(cEnumsAll.DriverUpdateStatus.CompletePending, oRead.DriverUpdateStatus);
            Assert.Equal(DateTime.MinValue, oRead.UpdateDate);
        }

        [Fact]
        public void TheLogonTaskOfAutoLaunchStartsTheProgramSilently()
        {
            // Save, with auto launch on, gives the logon task this argument; App keeps the start's arguments, and the main window's
            // constructor sends the program to the tray for the silent switch
            GlobalObjects.SaveCommandLineParams(new List<string>(GlobalObjects.GetScheduleLogonUICommand().Split(' ')));
            try
            {
                Assert.Contains(TALREVIK.Utils.cConstants.C_SILENT_PARAM, GlobalObjects.GetCommandLineParams());
            }
            finally
            {
                GlobalObjects.SaveCommandLineParams(null);
            }
        }

        [Fact]
        public void ManualProxySettingsGiveTheProxyWithItsCredentials()
        {
            GeneralSettings oSettings = new GeneralSettings();
            oSettings.SetUpdateSettings(new cUpdateSettings
            {
                AutoDetectIESettings = false, UseProxy = true, UseAuthenication = true,
                IPAddress = "127.0.0.1", Port = 3128, UserName = "user", Passoword = "secret"
            });
            WebProxy oProxy = Assert.IsType<WebProxy>(oSettings.LoadProxySettings());
            Assert.Equal(new Uri("http://127.0.0.1:3128/"), oProxy.Address);
            Assert.Equal("secret", ((NetworkCredential)oProxy.Credentials).Password);
        }
    }
}
